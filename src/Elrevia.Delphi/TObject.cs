/*
 * Provides the runtime base pieces the ported Delphi code builds on. TClass is the metaclass whose
 * Create builds an instance of the type in FInstanceTypeHandle, and TObjectTypeInfo holds a type
 * handle for the exception type objects. Small static helpers run a type's class constructor, free
 * an object and read the current thread's culture.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Elrevia.Delphi
{
	/// <summary>
	/// Metaclasse (class of TObject): o tipo da instancia, a classe pai e o construtor virtual.
	/// </summary>
	[CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
	public class TClass
	{
		protected RuntimeTypeHandle FInstanceTypeHandle;
		protected TClass FClassParent;

		public virtual object Create()
		{
			// Activator needs a public parameterless constructor on the target type, and a
			// subclass must set FInstanceTypeHandle in its own constructor before this is called.
			return Activator.CreateInstance(Type.GetTypeFromHandle(FInstanceTypeHandle));
		}
	}

	[CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
	public class TObjectTypeInfo
	{
		protected RuntimeTypeHandle FInstanceTypeHandle;
	}

	public class TClassHelperBase
	{
		protected object FInstance;
	}

	public class TUniqueTypeModifier
	{
	}

	public enum AnsiChar : byte
	{
	}

	public enum LongBool : int
	{
	}

	public class TRuntimeHelpersHelper
	{
		public static void RunClassConstructor(RuntimeTypeHandle AType)
		{
			RuntimeHelpers.RunClassConstructor(AType);
		}
	}

	public class TObjectHelper
	{
		public static void Free(object AObject)
		{
			// Objects that do not implement IDisposable, null included, are left untouched.
			IDisposable Disposable = AObject as IDisposable;
			if (Disposable != null)
				Disposable.Dispose();
		}
	}

	public class TThreadHelper
	{
		public static System.Globalization.CultureInfo CurrentCulture()
		{
			return Thread.CurrentThread.CurrentCulture;
		}
	}
}

using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Elrevia.Delphi
{
	/// <summary>
	/// Metaclasse (class of TObject): o tipo da instancia, a classe pai e o construtor virtual.
	/// </summary>
	[CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
	public class b
	{
		protected RuntimeTypeHandle FInstanceTypeHandle;
		protected b FClassParent;

		public virtual object __n44d8890f883820620ec58307()
		{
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

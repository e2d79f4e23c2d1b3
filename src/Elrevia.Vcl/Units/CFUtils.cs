/*
 * Holds resource-key constants for field, array, size and layout error messages, and a helper that
 * turns a Win32 error code into message text with FormatMessage. The static constructor forces the
 * class constructors of the Delphi System unit and the Windows interop class to run before this
 * class's own Initialize.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Elrevia.Delphi;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


namespace Elrevia.Vcl.Units
{
	public sealed class CFUtils
	{
		[TResourceKeyString]
		public const string SInvalidFieldType = "Elrevia.Vcl.CFUtils:SInvalidFieldType";
		[TResourceKeyString]
		public const string SInvalidArrayType = "Elrevia.Vcl.CFUtils:SInvalidArrayType";
		[TResourceKeyString]
		public const string SMissingAttribute = "Elrevia.Vcl.CFUtils:SMissingAttribute";
		[TResourceKeyString]
		public const string SInvalidArraySize = "Elrevia.Vcl.CFUtils:SInvalidArraySize";
		[TResourceKeyString]
		public const string SInvalidLayout = "Elrevia.Vcl.CFUtils:SInvalidLayout";
		static CFUtils()
		{
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.VclCF.Units.Windows).TypeHandle);
			Initialize();
		}

		internal static string SysErrorMessage(int ErrorCode)
		{
			int _Result;
			StringBuilder _Buffer = new StringBuilder(256);
			// The buffer is created with room for 256 characters and nSize 0x100 matches it. The
			// return value is the count of characters written, and a failed call gives 0, which
			// yields an empty string.
			_Result = (int)Elrevia.VclCF.Units.Windows.FormatMessage(0x3200, IntPtr.Zero, (uint)ErrorCode, 0, _Buffer, 0x100, IntPtr.Zero);
			// Trailing control characters, spaces and periods are dropped. For example, "Access is
			// denied.\r\n" ends as "Access is denied".
			while (_Result > 0)
			{
				char _c = _Buffer[_Result - 1];
				if (!(_c < 33 || _c == '.'))
					break;
				_Result--;
			}
			// Cutting Length to the trimmed count discards the removed tail in place.
			_Buffer.Length = _Result;
			return _Buffer.ToString();
		}

		public static void Initialize()
		{
		}

		private class TypeAliases
		{
			private MarshalAsAttribute MarshalAsAttribute;

			private TMarshalHelper TMarshalHelper;

			private TThreadHelper TThreadHelper;
		}
	}
}

/*
 * Declares resource keys for invalid integer and float messages. Its static constructor runs the
 * System unit's class constructor and then an empty Initialize.
 */
using Elrevia.Delphi;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


namespace Elrevia.Vcl.Units
{
	public sealed class SysConst
	{
		[TResourceKeyString]
		public const string SInvalidInteger = "Elrevia.Vcl.SysConst:SInvalidInteger";
		[TResourceKeyString]
		public const string SInvalidFloat = "Elrevia.Vcl.SysConst:SInvalidFloat";
		static SysConst()
		{
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			Initialize();
		}

		public static void Initialize()
		{
		}
	}
}

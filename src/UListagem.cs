/*
 * Holds the unit state for the Listagem form. Its static constructor initializes the system unit,
 * the helper and form units, SysUtils, UDados, UFerramentas, UNet and UFormularios, in that order,
 * and then calls Initialize.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Garvezo.WindowsCE.Units;
using UDados.Units;
using UNet.Units;
using UFerramentas.Units;
using UFormularios.Units;
using Elrevia.Delphi;
using Elrevia.Delphi.Units;
using Elrevia.Vcl.Units;

namespace UListagem.Units
{
	public sealed class UListagem
	{
		/// <summary>
		/// Private nested class; its field is reachable only inside Globals.
		/// </summary>
		private static class Globals
		{
			/// <summary>
			/// Starts as null; no shown code assigns it.
			/// </summary>
			private static Listagem Listagem = null;
		}
		/// <summary>
		/// Empty; it runs only after each listed unit is initialized.
		/// </summary>
		public static void Initialize()
		{
		}
		/// <summary>
		/// Runs once, before the first use of a static member of this class.
		/// </summary>
		static UListagem()
		{
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(Garvezo.WindowsCE.Units.ClassHelpers).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(Garvezo.WindowsCE.Units.ClassHelpersEx).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(Garvezo.WindowsCE.Units.Forms).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.Vcl.Units.SysUtils).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UDados.Units.UDados).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UFerramentas.Units.UFerramentas).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UNet.Units.UNet).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UFormularios.Units.UFormularios).TypeHandle);
			// Called last so that Initialize can rely on all eight units above.
			Initialize();
		}
	}
}

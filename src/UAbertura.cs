/*
 * Holds the unit-level state for the Abertura form. Its static constructor has the runtime helper
 * initialize, in the listed order, the system unit, the ClassHelpers, ClassHelpersEx and Forms
 * units, SysUtils and each application unit used here, then calls Initialize last.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Garvezo.WindowsCE.Units;
using UDados.Units;
using UNet.Units;
using UFerramentas.Units;
using UFormularios.Units;
using ULicenciamento.Units;
using UInventario.Units;
using UParametros.Units;
using USobre.Units;
using Elrevia.Delphi;
using Elrevia.Delphi.Units;
using Elrevia.Vcl.Units;

namespace UAbertura.Units
{
	public sealed class UAbertura
	{
		/// <summary>
		/// A private nested class, so its field is visible only inside Globals.
		/// </summary>
		private static class Globals
		{
			/// <summary>
			/// Starts as null; no shown code assigns it.
			/// </summary>
			private static Abertura Abertura = null;
		}
		/// <summary>
		/// Empty; because it is called after every dependency is initialized, code added here may
		/// rely on those units' static state.
		/// </summary>
		public static void Initialize()
		{
		}
		/// <summary>
		/// Runs once, before any static member of this class is first used.
		/// </summary>
		static UAbertura()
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
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(ULicenciamento.Units.ULicenciamento).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UInventario.Units.UInventario).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UParametros.Units.UParametros).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(USobre.Units.USobre).TypeHandle);
			// Must stay after the helper calls, or Initialize could see dependencies not yet set
			// up.
			Initialize();
		}
	}
}

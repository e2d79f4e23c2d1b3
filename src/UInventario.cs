/*
 * Holds the unit state for the Inventario form. Its static constructor initializes the system
 * unit, the helper and form units, SysUtils and each application unit it uses, including UContagem
 * and UListagem, in the listed order, and then calls Initialize. As a result those two units are
 * ready before anything in this one runs.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Garvezo.WindowsCE.Units;
using UDados.Units;
using UNet.Units;
using UFerramentas.Units;
using UFormularios.Units;
using UContagem.Units;
using UListagem.Units;
using USobre.Units;
using Elrevia.Delphi;
using Elrevia.Delphi.Units;
using Elrevia.Vcl.Units;

namespace UInventario.Units
{
	public sealed class UInventario
	{
		/// <summary>
		/// A private nested class; its single field is visible only within Globals.
		/// </summary>
		private static class Globals
		{
			/// <summary>
			/// Starts as null; no shown code assigns it.
			/// </summary>
			private static Inventario Inventario = null;
		}
		/// <summary>
		/// Empty; it runs only after every unit listed in the constructor is initialized.
		/// </summary>
		public static void Initialize()
		{
		}
		/// <summary>
		/// Runs once, before the first use of a static member of this class.
		/// </summary>
		static UInventario()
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
			// If UContagem was already started by an earlier constructor, this request does not
			// run it again.
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UContagem.Units.UContagem).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UListagem.Units.UListagem).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(USobre.Units.USobre).TypeHandle);
			// Kept after the helper calls so that Initialize sees its dependencies ready.
			Initialize();
		}
	}
}

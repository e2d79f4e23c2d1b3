/*
 * Entry point of the program. Before Main runs, the static constructor asks the runtime helper to
 * run the class constructors of the system unit and each application unit, in the listed order, so
 * their static state is ready. Main then creates the Abertura form and runs the Windows Forms
 * message loop on it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using UAbertura.Units;
using UContagem.Units;
using UDados.Units;
using UFerramentas.Units;
using UFormularios.Units;
using UInventario.Units;
using UListagem.Units;
using UNet.Units;
using UParametros.Units;
using ULicenciamento.Units;
using USobre.Units;
using UTransferencias.Units;
using UVerificacao.Units;
using Elrevia.Delphi;
using Elrevia.Delphi.Units;

namespace InvPocket.Units
{
	public sealed class InvPocket
	{
		/// <summary>
		/// Windows Forms needs the UI thread to be in a single-threaded apartment.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			// Application.Run returns only after this form closes, and Main then ends the program.
			Application.Run(new UAbertura.Abertura());
		}
		/// <summary>
		/// A static constructor runs once, before Main is entered, so every unit below is
		/// initialized before the first form exists. A unit already started from another unit's
		/// constructor is not run again, so a unit reached twice is harmless.
		/// </summary>
		static InvPocket()
		{
			// The system unit is requested first, as each unit's own constructor also does.
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UAbertura.Units.UAbertura).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UFerramentas.Units.UFerramentas).TypeHandle);
			// UInventario's own constructor starts UContagem and UListagem, so those two are ready
			// before the UContagem and UListagem lines below are reached.
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UInventario.Units.UInventario).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UContagem.Units.UContagem).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UListagem.Units.UListagem).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UParametros.Units.UParametros).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UDados.Units.UDados).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(USobre.Units.USobre).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(ULicenciamento.Units.ULicenciamento).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UFormularios.Units.UFormularios).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UNet.Units.UNet).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UTransferencias.Units.UTransferencias).TypeHandle);
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UVerificacao.Units.UVerificacao).TypeHandle);
		}
	}
}

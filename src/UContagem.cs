/*
 * Holds the shared state of the Contagem unit. Its static fields are read and written by other
 * code in the assembly. The static constructor initializes the system unit, the helper and form
 * units, SysUtils and the application units it uses, in the listed order, and then calls
 * Initialize.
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

namespace UContagem.Units
{
	public sealed class UContagem
	{
		/// <summary>
		/// Internal static fields start as null, zero or false and keep their values across uses of
		/// the form, since they are not tied to any instance.
		/// </summary>
		internal static string Codigo;
		internal static string Produto;
		internal static string Ultimo;
		internal static int Estoque;
		internal static int Quantidade;
		/// <summary>
		/// Starts false until code sets it.
		/// </summary>
		internal static bool isValidating;
		internal static bool OkContagem;
		internal static bool OkProduto;

		/// <summary>
		/// Private, so its field is unreachable from outside Globals.
		/// </summary>
		private static class Globals
		{
			private static Contagem Contagem = null;
		}
		/// <summary>
		/// Empty; it runs after every listed unit is initialized.
		/// </summary>
		public static void Initialize()
		{
		}
		/// <summary>
		/// Runs once, before any static field of this class is first read or written.
		/// </summary>
		static UContagem()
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
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(USobre.Units.USobre).TypeHandle);
			// Kept last so that Initialize sees every listed unit initialized.
			Initialize();
		}
	}
}

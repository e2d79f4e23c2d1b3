/*
 * Declares internal static slots for a data set, a table, a row and a one-column key array, with
 * an empty InitializeUnit.
 */
using Elrevia.Delphi;
using Garvezo.WindowsCE.Units;
using UDados.Units;
using UFerramentas.Units;
using UFormularios.Units;
using USobre.Units;

namespace UVerificacao.Units
{
	public sealed class UVerificacao
	{
		internal static System.Data.DataSet DVerificacao;
		internal static System.Data.DataTable TVerificacao;
		internal static System.Data.DataRow RVerificacao;
		
		/// <summary>
		/// The array has a single slot, which stays null until a column is assigned to it.
		/// </summary>
		internal static System.Data.DataColumn[] KVerificacao = new System.Data.DataColumn[1];
		
		private sealed class Disposable
		{
			public Verificacao Verificacao;
		}
		
		public static void InitializeUnit()
		{
		}
	}
}

/*
 * Holds one shared instance of each application form in static fields, so other code reaches the
 * forms through this class. CriaFormularios builds them all together and LiberaFormularios
 * releases them all together.
 */
using UContagem;
using UInventario;
using UListagem;
using UParametros;
using UTransferencias;
using UVerificacao;
using ULicenciamento;
using USobre;

namespace UFormularios.Units
{
	
	public sealed class UFormularios
	{
		public static Inventario frmInventario;
		public static Contagem frmContagem;
		public static Listagem frmListagem;
		public static Transferencias frmTransferencias;
		public static Parametros frmParametros;
		public static Verificacao frmVerificacao;
		public static Licenciamento frmLicenciamento;
		public static Sobre frmSobre;
		
		/// <summary>
		/// Must run before any code reads these fields, since they start out null.
		/// </summary>
		public static void CriaFormularios()
		{
			frmInventario = new Inventario();
			frmContagem = new Contagem();
			frmListagem = new Listagem();
			frmTransferencias = new Transferencias();
			frmParametros = new Parametros();
			frmVerificacao = new Verificacao();
			frmLicenciamento = new Licenciamento();
			frmSobre = new Sobre();
		}
		
		/// <summary>
		/// Disposes the forms in the reverse of their creation order. Calling it before
		/// CriaFormularios throws on the null fields.
		/// </summary>
		public static void LiberaFormularios()
		{
			frmSobre.Dispose();
			frmLicenciamento.Dispose();
			frmVerificacao.Dispose();
			frmParametros.Dispose();
			frmTransferencias.Dispose();
			frmListagem.Dispose();
			frmContagem.Dispose();
			frmInventario.Dispose();
		}
		
		public static void InitializeUnit()
		{
		}
	}
}

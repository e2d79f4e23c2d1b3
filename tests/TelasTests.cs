/*
 * Runs the program through Programa scripts. Each Em<T> step acts on the next form of type T that
 * is shown, each Responde answers a message box identified by its text, and Executa runs the
 * script from the opening screen. Steps must follow the order in which screens and prompts appear.
 * After the run, the asserts check values captured inside the steps and the XML files that
 * Programa.Tabela reads back.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;
using UContagem;
using UInventario;
using UListagem;
using ULicenciamento;
using UParametros;
using USobre;
using UVerificacao;
using Xunit;

public class TelasTests
{
	/// <summary>
	/// Clearing the data before each test keeps parameters, locals and counts from one test out of
	/// the next.
	/// </summary>
	public TelasTests()
	{
		Programa.LimpaDados();
	}

	[Fact]
	public void ParametrosGravadosEMostradosAoReabrir()
	{
		// The form is opened twice: the second visit reads back what the first one saved.
		string[] Lidos = null;
		new Programa()
			.Em<UAbertura.Abertura>(Tela => Programa.Clica(Tela, "Button3"))
			.Em<Parametros>(Tela =>
			{
				Programa.Digita(Tela, "edtLegenda", "Loja");
				Programa.Campo<CheckBox>(Tela, "CheckBox1").Checked = false;
				Programa.Campo<CheckBox>(Tela, "CheckBox2").Checked = false;
				Programa.Campo<CheckBox>(Tela, "CheckBox3").Checked = true;
				Programa.Campo<CheckBox>(Tela, "CheckBox4").Checked = false;
				Programa.Digita(Tela, "edtServidor", "127.0.0.1");
				// Port and buffer are left empty, and on reopening they show 2500 and 512.
				Programa.Digita(Tela, "edtPorta", "");
				Programa.Digita(Tela, "edtBuffer", "");
				Programa.Digita(Tela, "edtTermIdent", "T01");
				Programa.Clica(Tela, "Button1");
			})
			.Em<UAbertura.Abertura>(Tela => Programa.Clica(Tela, "Button3"))
			.Em<Parametros>(Tela =>
			{
				Lidos = new[] { Programa.Campo<TextBox>(Tela, "edtLegenda").Text, Programa.Campo<CheckBox>(Tela, "CheckBox1").Checked.ToString(),
					Programa.Campo<CheckBox>(Tela, "CheckBox2").Checked.ToString(), Programa.Campo<CheckBox>(Tela, "CheckBox3").Checked.ToString(),
					Programa.Campo<CheckBox>(Tela, "CheckBox4").Checked.ToString(), Programa.Campo<TextBox>(Tela, "edtServidor").Text,
					Programa.Campo<TextBox>(Tela, "edtPorta").Text, Programa.Campo<TextBox>(Tela, "edtBuffer").Text, Programa.Campo<TextBox>(Tela, "edtTermIdent").Text };
				Tela.Close();
			})
			.Executa();

		Assert.Equal(new[] { "Loja", "False", "False", "True", "False", "127.0.0.1", "2500", "512", "T01" }, Lidos);
		// The saved row holds the check boxes as N or S flags and the port as text.
		DataRow Gravado = Programa.Tabela("Parametros.xml", "Parametros")[0];
		Assert.Equal("N", Gravado["Numero"]);
		Assert.Equal("S", Gravado["Sumario"]);
		Assert.Equal("2500", Gravado["Porta"]);
	}

	[Fact]
	public void InventarioRecusaLocalVazioENormalizaNumero()
	{
		Programa.Parametros("2", "N", "N");
		string Local = null;
		// Starting a count with no local number is refused with a message, and the same screen
		// then takes the next step.
		new Programa()
			.Em<UAbertura.Abertura>(Tela => Programa.Clica(Tela, "Button1"))
			.Em<Inventario>(Tela => Programa.Clica(Tela, "Button3"))
			.Responde("Nº Local não informado!", DialogResult.OK)
			.Em<Inventario>(Tela =>
			{
				// 007 is stored and shown as 7, and RadioButton3 makes the count number saved in
				// the parameters 3.
				Programa.Digita(Tela, "TextBox1", "007");
				Programa.Campo<RadioButton>(Tela, "RadioButton3").Checked = true;
				Programa.Clica(Tela, "Button3");
			})
			.Em<Contagem>(Tela => { Local = Programa.Campo<Label>(Tela, "txLocal").Text; Tela.Close(); })
			.Em<Inventario>(Tela => Tela.Close())
			.Executa();

		Assert.Equal("Nº Local: 7", Local);
		Assert.Equal("7", Programa.Tabela("Locais.xml", "Locais")[0]["Id"]);
		Assert.Equal("3", Programa.Tabela("Parametros.xml", "Parametros")[0]["Contagem"]);
	}

	[Fact]
	public void ConferirCodigoMostraNomeERegistraDesconhecido()
	{
		Programa.Parametros("2", "S", "N");
		// Only 789 is known locally, so 555 brings up the unregistered-product prompt.
		File.WriteAllText(Programa.Arquivo("Produtos.xml"), "<?xml version=\"1.0\" standalone=\"yes\"?><InvPocket><Produtos><Codigo>789</Codigo><Nome>Caneta azul</Nome></Produtos></InvPocket>");
		string Mostrado = null;
		// Enter on the code field looks the product up and shows code and name. Answering Yes for
		// 555 appends it with an empty name, and both codes are counted for local 1.
		new Programa()
			.Em<UAbertura.Abertura>(Tela => Programa.Clica(Tela, "Button1"))
			.Em<Inventario>(Tela => { Programa.Digita(Tela, "TextBox1", "1"); Programa.Clica(Tela, "Button3"); })
			.Em<Contagem>(Tela => { Programa.Digita(Tela, "edCodigo", "789"); Programa.Enter(Tela, "edCodigo"); })
			.Em<Contagem>(Tela => { Mostrado = Programa.Campo<Label>(Tela, "txProduto").Text; Programa.Digita(Tela, "edCodigo", "555"); Programa.Enter(Tela, "edCodigo"); })
			.Responde("Produto não encontrado!\r\nRegistrar inventário?", DialogResult.Yes)
			.Em<Contagem>(Tela => Tela.Close())
			.Em<Inventario>(Tela => Tela.Close())
			.Executa();

		Assert.Contains("789; Caneta azul", Mostrado);
		DataRowCollection Produtos = Programa.Tabela("Produtos.xml", "Produtos");
		Assert.Equal(2, Produtos.Count);
		Assert.Equal("555", Produtos[1]["Codigo"]);
		Assert.Equal("", Produtos[1]["Nome"]);
		Assert.Equal(2, Programa.Tabela("Contagem 1.xml", "Contagem").Count);
	}

	[Fact]
	public void ListarMostraTrocaLocalEApaga()
	{
		// Local 1 gets codes A and B, local 2 only C.
		Programa.Coleta("1:A=2,B=1", "2:C=5");
		int[] Linhas = new int[2];
		// After C is deleted, local 2 has no counts left; switching to 1 and back to 2 brings up
		// the empty-local prompt, and by the end local 2's file and its Locais row are gone.
		new Programa()
			.Em<UAbertura.Abertura>(Tela => Programa.Clica(Tela, "Button1"))
			.Em<Inventario>(Tela => { Programa.Digita(Tela, "TextBox1", "1"); Programa.Clica(Tela, "Button2"); })
			.Em<Listagem>(Tela =>
			{
				Linhas[0] = ((DataTable)Programa.Campo<DataGrid>(Tela, "DataGrid1").DataSource).Rows.Count;
				Programa.Campo<ComboBox>(Tela, "ComboBox1").SelectedItem = "2";
			})
			.Em<Listagem>(Tela =>
			{
				DataGrid Grade = Programa.Campo<DataGrid>(Tela, "DataGrid1");
				Linhas[1] = ((DataTable)Grade.DataSource).Rows.Count;
				// Row 0 is selected so the deletion prompt names C.
				Grade.CurrentRowIndex = 0;
				// Control.OnClick is protected, so reflection is used to raise the grid's Click.
				typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Grade, new object[] { System.EventArgs.Empty });
			})
			.Responde("Excluir contagem do código [C] selecionado?", DialogResult.Yes)
			.Em<Listagem>(Tela => Programa.Campo<ComboBox>(Tela, "ComboBox1").SelectedItem = "1")
			.Em<Listagem>(Tela => Programa.Campo<ComboBox>(Tela, "ComboBox1").SelectedItem = "2")
			.Responde("Nenhum registro de contagem para", DialogResult.Yes)
			.Em<Inventario>(Tela => Tela.Close())
			.Executa();

		// Local 1 listed two rows and local 2 listed one.
		Assert.Equal(new[] { 2, 1 }, Linhas);
		Assert.False(File.Exists(Programa.Arquivo("Contagem 2.xml")));
		DataRowCollection Locais = Programa.Tabela("Locais.xml", "Locais");
		Assert.Equal(1, Locais.Count);
		Assert.Equal("1", Locais[0]["Id"]);
	}

	[Fact]
	public void ApagarContagemDoLocalDigitadoOuDeTodos()
	{
		Programa.Parametros("2", "N", "N");
		Programa.Coleta("1:A=2", "2:C=5", "3:D=1");
		// Button1 deletes counts. With a local typed, only that local's file and Locais row go (3
		// locals become 2); the second run, with the field empty, removes every count file and
		// every local row.
		new Programa()
			.Em<UAbertura.Abertura>(Tela => Programa.Clica(Tela, "Button1"))
			.Em<Inventario>(Tela => { Programa.Digita(Tela, "TextBox1", "2"); Programa.Clica(Tela, "Button1"); })
			.Responde("Apagar todos os dados de contagem armazenados para nº local \"2\" indicado?", DialogResult.Yes)
			.Em<Inventario>(Tela => Tela.Close())
			.Executa();

		Assert.False(File.Exists(Programa.Arquivo("Contagem 2.xml")));
		Assert.True(File.Exists(Programa.Arquivo("Contagem 1.xml")));
		Assert.Equal(2, Programa.Tabela("Locais.xml", "Locais").Count);

		new Programa()
			.Em<UAbertura.Abertura>(Tela => Programa.Clica(Tela, "Button1"))
			.Em<Inventario>(Tela => { Programa.Digita(Tela, "TextBox1", ""); Programa.Clica(Tela, "Button1"); })
			.Responde("Apagar todos os dados de contagem armazenados?", DialogResult.Yes)
			.Em<Inventario>(Tela => Tela.Close())
			.Executa();

		// Locais.xml itself stays but holds no rows.
		Assert.Empty(Directory.GetFiles(Programa.Pasta, "Contagem *.xml"));
		Assert.DoesNotContain("<Locais>", File.ReadAllText(Programa.Arquivo("Locais.xml")));
	}

	[Fact]
	public void SobreAbreDosMenusComVersaoERegistro()
	{
		Programa.Parametros("2", "N", "N");
		var Vistos = new System.Collections.Generic.List<string>();
		// Ve joins the four labels of the about screen into one line and closes it, so one check
		// covers each place the screen opens from.
		System.Action<Sobre> Ve = Tela =>
		{
			Vistos.Add(Programa.Campo<Label>(Tela, "txProduto").Text + " " + Programa.Campo<Label>(Tela, "txVersao").Text + " " +
				Programa.Campo<Label>(Tela, "txCopyright").Text + " " + Programa.Campo<Label>(Tela, "txRegistro").Text);
			Programa.Clica(Tela, "btOK");
		};
		// MenuItem2 opens the about screen from the opening, inventory and count screens in turn.
		new Programa()
			.Em<UAbertura.Abertura>(Tela => Programa.Menu(Tela, "MenuItem2"))
			.Em(Ve)
			.Em<UAbertura.Abertura>(Tela => Programa.Clica(Tela, "Button1"))
			.Em<Inventario>(Tela => Programa.Menu(Tela, "MenuItem2"))
			.Em(Ve)
			.Em<Inventario>(Tela => { Programa.Digita(Tela, "TextBox1", "1"); Programa.Clica(Tela, "Button3"); })
			.Em<Contagem>(Tela => Programa.Menu(Tela, "MenuItem2"))
			.Em(Ve)
			.Em<Contagem>(Tela => Tela.Close())
			.Em<Inventario>(Tela => Tela.Close())
			.Executa();

		Assert.Equal(3, Vistos.Count);
		Assert.All(Vistos, Visto => Assert.Equal("InvPocket Versão 1.0.0.0 © 2010-2014 Galvitix Software (cópia não registrada)", Visto));
	}

	[Fact]
	public void RegistrarRecusaChaveVaziaOuInvalida()
	{
		// A run with no steps just starts and closes the program; the license file it leaves is
		// kept for a byte-by-byte comparison.
		new Programa().Executa();
		byte[] Licenca = File.ReadAllBytes(Programa.Arquivo("Licenca.xml"));
		bool Aviso = false;
		// Button4 opens registration. An empty key and a wrong key are both refused, and after
		// cancelling, the opening screen still shows Label3 and the license file is unchanged.
		new Programa()
			.Em<UAbertura.Abertura>(Tela => Programa.Clica(Tela, "Button4"))
			.Em<Licenciamento>(Tela => { Programa.Digita(Tela, "edRegistro", ""); Programa.Clica(Tela, "btOK"); })
			.Responde("Chave de registro inválida!", DialogResult.OK)
			.Em<Licenciamento>(Tela => { Programa.Digita(Tela, "edRegistro", "UC2N4HBX6YAMV"); Programa.Clica(Tela, "btOK"); })
			.Responde("Chave de registro inválida!", DialogResult.OK)
			.Em<Licenciamento>(Tela => Programa.Clica(Tela, "btCancelar"))
			.Em<UAbertura.Abertura>(Tela => Aviso = Programa.Campo<Label>(Tela, "Label3").Visible)
			.Executa();

		Assert.True(Aviso);
		Assert.Equal(Licenca, File.ReadAllBytes(Programa.Arquivo("Licenca.xml")));
	}

	[Fact]
	public void VerificacaoSomaRegistrosEQuantidadesPorLocal()
	{
		// Local 1 has two records totalling 5 units, and local 2 has one record of 5.
		Programa.Coleta("1:A=2,B=3", "2:C=5");
		string[] Linhas = null;
		string Total = null;
		new Programa()
			.Em<UAbertura.Abertura>(Tela => Programa.Menu(Tela, "MenuItem3"))
			.Em<Verificacao>(Tela =>
			{
				DataTable Tabela = (DataTable)Programa.Campo<DataGrid>(Tela, "DataGrid1").DataSource;
				Linhas = new string[Tabela.Rows.Count];
				for (int I = 0; I < Tabela.Rows.Count; I++)
					Linhas[I] = string.Join(" ", Tabela.Rows[I].ItemArray);
				Total = Programa.Campo<Label>(Tela, "txTotal").Text;
				Tela.Close();
			})
			.Executa();

		// Each row is local, record count and unit sum; the total adds them: 2 locals, 2+1 = 3
		// records, 5+5 = 10 units.
		Assert.Equal(new[] { "1 2 5", "2 1 5" }, Linhas);
		Assert.Equal("Total: 2 locais, 3 registros, 10 unidades", Total);
		// Verification leaves LocalEU unset.
		Assert.Null(UDados.Units.UDados.LocalEU);
	}

	[Fact]
	public void VerificacaoSemColetaMostraListaVazia()
	{
		string Total = null;
		// With nothing collected, the grid has no rows and every total is 0.
		int Linhas = -1;
		new Programa()
			.Em<UAbertura.Abertura>(Tela => Programa.Menu(Tela, "MenuItem3"))
			.Em<Verificacao>(Tela =>
			{
				Linhas = ((DataTable)Programa.Campo<DataGrid>(Tela, "DataGrid1").DataSource).Rows.Count;
				Total = Programa.Campo<Label>(Tela, "txTotal").Text;
				Tela.Close();
			})
			.Executa();

		Assert.Equal(0, Linhas);
		Assert.Equal("Total: 0 locais, 0 registros, 0 unidades", Total);
	}
}

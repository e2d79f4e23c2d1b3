/*
 * Drives the counting screen through the Programa harness. Each test writes Parametros.xml with a
 * counting mode and goes from the opening screen through Inventario to Contagem, where it reads or
 * types codes. It then closes both screens and reads back "Contagem <local>.xml" with a DataSet.
 * The tests fix counting modes 1 to 4: mode 1 keeps the last quantity typed, mode 2 adds one per
 * read, mode 3 adds the typed quantities and mode 4 only shows. Sumario S enables the summary
 * button, and an unregistered copy stops at five rows.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using UContagem;
using UInventario;
using Xunit;

public class ContagemTests
{
	public ContagemTests()
	{
		Programa.LimpaDados();
	}

	// From the opening screen: Inventário, the local typed, OK; then the steps run on Contagem.
	private static Programa Conta(string Local, params Action<Contagem>[] Passos)
	{
		// These steps are only queued; nothing runs until Executa, which Fecha calls.
		Programa Execucao = new Programa()
			.Em<UAbertura.Abertura>(Tela => Programa.Clica(Tela, "Button1"))
			.Em<Inventario>(Tela => { Programa.Digita(Tela, "TextBox1", Local); Programa.Clica(Tela, "Button3"); });
		foreach (Action<Contagem> Passo in Passos)
			Execucao.Em<Contagem>(Passo);
		return Execucao;
	}

	// Both screens closed, as the device's ok does; the counts are stored as Contagem closes.
	private static void Fecha(Programa Execucao)
	{
		// Counts are written when Contagem closes, so Fecha must come after every step whose
		// counts should be stored.
		Execucao.Em<Contagem>(Tela => Tela.Close()).Em<Inventario>(Tela => Tela.Close()).Executa();
	}

	private static Action<Contagem> Le(string Codigo)
	{
		return Tela => { Programa.Digita(Tela, "edCodigo", Codigo); Programa.Enter(Tela, "edCodigo"); };
	}

	private static Action<Contagem> Informa(string Codigo, string Quantidade)
	{
		return Tela => { Le(Codigo)(Tela); Programa.Digita(Tela, "edQuantidade", Quantidade); Programa.Clica(Tela, "btOK"); };
	}

	private static string Quantidade(string Local, string Codigo)
	{
		// Returns the first row for Codigo, or null when the code has none; the file must exist,
		// because Tabela reads it.
		foreach (System.Data.DataRow Linha in Programa.Tabela("Contagem " + Local + ".xml", "Contagem"))
			if (Linha["Codigo"].ToString() == Codigo)
				return Linha["Quantidade"].ToString();
		return null;
	}

	[Fact]
	public void QuantidadeInformadaGravaComDataEHora()
	{
		Programa.Parametros("1", "N", "N");
		// In mode 1, A gets 5 and then 3 and the stored quantity is 3, not 8, while A and B give
		// two rows.
		Fecha(Conta("1", Informa("A", "5"), Informa("B", "2"), Informa("A", "3")));

		System.Data.DataRowCollection Linhas = Programa.Tabela("Contagem 1.xml", "Contagem");
		Assert.Equal(2, Linhas.Count);
		Assert.Equal("3", Quantidade("1", "A"));
		Assert.Equal("2", Quantidade("1", "B"));
		Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), Linhas[0]["Data"].ToString());
		Assert.Matches(new Regex("^[0-2][0-9]:[0-5][0-9]:[0-5][0-9]$"), Linhas[0]["Hora"].ToString());
	}

	[Fact]
	public void MesmoCodigoEmOutroLocalContaNoArquivoDele()
	{
		Programa.Parametros("1", "N", "N");
		// Local 2 already holds B=1, and counting A there must leave local 1's file alone.
		Programa.Coleta("2:B=1");
		Fecha(Conta("1", Informa("A", "5")).Em<Contagem>(Tela => Tela.Close())
			.Em<Inventario>(Tela => { Programa.Digita(Tela, "TextBox1", "2"); Programa.Clica(Tela, "Button3"); }).Em<Contagem>(Informa("A", "3")));

		Assert.Equal("5", Quantidade("1", "A"));
		Assert.Equal("3", Quantidade("2", "A"));
	}

	[Fact]
	public void LeiturasSucessivasSomamUm()
	{
		Programa.Parametros("2", "N", "N");
		// In mode 2, reading A, A, B, A gives A a count of 3 and B a count of 1.
		Fecha(Conta("1", Le("A"), Le("A"), Le("B"), Le("A")));

		Assert.Equal("3", Quantidade("1", "A"));
		Assert.Equal("1", Quantidade("1", "B"));
	}

	[Fact]
	public void SomaQuantidadesInformadas()
	{
		Programa.Parametros("3", "N", "N");
		Fecha(Conta("1", Informa("A", "3"), Informa("A", "4")));

		Assert.Equal("7", Quantidade("1", "A"));
	}

	[Fact]
	public void ConsultaMostraSemGravar()
	{
		Programa.Parametros("2", "N", "N");
		Fecha(Conta("1", Le("A"), Le("A")));
		string Antes = System.IO.File.ReadAllText(Programa.Arquivo("Contagem 1.xml"));
		// Mode 4 shows A's stored 2 in edQuantidade and leaves the file's text unchanged.
		Programa.Parametros("4", "N", "N");
		string Mostrada = null;
		Fecha(Conta("1", Le("A"), Tela => Mostrada = Programa.Campo<TextBox>(Tela, "edQuantidade").Text));

		Assert.Equal("2", Mostrada);
		Assert.Equal(Antes, System.IO.File.ReadAllText(Programa.Arquivo("Contagem 1.xml")));
	}

	[Fact]
	public void CodigoVazioRecusado()
	{
		Programa.Parametros("1", "N", "N");
		string Aviso = null;
		Fecha(Conta("1", Tela => { Programa.Digita(Tela, "edCodigo", " "); Programa.Digita(Tela, "edQuantidade", "5"); Programa.Clica(Tela, "btOK"); },
			Tela => Aviso = Programa.Campo<Label>(Tela, "txProduto").Text));

		Assert.Equal("Código inválido!", Aviso);
		Assert.False(System.IO.File.Exists(Programa.Arquivo("Contagem 1.xml")));
	}

	[Fact]
	public void CopiaNaoRegistradaContaAteCincoRegistros()
	{
		Programa.Parametros("2", "N", "N");
		// Six distinct codes are read, but the sixth brings the limit message, leaving five rows
		// and none for F.
		Fecha(Conta("1", Le("A"), Le("B"), Le("C"), Le("D"), Le("E"), Le("F")).Responde("Contagem limitada em 5 registros!", DialogResult.OK));

		Assert.Equal(5, Programa.Tabela("Contagem 1.xml", "Contagem").Count);
		Assert.Null(Quantidade("1", "F"));
	}

	[Fact]
	public void SumarizarMostraRegistrosETotal()
	{
		Programa.Parametros("3", "N", "S");
		// The summary of A 3 and B 4 must report 2 rows totalling 7.
		Fecha(Conta("1", Informa("A", "3"), Informa("B", "4"), Tela => Programa.Clica(Tela, "Button2"))
			.Responde("Foram coletados 2 registros totalizando a quantidade 7 unidades para nº local \"1\"", DialogResult.OK));
	}
}

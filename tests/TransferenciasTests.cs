/*
 * Runs the program against a server process that ServidorInvPPC starts on a loopback port, whose
 * host and port are passed to Programa.Parametros. Screens and prompts are scripted with Programa.
 * The server's printed lines are gathered on a background thread, so they are polled with Espera
 * before asserts rely on them. Files the program sends are stored in the server's Recebidos
 * folder.
 */
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using UContagem;
using UInventario;
using UTransferencias;
using Xunit;

public class TransferenciasTests
{
	/// <summary>
	/// The two products the server offers, giving loads and online lookups known codes and names.
	/// </summary>
	private const string Produtos = "<Produtos><Codigo>789</Codigo><Nome>Caneta azul</Nome></Produtos><Produtos><Codigo>555</Codigo><Nome>Lapis preto</Nome></Produtos>";

	public TransferenciasTests()
	{
		Programa.LimpaDados();
	}

	// From the opening screen: Transferências, answering Sim to "Conectar com o Servidor?".
	private static Programa Conecta()
	{
		// Callers chain more steps on the returned script before calling Executa.
		return new Programa()
			.Em<UAbertura.Abertura>(Tela => Programa.Clica(Tela, "Button2"))
			.Responde("Conectar com o Servidor?", DialogResult.Yes);
	}

	private static string Mensagem(Form Tela)
	{
		// Reads the status label of a transfers screen.
		return Programa.Campo<Label>(Tela, "txMensagem").Text;
	}

	[Fact]
	public void ConectaComInvPPC()
	{
		using (ServidorInvPPC Servidor = new ServidorInvPPC(Produtos))
		{
			Programa.Parametros("2", "N", "N", "127.0.0.1", Servidor.Porta);
			string Estado = null;
			Conecta().Em<Transferencias>(Tela => { Estado = Mensagem(Tela); Tela.Close(); }).Executa();

			Assert.Equal("InvPPC online!", Estado);
			// Espera is needed because the server's lines arrive on another thread, possibly after
			// Executa returns.
			Assert.True(Servidor.Espera(() => Servidor.Linhas.Contains("Conectar: terminal 'WinMobile', versão 1.0.0.0")));
		}
	}

	[Fact]
	public void ConexaoRecusadaMostraOMotivo()
	{
		string[] Motivos = new string[2];
		using (ServidorInvPPC Servidor = new ServidorInvPPC(Produtos))
		{
			// The extra empty argument makes the server refuse the terminal. Its reason is read
			// from the open transfers form inside the Responde callback, while the message box is
			// still up.
			Programa.Parametros("2", "N", "N", "127.0.0.1", Servidor.Porta, "");
			Conecta()
				.Responde("InvPPC não conectado!", DialogResult.OK, () => Motivos[0] = Mensagem(UFormularios.Units.UFormularios.frmTransferencias))
				.Responde("Não havendo conexão on-line com o InvPPC", DialogResult.OK)
				.Em<Transferencias>(Tela => Tela.Close())
				.Executa();
		}

		// Binding port 0 gets a free port; stopping the listener leaves nothing listening there,
		// so the connection fails.
		TcpListener Livre = new TcpListener(IPAddress.Loopback, 0);
		Livre.Start();
		int Porta = ((IPEndPoint)Livre.LocalEndpoint).Port;
		Livre.Stop();
		Programa.Parametros("2", "N", "N", "127.0.0.1", Porta);
		Conecta()
			.Responde("InvPPC não conectado!", DialogResult.OK)
			.Responde("Não havendo conexão on-line com o InvPPC", DialogResult.OK)
			.Em<Transferencias>(Tela => { Motivos[1] = Mensagem(Tela); Tela.Close(); })
			.Executa();

		// A refused terminal shows the server's reason, while a dead port shows the not-connected
		// text.
		Assert.Equal(new[] { "Terminal nao identificado!", "InvPPC não conectado!" }, Motivos);
	}

	[Fact]
	public void CarregarRecebeOsProdutos()
	{
		using (ServidorInvPPC Servidor = new ServidorInvPPC(Produtos))
		{
			Programa.Parametros("2", "N", "N", "127.0.0.1", Servidor.Porta);
			Conecta()
				.Em<Transferencias>(Tela => Programa.Clica(Tela, "bCarregar"))
				.Responde("Carregar o arquivo de produtos?", DialogResult.Yes)
				.Responde("Arquivo recebido!", DialogResult.OK)
				.Em<Transferencias>(Tela => Tela.Close())
				.Executa();
		}

		// The local products file now holds the server's two products, in order.
		DataRowCollection Recebidos = Programa.Tabela("Produtos.xml", "Produtos");
		Assert.Equal(2, Recebidos.Count);
		Assert.Equal("789", Recebidos[0]["Codigo"]);
		Assert.Equal("Lapis preto", Recebidos[1]["Nome"]);
	}

	[Fact]
	public void CarregarSemInvPPCMantemOsProdutos()
	{
		string Antigos = "<?xml version=\"1.0\" standalone=\"yes\"?><InvPocket><Produtos><Codigo>1</Codigo><Nome>Borracha</Nome></Produtos></InvPocket>";
		File.WriteAllText(Programa.Arquivo("Produtos.xml"), Antigos);
		string Estado = null;
		using (ServidorInvPPC Servidor = new ServidorInvPPC(Produtos))
		{
			Programa.Parametros("2", "N", "N", "127.0.0.1", Servidor.Porta);
			// Servidor.Dispose runs when Yes is given, killing the server between connecting and
			// loading; the load then fails, and the old products file must stay as it was.
			Conecta()
				.Em<Transferencias>(Tela => Programa.Clica(Tela, "bCarregar"))
				.Responde("Carregar o arquivo de produtos?", DialogResult.Yes, Servidor.Dispose)
				.Em<Transferencias>(Tela => { Estado = Mensagem(Tela); Tela.Close(); })
				.Executa();
		}

		Assert.Equal("InvPPC não conectado!", Estado);
		Assert.Equal("Borracha", Programa.Tabela("Produtos.xml", "Produtos")[0]["Nome"]);
	}

	[Fact]
	public void DescarregarEnviaOsLocaisEApaga()
	{
		// Local 1 has A and B, local 2 only C: 2 locals and 3 counts, as the prompt below reports.
		Programa.Coleta("1:A=2,B=3", "2:C=5");
		using (ServidorInvPPC Servidor = new ServidorInvPPC(Produtos))
		{
			Programa.Parametros("2", "N", "N", "127.0.0.1", Servidor.Porta);
			Conecta()
				.Em<Transferencias>(Tela => Programa.Clica(Tela, "bDescarregar"))
				.Responde("Descarregar as contagens coletadas?", DialogResult.Yes)
				.Responde("Descarregados 2 de 2 locais e 3 de 3 contagens.\rApagar dados coletados?", DialogResult.Yes)
				.Responde("Arquivos enviados!", DialogResult.OK)
				.Em<Transferencias>(Tela => Tela.Close())
				.Executa();

			// Waits for the server to log local 2 before checking the other lines and the stored
			// file.
			Assert.True(Servidor.Espera(() => Servidor.Linhas.Contains("Descarregar: 1 contagens do local 2")));
			Assert.Contains("Descarregar: 2 locais do terminal 'WinMobile'", Servidor.Linhas);
			Assert.Contains("Descarregar: 2 contagens do local 1", Servidor.Linhas);
			DataSet Local1 = new DataSet();
			// Local 1's counts are stored in the order sent, so row 1 is B with quantity 3.
			Local1.ReadXml(Path.Combine(Servidor.Recebidos, "Contagem 1.xml"));
			Assert.Equal("B", Local1.Tables["Contagem"].Rows[1]["Codigo"]);
			Assert.Equal("3", Local1.Tables["Contagem"].Rows[1]["Quantidade"]);
		}

		// After Yes to deleting, the files remain but hold no count or local rows.
		Assert.DoesNotContain("<Contagem>", File.ReadAllText(Programa.Arquivo("Contagem 1.xml")));
		Assert.DoesNotContain("<Locais>", File.ReadAllText(Programa.Arquivo("Locais.xml")));
	}

	[Fact]
	public void ConsultaOnlineDuranteAContagem()
	{
		string Mostrado = null;
		using (ServidorInvPPC Servidor = new ServidorInvPPC(Produtos))
		{
			// Opening a count asks whether to connect; 555 is in no local file, so its name comes
			// from the server and is saved to Produtos.xml as the only product.
			Programa.Parametros("2", "S", "N", "127.0.0.1", Servidor.Porta);
			new Programa()
				.Em<UAbertura.Abertura>(Tela => Programa.Clica(Tela, "Button1"))
				.Em<Inventario>(Tela => { Programa.Digita(Tela, "TextBox1", "1"); Programa.Clica(Tela, "Button3"); })
				.Responde("Conectar com o Servidor?", DialogResult.Yes)
				.Em<Contagem>(Tela => { Programa.Digita(Tela, "edCodigo", "555"); Programa.Enter(Tela, "edCodigo"); })
				.Em<Contagem>(Tela => { Mostrado = Programa.Campo<Label>(Tela, "txProduto").Text; Tela.Close(); })
				.Em<Inventario>(Tela => Tela.Close())
				.Executa();

			Assert.True(Servidor.Espera(() => Servidor.Linhas.Contains("Consulta: 555 Lapis preto")));
		}

		Assert.Contains("555; Lapis preto", Mostrado);
		DataRowCollection Locais = Programa.Tabela("Produtos.xml", "Produtos");
		Assert.Equal(1, Locais.Count);
		Assert.Equal("Lapis preto", Locais[0]["Nome"]);
	}
}

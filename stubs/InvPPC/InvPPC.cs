// Stand-in for InvPPC, the PC-side program that InvPocket talks to over TCP (src/UNet.cs), which cannot be had.
// Written from the client's side of the protocol alone: every package is XML text wrapped in <InvPocket>,
// and the client reads until </InvPocket> or <InvPocket/>.
//   Conectar  (TermIdent, Autorizacao, Registro, Versao) -> Conectar; Erro with Mensagem when no TermIdent is given
//   Consulta  (Tabela Produtos, Codigo)                  -> Produtos with Codigo and Nome, or an empty package
//   Carregar  Produtos                                   -> the product table, as the DataSet XML that UDados.AbreProdutos reads
//   Locais / Contagem (Descarregar, no answer)           -> stored as XML files in the folder given
// Usage: mono InvPPC.exe [produtos.xml] [porta, 2500; 0 takes a free one] [pasta dos recebidos]
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace InvPPC
{
	public static class Servidor
	{
		static readonly string[] Processos = { "Conectar", "Erro", "Carregar", "Consulta", "Produtos", "Locais", "Contagem" };
		static DataTable Produtos;
		static string Recebidos;

		public static void Main(string[] Args)
		{
			string Arquivo = Args.Length > 0 ? Args[0] : "Produtos.xml";
			int Porta = Args.Length > 1 ? int.Parse(Args[1]) : 2500;
			Recebidos = Args.Length > 2 ? Args[2] : "Recebidos";
			Directory.CreateDirectory(Recebidos);

			DataSet Dados = new DataSet("InvPocket");
			Produtos = Dados.Tables.Add("Produtos");
			Produtos.Columns.Add("Codigo", typeof(string));
			Produtos.Columns.Add("Nome", typeof(string));
			Produtos.PrimaryKey = new[] { Produtos.Columns["Codigo"] };
			Dados.ReadXml(Arquivo);

			TcpListener Escuta = new TcpListener(IPAddress.Loopback, Porta);
			Escuta.Start();
			Console.WriteLine("InvPPC em 127.0.0.1:{0}, {1} produtos", ((IPEndPoint)Escuta.LocalEndpoint).Port, Produtos.Rows.Count);
			while (true)
			{
				Socket Cliente = Escuta.AcceptSocket();
				new Thread(() => Atende(Cliente)) { IsBackground = true }.Start();
			}
		}

		// Reads the client's stream, cuts it into packages and answers each one.
		static void Atende(Socket Cliente)
		{
			string Terminal = "";
			StringBuilder Lido = new StringBuilder();
			byte[] Buffer = new byte[4096];
			int N;
			using (Cliente)
				while ((N = Cliente.Receive(Buffer)) > 0)
				{
					Lido.Append(Encoding.ASCII.GetString(Buffer, 0, N));
					string Pacote;
					while ((Pacote = Proximo(Lido)) != null)
					{
						string Resposta = Responde(Pacote, ref Terminal);
						if (Resposta != null)
							Cliente.Send(Encoding.ASCII.GetBytes(Resposta));
					}
				}
		}

		static string Proximo(StringBuilder Lido)
		{
			string Texto = Lido.ToString();
			int Fim = -1;
			foreach (string Marca in new[] { "</InvPocket>", "<InvPocket/>" })
			{
				int I = Texto.IndexOf(Marca, StringComparison.Ordinal);
				if (I >= 0 && (Fim < 0 || I + Marca.Length < Fim))
					Fim = I + Marca.Length;
			}
			if (Fim < 0)
				return null;
			Lido.Remove(0, Fim);
			return Texto.Substring(0, Fim);
		}

		static string Responde(string Pacote, ref string Terminal)
		{
			string Processo = Array.Find(Processos, Nome => Pacote.Contains("<" + Nome));
			switch (Processo)
			{
				case "Conectar":
					Terminal = Tag("TermIdent", Pacote);
					Console.WriteLine("Conectar: terminal '{0}', versão {1}", Terminal, Tag("Versao", Pacote));
					if (Terminal == "")
						return Embrulha(Envolve("Erro", Envolve("Mensagem", "Terminal nao identificado!")));
					return Embrulha(Envolve("Conectar", Envolve("Mensagem", "InvPPC online!")));
				case "Consulta":
					DataRow Produto = Tag("Tabela", Pacote) == "Produtos" ? Produtos.Rows.Find(Tag("Codigo", Pacote)) : null;
					Console.WriteLine("Consulta: {0} {1}", Tag("Codigo", Pacote), Produto == null ? "não encontrado" : Produto["Nome"]);
					if (Produto == null)
						return Embrulha("");
					return Embrulha(Envolve("Produtos", Envolve("Codigo", Produto["Codigo"].ToString()) + Envolve("Nome", Produto["Nome"].ToString())));
				case "Carregar":
					Console.WriteLine("Carregar: {0}, {1} produtos", Tag("Carregar", Pacote), Produtos.Rows.Count);
					if (Tag("Carregar", Pacote) != "Produtos")
						return Embrulha(Envolve("Erro", Envolve("Mensagem", "Tabela desconhecida!")));
					return "<?xml version=\"1.0\" standalone=\"yes\"?>" + Produtos.DataSet.GetXml();
				case "Locais":
					Guarda("Locais.xml", Pacote);
					Console.WriteLine("Descarregar: {0} locais do terminal '{1}'", Conta("<Locais>", Pacote), Terminal);
					return null;
				case "Contagem":
					Guarda("Contagem " + Tag("Local", Pacote) + ".xml", Pacote);
					Console.WriteLine("Descarregar: {0} contagens do local {1}", Conta("<Contagem>", Pacote), Tag("Local", Pacote));
					return null;
				default:
					Console.WriteLine("Pacote sem dados");
					return null;
			}
		}

		static void Guarda(string Nome, string Pacote)
		{
			File.WriteAllText(Path.Combine(Recebidos, Nome), Pacote);
		}

		static int Conta(string Marca, string Pacote)
		{
			return (Pacote.Length - Pacote.Replace(Marca, "").Length) / Marca.Length;
		}

		static string Tag(string Nome, string Pacote)
		{
			int I = Pacote.IndexOf("<" + Nome + ">", StringComparison.Ordinal);
			int J = Pacote.IndexOf("</" + Nome + ">", StringComparison.Ordinal);
			return I < 0 || J < I ? "" : Pacote.Substring(I + Nome.Length + 2, J - I - Nome.Length - 2);
		}

		static string Envolve(string Nome, string Dados)
		{
			return "<" + Nome + ">" + Dados + "</" + Nome + ">";
		}

		static string Embrulha(string Dados)
		{
			return "<?xml version=\"1.0\" standalone=\"yes\"?>" + (Dados == "" ? "<InvPocket/>" : Envolve("InvPocket", Dados));
		}
	}
}

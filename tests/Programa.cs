using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs InvPocket as InvPocket.Main does (Application.Run of the opening screen) on a thread of its own and
/// plays a user's steps on it: each step waits until its screen is the one on top, then acts on it.
/// Every MessageBox the program shows is answered by a step; none is left open, and a run never hangs.
/// </summary>
public sealed class Programa
{
	/// <summary>
	/// Data files live beside the program assembly. Every test shares this folder and the static
	/// state of UDados, which is why the assembly disables parallel test runs.
	/// </summary>
	public static readonly string Pasta = Path.GetDirectoryName(typeof(UAbertura.Abertura).Assembly.Location);

	private readonly List<KeyValuePair<Type, Action<Form>>> Passos = new List<KeyValuePair<Type, Action<Form>>>();
	private int Atual;
	private DateTime Prazo;
	private Exception Falha;

	/// <summary>Removes the program's data files, so that a run starts from nothing.</summary>
	public static void LimpaDados()
	{
		// Deletes every .xml and .bak file in that folder, whatever wrote it.
		foreach (string Arquivo in Directory.GetFiles(Pasta, "*.xml"))
			File.Delete(Arquivo);
		foreach (string Arquivo in Directory.GetFiles(Pasta, "*.bak"))
			File.Delete(Arquivo);
	}

	public static string Arquivo(string Nome)
	{
		return Path.Combine(Pasta, Nome);
	}

	/// <summary>Waits until a form of type T is on top, then acts on it.</summary>
	public Programa Em<T>(Action<T> Acao) where T : Form
	{
		// Steps run in the order added. A step also matches a form derived from T.
		Passos.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), Tela => Acao((T)Tela)));
		return this;
	}

	/// <summary>Waits for a MessageBox whose text holds Texto, and answers it.</summary>
	public Programa Responde(string Texto, DialogResult Resposta, Action Antes = null)
	{
		Passos.Add(new KeyValuePair<Type, Action<Form>>(typeof(MessageBox), Caixa =>
		{
			if (Antes != null)
				Antes();
			// msgbox_text is a private field of the message box form. Without it, GetField returns
			// null and the step fails.
			string Mensagem = (string)Caixa.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Caixa);
			// The answer is set before the text check, so an unexpected box still closes and the
			// run goes on; the exception becomes the run's Falha.
			Caixa.DialogResult = Resposta;
			if (Mensagem.IndexOf(Texto, StringComparison.Ordinal) < 0)
				throw new Exception("MessageBox inesperada: " + Mensagem);
		}));
		return this;
	}

	/// <summary>Starts the program, plays the steps, closes the opening screen and waits for the end.</summary>
	public void Executa()
	{
		// This last step closes the opening screen, which ends Application.Run.
		Em<UAbertura.Abertura>(Tela => Tela.Close());
		// LocalEU is static and would otherwise carry the previous run's local into this one.
		UDados.Units.UDados.LocalEU = null;
		Thread Ui = new Thread(() =>
		{
			Prazo = DateTime.Now.AddSeconds(10);
			Proximo();
			Application.Run(new UAbertura.Abertura());
		});
		// WinForms needs a single-threaded apartment. As a background thread, a hung program
		// cannot keep the test process alive.
		Ui.SetApartmentState(ApartmentState.STA);
		Ui.IsBackground = true;
		Ui.Start();
		// Each step has 10 seconds for its screen to appear, and the whole run has 90.
		if (!Ui.Join(TimeSpan.FromSeconds(90)))
			throw new TimeoutException("o programa não terminou");
		// Atual is one past the step that threw, or, after a timeout, the index of the step still
		// being waited for.
		if (Falha != null)
			throw new Exception("passo " + Atual + " falhou", Falha);
	}

	// Each step runs from a timer of its own, so that the next one still ticks inside the dialogs it opens.
	private void Proximo()
	{
		System.Windows.Forms.Timer Relogio = new System.Windows.Forms.Timer();
		Relogio.Interval = 50;
		Relogio.Tick += (sender, e) =>
		{
			Relogio.Stop();
			Relogio.Dispose();
			if (Falha != null || DateTime.Now > Prazo)
			{
				if (Falha == null)
					Falha = new TimeoutException("a tela esperada não apareceu; no topo: " + (Topo() == null ? "nada" : Topo().GetType().Name + " " + Topo().Text));
				Aborta();
				return;
			}
			Form Tela = Topo();
			// The next timer is armed before the step runs. A step that opens a modal dialog does
			// not return until the dialog closes, and only a timer already started ticks inside
			// the dialog's loop.
			Proximo();
			// Nothing is done, and polling goes on, when all steps have run, no form is visible, a
			// screen is connecting, or the top form is not the step's. A MessageBox step matches
			// the form class named MessageBoxForm.
			if (Atual >= Passos.Count || Tela == null || Conectando(Tela) || !Passos[Atual].Key.IsAssignableFrom(Tela.GetType()) && !(Passos[Atual].Key == typeof(MessageBox) && Tela.GetType().Name == "MessageBoxForm"))
				return;
			Action<Form> Passo = Passos[Atual++].Value;
			// The deadline restarts with each step, so the 10 seconds count from the last match,
			// not from the start.
			Prazo = DateTime.Now.AddSeconds(10);
			try
			{
				Passo(Tela);
			}
			catch (Exception Erro)
			{
				// Only the first failure is kept. The next tick sees it and aborts.
				if (Falha == null)
					Falha = Erro;
			}
		};
		Relogio.Start();
	}

	// Closes whatever is open, the top first, until Application.Run returns.
	private void Aborta()
	{
		Form Tela = Topo();
		if (Tela == null)
			return;
		// The timer is re-armed first, so one form closes per tick until none is visible. A modal
		// form is ended through DialogResult instead of Close.
		Proximo();
		if (Tela.Modal)
			Tela.DialogResult = DialogResult.Cancel;
		else
			Tela.Close();
	}

	// While a screen connects to InvPPC its handler lets the timers tick (Application.DoEvents): its steps wait for the end.
	private static bool Conectando(Form Tela)
	{
		FieldInfo Mensagem = Tela.GetType().GetField("txMensagem", BindingFlags.NonPublic | BindingFlags.Instance);
		// Forms without txMensagem never count as connecting.
		return Mensagem != null && ((Label)Mensagem.GetValue(Tela)).Text == "Conectando...";
	}

	private static Form Topo()
	{
		Form Resultado = null;
		// The last visible form in opening order is taken as the one on top.
		foreach (Form Tela in new ArrayList(Application.OpenForms))
			if (Tela.Visible)
				Resultado = Tela;
		return Resultado;
	}

	// Access to the screens' own controls and handlers.

	public static T Campo<T>(object Tela, string Nome)
	{
		// Nome must be a private instance field. Any other name gives a null FieldInfo and then a
		// NullReferenceException.
		return (T)Tela.GetType().GetField(Nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Tela);
	}

	/// <summary>A tap on a button: the focus moves to it (the field left is validated), then it is clicked.</summary>
	public static void Clica(Form Tela, string Botao)
	{
		Button Alvo = Campo<Button>(Tela, Botao);
		Alvo.Focus();
		Alvo.PerformClick();
	}

	public static void Digita(Form Tela, string Caixa, string Texto)
	{
		TextBox Alvo = Campo<TextBox>(Tela, Caixa);
		Alvo.Focus();
		Alvo.Text = Texto;
	}

	public static void Enter(Form Tela, string Caixa)
	{
		// OnKeyDown is protected, so it is invoked by reflection. It raises the control's KeyDown
		// as a press of Enter would.
		typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Campo<Control>(Tela, Caixa), new object[] { new KeyEventArgs(Keys.Enter) });
	}

	/// <summary>Writes Parametros.xml as the program does, with the given values over its defaults.</summary>
	public static void Parametros(string Contagem, string Produto, string Sumario, string Servidor = "", int Porta = 2500, string Terminal = "WinMobile")
	{
		File.WriteAllText(Arquivo("Parametros.xml"), "<?xml version=\"1.0\" standalone=\"yes\"?><InvPocket><Parametros>" +
			"<Servidor>" + Servidor + "</Servidor><Porta>" + Porta + "</Porta><Buffer>512</Buffer><Timeout>10000</Timeout><TermIdent>" + Terminal + "</TermIdent>" +
			"<Legenda>Nº Local</Legenda><Numero>S</Numero><Contagem>" + Contagem + "</Contagem><Produto>" + Produto + "</Produto>" +
			"<Sumario>" + Sumario + "</Sumario><AutoEnter>S</AutoEnter></Parametros></InvPocket>");
	}

	/// <summary>Writes Locais.xml and each local's counts, from texts such as "1:A=2,B=3".</summary>
	public static void Coleta(params string[] Locais)
	{
		string Ids = "";
		foreach (string Local in Locais)
		{
			// "1:A=2,B=3" writes "Contagem 1.xml" with rows A 2 and B 3, all with the same fixed
			// date and time. A text without ':' or '=' throws IndexOutOfRangeException.
			string[] Partes = Local.Split(':');
			string Contagens = "";
			foreach (string Item in Partes[1].Split(','))
				Contagens += "<Contagem><Codigo>" + Item.Split('=')[0] + "</Codigo><Quantidade>" + Item.Split('=')[1] + "</Quantidade><Data>2026-01-02</Data><Hora>10:00:00</Hora></Contagem>";
			File.WriteAllText(Arquivo("Contagem " + Partes[0] + ".xml"), "<?xml version=\"1.0\" standalone=\"yes\"?><InvPocket>" + Contagens + "</InvPocket>");
			Ids += "<Locais><Id>" + Partes[0] + "</Id></Locais>";
		}
		File.WriteAllText(Arquivo("Locais.xml"), "<?xml version=\"1.0\" standalone=\"yes\"?><InvPocket>" + Ids + "</InvPocket>");
	}

	/// <summary>The rows of one of the program's XML tables, as the program itself reads them.</summary>
	public static System.Data.DataRowCollection Tabela(string Nome, string Tabela)
	{
		System.Data.DataSet Dados = new System.Data.DataSet();
		Dados.ReadXml(Arquivo(Nome));
		// A table name absent from the file makes Tables[Tabela] null, and reading Rows then
		// throws.
		return Dados.Tables[Tabela].Rows;
	}

	public static void Menu(Form Tela, string Item)
	{
		Campo<MenuItem>(Tela, Item).PerformClick();
	}
}

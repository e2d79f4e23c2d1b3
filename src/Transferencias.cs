/*
 * Runs a handheld form that moves inventory data between local XML-backed tables (static state in
 * UDados) and a remote InvPPC server, through a connection and buffers held as static state in
 * UNet. On load it opens the parameters, tries to connect through TryConnect, then sets the
 * buttons through RefreshView. Carregar asks the server for the product file, writes each received
 * packet to a .bak file and swaps it in for Produtos.xml. Descarregar sends every location and
 * then each location's counts as XML built with WrapTag, and can afterwards clear the local
 * tables. Every network step shares UNet.OutBuffer, InBuffer, hasError and ErrorMessage: each
 * operation clears hasError first and checks it after each send or receive.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Elrevia.Vcl.Units;

namespace UTransferencias {
[Elrevia.Delphi.TUnitName("UTransferencias")]
public class Transferencias : Form
{
	private IContainer components;

	private Button bCarregar;

	private Button bDescarregar;

	/// <summary>
	/// During Descarregar its Maximum and Value also act as counters: they are read back as the
	/// totals and sent amounts for locations and counts.
	/// </summary>
	private ProgressBar ProgressBar1;

	/// <summary>
	/// Status line: written through ShowMessage, and directly in Transferencias_Load.
	/// </summary>
	private Label txMensagem;

	/// <summary>
	/// Made visible in Transferencias_Load only when UDados.RegistroOk is false.
	/// </summary>
	private Label Label1;

	private MainMenu MainMenu1;

	private MenuItem MenuItem1;

	/// <summary>
	/// Builds the borderless 312x286 form, wires the button, menu, Load and Closing handlers, and
	/// sets names, tab indexes and menu indexes through the Garvezo.WindowsCE helper calls.
	/// </summary>
	private void InitializeComponent()
	{
		this.bCarregar = new Button();
		this.bDescarregar = new Button();
		this.ProgressBar1 = new ProgressBar();
		this.txMensagem = new Label();
		this.Label1 = new Label();
		this.MainMenu1 = new MainMenu();
		this.MenuItem1 = new MenuItem();
		Garvezo.WindowsCE.ControlHelper.SuspendLayout(this);
		this.bCarregar.Location = new Point(100, 70);
		Garvezo.WindowsCE.ControlHelper.set_Name(this.bCarregar, "bCarregar");
		this.bCarregar.Size = new Size(120, 23);
		Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.bCarregar, 8);
		this.bCarregar.Text = "Carregar";
		this.bCarregar.Click += new EventHandler(this.bCarregar_Click);
		this.bDescarregar.Location = new Point(100, 100);
		Garvezo.WindowsCE.ControlHelper.set_Name(this.bDescarregar, "bDescarregar");
		this.bDescarregar.Size = new Size(120, 23);
		Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.bDescarregar, 9);
		this.bDescarregar.Text = "Descarregar";
		this.bDescarregar.Click += new EventHandler(this.bDescarregar_Click);
		this.ProgressBar1.Location = new Point(10, 240);
		Garvezo.WindowsCE.ControlHelper.set_Name(this.ProgressBar1, "ProgressBar1");
		this.ProgressBar1.Size = new Size(300, 20);
		Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.ProgressBar1, 10);
		this.ProgressBar1.Visible = false;
		this.txMensagem.ForeColor = SystemColors.ControlText;
		this.txMensagem.Location = new Point(10, 215);
		Garvezo.WindowsCE.ControlHelper.set_Name(this.txMensagem, "txMensagem");
		this.txMensagem.Size = new Size(300, 17);
		Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.txMensagem, 11);
		this.txMensagem.Text = "txMensagem";
		this.Label1.ForeColor = Color.Firebrick;
		this.Label1.Location = new Point(185, 5);
		Garvezo.WindowsCE.ControlHelper.set_Name(this.Label1, "Label1");
		this.Label1.Size = new Size(125, 17);
		Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.Label1, 12);
		this.Label1.Text = "(cópia não registrada)";
		this.Label1.TextAlign = ContentAlignment.TopRight;
		Garvezo.WindowsCE.Menu_MenuItemCollectionHelper.AddRange(this.MainMenu1.MenuItems, new MenuItem[]
		{
			this.MenuItem1
		});
		Garvezo.WindowsCE.MenuItemHelper.set_Index(this.MenuItem1, 0);
		this.MenuItem1.Text = "Sobre...";
		this.MenuItem1.Click += new EventHandler(this.MenuItem1_Click);
		this.AutoScaleBaseSize = new Size(5, 13);
		base.ClientSize = new Size(312, 286);
		base.Controls.Add(this.Label1);
		base.Controls.Add(this.txMensagem);
		base.Controls.Add(this.ProgressBar1);
		base.Controls.Add(this.bDescarregar);
		base.Controls.Add(this.bCarregar);
		base.FormBorderStyle = FormBorderStyle.None;
		base.Menu = this.MainMenu1;
		base.MinimizeBox = false;
		Garvezo.WindowsCE.ControlHelper.set_Name(this, "Transferencias");
		this.Text = "Transferências";
		base.Closing += new CancelEventHandler(this.Transferencias_Closing);
		base.Load += new EventHandler(this.Transferencias_Load);
		Garvezo.WindowsCE.ControlHelper.ResumeLayout(this, false);
	}

	/// <summary>
	/// Parameters are opened first because TryConnect and the status text read mParametros;
	/// RefreshView runs after TryConnect so the buttons match the connection it leaves behind.
	/// </summary>
	private void Transferencias_Load(object sender, EventArgs e)
	{
		UDados.Units.UDados.AbreParametros();
		this.Label1.Visible = !UDados.Units.UDados.RegistroOk;
		if (!string.IsNullOrEmpty(UDados.Units.UDados.mParametros.Servidor))
		{
			// For a Servidor value S and Porta 5000 the status reads "InvPPC@S:5000".
			this.txMensagem.Text = "InvPPC@" + UDados.Units.UDados.mParametros.Servidor + ":" + Convert.ToString(UDados.Units.UDados.mParametros.Porta);
		}
		else
		{
			this.txMensagem.Text = "";
		}
		this.TryConnect(sender);
		this.RefreshView(sender, e);
		// Reached when TryConnect did not end up connected, for example because the user declined
		// the prompt or the connection failed.
		if (!UNet.Units.UNet.IsServerConnected())
		{
			MessageBox.Show("Não havendo conexão on-line com o InvPPC, utilize o Microsoft ActiveSync ou Windows Mobile Center e o InvPPC em um computador para as transferências de arquivos.\r\n\r\nEste aplicativo utiliza bases no formato XML que também podem ser copiadas manualmente via Windows Explorer ou transferidas por e-mail.", "Atenção");
		}
	}

	/// <summary>
	/// Closes the parameters and drops the server connection if one is still open.
	/// </summary>
	private void Transferencias_Closing(object sender, CancelEventArgs e)
	{
		UDados.Units.UDados.FechaParametros();
		if (UNet.Units.UNet.IsServerConnected())
		{
			UNet.Units.UNet.DisconnectServer();
		}
	}

	/// <summary>
	/// Downloads the product file. Nothing is requested unless a connection exists and the user
	/// confirms.
	/// </summary>
	private void bCarregar_Click(object sender, EventArgs e)
	{
		if (!UNet.Units.UNet.IsServerConnected())
		{
			MessageBox.Show("InvPPC não conectado!", "Erro");
		}
		else
		{
			this.RefreshView(sender, e);
			// The answer goes into the shared UDados.Resposta field, which later dialogs
			// overwrite.
			UDados.Units.UDados.Resposta = MessageBox.Show("Carregar o arquivo de produtos?", "Confirmação", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if (UDados.Units.UDados.Resposta == DialogResult.Yes)
			{
				this.ProgressBar1.Value = 0;
				this.ProgressBar1.Maximum = 30;
				this.ProgressBar1.Visible = false;
				UNet.Units.UNet.OutBuffer = "";
				// The products data set is closed before its file is replaced and reopened only
				// after the transfer.
				if (UDados.Units.UDados.AProdutos)
				{
					UDados.Units.UDados.FechaProdutos();
				}
				string arquivo = UDados.Units.UDados.strExecutablePath + "Produtos.xml";
				// Example: "...\Produtos.xml" becomes "...\Produtos.bak"; every ".xml" in the path
				// is replaced, in any letter case.
				string arquivoBak = SysUtils.StringReplace(arquivo, ".xml", ".bak", Elrevia.Vcl.TReplaceFlags.rfReplaceAll | Elrevia.Vcl.TReplaceFlags.rfIgnoreCase);
				this.bCarregar.Enabled = false;
				this.bDescarregar.Enabled = false;
				// Lets the disabled buttons repaint before the blocking network calls start.
				Application.DoEvents();
				// Clearing the shared error state means the checks below see only errors from this
				// transfer.
				UNet.Units.UNet.hasError = false;
				UNet.Units.UNet.ErrorMessage = "";
				UNet.Units.UNet.OutBuffer = UNet.Units.UNet.WrapTag("Carregar", "Produtos");
				UNet.Units.UNet.OutBuffer = UNet.Units.UNet.Wrapping(UNet.Units.UNet.OutBuffer);
				// The request is the "Carregar"/"Produtos" tag passed through Wrapping and sent
				// with the configured buffer size iBuffer.
				UNet.Units.UNet.SendPackage(UNet.Units.UNet.OutBuffer, UNet.Units.UNet.iBuffer);
				if (UNet.Units.UNet.hasError)
				{
					this.ShowMessage(UNet.Units.UNet.ErrorMessage, Color.Firebrick);
				}
				else
				{
					System.IO.StreamWriter gravador;
					try
					{
						// Overwrites any old .bak using the system default encoding; any exception
						// while opening leaves gravador null, which leads to "Arquivo não pode ser
						// gravado!".
						gravador = new System.IO.StreamWriter(arquivoBak, false, System.Text.Encoding.Default);
					}
					catch (Exception)
					{
						gravador = null;
					}
					if (gravador != null)
					{
						Cursor.Current = Cursors.WaitCursor;
						int bytesRecebidos = 0;
						// Receives packets until EndOfPackage accepts the latest packet on its
						// own, or until an error occurs. Each packet is trimmed and appended to
						// the .bak file.
						do
						{
							UNet.Units.UNet.InBuffer = UNet.Units.UNet.ReceivePackage(UNet.Units.UNet.iBuffer);
							// A connection lost during the receive is turned into an error, which
							// also ends the loop.
							if (!UNet.Units.UNet.IsServerConnected())
							{
								UNet.Units.UNet.ErrorMessage = "InvPPC não conectado!";
								UNet.Units.UNet.hasError = true;
							}
							if (UNet.Units.UNet.hasError)
							{
								this.ShowMessage(UNet.Units.UNet.ErrorMessage, Color.Firebrick);
							}
							else
							{
								// The byte count uses the untrimmed packet length, so it can
								// exceed what is written to the file.
								bytesRecebidos += ((UNet.Units.UNet.InBuffer != null) ? UNet.Units.UNet.InBuffer.Length : 0);
								gravador.Write(SysUtils.Trim(UNet.Units.UNet.InBuffer));
								// Flushing after each packet puts the data received so far into
								// the .bak file.
								gravador.Flush();
								this.ShowMessage(SysUtils.Format("%s: %d bytes recebidos", new object[]
								{
									((Button)sender).Text,
									bytesRecebidos
								}), Color.SteelBlue);
							}
							// Keeps the form responsive and the byte counter repainting between
							// packets.
							Application.DoEvents();
						}
						while (!UNet.Units.UNet.EndOfPackage(UNet.Units.UNet.InBuffer) && !UNet.Units.UNet.hasError);
						gravador.Close();
						// Produtos.xml is replaced only after a transfer with no error; after a
						// failure the old file stays in place and the partial data stays in the
						// .bak file.
						if (!UNet.Units.UNet.hasError)
						{
							if (System.IO.File.Exists(arquivo))
							{
								SysUtils.DeleteFile(arquivo);
							}
							SysUtils.RenameFile(arquivoBak, arquivo);
						}
						Cursor.Current = Cursors.Default;
						// Products are reopened even after an error, in that case from the
						// unchanged old file; the row count is taken before GravaProdutos.
						UDados.Units.UDados.AbreProdutos();
						int registros = UDados.Units.UDados.TProdutos.Rows.Count;
						UDados.Units.UDados.GravaProdutos();
						if (!UNet.Units.UNet.hasError)
						{
							if (registros >= 0)
							{
								this.ShowMessage(SysUtils.Format("%s: %d registros recebidos", new object[]
								{
									"Produtos",
									registros
								}), Color.SteelBlue);
							}
							MessageBox.Show("Arquivo recebido!");
						}
					}
					else
					{
						MessageBox.Show("Arquivo não pode ser gravado!", "Erro");
					}
				}
				// Re-enables the buttons according to the connection state and hides the progress
				// bar.
				this.RefreshView(sender, e);
			}
		}
	}

	/// <summary>
	/// Uploads the collected counts. A first pass only totals locations and counts, a second pass
	/// sends them, and an optional third pass empties the local tables.
	/// </summary>
	private void bDescarregar_Click(object sender, EventArgs e)
	{
		if (!UNet.Units.UNet.IsServerConnected())
		{
			MessageBox.Show("InvPPC não conectado!", "Erro");
		}
		else
		{
			this.RefreshView(sender, e);
			// First pass: only counts rows, so that an empty collection is rejected before
			// anything is sent.
			int locais = 0;
			int contagens = 0;
			UDados.Units.UDados.AbreLocais();
			locais += UDados.Units.UDados.TLocais.Rows.Count;
			int ultimoLocal = UDados.Units.UDados.TLocais.Rows.Count - 1;
			for (int i = 0; i <= ultimoLocal; i++)
			{
				UDados.Units.UDados.RLocais = UDados.Units.UDados.TLocais.Rows[i];
				if (UDados.Units.UDados.RLocais != null)
				{
					// LocalEU is set to the row's Id just before AbreContagem; every loop in this
					// method keeps that order.
					UDados.Units.UDados.LocalEU = UDados.Units.UDados.RLocais["Id"].ToString();
					UDados.Units.UDados.AbreContagem();
					contagens += UDados.Units.UDados.TContagem.Rows.Count;
					UDados.Units.UDados.FechaContagem();
				}
			}
			UDados.Units.UDados.FechaLocais();
			UDados.Units.UDados.LocalEU = "";
			this.ShowMessage(SysUtils.Format("%d locais %d contagens", new object[]
			{
				locais,
				contagens
			}), Color.Firebrick);
			// Example: 3 locations with no counts at all gives contagens 0, so nothing is sent.
			if (locais == 0 || contagens == 0)
			{
				MessageBox.Show("Não há registros coletados!", "Aviso");
				this.RefreshView(sender, e);
			}
			else
			{
				UDados.Units.UDados.Resposta = MessageBox.Show("Descarregar as contagens coletadas?", "Confirmação", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (UDados.Units.UDados.Resposta == DialogResult.Yes)
				{
					this.ProgressBar1.Value = 0;
					this.ProgressBar1.Maximum = 30;
					this.ProgressBar1.Visible = false;
					UNet.Units.UNet.OutBuffer = "";
					// The data sets are closed if they are still open, so the reopen below starts
					// from a fresh load.
					if (UDados.Units.UDados.ALocais)
					{
						UDados.Units.UDados.FechaLocais();
					}
					if (UDados.Units.UDados.AContagem)
					{
						UDados.Units.UDados.FechaContagem();
					}
					this.bCarregar.Enabled = false;
					this.bDescarregar.Enabled = false;
					Application.DoEvents();
					UNet.Units.UNet.hasError = false;
					UNet.Units.UNet.ErrorMessage = "";
					int bytesEnviados = 0;
					// The count total is rebuilt from what the sending pass finds.
					contagens = 0;
					int contagensEnviadas = 0;
					this.ProgressBar1.Value = 0;
					this.ProgressBar1.Visible = true;
					UDados.Units.UDados.AbreLocais();
					this.ProgressBar1.Value = 0;
					// One bar step per location; Maximum therefore holds the total number of
					// locations.
					this.ProgressBar1.Maximum = UDados.Units.UDados.TLocais.Rows.Count;
					// The locations document is sent in pieces: this header with a root element
					// named strProductName, one Locais element per row with its Id, and then the
					// closing tag.
					UNet.Units.UNet.OutBuffer = "<?xml version=\"1.0\" standalone=\"yes\"?><" + UDados.Units.UDados.strProductName + ">";
					bytesEnviados += ((UNet.Units.UNet.OutBuffer != null) ? UNet.Units.UNet.OutBuffer.Length : 0);
					UNet.Units.UNet.SendPackage(UNet.Units.UNet.OutBuffer, UNet.Units.UNet.iBuffer);
					if (UNet.Units.UNet.hasError)
					{
						this.ShowMessage(UNet.Units.UNet.ErrorMessage, Color.Firebrick);
					}
					else
					{
						int ultimo = UDados.Units.UDados.TLocais.Rows.Count - 1;
						for (int i = 0; i <= ultimo; i++)
						{
							UDados.Units.UDados.RLocais = UDados.Units.UDados.TLocais.Rows[i];
							if (UDados.Units.UDados.RLocais != null)
							{
								UNet.Units.UNet.OutBuffer = "";
								UNet.Units.UNet.OutBuffer += UNet.Units.UNet.WrapTag("Id", UDados.Units.UDados.RLocais["Id"].ToString());
								UNet.Units.UNet.OutBuffer = UNet.Units.UNet.WrapTag("Locais", UNet.Units.UNet.OutBuffer);
								// The bar steps before the error check, so once an error occurs
								// the remaining rows still count as processed but are not sent.
								this.ProgressBar1.Value = this.ProgressBar1.Value + 1;
								if (UNet.Units.UNet.hasError)
								{
									this.ShowMessage(UNet.Units.UNet.ErrorMessage, Color.Firebrick);
								}
								else
								{
									bytesEnviados += ((UNet.Units.UNet.OutBuffer != null) ? UNet.Units.UNet.OutBuffer.Length : 0);
									UNet.Units.UNet.SendPackage(UNet.Units.UNet.OutBuffer, UNet.Units.UNet.iBuffer);
									this.ShowMessage(SysUtils.Format("%s: %d bytes enviados", new object[]
									{
										((Button)sender).Text,
										bytesEnviados
									}), Color.SteelBlue);
								}
							}
						}
					}
					if (UNet.Units.UNet.hasError)
					{
						this.ShowMessage(UNet.Units.UNet.ErrorMessage, Color.Firebrick);
					}
					else
					{
						// The root element is closed only when every piece before it was sent
						// without error.
						UNet.Units.UNet.OutBuffer = "</" + UDados.Units.UDados.strProductName + ">";
						bytesEnviados += ((UNet.Units.UNet.OutBuffer != null) ? UNet.Units.UNet.OutBuffer.Length : 0);
						UNet.Units.UNet.SendPackage(UNet.Units.UNet.OutBuffer, UNet.Units.UNet.iBuffer);
						this.ShowMessage(SysUtils.Format("%s: %d bytes enviados", new object[]
						{
							((Button)sender).Text,
							bytesEnviados
						}), Color.SteelBlue);
					}
					// The location totals are read before the progress bar is reused for the
					// counts.
					locais = this.ProgressBar1.Maximum;
					int locaisEnviados = this.ProgressBar1.Value;
					if (UNet.Units.UNet.hasError)
					{
						this.ShowMessage(UNet.Units.UNet.ErrorMessage, Color.Firebrick);
					}
					else
					{
						// Each location gets its own document: header, one Contagem element per
						// row (Local, Codigo, Quantidade, Data, Hora), and the closing tag.
						int ultimo = UDados.Units.UDados.TLocais.Rows.Count - 1;
						for (int i = 0; i <= ultimo; i++)
						{
							UDados.Units.UDados.RLocais = UDados.Units.UDados.TLocais.Rows[i];
							if (UDados.Units.UDados.RLocais != null)
							{
								UDados.Units.UDados.LocalEU = UDados.Units.UDados.RLocais["Id"].ToString();
								UDados.Units.UDados.AbreContagem();
								this.ProgressBar1.Value = 0;
								// The bar is reset for each location, and its Maximum becomes that
								// location's row count.
								this.ProgressBar1.Maximum = UDados.Units.UDados.TContagem.Rows.Count;
								UNet.Units.UNet.OutBuffer = "<?xml version=\"1.0\" standalone=\"yes\"?><" + UDados.Units.UDados.strProductName + ">";
								bytesEnviados += ((UNet.Units.UNet.OutBuffer != null) ? UNet.Units.UNet.OutBuffer.Length : 0);
								UNet.Units.UNet.SendPackage(UNet.Units.UNet.OutBuffer, UNet.Units.UNet.iBuffer);
								if (UNet.Units.UNet.hasError)
								{
									this.ShowMessage(UNet.Units.UNet.ErrorMessage, Color.Firebrick);
								}
								else
								{
									int ultimaContagem = UDados.Units.UDados.TContagem.Rows.Count - 1;
									for (int j = 0; j <= ultimaContagem; j++)
									{
										UDados.Units.UDados.RContagem = UDados.Units.UDados.TContagem.Rows[j];
										if (UDados.Units.UDados.RContagem != null)
										{
											UNet.Units.UNet.OutBuffer = "";
											UNet.Units.UNet.OutBuffer += UNet.Units.UNet.WrapTag("Local", UDados.Units.UDados.LocalEU);
											UNet.Units.UNet.OutBuffer += UNet.Units.UNet.WrapTag("Codigo", UDados.Units.UDados.RContagem["Codigo"].ToString());
											UNet.Units.UNet.OutBuffer += UNet.Units.UNet.WrapTag("Quantidade", UDados.Units.UDados.RContagem["Quantidade"].ToString());
											UNet.Units.UNet.OutBuffer += UNet.Units.UNet.WrapTag("Data", UDados.Units.UDados.RContagem["Data"].ToString());
											UNet.Units.UNet.OutBuffer += UNet.Units.UNet.WrapTag("Hora", UDados.Units.UDados.RContagem["Hora"].ToString());
											UNet.Units.UNet.OutBuffer = UNet.Units.UNet.WrapTag("Contagem", UNet.Units.UNet.OutBuffer);
											this.ProgressBar1.Value = this.ProgressBar1.Value + 1;
											if (UNet.Units.UNet.hasError)
											{
												this.ShowMessage(UNet.Units.UNet.ErrorMessage, Color.Firebrick);
											}
											else
											{
												bytesEnviados += ((UNet.Units.UNet.OutBuffer != null) ? UNet.Units.UNet.OutBuffer.Length : 0);
												UNet.Units.UNet.SendPackage(UNet.Units.UNet.OutBuffer, UNet.Units.UNet.iBuffer);
												this.ShowMessage(SysUtils.Format("%s: %d bytes enviados", new object[]
												{
													((Button)sender).Text,
													bytesEnviados
												}), Color.SteelBlue);
											}
										}
									}
								}
								if (UNet.Units.UNet.hasError)
								{
									this.ShowMessage(UNet.Units.UNet.ErrorMessage, Color.Firebrick);
								}
								else
								{
									UNet.Units.UNet.OutBuffer = "</" + UDados.Units.UDados.strProductName + ">";
									bytesEnviados += ((UNet.Units.UNet.OutBuffer != null) ? UNet.Units.UNet.OutBuffer.Length : 0);
									UNet.Units.UNet.SendPackage(UNet.Units.UNet.OutBuffer, UNet.Units.UNet.iBuffer);
									this.ShowMessage(SysUtils.Format("%s: %d bytes enviados", new object[]
									{
										((Button)sender).Text,
										bytesEnviados
									}), Color.SteelBlue);
								}
								// Adds up the totals. Example: locations with 4 and 2 rows, all
								// sent, give 6 of 6. If the header for the second location fails,
								// its inner loop is skipped and the result is 4 of 6.
								contagens += this.ProgressBar1.Maximum;
								contagensEnviadas += this.ProgressBar1.Value;
								// Each location's counts are closed before LocalEU moves on to the
								// next Id.
								UDados.Units.UDados.FechaContagem();
							}
						}
						UDados.Units.UDados.FechaLocais();
						UDados.Units.UDados.LocalEU = "";
					}
					this.RefreshView(sender, e);
					if (!UNet.Units.UNet.hasError)
					{
						// Example prompt: "Descarregados 3 de 3 locais e 6 de 6 contagens."
						// followed by a carriage return and the delete question.
						UDados.Units.UDados.Resposta = MessageBox.Show(SysUtils.Format("Descarregados %d de %d locais e %d de %d contagens.\rApagar dados coletados?", new object[]
						{
							locaisEnviados,
							locais,
							contagensEnviadas,
							contagens
						}), "Confirmação", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (UDados.Units.UDados.Resposta == DialogResult.Yes)
						{
							// Delete pass: for each location, its count rows are cleared, the
							// change is committed and the emptied data set is written to
							// FContagem. The locations table is then emptied the same way.
							UDados.Units.UDados.AbreLocais();
							int ultimo = UDados.Units.UDados.TLocais.Rows.Count - 1;
							for (int i = 0; i <= ultimo; i++)
							{
								UDados.Units.UDados.RLocais = UDados.Units.UDados.TLocais.Rows[i];
								if (UDados.Units.UDados.RLocais != null)
								{
									UDados.Units.UDados.LocalEU = UDados.Units.UDados.RLocais["Id"].ToString();
									UDados.Units.UDados.AbreContagem();
									this.ShowMessage(SysUtils.Format("Apagando %d contagens em %s", new object[]
									{
										UDados.Units.UDados.TContagem.Rows.Count,
										UDados.Units.UDados.LocalEU
									}), Color.SteelBlue);
									Application.DoEvents();
									UDados.Units.UDados.TContagem.Rows.Clear();
									// AcceptChanges commits the cleared rows, so the state written
									// next is the empty table.
									UDados.Units.UDados.DContagem.AcceptChanges();
									UDados.Units.UDados.DContagem.WriteXml(UDados.Units.UDados.FContagem);
									UDados.Units.UDados.FechaContagem();
								}
							}
							UDados.Units.UDados.LocalEU = "";
							// Reports the number of locations before the rows are cleared.
							this.ShowMessage(SysUtils.Format("Apagando %d locais", new object[]
							{
								UDados.Units.UDados.TLocais.Rows.Count
							}), Color.SteelBlue);
							Application.DoEvents();
							UDados.Units.UDados.TLocais.Rows.Clear();
							UDados.Units.UDados.DLocais.AcceptChanges();
							UDados.Units.UDados.DLocais.WriteXml(UDados.Units.UDados.FLocais);
							UDados.Units.UDados.FechaLocais();
							this.ShowMessage("Apagamento concluído!", Color.SteelBlue);
						}
						// Shown after any error-free upload, whether or not the user chose to
						// delete the data.
						MessageBox.Show("Arquivos enviados!");
					}
					this.RefreshView(sender, e);
				}
			}
		}
	}

	private void MenuItem1_Click(object sender, EventArgs e)
	{
		// Opens the about form modally.
		UFormularios.Units.UFormularios.frmSobre.ShowDialog();
	}

	/// <summary>
	/// Disposes components, if set, before the base form is disposed.
	/// </summary>
	protected override void Dispose(bool Disposing)
	{
		if (Disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(Disposing);
	}

	/// <summary>
	/// Enables both buttons only while connected, writes a connection status, and hides the
	/// progress bar; sender and e are not used.
	/// </summary>
	internal void RefreshView(object sender, EventArgs e)
	{
		this.bCarregar.Enabled = UNet.Units.UNet.IsServerConnected();
		this.bDescarregar.Enabled = UNet.Units.UNet.IsServerConnected();
		if (UNet.Units.UNet.IsServerConnected())
		{
			this.ShowMessage("InvPPC online!", Color.Green);
		}
		else
		{
			this.ShowMessage("InvPPC não conectado!", Color.Green);
		}
		this.ProgressBar1.Visible = false;
	}

	/// <summary>
	/// Keeps, replaces or opens the server connection from the current parameters. Any error ends
	/// with a red status message, and a failed handshake also closes the connection.
	/// </summary>
	internal void TryConnect(object sender)
	{
		if (UNet.Units.UNet.IsServerConnected())
		{
			// The connection is kept only when the IP address (compared by value), port, buffer
			// and timeout all equal the parameters. This IPAddress.Parse sits outside the try
			// below, so an unparsable Servidor throws from here when a connection already exists.
			if (object.Equals(UNet.Units.UNet.remoteIPAddress, IPAddress.Parse(UDados.Units.UDados.mParametros.Servidor)) && UNet.Units.UNet.iPorta == UDados.Units.UDados.mParametros.Porta && UNet.Units.UNet.iBuffer == UDados.Units.UDados.mParametros.Buffer && UNet.Units.UNet.iTimeout == UDados.Units.UDados.mParametros.Timeout)
			{
				this.ShowMessage("InvPPC online!", Color.Green);
				return;
			}
			UNet.Units.UNet.DisconnectServer();
			// Polls every 500 ms and continues only once the connection reports closed.
			while (UNet.Units.UNet.IsServerConnected())
			{
				SysUtils.Sleep(500u);
			}
			if (!UNet.Units.UNet.hasError)
			{
				this.ShowMessage("Servidor desconectado!", Color.SteelBlue);
			}
		}
		UNet.Units.UNet.hasError = false;
		UNet.Units.UNet.ErrorMessage = "";
		try
		{
			// An empty Servidor leaves remoteIPAddress as it was; a bad address, or a port outside
			// 0–65535 in Convert.ToUInt16, ends in "Endereço inválido!".
			if (!string.IsNullOrEmpty(UDados.Units.UDados.mParametros.Servidor))
			{
				UNet.Units.UNet.remoteIPAddress = IPAddress.Parse(UDados.Units.UDados.mParametros.Servidor);
			}
			UNet.Units.UNet.iPorta = Convert.ToUInt16(UDados.Units.UDados.mParametros.Porta);
			UNet.Units.UNet.iBuffer = (ushort)UDados.Units.UDados.mParametros.Buffer;
			UNet.Units.UNet.iTimeout = (uint)UDados.Units.UDados.mParametros.Timeout;
		}
		catch (Exception)
		{
			UNet.Units.UNet.hasError = true;
			UNet.Units.UNet.ErrorMessage = "Endereço inválido!";
		}
		if (UNet.Units.UNet.hasError)
		{
			this.ShowMessage(UNet.Units.UNet.ErrorMessage, Color.Firebrick);
		}
		else if (!string.IsNullOrEmpty(UDados.Units.UDados.mParametros.Servidor) && UDados.Units.UDados.mParametros.Porta > 0)
		{
			// Defaults to the No button.
			UDados.Units.UDados.Resposta = MessageBox.Show("Conectar com o Servidor?", "InvPPC não conectado!", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if (UDados.Units.UDados.Resposta == DialogResult.Yes)
			{
				this.ShowMessage("Conectando...", Color.SteelBlue);
				this.bCarregar.Enabled = false;
				this.bDescarregar.Enabled = false;
				Application.DoEvents();
				Cursor.Current = Cursors.WaitCursor;
				// The result only picks the status message; success is decided by hasError.
				if (UNet.Units.UNet.ConnectServer())
				{
					this.ShowMessage("InvPPC online!", Color.Green);
				}
				if (UNet.Units.UNet.hasError)
				{
					this.ShowMessage(UNet.Units.UNet.ErrorMessage, Color.Firebrick);
				}
				else
				{
					UNet.Units.UNet.OutBuffer = "";
					// Handshake content: terminal identity, license authorization and
					// registration, and the app version, wrapped in a Conectar element and passed
					// through Wrapping.
					UNet.Units.UNet.OutBuffer += UNet.Units.UNet.WrapTag("TermIdent", UDados.Units.UDados.mParametros.TermIdent);
					UNet.Units.UNet.OutBuffer += UNet.Units.UNet.WrapTag("Autorizacao", UDados.Units.UDados.mLicenca.Autorizacao);
					UNet.Units.UNet.OutBuffer += UNet.Units.UNet.WrapTag("Registro", UDados.Units.UDados.mLicenca.Registro);
					UNet.Units.UNet.OutBuffer += UNet.Units.UNet.WrapTag("Versao", UDados.Units.UDados.CurrVersion);
					if (!string.IsNullOrEmpty(UNet.Units.UNet.OutBuffer))
					{
						UNet.Units.UNet.OutBuffer = UNet.Units.UNet.Wrapping(UNet.Units.UNet.WrapTag("Conectar", UNet.Units.UNet.OutBuffer));
						UNet.Units.UNet.SendPackage(UNet.Units.UNet.OutBuffer, UNet.Units.UNet.iBuffer);
						if (UNet.Units.UNet.hasError)
						{
							this.ShowMessage(UNet.Units.UNet.ErrorMessage, Color.Firebrick);
						}
						else
						{
							UNet.Units.UNet.InBuffer = "";
							do
							{
								// Unlike Carregar, packets are accumulated here, and EndOfPackage
								// checks the whole reply.
								UNet.Units.UNet.InBuffer += UNet.Units.UNet.ReceivePackage(UNet.Units.UNet.iBuffer);
								if (!UNet.Units.UNet.IsServerConnected())
								{
									UNet.Units.UNet.ErrorMessage = "InvPPC não conectado!";
									UNet.Units.UNet.hasError = true;
								}
							}
							while (!UNet.Units.UNet.EndOfPackage(UNet.Units.UNet.InBuffer) && !UNet.Units.UNet.hasError);
							if (UNet.Units.UNet.hasError)
							{
								this.ShowMessage(UNet.Units.UNet.ErrorMessage, Color.Firebrick);
							}
							else if (UNet.Units.UNet.GetProcess(UNet.Units.UNet.InBuffer) == "Erro")
							{
								this.ShowMessage(UNet.Units.UNet.GetTagData("Mensagem", UNet.Units.UNet.InBuffer), Color.Firebrick);
								UNet.Units.UNet.hasError = true;
							}
						}
					}
				}
				Cursor.Current = Cursors.Default;
				// The buttons are usable only after an error-free connection.
				this.bCarregar.Enabled = !UNet.Units.UNet.hasError;
				this.bDescarregar.Enabled = !UNet.Units.UNet.hasError;
				Application.DoEvents();
				// After any error the user is told, and a connection left half open is closed.
				if (UNet.Units.UNet.hasError)
				{
					UDados.Units.UDados.Resposta = MessageBox.Show("InvPPC não conectado!");
					if (UNet.Units.UNet.IsServerConnected())
					{
						UNet.Units.UNet.DisconnectServer();
					}
				}
			}
		}
		else
		{
			this.ShowMessage("Servidor não parametrizado.", Color.Firebrick);
		}
	}

	/// <summary>
	/// Single place that sets the status label's text and color.
	/// </summary>
	internal void ShowMessage(string Text, Color ForeColor)
	{
		this.txMensagem.ForeColor = ForeColor;
		this.txMensagem.Text = Text;
	}

	/// <summary>
	/// Reads and writes the auto-scale base size through FormHelper; InitializeComponent sets it to
	/// 5x13.
	/// </summary>
	public Size AutoScaleBaseSize
	{
		get
		{
			return Garvezo.WindowsCE.FormHelper.get_AutoScaleBaseSize(this);
		}
		[param: System.Runtime.InteropServices.In]
		set
		{
			Garvezo.WindowsCE.FormHelper.set_AutoScaleBaseSize(this, value);
		}
	}

	public Transferencias()
	{
		// Builds the controls and wires the handlers.
		this.InitializeComponent();
	}

	static Transferencias()
	{
		// Forces the static constructor of UTransferencias.Units.UTransferencias to run before
		// this form type is used.
		Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UTransferencias.Units.UTransferencias).TypeHandle);
	}
}
}

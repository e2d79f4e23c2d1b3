/*
 * Runs the inventory start screen: the operator types a store number and picks one of four
 * counting modes, and the choice is stored in the shared UDados state. Each button handler first
 * calls SelecionaLocal, so the typed number is normalized and registered in TLocais before it
 * lists, counts or deletes. Inventario_Load must open the parameters before it reads mParametros
 * and must open the local table before it shows LocalEU. Closing the form calls FechaLocais.
 * TryConnect compares the UNet settings with the stored parameters and reconnects when they
 * differ.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Delphi;
using Elrevia.Vcl;
using Elrevia.Delphi.Units;
using Elrevia.Vcl.Units;
using Garvezo.WindowsCE;


namespace UInventario
{
	public class Inventario : System.Windows.Forms.Form
	{

		/// <summary>
		/// Only MenuItem2 is placed in MainMenu1, and both menu items route their Click to
		/// MenuItem1_Click.
		/// </summary>
		private void InitializeComponent()
		{
			MainMenu1 = new System.Windows.Forms.MainMenu();
			MenuItem2 = new System.Windows.Forms.MenuItem();
			MenuItem1 = new System.Windows.Forms.MenuItem();
			Label1 = new System.Windows.Forms.Label();
			TextBox1 = new System.Windows.Forms.TextBox();
			Button1 = new System.Windows.Forms.Button();
			Label2 = new System.Windows.Forms.Label();
			Label3 = new System.Windows.Forms.Label();
			Button2 = new System.Windows.Forms.Button();
			Button3 = new System.Windows.Forms.Button();
			RadioButton1 = new System.Windows.Forms.RadioButton();
			RadioButton2 = new System.Windows.Forms.RadioButton();
			RadioButton3 = new System.Windows.Forms.RadioButton();
			RadioButton4 = new System.Windows.Forms.RadioButton();
			Label4 = new System.Windows.Forms.Label();
			txMensagem = new System.Windows.Forms.Label();
			ControlHelper.SuspendLayout(this);
			//
			// MainMenu1
			//
			System.Windows.Forms.MenuItem[] menuItems = new System.Windows.Forms.MenuItem[1];
			menuItems[0] = MenuItem2;
			Menu_MenuItemCollectionHelper.AddRange(MainMenu1.MenuItems, menuItems);
			//
			// MenuItem2
			//
			MenuItemHelper.set_Index(MenuItem2, 0);
			MenuItem2.Text = "Sobre...";
			MenuItem2.Click += new System.EventHandler(MenuItem1_Click);
			//
			// MenuItem1
			//
			MenuItemHelper.set_Index(MenuItem1, (-1));
			MenuItem1.Text = "Sobre...";
			MenuItem1.Click += new System.EventHandler(MenuItem1_Click);
			//
			// Label1
			//
			this.Label1.Location = new System.Drawing.Point(5, 20);
			ControlHelper.set_Name(this.Label1, @"Label1");
			this.Label1.Size = new System.Drawing.Size((int)(140), (int)(17));
			ControlHelper.set_TabIndex(this.Label1, (int)(10));
			this.Label1.Text = @"Nº Loja";
			//
			// TextBox1
			//
			this.TextBox1.Location = new System.Drawing.Point(5, 40);
			this.TextBox1.MaxLength = (int)(10);
			ControlHelper.set_Name(this.TextBox1, @"TextBox1");
			this.TextBox1.Size = new System.Drawing.Size((int)(140), (int)(20));
			ControlHelper.set_TabIndex(this.TextBox1, (int)(9));
			this.TextBox1.Text = @"";
			//
			// Button1
			//
			this.Button1.Location = new System.Drawing.Point(190, 35);
			ControlHelper.set_Name(this.Button1, @"Button1");
			this.Button1.Size = new System.Drawing.Size((int)(120), (int)(23));
			ControlHelper.set_TabIndex(this.Button1, (int)(8));
			this.Button1.Text = @"Apagar Contagem";
			this.Button1.Click += new System.EventHandler(Button1_Click);
			//
			// Label2
			//
			this.Label2.Location = new System.Drawing.Point(5, 80);
			ControlHelper.set_Name(this.Label2, @"Label2");
			this.Label2.Size = new System.Drawing.Size((int)(215), (int)(17));
			ControlHelper.set_TabIndex(this.Label2, (int)(7));
			this.Label2.Text = @"Forma de contagem:";
			//
			// Label3
			//
			this.Label3.Location = new System.Drawing.Point(125, 180);
			ControlHelper.set_Name(this.Label3, @"Label3");
			this.Label3.Size = new System.Drawing.Size((int)(100), (int)(17));
			ControlHelper.set_TabIndex(this.Label3, (int)(6));
			this.Label3.Text = @"*auto-incremento";
			//
			// Button2
			//
			this.Button2.Location = new System.Drawing.Point(10, 240);
			ControlHelper.set_Name(this.Button2, @"Button2");
			ControlHelper.set_TabIndex(this.Button2, (int)(5));
			this.Button2.Text = @"Listar";
			this.Button2.Click += new System.EventHandler(Button2_Click);
			//
			// Button3
			//
			this.Button3.Location = new System.Drawing.Point(235, 240);
			ControlHelper.set_Name(this.Button3, @"Button3");
			ControlHelper.set_TabIndex(this.Button3, (int)(4));
			this.Button3.Text = @"OK";
			this.Button3.Click += new System.EventHandler(Button3_Click);
			//
			// RadioButton1
			//
			this.RadioButton1.Location = new System.Drawing.Point(15, 100);
			ControlHelper.set_Name(this.RadioButton1, @"RadioButton1");
			this.RadioButton1.Size = new System.Drawing.Size((int)(210), (int)(20));
			ControlHelper.set_TabIndex(this.RadioButton1, (int)(3));
			this.RadioButton1.Text = @"Quantidade informada";
			//
			// RadioButton2
			//
			this.RadioButton2.Location = new System.Drawing.Point(15, 120);
			ControlHelper.set_Name(this.RadioButton2, @"RadioButton2");
			this.RadioButton2.Size = new System.Drawing.Size((int)(210), (int)(20));
			ControlHelper.set_TabIndex(this.RadioButton2, (int)(2));
			this.RadioButton2.Text = @"Leituras sucessivas*";
			//
			// RadioButton3
			//
			this.RadioButton3.Location = new System.Drawing.Point(15, 140);
			ControlHelper.set_Name(this.RadioButton3, @"RadioButton3");
			this.RadioButton3.Size = new System.Drawing.Size((int)(210), (int)(20));
			ControlHelper.set_TabIndex(this.RadioButton3, (int)(1));
			this.RadioButton3.Text = @"Soma quantidades informadas";
			//
			// RadioButton4
			//
			this.RadioButton4.Location = new System.Drawing.Point(15, 160);
			ControlHelper.set_Name(this.RadioButton4, @"RadioButton4");
			this.RadioButton4.Size = new System.Drawing.Size((int)(210), (int)(20));
			ControlHelper.set_TabIndex(this.RadioButton4, (int)(0));
			this.RadioButton4.Text = @"Consulta";
			//
			// Label4
			//
			this.Label4.ForeColor = System.Drawing.Color.Firebrick;
			this.Label4.Location = new System.Drawing.Point(105, 5);
			ControlHelper.set_Name(this.Label4, @"Label4");
			this.Label4.Size = new System.Drawing.Size((int)(125), (int)(17));
			ControlHelper.set_TabIndex(this.Label4, (int)(11));
			this.Label4.Text = @"(cópia não registrada)";
			this.Label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// txMensagem
			//
			this.txMensagem.Location = new System.Drawing.Point(10, 215);
			ControlHelper.set_Name(this.txMensagem, @"txMensagem");
			this.txMensagem.Size = new System.Drawing.Size((int)(300), (int)(17));
			ControlHelper.set_TabIndex(this.txMensagem, (int)(12));
			this.txMensagem.Text = @"txMensagem";
			//
			// Inventario
			//
			this.AutoScaleBaseSize = new System.Drawing.Size((int)(5), (int)(13));
			this.ClientSize = new System.Drawing.Size((int)(312), (int)(286));
			this.Controls.Add(this.txMensagem);
			this.Controls.Add(this.Label4);
			this.Controls.Add(this.RadioButton4);
			this.Controls.Add(this.RadioButton3);
			this.Controls.Add(this.RadioButton2);
			this.Controls.Add(this.RadioButton1);
			this.Controls.Add(this.Button3);
			this.Controls.Add(this.Button2);
			this.Controls.Add(this.Label3);
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.Button1);
			this.Controls.Add(this.TextBox1);
			this.Controls.Add(this.Label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MinimizeBox = false;
			this.Menu = MainMenu1;
			ControlHelper.set_Name(this, @"Inventario");
			this.Text = @"Inventário";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(Inventario_KeyDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(Inventario_Closing);
			this.Load += new System.EventHandler(Inventario_Load);
			ControlHelper.ResumeLayout(this, false);
		}

		/// <summary>
		/// Shows the modal dialog held in frmSobre. The form does not change any shared state here.
		/// </summary>
		private void MenuItem1_Click(object sender, EventArgs e)
		{
			UFormularios.Units.UFormularios.frmSobre.ShowDialog();
		}

		private void Button2_Click(object sender, EventArgs e)
		{
			// The store number is registered before the listing opens. Afterwards the text box is
			// reloaded from LocalEU, so any value LocalEU holds after the dialog closes is shown.
			SelecionaLocal(sender, e);
			UFormularios.Units.UFormularios.frmListagem.ShowDialog();
			this.TextBox1.Text = UDados.Units.UDados.LocalEU;
		}

		private void Button3_Click(object sender, EventArgs e)
		{
			SelecionaLocal(sender, e);
			// Stops with a warning that uses the Label1 caption, which is the legend set in
			// Inventario_Load, when fu gives 0 for the text against the empty string.
			if (Elrevia.Delphi.Units.System.fu(this.TextBox1.Text, @"") == 0)
			{
				System.Windows.Forms.MessageBox.Show(Elrevia.Vcl.Units.SysUtils.Format(@"%s não informado!", new System.Object[]{this.Label1.Text}), @"Atenção", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return;
			}
			// Maps the checked radio button to the code '1' to '4'. If no button is checked,
			// Contagem keeps its old value. GravaParametros runs even when RParametros is null.
			if (UDados.Units.UDados.RParametros != null)
			{
				if (this.RadioButton1.Checked)
				{
					UDados.Units.UDados.RParametros[@"Contagem"] = '1';
				}
				if (this.RadioButton2.Checked)
				{
					UDados.Units.UDados.RParametros[@"Contagem"] = '2';
				}
				if (this.RadioButton3.Checked)
				{
					UDados.Units.UDados.RParametros[@"Contagem"] = '3';
				}
				if (this.RadioButton4.Checked)
				{
					UDados.Units.UDados.RParametros[@"Contagem"] = '4';
				}
				UDados.Units.UDados.GParametros = true;
			}
			UDados.Units.UDados.GravaParametros();
			UFormularios.Units.UFormularios.frmContagem.ShowDialog();
		}

		/// <summary>
		/// Deletes stored counts, either for every local when LocalEU is empty or for the one local
		/// typed in. Both confirmations default to No.
		/// </summary>
		private void Button1_Click(object sender, EventArgs e)
		{
			SelecionaLocal(sender, e);
			int i;
			if (Elrevia.Delphi.Units.System.fu(UDados.Units.UDados.LocalEU, @"") == 0)
			{
				UDados.Units.UDados.Resposta = System.Windows.Forms.MessageBox.Show(@"Apagar todos os dados de contagem armazenados?", @"Confirmação", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
			else
			{
				System.String legenda = UDados.Units.UDados.mParametros.Legenda;
				// A null legend becomes the empty string, so the message still formats.
				System.String legendaMinuscula = legenda != null ? legenda.ToLower() : @"";
				UDados.Units.UDados.Resposta = System.Windows.Forms.MessageBox.Show(Elrevia.Vcl.Units.SysUtils.Format(@"Apagar todos os dados de contagem armazenados para %s ""%s"" indicado?", new System.Object[]{legendaMinuscula, UDados.Units.UDados.LocalEU}), @"Confirmação", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
			if (UDados.Units.UDados.Resposta == System.Windows.Forms.DialogResult.Yes)
			{
				if (Elrevia.Delphi.Units.System.fu(UDados.Units.UDados.LocalEU, @"") == 0)
				{
					// Walks the rows from last to first because ApagaLocal removes rows from this
					// same table. With 3 rows, i takes the values 2, 1 and 0, and no row still
					// waiting to be visited shifts its index.
					i = UDados.Units.UDados.TLocais.Rows.Count - 1;
					if (i >= 0)
					{
						do
						{
							UDados.Units.UDados.RLocais = UDados.Units.UDados.TLocais.Rows[i];
							if (UDados.Units.UDados.RLocais != null)
							{
								ApagaLocal(UDados.Units.UDados.RLocais[@"Id"].ToString());
							}
							i--;
						}
						while (!(i == -1));
					}
				}
				else
				{
					ApagaLocal(UDados.Units.UDados.LocalEU);
					// After its data is deleted, the local is cleared from both the shared state
					// and the text box.
					UDados.Units.UDados.LocalEU = @"";
					this.TextBox1.Text = @"";
				}
			}
		}

		/// <summary>
		/// Label4 is hidden when RegistroOk is true. AbreParametros must run before mParametros is
		/// read for the legend and the counting mode.
		/// </summary>
		private void Inventario_Load(object sender, EventArgs e)
		{
			this.Label4.Visible = !UDados.Units.UDados.RegistroOk;
			UDados.Units.UDados.AbreParametros();
			this.Label1.Text = UDados.Units.UDados.mParametros.Legenda;
			this.RadioButton1.Checked = Elrevia.Delphi.Units.System.fu(UDados.Units.UDados.mParametros.Contagem, "1") == 0;
			this.RadioButton2.Checked = Elrevia.Delphi.Units.System.fu(UDados.Units.UDados.mParametros.Contagem, "2") == 0;
			this.RadioButton3.Checked = Elrevia.Delphi.Units.System.fu(UDados.Units.UDados.mParametros.Contagem, "3") == 0;
			this.RadioButton4.Checked = Elrevia.Delphi.Units.System.fu(UDados.Units.UDados.mParametros.Contagem, "4") == 0;
			UDados.Units.UDados.AbreLocais();
			this.TextBox1.Text = UDados.Units.UDados.LocalEU;
			this.TextBox1.Focus();
			this.txMensagem.Text = @"";
		}

		private void Inventario_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		/// <summary>
		/// Releases the local table opened by AbreLocais in Inventario_Load.
		/// </summary>
		private void Inventario_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			UDados.Units.UDados.FechaLocais();
		}

		/// <summary>
		/// If already connected with matching settings, it only reports online. Otherwise it
		/// disconnects, polling every 500 ms until the connection drops, then copies the stored
		/// settings into UNet and offers to connect.
		/// </summary>
		private void TryConnect(object sender)
		{
			if (UNet.Units.UNet.IsServerConnected())
			{
				if (!object.Equals(UNet.Units.UNet.remoteIPAddress, System.Net.IPAddress.Parse(UDados.Units.UDados.mParametros.Servidor)) || UNet.Units.UNet.iPorta != UDados.Units.UDados.mParametros.Porta || UNet.Units.UNet.iBuffer != UDados.Units.UDados.mParametros.Buffer || UNet.Units.UNet.iTimeout != UDados.Units.UDados.mParametros.Timeout)
				{
					UNet.Units.UNet.DisconnectServer();
					while (UNet.Units.UNet.IsServerConnected())
					{
						Elrevia.Vcl.Units.SysUtils.Sleep(500);
					}
					if (!(UNet.Units.UNet.hasError))
					{
						ShowMessage(@"Servidor desconectado!", System.Drawing.Color.SteelBlue);
					}
				}
				else
				{
					ShowMessage(@"InvPPC online!", System.Drawing.Color.Green);
					return;
				}
			}
			UNet.Units.UNet.hasError = false;
			UNet.Units.UNet.ErrorMessage = "";
			try
			{
				if (!string.IsNullOrEmpty(UDados.Units.UDados.mParametros.Servidor))
				{
					UNet.Units.UNet.remoteIPAddress = System.Net.IPAddress.Parse(UDados.Units.UDados.mParametros.Servidor);
				}
				// Convert.ToUInt16 throws on values outside 0 to 65535, for example 70000. The
				// catch block reports that case as an invalid address.
				UNet.Units.UNet.iPorta = System.Convert.ToUInt16(UDados.Units.UDados.mParametros.Porta);
				UNet.Units.UNet.iBuffer = (System.UInt16)UDados.Units.UDados.mParametros.Buffer;
				UNet.Units.UNet.iTimeout = (System.UInt32)UDados.Units.UDados.mParametros.Timeout;
			}
			catch (System.Exception)
			{
				UNet.Units.UNet.hasError = true;
				UNet.Units.UNet.ErrorMessage = "Endereço inválido!";
			}
			if (UNet.Units.UNet.hasError)
			{
				ShowMessage(UNet.Units.UNet.ErrorMessage, System.Drawing.Color.Firebrick);
			}
			else if (Elrevia.Delphi.Units.System.fu(UDados.Units.UDados.mParametros.Servidor, "") != 0 & UDados.Units.UDados.mParametros.Porta > 0)
			{
				UDados.Units.UDados.Resposta = System.Windows.Forms.MessageBox.Show(@"Conectar com o Servidor?", @"InvPPC não conectado!", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2);
				if (UDados.Units.UDados.Resposta == System.Windows.Forms.DialogResult.Yes)
				{
					ShowMessage(@"Conectando...", System.Drawing.Color.SteelBlue);
					// The buttons are disabled and DoEvents paints the "Conectando..." text before
					// ConnectServer blocks. The buttons are enabled again whatever the result.
					this.Button1.Enabled = false;
					this.Button2.Enabled = false;
					this.Button3.Enabled = false;
					System.Windows.Forms.Application.DoEvents();
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					if (UNet.Units.UNet.ConnectServer())
					{
						ShowMessage(@"InvPPC online!", System.Drawing.Color.Green);
					}
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					if (UNet.Units.UNet.hasError)
					{
						ShowMessage(UNet.Units.UNet.ErrorMessage, System.Drawing.Color.Firebrick);
					}
					this.Button1.Enabled = true;
					this.Button2.Enabled = true;
					this.Button3.Enabled = true;
				}
			}
			else
			{
				ShowMessage(@"Servidor não parametrizado.", System.Drawing.Color.Firebrick);
			}
		}

		/// <summary>
		/// Every status line goes through this helper, which sets the colour and the text of
		/// txMensagem together.
		/// </summary>
		private void ShowMessage(System.String @Text, System.Drawing.Color ForeColor)
		{
			this.txMensagem.ForeColor = ForeColor;
			this.txMensagem.Text = @Text;
		}

		/// <summary>
		/// Components stays null unless it is assigned, and the null check covers that case.
		/// </summary>
		protected override void Dispose(System.Boolean Disposing)
		{
			if (Disposing)
			{
				if (Components != null)
				{
					Components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}

		/// <summary>
		/// Copies the text box into LocalEU. When the Numero parameter matches "S", numeric input
		/// is rewritten in canonical form, so "007" becomes "7", while text that is not a number is
		/// left as typed.
		/// </summary>
		internal void SelecionaLocal(object sender, System.EventArgs e)
		{
			UDados.Units.UDados.LocalEU = this.TextBox1.Text;
			if (Elrevia.Delphi.Units.System.fu(UDados.Units.UDados.mParametros.Numero, "S") == 0)
			{
				System.Int32 numero;
				if (Elrevia.Vcl.Units.SysUtils.TryStrToInt(UDados.Units.UDados.LocalEU, out numero))
				{
					UDados.Units.UDados.LocalEU = System.Convert.ToString(numero);
				}
				this.TextBox1.Text = UDados.Units.UDados.LocalEU;
			}
			if (Elrevia.Delphi.Units.System.fu(UDados.Units.UDados.LocalEU, @"") != 0)
			{
				// Looks up the local by the table's key. A missing local gets a new row with that
				// Id, and the table is saved at once.
				UDados.Units.UDados.RLocais = UDados.Units.UDados.TLocais.Rows.Find(UDados.Units.UDados.LocalEU);
				if (UDados.Units.UDados.RLocais == null)
				{
					UDados.Units.UDados.RLocais = UDados.Units.UDados.TLocais.NewRow();
					if (UDados.Units.UDados.RLocais != null)
					{
						UDados.Units.UDados.RLocais[@"Id"] = UDados.Units.UDados.LocalEU;
						UDados.Units.UDados.TLocais.Rows.Add(UDados.Units.UDados.RLocais);
					}
					UDados.Units.UDados.GravaLocais();
				}
			}
			this.TextBox1.Focus();
		}

		/// <summary>
		/// Builds the count file name from Contagem.xml by inserting " " plus Local at the position
		/// Pos returns for ".xml". It deletes that file if it exists, then removes the local's row
		/// and saves the table.
		/// </summary>
		internal void ApagaLocal(System.String Local)
		{
			UDados.Units.UDados.FContagem = UDados.Units.UDados.strExecutablePath + @"Contagem.xml";
			Elrevia.Delphi.Units.System.Insert(" " + Local, ref UDados.Units.UDados.FContagem, Elrevia.Delphi.Units.System.Pos(".xml", UDados.Units.UDados.FContagem));
			if (System.IO.File.Exists(UDados.Units.UDados.FContagem))
			{
				Elrevia.Vcl.Units.SysUtils.DeleteFile(UDados.Units.UDados.FContagem);
			}
			UDados.Units.UDados.RLocais = UDados.Units.UDados.TLocais.Rows.Find(Local);
			if (UDados.Units.UDados.RLocais != null)
			{
				UDados.Units.UDados.TLocais.Rows.Remove(UDados.Units.UDados.RLocais);
				UDados.Units.UDados.GLocais = true;
				UDados.Units.UDados.GravaLocais();
			}
		}

		public Inventario()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Forwards to FormHelper so that InitializeComponent's scaling base size goes through the
		/// helper.
		/// </summary>
		public new System.Drawing.Size AutoScaleBaseSize
		{
			get
			{
				return FormHelper.get_AutoScaleBaseSize(this);
			}
			set
			{
				FormHelper.set_AutoScaleBaseSize(this, value);
			}
		}
		
		private System.ComponentModel.Container Components = null;
		private System.Windows.Forms.MainMenu MainMenu1;
		private System.Windows.Forms.MenuItem MenuItem1;
		private System.Windows.Forms.Label Label1;
		private System.Windows.Forms.TextBox TextBox1;
		private System.Windows.Forms.Button Button1;
		private System.Windows.Forms.Label Label2;
		private System.Windows.Forms.Label Label3;
		private System.Windows.Forms.Button Button2;
		private System.Windows.Forms.Button Button3;
		private System.Windows.Forms.RadioButton RadioButton1;
		private System.Windows.Forms.RadioButton RadioButton2;
		private System.Windows.Forms.RadioButton RadioButton3;
		private System.Windows.Forms.RadioButton RadioButton4;
		private System.Windows.Forms.MenuItem MenuItem2;
		private System.Windows.Forms.Label Label4;
		private System.Windows.Forms.Label txMensagem;
	}

}

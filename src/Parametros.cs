/*
 * A settings form that fills its text boxes and check boxes from UDados.mParametros on Load, lets
 * the user edit them, and on OK writes each value back into RParametros by key before saving and
 * closing. Load calls AbreParametros before reading any value, and Closing calls FechaParametros
 * to pair with it. Shared key handlers move focus on Enter and restrict which characters the
 * server, port and buffer boxes accept.
 */
using System;
using Elrevia.Vcl.Units;
using UDados.Units;

namespace UParametros
{
	[Elrevia.Delphi.TUnitName("UParametros")]
	public class Parametros : System.Windows.Forms.Form {
		private System.ComponentModel.Container Components;
		private System.Windows.Forms.MainMenu MainMenu1;
		private System.Windows.Forms.Label Label1;
		private System.Windows.Forms.TextBox edtLegenda;
		private System.Windows.Forms.CheckBox CheckBox1;
		private System.Windows.Forms.CheckBox CheckBox2;
		private System.Windows.Forms.Button Button1;
		private System.Windows.Forms.MenuItem MenuItem1;
		private System.Windows.Forms.MenuItem MenuItem2;
		private System.Windows.Forms.Label Label2;
		private System.Windows.Forms.CheckBox CheckBox3;
		private System.Windows.Forms.CheckBox CheckBox4;
		private System.Windows.Forms.Label Label3;
		private System.Windows.Forms.TextBox edtServidor;
		private System.Windows.Forms.Label Label4;
		private System.Windows.Forms.TextBox edtPorta;
		private System.Windows.Forms.Label Label5;
		private System.Windows.Forms.TextBox edtBuffer;
		private System.Windows.Forms.Label Label6;
		private System.Windows.Forms.TextBox edtTermIdent;
		/// <summary>
		/// All five text boxes share the same KeyDown, KeyPress and TextChanged handlers, which
		/// tell them apart by comparing sender.
		/// </summary>
		private void InitializeComponent() {
			this.MainMenu1 = new System.Windows.Forms.MainMenu();
			this.MenuItem2 = new System.Windows.Forms.MenuItem();
			this.MenuItem1 = new System.Windows.Forms.MenuItem();
			this.Label1 = new System.Windows.Forms.Label();
			this.edtLegenda = new System.Windows.Forms.TextBox();
			this.CheckBox1 = new System.Windows.Forms.CheckBox();
			this.CheckBox2 = new System.Windows.Forms.CheckBox();
			this.Button1 = new System.Windows.Forms.Button();
			this.Label2 = new System.Windows.Forms.Label();
			this.CheckBox3 = new System.Windows.Forms.CheckBox();
			this.CheckBox4 = new System.Windows.Forms.CheckBox();
			this.Label3 = new System.Windows.Forms.Label();
			this.edtServidor = new System.Windows.Forms.TextBox();
			this.Label4 = new System.Windows.Forms.Label();
			this.edtPorta = new System.Windows.Forms.TextBox();
			this.Label5 = new System.Windows.Forms.Label();
			this.edtBuffer = new System.Windows.Forms.TextBox();
			this.Label6 = new System.Windows.Forms.Label();
			this.edtTermIdent = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// MainMenu1
			//
			this.MainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.MenuItem2});
			// MenuItem2
			//
			this.MenuItem2.Index = 0;
			this.MenuItem2.Text = "Sobre...";
			this.MenuItem2.Click += new System.EventHandler(this.MenuItem1_Click);
			// MenuItem1
			//
			this.MenuItem1.Index = -1;
			this.MenuItem1.Text = "Sobre...";
			this.MenuItem1.Click += new System.EventHandler(this.MenuItem1_Click);
			// Label1
			//
			this.Label1.Location = new System.Drawing.Point((10), (10));
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size((95), (17));
			this.Label1.TabIndex = 4;
			this.Label1.Text = "Legenda Local:";
			// edtLegenda
			//
			this.edtLegenda.Location = new System.Drawing.Point((110), (10));
			this.edtLegenda.MaxLength = 10;
			this.edtLegenda.Name = "edtLegenda";
			this.edtLegenda.TabIndex = 3;
			this.edtLegenda.Text = "";
			this.edtLegenda.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Edit_KeyDown);
			this.edtLegenda.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Edit_KeyPress);
			this.edtLegenda.TextChanged += new System.EventHandler(this.AnyChange);
			// CheckBox1
			//
			this.CheckBox1.Location = new System.Drawing.Point((10), (35));
			this.CheckBox1.Name = "CheckBox1";
			this.CheckBox1.Size = new System.Drawing.Size((215), (20));
			this.CheckBox1.TabIndex = 2;
			this.CheckBox1.Text = "Considerar Local como Número";
			// CheckBox2
			//
			this.CheckBox2.Location = new System.Drawing.Point((10), (55));
			this.CheckBox2.Name = "CheckBox2";
			this.CheckBox2.Size = new System.Drawing.Size((215), (20));
			this.CheckBox2.TabIndex = 1;
			this.CheckBox2.Text = "Conferir Código no Cadastro";
			// Button1
			//
			this.Button1.Location = new System.Drawing.Point((235), (240));
			this.Button1.Name = "Button1";
			this.Button1.TabIndex = 0;
			this.Button1.Text = "OK";
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			// Label2
			//
			this.Label2.ForeColor = System.Drawing.Color.Firebrick;
			this.Label2.Location = new System.Drawing.Point((10), (240));
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size((125), (17));
			this.Label2.TabIndex = 5;
			this.Label2.Text = "(cópia não registrada)";
			// CheckBox3
			//
			this.CheckBox3.Location = new System.Drawing.Point((10), (75));
			this.CheckBox3.Name = "CheckBox3";
			this.CheckBox3.Size = new System.Drawing.Size((215), (20));
			this.CheckBox3.TabIndex = 6;
			this.CheckBox3.Text = "Sumarizar Quantidades";
			// CheckBox4
			//
			this.CheckBox4.Location = new System.Drawing.Point((10), (95));
			this.CheckBox4.Name = "CheckBox4";
			this.CheckBox4.Size = new System.Drawing.Size((215), (20));
			this.CheckBox4.TabIndex = 7;
			this.CheckBox4.Text = "Auto ENTER durante a contagem";
			// Label3
			//
			this.Label3.Location = new System.Drawing.Point((10), (125));
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size((95), (17));
			this.Label3.TabIndex = 8;
			this.Label3.Text = "Servidor (IP):";
			// edtServidor
			//
			this.edtServidor.Location = new System.Drawing.Point((110), (125));
			this.edtServidor.MaxLength = 15;
			this.edtServidor.Name = "edtServidor";
			this.edtServidor.Size = new System.Drawing.Size((110), (20));
			this.edtServidor.TabIndex = 9;
			this.edtServidor.Text = "";
			this.edtServidor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Edit_KeyDown);
			this.edtServidor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Edit_KeyPress);
			this.edtServidor.TextChanged += new System.EventHandler(this.AnyChange);
			// Label4
			//
			this.Label4.Location = new System.Drawing.Point((10), (150));
			this.Label4.Name = "Label4";
			this.Label4.Size = new System.Drawing.Size((95), (17));
			this.Label4.TabIndex = 10;
			this.Label4.Text = "Porta:";
			// edtPorta
			//
			this.edtPorta.Location = new System.Drawing.Point((110), (150));
			this.edtPorta.MaxLength = 5;
			this.edtPorta.Name = "edtPorta";
			this.edtPorta.Size = new System.Drawing.Size((50), (20));
			this.edtPorta.TabIndex = 11;
			this.edtPorta.Text = "";
			this.edtPorta.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Edit_KeyDown);
			this.edtPorta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Edit_KeyPress);
			this.edtPorta.TextChanged += new System.EventHandler(this.AnyChange);
			// Label5
			//
			this.Label5.Location = new System.Drawing.Point((10), (175));
			this.Label5.Name = "Label5";
			this.Label5.Size = new System.Drawing.Size((95), (17));
			this.Label5.TabIndex = 12;
			this.Label5.Text = "Buffer:";
			// edtBuffer
			//
			this.edtBuffer.Location = new System.Drawing.Point((110), (175));
			this.edtBuffer.MaxLength = 5;
			this.edtBuffer.Name = "edtBuffer";
			this.edtBuffer.Size = new System.Drawing.Size((50), (20));
			this.edtBuffer.TabIndex = 13;
			this.edtBuffer.Text = "";
			this.edtBuffer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Edit_KeyDown);
			this.edtBuffer.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Edit_KeyPress);
			this.edtBuffer.TextChanged += new System.EventHandler(this.AnyChange);
			// Label6
			//
			this.Label6.Location = new System.Drawing.Point((10), (200));
			this.Label6.Name = "Label6";
			this.Label6.Size = new System.Drawing.Size((95), (17));
			this.Label6.TabIndex = 14;
			this.Label6.Text = "Terminal Id:";
			// edtTermIdent
			//
			this.edtTermIdent.Location = new System.Drawing.Point((110), (200));
			this.edtTermIdent.MaxLength = 10;
			this.edtTermIdent.Name = "edtTermIdent";
			this.edtTermIdent.Size = new System.Drawing.Size((110), (20));
			this.edtTermIdent.TabIndex = 15;
			this.edtTermIdent.Text = "";
			this.edtTermIdent.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Edit_KeyDown);
			this.edtTermIdent.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Edit_KeyPress);
			this.edtTermIdent.TextChanged += new System.EventHandler(this.AnyChange);
			// Parametros
			//
			this.AutoScaleBaseSize = new System.Drawing.Size((5), (13));
			this.ClientSize = new System.Drawing.Size((312), (286));
			this.Controls.Add(this.edtTermIdent);
			this.Controls.Add(this.edtBuffer);
			this.Controls.Add(this.edtPorta);
			this.Controls.Add(this.edtServidor);
			this.Controls.Add(this.edtLegenda);
			this.Controls.Add(this.Label6);
			this.Controls.Add(this.Label5);
			this.Controls.Add(this.Label4);
			this.Controls.Add(this.Label3);
			this.Controls.Add(this.CheckBox4);
			this.Controls.Add(this.CheckBox3);
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.Button1);
			this.Controls.Add(this.CheckBox2);
			this.Controls.Add(this.CheckBox1);
			this.Controls.Add(this.Label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Menu = this.MainMenu1;
			this.MinimizeBox = false;
			this.Name = "Parametros";
			this.Text = "Parâmetros";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Parametros_Closing);
			this.Load += new System.EventHandler(this.Parametros_Load);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Check boxes are stored as the characters 'S' or 'N' and port and buffer as decimal
		/// strings; no field is written when RParametros is null.
		/// </summary>
		private void Button1_Click(System.Object sender, System.EventArgs e) {

		    if (UDados.Units.UDados.RParametros != null) {
		        UDados.Units.UDados.RParametros["Legenda"] = edtLegenda.Text;
		        if (CheckBox1.Checked)
		            UDados.Units.UDados.RParametros["Numero"] = 'S';
		        else
		            UDados.Units.UDados.RParametros["Numero"] = 'N';

		        if (CheckBox2.Checked)
		            UDados.Units.UDados.RParametros["Produto"] = 'S';
		        else
		            UDados.Units.UDados.RParametros["Produto"] = 'N';

				// sumarizar quantidades
		        if (CheckBox3.Checked)
		            UDados.Units.UDados.RParametros["Sumario"] = 'S';
		        else
		            UDados.Units.UDados.RParametros["Sumario"] = 'N';

				// Auto ENTER durante a contagem
		        if (CheckBox4.Checked)
		            UDados.Units.UDados.RParametros["AutoEnter"] = 'S';
		        else
		            UDados.Units.UDados.RParametros["AutoEnter"] = 'N';

		        UDados.Units.UDados.RParametros["Servidor"] = edtServidor.Text;
		        // StrToIntDef turns text that isn't an integer into the default: an empty box
		        // saves "2500", while "8080" saves "8080". The buffer line below follows the same
		        // rule with 512.
		        UDados.Units.UDados.RParametros["Porta"] = SysUtils.StrToIntDef(edtPorta.Text, 2500).ToString();
		        UDados.Units.UDados.RParametros["Buffer"] = SysUtils.StrToIntDef(edtBuffer.Text, 512).ToString();
		        UDados.Units.UDados.RParametros["TermIdent"] = edtTermIdent.Text;

		        // Set only after every field above is written, and only when RParametros exists.
		        UDados.Units.UDados.GParametros = true;
		    }
		    // Runs even when RParametros is null, so the save step is reached whichever branch was
		    // taken.
		    UDados.Units.UDados.GravaParametros();
		    this.Close();
		}
		private void MenuItem1_Click(System.Object sender, System.EventArgs e) {
			UFormularios.Units.UFormularios.frmSobre.ShowDialog();
		}
		private void Parametros_Load(System.Object sender, System.EventArgs e) {
			Label2.Visible = !UDados.Units.UDados.RegistroOk;

		    UDados.Units.UDados.AbreParametros();
		    edtLegenda.Text = UDados.Units.UDados.mParametros.Legenda;
		    // A box is ticked only when the stored value equals "S"; any other value, empty
		    // included, leaves it clear.
		    CheckBox1.Checked = UDados.Units.UDados.mParametros.Numero == "S";
		    CheckBox2.Checked = UDados.Units.UDados.mParametros.Produto == "S";
		    // sumarizar quantidades
		    CheckBox3.Checked = UDados.Units.UDados.mParametros.Sumario == "S";
		    // Auto ENTER durante a contagem
		    CheckBox4.Checked = UDados.Units.UDados.mParametros.AutoEnter == "S";
		    edtServidor.Text = UDados.Units.UDados.mParametros.Servidor;
		    edtPorta.Text = UDados.Units.UDados.mParametros.Porta.ToString();
		    edtBuffer.Text = UDados.Units.UDados.mParametros.Buffer.ToString();
		    edtTermIdent.Text = UDados.Units.UDados.mParametros.TermIdent;

		}
		private void Parametros_Closing(System.Object sender, System.ComponentModel.CancelEventArgs e) {
			// Closes what Parametros_Load opened with AbreParametros, whether the form leaves
			// through OK or otherwise.
			UDados.Units.UDados.FechaParametros();
		}
		private void Edit_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e) {
			// Enter moves focus along Legenda, Servidor, Porta, Buffer, TermIdent, then the OK
			// button, and marks the key as handled.
			if (e.KeyCode == System.Windows.Forms.Keys.Enter) {
				e.Handled = true;
				if (sender == edtLegenda)
					edtServidor.Focus();
				else if (sender == edtServidor)
					edtPorta.Focus();
				else if (sender == edtPorta)
					edtBuffer.Focus();
				else if (sender == edtBuffer)
					edtTermIdent.Focus();
				else if (sender == edtTermIdent)
					Button1.Focus();
			}
		}
		private void Edit_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e) {
			bool EhACResp;

			// Pos returns a 1-based position or 0 when absent, so each flag is true when the typed
			// character appears in its list.
			bool EhNum = Elrevia.Delphi.Units.System.Pos(e.KeyChar.ToString(), "0123456789") > 0;
			bool EhLetra = Elrevia.Delphi.Units.System.Pos(e.KeyChar.ToString(), "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz") > 0;
			bool EhCarEsp = Elrevia.Delphi.Units.System.Pos(e.KeyChar.ToString(), " !\"#$%&'()*+,-./:;<=>?@[\\]^_{|}~") != 0;

			// Characters in none of the lists, such as Backspace, count as EhACResp and skip every
			// filter below, so editing keys keep working in every box.
			EhACResp = !(EhNum || EhLetra || EhCarEsp);

			if ((sender == edtServidor) && (EhACResp == false)) {
				// Servidor accepts only digits and '.': typing 'a' is swallowed, while '1' and '.'
				// pass.
				e.Handled = !(EhNum || e.KeyChar == '.');
			}
			if ((sender == edtPorta) && (EhACResp == false)) {
				// Porta and Buffer accept digits only; Legenda and TermIdent have no filter here.
				e.Handled = EhNum == false;
			}
			if ((sender == edtBuffer) && (EhACResp == false)) {
				e.Handled = EhNum == false;
			}
		}
		private void AnyChange(System.Object sender, System.EventArgs e) {
		}
		protected override void Dispose(bool Disposing) {
			if (Disposing && Components != null)
				Components.Dispose();
			base.Dispose(Disposing);
		}
		public Parametros() {
			InitializeComponent();
		}
		/// <summary>
		/// Hides Form's property, so the assignment in InitializeComponent goes through FormHelper
		/// rather than the base setter.
		/// </summary>
		public new System.Drawing.Size AutoScaleBaseSize {
			get {
				return Garvezo.WindowsCE.FormHelper.get_AutoScaleBaseSize(this);
			}
			set {
				Garvezo.WindowsCE.FormHelper.set_AutoScaleBaseSize(this, value);
			}
		}
		static Parametros() {
			// Forces UParametros.Units.UParametros' class constructor to run before this type is
			// first used.
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UParametros.Units.UParametros).TypeHandle);
		}
		#region UParametros

		[CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public class MetaParametros : Elrevia.Delphi.TClass
		{
			public static MetaParametros Instance;
			public MetaParametros() {
				FInstanceTypeHandle = typeof(Parametros).TypeHandle;
			}
			/// <summary>
			/// Creates Instance, then runs Parametros' class constructor, so touching the metaclass
			/// also initializes the form class.
			/// </summary>
			static MetaParametros()
			{
				Instance = new MetaParametros();
				Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(Parametros).TypeHandle);
			}

			#region Virtual methods

			public override System.Object Create() {
				return new Parametros();
			}

			#endregion Virtual methods
		}
		#endregion UParametros
	}
}

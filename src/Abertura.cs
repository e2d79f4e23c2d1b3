/*
 * Startup window with no border: it fills shared program data, sets up the database, forms and
 * license check, then opens the other screens as modal dialogs. Load records executable path and
 * version, shows the embedded image and works out RegistroOk. RefreshView shows the unregistered
 * notice and register button from RegistroOk. Closing releases forms, the server link and the
 * database.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlClient;
using System.Reflection;
using Elrevia.Delphi;
using Elrevia.Delphi.Units;
using Garvezo.WindowsCE;


namespace UAbertura
{
	/// <summary>
	/// Summary description for Abertura.
	/// </summary>

	[Elrevia.Delphi.TUnitName("UAbertura")]
	public class Abertura: System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button Button1;
		private System.Windows.Forms.Button Button2;
		private System.Windows.Forms.Button Button3;
		private System.Windows.Forms.Label Label1;
		private System.Windows.Forms.PictureBox PictureBox1;
		private System.Windows.Forms.Label Label2;
		private System.Windows.Forms.MainMenu MainMenu1;
		private System.Windows.Forms.MenuItem MenuItem1;
		private System.Windows.Forms.Button Button4;
		private System.Windows.Forms.MenuItem MenuItem2;
		private System.Windows.Forms.Label Label3;
		private System.Windows.Forms.MenuItem MenuItem3;

		private System.ComponentModel.Container Components = null;

		/// <summary>
		/// Runs the unit's class constructor before any Abertura member is used.
		/// </summary>
		static Abertura()
		{
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UAbertura.Units.UAbertura).TypeHandle);
		}

		public Abertura()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool Disposing )
		{
			if( Disposing )
			{
				if (Components != null) 
				{
					Components.Dispose();
				}
			}
			base.Dispose( Disposing );
		}

#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Button1 = new System.Windows.Forms.Button();
			this.Button2 = new System.Windows.Forms.Button();
			this.Button3 = new System.Windows.Forms.Button();
			this.Label1 = new System.Windows.Forms.Label();
			this.PictureBox1 = new System.Windows.Forms.PictureBox();
			this.Label2 = new System.Windows.Forms.Label();
			this.MainMenu1 = new System.Windows.Forms.MainMenu();
			this.MenuItem3 = new System.Windows.Forms.MenuItem();
			this.MenuItem2 = new System.Windows.Forms.MenuItem();
			this.MenuItem1 = new System.Windows.Forms.MenuItem();
			this.Button4 = new System.Windows.Forms.Button();
			this.Label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Button1
			// 
			this.Button1.Location = new System.Drawing.Point(100, 70);
			this.Button1.Name = "Button1";
			this.Button1.Size = new System.Drawing.Size(120, 23);
			this.Button1.TabIndex = 6;
			this.Button1.Text = "Inventário";
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			// 
			// Button2
			// 
			this.Button2.Location = new System.Drawing.Point(100, 100);
			this.Button2.Name = "Button2";
			this.Button2.Size = new System.Drawing.Size(120, 23);
			this.Button2.TabIndex = 5;
			this.Button2.Text = "Transferências";
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			// 
			// Button3
			// 
			this.Button3.Location = new System.Drawing.Point(100, 130);
			this.Button3.Name = "Button3";
			this.Button3.Size = new System.Drawing.Size(120, 23);
			this.Button3.TabIndex = 4;
			this.Button3.Text = "Parâmetros";
			this.Button3.Click += new System.EventHandler(this.Button3_Click);
			// 
			// Label1
			// 
			this.Label1.Location = new System.Drawing.Point(5, 225);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(305, 17);
			this.Label1.TabIndex = 3;
			this.Label1.Text = "Versão ";
			// 
			// PictureBox1
			// 
			this.PictureBox1.Location = new System.Drawing.Point(5, 5);
			this.PictureBox1.Name = "PictureBox1";
			this.PictureBox1.Size = new System.Drawing.Size(90, 12);
			this.PictureBox1.TabIndex = 2;
			this.PictureBox1.TabStop = false;
			// 
			// Label2
			// 
			this.Label2.Location = new System.Drawing.Point(5, 245);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(305, 17);
			this.Label2.TabIndex = 1;
			this.Label2.Text = "Copyright";
			// 
			// MainMenu1
			// 
			this.MainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.MenuItem3, this.MenuItem2});
			this.MenuItem3.Index = 0;
			this.MenuItem3.Text = "Verificação";
			this.MenuItem3.Click += new System.EventHandler(this.MenuItem3_Click);
			this.MenuItem2.Index = 1;
			this.MenuItem2.Text = "Sobre...";
			this.MenuItem2.Click += new System.EventHandler(this.MenuItem1_Click);
			this.MenuItem1.Index = -1;
			this.MenuItem1.Text = "Sobre...";
			this.MenuItem1.Click += new System.EventHandler(this.MenuItem1_Click);
			// 
			// Button4
			// 
			this.Button4.Location = new System.Drawing.Point(100, 160);
			this.Button4.Name = "Button4";
			this.Button4.Size = new System.Drawing.Size(120, 23);
			this.Button4.TabIndex = 0;
			this.Button4.Text = "REGISTRAR";
			this.Button4.Visible = false;
			this.Button4.Click += new System.EventHandler(this.Button4_Click);
			// 
			// Label3
			// 
			this.Label3.ForeColor = System.Drawing.Color.Firebrick;
			this.Label3.Location = new System.Drawing.Point(185, 5);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(125, 17);
			this.Label3.TabIndex = 7;
			this.Label3.Text = "(cópia não registrada)";
			this.Label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.Label3.Visible = false;
			// 
			// Abertura
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(312, 286);
			this.Controls.Add(this.Label3);
			this.Controls.Add(this.Button4);
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.PictureBox1);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.Button3);
			this.Controls.Add(this.Button2);
			this.Controls.Add(this.Button1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Menu = this.MainMenu1;
			this.MinimizeBox = false;
			this.Name = "Abertura";
			this.Text = "InvPocket";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Abertura_Closing);
			this.Load += new System.EventHandler(this.Abertura_Load);
			this.Activated += new System.EventHandler(this.Abertura_Activated);
			this.ResumeLayout(false);

		}
#endregion


		private void Abertura_Load(object sender, System.EventArgs e)
		{
			// Identifica o programa
			UDados.Units.UDados.strExecutableFullName = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
			UDados.Units.UDados.strExecutableName = Path.GetFileName(UDados.Units.UDados.strExecutableFullName);
			UDados.Units.UDados.strExecutablePath = Path.GetDirectoryName(UDados.Units.UDados.strExecutableFullName);
			// Path.GetDirectoryName gives the folder without a trailing separator, and the result
			// is passed through IncludeBackslash before it is stored.
			UDados.Units.UDados.strExecutablePath = UFerramentas.Units.UFerramentas.IncludeBackslash(UDados.Units.UDados.strExecutablePath);
			// Identifica versão atual
			UDados.Units.UDados.strProductName = Assembly.GetExecutingAssembly().GetName().Name.ToString();
			UDados.Units.UDados.CurrVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			Label1.Text = "Versão " + UDados.Units.UDados.CurrVersion;
			// Informações para a versão atual
			Label2.Text = "© 2010-2014 Galvitix Software";
			// Abre banco de dados?
			Bitmap Image = null;
			// The bitmap is built before database setup, so an exception here stops the rest of
			// Load, including InicializaBaseDados and the license check.
			System.IO.Stream ManifestResourceStream = GetType().Assembly.GetManifestResourceStream("Galvitix.bmp");
			Image = new Bitmap(ManifestResourceStream);
			PictureBox1.Image = Image;
			UDados.Units.UDados.InicializaBaseDados();
			UFormularios.Units.UFormularios.CriaFormularios();
			UDados.Units.UDados.AbreLicenca();
			// fFound and mLicenca are read after AbreLicenca has run. Registration passes only if
			// a license was found and VerRegistro accepts its Registro field.
			bool PassouRegistro = UDados.Units.UDados.fFound && 
				UDados.Units.UDados.VerRegistro(UDados.Units.UDados.mLicenca.Registro);
			// True = Same License
			bool AutorizacaoPrograma = PassouRegistro && Elrevia.Delphi.Units.System.fu(UDados.Units.UDados.mLicenca.Autorizacao, UDados.Units.UDados.mAuthorization) == 0;
			// This flag alone drives RefreshView, so any other code that changes RegistroOk relies
			// on a later RefreshView call to update the screen.
			UDados.Units.UDados.RegistroOk = PassouRegistro && AutorizacaoPrograma;
			RefreshView();
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			UFormularios.Units.UFormularios.frmInventario.ShowDialog();
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			UFormularios.Units.UFormularios.frmTransferencias.ShowDialog();
		}

		private void Button3_Click(object sender, System.EventArgs e)
		{
			UFormularios.Units.UFormularios.frmParametros.ShowDialog();
		}

		/// <summary>
		/// Wired to the "Sobre..." entry MenuItem2 in the main menu, as well as to MenuItem1.
		/// </summary>
		private void MenuItem1_Click(object sender, System.EventArgs e)
		{
			UFormularios.Units.UFormularios.frmSobre.ShowDialog();
		}

		private void Button4_Click(object sender, System.EventArgs e)
		{
			UFormularios.Units.UFormularios.frmLicenciamento.ShowDialog();
			// The licensing dialog may change RegistroOk, so the view is refreshed once it closes.
			RefreshView();
		}

		internal void RefreshView()
		{
			// Both controls show only while registration fails. For example, RegistroOk false
			// makes Label3 and Button4 visible.
			Label3.Visible = !UDados.Units.UDados.RegistroOk;
			Button4.Visible = !UDados.Units.UDados.RegistroOk;
		}

		/// <summary>
		/// Rechecks registration each time the form regains focus, such as after a child dialog
		/// closes.
		/// </summary>
		private void Abertura_Activated(object sender, System.EventArgs e)
		{
			RefreshView();
		}

		/// <summary>
		/// Closing is never cancelled. Forms are released first, then the server is disconnected
		/// only if it is connected, and the database is closed last.
		/// </summary>
		private void Abertura_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			UFormularios.Units.UFormularios.LiberaFormularios();
			if (UNet.Units.UNet.IsServerConnected()) 
			{
				UNet.Units.UNet.DisconnectServer();
			}
			UDados.Units.UDados.FechaBaseDados();
		}

		private void MenuItem3_Click(object sender, System.EventArgs e)
		{
			UFormularios.Units.UFormularios.frmVerificacao.ShowDialog();
		}
		/// <summary>
		/// InitializeComponent assigns this property, and both get and set pass through a helper
		/// for the form.
		/// </summary>
		public System.Drawing.Size AutoScaleBaseSize 
		{
			get 
			{
				return Garvezo.WindowsCE.FormHelper.get_AutoScaleBaseSize(this);
			}
			[param: System.Runtime.InteropServices.In()]
			set 
			{
				Garvezo.WindowsCE.FormHelper.set_AutoScaleBaseSize(this, value);
			}
		}

		/// <summary>
		/// Class-reference object for Abertura. Instance is a single shared copy, and the
		/// constructor stores Abertura's type handle.
		/// </summary>
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class MetaAbertura: Elrevia.Delphi.TClass
		{
			public static readonly Abertura.MetaAbertura Instance = new Abertura.MetaAbertura();

			static MetaAbertura()
			{
				// Forces Abertura's static constructor, and with it the unit initialisation,
				// before the metaclass is used.
				Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(Abertura).TypeHandle);
			}

			public MetaAbertura()
			{
				FInstanceTypeHandle = typeof(Abertura).TypeHandle;
			}
		}
	}
}

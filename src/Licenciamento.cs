/*
 * A borderless dialog reads a registration key, trims it and passes it to UDados.VerRegistro. A
 * rejected key shows an error and leaves the form open. An accepted key is stored with the
 * authorization in the licence record, the licence is saved and RegistroOk is raised. Cancel
 * closes without touching any shared state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Vcl.Units;

namespace ULicenciamento
{
	/// <summary>
	/// Registro da cópia: a chave é conferida por UDados.VerRegistro e gravada em Licenca.xml.
	/// </summary>
	[Elrevia.Delphi.TUnitName("ULicenciamento")]
	public class Licenciamento : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label Label1;
		private System.Windows.Forms.TextBox edRegistro;
		private System.Windows.Forms.Button btCancelar;
		private System.Windows.Forms.Button btOK;

		private System.ComponentModel.Container Components = null;

		/// <summary>
		/// Runs the class constructor of ULicenciamento.Units.ULicenciamento before this form is
		/// first used, so that unit's static state is ready.
		/// </summary>
		static Licenciamento()
		{
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(ULicenciamento.Units.ULicenciamento).TypeHandle);
		}

		public Licenciamento()
		{
			InitializeComponent();
		}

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
		private void InitializeComponent()
		{
			this.Label1 = new System.Windows.Forms.Label();
			this.edRegistro = new System.Windows.Forms.TextBox();
			this.btCancelar = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			Garvezo.WindowsCE.ControlHelper.SuspendLayout(this);
			// 
			// Label1
			// 
			this.Label1.Location = new System.Drawing.Point(10, 40);
			Garvezo.WindowsCE.ControlHelper.set_Name(this.Label1, "Label1");
			this.Label1.Size = new System.Drawing.Size(300, 17);
			Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.Label1, 3);
			this.Label1.Text = "Chave de registro:";
			// 
			// edRegistro
			// 
			this.edRegistro.Location = new System.Drawing.Point(10, 60);
			this.edRegistro.MaxLength = 30;
			Garvezo.WindowsCE.ControlHelper.set_Name(this.edRegistro, "edRegistro");
			this.edRegistro.Size = new System.Drawing.Size(300, 20);
			Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.edRegistro, 0);
			this.edRegistro.Text = "";
			// 
			// btCancelar
			// 
			this.btCancelar.Location = new System.Drawing.Point(10, 240);
			Garvezo.WindowsCE.ControlHelper.set_Name(this.btCancelar, "btCancelar");
			Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.btCancelar, 2);
			this.btCancelar.Text = "Cancelar";
			this.btCancelar.Click += new System.EventHandler(this.btCancelar_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(235, 240);
			Garvezo.WindowsCE.ControlHelper.set_Name(this.btOK, "btOK");
			Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.btOK, 1);
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// Licenciamento
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(312, 286);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancelar);
			this.Controls.Add(this.edRegistro);
			this.Controls.Add(this.Label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MinimizeBox = false;
			Garvezo.WindowsCE.ControlHelper.set_Name(this, "Licenciamento");
			this.Text = "Licenciamento";
			Garvezo.WindowsCE.ControlHelper.ResumeLayout(this, false);

		}
#endregion

		private void btOK_Click(object sender, System.EventArgs e)
		{
			string Registro = SysUtils.Trim(edRegistro.Text);
			// An invalid key returns early, leaving RLicenca, GLicenca and RegistroOk unchanged.
			if (!UDados.Units.UDados.VerRegistro(Registro))
			{
				MessageBox.Show("Chave de registro inválida!", "Erro");
				return;
			}
			// The record is filled before GravaLicenca runs, and RegistroOk is raised only after
			// the save call returns.
			UDados.Units.UDados.RLicenca["Registro"] = Registro;
			UDados.Units.UDados.RLicenca["Autorizacao"] = UDados.Units.UDados.mAuthorization;
			UDados.Units.UDados.GLicenca = true;
			UDados.Units.UDados.GravaLicenca();
			UDados.Units.UDados.RegistroOk = true;
			this.Close();
		}

		private void btCancelar_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Hides the inherited property and routes get and set through FormHelper;
		/// InitializeComponent assigns (5, 13) through it.
		/// </summary>
		public new System.Drawing.Size AutoScaleBaseSize 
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
	}
}

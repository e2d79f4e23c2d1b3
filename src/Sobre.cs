/*
 * A borderless about dialog whose designer texts are overwritten on Load with the product name,
 * version and registration status read from UDados static fields. OK only closes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace USobre
{
	/// <summary>
	/// Sobre o InvPocket: produto, versão, direitos e situação do registro.
	/// </summary>
	[Elrevia.Delphi.TUnitName("USobre")]
	public class Sobre : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label txProduto;
		private System.Windows.Forms.Label txVersao;
		private System.Windows.Forms.Label txCopyright;
		private System.Windows.Forms.Label txRegistro;
		private System.Windows.Forms.Button btOK;

		private System.ComponentModel.Container Components = null;

		static Sobre()
		{
			// Runs the class constructor of USobre.Units.USobre before the form is first used, so
			// that unit's static fields exist.
			Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(USobre.Units.USobre).TypeHandle);
		}

		public Sobre()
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
			this.txProduto = new System.Windows.Forms.Label();
			this.txVersao = new System.Windows.Forms.Label();
			this.txCopyright = new System.Windows.Forms.Label();
			this.txRegistro = new System.Windows.Forms.Label();
			this.btOK = new System.Windows.Forms.Button();
			Garvezo.WindowsCE.ControlHelper.SuspendLayout(this);
			// 
			// txProduto
			// 
			this.txProduto.Location = new System.Drawing.Point(10, 40);
			Garvezo.WindowsCE.ControlHelper.set_Name(this.txProduto, "txProduto");
			this.txProduto.Size = new System.Drawing.Size(300, 20);
			Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.txProduto, 4);
			this.txProduto.Text = "InvPocket";
			// 
			// txVersao
			// 
			this.txVersao.Location = new System.Drawing.Point(10, 65);
			Garvezo.WindowsCE.ControlHelper.set_Name(this.txVersao, "txVersao");
			this.txVersao.Size = new System.Drawing.Size(300, 17);
			Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.txVersao, 3);
			this.txVersao.Text = "Versão ";
			// 
			// txCopyright
			// 
			this.txCopyright.Location = new System.Drawing.Point(10, 90);
			Garvezo.WindowsCE.ControlHelper.set_Name(this.txCopyright, "txCopyright");
			this.txCopyright.Size = new System.Drawing.Size(300, 17);
			Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.txCopyright, 2);
			this.txCopyright.Text = "© 2010-2014 Galvitix Software";
			// 
			// txRegistro
			// 
			this.txRegistro.ForeColor = System.Drawing.Color.Firebrick;
			this.txRegistro.Location = new System.Drawing.Point(10, 130);
			Garvezo.WindowsCE.ControlHelper.set_Name(this.txRegistro, "txRegistro");
			this.txRegistro.Size = new System.Drawing.Size(300, 17);
			Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.txRegistro, 1);
			this.txRegistro.Text = "(cópia não registrada)";
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(235, 240);
			Garvezo.WindowsCE.ControlHelper.set_Name(this.btOK, "btOK");
			Garvezo.WindowsCE.ControlHelper.set_TabIndex(this.btOK, 0);
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// Sobre
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(312, 286);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.txRegistro);
			this.Controls.Add(this.txCopyright);
			this.Controls.Add(this.txVersao);
			this.Controls.Add(this.txProduto);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MinimizeBox = false;
			Garvezo.WindowsCE.ControlHelper.set_Name(this, "Sobre");
			this.Text = "Sobre";
			this.Load += new System.EventHandler(this.Sobre_Load);
			Garvezo.WindowsCE.ControlHelper.ResumeLayout(this, false);

		}
#endregion

		private void Sobre_Load(object sender, System.EventArgs e)
		{
			txProduto.Text = UDados.Units.UDados.strProductName;
			// The prefix is repeated here because this line replaces the designer text completely;
			// e.g. CurrVersion "1.2" shows "Versão 1.2".
			txVersao.Text = "Versão " + UDados.Units.UDados.CurrVersion;
			// RegistroOk is the flag the licensing dialog raises after a successful save. It picks
			// the line: serial number in SteelBlue, or the unregistered notice in Firebrick.
			if (UDados.Units.UDados.RegistroOk)
			{
				txRegistro.Text = "Nº de série: " + UDados.Units.UDados.mSerialNumber;
				txRegistro.ForeColor = System.Drawing.Color.SteelBlue;
			}
			else
			{
				// Both branches set text and colour, so neither keeps a value from an earlier
				// Load.
				txRegistro.Text = "(cópia não registrada)";
				txRegistro.ForeColor = System.Drawing.Color.Firebrick;
			}
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Hides the inherited property and routes get and set through FormHelper.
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

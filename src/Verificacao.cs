/*
 * On load, each row of UDados.TLocais becomes the current location and its count table is opened.
 * The row count and summed Quantidade go into an in-memory table keyed by Local. The grid binds to
 * that table and a label shows grand totals. Closing closes the locations table and frees the
 * dataset, and the menu opens the shared about form.
 */
namespace UVerificacao
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Elrevia.Delphi;
    using Garvezo.WindowsCE;
    using UDados.Units;
    using UVerificacao.Units;

    /// <summary>
    /// Verificação dos dados coletados: registros e quantidade total de cada local.
    /// </summary>
    [TUnitName("UVerificacao")]
    public class Verificacao : Form
    {
        private Container Components;

        private MainMenu MainMenu1;
        private MenuItem MenuItem1;
        private DataGrid DataGrid1;
        private Label txTotal;

        private void InitializeComponent()
        {
            this.MainMenu1 = new System.Windows.Forms.MainMenu();
            this.MenuItem1 = new System.Windows.Forms.MenuItem();
            this.DataGrid1 = new System.Windows.Forms.DataGrid();
            this.txTotal = new System.Windows.Forms.Label();
            ControlHelper.SuspendLayout(this);
            // 
            // MainMenu1
            // 
            Menu_MenuItemCollectionHelper.AddRange(this.MainMenu1.MenuItems, new MenuItem[] { this.MenuItem1 });
            this.MenuItem1.Text = "Sobre...";
            this.MenuItem1.Click += new System.EventHandler(this.MenuItem1_Click);
            // 
            // DataGrid1
            // 
            this.DataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.DataGrid1.Location = new System.Drawing.Point(5, 5);
            ControlHelper.set_Name(this.DataGrid1, "DataGrid1");
            this.DataGrid1.Size = new System.Drawing.Size(302, 250);
            ControlHelper.set_TabIndex(this.DataGrid1, 0);
            // 
            // txTotal
            // 
            this.txTotal.Location = new System.Drawing.Point(5, 262);
            ControlHelper.set_Name(this.txTotal, "txTotal");
            this.txTotal.Size = new System.Drawing.Size(302, 17);
            ControlHelper.set_TabIndex(this.txTotal, 1);
            this.txTotal.Text = "";
            // 
            // Verificacao
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(312, 286);
            this.Controls.Add(this.txTotal);
            this.Controls.Add(this.DataGrid1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Menu = this.MainMenu1;
            this.MinimizeBox = false;
            ControlHelper.set_Name(this, "Verificacao");
            this.Text = "Verificação";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Verificacao_Closing);
            this.Load += new System.EventHandler(this.Verificacao_Load);
            ControlHelper.ResumeLayout(this, false);
        }

        private void Verificacao_Load(object sender, EventArgs e)
        {
            // Saved so the location that was current before this form opened is restored after the
            // loop changes LocalEU for each location.
            string LocalAnterior = UDados.LocalEU;
            int Registros = 0;
            int Quantidade = 0;

            UVerificacao.DVerificacao = new DataSet();
            UVerificacao.DVerificacao.DataSetName = UDados.strProductName;
            UVerificacao.TVerificacao = UVerificacao.DVerificacao.Tables.Add("Verificacao");
            UVerificacao.TVerificacao.Columns.Add("Local", typeof(string));
            UVerificacao.TVerificacao.Columns.Add("Registros", typeof(int));
            UVerificacao.TVerificacao.Columns.Add("Quantidade", typeof(int));
            // Local is the primary key, so a duplicate location Id would make Rows.Add throw.
            UVerificacao.KVerificacao[0] = UVerificacao.TVerificacao.Columns["Local"];
            UVerificacao.TVerificacao.PrimaryKey = UVerificacao.KVerificacao;

            UDados.AbreLocais();
            for (int I = 0; I <= UDados.TLocais.Rows.Count - 1; I++)
            {
                UDados.RLocais = UDados.TLocais.Rows[I];
                if (UDados.RLocais != null)
                {
                    UDados.LocalEU = UDados.RLocais["Id"].ToString();
                    // Each count table is opened after LocalEU is set and closed by FechaContagem
                    // before the next location.
                    UDados.AbreContagem();
                    UVerificacao.RVerificacao = UVerificacao.TVerificacao.NewRow();
                    UVerificacao.RVerificacao["Local"] = UDados.LocalEU;
                    UVerificacao.RVerificacao["Registros"] = UDados.TContagem.Rows.Count;
                    // Compute yields DBNull on an empty table, whose text is empty, so StrToIntDef
                    // falls back to 0; quantities 3 and 5 give "8" and so 8.
                    UVerificacao.RVerificacao["Quantidade"] = Elrevia.Vcl.Units.SysUtils.StrToIntDef(UDados.TContagem.Compute("SUM(Quantidade)", "").ToString(), 0);
                    UVerificacao.TVerificacao.Rows.Add(UVerificacao.RVerificacao);
                    Registros += UDados.TContagem.Rows.Count;
                    // Reads back the stored value so the grand total uses the same fallback figure
                    // as the row.
                    Quantidade += (int)UVerificacao.RVerificacao["Quantidade"];
                    UDados.FechaContagem();
                }
            }
            UDados.LocalEU = LocalAnterior;

            DataGrid1.DataSource = UVerificacao.TVerificacao;
            // Delphi-style %d placeholders; e.g. 2 locations with 4 and 6 records give "Total: 2
            // locais, 10 registros, …".
            txTotal.Text = Elrevia.Vcl.Units.SysUtils.Format("Total: %d locais, %d registros, %d unidades", new object[] { UVerificacao.TVerificacao.Rows.Count, Registros, Quantidade });
        }

        private void Verificacao_Closing(object sender, CancelEventArgs e)
        {
            // Releases what Load opened and built; each Load creates a fresh dataset.
            UDados.FechaLocais();
            TObjectHelper.Free(UVerificacao.DVerificacao);
        }

        private void MenuItem1_Click(object sender, EventArgs e)
        {
            // Shows the shared about form from UFormularios modally, so the same instance is
            // reused.
            UFormularios.Units.UFormularios.frmSobre.ShowDialog();
        }

        protected override void Dispose(bool Disposing)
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

        public Verificacao()
        {
            InitializeComponent();
        }

        public new Size AutoScaleBaseSize
        {
            get
            {
                return FormHelper.get_AutoScaleBaseSize(this);
            }
            [param: In]
            set
            {
                FormHelper.set_AutoScaleBaseSize(this, value);
            }
        }

        /// <summary>
        /// Runs the UVerificacao unit's class constructor so its static fields are set up before
        /// Load uses them.
        /// </summary>
        static Verificacao()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof(Units.UVerificacao).TypeHandle);
        }
    }
}

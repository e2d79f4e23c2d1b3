/*
 * A borderless form lists the rows of UDados.TContagem for one location picked from a combo box,
 * and lets the user delete single rows or a whole empty location. Load opens the parameters and
 * UDados.TLocais, fills the combo with location ids and opens the rows for UDados.LocalEU.
 * Changing the selection closes those rows, switches LocalEU and reopens them. RefreshView then
 * rebinds the grid and writes the row summary. All state lives in the shared UDados members, so
 * each handler depends on which tables are open at that moment.
 */
namespace UListagem
{
    using System;
    using System.IO;
    using System.ComponentModel;
    using System.Drawing;
    using System.Data;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Elrevia.Delphi;
    using Garvezo.WindowsCE;
    using UDados.Units;
    using UListagem.Units;

    [TUnitName("UListagem")]
	public class Listagem : Form
	{
		private Container Components;

        private Label txLocal;
        private ComboBox ComboBox1;
        private DataGrid DataGrid1;
        private Label Label2;
        private Label Label3;

        private void InitializeComponent()
		{
            this.txLocal = new System.Windows.Forms.Label();
            this.ComboBox1 = new System.Windows.Forms.ComboBox();
            this.DataGrid1 = new System.Windows.Forms.DataGrid();
            this.Label2 = new System.Windows.Forms.Label();
            this.Label3 = new System.Windows.Forms.Label();
            ControlHelper.SuspendLayout(this);
            // 
            // txLocal
            // 
            this.txLocal.Location = new System.Drawing.Point(5, 5);
            ControlHelper.set_Name(this.txLocal, "txLocal");
            this.txLocal.Size = new System.Drawing.Size(161, 16);
            ControlHelper.set_TabIndex(this.txLocal, 1);
            this.txLocal.Text = "Nº Loja";
            // 
            // ComboBox1
            // 
            this.ComboBox1.Location = new System.Drawing.Point(5, 25);
            ControlHelper.set_Name(this.ComboBox1, "ComboBox1");
            this.ComboBox1.Size = new System.Drawing.Size(161, 21);
            ControlHelper.set_TabIndex(this.ComboBox1, 0);
            this.ComboBox1.SelectedIndexChanged += new System.EventHandler(this.ComboBox1_SelectedIndexChanged);
            // 
            // DataGrid1
            // 
            this.DataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.DataGrid1.Location = new System.Drawing.Point(5, 50);
            ControlHelper.set_Name(this.DataGrid1, "DataGrid1");
            this.DataGrid1.Size = new System.Drawing.Size(310, 235);
            ControlHelper.set_TabIndex(this.DataGrid1, 2);
            this.DataGrid1.Click += new System.EventHandler(this.DataGrid1_Click);
            // 
            // Label2
            // 
            this.Label2.ForeColor = System.Drawing.Color.Firebrick;
            this.Label2.Location = new System.Drawing.Point(185, 5);
            ControlHelper.set_Name(this.Label2, "Label2");
            this.Label2.Size = new System.Drawing.Size(125, 17);
            ControlHelper.set_TabIndex(this.Label2, 3);
            this.Label2.Text = "(cópia não registrada)";
            this.Label2.TextAlign = ((System.Drawing.ContentAlignment)((System.Drawing.ContentAlignment.TopRight)));
            // 
            // Label3
            // 
            this.Label3.Location = new System.Drawing.Point(215, 15);
            ControlHelper.set_Name(this.Label3, "Label3");
            this.Label3.Size = new System.Drawing.Size(95, 30);
            ControlHelper.set_TabIndex(this.Label3, 4);
            this.Label3.Text = "registros";
            this.Label3.TextAlign = ((System.Drawing.ContentAlignment)((System.Drawing.ContentAlignment.TopRight)));
            // 
            // Listagem
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(312, 286);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.DataGrid1);
            this.Controls.Add(this.ComboBox1);
            this.Controls.Add(this.txLocal);
            this.Controls.Add(this.Label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            ControlHelper.set_Name(this, "Listagem");
            this.Text = "Listagem";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Listagem_Closing);
            this.Load += new System.EventHandler(this.Listagem_Load);
            ControlHelper.ResumeLayout(this, false);
        }		

		private void Listagem_Load(object sender, EventArgs e)
		{
            // The "unregistered copy" label shows only while UDados.RegistroOk is false.
            Label2.Visible = !UDados.RegistroOk;

			UDados.AbreParametros();
            txLocal.Text = UDados.mParametros.Legenda;
            ComboBox1.Items.Clear();
			UDados.AbreLocais();
			// Each non-null row adds its Id as text. UDados.RLocais is reused as the cursor, so
			// after the loop it holds the last row.
			for (int I = 0; I <= UDados.TLocais.Rows.Count - 1; I++)
			{
				UDados.RLocais = UDados.TLocais.Rows[I];
				if (UDados.RLocais != null)
				{
                    ComboBox1.Items.Add(UDados.RLocais["Id"].ToString());
				}
			}
            // The combo shows the current LocalEU before its rows are opened and shown.
            ComboBox1.Text = UDados.LocalEU;
			UDados.AbreContagem();
			RefreshView();
		}

		private void ComboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
            // FechaContagem runs while LocalEU still holds the previous location, and AbreContagem
            // runs only after LocalEU takes the new text.
            UDados.FechaContagem();
            UDados.LocalEU = ComboBox1.Text;
            UDados.AbreContagem();
            RefreshView();
		}

		private void DataGrid1_Click(object sender, EventArgs e)
		{
            // Nothing happens on an empty table or when no row is current (CurrentRowIndex is -1).
            if (UDados.TContagem.Rows.Count > 0 && DataGrid1.CurrentRowIndex >= 0)
            {
                // The first column's text is the key later passed to Rows.Find. Find throws if
                // TContagem has no primary key.
                string Codigo = (DataGrid1[DataGrid1.CurrentRowIndex, 0]).ToString();
                DataGrid1.Select(DataGrid1.CurrentRowIndex);
                // Button2 makes No the default, so pressing Enter keeps the row.
                UDados.Resposta = MessageBox.Show(Elrevia.Vcl.Units.SysUtils.Format("Excluir contagem do código [%s] selecionado?", new object[] { Codigo }), "Confirmação", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (UDados.Resposta == DialogResult.Yes)
                {
                    UDados.RContagem = UDados.TContagem.Rows.Find(Codigo);
                    if (UDados.RContagem != null)
                    {
                        UDados.RContagem.Delete();
                        // The GContagem flag is set before GravaContagem is called to write the
                        // change.
                        UDados.GContagem = true;
                        UDados.GravaContagem();
                        DataGrid1.Update();
                        DataGrid1.Refresh();
                    }
                }
            }
		}

		private void Listagem_Closing(object sender, CancelEventArgs e)
		{
            // Closing the form closes both the TContagem and TLocais data.
            UDados.FechaContagem();
            UDados.FechaLocais();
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

        internal void RefreshView()
        {
            // The label stays empty, and the grid is not rebound, when UDados.AContagem is false.
            Label3.Text = "";
            if (UDados.AContagem)
            {
                // The two-line form with a unit total is used when fu returns 0 for Sumario and
                // "S".
                if (Elrevia.Delphi.Units.System.fu(UDados.mParametros.Sumario, "S") == 0)
                {
                    // The SUM result goes through its string form, and StrToIntDef turns anything
                    // that is not an integer into 0. For example, quantities 2, 5 and 1 in 3 rows
                    // give "3 regs" and 8 units, while an empty table's null sum gives 0.
                    Label3.Text = Elrevia.Vcl.Units.SysUtils.Format("%d regs\n%g unds", new object[] { UDados.TContagem.Rows.Count, Elrevia.Vcl.Units.SysUtils.StrToIntDef((UDados.TContagem.Compute("SUM(Quantidade)", "")).ToString(), 0) });
                }
                else
                {
                    Label3.Text = Elrevia.Vcl.Units.SysUtils.Format("%d regs", new object[] { UDados.TContagem.Rows.Count });
                }
                
                ControlHelper.SuspendLayout(DataGrid1);

                // The style below applies only if this table's name matches its MappingName
                // "Contagem".
                DataGrid1.DataSource = UDados.DContagem.Tables[0];

                DataGridTableStyle TableStyle = null;
                DataGridTextBoxColumn Column = null;

                try
                {
                    TableStyle = new DataGridTableStyle();
                    TableStyle.MappingName = "Contagem";

                    Column = new DataGridTextBoxColumn();
                    Column.HeaderText = "Código";
                    Column.MappingName = "Codigo";
                    // Column widths 124 + 70 + 60 + 48 = 302 fit inside the grid's 310-pixel
                    // width.
                    Column.Width = 124;
                    TableStyle.GridColumnStyles.Add(Column);
                    TObjectHelper.Free(Column);

                    Column = new DataGridTextBoxColumn();
                    Column.HeaderText = "Quantidade";
                    Column.MappingName = "Quantidade";
                    Column.Width = 70;
                    TableStyle.GridColumnStyles.Add(Column);
                    TObjectHelper.Free(Column);

                    Column = new DataGridTextBoxColumn();
                    Column.HeaderText = "Data";
                    Column.MappingName = "Data";
                    Column.Width = 60;
                    TableStyle.GridColumnStyles.Add(Column);
                    TObjectHelper.Free(Column);

                    Column = new DataGridTextBoxColumn();
                    Column.HeaderText = "Hora";
                    Column.MappingName = "Hora";
                    Column.Width = 48;
                    TableStyle.GridColumnStyles.Add(Column);
                    TObjectHelper.Free(Column);

                    DataGrid1.TableStyles.Add(TableStyle);
                    DataGrid1.Refresh();
                }
                catch (Exception e)
                {
                    // ExceptObject is set and then cleared, so any error while building the style
                    // is dropped, and layout resumes below either way.
                    Elrevia.Delphi.Units.System.ExceptObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
                    Elrevia.Delphi.Units.System.ExceptObject = null;
                }

                ControlHelper.ResumeLayout(DataGrid1, false);
                // A selected location with no rows offers to remove the location itself. The
                // default answer is No.
                if (ComboBox1.SelectedIndex >= 0 && UDados.TContagem.Rows.Count == 0)
                {
                    UDados.Resposta = MessageBox.Show(("Nenhum registro de contagem para " + txLocal.Text) + " selecionado. Excluir?",
                        "Confirmação", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (UDados.Resposta == DialogResult.Yes)
                    {
                        // The rows are closed before their file FContagem is deleted.
                        UDados.FechaContagem();
                        if (System.IO.File.Exists(UDados.FContagem))
                        {
                            Elrevia.Vcl.Units.SysUtils.DeleteFile(UDados.FContagem);
                        }
                        // The location row is looked up by LocalEU through TLocais' primary key,
                        // then deleted and saved with the GLocais flag set.
                        UDados.RLocais = UDados.TLocais.Rows.Find(UDados.LocalEU);
                        if (UDados.RLocais != null)
                        {
                            UDados.RLocais.Delete();
                            UDados.GLocais = true;
                            UDados.GravaLocais();
                        }
                        ComboBox1.Items.Remove(UDados.LocalEU);
                        // Close raises Listagem_Closing, which closes the tables again.
                        Close();
                    }
                }
            }
        }

        public Listagem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes of AutoScaleBaseSize go through FormHelper.
        /// </summary>
        public Size AutoScaleBaseSize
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

        static Listagem()
        {
            // Running the class constructor of Units.UListagem makes its static setup happen
            // before the form type is used.
            TRuntimeHelpersHelper.RunClassConstructor(typeof(Units.UListagem).TypeHandle);
        }

        // RTTI support for static/instance methods
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class TypeInfo : TObjectTypeInfo
        {
            /// <summary>
            /// Single shared TypeInfo instance, created in the static constructor below.
            /// </summary>
            public static Listagem.TypeInfo type;
            public TypeInfo() { FInstanceTypeHandle = typeof(Listagem).TypeHandle; }

            static TypeInfo()
            {
                type = new Listagem.TypeInfo();
                // Creating TypeInfo also forces Listagem's own static constructor to run.
                TRuntimeHelpersHelper.RunClassConstructor(typeof(Listagem).TypeHandle);
            }

            /// <summary>
            /// Creates a new form through its parameterless constructor, which builds all the
            /// controls.
            /// </summary>
            public virtual object Create()
            {
                return new Listagem();
            }
        }
	}
}

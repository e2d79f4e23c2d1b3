/*
 * Drives a product-counting screen. The user enters a code and, depending on the configured
 * counting mode, a quantity, and the form adds or updates one row per code in the count table held
 * by UDados.Units.UDados. The per-entry state lives in static fields of UContagem.Units.UContagem
 * and every handler reads what the previous one left there: Codigo, Produto, Quantidade, Estoque,
 * OkProduto, OkContagem, isValidating and Ultimo. CancelarEntrada does the lookup and validation
 * and is called from the edit boxes' Validating event and from btOK_Click, which then stores the
 * row; btCancelar_Click resets the entry fields after each save. On load the form reads its
 * parameters and may open the product table and offer a server connection through TryConnect; on
 * closing it closes both tables and drops the connection.
 */
namespace UContagem
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;

    using Elrevia.Vcl.Units;
    using Elrevia.Delphi;

    /// <summary>
    /// Realiza a contagem dos produtos.
    /// </summary>
    [Elrevia.Delphi.TUnitName("UContagem")]
    public class Contagem : System.Windows.Forms.Form
    {
        /// <summary>
        /// Container for designer components. Nothing in this class assigns it, so Dispose checks
        /// it for null before disposing it.
        /// </summary>
        private System.ComponentModel.Container Components;
        private System.Windows.Forms.MainMenu MainMenu1;
        /// <summary>
        /// Built with Index -1 and never added to MainMenu1. MenuItem2 is the item placed in the
        /// menu, and both items route Click to MenuItem1_Click.
        /// </summary>
        private MenuItem MenuItem1;

        /// <summary>
        /// Shows the configured caption followed by UDados.Units.UDados.LocalEU, both filled in by
        /// Contagem_Load.
        /// </summary>
        private Label txLocal;
        private Label Label3;
        private TextBox edCodigo;
        /// <summary>
        /// Shows the looked-up product name or an error in Firebrick. After each reset it shows the
        /// summary of the previous entry held in Ultimo.
        /// </summary>
        private Label txProduto;
        private Label Label5;
        /// <summary>
        /// Quantity input, restricted to digits by Edit_KeyPress; Contagem_Load enables or disables
        /// it according to the counting mode.
        /// </summary>
        private TextBox edQuantidade;
        private Button Button2;
        /// <summary>
        /// Describes the active counting mode; its text is set in Contagem_Load.
        /// </summary>
        private Label Label6;
        private Button btCancelar;
        private Button btOK;
        private MenuItem MenuItem2;
        /// <summary>
        /// Unregistered-copy notice, visible only while UDados.Units.UDados.RegistroOk is false.
        /// </summary>
        private Label Label2;
        /// <summary>
        /// Status line for connection and error messages, written through ShowMessage.
        /// </summary>
        private Label txMensagem;

        /// <summary>
        /// Wires both edit boxes to the same KeyDown, KeyPress and Validating handlers, and those
        /// handlers branch on sender.
        /// </summary>
        private void InitializeComponent()
        {
            this.MainMenu1 = new System.Windows.Forms.MainMenu();
            this.MenuItem2 = new System.Windows.Forms.MenuItem();
            this.MenuItem1 = new System.Windows.Forms.MenuItem();
            this.txLocal = new System.Windows.Forms.Label();
            this.Label3 = new System.Windows.Forms.Label();
            this.edCodigo = new System.Windows.Forms.TextBox();
            this.txProduto = new System.Windows.Forms.Label();
            this.Label5 = new System.Windows.Forms.Label();
            this.edQuantidade = new System.Windows.Forms.TextBox();
            this.Button2 = new System.Windows.Forms.Button();
            this.Label6 = new System.Windows.Forms.Label();
            this.btCancelar = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.Label2 = new System.Windows.Forms.Label();
            this.txMensagem = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // MainMenu1
            // 
            this.MainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                    this.MenuItem2});
            // 
            // MenuItem2
            // 
            this.MenuItem2.Index = 0;
            this.MenuItem2.Text = "Sobre...";
            this.MenuItem2.Click += new System.EventHandler(this.MenuItem1_Click);
            // 
            // MenuItem1
            // 
            this.MenuItem1.Index = -1;
            this.MenuItem1.Text = "Sobre...";
            this.MenuItem1.Click += new System.EventHandler(this.MenuItem1_Click);
            // 
            // txLocal
            // 
            this.txLocal.Location = new System.Drawing.Point(10, 10);
            this.txLocal.Name = "txLocal";
            this.txLocal.Size = new System.Drawing.Size(300, 20);
            this.txLocal.TabIndex = 10;
            this.txLocal.Text = "Nº Loja: ";
            // 
            // Label3
            // 
            this.Label3.Location = new System.Drawing.Point(10, 35);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(45, 20);
            this.Label3.TabIndex = 9;
            this.Label3.Text = "Código:";
            // 
            // edCodigo
            // 
            this.edCodigo.Location = new System.Drawing.Point(55, 35);
            this.edCodigo.MaxLength = 50;
            this.edCodigo.Name = "edCodigo";
            this.edCodigo.Size = new System.Drawing.Size(255, 20);
            this.edCodigo.TabIndex = 0;
            this.edCodigo.Text = "";
            this.edCodigo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Edit_KeyDown);
            this.edCodigo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Edit_KeyPress);
            this.edCodigo.Validating += new System.ComponentModel.CancelEventHandler(this.Edit_Validating);
            // 
            // txProduto
            // 
            this.txProduto.ForeColor = System.Drawing.Color.SteelBlue;
            this.txProduto.Location = new System.Drawing.Point(10, 65);
            this.txProduto.Name = "txProduto";
            this.txProduto.Size = new System.Drawing.Size(300, 68);
            this.txProduto.TabIndex = 7;
            // 
            // Label5
            // 
            this.Label5.Location = new System.Drawing.Point(235, 140);
            this.Label5.Name = "Label5";
            this.Label5.Size = new System.Drawing.Size(75, 17);
            this.Label5.TabIndex = 6;
            this.Label5.Text = "Quantidade";
            // 
            // edQuantidade
            // 
            this.edQuantidade.Location = new System.Drawing.Point(235, 160);
            this.edQuantidade.MaxLength = 10;
            this.edQuantidade.Name = "edQuantidade";
            this.edQuantidade.Size = new System.Drawing.Size(75, 20);
            this.edQuantidade.TabIndex = 1;
            this.edQuantidade.Text = "";
            this.edQuantidade.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Edit_KeyDown);
            this.edQuantidade.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Edit_KeyPress);
            this.edQuantidade.Validating += new System.ComponentModel.CancelEventHandler(this.Edit_Validating);
            // 
            // Button2
            // 
            this.Button2.Location = new System.Drawing.Point(235, 185);
            this.Button2.Name = "Button2";
            this.Button2.TabIndex = 5;
            this.Button2.Text = "Sumarizar";
            this.Button2.Click += new System.EventHandler(this.Button2_Click);
            // 
            // Label6
            // 
            this.Label6.ForeColor = System.Drawing.Color.OliveDrab;
            this.Label6.Location = new System.Drawing.Point(10, 140);
            this.Label6.Name = "Label6";
            this.Label6.Size = new System.Drawing.Size(215, 68);
            this.Label6.TabIndex = 4;
            // 
            // btCancelar
            // 
            this.btCancelar.Location = new System.Drawing.Point(10, 240);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.TabIndex = 3;
            this.btCancelar.Text = "Cancelar";
            this.btCancelar.Click += new System.EventHandler(this.btCancelar_Click);
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(235, 240);
            this.btOK.Name = "btOK";
            this.btOK.TabIndex = 2;
            this.btOK.Text = "OK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // Label2
            // 
            this.Label2.ForeColor = System.Drawing.Color.Firebrick;
            this.Label2.Location = new System.Drawing.Point(185, 5);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(125, 17);
            this.Label2.TabIndex = 11;
            this.Label2.Text = "(cópia não registrada)";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txMensagem
            // 
            this.txMensagem.Location = new System.Drawing.Point(10, 215);
            this.txMensagem.Name = "txMensagem";
            this.txMensagem.Size = new System.Drawing.Size(300, 17);
            this.txMensagem.TabIndex = 12;
            this.txMensagem.Text = "txMensagem";
            // 
            // Contagem
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(312, 286);
            this.Controls.Add(this.txMensagem);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.edCodigo);
            this.Controls.Add(this.edQuantidade);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancelar);
            this.Controls.Add(this.Label6);
            this.Controls.Add(this.Button2);
            this.Controls.Add(this.Label5);
            this.Controls.Add(this.txProduto);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.txLocal);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Menu = this.MainMenu1;
            this.MinimizeBox = false;
            this.Name = "Contagem";
            this.Text = "Contagem";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Contagem_Closing);
            this.Load += new System.EventHandler(this.Contagem_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Opens the shared about dialog modally; either menu item leads here.
        /// </summary>
        private void MenuItem1_Click(System.Object sender, EventArgs e)
        {
            UFormularios.Units.UFormularios.frmSobre.ShowDialog();
        }


        /// <summary>
        /// The order of the setup matters. AbreParametros must run before any mParametros field is
        /// read, and the count table must be open before btCancelar_Click performs the first reset.
        /// </summary>
        private void Contagem_Load(System.Object sender, EventArgs e)
        {
            this.Label2.Visible = !UDados.Units.UDados.RegistroOk;
            this.txLocal.Text = "Nº Loja: ";
            UDados.Units.UDados.AbreParametros();
            this.txLocal.Text = UDados.Units.UDados.mParametros.Legenda + ": ";
            // Modes are compared as strings. '1' and '3' leave the quantity editable, '2' fixes it
            // at 1 and disables it, and '4' disables it for lookup only. Any other value leaves
            // the field as the designer set it.
            if (UDados.Units.UDados.mParametros.Contagem == "1")
            {
                this.edQuantidade.Enabled = true;
                this.Label6.Text = "Contagem com quantidade informada";
            }
            if (UDados.Units.UDados.mParametros.Contagem == "2")
            {
                this.edQuantidade.Text = "1";
                this.edQuantidade.Enabled = false;
                this.Label6.Text = "Contagem por leituras sucessivas";
            }
            if (UDados.Units.UDados.mParametros.Contagem == "3")
            {
                this.edQuantidade.Enabled = true;
                this.Label6.Text = "Contagem somando quantidades informadas";
            }
            if (UDados.Units.UDados.mParametros.Contagem == "4")
            {
                this.edQuantidade.Enabled = false;
                this.Label6.Text = "Somente consulta";
            }
            // Shows the target as server:port when a server is set; TryConnect may overwrite this
            // text a few lines later.
            if (!string.IsNullOrEmpty(UDados.Units.UDados.mParametros.Servidor))
            {
                this.txMensagem.Text = "InvPPC@" + UDados.Units.UDados.mParametros.Servidor + ":" + System.Convert.ToString(UDados.Units.UDados.mParametros.Porta);
            }
            else
            {
                this.txMensagem.Text = "";
            }
            // The product table and the connection are used only when the product parameter is
            // 'S'. Otherwise CancelarEntrada skips the product lookup and treats any nonblank code
            // as a known product.
            if (UDados.Units.UDados.mParametros.Produto == "S")
            {
                UDados.Units.UDados.AbreProdutos();
                this.TryConnect(sender);
            }
            this.txLocal.Text = this.txLocal.Text + UDados.Units.UDados.LocalEU;
            UDados.Units.UDados.AbreContagem();
            // Clears the shared entry state so the first reset shows no previous entry, then
            // reuses the Cancel handler to blank the fields and set focus.
            UContagem.Units.UContagem.Codigo = "";
            UContagem.Units.UContagem.Produto = "";
            UContagem.Units.UContagem.Ultimo = "";
            this.btCancelar_Click(sender, e);
        }


        /// <summary>
        /// Saves the current entry. CancelarEntrada runs again with the same sender, so what it
        /// rechecks depends on the caller. From the button it checks both code and quantity. From
        /// Enter in edCodigo it checks only the code. From Enter in edQuantidade it checks only the
        /// quantity and relies on the values stored when the code was validated. A true result
        /// leaves the form untouched.
        /// </summary>
        private void btOK_Click(System.Object sender, EventArgs e)
        {
            if (!this.CancelarEntrada(sender))
            {
                // Se produto nao encontrado no cadastro, mas autorizado como valido,
                // incluir o produto no cadastro com descrição em branco
                UContagem.Units.UContagem.isValidating = true;
                // The guard is raised so focus changes during the save trigger no further lookup.
                // If the user accepted a code that was not found, the code is added to the product
                // table with an empty name and GProdutos is set to true.
                if (!UContagem.Units.UContagem.OkProduto)
                {
                    // Calls AbreProdutos when AProdutos is false, so TProdutos can supply the new
                    // row.
                    if (!UDados.Units.UDados.AProdutos)
                    {
                        UDados.Units.UDados.AbreProdutos();
                    }
                    UDados.Units.UDados.RProdutos = UDados.Units.UDados.TProdutos.NewRow();
                    if (UDados.Units.UDados.RProdutos != null)
                    {
                        UDados.Units.UDados.RProdutos["Codigo"] = UContagem.Units.UContagem.Codigo;
                        UDados.Units.UDados.RProdutos["Nome"] = "";
                        UDados.Units.UDados.TProdutos.Rows.Add(UDados.Units.UDados.RProdutos);
                        UDados.Units.UDados.GProdutos = true;
                    }
                    UContagem.Units.UContagem.OkProduto = true;
                }   // if 
                // Unregistered copies stop at MaxDemoRecs rows. With a limit of 50 and 50 rows
                // already stored, this beeps, shows the limit and keeps the entry on screen
                // without resetting it.
                if (!UDados.Units.UDados.RegistroOk && UDados.Units.UDados.TContagem.Rows.Count >= UDados.Units.UDados.MaxDemoRecs)
                {
                    SysUtils.Beep();
                    MessageBox.Show(SysUtils.Format("Contagem limitada em %d registros!", new object[] { UDados.Units.UDados.MaxDemoRecs }), "Cópia não registrada");
                }
                else
                {
                    // Lookup-only mode '4' records nothing. The other modes build Ultimo as
                    // 'Cód.Anterior: <code>; <name>' and then add or update the row.
                    if (UDados.Units.UDados.mParametros.Contagem != "4")
                    {
                        UContagem.Units.UContagem.Ultimo = "Cód.Anterior: " + UContagem.Units.UContagem.Codigo;
                        if (!string.IsNullOrEmpty(UContagem.Units.UContagem.Produto))
                        {
                            UContagem.Units.UContagem.Ultimo = UContagem.Units.UContagem.Ultimo + "; " + UContagem.Units.UContagem.Produto;
                        }
                        // OkContagem is false when ProcuraContagem found no row for this code. A
                        // new row then gets the code, the quantity, today's date and the current
                        // time, all stored as text.
                        if (!UContagem.Units.UContagem.OkContagem)
                        {
                            UDados.Units.UDados.RContagem = UDados.Units.UDados.TContagem.NewRow();
                            if (UDados.Units.UDados.RContagem != null)
                            {
                                UDados.Units.UDados.RContagem["Codigo"] = UContagem.Units.UContagem.Codigo;
                                UDados.Units.UDados.RContagem["Quantidade"] = System.Convert.ToString(UContagem.Units.UContagem.Quantidade);
                                string data = null;
                                SysUtils.DateTimeToString(ref data, "yyyy-mm-dd", TDateTime.TheDate());
                                UDados.Units.UDados.RContagem["Data"] = data;
                                string hora = null;
                                SysUtils.DateTimeToString(ref hora, "hh:nn:ss", TDateTime.TheTime());
                                UDados.Units.UDados.RContagem["Hora"] = hora;
                                UDados.Units.UDados.TContagem.Rows.Add(UDados.Units.UDados.RContagem);
                            }
                            UContagem.Units.UContagem.OkContagem = true;
                        }
                        else
                        {
                            // Updates, in place, the row UDados.Units.UDados.RContagem currently
                            // references. In mode '3' the typed amount is added to the stored one:
                            // stored 10 and typed 3 give 13. In the other modes the new value
                            // replaces the stored one, and in mode '2' that value is already
                            // stored + 1.
                            if (UDados.Units.UDados.RContagem != null)
                            {
                                if (UDados.Units.UDados.mParametros.Contagem == "3")
                                {
                                    UContagem.Units.UContagem.Quantidade = UContagem.Units.UContagem.Quantidade + UContagem.Units.UContagem.Estoque;
                                }
                                UDados.Units.UDados.RContagem["Quantidade"] = System.Convert.ToString(UContagem.Units.UContagem.Quantidade);
                                string data = null;
                                SysUtils.DateTimeToString(ref data, "yyyy-mm-dd", TDateTime.TheDate());
                                UDados.Units.UDados.RContagem["Data"] = data;
                                string hora = null;
                                SysUtils.DateTimeToString(ref hora, "hh:nn:ss", TDateTime.TheTime());
                                UDados.Units.UDados.RContagem["Hora"] = hora;
                            }
                        }
                        // Adds a second line to Ultimo with the quantity read back from the row,
                        // for example 'Estoque: 13'. The reset below shows it in txProduto.
                        UDados.Units.UDados.GContagem = true;
                        UContagem.Units.UContagem.Ultimo = UContagem.Units.UContagem.Ultimo + "\r\n" + "Estoque: " + UDados.Units.UDados.RContagem["Quantidade"].ToString();
                    }
                    // The guard is cleared before the reset; btCancelar_Click sets and clears it
                    // again on its own.
                    UContagem.Units.UContagem.isValidating = false;
                    this.btCancelar_Click(sender, e);
                }
            }
        }


        /// <summary>
        /// Prepares the form for the next code. isValidating stays true while the fields are
        /// cleared and focus moves, so Edit_Validating skips its lookup. OkProduto and OkContagem
        /// are cleared so a save cannot reuse the previous lookup. The status line is refreshed
        /// from the connection state.
        /// </summary>
        private void btCancelar_Click(System.Object sender, EventArgs e)
        {
            UContagem.Units.UContagem.isValidating = true;
            this.edCodigo.Text = "";
            this.edCodigo.Focus();
            this.txProduto.Text = UContagem.Units.UContagem.Ultimo;
            this.edQuantidade.Text = "";
            // In mode '2' the quantity box shows 1 while waiting; CancelarEntrada later replaces
            // it with stored + 1.
            if (UDados.Units.UDados.mParametros.Contagem == "2")
            {
                this.edQuantidade.Text = "1";
            }
            UContagem.Units.UContagem.OkProduto = false;
            UContagem.Units.UContagem.OkContagem = false;
            UContagem.Units.UContagem.isValidating = false;
            if (UNet.Units.UNet.IsServerConnected())
            {
                this.ShowMessage("InvPPC online!", System.Drawing.Color.Green);
            }
            else
            {
                this.ShowMessage("InvPPC não conectado!", System.Drawing.Color.Green);
            }
        }


        /// <summary>
        /// Shows how many rows have been collected. When the summary parameter is 'S' it also shows
        /// the sum of the Quantidade column. Compute on an empty table returns DBNull, whose text
        /// is empty, so StrToIntDef falls back to 0. The caption is lower-cased and paired with
        /// LocalEU in the message.
        /// </summary>
        private void Button2_Click(System.Object sender, EventArgs e)
        {
            string Legenda, ContagemLegenda;
            if (UDados.Units.UDados.mParametros.Sumario == "S")
            {
                Legenda = UDados.Units.UDados.mParametros.Legenda;
                if (!string.IsNullOrEmpty(Legenda))
                {
                    ContagemLegenda = Legenda.ToLower();
                }
                else
                {
                    ContagemLegenda = "";
                }
                MessageBox.Show(SysUtils.Format("Foram coletados %d registros totalizando a quantidade " +
                    "%d unidades para %s \"%s\" até o momento.", new object[] {
                    UDados.Units.UDados.TContagem.Rows.Count,
                    SysUtils.StrToIntDef(UDados.Units.UDados.TContagem.Compute("SUM(Quantidade)", "").ToString(), 0),
                    ContagemLegenda,
                    UDados.Units.UDados.LocalEU
                }), "Sumário");
            }
            else
            {
                Legenda = UDados.Units.UDados.mParametros.Legenda;
                if (!string.IsNullOrEmpty(Legenda))
                {
                    ContagemLegenda = Legenda.ToLower();
                }
                else
                {
                    ContagemLegenda = "";
                }
                MessageBox.Show(SysUtils.Format("Foram coletados %d registros para %s \"%s\" até " +
                    "o momento.", new object[] {
                    UDados.Units.UDados.TContagem.Rows.Count, 
                    ContagemLegenda, 
                    UDados.Units.UDados.LocalEU}), "Sumário");
            }
        }

        /// <summary>
        /// Closing is never vetoed. Both tables are closed and any open connection is dropped.
        /// </summary>
        private void Contagem_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = false;
            UDados.Units.UDados.FechaContagem();
            UDados.Units.UDados.FechaProdutos();
            if (UNet.Units.UNet.IsServerConnected())
            {
                UNet.Units.UNet.DisconnectServer();
            }
        }

        /// <summary>
        /// Enter in the code box moves to the quantity box when that box is enabled. Otherwise, and
        /// also from the quantity box, Enter submits through btOK_Click, but only when AutoEnter is
        /// 'S'. The edit box is passed on as sender, which limits what CancelarEntrada rechecks.
        /// </summary>
        private void Edit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                if (sender == this.edCodigo)
                {
                    if (this.edQuantidade.Enabled)
                    {
                        this.edQuantidade.Focus();
                    }
                    else if (UDados.Units.UDados.mParametros.AutoEnter == "S")
                    {
                        this.btOK_Click(sender, e);
                    }
                }
                else if ((sender == this.edQuantidade) && (UDados.Units.UDados.mParametros.AutoEnter == "S"))
                {
                    this.btOK_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Filters typing in the quantity box only. Each test asks whether the typed character
        /// occurs in a fixed set, and a positive position means it does. A character in none of the
        /// three sets, such as Backspace, counts as a control key and always passes. Letters and
        /// punctuation are rejected and digits are allowed.
        /// </summary>
        private void Edit_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            bool isNumber = Elrevia.Delphi.Units.System.Pos(e.KeyChar.ToString(), ("0123456789")) > 0;
            bool isAlpha = Elrevia.Delphi.Units.System.Pos(e.KeyChar.ToString(), ("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz")) > 0;
            bool isControl = !(Elrevia.Delphi.Units.System.Pos(e.KeyChar.ToString(), (" !\"#$%&'()*+,-./:;<=>?@[\\]^_{|}~")) != 0 || isAlpha || isNumber);
            if (sender == this.edQuantidade)
            {
                if (!isControl)
                {
                    e.Handled = !isNumber;
                }
            }
        }
        /// <summary>
        /// Cancelling keeps focus in the box, so the user cannot leave a code or quantity that
        /// CancelarEntrada rejects.
        /// </summary>
        private void Edit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = this.CancelarEntrada(sender);
        }

        /// <summary>
        /// Disposes Components only on explicit disposal and only when it exists, then lets the
        /// base form release its controls.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && this.Components != null)
            {
                this.Components.Dispose();
            }
            base.Dispose(Disposing);
        }
        /// <summary>
        /// Checks the entry for the control in sender and returns true to reject it. While
        /// isValidating is set, a nested call returns false at once; this happens when a message
        /// box or a focus change raises Validating again. From edCodigo or btOK it trims and looks
        /// up the code, loads any stored count and decides by mode. From edQuantidade or btOK it
        /// parses the quantity.
        /// </summary>
        internal bool CancelarEntrada(object sender)
        {
            bool result = false;
            if (!UContagem.Units.UContagem.isValidating)
            {
                UContagem.Units.UContagem.isValidating = true;
                if (sender == this.edCodigo || sender == this.btOK)
                {
                    // Each lookup starts clean. OkProduto is assumed true and is cleared only when
                    // the code is empty or the product search fails, so with product lookup off
                    // any nonblank code passes as a product.
                    UContagem.Units.UContagem.Codigo = SysUtils.Trim(this.edCodigo.Text);
                    UContagem.Units.UContagem.Produto = "";
                    this.txProduto.Text = "";
                    this.txProduto.ForeColor = System.Drawing.Color.Black;
                    UContagem.Units.UContagem.OkProduto = true;
                    if (string.IsNullOrEmpty(UContagem.Units.UContagem.Codigo))
                    {
                        this.txProduto.Text = "Código inválido!";
                        this.txProduto.ForeColor = System.Drawing.Color.Firebrick;
                        UContagem.Units.UContagem.OkProduto = false;
                        result = true;
                    }
                    else if (UDados.Units.UDados.mParametros.Produto == "S")
                    {
                        if (UDados.Units.UDados.ProcuraProduto(UContagem.Units.UContagem.Codigo))
                        {
                            UContagem.Units.UContagem.Produto = UDados.Units.UDados.mProdutos.Nome;
                            this.txProduto.Text = UDados.Units.UDados.mProdutos.Nome;
                            this.txProduto.ForeColor = System.Drawing.Color.SteelBlue;
                        }
                        else
                        {
                            this.txProduto.Text = "Produto não encontrado!";
                            this.txProduto.ForeColor = System.Drawing.Color.Firebrick;
                            UContagem.Units.UContagem.OkProduto = false;
                        }
                    }
                    // Per-code results are reset before the count lookup. An empty code skips that
                    // lookup and stays rejected.
                    UContagem.Units.UContagem.OkContagem = false;
                    UContagem.Units.UContagem.Estoque = 0;
                    UContagem.Units.UContagem.Quantidade = 0;
                    if (!result)
                    {
                        // A stored count, for example 4, sets both Estoque and Quantidade to 4 and
                        // sets OkContagem. This tells btOK_Click to update the row instead of
                        // adding one.
                        if (UDados.Units.UDados.ProcuraContagem(UContagem.Units.UContagem.Codigo))
                        {
                            UContagem.Units.UContagem.Estoque = UDados.Units.UDados.mContagem.Quantidade;
                            UContagem.Units.UContagem.Quantidade = UDados.Units.UDados.mContagem.Quantidade;
                            UContagem.Units.UContagem.OkContagem = true;
                        }
                        if (UDados.Units.UDados.mParametros.Contagem != "4")
                        {
                            // The user is asked only when the code is in neither table, with No as
                            // the default button. Every other case counts as Yes.
                            if (!UContagem.Units.UContagem.OkContagem && !UContagem.Units.UContagem.OkProduto)
                            {
                                UDados.Units.UDados.Resposta = MessageBox.Show("Produto não encontrado!\r\nRegistrar inventário?", "Confirmação", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                            }
                            else
                            {
                                UDados.Units.UDados.Resposta = System.Windows.Forms.DialogResult.Yes;
                            }
                            if (UDados.Units.UDados.Resposta == System.Windows.Forms.DialogResult.Yes)
                            {
                                // Entering a code clears the quantity box for typing, while a call
                                // from btOK keeps what was typed. In mode '2' the quantity becomes
                                // stored + 1, so 4 gives 5; it is written to the box so the parse
                                // below reads it back. A disabled box outside mode '2' rejects the
                                // entry.
                                if (this.edQuantidade.Enabled)
                                {
                                    if (sender == this.edCodigo)
                                        this.edQuantidade.Text = "";
                                }
                                else if (UDados.Units.UDados.mParametros.Contagem == "2")
                                {
                                    UContagem.Units.UContagem.Quantidade = UContagem.Units.UContagem.Estoque + 1;
                                    this.edQuantidade.Text = System.Convert.ToString(UContagem.Units.UContagem.Quantidade);
                                }
                                else
                                {
                                    result = true;
                                }
                            }
                            else
                            {
                                result = true;
                            }
                        }
                        else
                        {
                            // In lookup-only mode the stored quantity is shown, or a warning if
                            // there is none. The entry is always rejected, so nothing is saved.
                            if (UContagem.Units.UContagem.OkContagem)
                            {
                                this.edQuantidade.Text = System.Convert.ToString(UContagem.Units.UContagem.Estoque);
                            }
                            else
                            {
                                MessageBox.Show("Produto sem registro de contagem!", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            }
                            result = true;
                        }
                    }
                }   // if
                // Empty or non-numeric text parses as 0. A zero or negative quantity rejects the
                // entry in every mode except '4'. The result can only become true here, so a
                // rejection from the code check stands.
                if (sender == this.edQuantidade || sender == this.btOK)
                {
                    UContagem.Units.UContagem.Quantidade = SysUtils.StrToIntDef(this.edQuantidade.Text, 0);
                    result = result || UContagem.Units.UContagem.Quantidade <= 0 && UDados.Units.UDados.mParametros.Contagem != "4";
                }
                // Only the outer call clears the guard; a nested call never touched it.
                UContagem.Units.UContagem.isValidating = false;
            }
            return result;
        }
        /// <summary>
        /// Brings the network connection in line with the current parameters. A connection with the
        /// same address, port, buffer and timeout is kept. Otherwise it is closed, and the method
        /// polls every 500 ms until it reports disconnected. The new settings are then stored in
        /// UNet.Units.UNet and the user is asked whether to connect.
        /// </summary>
        internal void TryConnect(object sender)
        {
            if (UNet.Units.UNet.IsServerConnected())
            {
                if (UNet.Units.UNet.remoteIPAddress.Equals(System.Net.IPAddress.Parse(UDados.Units.UDados.mParametros.Servidor)) && UNet.Units.UNet.iPorta == UDados.Units.UDados.mParametros.Porta && UNet.Units.UNet.iBuffer == UDados.Units.UDados.mParametros.Buffer && UNet.Units.UNet.iTimeout == UDados.Units.UDados.mParametros.Timeout)
                {
                    this.ShowMessage("InvPPC online!", System.Drawing.Color.Green);
                    return;
                }
                else
                {
                    UNet.Units.UNet.DisconnectServer();
                    while (UNet.Units.UNet.IsServerConnected())
                    {
                        SysUtils.Sleep(500);
                    }
                    if (!UNet.Units.UNet.hasError)
                    {
                        this.ShowMessage("Servidor desconectado!", System.Drawing.Color.SteelBlue);
                    }
                }                
            }
            // The error state is cleared before parsing so only this attempt's failures are
            // reported. An unparsable address, or a port that ToUInt16 cannot hold, throws and
            // ends in the catch.
            UNet.Units.UNet.hasError = false;
            UNet.Units.UNet.ErrorMessage = "";
            try
            {
                // With no server configured, the previous remote address stays unchanged.
                if (!string.IsNullOrEmpty(UDados.Units.UDados.mParametros.Servidor))
                {
                    UNet.Units.UNet.remoteIPAddress = System.Net.IPAddress.Parse(UDados.Units.UDados.mParametros.Servidor);
                }
                UNet.Units.UNet.iPorta = System.Convert.ToUInt16(UDados.Units.UDados.mParametros.Porta);
                UNet.Units.UNet.iBuffer = (ushort)UDados.Units.UDados.mParametros.Buffer;
                UNet.Units.UNet.iTimeout = (uint)UDados.Units.UDados.mParametros.Timeout;
            }
            catch (System.Exception)
            {
                UNet.Units.UNet.hasError = true;
                UNet.Units.UNet.ErrorMessage = "Endereço inválido!";
            }
            if (UNet.Units.UNet.hasError)
            {
                this.ShowMessage(UNet.Units.UNet.ErrorMessage, System.Drawing.Color.Firebrick);
            }
            else
            {
                // Connecting is offered only when a server is set and the port is positive; the
                // default answer is No.
                if (!string.IsNullOrEmpty(UDados.Units.UDados.mParametros.Servidor) && UDados.Units.UDados.mParametros.Porta > 0)
                {
                    // conectar IPs válidas
                    UDados.Units.UDados.Resposta = MessageBox.Show("Conectar com o Servidor?", "InvPPC não conectado!", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (UDados.Units.UDados.Resposta == System.Windows.Forms.DialogResult.Yes)
                    {
                        // The buttons are disabled and pending messages are processed so the
                        // status text is painted before the blocking connect.
                        this.ShowMessage("Conectando...", System.Drawing.Color.SteelBlue);
                        this.btCancelar.Enabled = false;
                        this.btOK.Enabled = false;
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        if (UNet.Units.UNet.ConnectServer())
                        {
                            this.ShowMessage("InvPPC online!", System.Drawing.Color.Green);
                        }
                        if (UNet.Units.UNet.hasError)
                        {
                            this.ShowMessage(UNet.Units.UNet.ErrorMessage, System.Drawing.Color.Firebrick);
                        }
                        else
                        {
                            // Handshake: the terminal identity, the license authorization, the
                            // registration and the version are each tagged and concatenated. The
                            // result is wrapped in a Conectar tag, framed by Wrapping and sent
                            // with the configured buffer size.
                            UNet.Units.UNet.OutBuffer = "";
                            UNet.Units.UNet.OutBuffer = UNet.Units.UNet.OutBuffer + UNet.Units.UNet.WrapTag("TermIdent", UDados.Units.UDados.mParametros.TermIdent);
                            UNet.Units.UNet.OutBuffer = UNet.Units.UNet.OutBuffer + UNet.Units.UNet.WrapTag("Autorizacao", UDados.Units.UDados.mLicenca.Autorizacao);
                            UNet.Units.UNet.OutBuffer = UNet.Units.UNet.OutBuffer + UNet.Units.UNet.WrapTag("Registro", UDados.Units.UDados.mLicenca.Registro);
                            UNet.Units.UNet.OutBuffer = UNet.Units.UNet.OutBuffer + UNet.Units.UNet.WrapTag("Versao", UDados.Units.UDados.CurrVersion);
                            if (!string.IsNullOrEmpty(UNet.Units.UNet.OutBuffer))
                            {
                                UNet.Units.UNet.OutBuffer = UNet.Units.UNet.Wrapping(UNet.Units.UNet.WrapTag("Conectar", UNet.Units.UNet.OutBuffer));
                                UNet.Units.UNet.SendPackage(UNet.Units.UNet.OutBuffer, UNet.Units.UNet.iBuffer);
                                if (UNet.Units.UNet.hasError)
                                {
                                    this.ShowMessage(UNet.Units.UNet.ErrorMessage, System.Drawing.Color.Firebrick);
                                }
                                else
                                {
                                    // Reply chunks are appended until EndOfPackage sees a complete
                                    // package or the link drops; a drop sets the error and ends
                                    // the loop.
                                    UNet.Units.UNet.InBuffer = "";
                                    bool IsDone;
                                    do
                                    {
                                        UNet.Units.UNet.InBuffer = UNet.Units.UNet.InBuffer + UNet.Units.UNet.ReceivePackage(UNet.Units.UNet.iBuffer);
                                        if (!UNet.Units.UNet.IsServerConnected())
                                        {
                                            UNet.Units.UNet.ErrorMessage = "InvPPC não conectado!";
                                            UNet.Units.UNet.hasError = true;
                                        }
                                        IsDone = UNet.Units.UNet.EndOfPackage(UNet.Units.UNet.InBuffer);
                                    } while (!(IsDone || UNet.Units.UNet.hasError));

                                    // A reply whose process is 'Erro' shows its Mensagem tag and
                                    // counts as a failure.
                                    if (UNet.Units.UNet.hasError)
                                    {
                                        this.ShowMessage(UNet.Units.UNet.ErrorMessage, System.Drawing.Color.Firebrick);
                                    }
                                    else if (UNet.Units.UNet.GetProcess(UNet.Units.UNet.InBuffer) == "Erro")
                                    {
                                        this.ShowMessage(UNet.Units.UNet.GetTagData("Mensagem", UNet.Units.UNet.InBuffer), System.Drawing.Color.Firebrick);
                                        UNet.Units.UNet.hasError = true;
                                    }
                                }
                            }
                        }
                        // The cursor and buttons are restored after the attempt. On any failure a
                        // message box reports it and a connection that is still open is closed.
                        Cursor.Current = Cursors.Default;
                        this.btCancelar.Enabled = true;
                        this.btOK.Enabled = true;
                        Application.DoEvents();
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
                    this.ShowMessage("Servidor não parametrizado.", System.Drawing.Color.Firebrick);
                }
            }
        }
        /// <summary>
        /// The single place where the status line's text and color are set.
        /// </summary>
        internal void ShowMessage(string Text, System.Drawing.Color ForeColor)
        {
            this.txMensagem.ForeColor = ForeColor;
            this.txMensagem.Text = Text;
        }

        public Contagem()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs once before Contagem is first used. It asks RunClassConstructor to run the static
        /// initializer of UContagem.Units.UContagem, so those shared fields are initialized before
        /// any handler reads them.
        /// </summary>
        static Contagem()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof(UContagem.Units.UContagem).TypeHandle);
        }
        /// <summary>
        /// Hides the Form property so the assignment in InitializeComponent goes through FormHelper
        /// instead of the base setter.
        /// </summary>
        public new System.Drawing.Size AutoScaleBaseSize
        {
            get { return Garvezo.WindowsCE.FormHelper.get_AutoScaleBaseSize(this); }
            set { Garvezo.WindowsCE.FormHelper.set_AutoScaleBaseSize(this, value); }
        }
    } // Contagem
}

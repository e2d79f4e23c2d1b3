using System;
using System.Data;
using System.Windows.Forms;
using Elrevia.Delphi;
using Elrevia.Vcl.Units;

namespace UDados.Units
{
	using UFerramentas.Units;
	using UNet.Units;
	
	/// <summary>
	/// Static home of the local XML tables. Each table has a DataSet (D), its one DataTable (T), a
	/// current row (R), a file path (F), an open flag (A) and a forced-write flag (G).
	/// </summary>
	public sealed class UDados
	{
		/// <summary>
		/// Passed to both BaseToDecimal and DecimalToBase in VerRegistro, so every registration and
		/// authorization checked there depends on this value.
		/// </summary>
		public static readonly string SEED = "UC2N4HBX6YAMVD9E3RGZP8J7KQTWF";
		/// <summary>
		/// Checked against the sSWID group of the decoded serial in VerRegistro; no mRegistration
		/// is built unless that check passes.
		/// </summary>
		public static readonly string SWID = "0161";
		public static readonly int MaxDemoRecs = 5;
		/// <summary>
		/// Produtos and Contagem reserve this many rows. Locais reserves a fifth, which is 5000 / 5
		/// = 1000.
		/// </summary>
		public static readonly int MinimumCapacity = 5000;
		/// <summary>
		/// When true, a product fetched from the server in ProcuraProduto is added to TProdutos, so
		/// the next GravaProdutos writes it to Produtos.xml.
		/// </summary>
		public static readonly bool SaveLocal = true;
		
		// Banco de dados local / Local data base
		public static DataSet DLicenca;
		public static DataSet DParametros;
		public static DataSet DProdutos;
		public static DataSet DLocais;
		public static DataSet DContagem;
		
		public static DataTable TLicenca;
		public static DataTable TParametros;
		public static DataTable TProdutos;
		public static DataTable TLocais;
		public static DataTable TContagem;
		
		public static DataRow RLicenca;
		public static DataRow RParametros;
		public static DataRow RProdutos;
		public static DataRow RLocais;
		public static DataRow RContagem;
		
		public static string FLicenca;
		public static string FParametros;
		public static string FProdutos;
		public static string FLocais;
		public static string FContagem;
		
		/// <summary>
		/// Set by Abre* and cleared by Fecha*. Abre* builds its DataSet only while the flag is
		/// false, so a second Abre* keeps the loaded data.
		/// </summary>
		public static bool ALicenca;
		public static bool AParametros;
		public static bool AProdutos;
		public static bool ALocais;
		public static bool AContagem;
		
		/// <summary>
		/// Makes Grava* write even when HasChanges reports nothing. Every Grava* clears it
		/// afterwards.
		/// </summary>
		public static bool GLicenca;
		public static bool GParametros;
		public static bool GProdutos;
		public static bool GLocais;
		public static bool GContagem;
		
		/// <summary>
		/// Working copies of the current row's fields, filled by Pega* and Procura*.
		/// </summary>
		public static TRegLicenca mLicenca = default(TRegLicenca);
		public static TRegParametros mParametros = default(TRegParametros);
		public static TRegProdutos mProdutos = default(TRegProdutos);
		public static TRegContagem mContagem = default(TRegContagem);
		
		
		// Outros / Others
		public static DialogResult Resposta;
		public static bool RegistroOk;
		/// <summary>
		/// Shared by every Pega* and Procura*, so each call overwrites the previous result.
		/// </summary>
		public static bool fFound;
		public static string strProductName;
		public static string CurrVersion;
		public static string mSerialNumber;
		public static string mAuthorization;
		public static string mRegistration;
		public static string strExecutableFullName;
		public static string strExecutableName;
		public static string strExecutablePath;
		/// <summary>
		/// Picks the Contagem file; AbreContagem leaves the table closed while this is empty.
		/// </summary>
		public static string LocalEU;
		
		/// <summary>
		/// Data base initialization / Inicializacao de banco de dados
		/// </summary>
		public static void InicializaBaseDados()
		{
			ALicenca = false;
			AParametros = false;
			AProdutos = false;
			ALocais = false;
			AContagem = false;
			
			GLicenca = false;
			GParametros = false;
			GProdutos = false;
			GLocais = false;
			GContagem = false;
			
			mLicenca.Autorizacao = "";
			mLicenca.Registro = "";
			
			mParametros.Servidor = "";
			// Keep these three equal to the StrToIntDef fallbacks in PegaParametros.
			mParametros.Porta = 2500;
			mParametros.Buffer = 512;
			mParametros.Timeout = 10000;
			mParametros.TermIdent = "WinMobile";
			mParametros.Legenda = "Nº Local";
			mParametros.Numero = "S";
			mParametros.Contagem = "2";
			mParametros.Produto = "S";
			mParametros.Sumario = "N";
			mParametros.AutoEnter = "S";
			
			mProdutos.Codigo = "";
			mProdutos.Nome = "";
			
			mContagem.Codigo = "";
			mContagem.Quantidade = 0;
			mContagem.Data = "";
			mContagem.Hora = "";
			
			fFound = false;
		}
		
		/// <summary>
		/// Register key
		/// 
		/// Layout from registration number
		/// </summary>
		public static bool VerRegistro(string Registro)
		{
			bool result = false;
			
			if (Elrevia.Delphi.Units.System.fu(SysUtils.Trim(Registro), "") == 0) {
				// This early exit leaves mSerialNumber, mAuthorization and mRegistration as the
				// previous call left them.
				return result;
			}
			
			// Any exception in the decode or conversions makes the result false. mSerialNumber
			// then keeps whatever intermediate text it had reached.
			try {
				mSerialNumber = SysUtils.Format("%g", new object[]{UFerramentas.BaseToDecimal(Registro, SEED)});
				mSerialNumber = Elrevia.Delphi.Units.System.fz(mSerialNumber, 1, (mSerialNumber != null ? mSerialNumber.Length : 0) - 1);
				// Padding to 12 lets the fixed 5 + 4 + 3 = 12 character groups below cover the
				// whole serial.
				mSerialNumber = UFerramentas.PadLeft(mSerialNumber, 12, '0');
				
				string sSerial = Elrevia.Delphi.Units.System.fz(mSerialNumber, 1, 5);
				string sSWID = Elrevia.Delphi.Units.System.fz(mSerialNumber, 6, 4);
				string sSWSN = Elrevia.Delphi.Units.System.fz(mSerialNumber, 10, 3);
				
				// An mRegistration is rebuilt only when sSWID checks against SWID and sSWSN
				// against the bounds "001" and "999".
				if ((Elrevia.Delphi.Units.System.fu(sSWID, SWID) == 0) && (Elrevia.Delphi.Units.System.fu(sSWSN, "001") >= 0) && (Elrevia.Delphi.Units.System.fu(sSWSN, "999") <= 0)) {
					// The authorization is built from the serial alone, without the check digit.
					mAuthorization = UFerramentas.DecimalToBase(SysUtils.StrToFloat(mSerialNumber), SEED);
					
					mRegistration = mSerialNumber + UFerramentas.CalculaDAC11(mSerialNumber);
					mRegistration = UFerramentas.DecimalToBase(SysUtils.StrToFloat(mRegistration), SEED);
					
					result = Elrevia.Delphi.Units.System.fu(Registro, mRegistration) == 0;
				} else {
					result = false;
				}
				
				// The dashed form is stored even when the registration is rejected.
				mSerialNumber = sSerial + "-" + sSWID + "-" + sSWSN;
			} catch {
				result = false;
			}
			
			
			return result;
		}
		
		/// <summary>
		/// Data base libraries (table libraries) / Bibliotecas de banco de dados (bibliotecas de tabelas)
		/// --------------------------------------------------------------------------
		/// 
		/// Open table Licenca
		/// Open file "Licenca.xml" os AppFolder into RAM memory DLicenca (TDataSet)
		/// Abrir / criar a tabela Licenca
		/// Abrir o arquivo "Licenca.xml" localizado na pasta do aplicativo para a memoria RAM em DLicenca (TDataSet)
		/// </summary>
		public static void AbreLicenca()
		{
			if (!ALicenca) {
				DLicenca = new DataSet();
				
				DLicenca.DataSetName = strProductName;
				DLicenca.Locale = new System.Globalization.CultureInfo("pt-BR");
				
				
				TLicenca = DLicenca.Tables.Add("Licenca");
				
				TLicenca.Columns.Add("Autorizacao", typeof(string));
				TLicenca.Columns.Add("Registro", typeof(string));
				
				TLicenca.Columns["Autorizacao"].DefaultValue = "";
				TLicenca.Columns["Registro"].DefaultValue = "";
				
				FLicenca = strExecutablePath + "Licenca.xml";
				
				if (System.IO.File.Exists(FLicenca)) {
					DLicenca.ReadXml(FLicenca);
				}
			}
			ALicenca = true;
			
			
			// This runs even when the table was already open, so a reopen re-points RLicenca to
			// row 0.
			if (TLicenca.Rows.Count == 0) {
				RLicenca = TLicenca.NewRow();
				TLicenca.Rows.Add(RLicenca);
				// Writing immediately means the file exists from the first run on.
				DLicenca.WriteXml(FLicenca);
			}
			
			RLicenca = TLicenca.Rows[0];
			
			PegaLicenca();
		}
		
		/// <summary>
		/// Write in disk all changes in DLicenca
		/// Gravar em disco as alteracoes no DLicenca
		/// </summary>
		public static void GravaLicenca()
		{
			if (GLicenca || DLicenca.HasChanges()) {
				DLicenca.WriteXml(FLicenca);
			}
			GLicenca = false;
			
			
			PegaLicenca();
		}
		
		/// <summary>
		/// Close Licenca table
		/// Fechar a tabela Licenca
		/// </summary>
		public static void FechaLicenca()
		{
			if (ALicenca) {
				GravaLicenca();
				TObjectHelper.Free(DLicenca);
			}
			ALicenca = false;
		}
		
		/// <summary>
		/// Catch in actual row register fields
		/// Ler na linha atual os campos de registro
		/// </summary>
		public static void PegaLicenca()
		{
			if (RLicenca != null) {
				try {
					mLicenca.Autorizacao = RLicenca["Autorizacao"].ToString();
					mLicenca.Registro = RLicenca["Registro"].ToString();
					fFound = true;
				} catch {
					fFound = false;
				}
			} else {
				fFound = false;
			}
		}
		
		/// <summary>
		/// Open table Parametros
		/// Open file "Parametros.xml" os AppFolder into RAM memory DParametros (TDataSet)
		/// Abrir / criar a tabela Parametros
		/// Abrir o arquivo "Parametros.xml" localizado na pasta do aplicativo para a memoria RAM em DParametros (TDataSet)
		/// </summary>
		public static void AbreParametros()
		{
			if (!AParametros) {
				DParametros = new DataSet();
				
				DParametros.DataSetName = strProductName;
				DParametros.Locale =  new System.Globalization.CultureInfo("pt-BR");
				
				
				TParametros = DParametros.Tables.Add("Parametros");
				
				TParametros.Columns.Add("Servidor", typeof(string));
				TParametros.Columns.Add("Porta", typeof(int));
				TParametros.Columns.Add("Buffer", typeof(int));
				TParametros.Columns.Add("Timeout", typeof(int));
				TParametros.Columns.Add("TermIdent", typeof(string));
				TParametros.Columns.Add("Legenda", typeof(string));
				TParametros.Columns.Add("Numero", typeof(string));
				TParametros.Columns.Add("Contagem", typeof(string));
				TParametros.Columns.Add("Produto", typeof(string));
				TParametros.Columns.Add("Sumario", typeof(string));
				TParametros.Columns.Add("AutoEnter", typeof(string));
				
				// Defaults come from mParametros, so its values must already be set when this
				// runs.
				TParametros.Columns["Servidor"].DefaultValue = mParametros.Servidor;
				TParametros.Columns["Porta"].DefaultValue = mParametros.Porta;
				TParametros.Columns["Buffer"].DefaultValue = mParametros.Buffer;
				TParametros.Columns["Timeout"].DefaultValue = mParametros.Timeout;
				TParametros.Columns["TermIdent"].DefaultValue = mParametros.TermIdent;
				TParametros.Columns["Legenda"].DefaultValue = mParametros.Legenda;
				TParametros.Columns["Numero"].DefaultValue = mParametros.Numero;
				TParametros.Columns["Contagem"].DefaultValue = mParametros.Contagem;
				TParametros.Columns["Produto"].DefaultValue = mParametros.Produto;
				TParametros.Columns["Sumario"].DefaultValue = mParametros.Sumario;
				TParametros.Columns["AutoEnter"].DefaultValue = mParametros.AutoEnter;
				
				FParametros = strExecutablePath + "Parametros.xml";
				
				if (System.IO.File.Exists(FParametros)) {
					DParametros.ReadXml(FParametros);
				}
			}
			AParametros = true;
			
			
			if (TParametros.Rows.Count == 0) {
				RParametros = TParametros.NewRow();
				TParametros.Rows.Add(RParametros);
				DParametros.WriteXml(FParametros);
			}
			
			RParametros = TParametros.Rows[0];
			
			PegaParametros();
		}
		
		/// <summary>
		/// Write in disk all changes in DParametros
		/// Gravar em disco as alteracoes no DParametros
		/// </summary>
		public static void GravaParametros()
		{
			if (GParametros || DParametros.HasChanges()) {
				DParametros.WriteXml(FParametros);
			}
			GParametros = false;
			
			
			PegaParametros();
		}
		
		/// <summary>
		/// Close Parametros table
		/// Fechar a tabela Parametros
		/// </summary>
		public static void FechaParametros()
		{
			if (AParametros) {
				GravaParametros();
				TObjectHelper.Free(DParametros);
			}
			AParametros = false;
		}
		
		/// <summary>
		/// Catch in actual row the fields
		/// Ler na linha atual os campos de registro
		/// </summary>
		public static void PegaParametros()
		{
			if (RParametros != null) {
				try {
					mParametros.Servidor = RParametros["Servidor"].ToString();
					// Empty or non-numeric stored values fall back to these numbers; for example,
					// an empty Porta gives 2500.
					mParametros.Porta = SysUtils.StrToIntDef(RParametros["Porta"].ToString(), 2500);
					mParametros.Buffer = SysUtils.StrToIntDef(RParametros["Buffer"].ToString(), 512);
					mParametros.Timeout = SysUtils.StrToIntDef(RParametros["Timeout"].ToString(), 10000);
					mParametros.TermIdent = RParametros["TermIdent"].ToString();
					mParametros.Legenda = RParametros["Legenda"].ToString();
					mParametros.Numero = RParametros["Numero"].ToString();
					mParametros.Contagem = RParametros["Contagem"].ToString();
					mParametros.Produto = RParametros["Produto"].ToString();
					mParametros.Sumario = RParametros["Sumario"].ToString();
					mParametros.AutoEnter = RParametros["AutoEnter"].ToString();
					fFound = true;
				} catch {
					fFound = false;
				}
			} else {
				fFound = false;
			}
		}
		
		/// <summary>
		/// Open table Produtos
		/// Open file "Produtos.xml" os AppFolder into RAM memory DProdutos (TDataSet)
		/// Abrir / criar a tabela Produtos
		/// Abrir o arquivo "Produtos.xml" localizado na pasta do aplicativo para a memoria RAM em DProdutos (TDataSet)
		/// </summary>
		public static void AbreProdutos()
		{
			DataColumn[] Keys = new DataColumn[1];
			
			if (!AProdutos) {
				DProdutos = new DataSet();
				
				DProdutos.DataSetName = strProductName;
				DProdutos.Locale = new System.Globalization.CultureInfo("pt-BR");
				
				
				TProdutos = DProdutos.Tables.Add("Produtos");
				TProdutos.MinimumCapacity = MinimumCapacity;
				
				TProdutos.Columns.Add("Codigo", typeof(string));
				TProdutos.Columns.Add("Nome", typeof(string));
				
				TProdutos.Columns["Codigo"].DefaultValue = "";
				TProdutos.Columns["Nome"].DefaultValue = "";
				
				// The key on Codigo is what makes Rows.Find work in ProcuraProduto.
				Keys[0] = TProdutos.Columns["Codigo"];
				TProdutos.PrimaryKey = Keys;
				
				FProdutos = strExecutablePath + "Produtos.xml";
				
				if (System.IO.File.Exists(FProdutos)) {
					DProdutos.ReadXml(FProdutos);
				}
			}
			AProdutos = true;
		}
		
		/// <summary>
		/// Write in disk all changes in DProdutos
		/// Gravar em disco as alteracoes no DProdutos
		/// </summary>
		public static void GravaProdutos()
		{
			if (GProdutos || DProdutos.HasChanges()) {
				DProdutos.WriteXml(FProdutos);
			}
			GProdutos = false;
		}
		
		/// <summary>
		/// Close Produtos table
		/// Fechar a tabela Produtos
		/// </summary>
		public static void FechaProdutos()
		{
			if (AProdutos) {
				GravaProdutos();
				TObjectHelper.Free(DProdutos);
			}
			AProdutos = false;
			RProdutos = null;
		}
		
		/// <summary>
		/// Find register by key (go from remote if not found) / Procurar o registro pelo campo chave (buscar no banco remoto se nao encontrou local)
		/// </summary>
		public static bool ProcuraProduto(string Chave)
		{
			fFound = false;
			
			if (!AProdutos) {
				AbreProdutos();
			}
			
			if (AProdutos && Elrevia.Delphi.Units.System.fu(Chave, "") != 0 && TProdutos.Rows.Count > 0) {
				// Retrying the last row avoids a Find when the same code is looked up twice in a
				// row.
				if (RProdutos != null) {
					fFound = Elrevia.Delphi.Units.System.fu(RProdutos["Codigo"].ToString(), Chave) == 0;
				}
				
				if (!fFound) {
					RProdutos = TProdutos.Rows.Find(Chave);
					fFound = RProdutos != null;
				}
			}
			
			if (fFound) {
				mProdutos.Codigo = RProdutos["Codigo"].ToString();
				mProdutos.Nome = RProdutos["Nome"].ToString();
			}
			
			if ((Elrevia.Delphi.Units.System.fu(Chave, "") != 0) && !fFound) {
				if (UNet.IsServerConnected()) {
					UNet.OutBuffer = "";
					UNet.OutBuffer = UNet.OutBuffer + UNet.WrapTag("Tabela", "Produtos");
					
					UNet.OutBuffer = UNet.OutBuffer + UNet.WrapTag("Codigo", Chave);
					
					UNet.OutBuffer = UNet.Wrapping(UNet.WrapTag("Consulta", UNet.OutBuffer));
					UNet.SendPackage(UNet.OutBuffer, UNet.iBuffer);
					
					if (!UNet.hasError) {
						UNet.InBuffer = "";
						// Reads chunks until EndOfPackage or hasError; setting hasError on a lost
						// connection is what ends the loop then.
						do {
							UNet.InBuffer = UNet.InBuffer + UNet.ReceivePackage(UNet.iBuffer);
							
							if (!UNet.IsServerConnected()) {
								UNet.ErrorMessage = "InvPPC não conectado!";
								UNet.hasError = true;
							}
							
						} while (!(UNet.EndOfPackage(UNet.InBuffer) || UNet.hasError));
						
						// The reply's process is checked against Produtos before any field is
						// taken from it.
						if (!UNet.hasError && Elrevia.Delphi.Units.System.fu(UNet.GetProcess(UNet.InBuffer), "Produtos") == 0) {
							mProdutos.Codigo = UNet.GetTagData("Codigo", UNet.InBuffer);
							mProdutos.Nome = UNet.GetTagData("Nome", UNet.InBuffer);
							
							if (SaveLocal) {
								RProdutos = TProdutos.NewRow();
								
								if (RProdutos != null) {
									RProdutos["Codigo"] = mProdutos.Codigo;
									RProdutos["Nome"] = mProdutos.Nome;
									
									TProdutos.Rows.Add(RProdutos);
									
									GProdutos = true;
								}
							}
							
							fFound = true;
						}
					}
				}
			}
			
			// Callers never see a previous product's fields after a miss.
			if (!fFound) {
				mProdutos.Codigo = "";
				mProdutos.Nome = "";
			}
			
			return fFound;
		}
		
		/// <summary>
		/// Open table Locais
		/// Open file "Locais.xml" os AppFolder into RAM memory DLocais (TDataSet)
		/// Abrir / criar a tabela Locais
		/// Abrir o arquivo "Locais.xml" localizado na pasta do aplicativo para a memoria RAM em DLocais (TDataSet)
		/// </summary>
		public static void AbreLocais()
		{
			DataColumn[] Keys = new DataColumn[1];
			
			if (!ALocais) {
				DLocais = new DataSet();
				
				DLocais.DataSetName = strProductName;
				DLocais.Locale = new System.Globalization.CultureInfo("pt-BR");
				
				
				TLocais = DLocais.Tables.Add("Locais");
				TLocais.MinimumCapacity = MinimumCapacity / 5;
				
				TLocais.Columns.Add("Id", typeof(string));
				
				TLocais.Columns["Id"].DefaultValue = "";
				
				Keys[0] = TLocais.Columns["Id"];
				TLocais.PrimaryKey = Keys;
				
				FLocais = strExecutablePath + "Locais.xml";
				
				if (System.IO.File.Exists(FLocais)) {
					DLocais.ReadXml(FLocais);
				}
			}
			ALocais = true;
		}
		
		/// <summary>
		/// Write in disk all changes in DLocais
		/// Gravar em disco as alteracoes no DLocais
		/// </summary>
		public static void GravaLocais()
		{
			if (GLocais || DLocais.HasChanges()) {
				DLocais.WriteXml(FLocais);
			}
			GLocais = false;
		}
		
		/// <summary>
		/// Close Locais table
		/// Fechar a tabela Locais
		/// </summary>
		public static void FechaLocais()
		{
			if (ALocais) {
				GravaLocais();
				TObjectHelper.Free(DLocais);
			}
			ALocais = false;
		}
		
		/// <summary>
		/// Open table Contagem
		/// Open file "Contagem.xml" os AppFolder into RAM memory DContagem (TDataSet)
		/// Abrir / criar a tabela Contagem
		/// Abrir o arquivo "Contagem.xml" localizado na pasta do aplicativo para a memoria RAM em DContagem (TDataSet)
		/// </summary>
		public static void AbreContagem()
		{
			DataColumn[] Keys = new DataColumn[1];
			
			if (AContagem) {
				FechaContagem();
			}
			
			if (Elrevia.Delphi.Units.System.fu(LocalEU, "") == 0) {
				AContagem = false;
				return;
			}
			
			if (!AContagem) {
				DContagem = new DataSet();
				
				DContagem.DataSetName = strProductName;
				DContagem.Locale = new System.Globalization.CultureInfo("pt-BR");
				
				
				TContagem = DContagem.Tables.Add("Contagem");
				TContagem.MinimumCapacity = MinimumCapacity;
				
				TContagem.Columns.Add("Codigo", typeof(string));
				TContagem.Columns.Add("Quantidade", typeof(int));
				TContagem.Columns.Add("Data", typeof(string));
				TContagem.Columns.Add("Hora", typeof(string));
				
				TContagem.Columns["Codigo"].DefaultValue = "";
				TContagem.Columns["Quantidade"].DefaultValue = 0;
				TContagem.Columns["Data"].DefaultValue = "";
				TContagem.Columns["Hora"].DefaultValue = "";
				
				// The key allows one row per product code for each local.
				Keys[0] = TContagem.Columns["Codigo"];
				TContagem.PrimaryKey = Keys;
				
				FContagem = strExecutablePath + "Contagem.xml";
				// Pos takes the first ".xml" in the full path, so strExecutablePath must not
				// contain that text.
				Elrevia.Delphi.Units.System.Insert(" " + LocalEU, ref FContagem, Elrevia.Delphi.Units.System.Pos(".xml", FContagem));
				
				if (System.IO.File.Exists(FContagem)) {
					DContagem.ReadXml(FContagem);
				}
			}
			
			AContagem = true;
		}
		
		/// <summary>
		/// Write in disk all changes in DContagem
		/// Gravar em disco as alteracoes no DContagem
		/// </summary>
		public static void GravaContagem()
		{
			if (GContagem || DContagem.HasChanges()) {
				DContagem.WriteXml(FContagem);
			}
			GContagem = false;
		}
		
		/// <summary>
		/// Close Contagem table
		/// Fechar a tabela Contagem
		/// </summary>
		public static void FechaContagem()
		{
			if (AContagem) {
				GravaContagem();
				TObjectHelper.Free(DContagem);
			}
			AContagem = false;
			RContagem = null;
		}
		
		/// <summary>
		/// Find register by key / Procurar o registro pelo campo chave
		/// </summary>
		public static bool ProcuraContagem(string Chave)
		{
			fFound = false;
			
			if (Elrevia.Delphi.Units.System.fu(LocalEU, "") != 0) {
				if (!AContagem) {
					AbreContagem();
				}
				
				if (AContagem && Elrevia.Delphi.Units.System.fu(Chave, "") != 0 && TContagem.Rows.Count > 0) {
					if (RContagem != null) {
						fFound = Elrevia.Delphi.Units.System.fu(RContagem["Codigo"].ToString(), Chave) == 0;
					}
					
					if (!fFound) {
						RContagem = TContagem.Rows.Find(Chave);
						fFound = RContagem != null;
					}
				}
				
				if (fFound) {
					mContagem.Codigo = RContagem["Codigo"].ToString();
					mContagem.Quantidade = SysUtils.StrToIntDef(RContagem["Quantidade"].ToString(), 0);
					mContagem.Data = RContagem["Data"].ToString();
					mContagem.Hora = RContagem["Hora"].ToString();
				}
			}
			
			
			if (!fFound) {
				mContagem.Codigo = "";
				mContagem.Quantidade = 0;
				mContagem.Data = "";
				mContagem.Hora = "";
			}
			
			return fFound;
		}
		
		/// <summary>
		/// Close all tables / Fechar todas as tabelas
		/// </summary>
		public static void FechaBaseDados()
		{
			if (ALicenca) {
				FechaLicenca();
			}
			if (AParametros) {
				FechaParametros();
			}
			if (AProdutos) {
				FechaProdutos();
			}
			if (ALocais) {
				FechaLocais();
			}
			if (AContagem) {
				FechaContagem();
			}
		}
		
		public static void InitializeUnit()
		{
		}
	}
}

/*
 * Checks the data lookups and the helper and runtime functions the program relies on. Data tests
 * write XML into the program folder through Programa, then call UDados searches, which fill
 * current-record fields that the asserts read back. The other tests call pure functions with
 * inputs traced by hand, so a changed helper shows up as a mismatch.
 */
using System;
using System.IO;
using Elrevia.Delphi;
using Elrevia.Vcl;
using Elrevia.Vcl.Units;
using UFerramentas.Units;
using Xunit;
using Dados = UDados.Units.UDados;
using Delphi = Elrevia.Delphi.Units.System;

public class RegrasTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from a cleared folder, with
	/// the path, product name and data base set up again.
	/// </summary>
	public RegrasTests()
	{
		Programa.LimpaDados();
		Dados.strExecutablePath = UFerramentas.Units.UFerramentas.IncludeBackslash(Programa.Pasta);
		Dados.strProductName = "InvPocket";
		Dados.InicializaBaseDados();
	}

	[Fact]
	public void ProcuraProdutoAchaPeloCodigoOuLimpa()
	{
		File.WriteAllText(Programa.Arquivo("Produtos.xml"), "<?xml version=\"1.0\" standalone=\"yes\"?><InvPocket><Produtos><Codigo>789</Codigo><Nome>Caneta azul</Nome></Produtos></InvPocket>");

		Assert.True(Dados.ProcuraProduto("789"));
		Assert.Equal("Caneta azul", Dados.mProdutos.Nome);
		// Matching is by whole code: the prefix 78 fails, and a miss clears Codigo and Nome
		// instead of leaving the last product in place.
		Assert.False(Dados.ProcuraProduto("78"));
		Assert.Equal("", Dados.mProdutos.Codigo);
		Assert.Equal("", Dados.mProdutos.Nome);
		// An empty code also fails, and the next search shows that a miss leaves later searches
		// working.
		Assert.False(Dados.ProcuraProduto(""));
		Assert.True(Dados.ProcuraProduto("789"));
		// Closing before the file is rewritten makes the next search return the new name.
		Dados.FechaProdutos();
		File.WriteAllText(Programa.Arquivo("Produtos.xml"), "<?xml version=\"1.0\" standalone=\"yes\"?><InvPocket><Produtos><Codigo>789</Codigo><Nome>Caneta preta</Nome></Produtos></InvPocket>");
		Assert.True(Dados.ProcuraProduto("789"));
		Assert.Equal("Caneta preta", Dados.mProdutos.Nome);
		Dados.FechaProdutos();
	}

	[Fact]
	public void ProcuraContagemNoArquivoDoLocal()
	{
		// Each argument is local:code=quantity, so A is counted at local 7 and B at local 12.
		Programa.Coleta("7:A=2", "12:B=4");
		// LocalEU picks the file that is searched: with 12, FContagem points to Contagem 12.xml.
		Dados.LocalEU = "12";

		Assert.True(Dados.ProcuraContagem("B"));
		Assert.Equal(4, Dados.mContagem.Quantidade);
		Assert.Equal(Programa.Arquivo("Contagem 12.xml"), Dados.FContagem);
		// A exists only in local 7's file, and the miss resets Quantidade to 0.
		Assert.False(Dados.ProcuraContagem("A"));
		Assert.Equal(0, Dados.mContagem.Quantidade);
		Dados.FechaContagem();
		// With no local set, even B is not found.
		Dados.LocalEU = "";
		Assert.False(Dados.ProcuraContagem("B"));
	}

	[Fact]
	public void VerRegistroRecusaChaves()
	{
		// Empty, blank and malformed keys must all be refused; each key is also the failure
		// message, so a failing assert names it.
		foreach (string Chave in new[] { "", "   ", "UC2N4HBX6YAMV", "ABC-123", "QQQQQQQQQQQQQ" })
			Assert.False(Dados.VerRegistro(Chave), Chave);
	}

	[Fact]
	public void BaseEDecimalSaoInversas()
	{
		// Encoding with SEED and decoding must undo each other, including a value above the 32-bit
		// range.
		foreach (double Numero in new[] { 1.0, 28.0, 29.0, 123456789012.0 })
			Assert.Equal(Numero, UFerramentas.Units.UFerramentas.BaseToDecimal(UFerramentas.Units.UFerramentas.DecimalToBase(Numero, Dados.SEED), Dados.SEED));
		Assert.Equal("2U", UFerramentas.Units.UFerramentas.DecimalToBase(29.0 * 2, Dados.SEED));
		// Zero encodes to an empty string, not to a digit.
		Assert.Equal("", UFerramentas.Units.UFerramentas.DecimalToBase(0, Dados.SEED));
	}

	[Fact]
	public void CalculaDAC11ModuloOnze()
	{
		// The expected digits fit weights 2 to 9 from the right, restarting at 2, and 11 minus the
		// sum mod 11: for 12345, 5·2+4·3+3·4+2·5+1·6 = 50, 50 mod 11 = 6, and 11−6 = 5. For 6, 12
		// mod 11 = 1 gives 10, which is written as 0.
		Assert.Equal("5", UFerramentas.Units.UFerramentas.CalculaDAC11("12345"));
		Assert.Equal("7", UFerramentas.Units.UFerramentas.CalculaDAC11("123456789"));
		Assert.Equal("1", UFerramentas.Units.UFerramentas.CalculaDAC11("5"));
		Assert.Equal("0", UFerramentas.Units.UFerramentas.CalculaDAC11("6"));
	}

	[Fact]
	public void PadLeftCompletaOuCorta()
	{
		Assert.Equal("00012", UFerramentas.Units.UFerramentas.PadLeft("12", 5, '0'));
		// The text is trimmed, then cut to its leftmost characters when too long; length 0 returns
		// it unchanged.
		Assert.Equal("1234", UFerramentas.Units.UFerramentas.PadLeft(" 123456 ", 4, '0'));
		Assert.Equal("12", UFerramentas.Units.UFerramentas.PadLeft("12", 0, '0'));
	}

	[Fact]
	public void FormatComoNoDelphi()
	{
		Assert.Equal("2 locais 3 contagens", SysUtils.Format("%d locais %d contagens", new object[] { 2, 3 }));
		// %5d pads on the left, %-3s pads on the right, and %% gives a literal percent sign.
		Assert.Equal("[   42|a  |100%]", SysUtils.Format("[%5d|%-3s|%d%%]", new object[] { 42, "a", 100 }));
		// %g prints this 12-digit whole number in full; an unknown specifier such as %z throws
		// FormatException.
		Assert.Equal("123456789012", SysUtils.Format("%g", new object[] { 123456789012.0 }));
		Assert.Throws<FormatException>(() => SysUtils.Format("%z", new object[] { 1 }));
	}

	[Fact]
	public void StrToIntDefETryStrToInt()
	{
		int Valor;
		// Leading zeros, spaces and a sign are accepted; a trailing letter or a value past the
		// 32-bit range fails.
		Assert.True(SysUtils.TryStrToInt("007", out Valor));
		Assert.Equal(7, Valor);
		Assert.True(SysUtils.TryStrToInt(" -12", out Valor));
		Assert.Equal(-12, Valor);
		Assert.False(SysUtils.TryStrToInt("12a", out Valor));
		Assert.False(SysUtils.TryStrToInt("99999999999", out Valor));
		Assert.Equal(2500, SysUtils.StrToIntDef("", 2500));
		// An empty string returns the default, and a $ prefix is read as hexadecimal: $1F is 31.
		Assert.Equal(31, SysUtils.StrToIntDef("$1F", 0));
	}

	[Fact]
	public void StringReplaceComOpcoes()
	{
		// Without rfIgnoreCase the upper-case .XML is kept, and with flags 0 only the first match
		// changes.
		Assert.Equal("a.bak.bak", SysUtils.StringReplace("a.xml.XML", ".xml", ".bak", TReplaceFlags.rfReplaceAll | TReplaceFlags.rfIgnoreCase));
		Assert.Equal("a.bak.XML", SysUtils.StringReplace("a.xml.XML", ".xml", ".bak", TReplaceFlags.rfReplaceAll));
		Assert.Equal("a.bak.xml", SysUtils.StringReplace("a.xml.xml", ".xml", ".bak", 0));
		Assert.Equal("abc", SysUtils.StringReplace("a\0b\0c\0", "\0", "", TReplaceFlags.rfReplaceAll));
	}

	[Fact]
	public void DateTimeToStringComoNoDelphi()
	{
		string Texto = null;
		// mm after a date part gives the month; minutes use nn, and hh gives 24-hour values.
		SysUtils.DateTimeToString(ref Texto, "yyyy-mm-dd", TDateTime.EncodeDateTime(2026, 3, 4, 5, 6, 7, 0));
		Assert.Equal("2026-03-04", Texto);
		SysUtils.DateTimeToString(ref Texto, "hh:nn:ss", TDateTime.EncodeDateTime(2026, 3, 4, 15, 6, 7, 0));
		Assert.Equal("15:06:07", Texto);
	}

	[Fact]
	public void PosCopyEInsertContamDeUm()
	{
		// Positions count from 1, and both a miss and an empty search give 0.
		Assert.Equal(3, Delphi.Pos("xml", "a.xml"));
		Assert.Equal(0, Delphi.Pos("", "abc"));
		Assert.Equal(0, Delphi.Pos("z", "abc"));
		Assert.Equal("bcd", Delphi.Copy("abcdef", 2, 3));
		Assert.Equal("ab", Delphi.fz("abc", 0, 2));
		Assert.Equal("bc", Delphi.fz("abc", 2, 100));
		Assert.Equal("", Delphi.fz("abc", 5, 1));
		string Arquivo = "/x/Contagem.xml";
		// .xml starts at position 12 of /x/Contagem.xml, and Insert puts the text before that
		// position; a position past the end appends.
		Delphi.Insert(" 7", ref Arquivo, Delphi.Pos(".xml", Arquivo));
		Assert.Equal("/x/Contagem 7.xml", Arquivo);
		string Curto = "ab";
		Delphi.Insert("z", ref Curto, 10);
		Assert.Equal("abz", Curto);
	}

	[Fact]
	public void ValDaPosicaoDoErro()
	{
		int Codigo = -1;
		// The code is 0 on success, otherwise the 1-based position of the first bad character (3
		// in 12a); empty input gives a nonzero code.
		Assert.Equal(123, Delphi.Val("123", ref Codigo));
		Assert.Equal(0, Codigo);
		Delphi.Val("12a", ref Codigo);
		Assert.Equal(3, Codigo);
		Delphi.Val("", ref Codigo);
		Assert.NotEqual(0, Codigo);
		Assert.Equal(-8, Delphi.Val(" -8", ref Codigo));
		Assert.Equal(0, Codigo);
	}

	[Fact]
	public void MonthDaysFevereiroBissexto()
	{
		// The first index is 0 for a common year and 1 for a leap year; the month index is
		// 1-based.
		Assert.Equal(28, SysUtils.MonthDays[0][2]);
		Assert.Equal(29, SysUtils.MonthDays[1][2]);
	}

	[Fact]
	public void RenameFileRecusaDestinoExistente()
	{
		File.WriteAllText(Programa.Arquivo("a.bak"), "a");
		File.WriteAllText(Programa.Arquivo("b.bak"), "b");
		// An existing target makes RenameFile fail and keeps the target's content; a free name
		// then succeeds.
		Assert.False(SysUtils.RenameFile(Programa.Arquivo("a.bak"), Programa.Arquivo("b.bak")));
		Assert.Equal("b", File.ReadAllText(Programa.Arquivo("b.bak")));
		Assert.True(SysUtils.RenameFile(Programa.Arquivo("a.bak"), Programa.Arquivo("c.bak")));
	}

	[Fact]
	public void TextFechadoOuNoFimComoNoDelphi()
	{
		// Resetting first means the 105 can only come from this write.
		Delphi.InOutRes = 0;
		new Text { Mode = 55216 }.WriteWideString("x", 0);
		Assert.Equal(105, Delphi.InOutRes);
		// SeekEoln is true on empty or all-blank input and false once a non-blank character
		// follows the spaces.
		Assert.True(new Text { Mode = 55217, Reader = new StringReader("") }.SeekEoln());
		Assert.True(new Text { Mode = 55217, Reader = new StringReader("  ") }.SeekEoln());
		Assert.False(new Text { Mode = 55217, Reader = new StringReader(" a") }.SeekEoln());
	}

	public struct Interna { public int Valor; }

	public struct Registro
	{
		public ushort Curto;
		public int Inteiro;
		public bool Ativo;
		public double Preco;
		public Interna Aninhada;
		public string Nome;
	}

	[Fact]
	public void TMarshalHelperIdaEVolta()
	{
		// The fields mix sizes, a bool, a nested struct and a string; Assert.Equal compares the
		// round-tripped struct field by field.
		Registro Origem = new Registro { Curto = 7, Inteiro = -3, Ativo = true, Preco = 2.5, Aninhada = new Interna { Valor = 9 }, Nome = "Caneta" };
		IntPtr Buffer = TMarshalHelper.AllocHGlobal(TMarshalHelper.SizeOf(typeof(Registro)));
		TMarshalHelper.StructureToPtr(Origem, Buffer, false);
		Registro Lido = (Registro)TMarshalHelper.PtrToStructure(Buffer, typeof(Registro));
		TMarshalHelper.DestroyStructure(Buffer, typeof(Registro));
		TMarshalHelper.FreeHGlobal(Buffer);
		Assert.Equal(Origem, Lido);
	}
}

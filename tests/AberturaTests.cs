using System.IO;
using System.Windows.Forms;
using Xunit;

public class AberturaTests
{
	public AberturaTests()
	{
		// xUnit builds a new instance for each test, so every test starts with no data files left
		// behind.
		Programa.LimpaDados();
	}

	[Fact]
	public void AberturaMostraVersaoECopiaNaoRegistrada()
	{
		string Versao = null, Copyright = null;
		bool Aviso = false, Registrar = false;
		new Programa().Em<UAbertura.Abertura>(Tela =>
		{
			Versao = Programa.Campo<Label>(Tela, "Label1").Text;
			Copyright = Programa.Campo<Label>(Tela, "Label2").Text;
			Aviso = Programa.Campo<Label>(Tela, "Label3").Visible;
			Registrar = Programa.Campo<Button>(Tela, "Button4").Visible;
		}).Executa();

		Assert.Equal("Versão 1.0.0.0", Versao);
		Assert.Equal("© 2010-2014 Galvitix Software", Copyright);
		Assert.True(Aviso);
		Assert.True(Registrar);
		Assert.True(File.Exists(Programa.Arquivo("Licenca.xml")));
	}
}

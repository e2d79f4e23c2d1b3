/*
 * Unit class with a private Disposable holder for one Licenciamento field and an InitializeUnit
 * that does nothing.
 */
using Elrevia.Delphi;
using Garvezo.WindowsCE.Units;
using UDados.Units;
using UFerramentas.Units;
using UNet.Units;
using UFormularios.Units;
using USobre.Units;

namespace ULicenciamento.Units
{
	
	public sealed class ULicenciamento
	{
		private sealed class Disposable
		{
			public Licenciamento Licenciamento;
		}
		
		public static void InitializeUnit()
		{
		}
	}
}

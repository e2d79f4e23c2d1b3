/*
 * Unit class with a private holder for one Parametros field and an empty InitializeUnit.
 */
using Elrevia.Delphi;
using Garvezo.WindowsCE.Units;
using UDados.Units;
using UFerramentas.Units;
using UNet.Units;
using UFormularios.Units;
using USobre.Units;

namespace UParametros.Units
{
	
	public sealed class UParametros
	{
		private sealed class Disposable
		{
			public Parametros Parametros;
		}
		
		public static void InitializeUnit()
		{
		}
	}
}

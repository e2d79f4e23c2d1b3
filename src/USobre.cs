/*
 * Unit class with a private Sobre holder and an empty InitializeUnit.
 */
using Elrevia.Delphi;
using Garvezo.WindowsCE.Units;
using UDados.Units;

namespace USobre.Units
{
	
	public sealed class USobre
	{
		private sealed class Disposable
		{
			public Sobre Sobre;
		}
		
		public static void InitializeUnit()
		{
		}
	}
}

/*
 * Unit class with a private holder for one Transferencias field and an InitializeUnit that does
 * nothing.
 */
using Elrevia.Delphi;
using Garvezo.WindowsCE.Units;
using UDados.Units;
using UFerramentas.Units;
using UNet.Units;
using UFormularios.Units;
using USobre.Units;

namespace UTransferencias.Units
{
	public sealed class UTransferencias
	{
		private sealed class Disposable
		{
			public Transferencias Transferencias;
		}
		
		public static void InitializeUnit()
		{
		}
	}
}

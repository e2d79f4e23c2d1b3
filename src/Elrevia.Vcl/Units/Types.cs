/*
 * Provides EmptyRect, whose four edges are set to 0 one by one in the static constructor. The
 * System unit's class constructor and an empty Initialize run afterwards.
 */
using Elrevia.Delphi;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


namespace Elrevia.Vcl.Units
{
	public sealed class Types
	{
		public static TRect EmptyRect;
		static Types()
		{
			EmptyRect.Left = 0;
			EmptyRect.Right = 0;
			EmptyRect.Top = 0;
			EmptyRect.Bottom = 0;
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			Initialize();
		}

		public static void Initialize()
		{
		}

		private class TypeAliases
		{
			private TPoint TPoint;

			private TSize TSize;

			private TRect TRect;
		}
	}
}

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
			TRect _t;
			_t.Left = 0;
			_t.Right = 0;
			_t.Top = 0;
			_t.Bottom = 0;
			EmptyRect = _t;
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

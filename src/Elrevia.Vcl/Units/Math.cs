/*
 * Publishes floating-point and Comp range limits and two small internal constants as static
 * read-only fields, all assigned in the static constructor. The constructor then runs the class
 * constructors of the System, Types, SysUtils and SysConst units before Initialize.
 */
using System;
using Elrevia.Delphi;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


namespace Elrevia.Vcl.Units
{
	public sealed class Math
	{
		public readonly static float MinSingle;
		public readonly static float MaxSingle;
		public readonly static double MinDouble;
		public readonly static double MaxDouble;
		public readonly static double MinExtended;
		public readonly static double MaxExtended;
		public readonly static long MinComp;
		public readonly static long MaxComp;
		internal readonly static double C1;
		internal readonly static double C2;
		static Math()
		{
			// The Min single, double and extended values are the smallest positive magnitudes
			// (Epsilon), not the most negative values.
			MinSingle = float.Epsilon;
			MaxSingle = float.MaxValue;
			MinDouble = double.Epsilon;
			MaxDouble = double.MaxValue;
			MinExtended = double.Epsilon;
			MaxExtended = double.MaxValue;
			// MinComp is -(2^63 - 1), which is one above long.MinValue, so the range is symmetric
			// around zero.
			MinComp = -9223372036854775807;
			MaxComp = long.MaxValue;
			C1 = 0.000000000000001;
			C2 = 0.000000000001;
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.Vcl.Units.Types).TypeHandle);
			TRuntimeHelpersHelper.RunClassConstructor(typeof(SysUtils).TypeHandle);
			TRuntimeHelpersHelper.RunClassConstructor(typeof(SysConst).TypeHandle);
			Initialize();
		}

		public static void Initialize()
		{
		}
	}
}

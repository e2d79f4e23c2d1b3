/*
 * Converts between DateTime and a double day count whose whole part counts days from a fixed tick
 * offset and whose fraction is the time of day. TDateTime's constructors, conversions and numeric
 * operators call these two methods. The sign handling in ToOADate for values before the zero point
 * mirrors how FromOADate splits a negative input.
 */
using Elrevia.Delphi.Units;
using System;
using System.CodeDom.Compiler;

namespace Elrevia.Delphi
{
    [TUnitName("Elrevia.Delphi.System")]
    [TClassHelper(typeof(DateTime))]
    [System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
    public class TDateTimeHelper
    {
        [TMethod(38u)]
        public static DateTime FromOADate(double AValue)
        {
            DateTime result;
            TimeSpan span;
            if (AValue >= 0.0)
            {
                span = TimeSpan.FromDays(AValue);
            }
            else
            {
                // For a negative input the whole part steps back in days while the fraction is
                // subtracted. With a whole part of -2 and a fraction of -0.75, the span is -1.25
                // days, so the fraction counts forward from the whole-day mark.
                span = TimeSpan.FromDays((double)Elrevia.Delphi.Units.System.Trunc(AValue)) - TimeSpan.FromDays(Elrevia.Delphi.Units.System.Frac(AValue));
            }
            // ToOADate removes this same offset, which makes 0.0 map to exactly this tick value.
            result = new DateTime(span.Ticks + 599264352000000000L);
            return result;
        }

        [TMethod(32u)]
        public static double ToOADate(ref DateTime Self)
        {
            long ticks = Self.Ticks;
            // Zero ticks, the default DateTime, map straight to 0.0.
            if (ticks != 0L)
            {
                // A tick count below one day is treated as a time-only value and moved onto the
                // zero day.
                if (ticks < 864000000000L)
                {
                    ticks += 599264352000000000L;
                }
                if (ticks < 31241376000000000L)
                {
                    throw new ArgumentException();
                }
                // A tick is 100 ns, so dividing by 10000 gives milliseconds from the zero point.
                long milliseconds = checked(ticks - 599264352000000000L) / 10000L;
                if (milliseconds < 0L)
                {
                    // Re-encodes negative values to match FromOADate. For -1.25 days (-108000000
                    // ms), TimeOfDay is -21600000, 129600000 is subtracted, and -237600000 ms
                    // becomes -2.75. A whole negative day is unchanged, since its TimeOfDay is 0.
                    long TimeOfDay = milliseconds % 86400000L;
                    if (TimeOfDay != 0L)
                    {
                        milliseconds -= (86400000L + TimeOfDay) * 2L;
                    }
                }
                // Dividing by 86400000, the number of milliseconds in a day, turns the millisecond
                // count into a day count.
                return checked((double)milliseconds / 8.64E+07);
            }
            return 0.0;
        }
    }
}

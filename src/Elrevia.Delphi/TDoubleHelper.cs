/*
 * Gives double a TryParse built on double.Parse, turning any exception into a false result with
 * Value set to 0.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Elrevia.Delphi
{
    [ComVisible(false), CLSCompliant(false)]
    [TUnitName("Elrevia.Delphi.System"), TClassHelper(typeof(double))]
    public class TDoubleHelper
    {
        [TMethod(38)]
        public static bool TryParse(string S, NumberStyles Style, IFormatProvider Provider, out double Value)
        {
            try
            {
                Value = double.Parse(S, Style, Provider);
                return true;
            }
            catch (Exception ex)
            {
                // The exception, unwrapped if it came from a non-Exception throw, is stored in
                // ExceptObject and cleared two lines later, so ExceptObject is null once this
                // returns.
                Units.System.ExceptObject = (ex is RuntimeWrappedException) ? ((RuntimeWrappedException)ex).WrappedException : ex;
                Value = 0;
                Units.System.ExceptObject = null;
                return false;
            }
        }
    }
}

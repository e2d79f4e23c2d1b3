/*
 * Access-denied runtime error, an ERuntimeError with the three usual exception constructors, each
 * passing straight to the base.
 */
using System;

namespace Elrevia.Delphi
{
    [TUnitName("Elrevia.Delphi.System")]
    public class EAccessDenied: ERuntimeError
    {
        public EAccessDenied() : base()
        {
        }

        public EAccessDenied(string message): base(message)
        {
        }

        public EAccessDenied(string message, Exception innerException): base(message, innerException)
        {
        }
    }
}

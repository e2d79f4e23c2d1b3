/*
 * Invalid-filename runtime error, an ERuntimeError with the three usual exception constructors,
 * each passing straight to the base.
 */
using System;

namespace Elrevia.Delphi
{
    [TUnitName("Elrevia.Delphi.System")]
    public class EInvalidFilename: ERuntimeError
    {
        public EInvalidFilename(): base()
        {
        }

        public EInvalidFilename(string message): base(message)
        {
        }

        public EInvalidFilename(string message, Exception innerException): base(message, innerException)
        {
        }
    }
}

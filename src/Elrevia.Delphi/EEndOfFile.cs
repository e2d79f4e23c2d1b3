/*
 * End-of-file runtime error, an ERuntimeError with the three usual exception constructors, each
 * passing straight to the base.
 */
using System;

namespace Elrevia.Delphi
{
    [TUnitName("Elrevia.Delphi.System")]
    public class EEndOfFile: ERuntimeError
    {
        public EEndOfFile(): base()
        {
        }

        public EEndOfFile(string message): base(message)
        {
        }

        public EEndOfFile(string message, Exception innerException): base(message, innerException)
        {
        }
    }
}

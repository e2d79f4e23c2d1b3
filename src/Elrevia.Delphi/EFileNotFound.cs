/*
 * File-not-found runtime error, an ERuntimeError with the three usual exception constructors, each
 * passing straight to the base.
 */
using System;

namespace Elrevia.Delphi
{
    [TUnitName("Elrevia.Delphi.System")]
    public class EFileNotFound: ERuntimeError
    {
        public EFileNotFound(): base()
        {
        }

        public EFileNotFound(string message): base(message)
        {
        }

        public EFileNotFound(string message, Exception innerException): base(message, innerException)
        {
        }
    }
}

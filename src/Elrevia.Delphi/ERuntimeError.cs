using System;

namespace Elrevia.Delphi
{
    [TUnitName("Elrevia.Delphi.System")]
    public class ERuntimeError: Exception
    {
        public ERuntimeError() : base()
        {
        }

        public ERuntimeError(string message): base(message)
        {
        }

        public ERuntimeError(string message, Exception innerException): base(message, innerException)
        {
        }
    }
}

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

        [CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
        public class aq : b
        {
            public static aq ej = new aq();

            public aq()
            {
                FInstanceTypeHandle = typeof(ERuntimeError).TypeHandle;
            }

            public override object __n44d8890f883820620ec58307()
            {
                return new ERuntimeError();
            }

            public virtual object __n44d8890f883820620ec58307(string message)
            {
                return new ERuntimeError(message);
            }

            public virtual object __n44d8890f883820620ec58307(string message, Exception innerException)
            {
                return new ERuntimeError(message, innerException);
            }
        }
    }
}

/*
 * Base runtime error exception that the other E classes here derive from, plus a nested metaclass
 * that builds instances without naming the type.
 */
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
        public class MetaERuntimeError : TClass
        {
            public static MetaERuntimeError Instance = new MetaERuntimeError();

            public MetaERuntimeError()
            {
                FInstanceTypeHandle = typeof(ERuntimeError).TypeHandle;
            }

            public override object Create()
            {
                return new ERuntimeError();
            }

            public virtual object Create(string message)
            {
                return new ERuntimeError(message);
            }

            public virtual object Create(string message, Exception innerException)
            {
                return new ERuntimeError(message, innerException);
            }
        }
    }
}

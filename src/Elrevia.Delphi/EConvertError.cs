/*
 * Defines the exception raised for failed conversions, with the three usual Exception
 * constructors. A nested TypeInfo holds one shared type object that records the exception's type
 * handle and has one Create per constructor. Code holding that type object can therefore build the
 * exception without naming the class.
 */
using System;
using System.Runtime.InteropServices;

namespace Elrevia.Delphi
{
    // Exceptions
    [TUnitName("Elrevia.Delphi.System")]
    public class EConvertError : System.Exception
    {
        public EConvertError()
        {
        }
        public EConvertError(string message)
            : base(message)
        {
        }
        public EConvertError(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        // RTTI support for static/instance methods
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class TypeInfo : TObjectTypeInfo
        {
            public static EConvertError.TypeInfo type = new EConvertError.TypeInfo();
            public TypeInfo() { FInstanceTypeHandle = typeof(EConvertError).TypeHandle; }

            public virtual object Create()
            {
                return new EConvertError();
            }
            public virtual object Create(string message)
            {
                return new EConvertError(message);
            }
            public virtual object Create(string message, System.Exception innerException)
            {
                return new EConvertError(message, innerException);
            }
        }
    }
}

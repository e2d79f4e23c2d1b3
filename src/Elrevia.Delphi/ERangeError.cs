/*
 * Defines the range-error exception, derived from ArithmeticException so that handlers catching
 * ArithmeticException also catch it. Like EConvertError, it carries a nested TypeInfo with one
 * shared type object that holds the type handle and has one Create per constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace Elrevia.Delphi
{
    // Exceptions
    [TUnitName("Elrevia.Delphi.System")]
	public class ERangeError : System.ArithmeticException
	{
		public ERangeError()
		{
		}
		public ERangeError(String message)
            : base(message)
		{
		}
		public ERangeError(String message, System.Exception innerException)
            : base(message, innerException)
		{
		}

        // RTTI support for static/instance methods
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class TypeInfo : TObjectTypeInfo
        {
            /// <summary>
            /// A single shared object, created when TypeInfo is first used.
            /// </summary>
            public static ERangeError.TypeInfo type = new ERangeError.TypeInfo();
            public TypeInfo() { FInstanceTypeHandle = typeof(ERangeError).TypeHandle; }

            public virtual object Create()
            {
                return new ERangeError();
            }
            public virtual object Create(string message)
            {
                return new ERangeError(message);
            }
            public virtual object Create(string message, System.Exception innerException)
            {
                return new ERangeError(message, innerException);
            }
        }
	}
}

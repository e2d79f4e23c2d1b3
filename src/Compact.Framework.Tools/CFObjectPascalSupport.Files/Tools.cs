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
            public static ERangeError.TypeInfo type = new ERangeError.TypeInfo();
            public TypeInfo() { FInstanceTypeHandle = typeof(ERangeError).TypeHandle; }

            public virtual object __n44d8890f883820620ec58307()
            {
                return new ERangeError();
            }
            public virtual object __n44d8890f883820620ec58307(string message)
            {
                return new ERangeError(message);
            }
            public virtual object __n44d8890f883820620ec58307(string message, System.Exception innerException)
            {
                return new ERangeError(message, innerException);
            }
        }
	}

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

            public virtual object __n44d8890f883820620ec58307()
            {
                return new EConvertError();
            }
            public virtual object __n44d8890f883820620ec58307(string message)
            {
                return new EConvertError(message);
            }
            public virtual object __n44d8890f883820620ec58307(string message, System.Exception innerException)
            {
                return new EConvertError(message, innerException);
            }
        }
    }

    [TAlias(typeof(TDateTime))]
    public class TDate : TUniqueTypeModifier
    {
        public static Type GetImplType()
        {
            return typeof(TDateTime);
        }
    }

    [TAlias(typeof(TDateTime))]
    public class TTime : TUniqueTypeModifier
    {
        public static Type GetImplType()
        {
            return typeof(TDateTime);
        }
    }

}

namespace UDados
{
    using Elrevia.Delphi;

    [StructLayout(LayoutKind.Auto)]
    public struct h
    {
        public string Codigo;
        public string Nome;

        static h()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof(UDados.Units.UDados).TypeHandle);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    public struct i
    {
        public string Codigo;
        public int Quantidade;
        public string Data;
        public string Hora;

        static i()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof(UDados.Units.UDados).TypeHandle);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    public struct j
    {
        public string Autorizacao;
        public string Registro;

        static j()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof(UDados.Units.UDados).TypeHandle);
        }
    }
}

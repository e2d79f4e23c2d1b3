/*
 * Wraps a byte array as a value type so it can be indexed, concatenated, compared and converted
 * like a string, handing all text work to helpers on Units.System. The struct holds only the Data
 * reference, so copies share one array, and a default instance has Data null. Implicit conversions
 * let string, char, AnsiChar and byte arrays flow in and string or byte arrays flow out. Every
 * comparison operator reduces to the sign of AnsiCompare, and each IConvertible member first
 * decodes to a string and then converts that.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Elrevia.Delphi
{
	[StructLayout(LayoutKind.Auto)]
    public struct AnsiString : IFormattable, IComparable, IConvertible
    {
        /// <summary>
        /// The only state; the byte[] conversions in both directions hand this reference over
        /// without copying it.
        /// </summary>
        public byte[] Data;

        public AnsiString(byte[] AData)
        {
            Data = AData;
        }

        public override string ToString()
        {
            return Units.System.AnsiToString(Data);
        }

        /// <summary>
        /// Indexes from 1: At 1 reads Data[0] and At 3 reads Data[2]; on a default instance Data is
        /// null and the getter throws NullReferenceException.
        /// </summary>
        [IndexerName("Chars")]
        public AnsiChar this[int At]
        {
            get
            {
                return (AnsiChar)Data[At - 1];
            }
            set
            {
                // Data goes by ref so SetAnsiChar can put a new array in place; because the struct
                // is copied by value, only this copy's field would see a replaced array.
                Units.System.SetAnsiChar(ref Data, At, value);
            }
        }

        public int Length()
        {
            return Units.System.AnsiLength(Data);
        }

        public static AnsiString operator + ([In] AnsiString Left, [In] AnsiString Right)
        {
            AnsiString result = new AnsiString();
            result.Data = Units.System.AnsiConcat(Left.Data, Right.Data);
            return result;
        }

        public static bool operator ==([In] AnsiString Left, [In] AnsiString Right)
        {
            // Equality means AnsiCompare returned 0, and the five other operators test the sign of
            // that same call, so they stay consistent with each other.
            return Units.System.AnsiCompare(Left.Data, Right.Data) == 0;
        }

        public static bool operator !=([In] AnsiString Left, [In] AnsiString Right)
        {
            return Units.System.AnsiCompare(Left.Data, Right.Data) != 0;
        }

        public static bool operator <([In] AnsiString Left, [In] AnsiString Right)
        {
            return (Units.System.AnsiCompare(Left.Data, Right.Data) < 0);
        }

        public static bool operator <=([In] AnsiString Left, [In] AnsiString Right)
        {
            return (Units.System.AnsiCompare(Left.Data, Right.Data) <= 0);
        }

        public static bool operator >([In] AnsiString Left, [In] AnsiString Right)
        {
            return (Units.System.AnsiCompare(Left.Data, Right.Data) > 0);
        }

        public static bool operator >=([In] AnsiString Left, [In] AnsiString Right)
        {
            return (Units.System.AnsiCompare(Left.Data, Right.Data) >= 0);
        }

        public static implicit operator AnsiString(string Value)
        {
            AnsiString result = new AnsiString();
            result.Data = Units.System.StringToAnsi(Value);
            return result;
        }

        public static implicit operator AnsiString(char Value)
        {
            AnsiString result = new AnsiString();
            result.Data = Units.System.CharToAnsi(Value);
            return result;
        }

        public static implicit operator AnsiString(AnsiChar Value)
        {
            AnsiString result = new AnsiString();
            result.Data = Units.System.AnsiCharToAnsi(Value);
            return result;
        }

        public static implicit operator AnsiString(byte[] Value)
        {
            AnsiString result = new AnsiString();
            result.Data = Value;
            return result;
        }

        public static implicit operator String(AnsiString Value)
        {
            return Units.System.AnsiToString(Value.Data);
        }

        public static implicit operator Byte[](AnsiString Value)
        {
            return Value.Data;
        }

        #region Implement IFormattable

        public string ToString(string AFormat, IFormatProvider AProvider)
        {
            // A string is not IFormattable, so composite formatting ignores AFormat here unless
            // AProvider supplies a custom formatter; a stray brace inside AFormat makes
            // String.Format throw FormatException.
            string value = ToString();
            if (AFormat != null)
                value = String.Format(AProvider, "{0:" + AFormat + "}", value);
            return value;
        }

        #endregion

        #region Implement IComparable

        public int CompareTo(object AValue)
        {
            // Only another AnsiString compares; anything else goes to InvalidCastError with the
            // resource string, and the 0 below is returned only if that call comes back.
            if (AValue is AnsiString)
                return Units.System.AnsiCompare(Data, ((AnsiString)AValue).Data);
            Units.System.InvalidCastError(Units.System.LoadResString(typeof(Units.System), "Elrevia.Delphi.System:SInvalidCastString"));
            return 0;
        }

        #endregion

        #region Implement IConvertible
        public TypeCode GetTypeCode()
        {
            return TypeCode.Object;
        }

        public Int16 ToInt16(IFormatProvider AProvider)
        {
            // The numeric, date, boolean and char conversions parse the decoded text with
            // Convert's string overloads, which use the current culture; AProvider only reaches
            // the string step, where it changes nothing.
            return Convert.ToInt16(ToString(AProvider));
        }

        public Int32 ToInt32(IFormatProvider AProvider)
        {
            return Convert.ToInt32(ToString(AProvider));
        }

        public Single ToSingle(IFormatProvider AProvider)
        {
            return Convert.ToSingle(ToString(AProvider));
        }

        public Double ToDouble(IFormatProvider AProvider)
        {
            return Convert.ToDouble(ToString(AProvider));
        }

        public DateTime ToDateTime(IFormatProvider AProvider)
        {
            return Convert.ToDateTime(ToString(AProvider));
        }

        public Boolean ToBoolean(IFormatProvider AProvider)
        {
            return Convert.ToBoolean(ToString(AProvider));
        }

        public Decimal ToDecimal(IFormatProvider AProvider)
        {
            return Convert.ToDecimal(ToString(AProvider));
        }

        public SByte ToSByte(IFormatProvider AProvider)
        {
            return Convert.ToSByte(ToString(AProvider));
        }

        public Byte ToByte(IFormatProvider AProvider)
        {
            return Convert.ToByte(ToString(AProvider));
        }

        public UInt16 ToUInt16(IFormatProvider AProvider)
        {
            return Convert.ToUInt16(ToString(AProvider));
        }

        public UInt32 ToUInt32(IFormatProvider AProvider)
        {
            return Convert.ToUInt32(ToString(AProvider));
        }

        public Int64 ToInt64(IFormatProvider AProvider)
        {
            return Convert.ToInt64(ToString(AProvider));
        }

        public UInt64 ToUInt64(IFormatProvider AProvider)
        {
            return Convert.ToUInt64(ToString(AProvider));
        }

        public String ToString(IFormatProvider AProvider)
        {
            // string.ToString(IFormatProvider) returns the string itself, so this equals
            // ToString() with the provider unused.
            return ToString().ToString(AProvider);
        }

        public Char ToChar(IFormatProvider AProvider)
        {
            return Convert.ToChar(ToString(AProvider));
        }

        public Object ToType(Type AType, IFormatProvider AProvider)
        {
            // The one conversion that passes AProvider on, to Convert.ChangeType.
            return Convert.ChangeType(ToString(AProvider), AType, AProvider);
        }
        #endregion
    }
}

/*
 * Wraps a DateTime in a value type that also acts as a double count of days, so a date can be
 * built from parts, split back into parts, compared, shifted and converted through IConvertible.
 * The double form is made by TDateTimeHelper.FromOADate and read by TDateTimeHelper.ToOADate.
 * Operators and numeric conversions that return or take a double work on that day count.
 * Comparisons, parsing and formatting use the wrapped DateTime directly. The Encode methods check
 * their fields through TryEncodeDateTime against the year range 100..9999 and pass failures to
 * System.ConvertError. TDate and TTime are alias types that name TDateTime as their
 * implementation.
 */
namespace Elrevia.Delphi
{
   using Elrevia.Delphi.Units;
    using System;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sequential layout with packing 1 over the single field FValue, so the struct is laid out as
    /// that one DateTime.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TDateTime : IFormattable, IComparable, IConvertible
    {
        static TDateTime()
        {
            // Runs the class constructor of the System type first; that type supplies the Trunc,
            // ConvertError and LoadResString calls used throughout this struct.
            TRuntimeHelpersHelper.RunClassConstructor(typeof(System).TypeHandle);
            // These are the bounds that MinValue and MaxValue return; the year range 100..9999 is
            // the same one TryEncodeDateTime and DecodeDate accept.
            TMinValue = new DateTime(100, 1, 1);
            TMaxValue = new DateTime(9999, 12, 31, 23, 59, 59, 999);
        }

        private DateTime FValue;
        private static DateTime TMinValue;
        private static DateTime TMaxValue;
        public TDateTime(double AValue)
        {
            // AValue is read as a day count with the time of day as its fraction, so 1.5 is one
            // and a half days after the zero point.
            this.FValue = TDateTimeHelper.FromOADate(AValue);
        }

        public TDateTime(int ADays)
        {
            // This is the whole-day form of the double constructor, so the result has no
            // time-of-day part.
            this.FValue = TDateTimeHelper.FromOADate(ADays);
        }

        public TDateTime(int AYear, int AMonth, int ADay, int AHour, int AMinute, int ASecond, int AMilliSecond)
        {
            // Builds directly through DateTime, so bad fields throw ArgumentOutOfRangeException
            // instead of reaching ConvertError, and years 1..99 are accepted here even though
            // TryEncodeDateTime rejects them.
            this.FValue = new DateTime(AYear, AMonth, ADay, AHour, AMinute, ASecond, AMilliSecond);
        }

        public override string ToString()
        {
            // Uses the current culture's default DateTime format.
            return this.FValue.ToString();
        }

        public static TDateTime Parse(string AValue)
        {
            TDateTime result;
            // Parsing is left entirely to DateTime.Parse with the current culture, and its
            // FormatException reaches the caller.
            result.FValue = DateTime.Parse(AValue);
            return result;
        }

        public static TDateTime Parse(string AValue, IFormatProvider AProvider)
        {
            TDateTime result;
            result.FValue = DateTime.Parse(AValue, AProvider);
            return result;
        }

        public static TDateTime Parse(string AValue, IFormatProvider AProvider, DateTimeStyles AStyle)
        {
            TDateTime result;
            result.FValue = DateTime.Parse(AValue, AProvider, AStyle);
            return result;
        }

        public int Year()
        {
            return this.FValue.Year;
        }

        public int Month()
        {
            return this.FValue.Month;
        }

        public int Day()
        {
            return this.FValue.Day;
        }

        public int Hour()
        {
            return this.FValue.Hour;
        }

        public int Minute()
        {
            return this.FValue.Minute;
        }

        public int Second()
        {
            return this.FValue.Second;
        }

        public int MilliSecond()
        {
            return this.FValue.Millisecond;
        }

        public int DayOfYear()
        {
            return this.FValue.DayOfYear;
        }

        public TDateTime Time()
        {
            // Keeps only the time of day, which TryEncodeTime places on 1899-12-30; this cannot
            // fail, since every part comes from a valid DateTime.
            return EncodeTime((ushort)this.FValue.Hour, (ushort)this.FValue.Minute, (ushort)this.FValue.Second, (ushort)this.FValue.Millisecond);
        }

        public TDateTime Date()
        {
            TDateTime result;
            // Gives the same date at midnight, and DateTime.Date keeps the Kind.
            result.FValue = this.FValue.Date;
            return result;
        }

        public static bool IsLeapYear(ushort AYear)
        {
            return DateTime.IsLeapYear(AYear);
        }

        public static ushort DaysInMonth(ushort AYear, ushort AMonth)
        {
            // DateTime.DaysInMonth throws ArgumentOutOfRangeException for a month outside 1..12,
            // so TryEncodeDateTime checks month and year before it calls this.
            return (ushort)DateTime.DaysInMonth(AYear, AMonth);
        }

        public static TDateTime Now()
        {
            TDateTime result;
            result.FValue = DateTime.Now;
            return result;
        }

        public static TDateTime TheDate()
        {
            return Now().Date();
        }

        public static TDateTime TheTime()
        {
            return Now().Time();
        }

        public static ushort TheYear()
        {
            TDateTime now = Now();
            return (ushort)now.Year();
        }

        public static void DecodeDate(TDateTime AValue, out ushort AYear, out ushort AMonth, out ushort ADay)
        {
            ushort ADOW;
            // The leap-year flag is discarded, so an out-of-range year gives zeros here with no
            // signal.
            DecodeDate(AValue, out AYear, out AMonth, out ADay, out ADOW);
        }

        public static bool DecodeDate(TDateTime AValue, out ushort AYear, out ushort AMonth, out ushort ADay, out ushort ADOW)
        {
            // The return value is the leap-year flag, not a success flag: false means either a
            // non-leap year or a year outside 100..9999, and only the second case also zeroes
            // every out value. For 2024-03-05, a Tuesday, this gives 2024, 3, 5, a day of week of
            // 3 and true.
            AYear = (ushort)AValue.Year();
            if ((AYear < 100) || (AYear > 9999))
            {
                AYear = 0;
                AMonth = 0;
                ADay = 0;
                ADOW = 0;
                return false;
            }
            AMonth = (ushort)AValue.Month();
            ADay = (ushort)AValue.Day();
            // Uses the 1..7 numbering with Sunday as 1 from DayOfWeek.
            ADOW = (ushort)AValue.DayOfWeek();
            return IsLeapYear(AYear);
        }

        public static void DecodeTime(TDateTime AValue, out ushort AHour, out ushort AMinute, out ushort ASecond, out ushort AMilliSecond)
        {
            AHour = (ushort)AValue.Hour();
            AMinute = (ushort)AValue.Minute();
            ASecond = (ushort)AValue.Second();
            AMilliSecond = (ushort)AValue.MilliSecond();
        }

        public static void DecodeDateTime(TDateTime AValue, out ushort AYear, out ushort AMonth, out ushort ADay, out ushort AHour, out ushort AMinute, out ushort ASecond, out ushort AMilliSecond)
        {
            DecodeDate(AValue, out AYear, out AMonth, out ADay);
            // The time fields are decoded even when the year is out of range and the date fields
            // come back as zero.
            DecodeTime(AValue, out AHour, out AMinute, out ASecond, out AMilliSecond);
        }

        public static TDateTime EncodeDate(ushort AYear, ushort AMonth, ushort ADay)
        {
            TDateTime date;
            // Validation is done by TryEncodeDate. On failure ConvertError gets the resource
            // message, and if that call returns, the default value set by the Try method is
            // returned.
            if (!TryEncodeDate(AYear, AMonth, ADay, out date))
            {
                System.ConvertError(System.LoadResString(typeof(System), "Elrevia.Delphi.System:SDateEncodeError"));
            }
            return date;
        }

        public static TDateTime EncodeTime(ushort AHour, ushort AMinute, ushort ASecond, ushort AMilliSecond)
        {
            TDateTime time;
            // Follows the same pattern as EncodeDate, using the time message.
            if (!TryEncodeTime(AHour, AMinute, ASecond, AMilliSecond, out time))
            {
                System.ConvertError(System.LoadResString(typeof(System), "Elrevia.Delphi.System:STimeEncodeError"));
            }
            return time;
        }

        public static TDateTime EncodeDateTime(ushort AYear, ushort AMonth, ushort ADay, ushort AHour, ushort AMinute, ushort ASecond, ushort AMilliSecond)
        {
            TDateTime result;
            if (!TryEncodeDateTime(AYear, AMonth, ADay, AHour, AMinute, ASecond, AMilliSecond, out result))
            {
                System.ConvertError(System.LoadResString(typeof(System), "Elrevia.Delphi.System:SDateTimeEncodeError"));
            }
            return result;
        }

        public static bool TryEncodeDate(ushort AYear, ushort AMonth, ushort ADay, out TDateTime ADate)
        {
            return TryEncodeDateTime(AYear, AMonth, ADay, 0, 0, 0, 0, out ADate);
        }

        public static bool TryEncodeTime(ushort AHour, ushort AMinute, ushort ASecond, ushort AMilliSecond, out TDateTime ATime)
        {
            // Time-only values all share the fixed date 1899-12-30, so only the four time fields
            // can make this fail.
            return TryEncodeDateTime(1899, 12, 30, AHour, AMinute, ASecond, AMilliSecond, out ATime);
        }

        public static bool TryEncodeDateTime(ushort AYear, ushort AMonth, ushort ADay, ushort AHour, ushort AMinute, ushort ASecond, ushort AMilliSecond, out TDateTime AValue)
        {
            // The && chain short-circuits, so DaysInMonth runs only once the year and month are in
            // range and it cannot throw. For example, 2023-02-29 fails because DaysInMonth gives
            // 28, while 2024-02-29 passes. The parameters are unsigned, so the time fields need
            // only upper bounds.
            if ((((AYear >= 100) && (AYear <= 9999)) && (((AMonth >= 1) && (AMonth <= 12)) && ((ADay >= 1) && (ADay <= DaysInMonth(AYear, AMonth))))) && ((((AHour <= 23) && (AMinute <= 59)) && (ASecond <= 59)) && (AMilliSecond <= 999)))
            {
                AValue.FValue = new DateTime(AYear, AMonth, ADay, AHour, AMinute, ASecond, AMilliSecond);
                return true;
            }
            // A failure leaves the zero-tick value, which ToOADate turns into 0.0.
            AValue = default(TDateTime);
            return false;
        }

        public TDateTime ReplaceDate(ushort AYear, ushort AMonth, ushort ADay)
        {
            ushort AHour;
            ushort AMinute;
            ushort ASecond;
            ushort AMilliSecond;
            // Keeps this value's time of day, and EncodeDateTime validates the new date, so an
            // invalid date goes to ConvertError.
            DecodeTime(this, out AHour, out AMinute, out ASecond, out AMilliSecond);
            return EncodeDateTime(AYear, AMonth, ADay, AHour, AMinute, ASecond, AMilliSecond);
        }

        public TDateTime ReplaceDate(TDateTime ADate)
        {
            ushort AYear;
            ushort AMonth;
            ushort ADay;
            // If ADate's year is outside 100..9999, DecodeDate yields zeros and the encode step
            // then fails.
            DecodeDate(ADate, out AYear, out AMonth, out ADay);
            return this.ReplaceDate(AYear, AMonth, ADay);
        }

        public TDateTime ReplaceTime(ushort AHour, ushort AMinute, ushort ASecond, ushort AMilliSecond)
        {
            ushort AYear;
            ushort AMonth;
            ushort ADay;
            // A value whose year is below 100, such as the default value, decodes to zeros, so its
            // time cannot be replaced.
            DecodeDate(this, out AYear, out AMonth, out ADay);
            return EncodeDateTime(AYear, AMonth, ADay, AHour, AMinute, ASecond, AMilliSecond);
        }

        public TDateTime ReplaceTime(TDateTime ATime)
        {
            ushort AHour;
            ushort AMinute;
            ushort ASecond;
            ushort AMilliSecond;
            DecodeTime(ATime, out AHour, out AMinute, out ASecond, out AMilliSecond);
            return this.ReplaceTime(AHour, AMinute, ASecond, AMilliSecond);
        }

        public TDateTime AddMonth([DefaultParameterValue(1)] int AMonths)
        {
            TDateTime result;
            // DateTime.AddMonths clamps the day to the target month, so January 31 plus one month
            // gives the last day of February.
            result.FValue = this.FValue.AddMonths(AMonths);
            return result;
        }

        public static TDateTime MinValue()
        {
            TDateTime result;
            result.FValue = TMinValue;
            return result;
        }

        public static TDateTime MaxValue()
        {
            TDateTime result;
            result.FValue = TMaxValue;
            return result;
        }

        public static TDateTime FromOADate(double AValue)
        {
            TDateTime result;
            result.FValue = TDateTimeHelper.FromOADate(AValue);
            return result;
        }

        public double ToOADate()
        {
            // This day count is what the numeric operators and the IConvertible numeric methods
            // below work on.
            return TDateTimeHelper.ToOADate(ref this.FValue);
        }

        public static TDateTime FromBytes(byte[] AValue)
        {
            // Reads the first eight bytes as a double in the machine's byte order, the same layout
            // ToBytes writes, so the two round-trip through the day count; a shorter array throws
            // from BitConverter.
            return FromOADate(BitConverter.ToDouble(AValue, 0));
        }

        public static byte[] ToBytes(TDateTime AValue)
        {
            return BitConverter.GetBytes(AValue.ToOADate());
        }

        public static TDateTime FromObject(object AObject)
        {
            TDateTime time;
            if (AObject is TDateTime)
            {
                time.FValue = ((TDateTime)AObject).FValue;
                return time;
            }
            if (AObject is DateTime)
            {
                time = (TDateTime)(DateTime)AObject;
                return time;
            }
            if (AObject is double)
            {
                return FromOADate((double)AObject);
            }
            if (AObject is bool)
            {
                if ((bool)AObject)
                {
                    time.FValue = (DateTime)FromOADate(-1.0);
                    return time;
                }
                time.FValue = (DateTime)FromOADate(0.0);
                return time;
            }
            // Any exception from the numeric attempt is swallowed so the text parse can run;
            // exceptions from Parse reach the caller.
            try
            {
                return FromOADate(Convert.ToDouble(AObject));
            }
            catch (Exception)
            {
            }
            return Parse(Convert.ToString(AObject));
        }

        [SpecialName]
        public static long op_Trunc(TDateTime AValue)
        {
            return System.Trunc(AValue.ToOADate());
        }

        [SpecialName]
        public static long op_Round(TDateTime AValue)
        {
            // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
            return checked((long)global::System.Math.Round(AValue.ToOADate()));
        }

        public static double operator -(TDateTime AValue)
        {
            return -AValue.ToOADate();
        }

        public static double operator +(TDateTime AValue)
        {
            return AValue.ToOADate();
        }

        public static double operator +(TDateTime Left, TDateTime Right)
        {
            // Adds the two day counts as plain doubles, so the result is a number and not a
            // TDateTime.
            return Left.ToOADate() + Right.ToOADate();
        }

        public static TDateTime operator +(TDateTime Left, double Right)
        {
            TDateTime result;
            // Moves the date by Right days, fractions allowed, through a TimeSpan, without a round
            // trip through the day count.
            result.FValue = Left.FValue + TimeSpan.FromDays(Right);
            return result;
        }

        public static TDateTime operator +(TDateTime Left, TimeSpan Right)
        {
            TDateTime result;
            result.FValue = Left.FValue + Right;
            return result;
        }

        public static double operator -(TDateTime Left, TDateTime Right)
        {
            // Gives the difference of the day counts, so for two values after the zero point, noon
            // minus the previous midnight gives 1.5.
            return Left.ToOADate() - Right.ToOADate();
        }

        public static TDateTime operator -(TDateTime Left, double Right)
        {
            TDateTime result;
            result.FValue = Left.FValue - TimeSpan.FromDays(Right);
            return result;
        }

        public static TDateTime operator -(TDateTime Left, TimeSpan Right)
        {
            TDateTime result;
            result.FValue = Left.FValue - Right;
            return result;
        }

        public static double operator *(TDateTime Left, TDateTime Right)
        {
            // Multiplication and division act on the day counts only and return doubles.
            return Left.ToOADate() * Right.ToOADate();
        }

        public static double operator *(TDateTime Left, double Right)
        {
            return Left.ToOADate() * Right;
        }

        public static double operator /(TDateTime Left, TDateTime Right)
        {
            return Left.ToOADate() / Right.ToOADate();
        }

        public static double operator /(TDateTime Left, double Right)
        {
            return Left.ToOADate() / Right;
        }

        public static bool operator ==(TDateTime Left, TDateTime Right)
        {
            // Comparisons use the ticks of the wrapped DateTime, not the day count, and DateTime
            // comparison ignores Kind.
            return Left.FValue == Right.FValue;
        }

        public static bool operator !=(TDateTime Left, TDateTime Right)
        {
            return Left.FValue != Right.FValue;
        }

        public static bool operator <(TDateTime Left, TDateTime Right)
        {
            return Left.FValue < Right.FValue;
        }

        public static bool operator <=(TDateTime Left, TDateTime Right)
        {
            return Left.FValue <= Right.FValue;
        }

        public static bool operator >(TDateTime Left, TDateTime Right)
        {
            return Left.FValue > Right.FValue;
        }

        public static bool operator >=(TDateTime Left, TDateTime Right)
        {
            return Left.FValue >= Right.FValue;
        }

        [return: Extended]
        public static implicit operator double(TDateTime AValue)
        {
            return AValue.ToOADate();
        }

        public static implicit operator TDateTime([Extended] double AValue)
        {
            return FromOADate(AValue);
        }

        public static implicit operator TDateTime(DateTime aValue)
        {
            TDateTime time;
            // The DateTime is wrapped unchanged, Kind included.
            time.FValue = aValue;
            return time;
        }

        public static implicit operator DateTime(TDateTime AValue)
        {
            return AValue.FValue;
        }

        public static implicit operator TDateTime(long AValue)
        {
            // Integer sources are read as whole day counts, so 2 is two days after the zero point.
            return FromOADate(AValue);
        }

        public static implicit operator TDateTime(int AValue)
        {
            return FromOADate(AValue);
        }
        
        public string ToString(string AFormat, IFormatProvider AProvider)
        {
            return this.FValue.ToString(AFormat, AProvider);
        }

        public int CompareTo(object AValue)
        {
            // Tries, in order, an exact TDateTime or DateTime, then Convert.ToDateTime (which
            // parses strings), then the value as a day count. A null passes through
            // Convert.ToDateTime as DateTime.MinValue, so most values compare greater than it. If
            // both conversions throw, ConvertError is called, and 0 is returned if it comes back.
            int Value;
            if (AValue is TDateTime)
            {
                return this.FValue.CompareTo(((TDateTime)AValue).FValue);
            }
            if (AValue is DateTime)
            {
                return this.FValue.CompareTo((DateTime)AValue);
            }
            try
            {
                try
                {
                    Value = this.FValue.CompareTo(Convert.ToDateTime(AValue));
                }
                catch (Exception)
                {
                    Value = this.FValue.CompareTo(TDateTimeHelper.FromOADate(Convert.ToDouble(AValue)));
                }
            }
            catch (Exception)
            {
                System.ConvertError(System.LoadResString(typeof(System), "Elrevia.Delphi.System:SObjectToDateError"));
                Value = 0;
            }
            return Value;
        }

        public TypeCode GetTypeCode()
        {
            return TypeCode.Object;
        }

        public short ToInt16(IFormatProvider AProvider)
        {
            long Value = System.Trunc(this.ToOADate());
            // A single unsigned add checks both bounds: a value in -32768..32767 shifts into
            // 0..65535, while any other value lands above 65535. For example, -1 becomes 32767 and
            // passes, and 40000 becomes 72768 and throws.
            if ((((ulong)Value) + 0x8000L) > 0xffffL)
            {
                throw new OverflowException();
            }
            return (short)Value;
        }

        public int ToInt32(IFormatProvider AProvider)
        {
            long Value = System.Trunc(this.ToOADate());
            // Uses the same shifted check for the range -2147483648..2147483647.
            if ((((ulong)Value) + 0x80000000L) > 0xffffffffL)
            {
                throw new OverflowException();
            }
            return (int)Value;
        }

        public float ToSingle(IFormatProvider AProvider)
        {
            // Narrowing to float loses fraction precision on large day counts.
            return (float)this.ToOADate();
        }

        public double ToDouble(IFormatProvider AProvider)
        {
            return this.ToOADate();
        }

        public DateTime ToDateTime(IFormatProvider AProvider)
        {
            return (DateTime)this;
        }

        public bool ToBoolean(IFormatProvider AProvider)
        {
            // Returns false only for a zero day count, which includes the default value.
            return (this.ToOADate() != 0.0);
        }

        public decimal ToDecimal(IFormatProvider AProvider)
        {
            return Convert.ToDecimal(this.ToOADate());
        }

        public sbyte ToSByte(IFormatProvider AProvider)
        {
            long Value = System.Trunc(this.ToOADate());
            if ((((ulong)Value) + 0x80L) > 0xffL)
            {
                throw new OverflowException();
            }
            return (sbyte)Value;
        }

        public byte ToByte(IFormatProvider AProvider)
        {
            long Value = System.Trunc(this.ToOADate());
            // A negative value cast to ulong becomes huge, so this one test rejects both negatives
            // and values above 255.
            if (((ulong)Value) > 0xffL)
            {
                throw new OverflowException();
            }
            return (byte)Value;
        }

        public ushort ToUInt16(IFormatProvider AProvider)
        {
            long Value = System.Trunc(this.ToOADate());
            if (((ulong)Value) > 0xffffL)
            {
                throw new OverflowException();
            }
            return (ushort)Value;
        }

        public uint ToUInt32(IFormatProvider AProvider)
        {
            long Value = System.Trunc(this.ToOADate());
            if (((ulong)Value) > 0xffffffffL)
            {
                throw new OverflowException();
            }
            return (uint)Value;
        }

        public long ToInt64(IFormatProvider AProvider)
        {
            return System.Trunc(this.ToOADate());
        }

        public ulong ToUInt64(IFormatProvider AProvider)
        {
            // Convert.ToUInt64 throws OverflowException for a negative day count.
            return Convert.ToUInt64(System.Trunc(this.ToOADate()));
        }

        public string ToString(IFormatProvider AProvider)
        {
            return this.FValue.ToString(AProvider);
        }

        public char ToChar(IFormatProvider AProvider)
        {
            // Returns the first character of the culture-formatted text, such as '1' for a value
            // shown as 1/5/2024.
            return this.ToString(AProvider)[0];
        }

        public object ToType(Type AType, IFormatProvider AProvider)
        {
            // Returns TDateTime itself boxed, and a null type (TypeCode.Empty) gives the zero-day
            // value. Every other target goes to DateTime's own IConvertible, so a numeric target
            // such as double throws InvalidCastException there instead of using the day-count
            // methods above.
            if (object.Equals(AType, typeof(TDateTime)))
            {
                return this;
            }
            switch (Type.GetTypeCode(AType))
            {
                case TypeCode.Empty:
                    return FromOADate(0.0);
            }
            return ((IConvertible)this.FValue).ToType(AType, AProvider);
        }

        /// <summary>Dia da semana como no Delphi: 1 = domingo ... 7 = sabado.</summary>
        public int DayOfWeek()
        {
            // DayOfWeek.Sunday is 0 in .NET, so adding 1 gives 1..7; DecodeDate returns this value
            // as ADOW.
            return (int)FValue.DayOfWeek + 1;
        }
    }

    /// <summary>
    /// An alias type that names TDateTime as its implementation through GetImplType and holds no
    /// data of its own.
    /// </summary>
    [TAlias(typeof(TDateTime))]
    public class TDate : TUniqueTypeModifier
    {
        public static Type GetImplType()
        {
            return typeof(TDateTime);
        }
    }

    /// <summary>
    /// The same alias as TDate, used for time values.
    /// </summary>
    [TAlias(typeof(TDateTime))]
    public class TTime : TUniqueTypeModifier
    {
        public static Type GetImplType()
        {
            return typeof(TDateTime);
        }
    }
}

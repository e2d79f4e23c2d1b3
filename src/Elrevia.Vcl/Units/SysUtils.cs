/*
 * Provides Delphi-style runtime utilities on .NET: string trimming, quoting and replacement,
 * integer and float parsing, printf-like formatting, date/time pattern conversion, file deletion
 * and renaming, and a set of global locale and platform settings. The static constructor runs
 * InitUnit, which reads the OS version, path characters and the current thread culture into the
 * public static fields. Formatting and parsing read those globals back. The overloads of
 * FormatBuf, TryStrToFloat and DateTimeToString that take no provider clone the culture's format
 * info and overwrite it with the globals, so changing a global, or calling GetFormatSettings
 * again, affects later calls. Date/time patterns are stored in Delphi notation and translated to
 * and from .NET custom patterns by ConvertDelphiDateTimeFormat and ConvertClrDateTimeFormat.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Elrevia.VclCF;
using Elrevia.VclCF.Units;
using Elrevia.Delphi;
namespace Elrevia.Vcl.Units
{
	/// <summary>
	/// All members are static, and the static constructor fills the globals before any of them is
	/// first used.
	/// </summary>
	public sealed class SysUtils
	{
		/// <summary>
		/// Filled by InitSysLocale from the thread culture's LCID and the platform version fields.
		/// </summary>
		[Serializable]
		public struct TSysLocale
		{
			/// <summary>
			/// The culture's LCID, or 1033 when the culture reports zero.
			/// </summary>
			public int DefaultLCID;
			/// <summary>
			/// Low 10 bits of the 16-bit language ID; for 1033 this is 1033 &amp; 1023 = 9.
			/// </summary>
			public ushort PriLangID;
			/// <summary>
			/// Bits above the low 10 of the language ID; for 1033 this is 1033 &gt;&gt; 10 = 1.
			/// </summary>
			public ushort SubLangID;
			/// <summary>
			/// Both flags are set true outright on the NT platform with a major version above 4,
			/// and are otherwise read from GetSystemMetrics.
			/// </summary>
			public bool MiddleEast;
			public bool FarEast;
		}
		
		#region Local types

		/// <summary>
		/// Bit values, so the two flags can be combined with |.
		/// </summary>
		[Serializable]
		public enum TReplaceFlags
		{
			rfIgnoreCase = 1,
			rfReplaceAll = 2
		}
		#endregion

		
		/// <summary>
		/// Filled from the culture by GetFormatSettings and copied into CurrencySymbol by
		/// AdjustFormatProvider when Format runs.
		/// </summary>
		public static string CurrencyString = "";

		
		/// <summary>
		/// Stored as the culture's CurrencyPositivePattern number and written back into that
		/// property by AdjustFormatProvider.
		/// </summary>
		public static byte CurrencyFormat = 0;

		
		/// <summary>
		/// Stored as the culture's CurrencyNegativePattern number and written back into that
		/// property by AdjustFormatProvider.
		/// </summary>
		public static byte NegCurrFormat = 0;

		
		/// <summary>
		/// Replaces the culture's number and currency group separators in FormatBuf and
		/// TryStrToFloat.
		/// </summary>
		public static string ThousandSeparator = ",";

		
		/// <summary>
		/// Replaces the culture's number and currency decimal separators in FormatBuf and
		/// TryStrToFloat.
		/// </summary>
		public static string DecimalSeparator = ".";

		
		public static byte CurrencyDecimals = 2;

		
		/// <summary>
		/// DateTimeToString sets this as the provider's DateSeparator, so a '/' in a converted
		/// pattern prints it.
		/// </summary>
		public static string DateSeparator = "/";

		
		/// <summary>
		/// Holds a Delphi-notation pattern made by ConvertClrDateTimeFormat; DateTimeToString
		/// converts it back with ConvertDelphiDateTimeFormat.
		/// </summary>
		public static string ShortDateFormat = "";

		
		public static string LongDateFormat = "";

		
		/// <summary>
		/// DateTimeToString sets this as the provider's TimeSeparator, so a ':' in a converted
		/// pattern prints it.
		/// </summary>
		public static string TimeSeparator = ":";

		
		public static string TimeAMString = "";

		
		public static string TimePMString = "";

		
		public static string ShortTimeFormat = "";

		
		public static string LongTimeFormat = "";

		
		/// <summary>
		/// Holds exactly 12 entries, refilled in place by GetFormatSettings and copied into a
		/// 13-slot array by DateTimeToString.
		/// </summary>
		public static string[] ShortMonthNames = new string[12];

		
		public static string[] LongMonthNames = new string[12];

		
		public static string[] ShortDayNames = new string[7];

		
		public static string[] LongDayNames = new string[7];

		
		public static TSysLocale SysLocale = new TSysLocale();

		
		public static ushort TwoDigitYearCenturyWindow = 50;

		
		public static string ListSeparator = ",";

		
		/// <summary>
		/// Row 0 is for common years and row 1 for leap years. Months are indexed 1 to 12, with
		/// zero padding at 0 and 13, so MonthDays[1][2] is 29.
		/// </summary>
		public static readonly ushort[][] MonthDays = new ushort[][] { new ushort[] { 0, 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31, 0 }, new ushort[] { 0, 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31, 0 } };

		
		public static string HexDisplayPrefix = "$";

		
		/// <summary>
		/// Filled from System.IO.Path by InitFileChars during static construction.
		/// </summary>
		public static char PathDelim = '\0';

		
		public static char DriveDelim = '\0';

		
		public static char PathSep = '\0';

		
		public static byte[] LeadBytes = null;

		
		public static string EmptyStr = "";

		
		public static string EmptyWideStr = "";

		
		/// <summary>
		/// Filled from GetVersionEx by InitPlatformId and left at 0 or empty if that call fails;
		/// InitSysLocale reads Win32Platform and Win32MajorVersion.
		/// </summary>
		public static int Win32Platform = 0;

		
		public static int Win32MajorVersion = 0;

		
		public static int Win32MinorVersion = 0;

		
		public static int Win32BuildNumber = 0;

		
		public static string Win32CSDVersion = "";

		internal static readonly string[] SLetters;

		internal static readonly float FMSecsPerDay;

		internal static readonly int IMSecsPerDay;

		internal static readonly FileAccess[] FileAccessModes;

		internal static readonly FileShare[] FileShareModes;

		internal static readonly SeekOrigin[] SeekOrigins;

		/// <summary>
		/// Runs the class constructor of Elrevia.Delphi.Units.System first, because InitUnit writes
		/// to that class.
		/// </summary>
		static SysUtils()
		{
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			InitUnit();
		}

		/// <summary>
		/// Never returns normally: it throws EConvertError with ResString formatted by this class's
		/// Format.
		/// </summary>
		internal static void ConvertErrorFmt([In] string ResString, [In] params object[] Args) /* throws Exception */
		{
			throw new EConvertError(SysUtils.Format(ResString, Args));
		}
		
		public static string Trim([In] string S)
		{
			string result = "";
			int I = 1;
			int L = 0;
			if (S != null) L = S.Length;
			int J = L;
			while (I <= L && S[I - 1] <= 32) I = I + 1;
			// Returning here also keeps the right-hand scan below from running past index 0, since
			// at least one character above 32 is now known to exist.
			if (I > L)
			{
				return "";
			}
			while (S[L - 1] <= 32) L = L - 1;
			if (I == 1 && L == J) 
			{
				result = S;
			}
			else
			{
				result = Elrevia.Delphi.Units.System.Copy(S, I, L - I + 1);
			}
			return result;
		}

		/// <summary>
		/// Doubles every QuoteChar inside S and wraps the result in QuoteChar, so a'b with '
		/// becomes 'a''b'. A null S yields just two quote characters.
		/// </summary>
		public static string QuotedStr([In] string S, char QuoteChar)
		{
			string result = "";
			StringBuilder s = new StringBuilder(S);
			
			int Count = s.Length - 1;
			if (Count >= 0)
			{
				// Walks from the last index down to 0 so that each insertion only shifts
				// characters already examined; the do-while with I-- != 0 still includes index 0.
				int I = Count;
				do
				{
					if (s[I] == QuoteChar) s.Insert(I, Elrevia.Delphi.Units.System.Chr(QuoteChar));
				} while (I-- != 0);
			}
			s.Insert(0, Elrevia.Delphi.Units.System.Chr(QuoteChar));
			s.Append(QuoteChar);
			result = s.ToString();
			return result;
		}

		public static string IntToStr(int Value)
		{
			string result = System.Convert.ToString((Object)(Value));
			return result;
		}

		/// <summary>
		/// Parses with Val, and any nonzero error code E raises EConvertError with the
		/// SInvalidInteger message naming S.
		/// </summary>
		public static int StrToInt([In] string S)
		{
			int result = 0;
			int E = default(int);
			result = Elrevia.Delphi.Units.System.Val(S, ref E);
			if (E != 0) ConvertErrorFmt(Elrevia.Delphi.Units.System.LoadStr(typeof(SysConst), "Elrevia.Vcl.SysConst:SInvalidInteger"), new object[] {S});
			return result;
		}

		/// <summary>
		/// Returns Default instead of throwing whenever TryStrToInt reports failure.
		/// </summary>
		public static int StrToIntDef([In] string S, int Default)
		{
			int result = 0;
			if (! TryStrToInt(S, out result)) result = Default;
			return result;
		}

		/// <summary>
		/// Value gets whatever Val produced, even when the result is false.
		/// </summary>
		public static bool TryStrToInt([In] string S, out int Value)
		{
			bool result = false;
			int E = default(int);
			Value = Elrevia.Delphi.Units.System.Val(S, ref E);
			result = E == 0;
			return result;
		}

		
		/// <summary>
		/// Replaces the first match of OldPattern, or all matches with rfReplaceAll. Srch is the
		/// text searched, upper-cased for rfIgnoreCase, and SearchStr is the original text copied
		/// to the output. Both are cut at the same 1-based positions so they stay aligned. Example
		/// with rfIgnoreCase|rfReplaceAll, S = "aXbxc", "x" to "-": Pos finds 2 in "AXBXC" and
		/// emits "a-", both strings drop 2 characters, the next match emits "b-", and then no match
		/// appends "c", giving "a-b-c".
		/// </summary>
		public static string StringReplace([In] string S, [In] string OldPattern, [In] string NewPattern, Elrevia.Vcl.TReplaceFlags Flags)
		{
			string result = "";
			string SearchStr = "";
			string OldPatVal = "";
			string Srch = "";
			SearchStr = S;
			StringBuilder BI = new StringBuilder();
			if ((Flags & Elrevia.Vcl.TReplaceFlags.rfIgnoreCase) != 0)
			{
				if (!String.IsNullOrEmpty(S))
				{
					Srch = S.ToUpper();
				}
				else
				{
					Srch = "";
				}
				if (!String.IsNullOrEmpty(OldPattern))
				{
					OldPatVal = OldPattern.ToUpper();
				}
				else
				{
					OldPatVal = "";
				}
			}
			else
			{
				Srch = S;
				OldPatVal = OldPattern;
			}
			// A null or empty S skips the loop and yields an empty string. The loop also ends when
			// a match used up the rest of the text.
			while (!String.IsNullOrEmpty(Srch))
			{
				
				// Pos is 1-based and returns 0 when there is no match.
				int I = Elrevia.Delphi.Units.System.Pos(OldPatVal, Srch);
				if (I == 0) 
				{
					BI.Append(SearchStr);
					break;
				}
				else
				{
					BI.Append(SearchStr, 0, I - 1);
					BI.Append(NewPattern);
				}
				SearchStr = Elrevia.Delphi.Units.System.Copy(SearchStr, I + (OldPattern != null ? OldPattern.Length : 0), Int32.MaxValue);
				// Without rfReplaceAll, the rest of the original text is appended unchanged after
				// the first replacement.
				if ((Flags & Elrevia.Vcl.TReplaceFlags.rfReplaceAll) == 0) 
				{
					BI.Append(SearchStr);
					break;
				}
				Srch = Elrevia.Delphi.Units.System.Copy(Srch, I + (OldPatVal != null ? OldPatVal.Length : 0), Int32.MaxValue);
			}
			result = BI.ToString();
			return result;
		}

		/// <summary>
		/// Delphi-style Format. FormatBuf translates each % specifier, using the current culture
		/// with the global separators and currency settings applied.
		/// </summary>
		public static string Format([In] string Format, [In] params object[] Args)
		{
			string result = null;
			SysUtils.FmtStr(ref result, Format, Args);
			return result;
		}

		public static void FmtStr(ref string Result, [In] string Format, [In] params object[] Args)
		{ 
			// Twice the format length is only a starting capacity; the builder grows as needed.
			StringBuilder Buffer = new StringBuilder((Format != null ? Format.Length : 0) << 1);
			SysUtils.FormatBuf(ref Buffer, Format, (uint)(Format != null ? Format.Length : 0), Args);
			Result = Buffer.ToString();
		}

		/// <summary>
		/// Overwrites AFormat's separators with DecimalSeparator and ThousandSeparator and, when
		/// AdjustCurrencyFormat is set, also the currency symbol and the positive and negative
		/// patterns. Callers pass a clone, so the thread culture itself is untouched.
		/// </summary>
		internal static void AdjustFormatProvider(System.Globalization.NumberFormatInfo AFormat, bool AdjustCurrencyFormat)
		{
			if (AFormat.CurrencyDecimalSeparator != DecimalSeparator) AFormat.CurrencyDecimalSeparator = DecimalSeparator;
			if (AFormat.CurrencyGroupSeparator != ThousandSeparator) AFormat.CurrencyGroupSeparator = ThousandSeparator;
			if (AFormat.NumberDecimalSeparator != DecimalSeparator) AFormat.NumberDecimalSeparator = DecimalSeparator;
			if (AFormat.NumberGroupSeparator != ThousandSeparator) AFormat.NumberGroupSeparator = ThousandSeparator;
			if (AdjustCurrencyFormat)
			{
				if (AFormat.CurrencySymbol != CurrencyString) AFormat.CurrencySymbol = CurrencyString;
				if (AFormat.CurrencyPositivePattern != CurrencyFormat) AFormat.CurrencyPositivePattern = (int)(CurrencyFormat);
				if (AFormat.CurrencyNegativePattern != NegCurrFormat) AFormat.CurrencyNegativePattern = (int)(NegCurrFormat);
			}
		}
		
		public static uint FormatBuf(ref StringBuilder Buffer, [In] string Format, uint FmtLen, [In] params object[] Args)
		{
			uint result = 0;
			// Cloned because AdjustFormatProvider writes to it.
			System.Globalization.NumberFormatInfo Provider = (System.Globalization.NumberFormatInfo)TThreadHelper.CurrentCulture().NumberFormat.Clone();
			AdjustFormatProvider(Provider, true);
			result = FormatBuf(ref Buffer, Format, FmtLen, Args, Provider);
			return result;
		}


		/// <summary>
		/// Always throws FormatException with the SInvalidFormatString resource text.
		/// </summary>
		internal static void InvalidFormatError() /* throws Exception */
		{
			throw new FormatException(Elrevia.Delphi.Units.System.LoadStr(typeof(Elrevia.Delphi.Units.System), "Elrevia.Delphi.System:SInvalidFormatString"));
		}
		
		/// <summary>
		/// Translates each specifier %[index:][-][width][.prec]type into a one-item .NET composite
		/// format such as {0,-8:f2}. That format is appended through AppendFormat with only the
		/// current argument, so 0 always refers to it. Literal characters are copied, %% gives one
		/// %, and a lone trailing % is dropped. ArgsIndex moves forward once per specifier and once
		/// per '*', and an explicit index resets it. Returns the total length of Buffer, including
		/// any text it held before.
		/// </summary>
		public static uint FormatBuf(ref StringBuilder Buffer, [In] string Format, uint FmtLen, [In] object[] Args, IFormatProvider Provider)
		{
			uint result = 0;
			
			uint I = 1;
			uint FmtCount = (Format != null) ? (uint)Format.Length : 0;
			StringBuilder Tmp = new StringBuilder();
			uint ArgsIndex = 0;
			if (I <= FmtCount) 
			{
				do
				{
					if (Format[(int)I - 1] == '%') 
					{
						++I;
						if (I > FmtCount) 
						{
							break;
						}
						if (Format[(int)I - 1] == '%') 
						{
							Buffer.Append(Format[(int)I - 1]);
							I++;
							continue;
						}
						// Tmp builds the composite item and starts as "{0," so that the digits
						// read next become the alignment.
						Tmp.Length = 0;
						Tmp.Append("{0,");
						// A '-' makes the alignment negative, which left-justifies the value in
						// .NET.
						if (Format[(int)I - 1] == '-') 
						{
							Tmp.Append('-');
							I++;
						}
						// '*' takes the width from the next argument instead of from the format
						// string.
						if (Format[(int)I - 1] == '*') 
						{
							Tmp.Append(Args[(int)ArgsIndex]);
							ArgsIndex++;
							I++;
						}
						else
						{
							// Digit scans stop before the last character (I < FmtCount), so there
							// is always a position left for the type letter.
							while ((I < FmtCount) && (Char.IsDigit(Format[(int)I - 1]))) 
							{
								Tmp.Append(Format[(int)I - 1]);
								I++;
							}
						}
						if (I > FmtCount) 
						{
							SysUtils.InvalidFormatError();
						}
						// A ':' means the digits just read were an argument index, not a width.
						// They are parsed from after "{0,", Tmp is cut back to "{0,", and width
						// parsing starts again. Example: "%1:s" selects Args[1], and later
						// specifiers go on with Args[2].
						if (Format[(int)I - 1] == ':') 
						{
							I++;
							if (Tmp.Length > 3) 
							{
								String ArgIndexStr = Tmp.ToString(3, Tmp.Length - 3);
								ArgsIndex = (uint)Int32.Parse(ArgIndexStr);
								Tmp.Length = 3;
							}
							else
							{
								ArgsIndex = 0;
							}
							if (Format[(int)I - 1] == '-') 
							{
								Tmp.Append('-');
								I++;
							}
							if (Format[(int)I - 1] == '*') 
							{
								Tmp.Append(Args[(int)ArgsIndex]);
								ArgsIndex++;
								I++;
							}
							else
							{
								while ((I < FmtCount) && (Char.IsDigit(Format[(int)I - 1]))) 
								{
									Tmp.Append(Format[(int)I - 1]);
									I++;
								}
							}
						}
						// No width was given, so the trailing comma is removed, leaving "{0" with
						// no alignment.
						if (Tmp.Length == 3) Tmp.Length = 2;
						if (I > FmtCount) 
						{
							SysUtils.InvalidFormatError();
						}
						uint ArgPos = 0;
						int Width = 0;
						// For precision, Width = -1 marks that ArgPos holds a value taken from an
						// argument. Otherwise ArgPos is the 0-based start of the precision digits
						// and Width is their count. Either way the precision is appended after the
						// type letter.
						if (Format[(int)I - 1] == '.') 
						{
							I++;
							if (Format[(int)I - 1] == '*') 
							{
								ArgPos = System.Convert.ToUInt32(Args[(int)ArgsIndex]);
								Width = -1;
								ArgsIndex++;
								I++;
							}
							else
							{
								ArgPos = I - 1;
								while ((I < FmtCount) && (Char.IsDigit(Format[(int)I - 1]))) I = I + 1;
								Width = (int)((uint)(I - ArgPos)) - 1;
							}
						}
						else
						{
							ArgPos = 0;
							Width = 0;
						}
						Tmp.Append(':');
						char TmpC;
						TmpC = Format[(int)I - 1];
						// Maps d and u to 'd', keeps e, f, g and n as written, maps x and p to
						// 'X', maps m to currency 'c', and gives s no format letter; any other
						// letter throws.
						switch (TmpC)
						{
							case 'D' :
							case 'U' :
							case 'd' :
							case 'u' :
								Tmp.Append('d');
								break;
							case 'E' :
							case 'e' :
							case 'F' :
							case 'f' :
							case 'G' :
							case 'g' :
							case 'N' :
							case 'n' :
								Tmp.Append(Format[(int)I - 1]);
								break;
							case 'X' :
							case 'x' :
								Tmp.Append('X');
								break;
							case 'M' :
							case 'm' :
								Tmp.Append('c');
								break;
							case 'P' :
							case 'p' :
								Tmp.Append('X');
								break;
							case 'S' :
							case 's' :
								break;
							default:
								SysUtils.InvalidFormatError();
								break;
						}
						if (Width > 0) 
						{
							Tmp.Append(Format, (int)ArgPos, Width);
						}
						else if (Width < 0) 
						{
							Tmp.Append(ArgPos);
						}
						Tmp.Append('}');
						// Example: "%-8.2f" with 3.14159 becomes "{0,-8:f2}" and appends 3.14
						// followed by four spaces, with the provider's decimal separator.
						Buffer.AppendFormat(Provider, Tmp.ToString(), new object[] { Args[(int)ArgsIndex] });
						ArgsIndex++;
					}
					else
					{
						Buffer.Append(Format[(int)I - 1]);
					}
					// Moves past the type letter or the literal character just copied.
					I++;
				} while (I <= FmtCount);
			}
			result = (uint)Buffer.Length;
			return result;
		}


		/// <summary>
		/// Throws EConvertError with the SInvalidFloat message naming S when TryStrToFloat fails.
		/// </summary>
		[return: Elrevia.Delphi.Extended]
		public static double StrToFloat([In] string S)
		{
			double result = 0.0;
			double Tmp = 0.0;
			if (!TryStrToFloat(S, out Tmp)) ConvertErrorFmt(Elrevia.Delphi.Units.System.LoadStr(typeof(SysConst), "Elrevia.Vcl.SysConst:SInvalidFloat"), new object[] {S});
			result = Tmp;
			return result;
		}

		
		/// <summary>
		/// Parses with the culture's number format, changed only by the global decimal and thousand
		/// separators; currency settings are left alone.
		/// </summary>
		public static bool TryStrToFloat([In] string S, out double Value)
		{
			bool result = false;
			System.Globalization.NumberFormatInfo Provider = (System.Globalization.NumberFormatInfo)TThreadHelper.CurrentCulture().NumberFormat.Clone();
			AdjustFormatProvider(Provider, false);
			result = TryStrToFloat(S, out Value, Provider);
			return result;
		}

		
		/// <summary>
		/// The style flags allow thousands separators, a decimal point, a leading sign and
		/// whitespace on either side. Exponents are not among the flags passed.
		/// </summary>
		public static bool TryStrToFloat([In] string S, out double Value, IFormatProvider Provider)
		{
			bool result = false;
			result = TDoubleHelper.TryParse(S, System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, Provider, out Value);
			return result;
		}

		/// <summary>
		/// Appends S but always consumes exactly one source character; callers use the return value
		/// as the next 1-based index.
		/// </summary>
		internal static int AddStringToFormat(StringBuilder SB, int I, string S)
		{
			int result = 0;
			SB.Append(S);
			result = I + 1;
			return result;
		}

		public static string ConvertDelphiDateTimeFormat([In] string Format)
		{
			string result = "";
			int L = Format != null ? Format.Length : 0;
			char C;
			if (L == 0)
			{
				result = "";
				return result;
			}
			if (L == 1)
			{
				// A lone 'c' maps to .NET's general standard format G instead of the expanded
				// pattern built below.
				if (Format[0] == 'c' || Format[0] == 'C')
				{
					result = "G";
					return result;
				}
			}
			System.Globalization.DateTimeFormatInfo Clr = TThreadHelper.CurrentCulture().DateTimeFormat;
			StringBuilder SB = new StringBuilder(L);
			int I = 1;
			int LastHourPos = -1;
			int LastHourPosEx = -1;
			int Pos = 0;
			if (I <= L)
			{
				do
				{
					C = Format[I - 1];
					switch (C)
					{
						case 'D':
						case 'd':
							Pos = 0;
							while (I + Pos <= L && (Format[I + Pos - 1] == 'd' || Format[I + Pos - 1] == 'D')) Pos = Pos + 1;
							switch (Pos)
							{
								case 5:
									SB.Append(Clr.ShortDatePattern);
									break;
								case 6:
									SB.Append(Clr.LongDatePattern);
									break;
								default:
									SB.Append(Elrevia.Delphi.Units.System.StringOfChar('d', Pos));
									break;
							}
							I = I + Pos;
							break;
						case 'T':
						case 't':
							// "tt" selects the long time pattern and a single t the short one.
							if (I < L)
							{
								if (Format[I] == 't' || Format[I] == 'T')
								{
									SB.Append(Clr.LongTimePattern);
									I = I + 2;
									break;
								}
							}
							SB.Append(Clr.ShortTimePattern);
							I = I + 1;
							break;
						case 'C':
						case 'c':
							SB.Append(Clr.ShortDatePattern);
							I = AddStringToFormat(SB, I, " ");
							SB.Append(Clr.LongTimePattern);
							break;
						case 'H':
						case 'h':
							// Hours are written as 24-hour H, and their buffer positions are
							// remembered so a later am/pm marker can turn them into 12-hour h.
							// Example: "h:nn ampm" first becomes "H:mm ", then "tt" is added and
							// position 0 is changed, giving "h:mm tt".
							LastHourPos = SB.Length;
							I = AddStringToFormat(SB, I, "H");
							if (I <= L)
							{
								if (Format[I - 1] == 'h' || Format[I - 1] == 'H')
								{
									LastHourPosEx = SB.Length;
									I = AddStringToFormat(SB, I, "H");
								}
							}
							break;
						case 'A':
						case 'a':
							// Case-insensitive: am/pm and ampm become tt, a/p becomes a single t,
							// and anything else is copied.
							if (String.Compare(Format, I - 1, "am/pm", 0, 5, true) == 0)
							{
								SB.Append("tt");
								I = I + 5;
							}
							else if (String.Compare(Format, I - 1, "ampm", 0, 4, true) == 0)
							{
								SB.Append("tt");
								I = I + 4;
							}
							else if (String.Compare(Format, I - 1, "a/p", 0, 3, true) == 0)
							{
								AddStringToFormat(SB, I, "t");
								I = I + 3;
							}
							else
							{
								I = AddStringToFormat(SB, I, Char.ToString(C));
							}
							// Only hours seen since the previous marker are converted, and the
							// remembered positions are then cleared.
							if (LastHourPos != -1)
							{
								SB[LastHourPos] = 'h';
								if (LastHourPosEx != -1)
								{
									SB[LastHourPosEx] = 'h';
								}
								LastHourPos = -1;
								LastHourPosEx = -1;
							}
							break;
						case '\\':
							// Emits an escaped backslash, so the backslash appears literally in
							// the .NET output.
							I = AddStringToFormat(SB, I, "\\\\");
							break;
						case 'E':
						case 'G':
						case 'e':
						case 'g':
							// For the era, one or two e/g letters of the same kind collapse into
							// gg.
							I = AddStringToFormat(SB, I, "gg");
							if (I <= L && Char.ToUpper(C) == Char.ToUpper(Format[I - 1]))
							{
								I = I + 1;
							}
							break;
						case '"':
						case '\'':
							// Quoted text is copied along with its quotes, which .NET also treats
							// as a literal. An unclosed quote copies to the end with no closing
							// quote.
							I = AddStringToFormat(SB, I, Char.ToString(C));
							Pos = 0;
							while (I + Pos <= L && Format[I + Pos - 1] != C) Pos = Pos + 1;
							SB.Append(Format, I - 1, Pos);
							I = I + Pos;
							if (I <= L)
							{
								I = AddStringToFormat(SB, I, Char.ToString(C));
							}
							break;
						case 'Z':
						case 'z':
							SB.Append("fff");
							while (I <= L && (Format[I - 1] == 'z' || Format[I - 1] == 'Z')) I = I + 1;
							break;
						case 'N':
						case 'n':
							// Delphi n (minutes) is .NET m; Delphi m is written as month M below.
							I = AddStringToFormat(SB, I, "m");
							break;
						case 'M':
						case 'm':
							I = AddStringToFormat(SB, I, "M");
							break;
						case 'Y':
						case 'y':
							I = AddStringToFormat(SB, I, "y");
							break;
						case 'S':
						case 's':
							I = AddStringToFormat(SB, I, "s");
							break;
						default:
							I = AddStringToFormat(SB, I, Char.ToString(C));
							break;
					}
				} while (I <= L);
			}
			result = SB.ToString();
			return result;
		}

		/// <summary>
		/// Translates a .NET pattern into Delphi notation, the reverse of the conversion above, as
		/// used by GetFormatSettings. A single-character input is treated as a .NET standard
		/// format. It maps either to the global Delphi formats or, for M, Y, R, s and u, to the
		/// converted culture pattern, and an unknown character gives an empty string.
		/// </summary>
		public static string ConvertClrDateTimeFormat([In] string Format)
		{
			string result = "";
			int L = Format != null ? Format.Length : 0;
			if (L == 0)
			{
				result = "";
				return result;
			}
			if (L == 1)
			{
				System.Globalization.DateTimeFormatInfo Clr = TThreadHelper.CurrentCulture().DateTimeFormat;
				switch (Format[0])
				{
					case 'd':
						result = ShortDateFormat;
						break;
					case 'D':
						result = LongDateFormat;
						break;
					case 'f':
						result = LongDateFormat + " " + ShortTimeFormat;
						break;
					case 'F':
					case 'U':
						result = LongDateFormat + " " + LongTimeFormat;
						break;
					case 'g':
						result = ShortDateFormat + " " + ShortTimeFormat;
						break;
					case 'G':
						// Delphi's c shortcut, which ConvertDelphiDateTimeFormat turns back into
						// G.
						result = "c";
						break;
					case 'M':
					case 'm':
						result = ConvertClrDateTimeFormat(Clr.MonthDayPattern);
						break;
					case 'Y':
					case 'y':
						result = ConvertClrDateTimeFormat(Clr.YearMonthPattern);
						break;
					case 'R':
					case 'r':
						result = ConvertClrDateTimeFormat(Clr.RFC1123Pattern);
						break;
					case 's':
						result = ConvertClrDateTimeFormat(Clr.SortableDateTimePattern);
						break;
					case 't':
						result = ShortTimeFormat;
						break;
					case 'T':
						result = LongTimeFormat;
						break;
					case 'u':
						result = ConvertClrDateTimeFormat(Clr.UniversalSortableDateTimePattern);
						break;
					default:
						result = "";
						break;
				}
				return result;
			}
			StringBuilder SB = new StringBuilder(L);
			int I = 1;
			if (I <= L)
			{
				do
				{
					switch (Format[I - 1])
					{
						case 'm':
							// .NET m (minutes) becomes Delphi n.
							I = AddStringToFormat(SB, I, "n");
							break;
						case 'f':
							// Any run of f's collapses to zzz.
							SB.Append("zzz");
							while (I <= L)
							{
								if (Format[I - 1] != 'f') break;
								I = I + 1;
							}
							break;
						case 't':
							// tt becomes ampm and a single t becomes a/p.
							if (I < L && Format[I] == 't')
							{
								SB.Append("ampm");
								I = I + 2;
							}
							else
							{
								I = AddStringToFormat(SB, I, "a/p");
							}
							break;
						case 'y':
							// A run of y's, or a y at the very end, is copied one y at a time; a
							// single y followed by another character becomes yy. Example: "yyyy"
							// stays yyyy, while "y." becomes "yy.".
							if (I >= L || Format[I] == 'y')
							{
								while (I <= L)
								{
									if (Format[I - 1] != 'y') break;
									I = AddStringToFormat(SB, I, "y");
								}
							}
							else
							{
								I = AddStringToFormat(SB, I, "yy");
							}
							break;
						case 'z':
						case '%':
							// The time-zone z and the % single-specifier marker are dropped, one
							// character at a time.
							I = I + 1;
							break;
						case '\\':
							if (I < L)
							{
								// An escaped character becomes a single-quoted literal, so a
								// backslash followed by h gives 'h'.
								SB.Append(SysUtils.QuotedStr(Char.ToString(Format[I]), '\''));
								I = I + 2;
							}
							else
							{
								I = AddStringToFormat(SB, I, "\\");
							}
							break;
						case '\'':
							// Quoted literals are copied character by character; an unclosed quote
							// stops at the end with no closing quote.
							I = AddStringToFormat(SB, I, "'");
							while (I <= L && Format[I - 1] != '\'')
							{
								I = AddStringToFormat(SB, I, Char.ToString(Format[I - 1]));
							}
							if (I > L) break;
							I = AddStringToFormat(SB, I, "'");
							break;
						default:
							I = AddStringToFormat(SB, I, Char.ToString(Format[I - 1]));
							break;
					}
				} while (I <= L);
			}
			result = SB.ToString();
			return result;
		}

		
		/// <summary>
		/// Builds a DateTimeFormatInfo from a clone of the thread culture, applies every global
		/// date/time setting with the global patterns converted to .NET form, and then formats
		/// through the provider overload.
		/// </summary>
		public static void DateTimeToString(ref string Result, [In] string Format, TDateTime ADateTime)
		{ 
			// .NET month name arrays take 13 entries, so the 12 names are copied into 13-slot
			// arrays whose last slot stays null.
			string[] tempArray = new string[13];
			Array.Copy(ShortMonthNames, tempArray, 12);
			string[] tempArray2 = new string[13];
			Array.Copy(LongMonthNames, tempArray2, 12);
			var Provider = (System.Globalization.DateTimeFormatInfo)TThreadHelper.CurrentCulture().DateTimeFormat.Clone();
			Provider.DateSeparator = DateSeparator;
			Provider.ShortDatePattern = ConvertDelphiDateTimeFormat(ShortDateFormat);
			Provider.LongDatePattern = ConvertDelphiDateTimeFormat(LongDateFormat);
			Provider.TimeSeparator = TimeSeparator;
			Provider.AMDesignator = TimeAMString;
			Provider.PMDesignator = TimePMString;
			Provider.ShortTimePattern = ConvertDelphiDateTimeFormat(ShortTimeFormat);
			Provider.LongTimePattern = ConvertDelphiDateTimeFormat(LongTimeFormat);
			Provider.AbbreviatedMonthNames = tempArray;
			Provider.MonthNames = tempArray2;
			Provider.AbbreviatedDayNames = ShortDayNames;
			Provider.DayNames = LongDayNames;
			DateTimeToString(ref Result, Format, ADateTime, Provider);
		}

		public static void DateTimeToString(ref string Result, [In] string Format, TDateTime ADateTime, IFormatProvider Provider)
		{ 
			// Format is converted from Delphi notation here, so callers pass Delphi format
			// strings.
			Result = @ADateTime.ToString(ConvertDelphiDateTimeFormat(Format), Provider);
		}

        public static void Sleep(uint milliseconds)
        {
            Thread.Sleep((int)milliseconds);
        }

		
		/// <summary>
		/// Starts from the defaults 1033, 9 and 1 and replaces them from the thread culture's LCID
		/// when it is nonzero. Reads Win32Platform and Win32MajorVersion, so InitPlatformId has to
		/// run first, as InitUnit arranges.
		/// </summary>
		internal static void InitSysLocale()
		{
			SysLocale.DefaultLCID = 1033;
			SysLocale.PriLangID = 9;
			SysLocale.SubLangID = 1;
			Int64 I;
			I = TThreadHelper.CurrentCulture().LCID;
			if (I != 0L) SysLocale.DefaultLCID = (int)I;
			ushort W;
			// Only the low 16 bits, the language ID, are split into primary and sub language.
			W = (ushort)I;
			if (W != 0) 
			{
				SysLocale.PriLangID = (ushort)(W & 1023);
				SysLocale.SubLangID = (ushort)(W >> 10);
			}
			if (Win32Platform == (int)_VER_PLATFORM.VER_PLATFORM_WIN32_NT && Win32MajorVersion > 4) 
			{
				SysLocale.MiddleEast = true;
				SysLocale.FarEast = true;
			}
			else
			{
				SysLocale.MiddleEast = Windows.GetSystemMetrics(74) != 0;
				SysLocale.FarEast = Windows.GetSystemMetrics(42) != 0;
			}
		}

		
		/// <summary>
		/// Reloads every number, currency, date, time and list setting from the current thread
		/// culture and stores date/time patterns in Delphi notation. Can be called again after the
		/// culture changes; later calls to Format, TryStrToFloat and DateTimeToString then use the
		/// new values.
		/// </summary>
		public static void GetFormatSettings()
		{
			InitSysLocale();
			int I;
			System.Globalization.NumberFormatInfo NF = TThreadHelper.CurrentCulture().NumberFormat;
			CurrencyString = NF.CurrencySymbol;
			CurrencyFormat = (byte)NF.CurrencyPositivePattern;
			NegCurrFormat = (byte)NF.CurrencyNegativePattern;
			ThousandSeparator = NF.NumberGroupSeparator;
			DecimalSeparator = NF.NumberDecimalSeparator;
			CurrencyDecimals = (byte)NF.CurrencyDecimalDigits;
			System.Globalization.DateTimeFormatInfo DF = TThreadHelper.CurrentCulture().DateTimeFormat;
			DateSeparator = DF.DateSeparator;
			ShortDateFormat = ConvertClrDateTimeFormat(DF.ShortDatePattern);
			LongDateFormat = ConvertClrDateTimeFormat(DF.LongDatePattern);
			TimeSeparator = DF.TimeSeparator;
			TimeAMString = DF.AMDesignator;
			TimePMString = DF.PMDesignator;
			ShortTimeFormat = ConvertClrDateTimeFormat(DF.ShortTimePattern);
			LongTimeFormat = ConvertClrDateTimeFormat(DF.LongTimePattern);
			I = 0;
			// Copies only the first 12 month names. The arrays are refilled in place, so
			// references held elsewhere see the update.
			do
			{
				ShortMonthNames[I] = DF.AbbreviatedMonthNames[I];
				LongMonthNames[I] = DF.MonthNames[I];
				I = I + 1;
			} while (I != 12);
			I = 0;
			do
			{
				ShortDayNames[I] = DF.AbbreviatedDayNames[I];
				LongDayNames[I] = DF.DayNames[I];
				I = I + 1;
			} while (I != 7);
			ListSeparator = TThreadHelper.CurrentCulture().TextInfo.ListSeparator;
		}

		
		/// <summary>
		/// Returns false if File.Delete throws, and otherwise checks that the file is really gone.
		/// A name that does not exist reports true, because File.Delete does not throw for a
		/// missing file.
		/// </summary>
		public static bool DeleteFile([In] string FileName)
		{
			bool result = true;
			try
			{
				System.IO.File.Delete(FileName);
			}
			catch (Exception Ex)
			{
				// Non-Exception objects thrown from other languages arrive wrapped, so the inner
				// object is taken out before it goes into ExceptObject.
				object E = Ex is RuntimeWrappedException ? ((RuntimeWrappedException)Ex).WrappedException : Ex;
				// ExceptObject holds the exception only while the handler runs and is reset to
				// null before the handler ends.
				Elrevia.Delphi.Units.System.ExceptObject = E;
				result = false;
				Elrevia.Delphi.Units.System.ExceptObject = null;
			}
			if (result) result = ! System.IO.File.Exists(FileName);
			return result;
		}

		
		/// <summary>
		/// Fails at once unless OldName is an existing file. Otherwise it moves the file and
		/// reports whether NewName exists afterwards, turning any exception into false.
		/// </summary>
		public static bool RenameFile([In] string OldName, [In] string NewName)
		{
			bool result = File.Exists(OldName);
			if (result)
			{
				try
				{
					System.IO.File.Move(OldName, NewName);
					result = File.Exists(NewName);
				}
				catch (Exception Ex)
				{
					object E = Ex is RuntimeWrappedException ? ((RuntimeWrappedException)Ex).WrappedException : Ex;
					Elrevia.Delphi.Units.System.ExceptObject = E;
					result = false;
					Elrevia.Delphi.Units.System.ExceptObject = null;
				}
			}
			return result;
		}

		
		public static void Beep()
		{
			Windows.MessageBeep(0);
		}

		
		internal static void InitPlatformId()
		{
			// dwOSVersionInfoSize has to hold the structure size before GetVersionEx is called. If
			// the call returns 0, the Win32 globals keep their defaults.
			_OSVERSIONINFO OSVersionInfo = default(_OSVERSIONINFO);
			OSVersionInfo.dwOSVersionInfoSize = TMarshalHelper.SizeOf(OSVersionInfo.GetType());
			if (Windows.GetVersionEx(ref OSVersionInfo) != 0)
			{
				Win32Platform = (int)(OSVersionInfo.dwPlatformId);
				Win32MajorVersion = (int)(OSVersionInfo.dwMajorVersion);
				Win32MinorVersion = (int)(OSVersionInfo.dwMinorVersion);
				Win32BuildNumber = (int)(OSVersionInfo.dwBuildNumber);
				Win32CSDVersion = OSVersionInfo.szCSDVersion;
			}
		}

		
		internal static void InitFileChars()
		{
			PathDelim = System.IO.Path.DirectorySeparatorChar;
			DriveDelim = System.IO.Path.VolumeSeparatorChar;
			PathSep = System.IO.Path.PathSeparator;
		}


		
		/// <summary>
		/// Called by the static constructor. The order matters: InitPlatformId fills the Win32
		/// fields before GetFormatSettings reads them through InitSysLocale.
		/// </summary>
		public static void InitUnit()
		{
			Elrevia.Delphi.Units.System.TraditionalClassNames = true;
			InitPlatformId();
			InitFileChars();
			GetFormatSettings();
		}

	}
}

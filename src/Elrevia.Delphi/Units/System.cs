/*
 * Reproduces routines of the Delphi System unit over .NET strings and byte arrays. They cover
 * 1-based string functions that clamp instead of throwing, numeric truncation, Val-style integer
 * parsing that reports the first bad character, and resource lookup from a fixed table. Three
 * string models are used: WideString as UTF-16 bytes, AnsiString as bytes in AnsiEncoding, and
 * ShortString as bytes whose first byte is the length. Most routines read null as empty.
 * ExceptObject, InOutRes and AnsiEncoding are process-wide static state shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Elrevia.Delphi.Units
{
	/// <summary>
	/// Unit System do Delphi: rotinas de strings, numeros e erros de execucao usadas pelo programa.
	/// </summary>
	public sealed class System
	{
		private static object FExceptObject;
		public static bool TraditionalClassNames;
		public static int InOutRes;
		public static Encoding AnsiEncoding = Encoding.Default;

		private static readonly Dictionary<string, string> ResourceStrings = new Dictionary<string, string>
		{
			{ "Elrevia.Delphi.System:SInvalidFormatString", "Invalid format string" },
			{ "Elrevia.Delphi.System:SInvalidCastString", "Invalid class typecast" },
			{ "Elrevia.Delphi.System:SDateEncodeError", "Invalid argument to date encode" },
			{ "Elrevia.Delphi.System:STimeEncodeError", "Invalid argument to time encode" },
			{ "Elrevia.Delphi.System:SDateTimeEncodeError", "Invalid argument to date/time encode" },
			{ "Elrevia.Delphi.System:SObjectToDateError", "Object cannot be converted to a date" },
			{ "Elrevia.Vcl.SysConst:SInvalidInteger", "'%s' is not a valid integer value" },
			{ "Elrevia.Vcl.SysConst:SInvalidFloat", "'%s' is not a valid floating point value" },
		};

		public static object ExceptObject
		{
			get { return FExceptObject; }
			set { FExceptObject = value; }
		}

		// Strings (indices a partir de 1, como no Delphi)

		public static int fu(string S1, string S2)
		{
			// Null counts as empty, so fu(null, "") is 0; the ordinal comparison leaves case and
			// culture out.
			return string.CompareOrdinal(S1 ?? "", S2 ?? "");
		}

		public static string Copy(string S, int Index, int Count)
		{
			// An Index below 1 becomes 1, and Count is clipped to the characters left. For
			// example, Copy("Hello", 4, 10) takes Min(10, 5 - 4 + 1) = 2 characters, giving "lo",
			// while an Index of 6 or a Count of 0 gives "".
			int L = S == null ? 0 : S.Length;
			if (Index < 1)
				Index = 1;
			if (Count <= 0 || Index > L)
				return "";
			return S.Substring(Index - 1, Math.Min(Count, L - Index + 1));
		}

		public static string fz(string S, int Index, int Count)
		{
			return Copy(S, Index, Count);
		}

		public static void Insert(string Source, ref string S, int Index)
		{
			S = S ?? "";
			// Index is clamped to 1..Length+1, so inserting "X" at 99 into "ab" appends it, giving
			// "abX".
			Index = Math.Max(1, Math.Min(Index, S.Length + 1));
			S = S.Insert(Index - 1, Source ?? "");
		}

		public static int Pos(string SubStr, string S)
		{
			if (string.IsNullOrEmpty(SubStr) || S == null)
				return 0;
			// IndexOf returns -1 when the text is absent, so the 1-based result is 0 for not
			// found.
			return S.IndexOf(SubStr, StringComparison.Ordinal) + 1;
		}

		public static string ge(char C)
		{
			return C.ToString();
		}

		public static string CharArrayToString(char[] A)
		{
			return A == null ? "" : new string(A);
		}

		public static char Chr(int X)
		{
			return (char)X;
		}

		public static char UpCase(char C)
		{
			// Only the ASCII letters a to z change; accented letters pass through unchanged.
			return (C >= 'a' && C <= 'z') ? (char)(C - 32) : C;
		}

		public static string StringOfChar(char C, int Count)
		{
			return Count > 0 ? new string(C, Count) : "";
		}

		// Numeros

		public static double Int(double X)
		{
			return Math.Truncate(X);
		}

		public static double Frac(double X)
		{
			return X - Math.Truncate(X);
		}

		public static long Trunc(double X)
		{
			// Because of checked, a value outside the long range, such as 1e19, throws
			// OverflowException instead of wrapping.
			return checked((long)Math.Truncate(X));
		}

		public static long ez(double X)
		{
			return Trunc(X);
		}

		/// <summary>
		/// Val do Delphi: o numero e, em Code, a posicao do primeiro caractere invalido (0 quando todo o texto e numero).
		/// </summary>
		public static int Val(string S, ref int Code)
		{
			long Result = ValInt64(S, ref Code, int.MinValue, int.MaxValue);
			return (int)Result;
		}

		public static long ValInt64(string S, ref int Code)
		{
			return ValInt64(S, ref Code, long.MinValue, long.MaxValue);
		}

		public static ulong ValUInt64(string S, ref int Code)
		{
			// With Min at 0, any negative value stops the scan and fails, and the result is capped
			// at long.MaxValue.
			return (ulong)ValInt64(S, ref Code, 0, long.MaxValue);
		}

		/// <summary>
		/// Accepts leading spaces, one sign, then $ or 0x for hexadecimal. Code gets the 1-based
		/// position of the first character not consumed, and the result is 0 whenever any remain.
		/// For example, "12a" stops at 'a', because 10 is not below radix 10, and gives Code 3. An
		/// empty string and trailing spaces also fail. Value is a decimal, so the multiply cannot
		/// overflow before the bounds check, and the digit that crosses a bound is the one
		/// reported.
		/// </summary>
		private static long ValInt64(string S, ref int Code, long Min, long Max)
		{
			S = S ?? "";
			int I = 0;
			while (I < S.Length && S[I] == ' ')
				I++;
			bool Negative = false;
			if (I < S.Length && (S[I] == '-' || S[I] == '+'))
				Negative = S[I++] == '-';
			int Radix = 10;
			if (I < S.Length && S[I] == '$')
			{
				Radix = 16;
				I++;
			}
			else if (I + 1 < S.Length && S[I] == '0' && (S[I + 1] == 'x' || S[I + 1] == 'X'))
			{
				Radix = 16;
				I += 2;
			}
			decimal Value = 0;
			int First = I;
			for (; I < S.Length; I++)
			{
				int Digit = Uri.IsHexDigit(S[I]) ? Uri.FromHex(S[I]) : 99;
				if (Digit >= Radix)
					break;
				Value = Value * Radix + Digit;
				if ((Negative ? -Value : Value) < Min || (Negative ? -Value : Value) > Max)
					break;
			}
			if (I == First || I < S.Length)
			{
				Code = I + 1;
				return 0;
			}
			Code = 0;
			return (long)(Negative ? -Value : Value);
		}

		// Strings de recursos e erros

		public static string LoadResString(Type AType, string Key)
		{
			string Value;
			// An unknown key comes back as the key text itself.
			return ResourceStrings.TryGetValue(Key, out Value) ? Value : Key;
		}

		public static string LoadStr(Type AType, string Key)
		{
			return LoadResString(AType, Key);
		}

		public static void ConvertError(string Message)
		{
			throw new EConvertError(Message);
		}

		public static void InvalidCastError(string Message)
		{
			throw new InvalidCastException(Message);
		}

		public static void SetInOutRes(int Code)
		{
			InOutRes = Code;
		}

		public static int GetLastError()
		{
			return Marshal.GetLastWin32Error();
		}

		// WideString <-> bytes

		public static byte[] WideBytesOf(string S)
		{
			return Encoding.Unicode.GetBytes(S ?? "");
		}

		public static string WideStringOf(byte[] B)
		{
			return B == null ? "" : Encoding.Unicode.GetString(B);
		}

		// AnsiString (bytes sem prefixo de tamanho)

		public static string AnsiToString(byte[] A)
		{
			return A == null ? "" : AnsiEncoding.GetString(A);
		}

		public static byte[] StringToAnsi(string S)
		{
			return AnsiEncoding.GetBytes(S ?? "");
		}

		public static byte[] AnsiCharToAnsi(AnsiChar C)
		{
			return new byte[] { (byte)C };
		}

		public static byte[] CharToAnsi(char C)
		{
			return StringToAnsi(C.ToString());
		}

		public static void SetAnsiChar(ref byte[] A, int At, AnsiChar C)
		{
			// The array is cloned before the write, so other references to the original keep their
			// bytes. At is 1-based, and A must not be null.
			A = (byte[])A.Clone();
			A[At - 1] = (byte)C;
		}

		public static int AnsiLength(byte[] A)
		{
			return A == null ? 0 : A.Length;
		}

		public static byte[] AnsiConcat(byte[] A, byte[] B)
		{
			byte[] R = new byte[AnsiLength(A) + AnsiLength(B)];
			if (A != null)
				A.CopyTo(R, 0);
			if (B != null)
				B.CopyTo(R, AnsiLength(A));
			return R;
		}

		/// <summary>
		/// Bytes compare as unsigned values. When one array is a prefix of the other, the shorter
		/// sorts first, and the sign of the difference carries the order.
		/// </summary>
		public static int AnsiCompare(byte[] A, byte[] B)
		{
			int L = Math.Min(AnsiLength(A), AnsiLength(B));
			for (int I = 0; I < L; I++)
				if (A[I] != B[I])
					return A[I] - B[I];
			return AnsiLength(A) - AnsiLength(B);
		}

		public static byte[] AnsiCopy(byte[] A, int Index, int Count)
		{
			int L = AnsiLength(A);
			if (Index < 1)
				Index = 1;
			if (Count <= 0 || Index > L)
				return new byte[0];
			byte[] R = new byte[Math.Min(Count, L - Index + 1)];
			Array.Copy(A, Index - 1, R, 0, R.Length);
			return R;
		}

		// ShortString (byte 0 com o tamanho, seguido dos caracteres)

		public static void AnsiToShortString(ref byte[] Dest, int MaxLen, byte[] Source)
		{
			// The length byte is capped by the Source length, MaxLen and 255, so it always fits in
			// one byte; Dest must already hold L + 1 bytes.
			int L = Math.Min(Math.Min(AnsiLength(Source), MaxLen), 255);
			Dest[0] = (byte)L;
			Array.Copy(Source ?? new byte[0], 0, Dest, 1, L);
		}

		public static void CopyShortString(ref byte[] Dest, byte[] Source)
		{
			// Copies the length byte plus that many characters, cut short at Dest's size; Source
			// must not be null.
			Array.Copy(Source, Dest, Math.Min(Source[0] + 1, Dest.Length));
		}

		public static string ShortStringToString(byte[] A)
		{
			// The Min guards against a length byte larger than the bytes present: {5, 65, 66}
			// reads only 2 characters.
			return (A == null || A.Length == 0) ? "" : AnsiEncoding.GetString(A, 1, Math.Min(A[0], A.Length - 1));
		}

		public static string FormatShortString(byte[] A, string AFormat, IFormatProvider AProvider)
		{
			string Value = ShortStringToString(A);
			return AFormat == null ? Value : string.Format(AProvider, AFormat, Value);
		}
	}
}

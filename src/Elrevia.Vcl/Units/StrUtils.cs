/*
 * Builds Soundex phonetic codes and repeated strings. Soundex maps each character through
 * CSoundexTable via SoundexCode, and SoundexSimilar compares the codes of two strings. The static
 * constructor installs SoundexProc, with the default length, as both resemblance callbacks.
 */
using System.Runtime.InteropServices;
using System.Text;
using Elrevia.Delphi;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


namespace Elrevia.Vcl.Units
{
	public sealed class StrUtils
	{
		public static TCompareTextProc ResemblesProc;
		public static TCompareTextProc AnsiResemblesProc;
		internal static readonly sbyte[] CSoundexTable;
		static StrUtils()
		{
			ResemblesProc = new TCompareTextProc(SoundexProc);
			AnsiResemblesProc = new TCompareTextProc(SoundexProc);
			CSoundexTable = new sbyte[]
				{
					0, 1, 2, 3, 0, 1, 2, -1, 
					0, 2, 2, 4, 5, 5, 0, 1, 
					2, 6, 2, 3, 0, 1, -1, 2, 
					0, 2, 0, 0, 0, 0, 0, 0, 
					0, 1, 2, 3, 0, 1, 2, -1, 
					0, 2, 2, 4, 5, 5, 0, 1, 
					2, 6, 2, 3, 0, 1, -1, 2, 
					0, 2
				};
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			TRuntimeHelpersHelper.RunClassConstructor(typeof(SysUtils).TypeHandle);
			Initialize();
		}

		public static string DupeString([In] string AText, int ACount)
		{
			string _Result;
			// The capacity is length times count, and it is 0 when AText is null or ACount is not
			// positive.
			StringBuilder _Builder = new StringBuilder((AText != null ? AText.Length : 0) * (ACount > 0 ? ACount : 0));
			// A zero or negative count returns an empty string.
			if (ACount > 0)
			{
				do
				{
					_Builder.Append(AText);
					ACount--;
				} while (ACount > 0);
			}
			_Result = _Builder.ToString();
			return _Result;
		}

		internal static int SoundexCode(int AChar)
		{
			int _Result = 0;
			// Only characters 65 through 122 are looked up, and the 58 table entries cover exactly
			// that span. Any other character gets code 0.
			if (AChar >= 65 && AChar <= 122)
			{
				_Result = CSoundexTable[AChar - 65];
			}
			return _Result;
		}

		public static string Soundex([In] string AText, [DefaultParameterValue(TSoundexLength.slFour)] TSoundexLength ALength)
		{
			int _Code, _i, _j, _PrevCode;
			string _Result = "";
			if (Elrevia.Delphi.Units.System.fu(AText, "") != 0)
			{
				// The first character is kept, upper-cased, as the leading letter. Its code seeds
				// _PrevCode, so an immediately following letter with the same code adds no digit.
				_Result = Elrevia.Delphi.Units.System.ge(Elrevia.Delphi.Units.System.UpCase(AText[0]));
				_PrevCode = StrUtils.SoundexCode(AText[0]);
				_i = (AText != null ? AText.Length : 0);
				_j = 2;
				// _j is a 1-based position starting at the second character, and _i is raised by
				// one so the loop covers the last character. For a 5-character text, _j runs 2, 3,
				// 4, 5.
				if (_i >= _j)
				{
					_i++;
					do
					{
						_Code = StrUtils.SoundexCode(AText[_j - 1]);
						// A digit is appended only for a positive code that differs from the
						// previous one. The loop stops as soon as the result reaches ALength
						// characters.
						if (_Code > 0 && _Code != _PrevCode)
						{
							_Result = _Result + SysUtils.IntToStr(_Code);
							if ((_Result != null ? _Result.Length : 0) == (int)ALength)
								break;
						}
						// A -1 entry leaves _PrevCode unchanged, so equal codes on either side of
						// it are still merged. A 0 code resets it, so a repeat after it is written
						// again.
						if (_Code != -1)
						{
							_PrevCode = _Code;
						}
						_j++;
					} while (_j != _i);
				}
				// A result shorter than ALength has ALength zeros appended before fz is applied.
				if ((_Result != null ? _Result.Length : 0) < (int)ALength)
					_Result = Elrevia.Delphi.Units.System.fz(_Result + DupeString("0", (int)ALength), 1, (int)ALength);
			}
			return _Result;
		}

		public static bool SoundexSimilar([In] string AText, [In] string AOther, [DefaultParameterValue(TSoundexLength.slFour)] TSoundexLength ALength)
		{
			bool _Result = (Elrevia.Delphi.Units.System.fu(StrUtils.Soundex(AText, ALength), StrUtils.Soundex(AOther, ALength)) == 0);
			return _Result;
		}

		public static bool SoundexProc([In] string AText, [In] string AOther)
		{ return StrUtils.SoundexSimilar(AText, AOther, TSoundexLength.slFour); }

		/// <summary>
		/// Initialize has no body, so the static constructor's work is all the setup this class
		/// performs.
		/// </summary>
		public static void Initialize()
		{
		}

		private class TypeAliases
		{
			private TSoundexLength TSoundexLength;

			private TCompareTextProc TCompareTextProc;
		}
	}
}

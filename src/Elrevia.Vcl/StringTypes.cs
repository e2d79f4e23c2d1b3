/*
 * Declares option types for string routines: replace options, a Soundex length range, and a
 * text-comparison callback.
 */
using System;
using Elrevia.Delphi;
namespace Elrevia.Vcl
{
	public enum TReplaceFlag : byte
	{
		rfReplaceAll = 0,
		rfIgnoreCase = 1,
	}

	[TSubrange]
	[TUInt32Subrange(1u, 2147483647u, typeof(uint))]
	public enum TSoundexLength : uint
	{
		MinValue = 1u,
		slFour = 4u,
		MaxValue = 2147483647u,
	}

	[System.SerializableAttribute]
	[System.FlagsAttribute]
	[TSetElementType(typeof(TReplaceFlag))]
	public enum TReplaceFlags : byte
	{
		/// <summary>
		/// The set uses bit value 1 shl ordinal, so rfIgnoreCase (ordinal 1 in TReplaceFlag) is bit
		/// 2 here.
		/// </summary>
		rfReplaceAll = 1,
		rfIgnoreCase = 2,
	}

	public delegate bool TCompareTextProc(string AText, string AOther);
}

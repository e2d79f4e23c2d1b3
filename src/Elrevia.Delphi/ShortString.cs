/*
 * Value type around a byte array that converts implicitly to and from byte[] without copying and
 * turns into plain or formatted text through ShortStringToString and FormatShortString on
 * Units.System.
 */
using System;
using System.Runtime.InteropServices;

namespace Elrevia.Delphi
{
	[StructLayout(LayoutKind.Auto)]
    public struct ShortString: IFormattable
    {
        public ShortString(byte[] Value)
        {
            Data = Value;
        }

        public static implicit operator ShortString(byte[] Value)
        {
            ShortString result = new ShortString();
            result.Data = Value;
            return result;
        }

        public static implicit operator byte[](ShortString Value)
        {
            return Value.Data;
        }

        public override string ToString()
        {
            return Units.System.ShortStringToString(Data);
        }

        public string ToString(string AFormat, IFormatProvider AProvider)
        {
            return Units.System.FormatShortString(Data, AFormat, AProvider);
        }

        /// <summary>
        /// Null on a default instance.
        /// </summary>
        public byte[] Data;
    }
}

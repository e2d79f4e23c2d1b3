/*
 * Attribute for structs carrying one byte-sized Size, set through the constructor and read back
 * through the read-only property.
 */
using System;

namespace Elrevia.Delphi
{
    [AttributeUsage(AttributeTargets.Struct)]
    [TUnitName("Elrevia.Delphi.System")]
    public class TShortStringAttribute : Attribute
    {
        public byte Size
        {
            get
            {
                return FSize;
            }
        }

        public TShortStringAttribute(byte Size)
        {
            FSize = Size;
        }

        private byte FSize;
    }
}

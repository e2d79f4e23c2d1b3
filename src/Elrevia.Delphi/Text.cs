/*
 * Implements file-style text input and output over a TextReader or TextWriter, with Mode deciding
 * what may run: the character, line and SeekEoln reads need Mode 55217 and the writes need the
 * bits of 55218, otherwise SetInOutRes records 104 or 105 and nothing moves. TextFileFactory.Open
 * must run first, since it creates the stream and sets Mode; Close releases it and sets Mode to
 * 55216. The number readers skip blanks with SeekEof, collect one non-blank token and parse it,
 * recording 106 on failure. Character 26 stops input scans and is what ReadWideChar returns at end
 * of stream.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace Elrevia.Delphi
{
    [TUnitName("Elrevia.Delphi.System")]
    public class Text
    {
        /// <summary>
        /// Open sets this to the requested mode and Close to 55216; the read and write methods test
        /// it before touching Reader or Writer.
        /// </summary>
        public ushort Mode;
        public ushort Flags;
        public ITextDeviceFactory Factory;

        public TextReader Reader;
        public TextWriter Writer;
        public static TTextLineBreakStyle DefaultTextLineBreakStyle = TTextLineBreakStyle.tlbsCRLF;
        public string Filename;

        public void Flush()
        {
            if (this.Writer != null)
                this.Writer.Flush();
        }

        /// <summary>
        /// False when no reader is set, so a file opened for writing never reports end of file.
        /// </summary>
        public bool Eof()
        {
            return ((this.Reader != null) && (this.Reader.Peek() == -1));
        }

        public bool Eoln()
        {
            bool result = false;
            // No reader gives false; an exhausted reader gives true, as does a next character of
            // '\n', '\r' or 26. Only Peek is used, so nothing is consumed.
            if (Reader != null)
            {
                int lastch = Reader.Peek();
                if (lastch != -1)
                {
                    switch ((char)lastch)
                    {
                        case '\n':
                        case '\r':
                        case '\x1a':
                            result = true;
                            return result;
                    }
                    result = false;
                }
                else
                    result = true;
            }
            return result;
        }

        /// <summary>
        /// Consumes blanks (every character up to space, except 26) and reports whether 26 or end
        /// of stream comes next; "  \t7" skips three and returns false with '7' unread. Reader must
        /// be set, as it is used unchecked.
        /// </summary>
        public bool SeekEof()
        {
            int n = Reader.Peek();
            char ch = (char)n;
            while ((((ch != '\x001a') && (ch <= ' ')) && (n != -1)))
            {
                Reader.Read();
                n = Reader.Peek();
                ch = (char)n;
            }

            return ((ch == '\x001a') || (n == -1));
        }

        public bool SeekEoln()
        {
            bool result = false;
            // Blanks other than '\n', '\r' and 26 are consumed; the result is true only when one
            // of those three, or end of stream (mapped to 26), comes next, and a non-blank next
            // character gives false and stays unread.
            if (Mode == 55217)
            {
                int n = Reader.Peek();
                char ch = (n == -1) ? '\x001a' : (char)n;
                if (ch <= ' ')
                {
                    do
                    {
                        if ((ch == '\n') || (ch == '\r') || (ch == '\x001a'))
                        {
                            result = true;
                            break;
                        }
                        Reader.Read();
                        n = Reader.Peek();
                        ch = (n == -1) ? '\x001a' : (char)n;
                    }
                    while (ch <= ' ');
                }
            }
            else
                Units.System.SetInOutRes(104);
            return result;
        }

        public AnsiChar ReadAnsiChar()
        {
            // Narrows to the low byte, so a char above 255 loses its high bits: U+0141 becomes
            // 0x41.
            return (AnsiChar)((byte)this.ReadWideChar());
        }

        public char ReadWideChar()
        {
            char result;
            if (Mode == 55217)
            {
                // End of stream comes back as character 26, indistinguishable from a real 26 in
                // the text.
                int nextch = Reader.Read();
                if (nextch == -1)
                {
                    result = (char)26;
                }
                else
                {
                    result = (char)nextch;
                }
            }
            else
            {
                Units.System.SetInOutRes(104);
                result = (char)26;
            }
            return result;
        }

        public int ReadInteger()
        {
            int result;
            int Ch;
            // If SeekEof reports the end, Read takes the 26 or -1 it stopped on and the check
            // below returns 0; otherwise Peek then Read consume the token's first character, so "
            // 42 x" leaves Ch = '4'.
            if (this.SeekEof())
            {
                Ch = this.Reader.Read();
            }
            else
            {
                Ch = this.Reader.Peek();
                this.Reader.Read();
            }
            if (((ushort)Ch != 26) && (Ch != -1))
            {
                StringBuilder builder = new StringBuilder(0x20);
                builder.Append((char)Ch);
                int Count = 1;
                // Appends while the next character is above space, which also stops at 26, line
                // breaks and end (-1); "  42 x" yields "42". The break fires when Count reaches
                // 33, capping the token there and leaving the rest unread.
                while (this.Reader.Peek() > 0x20)
                {
                    builder.Append((char)this.Reader.Read());
                    Count++;
                    if (Count > 0x20)
                    {
                        break;
                    }
                }
                int code = 0;
                result = Units.System.Val(builder.ToString(), ref code);
                // A nonzero code records 106, but whatever Val returned is still the result.
                if (code != 0)
                {
                    Units.System.SetInOutRes(106);
                }
                return result;
            }
            result = 0;
            return result;
        }

        public long ReadInt64()
        {
            long result;
            int Ch;
            // Same token scan as ReadInteger, parsed with ValInt64.
            if (this.SeekEof())
            {
                Ch = this.Reader.Read();
            }
            else
            {
                Ch = this.Reader.Peek();
                this.Reader.Read();
            }
            if (((ushort)Ch != 26) && (Ch != -1))
            {
                StringBuilder builder = new StringBuilder(0x20);
                builder.Append((char)Ch);
                int Count = 1;
                while (this.Reader.Peek() > 0x20)
                {
                    builder.Append((char)this.Reader.Read());
                    Count++;
                    if (Count > 0x20)
                    {
                        break;
                    }
                }
                int code = 0;
                result = Units.System.ValInt64(builder.ToString(), ref code);
                if (code != 0)
                {
                    Units.System.SetInOutRes(106);
                }
                return result;
            }
            result = 0L;
            return result;
        }

        public ulong ReadUInt64()
        {
            ulong result;
            int Ch;
            // Same token scan as ReadInteger, parsed with ValUInt64.
            if (this.SeekEof())
            {
                Ch = this.Reader.Read();
            }
            else
            {
                Ch = this.Reader.Peek();
                this.Reader.Read();
            }
            if (((ushort)Ch != 26) && (Ch != -1))
            {
                StringBuilder builder = new StringBuilder(0x20);
                builder.Append((char)Ch);
                int Count = 1;
                while (this.Reader.Peek() > 0x20)
                {
                    builder.Append((char)this.Reader.Read());
                    Count++;
                    if (Count > 0x20)
                    {
                        break;
                    }
                }
                int code = 0;
                result = Units.System.ValUInt64(builder.ToString(), ref code);
                if (code != 0)
                {
                    Units.System.SetInOutRes(106);
                }
                return result;
            }
            result = 0UL;
            return result;
        }

        public AnsiString ReadAnsiString()
        {
            AnsiString result = new AnsiString();
            result.Data = Units.System.StringToAnsi(this.ReadWideString());
            return result;
        }

        public string ReadWideString()
        {
            string result;
            if (Mode == 55217)
            {
                var sb = new StringBuilder(256);
                int Ch = Reader.Peek();
                // Stops before '\r' or '\n' and leaves it unread, so ReadLn is needed to reach the
                // next line; 26 does not stop it. On an exhausted reader Read gives -1 and the
                // result is empty.
                while (((Ch != 10) && (Ch != 13)))
                {
                    Ch = Reader.Read();
                    if (Ch == -1)
                    {
                        break;
                    }
                    sb.Append((char)Ch);
                    Ch = Reader.Peek();
                }
                result = sb.ToString();
            }
            else
            {
                Units.System.SetInOutRes(104);
                result = "";
            }
            return result;
        }

        public ShortString ReadShortString(int maxLen)
        {
            ShortString result;
            // Both buffers hold 256 bytes; AnsiCopy is given start 1 and count maxLen,
            // AnsiToShortString a limit of 255, and CopyShortString moves the converted bytes into
            // result.Data.
            result.Data = new byte[256];
            byte[] src = Units.System.AnsiCopy(this.ReadAnsiString().Data, 1, maxLen);
            byte[] dst = new byte[256];
            Units.System.AnsiToShortString(ref dst, 0xff, src);
            Units.System.CopyShortString(ref result.Data, dst);
            return result;
        }

        public double ReadFloat()
        {
            double result;
            int Ch;
            if (this.SeekEof())
            {
                Ch = this.Reader.Read();
            }
            else
            {
                Ch = this.Reader.Peek();
                this.Reader.Read();
            }
            if (((ushort)Ch != 26) && (Ch != -1))
            {
                // Same scan with the cap at 65 characters, parsed in the invariant culture so '.'
                // is the decimal separator; on failure TryParse leaves result 0 and 106 is
                // recorded.
                StringBuilder builder = new StringBuilder(0x40);
                builder.Append((char)Ch);
                int Count = 1;
                while (this.Reader.Peek() > 0x20)
                {
                    builder.Append((char)this.Reader.Read());
                    Count++;
                    if (Count > 0x40)
                    {
                        break;
                    }
                }
                if (!TDoubleHelper.TryParse(builder.ToString(), NumberStyles.Float | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo, out result))
                {
                    Units.System.SetInOutRes(106);
                }
                return result;
            }
            result = 0.0;
            return result;
        }

        public void ReadLn()
        {
            if (Mode == 55217)
            {
                // Discards the rest of the current line including its break, the usual step after
                // ReadWideString.
                Reader.ReadLine();
            }
            else
            {
                Units.System.SetInOutRes(104);
            }
        }

        public Text WriteAnsiChar(AnsiChar Ch, int Width)
        {
            WriteWideChar((char)(byte)Ch, Width);
            return this;
        }

        public Text WriteWideChar(char Ch, int Width)
        {
            // Passes for 55218 and 55219, since 55219 & 55218 equals 55218, but not for 55217 or
            // 55216.
            if ((Mode & 55218) == 55218)
            {
                // Right-aligns in Width columns: Width 3 writes two spaces, then the character.
                if (Width > 1)
                {
                    WriteSpaces(Width - 1);
                }
                Writer.Write(Ch);
            }
            else
            {
                Units.System.SetInOutRes(105);
            }
            return this;
        }

        public Text WriteBoolean(bool Val, int Width)
        {
            return Val ? WriteWideString("True", Width) : WriteWideString("False", Width);
        }

        public void WriteLn()
        {
            if ((Mode & 55218) == 55218)
            {
                // Writes the writer's line terminator and flushes; it is the only write method
                // here that flushes.
                Writer.WriteLine();
                Writer.Flush();
            }
            else
            {
                Units.System.SetInOutRes(105);
            }
        }

        public Text WriteInteger(int Val, int Width)
        {
            return this.WriteWideString(Convert.ToString(Val), Width);
        }

        public Text WriteWideString([In] string S, int Width)
        {
            if ((Mode & 55218) == 55218)
            {
                // Right-aligns: "ab" with Width 5 gets three leading spaces; a longer string gives
                // a nonpositive count and no padding, and null counts as length 0.
                if (Width > 0)
                {
                    WriteSpaces(Width - ((S != null) ? S.Length : 0));
                }
                Writer.Write(S);
            }
            else
            {
                Units.System.SetInOutRes(105);
            }
            return this;
        }

        public Text WriteAnsiString([In] AnsiString S, int Width)
        {
            WriteWideString(Units.System.AnsiToString(S.Data), Width);
            return this;
        }

        public Text WriteShortString([In] ShortString s, int Width)
        {
            WriteWideString(Units.System.ShortStringToString(s.Data), Width);
            return this;
        }

        public Text WriteFloat(double Val, int Width, int Prec)
        {
            // Composite formatting pads to Width itself, in the current culture: 3.14159 with
            // Width 8 and Prec 2 gives "    3.14", so the outer pad adds nothing; a negative Width
            // left-aligns instead.
            if (Prec >= 0)
                return WriteWideString(string.Format("{0," + Width.ToString() + ":F" + Prec.ToString() + "}", Val), Width);
            // A negative Prec selects a scientific custom format whose digit runs come from
            // StringOfChar, then right-aligned by WriteWideString.
            return WriteWideString(Val.ToString("0." + Units.System.StringOfChar('0', 14) + "E+" + Units.System.StringOfChar('0', 4)), Width);
        }

        public Text WriteInt64(long Val, int Width)
        {
            return this.WriteWideString(Convert.ToString(Val), Width);
        }

        public Text WriteUInt64(ulong Val, int Width)
        {
            return this.WriteWideString(Convert.ToString(Val), Width);
        }

        protected internal void WriteSpaces(int Count)
        {
            if (Count > 0)
            {
                Writer.Write(new string(' ', Count));
            }
        }
    }

    /// <summary>
    /// Opens and closes Text objects on disk files through StreamReader and StreamWriter.
    /// </summary>
    internal class TextFileFactory : ITextDeviceFactory
    {
		public int Open(Text t, ushort Mode)
		{
		    int result = 0;
		    // t.Mode is a ushort promoted to int, so any current mode up to 55219 passes,
		    // including 55216 (difference -1); above that nothing opens and t.Mode is unchanged.
		    if (t.Mode - 55217 <= 2)
		    {
		        if (Mode == 55217)
		        {
                    // Reads with Units.System.AnsiEncoding but with byte order mark detection on,
                    // so a file with a mark is decoded by that mark.
                    t.Reader = new StreamReader(t.Filename, Units.System.AnsiEncoding, true);
		            t.Writer = null;
		        }
		        else
		        {
		            if ((Mode & 55218) == 55218)
		            {
		                // Appends only for 55219; 55218 creates or overwrites the file.
		                t.Writer = new StreamWriter(t.Filename, Mode == 55219);
		                t.Reader = null;
		            }
		        }
		        if (result == 0)
		        {
		            // t.Mode takes the requested Mode once the outer test passes.
		            t.Mode = Mode;
		        }
		    }
		    return result;
		}

		public int Close(Text t)
		{
            // The casts require the StreamReader and StreamWriter that Open made; any other reader
            // or writer throws InvalidCastException. Only the base streams are closed, then both
            // fields are cleared and Mode becomes 55216.
            if (t.Reader != null)
                ((StreamReader)t.Reader).BaseStream.Close();
            if (t.Writer != null)
                ((StreamWriter)t.Writer).BaseStream.Close();
		    t.Reader = null;
		    t.Writer = null;
		    t.Mode = 55216;
		    int result = 0;
		    return result;
		}
    }
}

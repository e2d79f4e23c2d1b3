/*
 * Converts between digit strings over a caller-given alphabet and double values, computes a
 * modulo-11 check digit, and trims, delimits or left-pads strings. The methods are static and
 * share no state. BaseToDecimal and DecimalToBase use the private finiteness check to turn a NaN
 * or infinite intermediate into an OverflowException.
 */
namespace UFerramentas.Units
{
  using System;
  using Elrevia.Delphi.Units;
  using Elrevia.Delphi;
  using Elrevia.Vcl.Units;

  public sealed class UFerramentas
  {
    private static bool IsFinite(double Value)
      { return !double.IsNaN(Value) && !double.IsInfinity(Value);
      }

    /// <summary>
    /// Walks pNumero from its last character to its first. Each character's 1-based position in
    /// pBase, minus 1, is its digit, and that digit is weighted by P, which grows by the alphabet
    /// length on each step. For example, "1A" over "0123456789ABCDEF" gives 10*1 + 1*16 = 26.
    /// </summary>
    [return: Extended]
    public static double BaseToDecimal(string pNumero, string pBase)
      { int T; // Integer
        double R; // Extended
        double P; // Extended
        int N; // Integer
        double BaseToDecimal;


        N = pBase == null ? 0 : pBase.Length;
        R = 0;
        P = 1;
        T = pNumero == null ? 0 : pNumero.Length;

        if (T > 0)
          { do
              {
                R = IsFinite(R + (System.Pos(System.ge(pNumero[T - 1]), pBase) - 1) * P) ? (R + (System.Pos(System.ge(pNumero[T - 1]), pBase) - 1) * P) : throw new OverflowException();
                T--;
                P = System.Int(IsFinite(P * N + 0.005) ? (P * N + 0.005) : throw new OverflowException());
              }
            while (T > 0);
          }

        BaseToDecimal = R;
        return BaseToDecimal;
      }
    
    /// <summary>
    /// Weights the values read right to left by 2 up to 9, then restarts at 2. Values 3, 2, 1 give
    /// 6+6+4 = 16, and 16 mod 11 = 5, so the result is "6". Remainders 0 and 1, and an empty or
    /// null Source, give "0".
    /// </summary>
    public static string CalculaDAC11(string Source)
      { int Posicao; // Integer
        int Peso; // Integer
        int t; // Integer
        string Result;


        t = 0;
        Peso = 2;

        Posicao = Source == null ? 0 : Source.Length;

        if (Posicao >= 1)
          { do
              {
                t += Peso * SysUtils.StrToInt(System.fz(Source, Posicao, 1));
                Posicao--;
                if (++Peso == 10)
                  Peso = 2;
              }
            while (Posicao > 0);
          }

        t = t % 11;

        if (t < 2)
          t = 0;
        else
          t = 11-t;

        Result = Convert.ToString(t);
        return Result;
      }
    
    /// <summary>
    /// Builds digits from the least significant one upward: the fractional part of w/N times N is
    /// the digit, plus 1 to index pBase. For example, 26 in base 16 yields 10 ("A") and then 1,
    /// giving "1A". Zero or negative input yields "".
    /// </summary>
    public static string DecimalToBase([Extended] double pDecimal, string pBase)
      { double w; // Extended
        int N; // Integer
        int T; // Integer
        string r; // AnsiString
        string DecimalToBase;


        r = "";
        w = pDecimal;
        N = pBase == null ? 0 : pBase.Length;

        while (w > 0)
          { T = (int)(System.ez(System.Frac(IsFinite(w / N) ? (w / N) : throw new OverflowException()) * N + 0.005) + 1);
            r = String.Concat(System.ge(pBase[T - 1]), r);
            w = System.Int(IsFinite(w / N + 0.005) ? (w / N + 0.005) : throw new OverflowException());
          }

        DecimalToBase = r;
        return DecimalToBase;
      }
    
    public static string IncludeBackslash(string Path)
      { string IncludeBackslash;
        string s; // AnsiString

        // Trimming first keeps trailing spaces from hiding a delimiter that is already there.
        s = SysUtils.Trim(Path);

        if (s[s.Length - 1] != SysUtils.PathDelim)
          s = String.Concat(s, SysUtils.PathDelim);

        IncludeBackslash = s;
        return IncludeBackslash;
      }
    
    public static string PadLeft(string Source, int Len, char Filler)
      { string PadLeft;
        string s; // AnsiString

        s = SysUtils.Trim(Source);

        // A Len of zero or less returns just the trimmed text.
        if (Len > 0)
          { if (System.fu(System.ge(Filler), "") != 0)
              s = String.Concat(System.StringOfChar(Filler, Len - (s == null ? 0 : s.Length)), s);

            if ((s == null ? 0 : s.Length) > Len)
              s = System.fz(s, 1, Len);
          }

        PadLeft = s;
        return PadLeft;
      }
  }
}

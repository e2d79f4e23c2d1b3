/*
 * Holds one TCP client connection in static fields and exchanges ASCII text packages wrapped in an
 * InvPocket XML element. ConnectServer must run first, after remoteIPAddress, iPorta and iTimeout
 * are set, because SendPackage and ReceivePackage use ClientSocket without a null check.
 * ConnectServer, SendPackage, ReceivePackage and DisconnectServer reset hasError and ErrorMessage
 * on entry and set them when a guarded socket call fails. EndOfPackage, GetProcess and GetTagData
 * inspect received text, while Wrapping and WrapTag build outgoing text.
 */
namespace UNet.Units
{
  using System;
  using Elrevia.Delphi.Units;
  using Elrevia.Delphi;
  using Elrevia.Vcl.Units;
  using UFerramentas.Units;
  using System.Text;
  using System.Net.Sockets;
  using System.Net;

  public sealed class UNet
  {
    /// <summary>
    /// Shared by all the network methods; ConnectServer closes and replaces it on every call.
    /// </summary>
    public static Socket ClientSocket; // Socket
    public static IPAddress remoteIPAddress; // IPAddress
    public static IPEndPoint remoteEndPoint; // IPEndPoint
    public static ushort iPorta; // Word
    public static ushort iBuffer; // Word
    public static uint iTimeout; // DWord
    public static bool hasError; // Boolean
    public static bool TimeoutSupported; // Boolean
    public static string ErrorMessage; // AnsiString
    public static string InBuffer; // AnsiString
    public static string OutBuffer; // AnsiString

    /// <summary>
    /// GetProcess tests these names in order and hard-codes 7 as their count.
    /// </summary>
    internal static readonly string[] Processos = { "Conectar", "Erro", "Carregar", "Consulta", "Produtos", "Locais", "Contagem" };
    
    public static void ClearBuffer(ref byte[] Buffer)
      { int s; // Integer
        int I; // Integer

        I = 0;
        s = Buffer == null ? -1 : Buffer.Length - 1;

        if (s >= I)
          { do
              {
                I++;

                Buffer[I - 1] = 0;
              }
            while (I <= s);
          }
      }
    
    public static bool ConnectServer()
      { bool ConnectServer;


        hasError = false;
        ErrorMessage = "";
        if (ClientSocket != null)
          ClientSocket.Close();
        ClientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        // The endpoint is built outside the try, so a null remoteIPAddress throws to the caller.
        // The socket is IPv4, so an address of another family fails in Connect and sets hasError.
        remoteEndPoint = new IPEndPoint(remoteIPAddress, iPorta);

        try
          { ClientSocket.Connect(remoteEndPoint);

            // If the timeouts, given in milliseconds, cannot be set, the connection stays open and
            // only TimeoutSupported is cleared.
            try
              { ClientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, (int)iTimeout);
                ClientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, (int)iTimeout);
                TimeoutSupported = true;
              }
            catch (Exception)
              { TimeoutSupported = false;
              }
          }
        catch (Exception)
          { hasError = true;
            ErrorMessage = "InvPPC não conectado!";
          }

        ConnectServer = ClientSocket.Connected;
        return ConnectServer;
      }

    public static bool IsServerConnected()
      { bool IsServerConnected;

        if (!(ClientSocket == null || ClientSocket.Connected != true))
          IsServerConnected = true;
        else
          IsServerConnected = false;

        return IsServerConnected;
      }
    
    public static void SendPackage(string sData, int iBuffer)
      { byte[] Buffer; // TBytes

        hasError = false;
        ErrorMessage = "";

        if (ClientSocket.Connected)
          { Buffer = Encoding.ASCII.GetBytes(sData);

            try
              { ClientSocket.Send(Buffer);
              }
            catch (Exception)
              { hasError = true;
                ErrorMessage = "Falha no envio de pacote!";
              }
          }
      }
    
    public static string ReceivePackage(int iBuffer)
      { byte[] Buffer; // TBytes
        string t; // AnsiString
        string ReceivePackage;


        hasError = false;
        ErrorMessage = "";
        t = "";

        if (ClientSocket.Connected)
          { if (iBuffer < 0)
              iBuffer = 0;

            Buffer = new byte[iBuffer];
            ClearBuffer(ref Buffer);

            // Each call reads at most iBuffer bytes, so a longer package needs repeated calls. A 0
            // from Receive, as after the peer shuts down, closes the socket and leaves t empty.
            try
              { if (ClientSocket.Receive(Buffer) == 0)
                  ClientSocket.Close(); // conexao encerrada pelo InvPPC
                t = System.CharArrayToString(Encoding.ASCII.GetChars(Buffer));
                // Strips the NUL characters left in the unfilled part of the buffer.
                t = SysUtils.StringReplace(t, "\0", "", Elrevia.Vcl.TReplaceFlags.rfReplaceAll | Elrevia.Vcl.TReplaceFlags.rfIgnoreCase);
              }
            catch (Exception)
              { hasError = true;
                ErrorMessage = "Falha no recebimento de pacote!";
              }
          }

        ReceivePackage = t;
        return ReceivePackage;
      }
    
    public static void DisconnectServer()
      {
        hasError = false;
        ErrorMessage = "";

        if (IsServerConnected())
          {
            try
              { ClientSocket.Close();
              }
            catch (Exception)
              { hasError = true;
                ErrorMessage = "Falha ao desconectar!";
              }
          }
      }
    
    public static bool EndOfPackage(string Package)
      { bool EndOfPackage;

        // The second test also matches the empty element that Wrapping sends when it has no data.
        if (System.Pos("</InvPocket>", Package) > 0 || System.Pos("<InvPocket/>", Package) > 0 || System.Pos("\u0004", Package) > 0)
          EndOfPackage = true;
        else
          EndOfPackage = false;

        return EndOfPackage;
      }

    public static string GetProcess(string Package)
      { int N; // Integer
        string Result; // AnsiString
        string GetProcess;


        Result = "";
        N = 0;

        // Keeps the first match in Processos order, not the one that comes earliest in the
        // package.
        do {
          if (Result == "" && System.Pos("<" + Processos[N], Package) > 0)
            Result = Processos[N];

          N++;
        } while (N != 7);

        GetProcess = Result;
        return GetProcess;
      }
    
    public static string GetTagData(string Tag, string Package)
      { int I; // Integer
        int J; // Integer
        string GetTagData;

        I = System.Pos("<" + Tag, Package);

        if (I > 0)
          I += System.Pos(">", System.fz(Package, I, (Package == null ? 0 : Package.Length) - I + 1));

        J = System.Pos("</" + Tag, Package);

        if (J > I)
          GetTagData = System.fz(Package, I, J - I);
        else
          GetTagData = "";

        return GetTagData;
      }
    
    public static string Wrapping(string Data)
      { string Wrapping;

        if (!string.IsNullOrEmpty(Data))
          Wrapping = "<?xml version=\"1.0\" standalone=\"yes\"?>" + WrapTag("InvPocket", Data);
        else
          Wrapping = "<?xml version=\"1.0\" standalone=\"yes\"?><InvPocket/>";

        return Wrapping;
      }
    
    /// <summary>
    /// Gives null, not "", for null or empty Data; C# string concatenation treats that null as
    /// empty.
    /// </summary>
    public static string WrapTag(string Tag, string Data)
      { string WrapTag = default;

        if (!string.IsNullOrEmpty(Data))
          WrapTag = "<" + Tag + ">" + Data + "</" + Tag + ">";

        return WrapTag;
      }
  }
}

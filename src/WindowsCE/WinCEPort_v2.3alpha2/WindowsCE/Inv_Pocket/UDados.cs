using System;
using System.Runtime.InteropServices;

using Garvezo.WindowsCE;

namespace UDados
{
    [StructLayout(LayoutKind.Auto)]
    public struct g
    {
        public string Servidor;
        public int Porta;
        public int Buffer;
        public int Timeout;
        public string TermIdent;
        public string Legenda;
        public string Numero;
        public string Contagem;
        public string Produto;
        public string Sumario;
        public string AutoEnter;

        static g()
        {
            Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UDados.Units.UDados).TypeHandle);
        }
    }
}

using System;
using System.Runtime.InteropServices;
using Elrevia.Delphi;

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

    [StructLayout(LayoutKind.Auto)]
    public struct h
    {
        public string Codigo;
        public string Nome;

        static h()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof(UDados.Units.UDados).TypeHandle);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    public struct i
    {
        public string Codigo;
        public int Quantidade;
        public string Data;
        public string Hora;

        static i()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof(UDados.Units.UDados).TypeHandle);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    public struct j
    {
        public string Autorizacao;
        public string Registro;

        static j()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof(UDados.Units.UDados).TypeHandle);
        }
    }
}

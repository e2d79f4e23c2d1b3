/*
 * Declares the record types shared through the UDados unit: parameters, product, count line and
 * licence. Each static constructor runs the UDados.Units.UDados class constructor, so that unit's
 * static state is set up before any of these records is first touched. LayoutKind.Auto lets the
 * runtime order the fields, so the records have no fixed native layout.
 */
using System;
using System.Runtime.InteropServices;
using Elrevia.Delphi;

using Garvezo.WindowsCE;

namespace UDados
{
    [StructLayout(LayoutKind.Auto)]
    public struct TRegParametros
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

        static TRegParametros()
        {
            Elrevia.Delphi.TRuntimeHelpersHelper.RunClassConstructor(typeof(UDados.Units.UDados).TypeHandle);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    public struct TRegProdutos
    {
        public string Codigo;
        public string Nome;

        static TRegProdutos()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof(UDados.Units.UDados).TypeHandle);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    public struct TRegContagem
    {
        public string Codigo;
        public int Quantidade;
        /// <summary>
        /// In the stored files, Data is yyyy-MM-dd text and Hora is HH:mm:ss text, as the tests
        /// read them back.
        /// </summary>
        public string Data;
        public string Hora;

        static TRegContagem()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof(UDados.Units.UDados).TypeHandle);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    public struct TRegLicenca
    {
        public string Autorizacao;
        public string Registro;

        static TRegLicenca()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof(UDados.Units.UDados).TypeHandle);
        }
    }
}

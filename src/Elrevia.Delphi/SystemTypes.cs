/*
 * Declares the contracts that pluggable runtime pieces implement: an interface pair for opening
 * and closing Text devices, a notice before an object is freed, a reflection lookup of methods by
 * name, and callback signatures.
 */
using System;
using System.Reflection;
namespace Elrevia.Delphi
{
	public enum TTextLineBreakStyle : byte
	{
		tlbsLF = 0,
		tlbsCRLF = 1,
	}

	public interface ITextDeviceFactory
	{
		int Open(Text t, ushort Mode);
	
		int Close(Text t);
	}

	public interface IFreeNotify
	{
		void BeforeFree();
	}

	public interface IProxySystemSupport
	{
		bool GetMethodAddress([TAliasTypeAttribute(typeof(TClass))] TClass AClass, [System.Runtime.InteropServices.InAttribute] string AName, out System.Reflection.MemberInfo ACode);
	}

	public delegate void _FinalizeHandler();

	public delegate void TVCLFreeNotify(object AInstance);

	public delegate string TVCLGetClassName(System.Type AType, string ASuggestedName);
}

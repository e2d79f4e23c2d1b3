/*
 * Declares sequential structs, packed to 1 byte, that follow the Win32 OSVERSIONINFO and CPINFO
 * layouts and size their inline string and arrays through Elrevia.Vcl's MarshalAs attribute. The
 * static constructor of _cpinfo first runs the VclCF Windows unit's class constructor.
 * __Initialize__ allocates the arrays at their declared sizes, and Clone swaps each array for a
 * copy so that two struct copies stop sharing them.
 */
using System.Runtime.InteropServices;
using Elrevia.Delphi;

namespace Elrevia.VclCF
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct _OSVERSIONINFO
	{
		public int dwOSVersionInfoSize;
		public uint dwMajorVersion;
		public uint dwMinorVersion;
		public uint dwBuildNumber;
		public uint dwPlatformId;
		[Elrevia.Vcl.MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string szCSDVersion;
	}

	public enum _VER_PLATFORM : uint
	{
		VER_PLATFORM_WIN32_NT = 2,
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct _cpinfo
	{
		public uint MaxCharSize;
		[Elrevia.Vcl.MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public byte[] DefaultChar;
		[Elrevia.Vcl.MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
		public byte[] LeadByte;
		static _cpinfo()
		{
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.VclCF.Units.Windows).TypeHandle);  // RunClassConstructor
		}
		public void __Initialize__() // _cpinfo
		{
			LeadByte = (new byte[12]);
			DefaultChar = (new byte[2]);
		}
		/// <summary>
		/// Both arrays must already exist, as they do after __Initialize__, or this throws
		/// NullReferenceException.
		/// </summary>
		public void Clone()
		{
			LeadByte = (byte[]) LeadByte.Clone();
			DefaultChar = (byte[]) DefaultChar.Clone();
		}
	}
}

using System.Runtime.InteropServices;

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
}

/*
 * Declares coredll.dll imports for message formatting, version queries, system metrics, beeps and
 * virtual memory. GetVersionEx wraps the raw import through unmanaged memory. The static
 * constructor first runs the class constructors of System, Types and CFUtils.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Elrevia.Delphi;
using Elrevia.Vcl;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


namespace Elrevia.VclCF.Units
{
	internal sealed class Windows
	{
		/// <summary>
		/// SetLastError is true on each import, so the Win32 error code from a failed call stays
		/// available to managed code afterwards.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint = "FormatMessage", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern uint FormatMessage(uint dwFlags, IntPtr lpSource, uint dwMessageId, uint dwLanguageId, StringBuilder lpBuffer, uint nSize, IntPtr Arguments);
		[DllImport("coredll.dll", EntryPoint = "GetVersionEx", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern LongBool _GetVersionEx(IntPtr lpVersionInformation);
		[DllImport("coredll.dll", EntryPoint = "GetSystemMetrics", SetLastError = true)]
		internal static extern int GetSystemMetrics(int nIndex);
		[DllImport("coredll.dll", EntryPoint = "MessageBeep", SetLastError = true)]
		internal static extern LongBool MessageBeep(uint uType);
		[DllImport("coredll.dll", EntryPoint = "VirtualAlloc", SetLastError = true)]
		internal static extern IntPtr VirtualAlloc(IntPtr lpvAddress, uint dwSize, uint flAllocationType, uint flProtect);
		[DllImport("coredll.dll", EntryPoint = "VirtualFree", SetLastError = true)]
		internal static extern LongBool VirtualFree(IntPtr lpAddress, uint dwSize, uint dwFreeType);
		static Windows()
		{
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.Vcl.Units.Types).TypeHandle);
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Elrevia.Vcl.Units.CFUtils).TypeHandle);
			Initialize();
		}

		internal static LongBool GetVersionEx(ref _OSVERSIONINFO lpVersionInformation)
		{
			LongBool _Result;
			// The buffer is sized from dwOSVersionInfoSize, so the caller must set that field
			// before calling.
			IntPtr _ptr = TMarshalHelper.AllocHGlobal(lpVersionInformation.dwOSVersionInfoSize);
			try
			{
				// The structure is copied in first so the API can read the size field the caller
				// supplied.
				TMarshalHelper.StructureToPtr(lpVersionInformation, _ptr, false);
				_Result = _GetVersionEx(_ptr);
				// The filled structure is copied back into the ref parameter whatever _Result
				// says.
				lpVersionInformation = (_OSVERSIONINFO)TMarshalHelper.PtrToStructure(_ptr, typeof(_OSVERSIONINFO));
			}
			finally
			{
				// Freeing in finally releases the buffer even if marshaling or the call throws.
				TMarshalHelper.FreeHGlobal(_ptr);
			}
			return _Result;
		}

		internal static void Initialize()
		{
		}

		/// <summary>
		/// Each field pairs a Windows or Delphi type name with the managed type it maps to, for
		/// example BOOL to LongBool and TOSVersionInfo to _OSVERSIONINFO.
		/// </summary>
		private class TypeAliases
		{
			private LongBool BOOL;

			private IntPtr FARPROC;

			private IntPtr TFarProc;

			private IntPtr PROC_22;

			private _cpinfo _cpinfo;

			private _cpinfo TCPInfo;

			private _cpinfo CPINFO;

			private _OSVERSIONINFO _OSVERSIONINFO;

			private _OSVERSIONINFO TOSVersionInfo;

			private _OSVERSIONINFO OSVERSIONINFO;
		}
	}
}

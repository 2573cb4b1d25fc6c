/*
 * The msi declarations follow the installer API's sequence. A database is opened, a view is opened
 * on a query and executed, and records are fetched one by one. Their fields are read with
 * MsiRecordGetString or MsiRecordGetInteger, and each handle is released with MsiCloseHandle. The
 * advapi32 calls fit the order of opening the process token, looking up a privilege LUID and
 * enabling it, before ExitWindowsEx.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace NativeMethodsNS
{
	/// <summary>
	/// Win32 declarations used by Setup: Windows Installer (msi.dll), windows and shutdown
	/// (user32), version, files, profiles and processes (kernel32), and token privileges
	/// (advapi32). The private constructor blocks instances.
	/// </summary>
	public sealed class CNativeMethods
	{
		private CNativeMethods()
		{}

		/// <summary>
		/// Each msi function declared with a uint result returns this on success; any other value
		/// is a Win32 error code, such as ERROR_MORE_DATA.
		/// </summary>
		public const uint ERROR_SUCCESS = 0;
		/// <summary>
		/// MsiOpenDatabase persist mode: the database is opened read only.
		/// </summary>
		public static readonly IntPtr MSIDBOPEN_READONLY = IntPtr.Zero;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct OSVERSIONINFOEX
		{
			/// <summary>
			/// Must be set to Marshal.SizeOf(typeof(OSVERSIONINFOEX)) before GetVersionEx, which
			/// uses it to tell which structure it was given; a zero size makes the call fail.
			/// </summary>
			public int dwOSVersionInfoSize;
			public int dwMajorVersion;
			public int dwMinorVersion;
			public int dwBuildNumber;
			public int dwPlatformId;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szCSDVersion;
			public short wServicePackMajor;
			public short wServicePackMinor;
			public short wSuiteMask;
			public byte wProductType;
			public byte wReserved;
		}

		/// <summary>
		/// A token privileges block holding one privilege: its LUID and attributes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct TOKEN_PRIVILEGES
		{
			/// <summary>
			/// With Pack = 4 the long Luid sits at offset 4 rather than 8. The fields then lie at
			/// 0, 4 and 12 in a 16-byte block, the native layout with one LUID_AND_ATTRIBUTES
			/// entry, so Count should be 1.
			/// </summary>
			public int Count;
			public long Luid;
			public int Attr;
		}

		// msi.dll

		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern uint MsiOpenDatabase(string szDatabasePath, IntPtr szPersist, ref IntPtr phDatabase);

		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern uint MsiDatabaseOpenView(IntPtr hDatabase, string szQuery, ref IntPtr phView);

		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern uint MsiDatabaseGetPrimaryKeys(IntPtr hDatabase, string szTableName, ref IntPtr phRecord);

		[DllImport("msi.dll")]
		public static extern uint MsiViewExecute(IntPtr hView, IntPtr hRecord);

		/// <summary>
		/// Returns ERROR_NO_MORE_ITEMS (259) after the last record; each fetched record handle
		/// needs its own MsiCloseHandle.
		/// </summary>
		[DllImport("msi.dll")]
		public static extern uint MsiViewFetch(IntPtr hView, ref IntPtr phRecord);

		[DllImport("msi.dll")]
		public static extern uint MsiViewClose(IntPtr hView);

		/// <summary>
		/// On input pcchValueBuf is the buffer size in characters, and on return it is the string
		/// length without the terminating null. ERROR_MORE_DATA means the buffer was too small, and
		/// the count then holds the size needed.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern uint MsiRecordGetString(IntPtr hRecord, int iField, StringBuilder szValueBuf, ref int pcchValueBuf);

		/// <summary>
		/// A null field comes back as int.MinValue (MSI_NULL_INTEGER), not as zero.
		/// </summary>
		[DllImport("msi.dll")]
		public static extern int MsiRecordGetInteger(IntPtr hRecord, int iField);

		[DllImport("msi.dll")]
		public static extern uint MsiCloseHandle(IntPtr hAny);

		/// <summary>
		/// Called with index 0, 1, 2 and so on until ERROR_NO_MORE_ITEMS; the buffer must hold 39
		/// characters, a braced GUID and its null.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern uint MsiEnumProducts(uint iProductIndex, StringBuilder lpProductBuf);

		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern uint MsiEnumRelatedProducts(string lpUpgradeCode, uint dwReserved, uint iProductIndex, StringBuilder lpProductBuf);

		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern uint MsiGetProductInfo(string szProduct, string szProperty, StringBuilder lpValueBuf, ref uint pcchValueBuf);

		[DllImport("msi.dll", CharSet = CharSet.Auto)]
		public static extern uint MsiExtractPatchXMLData(string szPatchPath, int dwReserved, StringBuilder szXMLData, ref int pcchXMLData);

		// user32

		[DllImport("user32", CharSet = CharSet.Auto)]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32")]
		public static extern int GetWindowThreadProcessId(IntPtr hWnd, ref int lpdwProcessId);

		[DllImport("user32")]
		public static extern bool ExitWindowsEx(uint uFlags, uint dwReason);

		// kernel32

		[DllImport("kernel32", CharSet = CharSet.Auto)]
		public static extern bool GetVersionEx(ref OSVERSIONINFOEX osvi);

		[DllImport("kernel32", CharSet = CharSet.Auto)]
		public static extern int GetShortPathName(string lpszLongPath, StringBuilder lpszShortPath, int cchBuffer);

		[DllImport("kernel32", CharSet = CharSet.Auto)]
		public static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault,
			StringBuilder lpReturnedString, uint nSize, string lpFileName);

		[DllImport("kernel32", CharSet = CharSet.Auto)]
		public static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

		[DllImport("kernel32")]
		public static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

		/// <summary>
		/// While the process runs, the exit code read is STILL_ACTIVE (259), so the code is
		/// meaningful only after the process has ended.
		/// </summary>
		[DllImport("kernel32")]
		public static extern bool GetExitCodeProcess(IntPtr hProcess, ref int lpExitCode);

		/// <summary>
		/// Together with GetProcAddress, this lets a caller test whether kernel32 exports a
		/// function, such as IsWow64Process, before calling it.
		/// </summary>
		[DllImport("kernel32", CharSet = CharSet.Auto)]
		public static extern IntPtr GetModuleHandle(string lpModuleName);

		/// <summary>
		/// Export names are plain ANSI on every platform, so no W form exists.
		/// </summary>
		[DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true)]
		public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

		[DllImport("kernel32")]
		public static extern bool IsWow64Process(IntPtr hProcess, out bool Wow64Process);

		[DllImport("kernel32")]
		public static extern bool CloseHandle(IntPtr hObject);

		// advapi32

		[DllImport("advapi32")]
		public static extern int OpenProcessToken(IntPtr ProcessHandle, int DesiredAccess, ref IntPtr TokenHandle);

		[DllImport("advapi32", CharSet = CharSet.Auto)]
		public static extern int LookupPrivilegeValue(string lpSystemName, string lpName, ref long lpLuid);

		[DllImport("advapi32")]
		public static extern int AdjustTokenPrivileges(IntPtr TokenHandle, bool DisableAllPrivileges,
			ref TOKEN_PRIVILEGES NewState, int BufferLength, IntPtr PreviousState, IntPtr ReturnLength);
	}
}

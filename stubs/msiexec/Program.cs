// Stand-in for Windows Installer's msiexec.exe (what Setup starts): installs nothing, but keeps the list of
// installed products that the msi.dll stand-in (stubs/msi) answers from, a tab-separated text file named by
// MSI_PRODUCTS_LIST (default ~/.mono/msi/products.txt):
//   P <ProductCode> <UpgradeCode> <ProductVersion> <ProductLanguage> <ProductName>   (installed product)
//   X <PatchCode> <ProductCode> <patch file>                                         (applied patch)
// /i pkg.msi [options] [PROP=VALUE ...]  reads the package's Property table through msi.dll and records it;
//                                        the installed products its Upgrade table finds are removed (major upgrade)
// /x {ProductCode}                       removes the product and its patches (1605 when it is not installed)
// /p patch.msp                           records the patch on the installed product its TargetProduct table
//                                        names and sets that product's version to UpdatedVersion (1642 if none)
// /l*v log (any /l form)                 writes what it did to the log
// It ends with 0, or with the code the property STANDIN_EXITCODE asks for (command line first, then the
// package's Property table), e.g. 3010 (done, restart needed: recorded) or 1602 (cancelled: nothing recorded).
// It leaves its exit code in EXITCODE_DIR/<pid> (default ~/.mono/exitcodes) for the kernel32 stand-in, and then
// holds a hidden X11 window of class MsiHiddenWindow carrying its pid for a moment, as msiexec does while it works;
// once a watcher has found that window, until the watcher waits on the process.
// Its file version is the Windows Installer version it stands for.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

[assembly: AssemblyTitle("Windows Installer stand-in")]
[assembly: AssemblyVersion("5.0.0.0")]
[assembly: AssemblyFileVersion("5.0.0.0")]

namespace MsiExecStandIn
{
	internal static class Program
	{
		[DllImport("msi.dll")]
		private static extern uint MsiOpenDatabase(string Path, IntPtr Persist, ref IntPtr Db);
		[DllImport("msi.dll")]
		private static extern uint MsiDatabaseOpenView(IntPtr Db, string Query, ref IntPtr View);
		[DllImport("msi.dll")]
		private static extern uint MsiViewExecute(IntPtr View, IntPtr Rec);
		[DllImport("msi.dll")]
		private static extern uint MsiViewFetch(IntPtr View, ref IntPtr Rec);
		[DllImport("msi.dll")]
		private static extern uint MsiRecordGetString(IntPtr Rec, int Field, StringBuilder Buf, ref int Len);
		[DllImport("msi.dll")]
		private static extern uint MsiCloseHandle(IntPtr Any);

		[DllImport("libX11.so.6")]
		private static extern IntPtr XOpenDisplay(string Name);
		[DllImport("libX11.so.6")]
		private static extern UIntPtr XDefaultRootWindow(IntPtr Dpy);
		[DllImport("libX11.so.6")]
		private static extern UIntPtr XCreateSimpleWindow(IntPtr Dpy, UIntPtr Parent, int X, int Y, uint W, uint H, uint Border, UIntPtr BorderPixel, UIntPtr Background);
		[DllImport("libX11.so.6")]
		private static extern int XSetClassHint(IntPtr Dpy, UIntPtr Win, ref XClassHint Hint);
		[DllImport("libX11.so.6")]
		private static extern UIntPtr XInternAtom(IntPtr Dpy, string Name, bool OnlyIfExists);
		[DllImport("libX11.so.6")]
		private static extern int XChangeProperty(IntPtr Dpy, UIntPtr Win, UIntPtr Property, UIntPtr Type, int Format, int Mode, ref UIntPtr Data, int Count);
		[DllImport("libX11.so.6")]
		private static extern int XFlush(IntPtr Dpy);
		[DllImport("libX11.so.6")]
		private static extern int XCloseDisplay(IntPtr Dpy);
		[DllImport("libX11.so.6")]
		private static extern int XDestroyWindow(IntPtr Dpy, UIntPtr Win);
		[DllImport("libX11.so.6")]
		private static extern int XSync(IntPtr Dpy, bool Discard);
		[DllImport("libX11.so.6")]
		private static extern int XGrabServer(IntPtr Dpy);
		[DllImport("libX11.so.6")]
		private static extern int XUngrabServer(IntPtr Dpy);

		private static UIntPtr m_Window;

		[StructLayout(LayoutKind.Sequential)]
		private struct XClassHint
		{
			public string ResName;
			public string ResClass;
		}

		private static int Main(string[] Args)
		{
			string Action = null, Target = null, Log = null;
			Dictionary<string, string> Props = new Dictionary<string, string>();
			for (int i = 0; i < Args.Length; i++)
			{
				string Low = Args[i].ToLowerInvariant();
				if ((Low == "/i" || Low == "/package" || Low == "/x" || Low == "/uninstall" || Low == "/p" || Low == "/update") && i + 1 < Args.Length)
				{
					Action = Low.Substring(1, 1);
					Target = Args[++i];
				}
				else if (Low.StartsWith("/l") && i + 1 < Args.Length)
				{
					Log = Args[++i];
				}
				else if (Args[i].Contains("=") && !Args[i].StartsWith("/"))
				{
					int Eq = Args[i].IndexOf('=');
					Props[Args[i].Substring(0, Eq).ToUpperInvariant()] = Args[i].Substring(Eq + 1).Trim('"');
				}
			}

			// the exit code is left in EXITCODE_DIR/<pid>; what an earlier process of this pid left there is removed first
			string ExitDir = Environment.GetEnvironmentVariable("EXITCODE_DIR");
			if (string.IsNullOrEmpty(ExitDir))
			{
				ExitDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mono", "exitcodes");
			}
			Directory.CreateDirectory(ExitDir);
			string ExitFile = Path.Combine(ExitDir, Process.GetCurrentProcess().Id.ToString());
			File.Delete(ExitFile);
			File.Delete(ExitFile + ".found");
			File.Delete(ExitFile + ".waited");

			StringBuilder Lines = new StringBuilder("msiexec " + string.Join(" ", Args) + "\n");
			string ListFile = StateFile("MSI_PRODUCTS_LIST", Path.Combine("msi", "products.txt"));
			List<string[]> Rows = ReadList(ListFile);
			int Code = 0;
			if (Action == "i")
			{
				string Package = Resolve(Target);
				Dictionary<string, string> Prop = new Dictionary<string, string>();
				foreach (string[] Row in Table(Package, "SELECT `Property`, `Value` FROM `Property`", 2))
				{
					Prop[Row[0]] = Row[1];
				}
				if (!Prop.ContainsKey("ProductCode"))
				{
					Lines.Append("cannot open package " + Package + "\n");
					Code = 1619;
				}
				else
				{
					Code = int.Parse(Get(Props, "STANDIN_EXITCODE", Get(Prop, "STANDIN_EXITCODE", "0")));
					if (Code == 0 || Code == 1641 || Code == 3010)
					{
						RemoveExistingProducts(Package, Prop["ProductCode"], Rows, Lines);
						Rows.RemoveAll(r => r[0] == "P" && Same(r[1], Prop["ProductCode"]));
						Rows.Add(new string[] { "P", Prop["ProductCode"], Get(Prop, "UpgradeCode", ""), Get(Prop, "ProductVersion", ""),
							Get(Prop, "ProductLanguage", "1033"), Get(Prop, "ProductName", "") });
						Lines.Append("installed " + Prop["ProductCode"] + " " + Get(Prop, "ProductName", "") + " " + Get(Prop, "ProductVersion", "") + "\n");
					}
					foreach (KeyValuePair<string, string> Pair in Props)
					{
						Lines.Append("property " + Pair.Key + "=" + Pair.Value + "\n");
					}
				}
			}
			else if (Action == "x")
			{
				if (Rows.Exists(r => r[0] == "P" && Same(r[1], Target)))
				{
					Code = int.Parse(Get(Props, "STANDIN_EXITCODE", "0"));
					if (Code == 0 || Code == 1641 || Code == 3010)
					{
						Rows.RemoveAll(r => (r[0] == "P" && Same(r[1], Target)) || (r[0] == "X" && Same(r[2], Target)));
						Lines.Append("removed " + Target + "\n");
					}
				}
				else
				{
					Lines.Append("product not installed " + Target + "\n");
					Code = 1605;
				}
			}
			else if (Action == "p")
			{
				string Patch = Resolve(Target);
				List<string[]> Targets = Table(Patch, "SELECT `TargetProductCode`, `TargetVersion`, `UpdatedVersion` FROM `TargetProduct`", 3);
				string PatchCode = RevisionNumber(Patch);
				Code = 1642;
				foreach (string[] Tgt in Targets)
				{
					string[] Installed = Rows.Find(r => r[0] == "P" && Same(r[1], Tgt[0]));
					if (Installed != null)
					{
						Code = int.Parse(Get(Props, "STANDIN_EXITCODE", "0"));
						if (Tgt[2].Length > 0)
						{
							Installed[3] = Tgt[2];
						}
						Rows.Add(new string[] { "X", PatchCode, Tgt[0], Patch });
						Lines.Append("patched " + Tgt[0] + " with " + PatchCode + "\n");
					}
				}
				if (Code == 1642)
				{
					Lines.Append("no target product of the patch is installed\n");
				}
			}
			else
			{
				Lines.Append("nothing to do\n");
				Code = 1639;
			}

			if (Code == 0 || Code == 1641 || Code == 3010)
			{
				WriteList(ListFile, Rows);
			}
			Lines.Append("exit code " + Code + "\n");
			if (Log != null)
			{
				string LogPath = Log.Replace('\\', '/');
				File.AppendAllText(Path.Combine(Resolve(Path.GetDirectoryName(LogPath)), Path.GetFileName(LogPath)), Lines.ToString());
			}
			File.WriteAllText(ExitFile, Code + "\n");

			// the work done, its window shows for a moment, long enough for a watcher polling for it (every 100 ms) to
			// see it; with the server grabbed no watcher can find it meanwhile, so one that found it before (the user32
			// stand-in then left <exit code file>.found) waits on this process, which stays until that wait has begun
			// (the kernel32 stand-in leaves <exit code file>.waited), for at most 30 s
			IntPtr Display = Action != null ? HiddenWindow() : IntPtr.Zero;
			Thread.Sleep(600);
			if (Display != IntPtr.Zero)
			{
				XGrabServer(Display);
				XSync(Display, false);
				bool Watched = File.Exists(ExitFile + ".found");
				if (!Watched)
				{
					XDestroyWindow(Display, m_Window);
				}
				XUngrabServer(Display);
				XSync(Display, false);
				for (int Waited = 0; Watched && Waited < 30000 && !File.Exists(ExitFile + ".waited"); Waited += 20)
				{
					Thread.Sleep(20);
				}
				if (Watched)
				{
					XDestroyWindow(Display, m_Window);
					XSync(Display, false);
				}
				XCloseDisplay(Display);
			}
			File.Delete(ExitFile + ".found");
			File.Delete(ExitFile + ".waited");
			return Code;
		}

		/// <summary>
		/// A major upgrade: the installed products the package's Upgrade table finds (same upgrade code,
		/// version in range; rows marked OnlyDetect only detect) are removed with their patches.
		/// </summary>
		private static void RemoveExistingProducts(string Package, string ProductCode, List<string[]> Rows, StringBuilder Lines)
		{
			const int OnlyDetect = 2, VersionMinInclusive = 256, VersionMaxInclusive = 512;
			foreach (string[] Up in Table(Package, "SELECT `UpgradeCode`, `VersionMin`, `VersionMax`, `Attributes` FROM `Upgrade`", 4))
			{
				int Attributes;
				int.TryParse(Up[3], out Attributes);
				if ((Attributes & OnlyDetect) != 0)
				{
					continue;
				}
				foreach (string[] Found in Rows.FindAll(r => r[0] == "P" && Same(r[2], Up[0]) && !Same(r[1], ProductCode)))
				{
					Version Installed = ParseVersion(Found[3]);
					int Min = Up[1].Length > 0 ? Installed.CompareTo(ParseVersion(Up[1])) : 1;
					int Max = Up[2].Length > 0 ? Installed.CompareTo(ParseVersion(Up[2])) : -1;
					if ((Min > 0 || (Min == 0 && (Attributes & VersionMinInclusive) != 0)) &&
						(Max < 0 || (Max == 0 && (Attributes & VersionMaxInclusive) != 0)))
					{
						Rows.RemoveAll(r => (r[0] == "P" && Same(r[1], Found[1])) || (r[0] == "X" && Same(r[2], Found[1])));
						Lines.Append("removed " + Found[1] + " " + Found[5] + " " + Found[3] + " (upgraded)\n");
					}
				}
			}
		}

		private static Version ParseVersion(string Text)
		{
			Version Result;
			return Version.TryParse(Text, out Result) ? Result : new Version(0, 0);
		}

		private static string Get(Dictionary<string, string> Dict, string Key, string Default)
		{
			string Value;
			return Dict.TryGetValue(Key, out Value) ? Value : Default;
		}

		private static bool Same(string A, string B)
		{
			return string.Equals(A, B, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>A Windows path as Setup writes it: backslashes, any letter case.</summary>
		private static string Resolve(string WinPath)
		{
			string Result = WinPath.StartsWith("/") || WinPath.StartsWith("\\") ? "/" : "";
			foreach (string Comp in WinPath.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string Cand = Path.Combine(Result, Comp);
				if (!File.Exists(Cand) && !Directory.Exists(Cand) && Directory.Exists(Result.Length > 0 ? Result : "."))
				{
					foreach (string Entry in Directory.GetFileSystemEntries(Result.Length > 0 ? Result : "."))
					{
						if (Same(Path.GetFileName(Entry), Comp))
						{
							Cand = Path.Combine(Result, Path.GetFileName(Entry));
							break;
						}
					}
				}
				Result = Cand;
			}
			return Result;
		}

		/// <summary>The rows of a query on a database, through msi.dll.</summary>
		private static List<string[]> Table(string Database, string Query, int Columns)
		{
			List<string[]> Rows = new List<string[]>();
			IntPtr Db = IntPtr.Zero, View = IntPtr.Zero, Rec = IntPtr.Zero;
			if (MsiOpenDatabase(Database, IntPtr.Zero, ref Db) != 0)
			{
				return Rows;
			}
			if (MsiDatabaseOpenView(Db, Query, ref View) == 0 && MsiViewExecute(View, IntPtr.Zero) == 0)
			{
				while (MsiViewFetch(View, ref Rec) == 0)
				{
					string[] Row = new string[Columns];
					for (int f = 0; f < Columns; f++)
					{
						int Len = 1024;
						StringBuilder Buf = new StringBuilder(Len);
						MsiRecordGetString(Rec, f + 1, Buf, ref Len);
						Row[f] = Buf.ToString();
					}
					Rows.Add(Row);
					MsiCloseHandle(Rec);
				}
				MsiCloseHandle(View);
			}
			MsiCloseHandle(Db);
			return Rows;
		}

		/// <summary>The patch code: the summary information's revision number (msitools' msiinfo reads it).</summary>
		private static string RevisionNumber(string Package)
		{
			try
			{
				ProcessStartInfo Info = new ProcessStartInfo("msiinfo", "suminfo \"" + Package + "\"");
				Info.UseShellExecute = false;
				Info.RedirectStandardOutput = true;
				using (Process Proc = Process.Start(Info))
				{
					string Line;
					while ((Line = Proc.StandardOutput.ReadLine()) != null)
					{
						if (Line.StartsWith("Revision number"))
						{
							return Line.Substring(Line.IndexOf(':') + 1).Trim().Split(' ')[0];
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}

		private static string StateFile(string EnvName, string Default)
		{
			string FilePath = Environment.GetEnvironmentVariable(EnvName);
			if (string.IsNullOrEmpty(FilePath))
			{
				FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mono", Default);
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			return FilePath;
		}

		private static List<string[]> ReadList(string FilePath)
		{
			List<string[]> Rows = new List<string[]>();
			if (File.Exists(FilePath))
			{
				foreach (string Line in File.ReadAllLines(FilePath))
				{
					if (Line.Trim().Length > 0)
					{
						Rows.Add(Line.Split('\t'));
					}
				}
			}
			return Rows;
		}

		private static void WriteList(string FilePath, List<string[]> Rows)
		{
			StringBuilder Text = new StringBuilder();
			foreach (string[] Row in Rows)
			{
				Text.Append(string.Join("\t", Row) + "\n");
			}
			File.WriteAllText(FilePath, Text.ToString());
		}

		/// <summary>The MsiHiddenWindow an installing msiexec holds; no window when no X display is there.</summary>
		private static IntPtr HiddenWindow()
		{
			try
			{
				IntPtr Dpy = XOpenDisplay(null);
				if (Dpy == IntPtr.Zero)
				{
					return Dpy;
				}
				UIntPtr Win = m_Window = XCreateSimpleWindow(Dpy, XDefaultRootWindow(Dpy), 0, 0, 1, 1, 0, UIntPtr.Zero, UIntPtr.Zero);
				// its pid first: a watcher finds the window by its class and then reads the pid
				UIntPtr Pid = new UIntPtr((uint)Process.GetCurrentProcess().Id);
				XChangeProperty(Dpy, Win, XInternAtom(Dpy, "_NET_WM_PID", false), new UIntPtr(6), 32, 0, ref Pid, 1); // XA_CARDINAL
				XClassHint Hint = new XClassHint();
				Hint.ResName = "msiexec";
				Hint.ResClass = "MsiHiddenWindow";
				XSetClassHint(Dpy, Win, ref Hint);
				XFlush(Dpy);
				return Dpy;
			}
			catch (DllNotFoundException)
			{
				return IntPtr.Zero;
			}
		}
	}
}

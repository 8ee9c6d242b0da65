/*
 * Finds the program behind the foreground window through user32 calls, and looks up or kills
 * running processes by executable name. Reading a process's main module can throw for some
 * processes, so the scanning methods catch those errors and move on to the next process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace PCVice
{
	public class WorkProcesses
	{
		[DllImport("user32.dll")]
		static extern Int32 GetForegroundWindow();
		[DllImport("user32.dll")]
		public static extern int GetWindowThreadProcessId(int hWnd,
				 out int lpdwProcessId);
       
		/// <summary>
		/// Maps a window handle to the id of the process that owns it; the out parameter overwrites
		/// the initial 1.
		/// </summary>
		static int GetWindowProcessID(int hwnd)
		{
			int pid = 1;
			GetWindowThreadProcessId(hwnd, out pid);
			return pid;
		}
		/// <summary>
		/// Fills in the foreground window's full executable path, its file name and its
		/// version-info description. The name is whatever follows the last slash or backslash:
		/// C:\Apps\foo.exe gives foo.exe, and a path with neither gives the whole string.
		/// Exceptions from reading the main module are not caught here.
		/// </summary>
		public static void GetCurrentProcessDetails(ref string sPath,ref string sExe,ref string sDesc)
		{
			Int32 hwnd = GetForegroundWindow();
			sPath = System.Diagnostics.Process.GetProcessById(GetWindowProcessID(hwnd)).MainModule.FileName;
			sExe = sPath.Substring(sPath.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
			FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(sPath);
			sDesc = fvi.FileDescription;
		}

		public static void StopPCVMon()
		{
			Process[] p = System.Diagnostics.Process.GetProcesses();
			foreach(Process proc in p)
			{
				try
				{
					if (proc.MainModule.ModuleName == "PCVMon.exe")
					{
						return;
					}
				}
				catch
				{
				}
					
			}
		}
		/// <summary>
		/// GetProcessesByName takes the name without an extension. The Unix fallback compares the
		/// last path part of each NUL-separated command-line argument to name + ".exe",
		/// case-sensitively. Processes whose /proc entry cannot be read are skipped.
		/// </summary>
		public static bool ProcessNameRunning(string name)
		{
			Process[] p = System.Diagnostics.Process.GetProcessesByName(name);
			if (p.Length > 0) return true;
			//Mono names another managed process after mono itself: look for its assembly in the command line
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				foreach(Process proc in System.Diagnostics.Process.GetProcesses())
				{
					try
					{
						foreach(string sArg in File.ReadAllText("/proc/" + proc.Id + "/cmdline").Split('\0'))
						{
							if (Path.GetFileName(sArg) == name + ".exe") return true;
						}
					}
					catch
					{
					}
				}
			}
			return false;
		}
		public static bool IsExecutableRunning(string sExe)
		{
			Process[] p = System.Diagnostics.Process.GetProcesses();
			Process proc;
			for(int i =0;i < p.Length;i++ )
			{
				proc = p[i];
				try
				{
					// Both sides are upper-cased, so the match ignores case.
					if (proc.MainModule.ModuleName.ToUpper() == sExe.ToUpper())
					{
						return true;
					}
				}
				catch
				{
				}
			}
			return false;
		}
		/// <summary>
		/// Kills only the first process whose main module name matches sExe, ignoring case, and
		/// returns true. If Kill throws, the exception is swallowed and the scan continues; false
		/// means nothing was killed.
		/// </summary>
		public static bool StopExecutable(string sExe)
		{
			Process[] p = System.Diagnostics.Process.GetProcesses();
			Process proc;
			for(int i =0;i < p.Length;i++ )
			{
				proc = p[i];
				try
				{
					if (proc.MainModule.ModuleName.ToUpper() == sExe.ToUpper())
					{
						proc.Kill();
						return true;
					}
				}
				catch
				{
				}
			}
			return false;
		}
 

	}
}

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;


namespace PCVMon
{
    public class GProcesses
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll", SetLastError = true)]
        public static extern Int32 GetWindowThreadProcessId(int hWnd, out int lpdwProcessId);
       

        private static int GetWindowProcessID(int hwnd)
        {
            int iProc = 1;
            GetWindowThreadProcessId(hwnd, out iProc);
            return ( iProc );
        }

        public static void GetCurrentProcessDetails(ref string sPath, ref string sExe,ref string sDesc)
        {
            Process cprocess;
            int iPID;
            
            // get process of the current foreground window
            IntPtr hWnd = GetForegroundWindow();

            // get info
            iPID = GetWindowProcessID(hWnd.ToInt32());
            try
            {
                cprocess = Process.GetProcessById( iPID );
                sPath = cprocess.MainModule.FileName;
            }
            catch
            {
                // no window in front, or its process can't be read
                sPath = sExe = sDesc = "";
                return;
            }
            sExe = sPath.Substring(sPath.LastIndexOf("\\") + 1);
            sDesc = FileVersionInfo.GetVersionInfo(sPath).FileDescription;
        }

        public static bool IsExecutableRunning(string sExe)
        {
            Process[] processes = Process.GetProcesses();
            foreach ( Process p in processes )
            {
                try
                {
                    if (p.MainModule.ModuleName.ToUpper() == sExe.ToUpper())
                    {
                        return (true);
                    }
                }
                catch
                {
                }
                finally
                {
                    p.Dispose();
                }
            }
            return (false);
        }

        public static bool StopExecutable(string sExe)
        {
            Process[] processes = Process.GetProcesses();
            foreach (Process p in processes)
            {
                try
                {
                    if (p.MainModule.ModuleName.ToUpper() == sExe.ToUpper())
                    {
                        p.Kill();
                        return true;
                    }
                }
                catch
                {
                }
                finally
                {
                    p.Dispose();
                }
            }
            return (false);
        }
    }
}

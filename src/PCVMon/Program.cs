using System;
using System.Windows.Forms;

namespace PCVMon
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the monitor.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new frmMain());
        }
    }
}

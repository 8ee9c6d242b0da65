/*
 * Starts the Windows Forms application with visual styles enabled and runs frmMain as the main
 * form until it closes.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;
using Microsoft.Win32;

namespace PCVice
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, which is why it comes before frmMain is
            // constructed.
            Application.SetCompatibleTextRenderingDefault(false);
            
            Application.Run(new frmMain());            
        }
   }
}

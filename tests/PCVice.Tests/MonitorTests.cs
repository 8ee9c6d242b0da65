extern alias PCVMonExe;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Monitor = PCVMonExe::PCVMon.frmMain;

namespace PCVice.Tests
{
    /// <summary>
    /// PCVMon's jobs, through its frmMain and its timer, with the files that PCVice writes.
    /// </summary>
    public class MonitorTests
    {
        const string TARGET_PATH = "C:\\Tools\\pcvtarget";

        /// <summary>Writes one link as GlobalFunctions writes programschedules.dat.</summary>
        static void SaveLink(string sAccess, string sFrom, string sTo, string sScheduleString)
        {
            Type pType = typeof(GlobalFunctions).Assembly.GetType("PCVMon.GProgramSchedules");
            ArrayList m_Links = new ArrayList();
            m_Links.Add(Activator.CreateInstance(pType, sAccess, sFrom, sTo, TARGET_PATH, sScheduleString));
            GlobalFunctions.SaveProgramSchedules(m_Links);
        }

        /// <summary>True when one tick of the monitor ends a running pcvtarget.</summary>
        static bool TickEndsTarget()
        {
            Process pTarget = Ui.StartTarget();
            Monitor pMonitor = new Monitor();
            Ui.Call(pMonitor, "timer1_Tick", null, EventArgs.Empty);
            bool bEnded = pTarget.WaitForExit(1000);
            if (!bEnded)
                pTarget.Kill();
            pMonitor.Dispose();
            return bEnded;
        }

        [Fact]
        public void PreventScheduleInForceEndsTheProgram()
        {
            Ui.Run(() =>
            {
                SaveLink("Prevent", "00:00", "23:59:59", "Prevent Every Day from 00:00 to 23:59:59");
                Assert.True(TickEndsTarget());
            });
        }

        [Fact]
        public void AllowScheduleEndsTheProgramOnlyOutsideItsHoursAndDays()
        {
            Ui.Run(() =>
            {
                string sToday = DateTime.Now.DayOfWeek.ToString();
                string sOtherDay = DateTime.Now.AddDays(1).DayOfWeek.ToString();

                SaveLink("Allow", "00:00", "23:59:59", "Allow " + sToday + " from 00:00 to 23:59");
                Assert.False(TickEndsTarget());

                SaveLink("Allow", "00:00", "00:00", "Allow Every Day from 00:00 to 00:00");
                Assert.True(TickEndsTarget());

                SaveLink("Allow", "00:00", "23:59:59", "Allow " + sOtherDay + " from 00:00 to 23:59");
                Assert.True(TickEndsTarget());
            });
        }

        [Fact]
        public void PreventScheduleOnAnotherDayLeavesTheProgram()
        {
            Ui.Run(() =>
            {
                string sOtherDay = DateTime.Now.AddDays(1).DayOfWeek.ToString();
                SaveLink("Prevent", "00:00", "23:59:59", "Prevent " + sOtherDay + " from 00:00 to 23:59");
                Assert.False(TickEndsTarget());
            });
        }

        [Fact]
        public void ExitFromTheTrayNeedsTheAdminPassword()
        {
            Ui.Run(() =>
            {
                GlobalFunctions.SaveConfiguration("secret");
                Monitor pMonitor = new Monitor();
                pMonitor.Show();

                Ui.On<PCVMonExe::PCVice.frmPassword>(f => { Ui.Type(f, "txtPassword", "wrong"); Ui.Click(f, "cmdOk"); });
                Ui.OnMessage();
                Ui.On<PCVMonExe::PCVice.frmPassword>(f => Ui.Click(f, "cmdCancel"));
                Ui.Click(pMonitor, "exitToolStripMenuItem");
                Assert.False(pMonitor.IsDisposed);

                Ui.On<PCVMonExe::PCVice.frmPassword>(f => { Ui.Type(f, "txtPassword", "secret"); Ui.Click(f, "cmdOk"); });
                Ui.Click(pMonitor, "exitToolStripMenuItem");
                Assert.True(pMonitor.IsDisposed);
                Assert.Equal(new[] { "PCVice Password" }, Ui.Seen);
            });
        }

        /// <summary>
        /// PCVMon.exe started as its own process from a copy of the output folder ends a forbidden
        /// program, and ends itself on StopPCVMon.dat, which it deletes.
        /// </summary>
        [Fact]
        public void MonitorProcessEnforcesAndStopsOnTheMarker()
        {
            string sFolder = Path.Combine(Path.GetTempPath(), "pcvtests", "monitor");
            if (Directory.Exists(sFolder))
                Directory.Delete(sFolder, true);
            Directory.CreateDirectory(sFolder);
            foreach (string sFile in Directory.GetFiles(Path.GetDirectoryName(typeof(Monitor).Assembly.Location)))
                File.Copy(sFile, Path.Combine(sFolder, Path.GetFileName(sFile)));
            File.WriteAllText(Path.Combine(sFolder, "programschedules.dat"),
                GlobalFunctions.ReturnRandomString("[$*BEGIN*$]") + "\nPrevent\n00:00\n23:59:59\n" + TARGET_PATH + "\nPrevent Every Day from 00:00 to 23:59\n");

            Process pTarget = Ui.StartTarget();
            Process pMonitor = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(sFolder, "PCVMon.exe") + "\"") { UseShellExecute = false });
            try
            {
                Assert.True(pTarget.WaitForExit(20000));
                File.WriteAllText(Path.Combine(sFolder, "StopPCVMon.dat"), "");
                Assert.True(pMonitor.WaitForExit(20000));
                Assert.False(File.Exists(Path.Combine(sFolder, "StopPCVMon.dat")));
            }
            finally
            {
                if (!pTarget.HasExited) pTarget.Kill();
                if (!pMonitor.HasExited) pMonitor.Kill();
            }
        }
    }
}

extern alias PCVMonExe;
using System;
using System.Diagnostics;
using System.IO;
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

        /// <summary>Writes programschedules.dat, as PCVice writes it, with this one link.</summary>
        static void SaveLink(string sAccess, string sFrom, string sTo, string sScheduleString, string sPath = TARGET_PATH)
        {
            // The file is deleted first, so it holds only this link and nothing from an earlier
            // call.
            File.Delete(Ui.Dat("programschedules.dat"));
            Ui.Save("ProgramSchedules", "GProgramSchedules", sAccess, sFrom, sTo, sPath, sScheduleString);
        }

        /// <summary>The time of day iMinutes from now, as a schedule holds it.</summary>
        static string Clock(int iMinutes)
        {
            // Uses the 24-hour form. At 23:59, Clock(2) gives 00:01:xx, which wraps past midnight.
            return DateTime.Now.AddMinutes(iMinutes).ToString("HH:mm:ss");
        }

        [Fact]
        public void PreventScheduleInForceEndsTheProgram()
        {
            Ui.Run(() =>
            {
                // named as Browse names it here, by a path with "/"
                SaveLink("Prevent", "00:00", "23:59:59", "Prevent Every Day from 00:00 to 23:59:59", "/tmp/apps/pcvtarget");
                Assert.True(Ui.TickEndsTarget());

                // one that ends before it starts runs past midnight: from a minute ago to two minutes ago holds now
                SaveLink("Prevent", Clock(-1), Clock(-2), "Prevent Every Day from " + Clock(-1) + " to " + Clock(-2));
                Assert.True(Ui.TickEndsTarget());
            });
        }

        [Fact]
        public void AllowScheduleEndsTheProgramOnlyOutsideItsHoursAndDays()
        {
            Ui.Run(() =>
            {
                string sToday = DateTime.Now.DayOfWeek.ToString();
                string sOtherDay = DateTime.Now.AddDays(1).DayOfWeek.ToString();

                // An allow window covering all of today leaves the program running.
                SaveLink("Allow", "00:00", "23:59:59", "Allow " + sToday + " from 00:00 to 23:59");
                Assert.False(Ui.TickEndsTarget());

                // A window from 00:00 to 00:00 allows nothing, so the program is ended.
                SaveLink("Allow", "00:00", "00:00", "Allow Every Day from 00:00 to 00:00");
                Assert.True(Ui.TickEndsTarget());

                // Allowed only on another day, so it is ended today.
                SaveLink("Allow", "00:00", "23:59:59", "Allow " + sOtherDay + " from 00:00 to 23:59");
                Assert.True(Ui.TickEndsTarget());

                // A window ending before it starts covers the current time, so the program is
                // allowed.
                SaveLink("Allow", Clock(-1), Clock(-2), "Allow Every Day from " + Clock(-1) + " to " + Clock(-2));
                Assert.False(Ui.TickEndsTarget());
            });
        }

        [Fact]
        public void PreventScheduleOnAnotherDayLeavesTheProgram()
        {
            Ui.Run(() =>
            {
                string sOtherDay = DateTime.Now.AddDays(1).DayOfWeek.ToString();
                SaveLink("Prevent", "00:00", "23:59:59", "Prevent " + sOtherDay + " from 00:00 to 23:59");
                Assert.False(Ui.TickEndsTarget());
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

                // Handlers are queued before the click that opens the dialog. A wrong password
                // shows a message, and Cancel then abandons the exit, so the monitor stays open.
                Ui.On<PCVMonExe::PCVice.frmPassword>(f => { Ui.Type(f, "txtPassword", "wrong"); Ui.Click(f, "cmdOk"); });
                Ui.OnMessage();
                Ui.On<PCVMonExe::PCVice.frmPassword>(f => Ui.Click(f, "cmdCancel"));
                Ui.Click(pMonitor, "exitToolStripMenuItem");
                Assert.False(pMonitor.IsDisposed);

                Ui.On<PCVMonExe::PCVice.frmPassword>(f => { Ui.Type(f, "txtPassword", "secret"); Ui.Click(f, "cmdOk"); });
                Ui.Click(pMonitor, "exitToolStripMenuItem");
                Assert.True(pMonitor.IsDisposed);
                // The tray icon must be hidden on exit as well as the form being disposed.
                Assert.False(Ui.Get<System.Windows.Forms.NotifyIcon>(pMonitor, "niTrayIcon").Visible);
                // Only one message appeared: the wrong-password box. The correct password exits
                // without one.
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
            // A fresh folder each run, so files from an earlier run, such as the stop marker,
            // cannot affect this one.
            string sFolder = Path.Combine(Path.GetTempPath(), "pcvtests", "monitor");
            if (Directory.Exists(sFolder))
                Directory.Delete(sFolder, true);
            Directory.CreateDirectory(sFolder);
            foreach (string sFile in Directory.GetFiles(Path.GetDirectoryName(typeof(Monitor).Assembly.Location)))
                File.Copy(sFile, Path.Combine(sFolder, Path.GetFileName(sFile)));
            // The file holds the header line GlobalFunctions.ReturnRandomString makes from the
            // marker, then five lines per link: access, from, to, path and schedule text.
            File.WriteAllText(Path.Combine(sFolder, "programschedules.dat"),
                GlobalFunctions.ReturnRandomString("[$*BEGIN*$]") + "\nPrevent\n00:00\n23:59:59\n" + TARGET_PATH + "\nPrevent Every Day from 00:00 to 23:59\n");

            Process pTarget = Ui.StartTarget();
            // Run under mono directly, without the shell.
            Process pMonitor = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(sFolder, "PCVMon.exe") + "\"") { UseShellExecute = false });
            try
            {
                // The target ending within 20 s shows that the monitor enforced the schedule.
                Assert.True(pTarget.WaitForExit(20000));
                File.WriteAllText(Path.Combine(sFolder, "StopPCVMon.dat"), "");
                Assert.True(pMonitor.WaitForExit(20000));
                // The monitor deletes the marker, so a later start is not stopped at once.
                Assert.False(File.Exists(Path.Combine(sFolder, "StopPCVMon.dat")));
            }
            finally
            {
                // Kills whatever is still running, so a failed assertion leaves no process behind.
                if (!pTarget.HasExited) pTarget.Kill();
                if (!pMonitor.HasExited) pMonitor.Kill();
            }
        }
    }
}

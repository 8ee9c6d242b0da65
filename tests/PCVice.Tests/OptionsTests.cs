using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace PCVice.Tests
{
    /// <summary>
    /// Auto Start, Monitoring Options, Monitoring ON/OFF and the tray.
    /// </summary>
    public class OptionsTests
    {
        const string RUN_KEY = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";

        static object RunValue()
        {
            // OpenSubKey opens read-only and gives null when the key is missing. That case counts
            // as no value.
            using (RegistryKey pKey = Registry.CurrentUser.OpenSubKey(RUN_KEY))
                return pKey == null ? null : pKey.GetValue("PCVMon");
        }

        [Fact]
        public void AutoStartFromTheLabelMenuWritesAndRemovesTheRunValue()
        {
            Ui.Run(() =>
            {
                frmMain pMain = Ui.StartMain("pw");
                Ui.Click(pMain, "mnuAutostartOn");
                // Timer_Tick is called directly. The label changes only on a tick, after the click
                // has already changed the setting.
                Ui.Call(pMain, "Timer_Tick", null, EventArgs.Empty);
                Assert.EndsWith("PCVMon.exe", (string)RunValue());
                // The value must point into the folder the PCVice assembly runs from.
                Assert.StartsWith(Path.GetDirectoryName(typeof(frmMain).Assembly.Location), (string)RunValue());
                Assert.Equal("Auto Start is ON - Right click to change", Ui.Get<Label>(pMain, "lblAutostartStatus").Text);

                Ui.Click(pMain, "mnuAutostartOff");
                Ui.Call(pMain, "Timer_Tick", null, EventArgs.Empty);
                Assert.Null(RunValue());
                Assert.False(AutoStarter.IsAutoStartEnabled);
                Assert.Equal("Auto Start is OFF - Right click to change", Ui.Get<Label>(pMain, "lblAutostartStatus").Text);
            });
        }

        [Fact]
        public void MonitoringOptionsOkAppliesTheBoxAndCancelDoesNot()
        {
            Ui.Run(() =>
            {
                frmMain pMain = Ui.StartMain("pw");
                // The handler is queued before the click that opens the dialog. The toolbar button
                // and the menu item open the same options dialog.
                Ui.On<frmMonitoringOptions>(f => { Ui.Get<CheckBox>(f, "chkAutoStart").Checked = true; Ui.Click(f, "cmdOk"); });
                Ui.Click(pMain, "tbAutostart");
                Assert.True(AutoStarter.IsAutoStartEnabled);

                // Clearing the box and then pressing Cancel must leave auto start on.
                Ui.On<frmMonitoringOptions>(f => { Ui.Get<CheckBox>(f, "chkAutoStart").Checked = false; Ui.Click(f, "cmdCancel"); });
                Ui.Click(pMain, "autoStartOptionsToolStripMenuItem");
                Assert.True(AutoStarter.IsAutoStartEnabled);

                Ui.On<frmMonitoringOptions>(f => { Ui.Get<CheckBox>(f, "chkAutoStart").Checked = false; Ui.Click(f, "cmdOk"); });
                Ui.Click(pMain, "tbAutostart");
                Assert.False(AutoStarter.IsAutoStartEnabled);
                Assert.Null(RunValue());
            });
        }

        /// <summary>
        /// PCVice starts PCVMon.exe from its own folder (the test host's, in a test): the monitor and
        /// what it needs are put there for the test and taken away after.
        /// </summary>
        [Fact]
        public void MonitoringOnStartsPCVMonAndOffEndsIt()
        {
            List<string> m_Added = new List<string>();
            // Only missing files are copied and recorded, so the cleanup never deletes files this
            // test did not add.
            foreach (string sName in new[] { "PCVMon.exe", "PCVMon.exe.config", "System.Resources.Extensions.dll" })
            {
                if (!File.Exists(Ui.Dat(sName)))
                {
                    File.Copy(Path.Combine(Path.GetDirectoryName(typeof(frmMain).Assembly.Location), sName), Ui.Dat(sName));
                    m_Added.Add(Ui.Dat(sName));
                }
            }
            try
            {
                Ui.Run(() =>
                {
                    frmMain pMain = Ui.StartMain("pw");
                    Label lblMonitorStatus = Ui.Get<Label>(pMain, "lblMonitorStatus");
                    Ui.Click(pMain, "mnuMonitoringOn");
                    // Polls for up to 100 × 100 ms = 10 s. The monitor starts as a separate
                    // process, and the label is only refreshed by a tick.
                    for (int i = 0; i < 100 && !lblMonitorStatus.Text.Contains("ON"); i++)
                    {
                        System.Threading.Thread.Sleep(100);
                        Ui.Call(pMain, "Timer_Tick", null, EventArgs.Empty);
                    }
                    Assert.Equal("Monitoring is ON - Right click to change", lblMonitorStatus.Text);

                    Ui.Click(pMain, "mnuMonitoringOff");
                    for (int i = 0; i < 100 && !lblMonitorStatus.Text.Contains("OFF"); i++)
                    {
                        System.Threading.Thread.Sleep(100);
                        Ui.Call(pMain, "Timer_Tick", null, EventArgs.Empty);
                    }
                    Assert.Equal("Monitoring is OFF - Right click to change", lblMonitorStatus.Text);
                    // After OFF the stop marker must be gone, so the next ON is not stopped at
                    // once.
                    Assert.False(File.Exists(Ui.Dat("StopPCVMon.dat")));
                });
            }
            finally
            {
                foreach (string sFile in m_Added)
                    File.Delete(sFile);
            }
        }

        [Fact]
        public void MinimisedWindowGoesToTheTrayAndComesBack()
        {
            Ui.Run(() =>
            {
                // no window manager runs under Xvfb to minimise a shown window and raise Resize
                frmMain pMain = new frmMain();
                NotifyIcon niTrayIcon = Ui.Get<NotifyIcon>(pMain, "niTrayIcon");
                // Resize is raised by hand after the state is set, because nothing else raises it
                // here.
                pMain.WindowState = FormWindowState.Minimized;
                Ui.Call(pMain, "frmMain_Resize", null, EventArgs.Empty);
                Assert.False(pMain.Visible);
                Assert.True(niTrayIcon.Visible);

                // Restoring goes through the licence and password dialogs in that order. Go On
                // Unlicensed is chosen, and with no password stored a new one is typed twice.
                Ui.On<frmLicense>(f => Ui.Click(f, "cmdTrial"));
                Ui.On<frmPassword>(f => { Ui.Type(f, "txtNewPassword", "pw"); Ui.Type(f, "txtConfirmPassword", "pw"); Ui.Click(f, "cmdOk"); });
                Ui.Click(pMain, "restoreToolStripMenuItem");
                Assert.True(pMain.Visible);
                Assert.Equal(FormWindowState.Normal, pMain.WindowState);
                Assert.False(niTrayIcon.Visible);

                Ui.Click(pMain, "quitToolStripMenuItem");
                // Quit from the tray menu disposes the main form.
                Assert.True(pMain.IsDisposed);
            });
        }
    }
}

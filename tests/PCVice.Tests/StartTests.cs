using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace PCVice.Tests
{
    /// <summary>
    /// PCVice's start: the licence dialog, the password, the main window; Change Password; About.
    /// </summary>
    public class StartTests
    {
        static string StoredPassword()
        {
            // LoadConfiguration fills the password through ref.
            string sPassword = "";
            GlobalFunctions.LoadConfiguration(ref sPassword);
            return sPassword;
        }

        [Fact]
        public void FirstStartGoesOnUnlicensedStoresTheChosenPasswordAndShowsTheList()
        {
            Ui.Run(() =>
            {
                // Trial continues without a licence.
                Ui.On<frmLicense>(f => Ui.Click(f, "cmdTrial"));
                Ui.On<frmPassword>(f =>
                {
                    Ui.Type(f, "txtNewPassword", "first");
                    // The mismatched confirmation is refused with a message. The next handler
                    // retypes only the confirmation and expects the new password to still be in
                    // txtNewPassword.
                    Ui.Type(f, "txtConfirmPassword", "frist");
                    Ui.Click(f, "cmdOk");
                });
                Ui.OnMessage();
                Ui.On<frmPassword>(f =>
                {
                    Ui.Type(f, "txtConfirmPassword", "first");
                    Ui.Click(f, "cmdOk");
                });
                // frmMain is built directly, not through StartMain, so that the licence and
                // password dialogs run as part of its start.
                frmMain pMain = new frmMain();
                pMain.Show();

                Assert.True(pMain.Visible);
                Assert.Equal("first", StoredPassword());
                Assert.Empty(Ui.Get<ListView>(pMain, "lstPrograms").Items);
                // The timer runs even though the label says monitoring is off.
                Assert.True(Ui.Get<Timer>(pMain, "timer1").Enabled);
                Assert.Equal("Monitoring is OFF - Right click to change", Ui.Get<Label>(pMain, "lblMonitorStatus").Text);
                // Choosing Trial must write no licence file.
                Assert.False(File.Exists(Ui.Dat("PCVicethis.dat")));
                Assert.Equal(new[] { "PCVice Password" }, Ui.Seen);
            });
        }

        [Fact]
        public void LaterStartRefusesAWrongPasswordAndEndsOnCancel()
        {
            Ui.Run(() =>
            {
                // With a password already stored, the prompt asks for it in txtPassword instead of
                // asking for a new one.
                GlobalFunctions.SaveConfiguration("stored");
                Ui.On<frmLicense>(f => Ui.Click(f, "cmdTrial"));
                Ui.On<frmPassword>(f =>
                {
                    Ui.Type(f, "txtPassword", "guess");
                    Ui.Click(f, "cmdOk");
                });
                Ui.OnMessage();
                Ui.On<frmPassword>(f => Ui.Click(f, "cmdCancel"));
                frmMain pMain = new frmMain();
                pMain.Show();

                // Cancel at the password prompt must close and dispose the main form, leaving the
                // stored password unchanged.
                Assert.True(pMain.IsDisposed);
                Assert.Equal("stored", StoredPassword());
            });
        }

        [Fact]
        public void ChangePasswordNeedsTheCurrentOne()
        {
            Ui.Run(() =>
            {
                frmMain pMain = Ui.StartMain("old");
                Ui.On<frmPassword>(f =>
                {
                    // An empty current password is refused even when the new one and its
                    // confirmation match.
                    Ui.Type(f, "txtPassword", "");
                    Ui.Type(f, "txtNewPassword", "new");
                    Ui.Type(f, "txtConfirmPassword", "new");
                    Ui.Click(f, "cmdOk");
                });
                Ui.OnMessage();
                Ui.On<frmPassword>(f =>
                {
                    Ui.Type(f, "txtPassword", "old");
                    Ui.Click(f, "cmdOk");
                });
                Ui.Click(pMain, "tbChangePassword");

                Assert.Equal("new", StoredPassword());
                Assert.Equal(new[] { "PCVice Password" }, Ui.Seen);
            });
        }

        [Fact]
        public void WrongOrEmptyLicenceCodeIsRefusedAndTheCopyStaysUnlicensed()
        {
            Ui.Run(() =>
            {
                Ui.On<frmLicense>(f =>
                {
                    // Both a seven-digit code and an empty code must be refused, each with a
                    // "PCVice License" message.
                    Ui.Type(f, "txtThis", "1234567");
                    Ui.Click(f, "cmdRegister");
                });
                Ui.OnMessage();
                Ui.On<frmLicense>(f =>
                {
                    Ui.Type(f, "txtThis", "");
                    Ui.Click(f, "cmdRegister");
                });
                Ui.OnMessage();
                Ui.On<frmLicense>(f => Ui.Click(f, "cmdTrial"));

                // Trial closes the dialog with Cancel, which marks the copy as unlicensed.
                Assert.Equal(DialogResult.Cancel, new frmLicense().ShowDialog());
                Assert.Equal(new[] { "PCVice License", "PCVice License" }, Ui.Seen);
                Assert.False(File.Exists(Ui.Dat("PCVicethis.dat")));
                Assert.False(GlobalFunctions.CheckThisFromFile());
            });
        }

        [Fact]
        public void AboutPurchaseOpensTheLicenceDialogAndThePurchasePage()
        {
            // a browser of the test's own, first on PATH, notes the address it is handed
            string sFolder = Path.Combine(Path.GetTempPath(), "pcvtests", "browser");
            string sOpened = Path.Combine(sFolder, "opened.txt");
            Directory.CreateDirectory(sFolder);
            // Any opened.txt from an earlier run is deleted so that the wait below only sees this
            // run's file.
            File.Delete(sOpened);
            File.WriteAllText(Path.Combine(sFolder, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + sOpened + "\n");
            // The script must be executable to be found and run.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(sFolder, "xdg-open")).WaitForExit();
            string sPath = Environment.GetEnvironmentVariable("PATH");
            // Prepending the folder makes this xdg-open win over the system's copy.
            Environment.SetEnvironmentVariable("PATH", sFolder + ":" + sPath);
            try
            {
                Ui.Run(() =>
                {
                    frmMain pMain = Ui.StartMain("pw");
                    Ui.On<frmAbout>(f => Ui.Click(f, "cmdPurchase"));
                    Ui.On<frmLicense>(f => Ui.Click(f, "cmdTrial"));
                    Ui.Click(pMain, "aboutToolStripMenuItem");
                });
                // The browser runs as a separate process, so the test waits up to 50 × 100 ms = 5
                // s for the file.
                for (int i = 0; i < 50 && !File.Exists(sOpened); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Contains("purchase", File.ReadAllText(sOpened));
            }
            finally
            {
                // PATH is restored even if the test fails, so other tests see the usual browser.
                Environment.SetEnvironmentVariable("PATH", sPath);
            }
        }

        [Fact]
        public void GettingStartedBookIsBuiltBesidePCVice()
        {
            // the build leaves PCVice.chm in the programs' output folder
            string sBook = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "bin", "PCVice.chm");
            // The path climbs five folders up from the test output folder.
            byte[] pBook = File.ReadAllBytes(sBook);
            // "ITSF" is the four-byte signature at the start of a compiled HTML Help file.
            Assert.Equal("ITSF", System.Text.Encoding.ASCII.GetString(pBook, 0, 4));
            // The whole file is read as ASCII only to find the page name among its bytes.
            Assert.Contains("/GettingStarted.htm", System.Text.Encoding.ASCII.GetString(pBook));
        }
    }
}

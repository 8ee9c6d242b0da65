using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace PCVice.Tests
{
    /// <summary>
    /// Programs: Add by Browse and by Capture, Edit, Delete, with their schedule links.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>Saves a program with one schedule link, as PCVice's dialogs save them.</summary>
        static void SaveProgramWithLink(string sPath)
        {
            // The schedule link holds the same path as the program; the edit and delete tests
            // expect the link to follow that path.
            Ui.Save("Programs", "GPrograms", "Game", "", "game.exe", sPath);
            Ui.Save("ProgramSchedules", "GProgramSchedules", "Prevent", "00:00", "23:59", sPath, "Prevent Every Day from 00:00 to 23:59");
        }

        /// <summary>Types a file name into Mono's open-file dialog and presses Open.</summary>
        static void PickFile(Form pDialog, string sFile)
        {
            // The name is filled in a separate pass before Open is pressed. A single loop could
            // press Open before setting the name if the button comes first in Controls.
            foreach (Control c in pDialog.Controls)
                if (c is ComboBox && c.Text == "")
                    c.Text = sFile;
            foreach (Control c in pDialog.Controls)
                if (c is Button && c.Text == "Open")
                    ((Button)c).PerformClick();
        }

        [Fact]
        public void AddProgramByBrowseSavesItAndListsIt()
        {
            // A real, empty file is written so that the open-file dialog has an existing file to
            // pick.
            string sExe = Path.Combine(Path.GetTempPath(), "pcvtests", "game.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(sExe));
            File.WriteAllText(sExe, "");
            Ui.Run(() =>
            {
                string sShown = "";
                frmMain pMain = Ui.StartMain("pw");
                Ui.On<frmAddProgram>(f => Ui.Click(f, "cmdBrowse"));
                // The file dialog is matched by the name "DialogForm" because it is not one of
                // PCVice's own form types.
                Ui.OnForm("DialogForm", f => PickFile(f, sExe));
                Ui.On<frmProgramDetails>(f =>
                {
                    sShown = f.txtPath.Text;
                    f.txtProgramName.Text = "Game";
                    Ui.Click(f, "cmdOk");
                });
                Ui.Click(pMain, "tbNewProgram");

                // The details form must show the full path that was picked, not just the file
                // name.
                Assert.Equal(sExe, sShown);
                Assert.Equal(sExe, Ui.Field(Ui.Load("Programs")[0], "Path"));
                Assert.Equal("Game", Ui.Get<ListView>(pMain, "lstPrograms").Items[0].Text);
            });
        }

        [Fact]
        public void AddProgramByCaptureReadsTheProgramInFront()
        {
            // The window is given the name pcvcapture so that xdotool can find it by class name.
            Process pWindow = Process.Start("xmessage", "-name pcvcapture capture me");
            try
            {
                Ui.Run(() =>
                {
                    string sShown = "";
                    frmMain pMain = Ui.StartMain("pw");
                    Ui.On<frmAddProgram>(f =>
                    {
                        // Both --sync flags wait until the window exists and has focus. Without
                        // them, Capture could read whatever window was in front before.
                        Process.Start("xdotool", "search --sync --classname pcvcapture windowfocus --sync").WaitForExit();
                        Ui.Click(f, "cmdCapture");
                    });
                    Ui.On<frmProgramDetails>(f =>
                    {
                        sShown = f.txtPath.Text;
                        Ui.Click(f, "cmdCancel");
                    });
                    Ui.Click(pMain, "tbNewProgram");

                    // This assumes xmessage is installed at /usr/bin.
                    Assert.Equal("/usr/bin/xmessage", sShown);
                    // Cancel on the details form must save nothing.
                    Assert.Empty(Ui.Load("Programs"));
                });
            }
            finally
            {
                // The window is killed in finally so that a failed assertion does not leave it
                // open.
                pWindow.Kill();
            }
        }

        [Fact]
        public void UnlicensedCopyStopsAtTwoPrograms()
        {
            Ui.Run(() =>
            {
                // Two saved programs reach the unlicensed limit. No frmAddProgram handler is
                // queued, because the third Add is expected to stop at a message.
                Ui.Save("Programs", "GPrograms", "One", "", "one.exe", "C:\\Games\\one.exe");
                Ui.Save("Programs", "GPrograms", "Two", "", "two.exe", "C:\\Games\\two.exe");
                frmMain pMain = Ui.StartMain("pw");
                Ui.OnMessage();
                Ui.Click(pMain, "tbNewProgram");

                Assert.Equal(new[] { "Add Program" }, Ui.Seen);
            });
        }

        [Fact]
        public void EditProgramRefusesAnEmptyNameAndMovesTheLinksToTheNewPath()
        {
            Ui.Run(() =>
            {
                SaveProgramWithLink("C:\\Old\\game.exe");
                frmMain pMain = Ui.StartMain("pw");
                Ui.Get<ListView>(pMain, "lstPrograms").Items[0].Selected = true;
                // The handlers are queued in the order the dialog is expected to appear: first the
                // blank name, then the valid edit after the message.
                Ui.On<frmProgramDetails>(f =>
                {
                    // A single space is expected to count as an empty name.
                    f.txtProgramName.Text = " ";
                    Ui.Click(f, "cmdOk");
                });
                Ui.OnMessage();
                Ui.On<frmProgramDetails>(f =>
                {
                    f.txtProgramName.Text = "Game 2";
                    f.txtPath.Text = "C:\\New\\game.exe";
                    Ui.Click(f, "cmdOk");
                });
                Ui.Click(pMain, "tbEditProgram");

                Assert.Equal(new[] { "Program Details" }, Ui.Seen);
                Assert.Equal("Game 2", Ui.Field(Ui.Load("Programs")[0], "Name"));
                Assert.Equal("C:\\New\\game.exe", Ui.Field(Ui.Load("Programs")[0], "Path"));
                // The link's path must move with the program's path, or the link would be left
                // pointing at the old path.
                Assert.Equal("C:\\New\\game.exe", Ui.Field(Ui.Load("ProgramSchedules")[0], "Path"));
                Assert.Equal("Game 2", Ui.Get<ListView>(pMain, "lstPrograms").Items[0].Text);
            });
        }

        [Fact]
        public void DeleteProgramRemovesItAndItsLinks()
        {
            Ui.Run(() =>
            {
                SaveProgramWithLink("C:\\Games\\game.exe");
                frmMain pMain = Ui.StartMain("pw");
                Ui.Get<ListView>(pMain, "lstPrograms").Items[0].Selected = true;
                // One message is answered during the delete.
                Ui.OnMessage();
                Ui.Click(pMain, "tbDeleteProgram");

                Assert.Empty(Ui.Load("Programs"));
                Assert.Empty(Ui.Load("ProgramSchedules"));
                Assert.Empty(Ui.Get<ListView>(pMain, "lstPrograms").Items);
            });
        }
    }
}

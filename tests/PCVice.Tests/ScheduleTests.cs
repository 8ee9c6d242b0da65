using System;
using System.Windows.Forms;
using Xunit;

namespace PCVice.Tests
{
    /// <summary>
    /// Schedules: made in frmAssignSchedule, linked to a program, changed and deleted with their links.
    /// </summary>
    public class ScheduleTests
    {
        /// <summary>Fills the schedule fields and presses a button.</summary>
        static void Schedule(frmAssignSchedule f, string sAccess, bool bEveryDay, string sFrom, string sTo, string sButton)
        {
            // The schedule fields are set before the button is pressed, so the button sees the new
            // values.
            Ui.Get<ComboBox>(f, "cboAccess").SelectedItem = sAccess;
            Ui.Get<CheckBox>(f, "chkEveryDay").Checked = bEveryDay;
            // Only the time of day matters; for example, "09:30" becomes today at 9 h 30 min.
            Ui.Get<DateTimePicker>(f, "dtpFrom").Value = DateTime.Today + TimeSpan.Parse(sFrom);
            Ui.Get<DateTimePicker>(f, "dtpTo").Value = DateTime.Today + TimeSpan.Parse(sTo);
            Ui.Click(f, sButton);
        }

        [Fact]
        public void ScheduleMadeAndLinkedToAProgramIsEnforcedByPCVMon()
        {
            Ui.Run(() =>
            {
                Ui.Save("Programs", "GPrograms", "Target", "", "pcvtarget", "C:\\Tools\\pcvtarget");
                frmMain pMain = Ui.StartMain("pw");
                Ui.On<frmAssignSchedule>(f =>
                {
                    // Prevent every day from 00:00 to 23:59 covers almost the whole day, so the
                    // link applies whenever the test runs.
                    Schedule(f, "Prevent", true, "00:00", "23:59", "cmdAdd");
                    Ui.Click(f, "cmdClose");
                });
                // The schedule is made first so that it is in lstSchedules when the program's
                // Assign is used.
                Ui.Click(pMain, "tbManageSchedules");

                Ui.Get<ListView>(pMain, "lstPrograms").Items[0].Selected = true;
                Ui.On<frmProgramDetails>(f => Ui.Click(f, "cmdAssign"));
                Ui.On<frmAssignSchedule>(f =>
                {
                    Ui.Get<ListBox>(f, "lstSchedules").SelectedIndex = 0;
                    Ui.Click(f, "cmdOk");
                });
                Ui.On<frmProgramDetails>(f => Ui.Click(f, "cmdOk"));
                Ui.Click(pMain, "tbEditProgram");

                Assert.True(Ui.TickEndsTarget());
            });
        }

        [Fact]
        public void ChangingAScheduleChangesItsLinksAndDeletingRemovesThem()
        {
            Ui.Run(() =>
            {
                // The schedule and its link share the same ScheduleString text. Changing or
                // deleting the schedule is expected to reach the link through that shared text.
                Ui.Save("Schedules", "GSchedules", "Prevent", "Every Day", "08:00", "17:00", "Prevent Every Day from 08:00 to 17:00");
                Ui.Save("ProgramSchedules", "GProgramSchedules", "Prevent", "08:00", "17:00", "C:\\Games\\game", "Prevent Every Day from 08:00 to 17:00");
                Ui.On<frmAssignSchedule>(f =>
                {
                    Ui.Get<ListBox>(f, "lstSchedules").SelectedIndex = 0;
                    // Item 1 of lstDays is expected to be Monday. The day is checked before
                    // Schedule is called, because Schedule presses the button.
                    Ui.Get<CheckedListBox>(f, "lstDays").SetItemChecked(1, true);
                    // Every Day is off, so only the checked day counts: "Allow Monday from 09:30
                    // to 18:00".
                    Schedule(f, "Allow", false, "09:30", "18:00", "cmdChange");
                    Ui.Click(f, "cmdClose");
                });
                // The dialog is shown modally without a main window and returns after cmdClose.
                new frmAssignSchedule().ShowDialog();

                object pLink = Ui.Load("ProgramSchedules")[0];
                Assert.Equal("Allow Monday from 09:30 to 18:00", Ui.Field(pLink, "ScheduleString"));
                Assert.Equal("Allow", Ui.Field(pLink, "Access"));
                // From holds a date and time; only the time of day is compared, because the date
                // part is whatever day the test ran.
                Assert.Equal(new TimeSpan(9, 30, 0), DateTime.Parse(Ui.Field(pLink, "From")).TimeOfDay);
                Assert.Equal("Allow Monday from 09:30 to 18:00", Ui.Field(Ui.Load("Schedules")[0], "ScheduleString"));

                Ui.On<frmAssignSchedule>(f =>
                {
                    Ui.Get<ListBox>(f, "lstSchedules").SelectedIndex = 0;
                    Ui.Click(f, "cmdDelete");
                    Ui.Click(f, "cmdClose");
                });
                new frmAssignSchedule().ShowDialog();
                Assert.Empty(Ui.Load("Schedules"));
                Assert.Empty(Ui.Load("ProgramSchedules"));
            });
        }

        [Fact]
        public void ScheduleChangedOrDeletedFromProgramDetailsIsWhatItsOkSaves()
        {
            Ui.Run(() =>
            {
                Ui.Save("Programs", "GPrograms", "Eyes", "", "eyes", "C:\\Games\\eyes");
                // This is a Saturday schedule with one link to the program "eyes".
                Ui.Save("Schedules", "GSchedules", "Allow", "Saturday", "00:00", "23:59", "Allow Saturday from 00:00 to 23:59");
                Ui.Save("ProgramSchedules", "GProgramSchedules", "Allow", "00:00", "23:59", "C:\\Games\\eyes", "Allow Saturday from 00:00 to 23:59");
                frmMain pMain = Ui.StartMain("pw");
                Ui.Get<ListView>(pMain, "lstPrograms").Items[0].Selected = true;

                Ui.On<frmProgramDetails>(f => Ui.Click(f, "cmdAssign"));
                Ui.On<frmAssignSchedule>(f =>
                {
                    Ui.Get<ListBox>(f, "lstSchedules").SelectedIndex = 0;
                    // The change is made inside Program Details. Per the test name, it is the
                    // details form's Ok that saves it.
                    Schedule(f, "Allow", true, "08:00", "17:00", "cmdChange");
                    Ui.Click(f, "cmdClose");
                });
                Ui.On<frmProgramDetails>(f => Ui.Click(f, "cmdOk"));
                Ui.Click(pMain, "tbEditProgram");

                // Single: the change must replace the link, not add a second one.
                object pLink = Assert.Single(Ui.Load("ProgramSchedules"));
                Assert.Equal("Allow Every Day from 08:00 to 17:00", Ui.Field(pLink, "ScheduleString"));
                Assert.Equal(new TimeSpan(8, 0, 0), DateTime.Parse(Ui.Field(pLink, "From")).TimeOfDay);

                Ui.Get<ListView>(pMain, "lstPrograms").Items[0].Selected = true;
                Ui.On<frmProgramDetails>(f => Ui.Click(f, "cmdAssign"));
                Ui.On<frmAssignSchedule>(f =>
                {
                    Ui.Get<ListBox>(f, "lstSchedules").SelectedIndex = 0;
                    Ui.Click(f, "cmdDelete");
                    Ui.Click(f, "cmdClose");
                });
                Ui.On<frmProgramDetails>(f => Ui.Click(f, "cmdOk"));
                Ui.Click(pMain, "tbEditProgram");
                Assert.Empty(Ui.Load("ProgramSchedules"));
            });
        }

        [Fact]
        public void ScheduleWithoutDaysAndTheUnlicensedThirdScheduleAreRefused()
        {
            Ui.Run(() =>
            {
                Ui.On<frmAssignSchedule>(f =>
                {
                    // Every Day is off and no day is checked, so this first Add is refused.
                    Schedule(f, "Allow", false, "08:00", "09:00", "cmdAdd");
                    Schedule(f, "Allow", true, "08:00", "09:00", "cmdAdd");
                    Schedule(f, "Allow", true, "10:00", "11:00", "cmdAdd");
                    // This third valid schedule exceeds the unlicensed limit of two and is
                    // refused.
                    Schedule(f, "Allow", true, "12:00", "13:00", "cmdAdd");
                    Ui.Click(f, "cmdClose");
                });
                // One message is answered for the missing days and one for the limit.
                Ui.OnMessage();
                Ui.OnMessage();
                new frmAssignSchedule().ShowDialog();

                Assert.Equal(new[] { "Schedules", "Add Schedule" }, Ui.Seen);
                // Only the two accepted schedules are stored.
                Assert.Equal(2, Ui.Load("Schedules").Count);
            });
        }
    }
}

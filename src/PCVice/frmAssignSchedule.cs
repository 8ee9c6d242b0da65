using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PCVMon;

namespace PCVice
{
	/// <summary>
	/// Creates, changes and deletes schedules; with cmdOk shown it also hands one to the caller.
	/// </summary>
	public class frmAssignSchedule : Form
	{
		// Methods
		public frmAssignSchedule()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lstSchedules = new ListBox();
			this.lblAccess = new Label();
			this.cboAccess = new ComboBox();
			this.chkEveryDay = new CheckBox();
			this.lstDays = new CheckedListBox();
			this.lblFrom = new Label();
			this.dtpFrom = new DateTimePicker();
			this.lblTo = new Label();
			this.dtpTo = new DateTimePicker();
			this.cmdAdd = new Button();
			this.cmdChange = new Button();
			this.cmdDelete = new Button();
			this.cmdOk = new Button();
			this.cmdClose = new Button();
			base.SuspendLayout();
			this.lstSchedules.Location = new Point(12, 12);
			this.lstSchedules.Name = "lstSchedules";
			this.lstSchedules.Size = new Size(300, 251);
			this.lstSchedules.TabIndex = 0;
			this.lstSchedules.SelectedIndexChanged += new EventHandler(this.lstSchedules_SelectedIndexChanged);
			this.lblAccess.Location = new Point(324, 15);
			this.lblAccess.Name = "lblAccess";
			this.lblAccess.Size = new Size(50, 20);
			this.lblAccess.Text = "Access:";
			this.cboAccess.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboAccess.Items.AddRange(new object[] {"Allow", "Prevent"});
			this.cboAccess.Location = new Point(380, 12);
			this.cboAccess.Name = "cboAccess";
			this.cboAccess.Size = new Size(120, 21);
			this.cboAccess.TabIndex = 1;
			this.chkEveryDay.Location = new Point(324, 42);
			this.chkEveryDay.Name = "chkEveryDay";
			this.chkEveryDay.Size = new Size(176, 20);
			this.chkEveryDay.TabIndex = 2;
			this.chkEveryDay.Text = "Every Day";
			this.lstDays.CheckOnClick = true;
			this.lstDays.Items.AddRange(new object[] {"Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday"});
			this.lstDays.Location = new Point(324, 66);
			this.lstDays.Name = "lstDays";
			this.lstDays.Size = new Size(176, 109);
			this.lstDays.TabIndex = 3;
			this.lblFrom.Location = new Point(324, 186);
			this.lblFrom.Name = "lblFrom";
			this.lblFrom.Size = new Size(50, 20);
			this.lblFrom.Text = "From:";
			this.dtpFrom.CustomFormat = "HH:mm";
			this.dtpFrom.Format = DateTimePickerFormat.Custom;
			this.dtpFrom.Location = new Point(380, 183);
			this.dtpFrom.Name = "dtpFrom";
			this.dtpFrom.ShowUpDown = true;
			this.dtpFrom.Size = new Size(120, 20);
			this.dtpFrom.TabIndex = 4;
			this.lblTo.Location = new Point(324, 216);
			this.lblTo.Name = "lblTo";
			this.lblTo.Size = new Size(50, 20);
			this.lblTo.Text = "To:";
			this.dtpTo.CustomFormat = "HH:mm";
			this.dtpTo.Format = DateTimePickerFormat.Custom;
			this.dtpTo.Location = new Point(380, 213);
			this.dtpTo.Name = "dtpTo";
			this.dtpTo.ShowUpDown = true;
			this.dtpTo.Size = new Size(120, 20);
			this.dtpTo.TabIndex = 5;
			this.cmdAdd.Location = new Point(324, 243);
			this.cmdAdd.Name = "cmdAdd";
			this.cmdAdd.Size = new Size(56, 25);
			this.cmdAdd.TabIndex = 6;
			this.cmdAdd.Text = "Add";
			this.cmdAdd.UseVisualStyleBackColor = true;
			this.cmdAdd.Click += new EventHandler(this.cmdAdd_Click);
			this.cmdChange.Location = new Point(384, 243);
			this.cmdChange.Name = "cmdChange";
			this.cmdChange.Size = new Size(56, 25);
			this.cmdChange.TabIndex = 7;
			this.cmdChange.Text = "Change";
			this.cmdChange.UseVisualStyleBackColor = true;
			this.cmdChange.Click += new EventHandler(this.cmdChange_Click);
			this.cmdDelete.Location = new Point(444, 243);
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.Size = new Size(56, 25);
			this.cmdDelete.TabIndex = 8;
			this.cmdDelete.Text = "Delete";
			this.cmdDelete.UseVisualStyleBackColor = true;
			this.cmdDelete.Click += new EventHandler(this.cmdDelete_Click);
			this.cmdOk.Location = new Point(344, 280);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new Size(75, 25);
			this.cmdOk.TabIndex = 9;
			this.cmdOk.Text = "Ok";
			this.cmdOk.UseVisualStyleBackColor = true;
			this.cmdOk.Click += new EventHandler(this.cmdOk_Click);
			this.cmdClose.DialogResult = DialogResult.Cancel;
			this.cmdClose.Location = new Point(425, 280);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new Size(75, 25);
			this.cmdClose.TabIndex = 10;
			this.cmdClose.Text = "Close";
			this.cmdClose.UseVisualStyleBackColor = true;
			base.CancelButton = this.cmdClose;
			base.ClientSize = new Size(512, 317);
			base.Controls.Add(this.lstSchedules);
			base.Controls.Add(this.lblAccess);
			base.Controls.Add(this.cboAccess);
			base.Controls.Add(this.chkEveryDay);
			base.Controls.Add(this.lstDays);
			base.Controls.Add(this.lblFrom);
			base.Controls.Add(this.dtpFrom);
			base.Controls.Add(this.lblTo);
			base.Controls.Add(this.dtpTo);
			base.Controls.Add(this.cmdAdd);
			base.Controls.Add(this.cmdChange);
			base.Controls.Add(this.cmdDelete);
			base.Controls.Add(this.cmdOk);
			base.Controls.Add(this.cmdClose);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmAssignSchedule";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Schedules";
			base.Load += new EventHandler(this.frmAssignSchedule_Load);
			base.ResumeLayout(false);
		}

		/// <summary>
		/// From starts at 00:00 and To at 23:59, which is 1439 minutes after midnight, so a new
		/// schedule covers the whole day by default.
		/// </summary>
		private void frmAssignSchedule_Load(object sender, EventArgs e)
		{
			this.cboAccess.SelectedIndex = 0;
			this.dtpFrom.Value = DateTime.Today;
			this.dtpTo.Value = DateTime.Today.AddMinutes(1439);

			GlobalFunctions.LoadSchedules(ref m_ScheduleArray);
			UpdateScheduleList();
		}

		/// <summary>
		/// List positions match m_ScheduleArray indexes one to one. The handlers below rely on this
		/// when they index the array with SelectedIndex.
		/// </summary>
		private void UpdateScheduleList()
		{
			lstSchedules.Items.Clear();
			foreach(GSchedules pSchedule in m_ScheduleArray)
			{
				lstSchedules.Items.Add(pSchedule.ScheduleString);
			}
		}

		private void lstSchedules_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(lstSchedules.SelectedIndex < 0)
				return;

			//show the selected schedule in the fields
			GSchedules pSchedule = (GSchedules)m_ScheduleArray[lstSchedules.SelectedIndex];
			this.cboAccess.SelectedItem = pSchedule.Access;
			// "Every Day" holds no day name, so all day boxes end up unchecked for it.
			this.chkEveryDay.Checked = (pSchedule.Days == "Every Day");
			for(int i = 0; i < lstDays.Items.Count; i++)
			{
				lstDays.SetItemChecked(i, pSchedule.Days.Contains(lstDays.Items[i].ToString()));
			}
			// Only the stored time of day is kept, and it is placed on today's date.
			this.dtpFrom.Value = DateTime.Today + DateTime.Parse(pSchedule.From).TimeOfDay;
			this.dtpTo.Value = DateTime.Today + DateTime.Parse(pSchedule.To).TimeOfDay;
		}

		/// <summary>
		/// Puts the fields into pSchedule; false when no day is chosen.
		/// </summary>
		private bool ReadFields(GSchedules pSchedule)
		{
			string sDays = "";
			foreach(object pDay in lstDays.CheckedItems)
			{
				// Checked days are joined with ", " in list order, so Monday and Friday give
				// "Monday, Friday". Every Day overrides any checked days.
				sDays += (sDays == "" ? "" : ", ") + pDay.ToString();
			}
			if(this.chkEveryDay.Checked)
				sDays = "Every Day";

			if(sDays == "")
			{
				MessageBox.Show("Please choose the days of the schedule.", "Schedules", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}

			// The value is set on load, and a DropDownList cannot be emptied by the user.
			pSchedule.Access = this.cboAccess.SelectedItem.ToString();
			pSchedule.Days = sDays;
			pSchedule.From = this.dtpFrom.Value.ToString("HH:mm");
			// HH:mm gives 24-hour times such as 07:05. The line built below is, for example,
			// "Allow Monday, Friday from 08:00 to 20:00".
			pSchedule.To = this.dtpTo.Value.ToString("HH:mm");
			//PCVMon looks for the day names or "Every Day" in this line
			pSchedule.ScheduleString = pSchedule.Access + " " + sDays + " from " + pSchedule.From + " to " + pSchedule.To;
			return true;
		}

		private void cmdAdd_Click(object sender, EventArgs e)
		{
			//Unlicensed copies may have at most two schedules
			if(this.bThis == false && m_ScheduleArray.Count > 1)
			{
				MessageBox.Show("Purchasing a PCVice license will allow you to create an unlimited number of Schedules.", "Add Schedule", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			GSchedules pSchedule = new GSchedules();
			if(ReadFields(pSchedule) == false)
				return;

			// Every Add, Change and Delete saves at once, while Close only dismisses the form.
			m_ScheduleArray.Add(pSchedule);
			GlobalFunctions.SaveSchedules(m_ScheduleArray);
			UpdateScheduleList();
			lstSchedules.SelectedIndex = m_ScheduleArray.Count - 1;
		}

		private void cmdChange_Click(object sender, EventArgs e)
		{
			if(lstSchedules.SelectedIndex < 0)
			{
				MessageBox.Show("Please highlight a schedule from the list and then try again.", "Change Schedule", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			int iIndex = lstSchedules.SelectedIndex;
			GSchedules pSchedule = (GSchedules)m_ScheduleArray[iIndex];
			// Links are matched by ScheduleString, so the old value must be taken before
			// ReadFields overwrites it.
			string sOldScheduleString = pSchedule.ScheduleString;
			if(ReadFields(pSchedule) == false)
				return;

			//the programs linked to the old schedule take the new one, the open Program Details' links too
			ArrayList m_ProgramScheduleArray = new ArrayList();
			GlobalFunctions.LoadProgramSchedules(ref m_ProgramScheduleArray);
			// This copy holds the same objects as m_ProgramScheduleArray, so changes made through
			// it reach what is saved below. Objects from m_LinkArray are changed in place for the
			// caller.
			ArrayList m_AllLinkArray = new ArrayList(m_ProgramScheduleArray);
			m_AllLinkArray.AddRange(m_LinkArray);
			foreach(GProgramSchedules pProgramSchedule in m_AllLinkArray)
			{
				if(pProgramSchedule.ScheduleString == sOldScheduleString)
				{
					pProgramSchedule.Access = pSchedule.Access;
					pProgramSchedule.From = pSchedule.From;
					pProgramSchedule.To = pSchedule.To;
					pProgramSchedule.ScheduleString = pSchedule.ScheduleString;
				}
			}

			GlobalFunctions.SaveSchedules(m_ScheduleArray);
			GlobalFunctions.SaveProgramSchedules(m_ProgramScheduleArray);
			UpdateScheduleList();
			// Rebuilding the list clears the selection, so it is set again here.
			lstSchedules.SelectedIndex = iIndex;
		}

		private void cmdDelete_Click(object sender, EventArgs e)
		{
			if(lstSchedules.SelectedIndex < 0)
			{
				MessageBox.Show("Please highlight a schedule from the list and then try again.", "Delete Schedule", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			GSchedules pSchedule = (GSchedules)m_ScheduleArray[lstSchedules.SelectedIndex];

			//remove the schedule and the programs' links to it
			ArrayList m_ProgramScheduleArray = new ArrayList();
			GlobalFunctions.LoadProgramSchedules(ref m_ProgramScheduleArray);
			// The loop walks backwards so that RemoveAt does not shift entries still to be
			// checked.
			for(int i = m_ProgramScheduleArray.Count - 1; i >= 0; i--)
			{
				if(((GProgramSchedules)m_ProgramScheduleArray[i]).ScheduleString == pSchedule.ScheduleString)
					m_ProgramScheduleArray.RemoveAt(i);
			}
			// The caller's links are trimmed the same way, so they match what is saved.
			for(int i = m_LinkArray.Count - 1; i >= 0; i--)
			{
				if(((GProgramSchedules)m_LinkArray[i]).ScheduleString == pSchedule.ScheduleString)
					m_LinkArray.RemoveAt(i);
			}
			m_ScheduleArray.Remove(pSchedule);

			GlobalFunctions.SaveSchedules(m_ScheduleArray);
			GlobalFunctions.SaveProgramSchedules(m_ProgramScheduleArray);
			UpdateScheduleList();
		}

		private void cmdOk_Click(object sender, EventArgs e)
		{
			if(lstSchedules.SelectedIndex < 0)
			{
				MessageBox.Show("Please highlight a schedule from the list and then try again.", "Assign Schedule", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			//hand the schedule to the caller
			this.pSchedule = (GSchedules)m_ScheduleArray[lstSchedules.SelectedIndex];
			this.DialogResult = DialogResult.OK;
		}

		// Fields
		private IContainer components = null;
		private ListBox lstSchedules;
		private Label lblAccess;
		private ComboBox cboAccess;
		private CheckBox chkEveryDay;
		private CheckedListBox lstDays;
		private Label lblFrom;
		private DateTimePicker dtpFrom;
		private Label lblTo;
		private DateTimePicker dtpTo;
		private Button cmdAdd;
		private Button cmdChange;
		private Button cmdDelete;
		public Button cmdOk;
		private Button cmdClose;
		private ArrayList m_ScheduleArray = new ArrayList();
		/// <summary>
		/// While false, Add refuses once two schedules exist.
		/// </summary>
		public bool bThis = false;
		internal GSchedules pSchedule = null;
		//the links that an open Program Details holds, kept in step with Change and Delete
		internal ArrayList m_LinkArray = new ArrayList();
	}
}

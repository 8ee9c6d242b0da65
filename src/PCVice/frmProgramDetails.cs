using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PCVMon;

namespace PCVice
{
	/// <summary>
	/// The details of one program and the schedules linked to it. Nothing is saved until OK.
	/// </summary>
	public class frmProgramDetails : Form
	{
		// Methods
		public frmProgramDetails()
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
			this.lblProgramName = new Label();
			this.txtProgramName = new TextBox();
			this.lblNotes = new Label();
			this.txtNotes = new TextBox();
			this.lblExecutable = new Label();
			this.txtExecutable = new TextBox();
			this.lblPath = new Label();
			this.txtPath = new TextBox();
			this.lblSchedules = new Label();
			this.lstSchedules = new ListBox();
			this.cmdAssign = new Button();
			this.cmdRemove = new Button();
			this.cmdOk = new Button();
			this.cmdCancel = new Button();
			base.SuspendLayout();
			this.lblProgramName.Location = new Point(12, 15);
			this.lblProgramName.Name = "lblProgramName";
			this.lblProgramName.Size = new Size(90, 20);
			this.lblProgramName.Text = "Program Name:";
			this.txtProgramName.Location = new Point(108, 12);
			this.txtProgramName.Name = "txtProgramName";
			this.txtProgramName.Size = new Size(360, 20);
			this.txtProgramName.TabIndex = 0;
			this.lblNotes.Location = new Point(12, 41);
			this.lblNotes.Name = "lblNotes";
			this.lblNotes.Size = new Size(90, 20);
			this.lblNotes.Text = "Notes:";
			this.txtNotes.Location = new Point(108, 38);
			this.txtNotes.Name = "txtNotes";
			this.txtNotes.Size = new Size(360, 20);
			this.txtNotes.TabIndex = 1;
			this.lblExecutable.Location = new Point(12, 67);
			this.lblExecutable.Name = "lblExecutable";
			this.lblExecutable.Size = new Size(90, 20);
			this.lblExecutable.Text = "Executable:";
			this.txtExecutable.Location = new Point(108, 64);
			this.txtExecutable.Name = "txtExecutable";
			this.txtExecutable.Size = new Size(360, 20);
			this.txtExecutable.TabIndex = 2;
			this.lblPath.Location = new Point(12, 93);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new Size(90, 20);
			this.lblPath.Text = "Path:";
			this.txtPath.Location = new Point(108, 90);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new Size(360, 20);
			this.txtPath.TabIndex = 3;
			this.lblSchedules.Location = new Point(12, 122);
			this.lblSchedules.Name = "lblSchedules";
			this.lblSchedules.Size = new Size(200, 20);
			this.lblSchedules.Text = "Assigned Schedules:";
			this.lstSchedules.Location = new Point(12, 142);
			this.lstSchedules.Name = "lstSchedules";
			this.lstSchedules.Size = new Size(340, 108);
			this.lstSchedules.TabIndex = 4;
			this.cmdAssign.Location = new Point(362, 142);
			this.cmdAssign.Name = "cmdAssign";
			this.cmdAssign.Size = new Size(106, 25);
			this.cmdAssign.TabIndex = 5;
			this.cmdAssign.Text = "Assign Schedule";
			this.cmdAssign.UseVisualStyleBackColor = true;
			this.cmdAssign.Click += new EventHandler(this.cmdAssign_Click);
			this.cmdRemove.Location = new Point(362, 173);
			this.cmdRemove.Name = "cmdRemove";
			this.cmdRemove.Size = new Size(106, 25);
			this.cmdRemove.TabIndex = 6;
			this.cmdRemove.Text = "Remove";
			this.cmdRemove.UseVisualStyleBackColor = true;
			this.cmdRemove.Click += new EventHandler(this.cmdRemove_Click);
			this.cmdOk.Location = new Point(312, 262);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new Size(75, 25);
			this.cmdOk.TabIndex = 7;
			this.cmdOk.Text = "Ok";
			this.cmdOk.UseVisualStyleBackColor = true;
			this.cmdOk.Click += new EventHandler(this.cmdOk_Click);
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			this.cmdCancel.Location = new Point(393, 262);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new Size(75, 25);
			this.cmdCancel.TabIndex = 8;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			base.AcceptButton = this.cmdOk;
			base.CancelButton = this.cmdCancel;
			base.ClientSize = new Size(480, 299);
			base.Controls.Add(this.lblProgramName);
			base.Controls.Add(this.txtProgramName);
			base.Controls.Add(this.lblNotes);
			base.Controls.Add(this.txtNotes);
			base.Controls.Add(this.lblExecutable);
			base.Controls.Add(this.txtExecutable);
			base.Controls.Add(this.lblPath);
			base.Controls.Add(this.txtPath);
			base.Controls.Add(this.lblSchedules);
			base.Controls.Add(this.lstSchedules);
			base.Controls.Add(this.cmdAssign);
			base.Controls.Add(this.cmdRemove);
			base.Controls.Add(this.cmdOk);
			base.Controls.Add(this.cmdCancel);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmProgramDetails";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Program Details";
			base.Load += new EventHandler(this.frmProgramDetails_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void frmProgramDetails_Load(object sender, EventArgs e)
		{
			//the links are kept by path: the path before editing, or the new program's path
			sLinkPath = (this.bNewProgram ? this.txtPath.Text : this.sEditPath);

			ArrayList m_ProgramScheduleArray = new ArrayList();
			GlobalFunctions.LoadProgramSchedules(ref m_ProgramScheduleArray);
			foreach(GProgramSchedules pProgramSchedule in m_ProgramScheduleArray)
			{
				if(pProgramSchedule.Path == sLinkPath)
					m_LinkArray.Add(pProgramSchedule);
			}
			UpdateScheduleList();
		}

		private void UpdateScheduleList()
		{
			lstSchedules.Items.Clear();
			foreach(GProgramSchedules pProgramSchedule in m_LinkArray)
			{
				lstSchedules.Items.Add(pProgramSchedule.ScheduleString);
			}
		}

		private void cmdAssign_Click(object sender, EventArgs e)
		{
			frmAssignSchedule pAssign = new frmAssignSchedule();
			pAssign.bThis = this.bThis;
			// The same ArrayList is shared, not copied, so the assign dialog sees the links
			// already made on this form.
			pAssign.m_LinkArray = this.m_LinkArray;

			if(pAssign.ShowDialog() == DialogResult.OK)
			{
				GSchedules pSchedule = pAssign.pSchedule;
				// The link takes sLinkPath for now. OK rewrites it to the final path.
				m_LinkArray.Add(new GProgramSchedules(pSchedule.Access, pSchedule.From, pSchedule.To, sLinkPath, pSchedule.ScheduleString));
			}
			UpdateScheduleList();
		}

		private void cmdRemove_Click(object sender, EventArgs e)
		{
			if(lstSchedules.SelectedIndex < 0)
			{
				MessageBox.Show("Please highlight a schedule from the list and then try again.", "Remove Schedule", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			// The list box is rebuilt from m_LinkArray in the same order, so its selected index is
			// also the index into m_LinkArray.
			m_LinkArray.RemoveAt(lstSchedules.SelectedIndex);
			UpdateScheduleList();
		}

		private void cmdOk_Click(object sender, EventArgs e)
		{
			// Trim is used only for the emptiness check. The stored text keeps its spaces.
			if(txtProgramName.Text.Trim() == "" || txtExecutable.Text.Trim() == "" || txtPath.Text.Trim() == "")
			{
				MessageBox.Show("Please enter the Program Name, Executable and Path.", "Program Details", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			ArrayList m_ProgramArray = new ArrayList();
			GlobalFunctions.LoadPrograms(ref m_ProgramArray);

			if(this.bNewProgram)
			{
				m_ProgramArray.Add(new GPrograms(txtProgramName.Text, txtNotes.Text, txtExecutable.Text, txtPath.Text));
			}
			else
			{
				// There is no break, so every program whose path equals sEditPath gets the new
				// values.
				foreach(GPrograms pProgram in m_ProgramArray)
				{
					if(pProgram.Path == this.sEditPath)
					{
						pProgram.Name = txtProgramName.Text;
						pProgram.Notes = txtNotes.Text;
						pProgram.Executable = txtExecutable.Text;
						pProgram.Path = txtPath.Text;
					}
				}
			}

			//replace the program's links; they follow a changed path
			ArrayList m_ProgramScheduleArray = new ArrayList();
			GlobalFunctions.LoadProgramSchedules(ref m_ProgramScheduleArray);
			// The loop walks backwards so RemoveAt never skips an item. Going forwards, removing
			// index 2 would shift index 3 into 2, and the loop would pass over it.
			for(int i = m_ProgramScheduleArray.Count - 1; i >= 0; i--)
			{
				if(((GProgramSchedules)m_ProgramScheduleArray[i]).Path == sLinkPath)
					m_ProgramScheduleArray.RemoveAt(i);
			}
			foreach(GProgramSchedules pProgramSchedule in m_LinkArray)
			{
				// The links take the path as typed, so they follow a program whose path was
				// changed.
				pProgramSchedule.Path = txtPath.Text;
				m_ProgramScheduleArray.Add(pProgramSchedule);
			}

			// Both files are written only here, so Cancel leaves programs and links as they were.
			GlobalFunctions.SavePrograms(m_ProgramArray);
			GlobalFunctions.SaveProgramSchedules(m_ProgramScheduleArray);
			this.DialogResult = DialogResult.OK;
		}

		// Fields
		private IContainer components = null;
		private Label lblProgramName;
		public TextBox txtProgramName;
		private Label lblNotes;
		public TextBox txtNotes;
		private Label lblExecutable;
		public TextBox txtExecutable;
		private Label lblPath;
		public TextBox txtPath;
		private Label lblSchedules;
		private ListBox lstSchedules;
		private Button cmdAssign;
		private Button cmdRemove;
		private Button cmdOk;
		private Button cmdCancel;
		private ArrayList m_LinkArray = new ArrayList();
		private string sLinkPath = "";
		public bool bThis = false;
		public bool bNewProgram = false;
		public string sEditPath = "";
	}
}

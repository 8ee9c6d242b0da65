using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PCVice
{
	/// <summary>
	/// Monitoring options: whether PCVMon starts automatically with Windows.
	/// </summary>
	public class frmMonitoringOptions : Form
	{
		// Methods
		public frmMonitoringOptions()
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
			this.chkAutoStart = new CheckBox();
			this.cmdOk = new Button();
			this.cmdCancel = new Button();
			base.SuspendLayout();
			this.chkAutoStart.Location = new Point(12, 12);
			this.chkAutoStart.Name = "chkAutoStart";
			this.chkAutoStart.Size = new Size(300, 24);
			this.chkAutoStart.TabIndex = 0;
			this.chkAutoStart.Text = "Start monitoring when Windows starts";
			this.chkAutoStart.UseVisualStyleBackColor = true;
			this.cmdOk.Location = new Point(156, 48);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new Size(75, 25);
			this.cmdOk.TabIndex = 1;
			this.cmdOk.Text = "Ok";
			this.cmdOk.UseVisualStyleBackColor = true;
			this.cmdOk.Click += new EventHandler(this.cmdOk_Click);
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			this.cmdCancel.Location = new Point(237, 48);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new Size(75, 25);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			base.AcceptButton = this.cmdOk;
			base.CancelButton = this.cmdCancel;
			base.ClientSize = new Size(324, 85);
			base.Controls.Add(this.chkAutoStart);
			base.Controls.Add(this.cmdOk);
			base.Controls.Add(this.cmdCancel);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmMonitoringOptions";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Monitoring Options";
			base.Load += new EventHandler(this.frmMonitoringOptions_Load);
			base.ResumeLayout(false);
		}

		private void frmMonitoringOptions_Load(object sender, EventArgs e)
		{
			// The box shows the stored state each time the form loads.
			this.chkAutoStart.Checked = AutoStarter.IsAutoStartEnabled;
		}

		private void cmdOk_Click(object sender, EventArgs e)
		{
			//the monitor is expected next to this program
			if(this.chkAutoStart.Checked)
				AutoStarter.SetAutoStart(Application.StartupPath + "\\PCVMon.exe");
			else
				AutoStarter.UnSetAutoStart();

			// The setting is written before the dialog closes. Cancel closes through its
			// DialogResult and never calls AutoStarter, so nothing changes.
			this.DialogResult = DialogResult.OK;
		}

		// Fields
		private IContainer components = null;
		private CheckBox chkAutoStart;
		private Button cmdOk;
		private Button cmdCancel;
	}
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PCVice
{
	/// <summary>
	/// Asks how a program is added: by browsing for its executable, or by capturing the program in front.
	/// </summary>
	public class frmAddProgram : Form
	{
		// Methods
		public frmAddProgram()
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
			this.components = new Container();
			this.lblInfo = new Label();
			this.cmdBrowse = new Button();
			this.cmdCapture = new Button();
			this.cmdCancel = new Button();
			this.tmrCapture = new Timer(this.components);
			base.SuspendLayout();
			this.lblInfo.Location = new Point(12, 9);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new Size(360, 45);
			this.lblInfo.Text = "Browse for the program's executable, or Capture: bring the program to the front within " + CAPTURE_SECONDS + " seconds.";
			this.cmdBrowse.Location = new Point(12, 60);
			this.cmdBrowse.Name = "cmdBrowse";
			this.cmdBrowse.Size = new Size(110, 25);
			this.cmdBrowse.TabIndex = 0;
			this.cmdBrowse.Text = "Browse...";
			this.cmdBrowse.UseVisualStyleBackColor = true;
			this.cmdBrowse.Click += new EventHandler(this.cmdBrowse_Click);
			this.cmdCapture.Location = new Point(137, 60);
			this.cmdCapture.Name = "cmdCapture";
			this.cmdCapture.Size = new Size(110, 25);
			this.cmdCapture.TabIndex = 1;
			this.cmdCapture.Text = "Capture";
			this.cmdCapture.UseVisualStyleBackColor = true;
			this.cmdCapture.Click += new EventHandler(this.cmdCapture_Click);
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			this.cmdCancel.Location = new Point(262, 60);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new Size(110, 25);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.tmrCapture.Interval = 1000;
			this.tmrCapture.Tick += new EventHandler(this.tmrCapture_Tick);
			base.CancelButton = this.cmdCancel;
			base.ClientSize = new Size(384, 97);
			base.Controls.Add(this.lblInfo);
			base.Controls.Add(this.cmdBrowse);
			base.Controls.Add(this.cmdCapture);
			base.Controls.Add(this.cmdCancel);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.Name = "frmAddProgram";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Add Program";
			base.ResumeLayout(false);
		}

		/// <summary>
		/// bBrowse and bCapture tell the caller which way was chosen, because both close the form
		/// with DialogResult.OK.
		/// </summary>
		private void cmdBrowse_Click(object sender, EventArgs e)
		{
			//frmMain shows the open file dialog
			this.bBrowse = true;
			this.DialogResult = DialogResult.OK;
		}

		private void cmdCapture_Click(object sender, EventArgs e)
		{
			//step aside so that the user can bring the program to the front
			iCountDown = CAPTURE_SECONDS;
			// Minimizing lets another window take the front. The countdown then runs on
			// tmrCapture's 1000 ms ticks.
			this.WindowState = FormWindowState.Minimized;
			this.tmrCapture.Enabled = true;
		}

		private void tmrCapture_Tick(object sender, EventArgs e)
		{
			// With CAPTURE_SECONDS at 5, the fifth tick brings the count to 0 and reads the front
			// window about five seconds after the click.
			if(--iCountDown > 0)
				return;

			this.tmrCapture.Enabled = false;

			//read the program whose window is in front
			try
			{
				WorkProcesses.GetCurrentProcessDetails(ref sPath, ref sExe, ref sProgramName);
			}
			catch
			{
				// Any failure is handled like an empty path, so the user sees the retry message
				// instead of an exception.
				sPath = "";
			}

			if(sPath == "")
			{
				// The form is restored and stays open, so Capture can be pressed again.
				this.WindowState = FormWindowState.Normal;
				MessageBox.Show("No program could be captured. Please bring the program to the front and try again.", "Add Program", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			this.bCapture = true;
			this.DialogResult = DialogResult.OK;
		}

		// Fields
		private const int CAPTURE_SECONDS = 5;
		private IContainer components = null;
		private Label lblInfo;
		private Button cmdBrowse;
		private Button cmdCapture;
		private Button cmdCancel;
		private Timer tmrCapture;
		private int iCountDown = 0;
		public bool bBrowse = false;
		public bool bCapture = false;
		public string sExe = "";
		public string sPath = "";
		public string sProgramName = "";
	}
}

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace PCVice
{
	/// <summary>
	/// Registers a licence code, opens the purchase page, or lets the user go on unlicensed.
	/// </summary>
	public class frmLicense : Form
	{
		private const string PURCHASE_SITE = "http://www.examplesoft.example/purchase";

		// Methods
		public frmLicense()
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
			this.lblInfo = new Label();
			this.lblThis = new Label();
			this.txtThis = new TextBox();
			this.cmdRegister = new Button();
			this.cmdPurchase = new Button();
			this.cmdTrial = new Button();
			base.SuspendLayout();
			this.lblInfo.Location = new Point(12, 9);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new Size(380, 60);
			this.lblInfo.Text = "This copy of PCVice is not licensed. An unlicensed copy monitors at most two programs with two schedules.\n\nEnter your licence code, purchase a licence, or go on unlicensed.";
			this.lblThis.Location = new Point(12, 84);
			this.lblThis.Name = "lblThis";
			this.lblThis.Size = new Size(90, 20);
			this.lblThis.Text = "Licence Code:";
			this.txtThis.Location = new Point(108, 81);
			this.txtThis.Name = "txtThis";
			this.txtThis.Size = new Size(284, 20);
			this.txtThis.TabIndex = 0;
			this.cmdRegister.Location = new Point(12, 116);
			this.cmdRegister.Name = "cmdRegister";
			this.cmdRegister.Size = new Size(120, 25);
			this.cmdRegister.TabIndex = 1;
			this.cmdRegister.Text = "Register";
			this.cmdRegister.UseVisualStyleBackColor = true;
			this.cmdRegister.Click += new EventHandler(this.cmdRegister_Click);
			this.cmdPurchase.Location = new Point(142, 116);
			this.cmdPurchase.Name = "cmdPurchase";
			this.cmdPurchase.Size = new Size(120, 25);
			this.cmdPurchase.TabIndex = 2;
			this.cmdPurchase.Text = "Purchase";
			this.cmdPurchase.UseVisualStyleBackColor = true;
			this.cmdPurchase.Click += new EventHandler(this.cmdPurchase_Click);
			this.cmdTrial.DialogResult = DialogResult.Cancel;
			this.cmdTrial.Location = new Point(272, 116);
			this.cmdTrial.Name = "cmdTrial";
			this.cmdTrial.Size = new Size(120, 25);
			this.cmdTrial.TabIndex = 3;
			this.cmdTrial.Text = "Go On Unlicensed";
			this.cmdTrial.UseVisualStyleBackColor = true;
			base.AcceptButton = this.cmdRegister;
			base.CancelButton = this.cmdTrial;
			base.ClientSize = new Size(404, 153);
			base.Controls.Add(this.lblInfo);
			base.Controls.Add(this.lblThis);
			base.Controls.Add(this.txtThis);
			base.Controls.Add(this.cmdRegister);
			base.Controls.Add(this.cmdPurchase);
			base.Controls.Add(this.cmdTrial);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmLicense";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "PCVice License";
			base.Shown += new EventHandler(this.frmLicense_Shown);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// Runs on Shown, so the browser opens only once the dialog is on screen. bOpenPurchaseSite
		/// must be set before ShowDialog, because Shown fires only once.
		/// </summary>
		private void frmLicense_Shown(object sender, EventArgs e)
		{
			//opened from About - Purchase
			if(this.bOpenPurchaseSite)
			{
				OpenPurchaseSite();
			}
		}

		private void cmdRegister_Click(object sender, EventArgs e)
		{
			// The code is trimmed before the check, so spaces copied with it do not make a valid
			// code fail.
			if(GlobalFunctions.CheckThis(this.txtThis.Text.Trim()) == false)
			{
				MessageBox.Show("The licence code is not valid. Please check it and try again.", "PCVice License", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			// The code is saved only after it passes the check. Setting DialogResult then closes
			// the modal dialog with OK.
			GlobalFunctions.SaveThisToFile();
			MessageBox.Show("Thank you for purchasing PCVice.", "PCVice License", MessageBoxButtons.OK, MessageBoxIcon.Information);
			this.DialogResult = DialogResult.OK;
		}

		private void cmdPurchase_Click(object sender, EventArgs e)
		{
			OpenPurchaseSite();
		}

		private void OpenPurchaseSite()
		{
			//Mono hands no web address to a browser by itself: xdg-open does it there
			if(Environment.OSVersion.Platform == PlatformID.Unix)
				Process.Start("xdg-open", PURCHASE_SITE);
			else
				Process.Start(PURCHASE_SITE);
		}

		// Fields
		private IContainer components = null;
		private Label lblInfo;
		private Label lblThis;
		private TextBox txtThis;
		private Button cmdRegister;
		private Button cmdPurchase;
		private Button cmdTrial;
		public bool bOpenPurchaseSite = false;
	}
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PCVice
{
	/// <summary>
	/// Asks for the admin password. Used by PCVice and by PCVMon.
	/// </summary>
	public class frmPassword : Form
	{
		// Methods
		public frmPassword()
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
			this.lblPassword = new Label();
			this.txtPassword = new TextBox();
			this.lblNewPassword = new Label();
			this.txtNewPassword = new TextBox();
			this.lblConfirmPassword = new Label();
			this.txtConfirmPassword = new TextBox();
			this.cmdOk = new Button();
			this.cmdCancel = new Button();
			base.SuspendLayout();
			this.lblInfo.Location = new Point(12, 9);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new Size(300, 30);
			this.lblInfo.Text = "Please enter the administrator password.";
			this.lblPassword.Location = new Point(12, 48);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new Size(110, 20);
			this.lblPassword.Text = "Password:";
			this.txtPassword.Location = new Point(130, 45);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new Size(180, 20);
			this.txtPassword.TabIndex = 0;
			this.lblNewPassword.Location = new Point(12, 78);
			this.lblNewPassword.Name = "lblNewPassword";
			this.lblNewPassword.Size = new Size(110, 20);
			this.lblNewPassword.Text = "New Password:";
			this.txtNewPassword.Location = new Point(130, 75);
			this.txtNewPassword.Name = "txtNewPassword";
			this.txtNewPassword.PasswordChar = '*';
			this.txtNewPassword.Size = new Size(180, 20);
			this.txtNewPassword.TabIndex = 1;
			this.lblConfirmPassword.Location = new Point(12, 108);
			this.lblConfirmPassword.Name = "lblConfirmPassword";
			this.lblConfirmPassword.Size = new Size(110, 20);
			this.lblConfirmPassword.Text = "Confirm Password:";
			this.txtConfirmPassword.Location = new Point(130, 105);
			this.txtConfirmPassword.Name = "txtConfirmPassword";
			this.txtConfirmPassword.PasswordChar = '*';
			this.txtConfirmPassword.Size = new Size(180, 20);
			this.txtConfirmPassword.TabIndex = 2;
			this.cmdOk.Location = new Point(154, 140);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new Size(75, 25);
			this.cmdOk.TabIndex = 3;
			this.cmdOk.Text = "Ok";
			this.cmdOk.UseVisualStyleBackColor = true;
			this.cmdOk.Click += new EventHandler(this.cmdOk_Click);
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			this.cmdCancel.Location = new Point(235, 140);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new Size(75, 25);
			this.cmdCancel.TabIndex = 4;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			base.AcceptButton = this.cmdOk;
			base.CancelButton = this.cmdCancel;
			base.ClientSize = new Size(324, 177);
			base.Controls.Add(this.lblInfo);
			base.Controls.Add(this.lblPassword);
			base.Controls.Add(this.txtPassword);
			base.Controls.Add(this.lblNewPassword);
			base.Controls.Add(this.txtNewPassword);
			base.Controls.Add(this.lblConfirmPassword);
			base.Controls.Add(this.txtConfirmPassword);
			base.Controls.Add(this.cmdOk);
			base.Controls.Add(this.cmdCancel);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmPassword";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "PCVice Password";
			base.Load += new EventHandler(this.frmPassword_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// Three cases. With no stored password, only New and Confirm show. With bChangePassword
		/// and a stored password, all three boxes show. Otherwise only the current password is
		/// asked. sIncomingPassword and bChangePassword must be set before ShowDialog, since they
		/// are read here.
		/// </summary>
		private void frmPassword_Load(object sender, EventArgs e)
		{
			//no password stored yet, or the caller wants a new one
			bNewPassword = (this.sIncomingPassword == "" || this.bChangePassword);

			//the current password is asked for unless there is none yet
			this.lblPassword.Visible = (this.sIncomingPassword != "");
			this.txtPassword.Visible = (this.sIncomingPassword != "");

			this.lblNewPassword.Visible = bNewPassword;
			this.txtNewPassword.Visible = bNewPassword;
			this.lblConfirmPassword.Visible = bNewPassword;
			this.txtConfirmPassword.Visible = bNewPassword;

			if(this.sIncomingPassword == "")
				this.lblInfo.Text = "Please choose the administrator password and type it twice.";
			else if(bNewPassword)
				this.lblInfo.Text = "Please enter the current password, then the new password twice.";
		}

		private void cmdOk_Click(object sender, EventArgs e)
		{
			// Checked only when a password is stored. With none stored, the hidden box is ignored.
			if(this.sIncomingPassword != "" && this.txtPassword.Text != this.sIncomingPassword)
			{
				MessageBox.Show("The password is not correct.", "PCVice Password", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			if(bNewPassword)
			{
				// No trimming is done, so spaces count as part of the password and must match in
				// both boxes.
				if(this.txtNewPassword.Text == "")
				{
					MessageBox.Show("Please enter a new password.", "PCVice Password", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
				if(this.txtNewPassword.Text != this.txtConfirmPassword.Text)
				{
					MessageBox.Show("The new password and its confirmation do not match.", "PCVice Password", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
				this.sOutgoingPassword = this.txtNewPassword.Text;
			}
			else
			{
				// When only verifying, the stored password is handed back unchanged, so
				// sOutgoingPassword holds a value after every OK.
				this.sOutgoingPassword = this.sIncomingPassword;
			}

			this.DialogResult = DialogResult.OK;
		}

		// Fields
		private IContainer components = null;
		private Label lblInfo;
		private Label lblPassword;
		private TextBox txtPassword;
		private Label lblNewPassword;
		private TextBox txtNewPassword;
		private Label lblConfirmPassword;
		private TextBox txtConfirmPassword;
		private Button cmdOk;
		private Button cmdCancel;
		private bool bNewPassword = false;
		public string sIncomingPassword = "";
		public string sOutgoingPassword = "";
		public bool bChangePassword = false;
	}
}

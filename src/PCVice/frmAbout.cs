/*
 * Shows an About dialog with fixed version and credit lines, a description loaded from resources,
 * and OK and Purchase buttons. The caller sets bThis before showing the dialog to hide Purchase,
 * then reads bWantToThis once the modal dialog returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PCVice
{
	public class frmAbout : Form
	{
		// Methods
		public frmAbout()
		{
			// InitializeComponent must run first, because it creates lblDetails. The first
			// assignment then replaces the placeholder "Details" text, and each later line appends
			// to it.
			this.InitializeComponent();
			this.lblDetails.Text = "Version 1.3 Build 088\n";
			this.lblDetails.Text = this.lblDetails.Text + "Copyright (C) 2008 - examplesoft.example\n";
			this.lblDetails.Text = this.lblDetails.Text + "Designed and Developed by Jane Doe\n";
		}

		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so it stays null and only the base
			// dispose runs.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAbout));
			this.cmdOk = new Button();
			this.cmdPurchase = new Button();
			this.lblDescription = new Label();
			this.lblDetails = new Label();
			this.lblTitle = new Label();
			this.label1 = new Label();
			base.SuspendLayout();
			this.cmdOk.DialogResult = DialogResult.Cancel;
			this.cmdOk.Location = new Point(494, 311);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new Size(64, 29);
			this.cmdOk.TabIndex = 15;
			this.cmdOk.Text = "Ok";
			this.cmdOk.UseVisualStyleBackColor = true;
			this.cmdOk.Click += new EventHandler(this.cmdOk_Click);
			this.cmdPurchase.Location = new Point(12, 311);
			this.cmdPurchase.Name = "cmdPurchase";
			this.cmdPurchase.Size = new Size(129, 29);
			this.cmdPurchase.TabIndex = 14;
			this.cmdPurchase.Text = "Purchase";
			this.cmdPurchase.UseVisualStyleBackColor = true;
			this.cmdPurchase.Click += new EventHandler(this.cmdPurchase_Click);
			this.lblDescription.BorderStyle = BorderStyle.Fixed3D;
			this.lblDescription.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblDescription.Location = new Point(148, 145);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new Size(410, 155);
			this.lblDescription.TabIndex = 13;
			this.lblDescription.Text = resources.GetString("lblDescription.Text");
			this.lblDescription.TextAlign = ContentAlignment.MiddleRight;
			this.lblDetails.Location = new Point(148, 90);
			this.lblDetails.Name = "lblDetails";
			this.lblDetails.Size = new Size(410, 51);
			this.lblDetails.TabIndex = 10;
			this.lblDetails.Text = "Details";
			this.lblDetails.TextAlign = ContentAlignment.MiddleRight;
			this.lblTitle.BackColor = SystemColors.Control;
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblTitle.Image = (Image) resources.GetObject("lblTitle.Image");
			this.lblTitle.ImageAlign = ContentAlignment.TopRight;
			this.lblTitle.Location = new Point(148, 16);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(410, 67);
			this.lblTitle.TabIndex = 9;
			this.lblTitle.Text = "PCVice - Parental Control Vice";
			this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
			this.label1.BackColor = Color.White;
			this.label1.BorderStyle = BorderStyle.Fixed3D;
			this.label1.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label1.Image = (Image) resources.GetObject("label1.Image");
			this.label1.ImageAlign = ContentAlignment.TopCenter;
			this.label1.Location = new Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new Size(129, 285);
			this.label1.TabIndex = 8;
			this.label1.TextAlign = ContentAlignment.BottomCenter;
			base.AcceptButton = this.cmdOk;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.cmdOk;
			base.ClientSize = new Size(570, 350);
			base.Controls.Add(this.cmdOk);
			base.Controls.Add(this.cmdPurchase);
			base.Controls.Add(this.lblDescription);
			base.Controls.Add(this.lblDetails);
			base.Controls.Add(this.lblTitle);
			base.Controls.Add(this.label1);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Icon = (Icon) resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmAbout";
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About PCVice";
			base.Load += new EventHandler(this.frmAbout_Load);
			base.ResumeLayout(false);
		}

		private void cmdOk_Click(object sender, EventArgs e)
		{
			// Both buttons close with OK, so only bWantToThis tells a purchase apart.
			this.DialogResult = DialogResult.OK;
		}

		private void cmdPurchase_Click(object sender, EventArgs e)
		{
			// Set the flag before DialogResult, because setting DialogResult closes the modal
			// dialog and the caller reads the flag afterwards.
			this.bWantToThis = true;
			this.DialogResult = DialogResult.OK;
		}

		private void frmAbout_Load(object eventSender, EventArgs eventArgs)
		{
			// When bThis is set the Purchase button is hidden and bWantToThis stays false.
			if (this.bThis)
			{
				this.cmdPurchase.Visible = false;
			}
		}

		// Fields
		private IContainer components = null;
		private Button cmdOk;
		private Button cmdPurchase;
		/// <summary>
		/// This is read only in the Load handler, so it must be set before the dialog is shown.
		/// </summary>
		public bool bThis = false;
		public bool bWantToThis = false;
		private Label lblDescription;
		private Label lblDetails;
		private Label lblTitle;
		private Label label1;
	}
}

using PCVice;
using PCVMon;
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Reflection;
using Microsoft.Win32;

using System.Windows.Forms;

namespace PCVice
{
	/// <summary>
	/// Main window listing the monitored programs.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lstPrograms;
		private System.Windows.Forms.ColumnHeader chProgramName;
		private System.Windows.Forms.ColumnHeader chExecutable;
		private System.Windows.Forms.ColumnHeader chNotes;
		private System.Windows.Forms.ColumnHeader chPath;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tbNewProgram;
		private System.Windows.Forms.ToolStripButton tbEditProgram;
		private System.Windows.Forms.ToolStripButton tbDeleteProgram;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton tbManageSchedules;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addProgramToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editProgramToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem deleteProgramToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem manageSchedulesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tutorialToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripButton tbTutorial;
		private System.Windows.Forms.ToolStripButton tbAbout;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.NotifyIcon niTrayIcon;
		private System.Windows.Forms.ContextMenuStrip msTrayIconMenu;
		private System.Windows.Forms.ToolStripMenuItem restoreToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem quitToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripButton tbChangePassword;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripMenuItem changePasswordToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.ToolStripButton tbAutostart;
		private System.Windows.Forms.ToolStripMenuItem autoStartOptionsToolStripMenuItem;
		private System.Windows.Forms.Label lblMonitorStatus;
		private System.Windows.Forms.Label lblAutostartStatus;
		private System.Windows.Forms.Label lblSchedulesAssigned;
		private System.Windows.Forms.ContextMenuStrip msMonitoring;
		private System.Windows.Forms.ToolStripMenuItem mnuMonitoringOn;
		private System.Windows.Forms.ToolStripMenuItem mnuMonitoringOff;
		private System.Windows.Forms.ContextMenuStrip msAutostart;
		private System.Windows.Forms.ToolStripMenuItem mnuAutostartOn;
		private System.Windows.Forms.ToolStripMenuItem mnuAutostartOff;
		Assembly myAssembly = null;
		Color m_MonitorStatusColor;
		Color m_AutostartStatusColor;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.lstPrograms = new System.Windows.Forms.ListView();
			this.chProgramName = new System.Windows.Forms.ColumnHeader();
			this.chNotes = new System.Windows.Forms.ColumnHeader();
			this.chExecutable = new System.Windows.Forms.ColumnHeader();
			this.chPath = new System.Windows.Forms.ColumnHeader();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tbNewProgram = new System.Windows.Forms.ToolStripButton();
			this.tbEditProgram = new System.Windows.Forms.ToolStripButton();
			this.tbDeleteProgram = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tbManageSchedules = new System.Windows.Forms.ToolStripButton();
			this.tbAbout = new System.Windows.Forms.ToolStripButton();
			this.tbTutorial = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tbChangePassword = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.tbAutostart = new System.Windows.Forms.ToolStripButton();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addProgramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editProgramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.deleteProgramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.manageSchedulesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.changePasswordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.autoStartOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tutorialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.niTrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.msTrayIconMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.restoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lblMonitorStatus = new System.Windows.Forms.Label();
			this.msMonitoring = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuMonitoringOn = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMonitoringOff = new System.Windows.Forms.ToolStripMenuItem();
			this.lblAutostartStatus = new System.Windows.Forms.Label();
			this.msAutostart = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuAutostartOn = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAutostartOff = new System.Windows.Forms.ToolStripMenuItem();
			this.lblSchedulesAssigned = new System.Windows.Forms.Label();
			this.toolStrip1.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.msTrayIconMenu.SuspendLayout();
			this.msMonitoring.SuspendLayout();
			this.msAutostart.SuspendLayout();
			this.SuspendLayout();
			// 
			// lstPrograms
			// 
			this.lstPrograms.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lstPrograms.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chProgramName,
            this.chNotes,
            this.chExecutable,
            this.chPath});
			this.lstPrograms.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstPrograms.FullRowSelect = true;
			this.lstPrograms.GridLines = true;
			this.lstPrograms.Location = new System.Drawing.Point(12, 88);
			this.lstPrograms.Name = "lstPrograms";
			this.lstPrograms.Size = new System.Drawing.Size(660, 357);
			this.lstPrograms.TabIndex = 0;
			this.lstPrograms.UseCompatibleStateImageBehavior = false;
			this.lstPrograms.View = System.Windows.Forms.View.Details;
			this.lstPrograms.SelectedIndexChanged += new System.EventHandler(this.lstPrograms_SelectedIndexChanged);
			this.lstPrograms.DoubleClick += new System.EventHandler(this.lstPrograms_DoubleClick);
			// 
			// chProgramName
			// 
			this.chProgramName.Text = "Program Name";
			this.chProgramName.Width = 200;
			// 
			// chNotes
			// 
			this.chNotes.Text = "Notes";
			this.chNotes.Width = 250;
			// 
			// chExecutable
			// 
			this.chExecutable.Text = "Executable";
			this.chExecutable.Width = 150;
			// 
			// chPath
			// 
			this.chPath.Text = "Path";
			// 
			// toolStrip1
			// 
			this.toolStrip1.ImageScalingSize = new System.Drawing.Size(40, 40);
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbNewProgram,
            this.tbEditProgram,
            this.tbDeleteProgram,
            this.toolStripSeparator2,
            this.tbManageSchedules,
            this.tbAbout,
            this.tbTutorial,
            this.toolStripSeparator6,
            this.toolStripSeparator1,
            this.tbChangePassword,
            this.toolStripSeparator7,
            this.tbAutostart});
			this.toolStrip1.Location = new System.Drawing.Point(0, 24);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(684, 47);
			this.toolStrip1.TabIndex = 2;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// tbNewProgram
			// 
			this.tbNewProgram.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbNewProgram.Image = ((System.Drawing.Image)(resources.GetObject("tbNewProgram.Image")));
			this.tbNewProgram.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbNewProgram.Name = "tbNewProgram";
			this.tbNewProgram.Size = new System.Drawing.Size(44, 44);
			this.tbNewProgram.Text = "toolStripButton1";
			this.tbNewProgram.ToolTipText = "Add Program - Allows you to add new programs to be monitored.";
			this.tbNewProgram.Click += new System.EventHandler(this.tbNewProgram_Click);
			// 
			// tbEditProgram
			// 
			this.tbEditProgram.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbEditProgram.Image = ((System.Drawing.Image)(resources.GetObject("tbEditProgram.Image")));
			this.tbEditProgram.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbEditProgram.Name = "tbEditProgram";
			this.tbEditProgram.Size = new System.Drawing.Size(44, 44);
			this.tbEditProgram.Text = "toolStripButton2";
			this.tbEditProgram.ToolTipText = "Edit Program - Allows you to edit program details and assigned schedules.";
			this.tbEditProgram.Click += new System.EventHandler(this.tbEditProgram_Click);
			// 
			// tbDeleteProgram
			// 
			this.tbDeleteProgram.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbDeleteProgram.Image = ((System.Drawing.Image)(resources.GetObject("tbDeleteProgram.Image")));
			this.tbDeleteProgram.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbDeleteProgram.Name = "tbDeleteProgram";
			this.tbDeleteProgram.Size = new System.Drawing.Size(44, 44);
			this.tbDeleteProgram.Text = "toolStripButton3";
			this.tbDeleteProgram.ToolTipText = "Delete Program - Allows you to remove the program from the application.";
			this.tbDeleteProgram.Click += new System.EventHandler(this.tbDeleteProgram_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.AutoSize = false;
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(10, 47);
			// 
			// tbManageSchedules
			// 
			this.tbManageSchedules.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbManageSchedules.Image = ((System.Drawing.Image)(resources.GetObject("tbManageSchedules.Image")));
			this.tbManageSchedules.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbManageSchedules.Name = "tbManageSchedules";
			this.tbManageSchedules.Size = new System.Drawing.Size(44, 44);
			this.tbManageSchedules.Text = "toolStripButton1";
			this.tbManageSchedules.ToolTipText = "Manage Schedules - Allows you to create or update access schedules.";
			this.tbManageSchedules.Click += new System.EventHandler(this.tbManageSchedules_Click);
			// 
			// tbAbout
			// 
			this.tbAbout.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tbAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbAbout.Image = ((System.Drawing.Image)(resources.GetObject("tbAbout.Image")));
			this.tbAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbAbout.Name = "tbAbout";
			this.tbAbout.Size = new System.Drawing.Size(44, 44);
			this.tbAbout.Text = "toolStripButton2";
			this.tbAbout.ToolTipText = "About - Provides you with details about this application.";
			this.tbAbout.Click += new System.EventHandler(this.tbAbout_Click);
			// 
			// tbTutorial
			// 
			this.tbTutorial.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tbTutorial.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbTutorial.Image = ((System.Drawing.Image)(resources.GetObject("tbTutorial.Image")));
			this.tbTutorial.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbTutorial.Name = "tbTutorial";
			this.tbTutorial.Size = new System.Drawing.Size(44, 44);
			this.tbTutorial.Text = "toolStripButton2";
			this.tbTutorial.ToolTipText = "Getting Started - Detailed instructions for adding programs and schedules.";
			this.tbTutorial.Click += new System.EventHandler(this.tbTutorial_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.AutoSize = false;
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(10, 47);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 47);
			// 
			// tbChangePassword
			// 
			this.tbChangePassword.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbChangePassword.Image = ((System.Drawing.Image)(resources.GetObject("tbChangePassword.Image")));
			this.tbChangePassword.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbChangePassword.Name = "tbChangePassword";
			this.tbChangePassword.Size = new System.Drawing.Size(44, 44);
			this.tbChangePassword.Text = "toolStripButton1";
			this.tbChangePassword.ToolTipText = "Change Password - Allows you to enter a new password for your security.";
			this.tbChangePassword.Click += new System.EventHandler(this.tbChangePassword_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.AutoSize = false;
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(10, 47);
			// 
			// tbAutostart
			// 
			this.tbAutostart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbAutostart.Image = ((System.Drawing.Image)(resources.GetObject("tbAutostart.Image")));
			this.tbAutostart.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbAutostart.Name = "tbAutostart";
			this.tbAutostart.Size = new System.Drawing.Size(44, 44);
			this.tbAutostart.Text = "toolStripButton1";
			this.tbAutostart.ToolTipText = "Monitoring Options- Allows you to set monitoring options.";
			this.tbAutostart.Click += new System.EventHandler(this.tbAutostart_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(684, 24);
			this.menuStrip1.TabIndex = 3;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// toolsToolStripMenuItem
			// 
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addProgramToolStripMenuItem,
            this.editProgramToolStripMenuItem,
            this.toolStripSeparator3,
            this.deleteProgramToolStripMenuItem,
            this.toolStripSeparator4,
            this.manageSchedulesToolStripMenuItem,
            this.toolStripSeparator8,
            this.changePasswordToolStripMenuItem,
            this.toolStripSeparator9,
            this.autoStartOptionsToolStripMenuItem});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
			this.toolsToolStripMenuItem.Text = "Tools";
			// 
			// addProgramToolStripMenuItem
			// 
			this.addProgramToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("addProgramToolStripMenuItem.Image")));
			this.addProgramToolStripMenuItem.Name = "addProgramToolStripMenuItem";
			this.addProgramToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.addProgramToolStripMenuItem.Text = "Add Program";
			this.addProgramToolStripMenuItem.ToolTipText = "Add Program - Allows you to add new programs to be monitored.";
			this.addProgramToolStripMenuItem.Click += new System.EventHandler(this.addProgramToolStripMenuItem_Click);
			// 
			// editProgramToolStripMenuItem
			// 
			this.editProgramToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("editProgramToolStripMenuItem.Image")));
			this.editProgramToolStripMenuItem.Name = "editProgramToolStripMenuItem";
			this.editProgramToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.editProgramToolStripMenuItem.Text = "Edit Program";
			this.editProgramToolStripMenuItem.ToolTipText = "Edit Program - Allows you to edit program details and assigned schedules.";
			this.editProgramToolStripMenuItem.Click += new System.EventHandler(this.editProgramToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(176, 6);
			// 
			// deleteProgramToolStripMenuItem
			// 
			this.deleteProgramToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("deleteProgramToolStripMenuItem.Image")));
			this.deleteProgramToolStripMenuItem.Name = "deleteProgramToolStripMenuItem";
			this.deleteProgramToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.deleteProgramToolStripMenuItem.Text = "Delete Program";
			this.deleteProgramToolStripMenuItem.ToolTipText = "Delete Program - Allows you to remove the program from the application.";
			this.deleteProgramToolStripMenuItem.Click += new System.EventHandler(this.deleteProgramToolStripMenuItem_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(176, 6);
			// 
			// manageSchedulesToolStripMenuItem
			// 
			this.manageSchedulesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("manageSchedulesToolStripMenuItem.Image")));
			this.manageSchedulesToolStripMenuItem.Name = "manageSchedulesToolStripMenuItem";
			this.manageSchedulesToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.manageSchedulesToolStripMenuItem.Text = "Manage Schedules";
			this.manageSchedulesToolStripMenuItem.ToolTipText = "Manage Schedules - Allows you to create or update access schedules.";
			this.manageSchedulesToolStripMenuItem.Click += new System.EventHandler(this.manageSchedulesToolStripMenuItem_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(176, 6);
			// 
			// changePasswordToolStripMenuItem
			// 
			this.changePasswordToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("changePasswordToolStripMenuItem.Image")));
			this.changePasswordToolStripMenuItem.Name = "changePasswordToolStripMenuItem";
			this.changePasswordToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.changePasswordToolStripMenuItem.Text = "Change Password";
			this.changePasswordToolStripMenuItem.ToolTipText = "Change Password - Allows you to enter a new password for your security.";
			this.changePasswordToolStripMenuItem.Click += new System.EventHandler(this.changePasswordToolStripMenuItem_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(176, 6);
			// 
			// autoStartOptionsToolStripMenuItem
			// 
			this.autoStartOptionsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("autoStartOptionsToolStripMenuItem.Image")));
			this.autoStartOptionsToolStripMenuItem.Name = "autoStartOptionsToolStripMenuItem";
			this.autoStartOptionsToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.autoStartOptionsToolStripMenuItem.Text = "Monitoring Options";
			this.autoStartOptionsToolStripMenuItem.ToolTipText = "Monitoring Options- Allows you to set monitoring options.";
			this.autoStartOptionsToolStripMenuItem.Click += new System.EventHandler(this.autoStartOptionsToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tutorialToolStripMenuItem,
            this.toolStripSeparator5,
            this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "Help";
			// 
			// tutorialToolStripMenuItem
			// 
			this.tutorialToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("tutorialToolStripMenuItem.Image")));
			this.tutorialToolStripMenuItem.Name = "tutorialToolStripMenuItem";
			this.tutorialToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.tutorialToolStripMenuItem.Text = "Getting Started";
			this.tutorialToolStripMenuItem.ToolTipText = "Getting Started - Detailed instructions for adding programs and schedules.";
			this.tutorialToolStripMenuItem.Click += new System.EventHandler(this.tutorialToolStripMenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(150, 6);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aboutToolStripMenuItem.Image")));
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.aboutToolStripMenuItem.Text = "About";
			this.aboutToolStripMenuItem.ToolTipText = "About - Provides you with details about this application.";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "exe";
			this.openFileDialog.Filter = "\"Application Files|*.exe\"";
			this.openFileDialog.Title = "Choose the application executable that you would like to add.";
			// 
			// timer1
			// 
			this.timer1.Interval = 3000;
			this.timer1.Tick += new System.EventHandler(this.Timer_Tick);
			// 
			// niTrayIcon
			// 
			this.niTrayIcon.ContextMenuStrip = this.msTrayIconMenu;
			this.niTrayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("niTrayIcon.Icon")));
			this.niTrayIcon.Text = "PCVice (Currently Monitoring) Right Click for options.";
			this.niTrayIcon.DoubleClick += new System.EventHandler(this.niTrayIcon_DoubleClick);
			// 
			// msTrayIconMenu
			// 
			this.msTrayIconMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.restoreToolStripMenuItem,
            this.quitToolStripMenuItem});
			this.msTrayIconMenu.Name = "msTrayIconMenu";
			this.msTrayIconMenu.Size = new System.Drawing.Size(114, 48);
			this.msTrayIconMenu.Text = "PCVice Options";
			// 
			// restoreToolStripMenuItem
			// 
			this.restoreToolStripMenuItem.Name = "restoreToolStripMenuItem";
			this.restoreToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
			this.restoreToolStripMenuItem.Text = "Restore";
			this.restoreToolStripMenuItem.Click += new System.EventHandler(this.restoreToolStripMenuItem_Click);
			// 
			// quitToolStripMenuItem
			// 
			this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
			this.quitToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
			this.quitToolStripMenuItem.Text = "Exit";
			this.quitToolStripMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);
			// 
			// lblMonitorStatus
			// 
			this.lblMonitorStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblMonitorStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblMonitorStatus.ContextMenuStrip = this.msMonitoring;
			this.lblMonitorStatus.Image = ((System.Drawing.Image)(resources.GetObject("lblMonitorStatus.Image")));
			this.lblMonitorStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblMonitorStatus.Location = new System.Drawing.Point(12, 449);
			this.lblMonitorStatus.Name = "lblMonitorStatus";
			this.lblMonitorStatus.Size = new System.Drawing.Size(254, 21);
			this.lblMonitorStatus.TabIndex = 5;
			this.lblMonitorStatus.Text = "Monitoring is OFF - Right Click to change";
			this.lblMonitorStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// msMonitoring
			// 
			this.msMonitoring.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.msMonitoring.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuMonitoringOn,
            this.mnuMonitoringOff});
			this.msMonitoring.Name = "msMonitoring";
			this.msMonitoring.Size = new System.Drawing.Size(195, 64);
			// 
			// mnuMonitoringOn
			// 
			this.mnuMonitoringOn.Image = ((System.Drawing.Image)(resources.GetObject("mnuMonitoringOn.Image")));
			this.mnuMonitoringOn.Name = "mnuMonitoringOn";
			this.mnuMonitoringOn.Size = new System.Drawing.Size(194, 30);
			this.mnuMonitoringOn.Text = "Turn Monitoring ON";
			this.mnuMonitoringOn.Click += new System.EventHandler(this.mnuMonitoringOn_Click);
			// 
			// mnuMonitoringOff
			// 
			this.mnuMonitoringOff.ForeColor = System.Drawing.SystemColors.ControlText;
			this.mnuMonitoringOff.Image = ((System.Drawing.Image)(resources.GetObject("mnuMonitoringOff.Image")));
			this.mnuMonitoringOff.Name = "mnuMonitoringOff";
			this.mnuMonitoringOff.Size = new System.Drawing.Size(194, 30);
			this.mnuMonitoringOff.Text = "Turn Monitoring OFF";
			this.mnuMonitoringOff.Click += new System.EventHandler(this.mnuMonitoringOff_Click);
			// 
			// lblAutostartStatus
			// 
			this.lblAutostartStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblAutostartStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblAutostartStatus.ContextMenuStrip = this.msAutostart;
			this.lblAutostartStatus.Image = ((System.Drawing.Image)(resources.GetObject("lblAutostartStatus.Image")));
			this.lblAutostartStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblAutostartStatus.Location = new System.Drawing.Point(268, 449);
			this.lblAutostartStatus.Name = "lblAutostartStatus";
			this.lblAutostartStatus.Size = new System.Drawing.Size(254, 21);
			this.lblAutostartStatus.TabIndex = 6;
			this.lblAutostartStatus.Text = "Auto Start is OFF - Right Click to change";
			this.lblAutostartStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// msAutostart
			// 
			this.msAutostart.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.msAutostart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAutostartOn,
            this.mnuAutostartOff});
			this.msAutostart.Name = "msAutostart";
			this.msAutostart.Size = new System.Drawing.Size(188, 64);
			// 
			// mnuAutostartOn
			// 
			this.mnuAutostartOn.Image = ((System.Drawing.Image)(resources.GetObject("mnuAutostartOn.Image")));
			this.mnuAutostartOn.Name = "mnuAutostartOn";
			this.mnuAutostartOn.Size = new System.Drawing.Size(187, 30);
			this.mnuAutostartOn.Text = "Turn Auto Start ON";
			this.mnuAutostartOn.Click += new System.EventHandler(this.mnuAutostartOn_Click);
			// 
			// mnuAutostartOff
			// 
			this.mnuAutostartOff.Image = ((System.Drawing.Image)(resources.GetObject("mnuAutostartOff.Image")));
			this.mnuAutostartOff.Name = "mnuAutostartOff";
			this.mnuAutostartOff.Size = new System.Drawing.Size(187, 30);
			this.mnuAutostartOff.Text = "Turn Auto Start OFF";
			this.mnuAutostartOff.Click += new System.EventHandler(this.mnuAutostartOff_Click);
			// 
			// lblSchedulesAssigned
			// 
			this.lblSchedulesAssigned.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSchedulesAssigned.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblSchedulesAssigned.Location = new System.Drawing.Point(524, 449);
			this.lblSchedulesAssigned.Name = "lblSchedulesAssigned";
			this.lblSchedulesAssigned.Size = new System.Drawing.Size(148, 21);
			this.lblSchedulesAssigned.TabIndex = 7;
			this.lblSchedulesAssigned.Text = "Select a Program";
			this.lblSchedulesAssigned.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(684, 473);
			this.Controls.Add(this.lblSchedulesAssigned);
			this.Controls.Add(this.lblAutostartStatus);
			this.Controls.Add(this.lblMonitorStatus);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.lstPrograms);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "frmMain";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PCVice";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.Resize += new System.EventHandler(this.frmMain_Resize);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.msTrayIconMenu.ResumeLayout(false);
			this.msMonitoring.ResumeLayout(false);
			this.msAutostart.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.ComponentModel.IContainer components = null;
		private string sPassword="";
		
		private ArrayList m_ScheduleArray = new ArrayList();
		private ArrayList m_ProgramArray = new ArrayList();
		private ArrayList m_ProgramScheduleArray = new ArrayList();
		private bool bThis = false;
		
		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The designer colours are captured before CheckIfMonitoring and CheckIfAutoStart can
			// change them. Taken any later, the "off" colour might be red or the background
			// colour.
			m_MonitorStatusColor = this.lblMonitorStatus.ForeColor;
			m_AutostartStatusColor = this.lblAutostartStatus.ForeColor;

			CheckIfMonitoring();
			CheckIfAutoStart();
		}

		/// <summary>
		/// bChangePassword forces the user to pick a new password. The return value is true only
		/// when the dialog closes with OK.
		/// </summary>
		private bool ValidateUser(bool bChangePassword)
		{
			//Load configuration information
			GlobalFunctions.LoadConfiguration(ref sPassword);

			frmPassword pPassword = new frmPassword();

			pPassword.sIncomingPassword = sPassword;
			//if set, the caller is forced to select a new password
			pPassword.bChangePassword = bChangePassword;

			// The password returned by the dialog is stored and saved even when the user did not
			// change it.
			if(pPassword.ShowDialog() == DialogResult.OK)
			{
				//do this anyways.
				this.sPassword = pPassword.sOutgoingPassword;

				GlobalFunctions.SaveConfiguration(sPassword);

				//user validated
				return true;
			}

			return false;
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			
			// The licence flag is read again after the licence dialog closes, because that dialog
			// may have changed the stored value.
			bThis = GlobalFunctions.CheckThisFromFile();

			//license
			if(bThis == false)
			{
				frmLicense pLicense = new frmLicense();
				pLicense.ShowDialog();

				//Check again if this is true because the license dialog might have updated it
				bThis = GlobalFunctions.CheckThisFromFile();
			}

			//Load configuration information
			GlobalFunctions.LoadConfiguration(ref sPassword);

			//ask for password
			if(ValidateUser(false) == false)
			{
				Application.Exit();
				return;
			}

			myAssembly = Assembly.GetExecutingAssembly();

			//Load schedules
			GlobalFunctions.LoadSchedules(ref m_ScheduleArray);

			//Load programs
			GlobalFunctions.LoadPrograms(ref m_ProgramArray);

			//Load associations
			GlobalFunctions.LoadProgramSchedules(ref m_ProgramScheduleArray);

			//load programs into screen
			UpdateProgramList();			

			this.Text = "PCVice - Parental Control Vice (Version 1.3)";

			// This overrides the 3000 ms interval set in InitializeComponent. The status checks
			// and the blink rate depend on it.
			timer1.Interval= 500;
			timer1.Enabled = true;

		}

		private void frmMain_Resize(object sender, System.EventArgs e)
		{
			//minimised: hide in the tray
			if(this.WindowState == FormWindowState.Minimized)
			{
				this.Hide();
				niTrayIcon.Visible = true;
			}
		}

		private void niTrayIcon_DoubleClick(object sender, System.EventArgs e)
		{
			//restore from the tray
			this.WindowState = FormWindowState.Normal;
			this.Show();
			niTrayIcon.Visible = false;
		}

		private void restoreToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			niTrayIcon_DoubleClick(sender, e);
		}

		private void quitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			niTrayIcon.Visible = false;
			Application.Exit();
		}

		private void tutorialToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, Application.StartupPath + "\\PCVice.chm", HelpNavigator.TableOfContents);
		}

		private void tbTutorial_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, Application.StartupPath + "\\PCVice.chm", HelpNavigator.TableOfContents);
		}

		private void tbAutostart_Click(object sender, System.EventArgs e)
		{
			AutostartOptions();
		}

		private void autoStartOptionsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			AutostartOptions();
		}

		private void changePasswordToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ValidateUser(true);
		}

		private void tbChangePassword_Click(object sender, System.EventArgs e)
		{
			ValidateUser(true);
		}

		private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		private void deleteProgramToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			DeletePrograms();
		}

		private void tbDeleteProgram_Click(object sender, System.EventArgs e)
		{
			DeletePrograms();
		}


		private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			frmAbout pAbout = new frmAbout();
			pAbout.bThis = this.bThis;

			pAbout.ShowDialog();

			//if they want to this then display the license dialog
			if(pAbout.bWantToThis == true)
			{
				frmLicense pLicense = new frmLicense();
				pLicense.bOpenPurchaseSite = true;
				pLicense.ShowDialog();
			}

		}

		private void tbAbout_Click(object sender, System.EventArgs e)
		{
			frmAbout pAbout = new frmAbout();
			pAbout.bThis = this.bThis;

			pAbout.ShowDialog();

			//if they want to this then display the license dialog
			if(pAbout.bWantToThis == true)
			{
				frmLicense pLicense = new frmLicense();
				pLicense.bOpenPurchaseSite = true;
				pLicense.ShowDialog();
			}
		}

		private void addProgramToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			AddNewProgram();
		}

		private void tbNewProgram_Click(object sender, System.EventArgs e)
		{
			AddNewProgram();
		}

		private void editProgramToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ProgramDetails();
		}

		private void tbEditProgram_Click(object sender, System.EventArgs e)
		{
			ProgramDetails();
		}

		private void tbManageSchedules_Click(object sender, System.EventArgs e)
		{
			ManageSchedules();
		}

		private void manageSchedulesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ManageSchedules();
		}

		/// <summary>
		/// The configuration is saved only when the options dialog returns OK.
		/// </summary>
		private void AutostartOptions()
		{
			frmMonitoringOptions pMonitoringOptions = new frmMonitoringOptions();
			if(pMonitoringOptions.ShowDialog()==DialogResult.OK)
			{
				//save configuration
				GlobalFunctions.SaveConfiguration(sPassword);
			}

		}

		/// <summary>
		/// This rebuilds the list completely from m_ProgramArray, so any selection in the list is
		/// lost.
		/// </summary>
		private void UpdateProgramList()
		{
			int iCount=0;
			Color shadeColor = Color.FromArgb(240, 240, 240);

			lstPrograms.Items.Clear();

			foreach(GPrograms pProgram in m_ProgramArray)
			{
				ListViewItem lviProgram = new ListViewItem(
					new String[]{pProgram.Name, pProgram.Notes, pProgram.Executable, pProgram.Path});

				// iCount++ is read before it is incremented, so rows 1, 3, 5 and so on
				// (zero-based) get the shaded background.
				if(iCount++%2==1)
					lviProgram.BackColor = shadeColor;
			
				// Inserting at Items.Count appends, which keeps the list in the same order as
				// m_ProgramArray.
				lstPrograms.Items.Insert(lstPrograms.Items.Count, lviProgram);
			}

			// Each column is sized to its header text and that width is kept in the column's Tag.
			lstPrograms.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.HeaderSize);
			chProgramName.Tag = chProgramName.Width;

			lstPrograms.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.HeaderSize);
			chNotes.Tag = chNotes.Width;

			lstPrograms.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.HeaderSize);
			chExecutable.Tag = chExecutable.Width;

			lstPrograms.AutoResizeColumn(3, ColumnHeaderAutoResizeStyle.HeaderSize);
			chPath.Tag = chPath.Width;

		}

		private void lstPrograms_DoubleClick(object sender, System.EventArgs e)
		{
			ProgramDetails();
		}

		/// <summary>
		/// The form's fields are filled from the selected row's columns, in the order Name, Notes,
		/// Executable, Path.
		/// </summary>
		private void ProgramDetails()
		{
			frmProgramDetails pProgramDetails;


			//verify that something is highlighted in the grid
			if(lstPrograms.SelectedItems.Count <=0 )
			{
				MessageBox.Show("Please highlight a program from the list and then try again.", "Edit Program", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			pProgramDetails = new frmProgramDetails();

			pProgramDetails.bThis = this.bThis;

			//Populate edit form with selected details
			pProgramDetails.txtProgramName.Text=lstPrograms.SelectedItems[0].SubItems[0].Text;
			pProgramDetails.txtNotes.Text=lstPrograms.SelectedItems[0].SubItems[1].Text;
			pProgramDetails.txtExecutable.Text=lstPrograms.SelectedItems[0].SubItems[2].Text;
			pProgramDetails.txtPath.Text=lstPrograms.SelectedItems[0].SubItems[3].Text;

			//we would like to know if we need to update the GPrograms and GProgramSchedules structures
			pProgramDetails.bNewProgram = false;

			//Save away the original path incase the user wants to change the path because we need to be able to update associated structures
			pProgramDetails.sEditPath = lstPrograms.SelectedItems[0].SubItems[3].Text;

			if(pProgramDetails.ShowDialog() == DialogResult.OK)
			{
				//update arrays and UI
				GlobalFunctions.LoadSchedules(ref m_ScheduleArray);
				// All three collections are reloaded because the details dialog may have changed
				// the program, its path or its schedule links.
				GlobalFunctions.LoadPrograms(ref m_ProgramArray);
				GlobalFunctions.LoadProgramSchedules(ref m_ProgramScheduleArray);
				UpdateProgramList();
			}

		}

		/// <summary>
		/// Programs are added either by browsing for an executable or by capture. Both routes end
		/// in the details dialog.
		/// </summary>
		private void AddNewProgram()
		{
			//Unlicensed copies may track at most two programs
			if(this.bThis == false && this.m_ProgramArray.Count >1)
			{
				MessageBox.Show("Purchasing a PCVice license will allow you to monitor an unlimited number of Programs.", "Add Program", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}


			frmAddProgram pAddProgram = new frmAddProgram();

			string sExe = "";
			string sPath = "";
			string sProgramName = "";


			//Display the capture/browse dialog
			if(pAddProgram.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}

			//show program select dialog box
			if(pAddProgram.bBrowse == true)
			{
				OpenFileDialog pFileDialog = new OpenFileDialog();

				pFileDialog.Filter = "Application Files (*.exe)|*.exe";
				pFileDialog.Title = "Choose the application executable that you would like to add.";

				//user selected file
				if(pFileDialog.ShowDialog() == DialogResult.OK)
				{
					sPath = pFileDialog.FileName;
					//get executable name
					sExe = sPath.Substring(sPath.LastIndexOfAny(new char[] { '\\', '/' })+1);
					//capture program name
					FileVersionInfo pFileInfo = FileVersionInfo.GetVersionInfo(sPath);
					// The display name comes from the file's version resource description.
					sProgramName = pFileInfo.FileDescription;
				}
				else
					return;

			}//if browse

			//capture window
			if(pAddProgram.bCapture == true)
			{
				sExe = pAddProgram.sExe;
				sPath = pAddProgram.sPath;
				sProgramName = pAddProgram.sProgramName;
				
			}//if capture

			frmProgramDetails pNewProgramDetails = new frmProgramDetails();
			pNewProgramDetails.bThis = this.bThis;

			pNewProgramDetails.txtProgramName.Text=sProgramName;
			pNewProgramDetails.txtExecutable.Text=sExe;
			pNewProgramDetails.txtPath.Text=sPath;

			//we would like to know if we need to update the GPrograms and GProgramSchedules structures
			pNewProgramDetails.bNewProgram = true;

			// The dialog result is ignored. The lists are reloaded whether the user confirmed or
			// cancelled.
			pNewProgramDetails.ShowDialog();
			//assume that we added regardless of cancel
			{
				//update arrays and UI
				GlobalFunctions.LoadSchedules(ref m_ScheduleArray);
				GlobalFunctions.LoadPrograms(ref m_ProgramArray);
				GlobalFunctions.LoadProgramSchedules(ref m_ProgramScheduleArray);
				UpdateProgramList();
			}

		}

		private void ManageSchedules()
		{

			frmAssignSchedule pAssign = new frmAssignSchedule();
			// OK is hidden because here the dialog only manages schedules and there is no program
			// to assign them to.
			pAssign.cmdOk.Visible=false;
			pAssign.bThis = this.bThis;

			pAssign.ShowDialog();

			//update arrays and UI
			//We don't have to update programs
			GlobalFunctions.LoadSchedules(ref m_ScheduleArray);
			// Programs are not reloaded since this dialog only edits schedules and associations.
			GlobalFunctions.LoadProgramSchedules(ref m_ProgramScheduleArray);

		}


		/// <summary>
		/// Removes the selected programs and every schedule association that shares their path,
		/// then saves and reloads both.
		/// </summary>
		private void DeletePrograms()
		{
			//confirm with user delete
			//Verify that a program is selected
			//delete schedule program association
			//delete program

			if(lstPrograms.SelectedItems.Count<=0)
			{
				MessageBox.Show("You must select one or more Programs to Remove.", "Remove Programs", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			if(MessageBox.Show("This action will REMOVE the selected Programs and assigned Schedules!", "Remove Programs", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
				return;

			// Each selected row is matched to stored data by its Path column (SubItems[3]), so
			// Path is the key that joins programs to their schedule associations. Two rows with
			// the same path are treated as the same program.
			foreach(ListViewItem pLVI in lstPrograms.SelectedItems)
			{
				//find assocations and remove them.
				for(int i = m_ProgramScheduleArray.Count - 1; i >= 0; i--)
				{
					GProgramSchedules pProgramSchedule = (GProgramSchedules)m_ProgramScheduleArray[i];
					//Tag should be the same as the program list
					if(pProgramSchedule.Path == pLVI.SubItems[3].Text)
					{
						//Remove Schedule
						m_ProgramScheduleArray.RemoveAt(i);
					}
				}

				//find program and delete it
				foreach(GPrograms pProgram in m_ProgramArray)
				{
					// The loop removes from the same ArrayList it is enumerating. The break right
					// after the removal is required, because the next MoveNext on a modified
					// ArrayList throws InvalidOperationException. Only the first program with a
					// matching path is removed.
					if(pProgram.Path == pLVI.SubItems[3].Text)
					{
						//Remove program
						m_ProgramArray.RemoveAt(m_ProgramArray.IndexOf(pProgram));
						break;
					}
				}

			}//foreach item

			//Save associations
			//Save program changes

			GlobalFunctions.SaveProgramSchedules(m_ProgramScheduleArray);
			// Both arrays are saved first and then reloaded, so the in-memory copies match what
			// was actually written.
			GlobalFunctions.SavePrograms(m_ProgramArray);

			//We don't have to update schedules
			GlobalFunctions.LoadProgramSchedules(ref m_ProgramScheduleArray);

			//update local array copy
			GlobalFunctions.LoadPrograms(ref m_ProgramArray);

			//Repopulate the array
			UpdateProgramList();

		}


		private void CheckIfMonitoring()
		{
			//Check whether the monitor process is running
			if(WorkProcesses.ProcessNameRunning("PCVMon") == true)
			{
				//if it is turned on already then we will need to give the user the option of turning it off
				this.mnuMonitoringOn.Visible = false;
				this.mnuMonitoringOff.Visible=true;
				lblMonitorStatus.Text="Monitoring is ON - Right click to change";

				//flash the status label
				if(this.lblMonitorStatus.ForeColor == this.lblMonitorStatus.BackColor)
				{
					this.lblMonitorStatus.ForeColor = Color.Red;
				}
				else
				{
					this.lblMonitorStatus.ForeColor = this.lblMonitorStatus.BackColor;
				}

			}
			else
			{
				//if monitoring is off then only show the monitiong on
				this.mnuMonitoringOn.Visible = true;
				this.mnuMonitoringOff.Visible=false;
				lblMonitorStatus.Text="Monitoring is OFF - Right click to change";
				// The label goes back to the colour captured in the constructor, so a label
				// stopped in its hidden, background-coloured phase becomes readable again.
				lblMonitorStatus.ForeColor = this.m_MonitorStatusColor;
			}


		}

		private void CheckIfAutoStart()
		{
			// The menus always show only the action that would change the current state, and ON is
			// shown in red.
			if(AutoStarter.IsAutoStartEnabled == true)
			{
				//if this is on then we won't give them the option of turning it on
				mnuAutostartOff.Visible= true;
				mnuAutostartOn.Visible=false;
				lblAutostartStatus.Text="Auto Start is ON - Right click to change";

				//set red
				this.lblAutostartStatus.ForeColor = Color.Red;
			}
			else
			{
				mnuAutostartOff.Visible= false;
				mnuAutostartOn.Visible=true;
				lblAutostartStatus.Text="Auto Start is OFF - Right click to change";
				lblAutostartStatus.ForeColor = this.m_AutostartStatusColor;
			}
		}

		/// <summary>
		/// The timer is stopped while the checks run and restarted afterwards, so a slow process or
		/// auto-start check cannot overlap the next tick.
		/// </summary>
		private void Timer_Tick(object sender, System.EventArgs e)
		{
			timer1.Enabled=false;
			CheckIfMonitoring();
			CheckIfAutoStart();
			timer1.Enabled=true;
		}

		private void mnuMonitoringOn_Click(object sender, System.EventArgs e)
		{
			// The monitor is started from the startup folder. CheckIfMonitoring later finds it by
			// the process name "PCVMon".
			string sFile = Path.Combine(Application.StartupPath, "PCVMon.exe");
			Process.Start(sFile);
		}

		/// <summary>
		/// The monitor is stopped by a marker file rather than by ending its process.
		/// </summary>
		private void mnuMonitoringOff_Click(object sender, System.EventArgs e)
		{
			//create .dat file that PCVMon looks for and if present it will end
			string sFile = Application.StartupPath + "\\StopPCVMon.dat";

			// FileMode.Create truncates any file already there. Only the file's presence matters,
			// so an empty file is enough to signal the monitor to stop.
			FileStream fs = new FileStream(sFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
			fs.Close();
		}

		private void mnuAutostartOn_Click(object sender, System.EventArgs e)
		{
			// The path is built from the executing assembly, whereas mnuMonitoringOn_Click uses
			// Application.StartupPath.
			string sFilename = Assembly.GetExecutingAssembly().Location;
			// This strips the file name to leave the assembly's directory, so the monitor
			// executable is expected next to this program.
			sFilename = Path.GetDirectoryName(sFilename);
			sFilename += "\\PCVMon.exe";
			AutoStarter.SetAutoStart(sFilename);
		}

		private void mnuAutostartOff_Click(object sender, System.EventArgs e)
		{
			AutoStarter.UnSetAutoStart();
		}

		private void lstPrograms_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With several rows selected, only the first one is counted.
			if(lstPrograms.SelectedItems.Count > 0)
			{
				
				int iCount=0;
				string sPath="";
				//get the path of the object
				sPath = lstPrograms.SelectedItems[0].SubItems[3].Text;

				//count the schedules assigned to this path
				foreach(GProgramSchedules pPS in m_ProgramScheduleArray)
				{
					// Associations are counted by exact path match, the same key DeletePrograms
					// uses.
					if(pPS.Path == sPath)
					{
						iCount++;
					}
				}
				

				// This only picks "Schedule" or "Schedules"; zero takes the plural.
				if(iCount == 1)
					lblSchedulesAssigned.Text = iCount.ToString() + " Schedule Assigned";
				else
					lblSchedulesAssigned.Text = iCount.ToString() + " Schedules Assigned";
			}
			else
			{
				lblSchedulesAssigned.Text="Select a Program";
			}
		}

	}
}

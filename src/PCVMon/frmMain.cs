using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using PCVice;

namespace PCVMon
{
    public class frmMain : Form
    {
        /// <summary>
        /// The leading backslash is needed because the name is appended directly to
        /// Application.StartupPath.
        /// </summary>
        private const string FILE_PROGRAM_SCHEDULES = "\\programschedules.dat";
        /// <summary>
        /// A line holding this tag starts a record. The next five lines are read as Access, From,
        /// To, Path and ScheduleString, in that order.
        /// </summary>
        private const string FILE_BEGIN_TAG = "[$*BEGIN*$]";
        
        private Timer timer1;
        private NotifyIcon niTrayIcon;
        private ContextMenuStrip msTrayIconMenu;
        private ToolStripMenuItem exitToolStripMenuItem;

        // start/end times
        private DateTime dtProgramStart, dtProgramEnd;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.niTrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.msTrayIconMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.msTrayIconMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // niTrayIcon
            // 
            this.niTrayIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this.niTrayIcon.ContextMenuStrip = this.msTrayIconMenu;
            this.niTrayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("niTrayIcon.Icon")));
            this.niTrayIcon.Text = "PCVice monitoring is ON";
            this.niTrayIcon.Visible = true;
            this.niTrayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.niTrayIcon_MouseDoubleClick);
            // 
            // msTrayIconMenu
            //
            this.msTrayIconMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.exitToolStripMenuItem });
            this.msTrayIconMenu.Name = "msTrayIconMenu";
            this.msTrayIconMenu.Size = new System.Drawing.Size(93, 26);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(229, 252);
            this.Location = new System.Drawing.Point(-500, -500);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMain";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "PCVMon";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(frmMain_FormClosed);
            this.msTrayIconMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Filled once in the constructor. The timer works on this copy for the life of the form.
        /// </summary>
        private ArrayList m_ProgramSchedules = new ArrayList();
        private ArrayList m_Log = new ArrayList();

        public string sPassword = "";
        
        public frmMain()
        {
            InitializeComponent();

            // retrieve start time
            dtProgramStart = System.DateTime.Now;

            // fetch rules
            LoadSchedules(ref m_ProgramSchedules);
            
            // start timer
            timer1.Enabled = true;
        }

        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // retrieve closing time
            dtProgramEnd = System.DateTime.Now;
            timer1.Enabled = false;
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // show the tray icon
            niTrayIcon.Visible = true;            
        }

        /// <summary>
        /// The password is read from PCVice.dat on every call, so a changed password applies
        /// without a restart. The result is true only when the password form returns OK.
        /// </summary>
        private bool ValidateUser()
        {
            // display password prompt form
            LoadConfiguration(ref sPassword);
            using (frmPassword f = new frmPassword())
            {
                f.sIncomingPassword = sPassword;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    return (true);
                }
                else
                {
                    return (false);
                }
            }
        }

        private void niTrayIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (ValidateUser())
            {
                niTrayIcon.Visible = false;
                Application.Exit();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ValidateUser())
            {
                niTrayIcon.Visible = false;
                Application.Exit();
            }
        }


        /// <summary>
        /// A StopPCVMon.dat file in the startup folder asks the monitor to quit. It is deleted once
        /// seen so that the next start is not stopped too. If the file cannot be opened, no close
        /// is requested.
        /// </summary>
        private bool CheckForCloseCall()
        {
            string sFileName = Application.StartupPath + "\\StopPCVMon.dat";
            System.IO.FileStream fs;

            try
            {
                fs = new System.IO.FileStream(sFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            }
            catch
            {
                return (false);
            }
            fs.Close();
            System.IO.File.Delete(sFileName);
            return (true);
        }

        /// <summary>
        /// Removes the random string being added
        /// </summary>
        private string RemoveRandomString(string sText)
        {
            string[] sStringsToRemove = { "gtHsw", "kl.ed", "s1 d5e", "h/sj", "oervhi", "a w2 ", "rheuk", "arsdgyu", "gtrioas", "c,s ." };
            for (int c = 0; c < sStringsToRemove.GetLength(0); c++)
            {
                sText = sText.Replace(sStringsToRemove[c], "");
            }
            return (sText);
        }

        private void LoadConfiguration(ref string sPassword)
        {
            string sFileName = Application.StartupPath + "\\PCVice.dat";
            // OpenOrCreate makes an empty file when none exists, so sPassword then keeps the value
            // it was passed.
            System.IO.FileStream fs = new System.IO.FileStream(sFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read);
            System.IO.StreamReader sr = new System.IO.StreamReader(fs);
            while (sr.EndOfStream == false)
            {
                string sLine = RemoveRandomString(sr.ReadLine());
                // The password is the rest of the tagged line once the tag is cut out, so text on
                // either side of the tag becomes part of it.
                if (sLine.Contains("[$**THAT**$]") == true)
                {
                    // password found
                    sPassword = sLine.Replace("[$**THAT**$]", "");
                }
            }
            sr.Close();
            fs.Close();
        }


        /// <summary>
        /// The timer is off for the whole pass and back on at the end. The 2000 ms interval
        /// therefore counts from the end of one pass to the next tick. Application.Exit does not
        /// return early from this method.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {

            // stop the timer
            timer1.Enabled = false;

            // check for a close
            if (CheckForCloseCall() == true)
            {
                // close via file
                niTrayIcon.Visible = false;
                Application.Exit();
            }

            // check schedules
            foreach ( GProgramSchedules ps in m_ProgramSchedules )
            {
                // time now
                DateTime dtn = DateTime.Now;

                // parse times
                DateTime dtFrom = DateTime.Parse(ps.From);
                // Only the time of day of From and To is used, and their date parts are ignored.
                DateTime dtTo = DateTime.Parse(ps.To);

                // Day matching is a substring test on the English DayOfWeek name or "Every Day".
                // Prevent stops the program inside From..To, with both ends included. When From is
                // later than To, the window wraps past midnight: From 22:00 To 06:00 covers 23:30
                // and 05:00 but not 12:00.
                if (ps.Access == "Prevent")
                {
                    // prevent : is it now part of the schedule?                    
                    if ( (ps.ScheduleString.Contains(dtn.DayOfWeek.ToString())) || (ps.ScheduleString.Contains("Every Day")) )
                    {
                        // it is between the scheduled ones? (one that ends before it starts runs past midnight)
                        if ((dtFrom.TimeOfDay <= dtTo.TimeOfDay) ? ((dtn.TimeOfDay >= dtFrom.TimeOfDay) && (dtn.TimeOfDay <= dtTo.TimeOfDay))
                                                                 : ((dtn.TimeOfDay >= dtFrom.TimeOfDay) || (dtn.TimeOfDay <= dtTo.TimeOfDay)))
                        {
                            while (GProcesses.StopExecutable(ps.Path.Substring(ps.Path.LastIndexOfAny(new char[] { '\\', '/' }) + 1)) == true) ;
                        }
                    }
                }
                else if (ps.Access == "Allow") 
                {
                    // separation prevention from allowable, to make it easier to debug and understand the code

                    // not on a scheduled day?
                    if ((ps.ScheduleString.Contains(dtn.DayOfWeek.ToString()) == false) && (ps.ScheduleString.Contains("Every Day") == false))
                    {
                        // not allowed at all today
                        while (GProcesses.StopExecutable(ps.Path.Substring(ps.Path.LastIndexOfAny(new char[] { '\\', '/' }) + 1)) == true) ;
                    }
                    else
                    {
                        // now on a scheduled day?
                        if ((ps.ScheduleString.Contains(dtn.DayOfWeek.ToString())) || (ps.ScheduleString.Contains("Every Day")))
                        {
                            // if not between allowable stop it (one that ends before it starts runs past midnight)
                            if ((dtFrom.TimeOfDay <= dtTo.TimeOfDay) ? ((dtn.TimeOfDay <= dtFrom.TimeOfDay) || (dtn.TimeOfDay >= dtTo.TimeOfDay))
                                                                     : ((dtn.TimeOfDay <= dtFrom.TimeOfDay) && (dtn.TimeOfDay >= dtTo.TimeOfDay)))
                            {
                                // Allow stops the program on unlisted days, and on listed days
                                // outside From..To, with the ends counted as outside. From 08:00
                                // To 20:00 stops at 08:00 and 21:00 and lets 12:00 run. From 20:00
                                // To 08:00 stops at 12:00. The name passed is the part of Path
                                // after the last backslash or slash, or the whole Path when
                                // neither occurs. The loop runs until StopExecutable returns
                                // false.
                                while (GProcesses.StopExecutable(ps.Path.Substring(ps.Path.LastIndexOfAny(new char[] { '\\', '/' }) + 1)) == true) 
                                {
                                    niTrayIcon.BalloonTipTitle = "Access Restricted";
                                    niTrayIcon.BalloonTipText = "Access to that application has been restricted.";
                                    niTrayIcon.ShowBalloonTip(500);
                                }
                            }
                        }
                    }
                }
            }

            // restart the timer
            timer1.Enabled = true;
        }



        /// <summary>
        /// Load the schedules
        /// </summary>
        /// <param name="m_ProgramSchedules">arraylist containing all program schedules</param>
        public void LoadSchedules(ref ArrayList m_ProgramSchedules )
        {
            // With no file, OpenOrCreate leaves the list empty.
            string sFileName = Application.StartupPath + FILE_PROGRAM_SCHEDULES;
            System.IO.FileStream fs = new System.IO.FileStream(sFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read);
            System.IO.StreamReader sr = new System.IO.StreamReader(fs);

            // empty the array
            m_ProgramSchedules.Clear();
            while (sr.EndOfStream == false)
            {
                string sLine = RemoveRandomString(sr.ReadLine());

                // do a begin check
                if (sLine.Contains(FILE_BEGIN_TAG) == true)
                {
                    // The five following lines are taken as they come, with no check for another
                    // begin tag, so every record must be complete.
                    GProgramSchedules m = new GProgramSchedules();
                    m.Access = RemoveRandomString(sr.ReadLine());
                    m.From = RemoveRandomString(sr.ReadLine());
                    m.To = RemoveRandomString(sr.ReadLine());
                    m.Path = RemoveRandomString(sr.ReadLine());
                    m.ScheduleString = RemoveRandomString(sr.ReadLine());

                    // add to arraylist
                    m_ProgramSchedules.Add(m);
                }
            }
            sr.Close();
            fs.Close();
        }
    }
}

extern alias PCVMonExe;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PCVice.Tests
{
    /// <summary>
    /// Runs a test on a thread of its own (Application.Exit ends only that thread's loop) and
    /// answers, in order, the modal dialogs that the test's clicks open.
    /// </summary>
    static class Ui
    {
        static readonly string[] m_DatFiles = { "PCVice.dat", "PCVicethis.dat", "programs.dat", "schedules.dat", "programschedules.dat", "StopPCVMon.dat" };
        static Queue<KeyValuePair<string, Action<Form>>> m_Steps;
        public static List<string> Seen;   // captions of the message boxes answered, and dialogs nobody expected

        public static void Run(Action pTest)
        {
            Exception pError = null;
            Thread pThread = new Thread(() =>
            {
                m_Steps = new Queue<KeyValuePair<string, Action<Form>>>();
                Seen = new List<string>();
                Clean();
                System.Windows.Forms.Timer pTimer = new System.Windows.Forms.Timer { Interval = 50 };
                int iIdle = 0;
                pTimer.Tick += (s, e) =>
                {
                    Form pForm = null;
                    foreach (Form f in Application.OpenForms)
                        if (f.Visible && f.Modal) pForm = f;
                    if (pForm == null) return;
                    if (m_Steps.Count > 0 && m_Steps.Peek().Key == pForm.GetType().Name)
                    {
                        // run after this tick: Mono holds back a timer's ticks while its handler runs
                        iIdle = 0;
                        pForm.BeginInvoke(m_Steps.Dequeue().Value, pForm);
                    }
                    else if (++iIdle > 100)
                    {
                        Seen.Add("unexpected " + pForm.GetType().Name + ": " + pForm.Text);
                        pForm.DialogResult = DialogResult.Cancel;
                    }
                };
                pTimer.Start();
                try
                {
                    pTest();
                    Assert.True(m_Steps.Count == 0, "dialogs not answered; seen: " + string.Join("; ", Seen));
                }
                catch (Exception ex)
                {
                    pError = ex;
                }
                pTimer.Dispose();
                foreach (Form f in new ArrayList(Application.OpenForms))
                    f.Dispose();
                Clean();
            });
            pThread.SetApartmentState(ApartmentState.STA);
            pThread.Start();
            Assert.True(pThread.Join(90000), "the test hung");
            if (pError != null)
                ExceptionDispatchInfo.Capture(pError).Throw();
        }

        /// <summary>Answers the next dialog, which must be a T.</summary>
        public static void On<T>(Action<T> pAction) where T : Form
        {
            m_Steps.Enqueue(new KeyValuePair<string, Action<Form>>(typeof(T).Name, f => pAction((T)f)));
        }

        /// <summary>Answers the next dialog of a class that Mono keeps to itself.</summary>
        public static void OnForm(string sType, Action<Form> pAction)
        {
            m_Steps.Enqueue(new KeyValuePair<string, Action<Form>>(sType, pAction));
        }

        /// <summary>Answers the next message box, keeping its caption in Seen.</summary>
        public static void OnMessage(DialogResult pResult = DialogResult.OK)
        {
            OnForm("MessageBoxForm", f =>
            {
                Seen.Add(f.Text);
                f.DialogResult = pResult;
            });
        }

        /// <summary>
        /// Starts PCVice's main window as Program.Main does: unlicensed, with the stored password
        /// (or, when there is none yet, choosing it).
        /// </summary>
        public static frmMain StartMain(string sPassword)
        {
            string sStored = "";
            GlobalFunctions.LoadConfiguration(ref sStored);
            On<frmLicense>(f => Click(f, "cmdTrial"));
            On<frmPassword>(f =>
            {
                Type(f, sStored == "" ? "txtNewPassword" : "txtPassword", sPassword);
                Type(f, "txtConfirmPassword", sPassword);
                Click(f, "cmdOk");
            });
            frmMain pMain = new frmMain();
            pMain.Show();
            return pMain;
        }

        /// <summary>Reads a .dat list through GlobalFunctions: "Programs", "Schedules" or "ProgramSchedules".</summary>
        public static ArrayList Load(string sWhat)
        {
            ArrayList m_Items = new ArrayList();
            typeof(GlobalFunctions).GetMethod("Load" + sWhat).Invoke(null, new object[] { m_Items });
            return m_Items;
        }

        /// <summary>Saves one item as PCVice saves it; sClass is GPrograms, GSchedules or GProgramSchedules.</summary>
        public static void Save(string sWhat, string sClass, params object[] pFields)
        {
            ArrayList m_Items = Load(sWhat);
            m_Items.Add(Activator.CreateInstance(typeof(GlobalFunctions).Assembly.GetType((sClass == "GProgramSchedules" ? "PCVMon." : "PCVice.") + sClass), pFields));
            typeof(GlobalFunctions).GetMethod("Save" + sWhat).Invoke(null, new object[] { m_Items });
        }

        public static string Field(object pItem, string sProperty)
        {
            return (string)pItem.GetType().GetProperty(sProperty).GetValue(pItem);
        }

        public static T Get<T>(object pObject, string sName)
        {
            return (T)pObject.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(pObject);
        }

        public static void Type(Form pForm, string sTextBox, string sText)
        {
            Get<TextBox>(pForm, sTextBox).Text = sText;
        }

        public static void Click(object pForm, string sControl)
        {
            object pControl = Get<object>(pForm, sControl);
            if (pControl is Button)
                ((Button)pControl).PerformClick();
            else
                ((ToolStripItem)pControl).PerformClick();
        }

        /// <summary>Calls a private handler or method of the form.</summary>
        public static object Call(object pForm, string sMethod, params object[] pArgs)
        {
            return pForm.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(pForm, pArgs);
        }

        public static string Dat(string sName)
        {
            return Path.Combine(Application.StartupPath, sName);
        }

        public static void Clean()
        {
            foreach (string sName in m_DatFiles)
                File.Delete(Dat(sName));
        }

        /// <summary>True when one tick of PCVMon's frmMain ends a running pcvtarget.</summary>
        public static bool TickEndsTarget()
        {
            Process pTarget = StartTarget();
            PCVMonExe::PCVMon.frmMain pMonitor = new PCVMonExe::PCVMon.frmMain();
            Call(pMonitor, "timer1_Tick", null, EventArgs.Empty);
            bool bEnded = pTarget.WaitForExit(1000);
            if (!bEnded)
                pTarget.Kill();
            pMonitor.Dispose();
            return bEnded;
        }

        /// <summary>
        /// Runs a copy of /bin/sleep named pcvtarget: PCVMon ends every process of the name it watches.
        /// </summary>
        public static Process StartTarget()
        {
            string sTarget = Path.Combine(Path.GetTempPath(), "pcvtests", "pcvtarget");
            Directory.CreateDirectory(Path.GetDirectoryName(sTarget));
            if (!File.Exists(sTarget))
                File.Copy("/bin/sleep", sTarget);
            return Process.Start(new ProcessStartInfo(sTarget, "60") { UseShellExecute = false });
        }
    }
}

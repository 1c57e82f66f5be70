using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using veltaRia.classes;
using veltaRia.stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace veltaRia.tests
{
    /// <summary>
    /// Runs the add-in as Excel does: the Excel stand-in's application with a worksheet, the
    /// settings file pointing at the service stand-in on a loopback port, ThisAddIn's startup, and
    /// jobs started by executing their menu buttons.
    /// </summary>
    public static class AddIn
    {
        public static readonly string ClosedServer = "http://127.0.0.1:" + freePort();
        public static readonly string SettingsFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "/" + Settings.SETTINGS_DIRECTORY + "/data-mill-for-excel.ini";
        public static readonly string BrowserLog = Path.Combine(Path.GetTempPath(), "browser-" + Guid.NewGuid() + ".log");
        public static readonly Service Service = startService();

        private static Service startService()
        {
            Service lService = new Service(freePort());
            lService.start();
            // xdg-open hands the pages to this script instead of a browser
            string lBrowser = BrowserLog + ".sh";
            File.WriteAllText(lBrowser, "#!/bin/sh\necho \"$1\" >> " + BrowserLog + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + lBrowser).WaitForExit();
            Environment.SetEnvironmentVariable("BROWSER", lBrowser);
            return lService;
        }

        private static int freePort()
        {
            TcpListener lListener = new TcpListener(IPAddress.Loopback, 0);
            lListener.Start();
            int lPort = ((IPEndPoint)lListener.LocalEndpoint).Port;
            lListener.Stop();
            return lPort;
        }

        /* Excel with a worksheet of the given CSV rows, and the add-in started with the settings file */
        public static Microsoft.Office.Interop.Excel.Application start(string pSettings, params string[] pRows)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllText(SettingsFile, "RemoteServer=" + Service.BaseUrl + "\nLicenseKey=test\nMessagebox=0\n" + pSettings);
            Microsoft.Office.Interop.Excel.Application lApplication = new Microsoft.Office.Interop.Excel.Application();
            for (int lRow = 0; lRow < pRows.Length; lRow++)
            {
                string[] lValues = pRows[lRow].Split(',');
                for (int lColumn = 0; lColumn < lValues.Length; lColumn++) { lApplication.ActiveSheet.Cells[lRow + 1, lColumn + 1].Value = lValues[lColumn]; }
            }
            new ThisAddIn(lApplication).ThisAddIn_Startup(null, EventArgs.Empty);
            return lApplication;
        }

        public static CommandBarPopup popup(Microsoft.Office.Interop.Excel.Application pApplication, string pBar = "Cell")
        {
            return pApplication.CommandBars[pBar].Controls.OfType<CommandBarPopup>().SingleOrDefault(lPopup => lPopup.Caption == "PELLATIX /data.mill");
        }

        public static string[] captions(CommandBarControls pControls)
        {
            return pControls.Cast<CommandBarControl>().Select(lControl => lControl.Caption).ToArray();
        }

        /* The button at the caption path below the add-in's popup of the cell bar */
        public static CommandBarButton button(Microsoft.Office.Interop.Excel.Application pApplication, string pPath)
        {
            CommandBarControl lControl = popup(pApplication);
            foreach (string lCaption in pPath.Split('/'))
            {
                lControl = ((CommandBarPopup)lControl).Controls.Cast<CommandBarControl>().Single(lChild => lChild.Caption == lCaption);
            }
            return (CommandBarButton)lControl;
        }

        /* The worksheet's used cells as CSV rows */
        public static string[] sheet(Microsoft.Office.Interop.Excel.Application pApplication)
        {
            Range lLast = pApplication.ActiveSheet.Cells.SpecialCells(XlCellType.xlCellTypeLastCell);
            return Enumerable.Range(1, lLast.Row).Select(lRow => string.Join(",", Enumerable.Range(1, lLast.Column).Select(lColumn => Convert.ToString(pApplication.ActiveSheet.Cells[lRow, lColumn].Value)))).ToArray();
        }

        public static T waitFor<T>(int pSeconds = 60) where T : Form
        {
            for (DateTime lEnd = DateTime.Now.AddSeconds(pSeconds); DateTime.Now < lEnd; Thread.Sleep(100))
            {
                try
                {
                    T lForm = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(lOpen => lOpen.Visible && lOpen.IsHandleCreated);
                    if (lForm != null) { return lForm; }
                }
                catch (InvalidOperationException) { }
            }
            throw new TimeoutException("no window " + typeof(T).Name);
        }

        /* Once a window of type T shows: reads it on its thread and closes it, again until it closes (a running job refuses) */
        public static Task<R> onWindow<T, R>(Func<T, R> pRead, int pSeconds = 60) where T : Form
        {
            return Task.Run(() =>
            {
                T lForm = waitFor<T>(pSeconds);
                R lResult = default(R);
                for (DateTime lEnd = DateTime.Now.AddSeconds(60); lForm.Visible; Thread.Sleep(200))
                {
                    if (DateTime.Now > lEnd) { throw new TimeoutException("window " + typeof(T).Name + " stays open"); }
                    lResult = (R)lForm.Invoke(new Func<R>(() =>
                    {
                        R lRead = pRead(lForm);
                        lForm.Close();
                        return lRead;
                    }));
                }
                return lResult;
            });
        }

        /* Answers the window of AdditionalParameter: OK with its first row empty (true when that keeps it open), then with pValue */
        public static Task<bool> answer(string pValue)
        {
            return onWindow<veltaRia.forms.AdditionalParameter, bool>(lForm =>
            {
                Button lOk = (Button)lForm.Controls.Find("btnOk", true)[0];
                lOk.PerformClick();
                bool lKeptOpen = lForm.DialogResult == DialogResult.None;
                lForm.Controls.Find("txtValue0", true)[0].Text = pValue;
                lOk.PerformClick();
                return lKeptOpen;
            });
        }

        public static string text(Form pForm, string pControl)
        {
            return pForm.Controls.Find(pControl, true)[0].Text;
        }

        public static string[] items(Form pForm, string pListBox = "lbMessage")
        {
            return ((ListBox)pForm.Controls.Find(pListBox, true)[0]).Items.Cast<string>().ToArray();
        }

        /* The text of the message window that pAction opens, or null */
        public static string message(System.Action pAction)
        {
            ThisAddIn.GlobalSettings.set("Messagebox", "1");
            Task<string> lMessage = onWindow<veltaRia.forms.Message, string>(lForm => text(lForm, "lMessage"), 5);
            pAction();
            ThisAddIn.GlobalSettings.set("Messagebox", "0");
            try { return lMessage.Result; }
            catch (AggregateException) { return null; }
        }

        /* The pages handed to the browser by pAction, sorted (the browsers start side by side) */
        public static string[] browse(System.Action pAction)
        {
            File.Delete(BrowserLog);
            pAction();
            Thread.Sleep(3000);
            return File.Exists(BrowserLog) ? File.ReadAllLines(BrowserLog).OrderBy(lPage => lPage).ToArray() : new string[0];
        }
    }
}

using veltaRia.classes;
using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace veltaRia
{
    /// <summary>
    /// The class that Excel creates and starts: the host hands in its application and calls the
    /// startup, which reads the settings and builds the menu.
    /// </summary>
    public partial class ThisAddIn
    {
        public static Settings GlobalSettings;
        public static ContextMenuBuilder ContextMenuBuilder;
        public Excel.Application Application;

        public ThisAddIn(Excel.Application pApplication)
        {
            this.Application = pApplication;
            Globals.ThisAddIn = this;
        }

        public void ThisAddIn_Startup(object pSender, EventArgs pE)
        {
            ThisAddIn.GlobalSettings = new Settings();
            ThisAddIn.ContextMenuBuilder = new ContextMenuBuilder();
            ThisAddIn.ContextMenuBuilder.load();
        }
    }

    public static class Globals
    {
        public static ThisAddIn ThisAddIn;
    }
}

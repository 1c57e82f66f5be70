// Stand-in for Excel's part in starting the add-in: loads a CSV file into the Excel stand-in's
// active worksheet, selects a range, starts the add-in as Excel does, executes one entry of its
// menu by the caption path below the add-in's popup, waits until the add-in's windows are closed
// and prints the worksheet as CSV.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

namespace veltaRia.stubs
{
    public static class Host
    {
        [STAThread]
        public static int Main(string[] pArguments)
        {
            if (pArguments.Length != 3)
            {
                Console.Error.WriteLine("usage: Host.exe <file.csv> <range, such as B2:B6> <caption path, such as \"Text/Upper case\">");
                return 2;
            }
            Application lApplication = new Application();
            string[] lLines = File.ReadAllLines(pArguments[0]);
            for (int lRow = 0; lRow < lLines.Length; lRow++)
            {
                string[] lValues = lLines[lRow].Split(',');
                for (int lColumn = 0; lColumn < lValues.Length; lColumn++) { lApplication.ActiveSheet.Cells[lRow + 1, lColumn + 1].Value = lValues[lColumn]; }
            }
            lApplication.Selection = lApplication.ActiveSheet.Range[pArguments[1]];

            new ThisAddIn(lApplication).ThisAddIn_Startup(null, EventArgs.Empty);

            CommandBarControl lControl = lApplication.CommandBars["Cell"].Controls.Cast<CommandBarControl>().FirstOrDefault(lPopup => lPopup.Caption == "PELLATIX /data.mill");
            foreach (string lCaption in pArguments[2].Split('/'))
            {
                lControl = lControl is CommandBarPopup ? ((CommandBarPopup)lControl).Controls.Cast<CommandBarControl>().FirstOrDefault(lChild => lChild.Caption == lCaption) : null;
            }
            if (lControl == null)
            {
                Console.Error.WriteLine("no menu entry " + pArguments[2]);
                return 1;
            }
            lControl.Execute();
            do { Thread.Sleep(500); } while (System.Windows.Forms.Application.OpenForms.Count > 0);

            Range lLastCell = lApplication.ActiveSheet.Cells.SpecialCells(XlCellType.xlCellTypeLastCell);
            for (int lRow = 1; lRow <= lLastCell.Row; lRow++)
            {
                Console.WriteLine(string.Join(",", Enumerable.Range(1, lLastCell.Column).Select(lColumn => Convert.ToString(lApplication.ActiveSheet.Cells[lRow, lColumn].Value))));
            }
            return 0;
        }
    }
}

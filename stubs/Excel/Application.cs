// Stand-in for Excel: the application with one active worksheet, its selection and command bars.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlCellType { xlCellTypeConstants = 2, xlCellTypeLastCell = 11, xlCellTypeVisible = 12 }
    public enum XlInsertShiftDirection { xlShiftToRight = -4161, xlShiftDown = -4121 }
    public enum XlInsertFormatOrigin { xlFormatFromLeftOrAbove = 0, xlFormatFromRightOrBelow = 1 }

    public class Application
    {
        /// <summary>
        /// Settable in this stub; in Excel, Application.ActiveSheet and Application.Selection are
        /// read-only.
        /// </summary>
        public Worksheet ActiveSheet { get; set; }
        public Range Selection { get; set; }
        public bool Interactive { get; set; }
        public CommandBars CommandBars { get; private set; }

        public Application()
        {
            this.ActiveSheet = new Worksheet();
            this.Selection = this.ActiveSheet.Range["A1"];
            this.Interactive = true;
            this.CommandBars = new CommandBars("Worksheet Menu Bar", "Cell", "Column");
        }
    }
}

// Stand-in for Excel: a worksheet that keeps its cells in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    internal class Cell
    {
        public object Value;
        public bool WrapText;
        public string Hyperlink;
    }

    public class Worksheet
    {
        public const int ROWS = 1048576;
        public const int COLUMNS = 16384;
        internal Dictionary<Tuple<int, int>, Cell> gCells = new Dictionary<Tuple<int, int>, Cell>();
        internal Dictionary<int, object> gColumnFormats = new Dictionary<int, object>();

        /// <summary>
        /// ProtectContents can be set directly in this stub; in Excel it is read-only and changes
        /// only through the worksheet's Protect and Unprotect methods.
        /// </summary>
        public bool ProtectContents { get; set; }
        public Range Cells { get { return new Range(this, 1, 1, ROWS, COLUMNS); } }
        public WorksheetRanges Range { get { return new WorksheetRanges(this); } }

        internal Cell cell(int pRow, int pColumn, bool pCreate)
        {
            Tuple<int, int> lKey = Tuple.Create(pRow, pColumn);
            Cell lCell;
            if (!this.gCells.TryGetValue(lKey, out lCell) && pCreate) { this.gCells[lKey] = lCell = new Cell(); }
            return lCell;
        }

        /* Moves the cells in rows pTop to pBottom from column pLeft on by pWidth columns to the right */
        internal void shiftRight(int pTop, int pBottom, int pLeft, int pWidth, bool pEntireColumns)
        {
            this.gCells = this.gCells.ToDictionary(
                lPair => lPair.Key.Item1 >= pTop && lPair.Key.Item1 <= pBottom && lPair.Key.Item2 >= pLeft ? Tuple.Create(lPair.Key.Item1, lPair.Key.Item2 + pWidth) : lPair.Key,
                lPair => lPair.Value);
            if (pEntireColumns)
            {
                this.gColumnFormats = this.gColumnFormats.ToDictionary(lPair => lPair.Key >= pLeft ? lPair.Key + pWidth : lPair.Key, lPair => lPair.Value);
            }
        }

        internal static int[] parseAddress(string pAddress)
        {
            // Only plain A1-style addresses parse here: a whole-column or whole-row reference such
            // as "A:A" or "1:1", a sheet-qualified address or a defined name throws
            // ArgumentException in this stub, where Excel accepts them.
            Match lMatch = Regex.Match(pAddress.Replace("$", "").ToUpper(), "^([A-Z]+)([0-9]+)$");
            if (!lMatch.Success) { throw new ArgumentException("Invalid cell address: " + pAddress); }
            int lColumn = 0;
            foreach (char lLetter in lMatch.Groups[1].Value) { lColumn = lColumn * 26 + lLetter - 'A' + 1; }
            return new int[] { int.Parse(lMatch.Groups[2].Value), lColumn };
        }
    }

    /* Worksheet.Range[...]: by address ("A1", "A1:B9"), by two addresses or by two ranges */
    public class WorksheetRanges
    {
        private Worksheet gSheet;

        internal WorksheetRanges(Worksheet pSheet) { this.gSheet = pSheet; }

        public Range this[object pCell1, object pCell2 = null]
        {
            get
            {
                if (pCell2 == null && pCell1 is string && ((string)pCell1).Contains(":"))
                {
                    string[] lParts = ((string)pCell1).Split(':');
                    return this[lParts[0], lParts[1]];
                }
                int[] lFirst = this.corner(pCell1);
                int[] lSecond = pCell2 == null ? lFirst : this.corner(pCell2);
                return new Range(this.gSheet, Math.Min(lFirst[0], lSecond[0]), Math.Min(lFirst[1], lSecond[1]), Math.Max(lFirst[0], lSecond[0]), Math.Max(lFirst[1], lSecond[1]));
            }
        }

        private int[] corner(object pCell)
        {
            Range lRange = pCell as Range;
            return lRange != null ? new int[] { lRange.Row, lRange.Column } : Worksheet.parseAddress((string)pCell);
        }
    }
}

// Stand-in for Excel: a range of cells of a worksheet, made of one or more rectangular areas.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Range : IEnumerable
    {
        private Worksheet gSheet;
        // Each area is { top row, left column, bottom row, right column }
        private List<int[]> gAreas;

        public Range(Worksheet pSheet, int pTop, int pLeft, int pBottom, int pRight) : this(pSheet, new List<int[]> { new int[] { pTop, pLeft, pBottom, pRight } }) { }

        private Range(Worksheet pSheet, List<int[]> pAreas)
        {
            this.gSheet = pSheet;
            this.gAreas = pAreas;
        }

        public int Row { get { return this.gAreas[0][0]; } }
        public int Column { get { return this.gAreas[0][1]; } }
        public int Count { get { return this.gAreas.Sum(lArea => (lArea[2] - lArea[0] + 1) * (lArea[3] - lArea[1] + 1)); } }
        public Range Cells { get { return this; } }
        /// <summary>
        /// Rows and Columns here keep one line of each area, so enumerating them gives single
        /// cells; Excel yields each whole row or column.
        /// </summary>
        public Range Rows { get { return new Range(this.gSheet, this.gAreas.Select(lArea => new int[] { lArea[0], lArea[1], lArea[2], lArea[1] }).ToList()); } }
        public Range Columns { get { return new Range(this.gSheet, this.gAreas.Select(lArea => new int[] { lArea[0], lArea[1], lArea[0], lArea[3] }).ToList()); } }
        public Range EntireColumn { get { return new Range(this.gSheet, 1, this.gAreas[0][1], Worksheet.ROWS, this.gAreas[0][3]); } }
        public Hyperlinks Hyperlinks { get { return new Hyperlinks(this); } }

        /* Cell relative to the first area, counted from 1 */
        public Range this[int pRow, int pColumn]
        {
            get { return new Range(this.gSheet, this.Row + pRow - 1, this.Column + pColumn - 1, this.Row + pRow - 1, this.Column + pColumn - 1); }
        }

        public object Value
        {
            // Value equals Value2 here; Excel's Value gives dates and currency as their own types.
            get { return this.Value2; }
            set { this.Value2 = value; }
        }

        /* Reads the first cell; writes a matrix from the first cell on or one value into every cell */
        public object Value2
        {
            get
            {
                // Only the first cell is read; Excel returns a 1-based object[,] for more than one
                // cell.
                Cell lCell = this.gSheet.cell(this.Row, this.Column, false);
                return lCell == null ? null : lCell.Value;
            }
            set
            {
                object[,] lMatrix = value as object[,];
                if (lMatrix == null)
                {
                    foreach (int[] lPosition in this.positions()) { this.gSheet.cell(lPosition[0], lPosition[1], true).Value = value; }
                    return;
                }
                // The whole matrix is written from the first cell whatever the range's size; Excel
                // clips it to the range.
                for (int i = 0; i < lMatrix.GetLength(0); i++)
                {
                    for (int j = 0; j < lMatrix.GetLength(1); j++) { this.gSheet.cell(this.Row + i, this.Column + j, true).Value = lMatrix[i, j]; }
                }
            }
        }

        public object NumberFormat
        {
            get
            {
                object lFormat;
                return this.gSheet.gColumnFormats.TryGetValue(this.Column, out lFormat) ? lFormat : "General";
            }
            set
            {
                foreach (int[] lArea in this.gAreas)
                {
                    for (int lColumn = lArea[1]; lColumn <= lArea[3]; lColumn++) { this.gSheet.gColumnFormats[lColumn] = value; }
                }
            }
        }

        public bool WrapText
        {
            get
            {
                Cell lCell = this.gSheet.cell(this.Row, this.Column, false);
                return lCell != null && lCell.WrapText;
            }
            set
            {
                foreach (int[] lPosition in this.positions()) { this.gSheet.cell(lPosition[0], lPosition[1], true).WrapText = value; }
            }
        }

        /* Shifts the cells right of the first area's rows by its width (xlShiftToRight) */
        public object Insert(XlInsertShiftDirection pShift, object pCopyOrigin)
        {
            int[] lArea = this.gAreas[0];
            // pShift and pCopyOrigin are ignored; this stub only shifts right, Excel can also
            // shift down.
            this.gSheet.shiftRight(lArea[0], lArea[2], lArea[1], lArea[3] - lArea[1] + 1, lArea[0] == 1 && lArea[2] == Worksheet.ROWS);
            return true;
        }

        /* The in-memory workbook has no column widths to fit */
        public object AutoFit()
        {
            return true;
        }

        public Range SpecialCells(XlCellType pType, object pValue = null)
        {
            List<int[]> lCells;
            switch (pType)
            {
                case XlCellType.xlCellTypeLastCell:
                    // Only values count here; Excel's last cell also counts formatted cells.
                    List<Tuple<int, int>> lUsed = this.gSheet.gCells.Where(lPair => !isEmpty(lPair.Value.Value)).Select(lPair => lPair.Key).ToList();
                    int lRow = lUsed.Count == 0 ? 1 : lUsed.Max(lKey => lKey.Item1);
                    int lColumn = lUsed.Count == 0 ? 1 : lUsed.Max(lKey => lKey.Item2);
                    return new Range(this.gSheet, lRow, lColumn, lRow, lColumn);
                case XlCellType.xlCellTypeConstants:
                    // Stored cells that hold a value but no formula, inside this range, row by row
                    lCells = this.gSheet.gCells
                        .Where(lPair => !isEmpty(lPair.Value.Value) && !lPair.Value.Value.ToString().StartsWith("=") && this.contains(lPair.Key.Item1, lPair.Key.Item2))
                        .Select(lPair => new int[] { lPair.Key.Item1, lPair.Key.Item2, lPair.Key.Item1, lPair.Key.Item2 })
                        .OrderBy(lArea => lArea[0]).ThenBy(lArea => lArea[1]).ToList();
                    break;
                default:
                    // No row or column is hidden in the in-memory workbook
                    lCells = this.gAreas;
                    break;
            }
            if (lCells.Count == 0) { throw new COMException("No cells were found."); }
            return new Range(this.gSheet, lCells);
        }

        public IEnumerator GetEnumerator()
        {
            foreach (int[] lPosition in this.positions()) { yield return new Range(this.gSheet, lPosition[0], lPosition[1], lPosition[0], lPosition[1]); }
        }

        internal IEnumerable<int[]> positions()
        {
            foreach (int[] lArea in this.gAreas)
            {
                for (int lRow = lArea[0]; lRow <= lArea[2]; lRow++)
                {
                    for (int lColumn = lArea[1]; lColumn <= lArea[3]; lColumn++) { yield return new int[] { lRow, lColumn }; }
                }
            }
        }

        internal bool contains(int pRow, int pColumn)
        {
            return this.gAreas.Any(lArea => pRow >= lArea[0] && pRow <= lArea[2] && pColumn >= lArea[1] && pColumn <= lArea[3]);
        }

        internal Worksheet Sheet { get { return this.gSheet; } }

        private static bool isEmpty(object pValue)
        {
            return pValue == null || pValue.ToString().Length == 0;
        }
    }

    public class Hyperlinks
    {
        private Range gRange;

        internal Hyperlinks(Range pRange) { this.gRange = pRange; }

        public int Count { get { return this.gRange.Sheet.gCells.Count(lPair => lPair.Value.Hyperlink != null && this.gRange.contains(lPair.Key.Item1, lPair.Key.Item2)); } }

        public object Add(object pAnchor, string pAddress)
        {
            Range lAnchor = (Range)pAnchor;
            lAnchor.Sheet.cell(lAnchor.Row, lAnchor.Column, true).Hyperlink = pAddress;
            return pAddress;
        }

        /* Removes the hyperlinks of the stored cells inside the range */
        public void Delete()
        {
            foreach (KeyValuePair<Tuple<int, int>, Cell> lPair in this.gRange.Sheet.gCells)
            {
                if (this.gRange.contains(lPair.Key.Item1, lPair.Key.Item2)) { lPair.Value.Hyperlink = null; }
            }
        }
    }
}

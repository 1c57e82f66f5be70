/*
 * Prepares an Excel single-column selection for a remote service call described by a context-menu
 * entry, then writes the service results back into columns it inserts next to the selection, or at
 * column A for the dedup action. initialize runs the gate checks and hands over to checkSelection,
 * which narrows the selection, asks for extra parameters, gathers records and inserts the headed
 * result columns. writeRecordsToRow later maps each record's results onto those columns and writes
 * them cell by cell. The static PreparationStarted flag is shared by every instance and blocks a
 * second run until stop clears it and restores interactivity.
 */
using veltaRia.forms;
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace veltaRia.classes
{
    public partial class Preparation
    {
        /// <summary>
        /// Set in checkSelection and cleared only in stop, so while it is true every later
        /// initialize call, on any instance, fails with the duplicate message.
        /// </summary>
        private static bool PreparationStarted = false;
        public string ErrorMessage = "";
        public ContextMenuEntry Entry;
        private Excel.Range SelectedCells;
        /// <summary>
        /// Captured when the object is constructed, so all later column inserts and cell writes
        /// target this sheet even if another sheet becomes active.
        /// </summary>
        private Excel.Worksheet ActiveWorksheet = Globals.ThisAddIn.Application.ActiveSheet;
        public List<Record> Records;
        public List<SkippedCell> UnprocessedRows;
        public int NumberOfRecords;
        public int NumberOfRecordsProcessed;
        /// <summary>
        /// Counts records, not cells: writeSingleCell adds one per record and writeMatrix adds the
        /// whole batch size.
        /// </summary>
        public int NumberOfRecordsWritten;
        public bool UserAborted;

        public Preparation(ref ContextMenuEntry pEntry)
        {
            Entry = pEntry;
            Records = new List<Record>();
            UnprocessedRows = new List<SkippedCell>();
        }

        /// <summary>
        /// The checks run in order and each failure shows a message and returns false: the busy
        /// flag and the entry's url and method come first, before any network traffic; then a ping
        /// to the RemoteServer setting; then sheet protection; then the selection shape. None of
        /// these paths sets PreparationStarted, so no stop call is needed on them.
        /// </summary>
        public bool initialize()
        {
            if (Preparation.PreparationStarted == true)
            {
                Message.open(false, "class.process", Translation.get("class.process.duplicate"));
                return false;
            }
            else if (Entry.url.Length == 0 || Entry.method.Length == 0)
            {
                Message.open(false, "class.process", Translation.get("class.api.service-unavailable"));
                return false;
            }
            else
            {
                API PingRequest = new API(ThisAddIn.GlobalSettings.get("RemoteServer"), "/ping", "GET");
                APIResponse PingResponse = PingRequest.sendRequest(null, false, 10000);
                if (PingResponse.status_code != System.Net.HttpStatusCode.OK)
                {
                    Message.open(false, "class.process", Translation.get("class.api.service-unavailable"));
                    return false;
                }
                else if (Globals.ThisAddIn.Application.ActiveSheet.ProtectContents)
                {
                    Message.open(false, "class.process", Translation.get("class.process.protected-sheet"));
                    return false;
                }
                else if (Globals.ThisAddIn.Application.Selection.Cells.Count != Globals.ThisAddIn.Application.Selection.Rows.Count
                    || Globals.ThisAddIn.Application.Selection.Columns.Count != 1)
                {
                    // A single column passes because cells equal rows: B2:B10 has 9 cells, 9 rows
                    // and 1 column, while B2:C10 has 18 cells against 9 rows and fails.
                    Message.open(false, "class.process", Translation.get("class.process.multiple-columns-selected"));
                    return false;
                }
                else
                {
                    return checkSelection();
                }
            }
        }

        /// <summary>
        /// Disables interactivity and sets the busy flag before touching the selection, so every
        /// failure path below calls stop to undo both.
        /// </summary>
        private bool checkSelection()
        {
            Globals.ThisAddIn.Application.Interactive = false;
            Preparation.PreparationStarted = true;
            SelectedCells = Globals.ThisAddIn.Application.Selection as Excel.Range;
            try
            {
                // The narrowing is skipped for a single cell because SpecialCells on one cell
                // searches the whole used range. When nothing matches, SpecialCells throws, and
                // the catch turns that into the no-rows-selected message.
                if (SelectedCells.Cells.Count > 1)
                {
                    // Visible cells first drops hidden or filtered rows, then constants drops
                    // blanks and formula cells, leaving only typed values.
                    SelectedCells = SelectedCells.SpecialCells(Excel.XlCellType.xlCellTypeVisible, Type.Missing);
                    SelectedCells = SelectedCells.SpecialCells(Excel.XlCellType.xlCellTypeConstants, Type.Missing);
                }
            }
            catch (Exception)
            {
                stop();
                Message.open(false, "class.process", Translation.get("class.process.no-rows-selected"));
                return false;
            }
            // Simulate A1 for dedup action
            if (Entry.action == "dedup" && SelectedCells.Cells.Count <= 1)
            {
                // Get from A1 to last used row in sheet
                SelectedCells = ActiveWorksheet.Range["A1", "A" + ActiveWorksheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell).Row.ToString()];
            }
            // Turned back on so the parameter prompt can take input, then turned off again once it
            // returns.
            Globals.ThisAddIn.Application.Interactive = true;
            if (AdditionalParameter.request(ref Entry) == false)
            {
                stop();
                Message.open(false, "class.process", Translation.get("class.process.user-aborted"));
                return false;
            }
            else
            {
                Globals.ThisAddIn.Application.Interactive = false;
                collectRequestParameters();
                // Dedup needs at least two records to compare; other actions need at least one.
                if (Records.Count == 0 || (Entry.action == "dedup" && Records.Count < 2))
                {
                    stop();
                    Message.open(false, "class.process", Translation.get("class.process.no-rows-selected"));
                    return false;
                }
                else
                {
                    NumberOfRecords = Records.Count;
                    createResultColumns();
                }
            }
            return true;
        }

        /// <summary>
        /// Groups the displayed responses by column_index, so responses sharing an index build one
        /// header from their concatenated prefix, label and suffix. The first response for an index
        /// decides the number format and wrap. The loop reads Columns[i] for i from 0 to Count-1,
        /// so the indices must run contiguously from 0.
        /// </summary>
        private void createResultColumns()
        {
            Dictionary<int, Dictionary<string, string>> Columns = new Dictionary<int, Dictionary<string, string>>();
            foreach (ContextMenuEntryResponse Response in Entry.response)
            {
                if (Response.display_column)
                {
                    if (Columns.ContainsKey(Response.column_index))
                    {
                        Columns[Response.column_index]["name"] += Response.prefix + Response.label + Response.suffix;
                    }
                    else
                    {
                        Dictionary<string, string> Column = new Dictionary<string, string>();
                        Column.Add("name", Response.prefix + Response.label + Response.suffix);
                        // Integers get format "0", the listed numeric types get "0.00", and
                        // booleans, strings and any unknown type fall to text "@".
                        switch (Response.data_type.ToLower())
                        {
                            case "int":
                            case "integer":
                                Column.Add("type", "0");
                                break;
                            case "decimal":
                            case "float":
                            case "double":
                            case "numeric":
                                Column.Add("type", "0.00");
                                break;
                            case "boolean":
                            case "bool":
                                Column.Add("type", "@");
                                break;
                            default:
                            case "string":
                                Column.Add("type", "@");
                                break;
                        }
                        Column.Add("wrap", Response.display_newlines ? "y" : "n");
                        Columns.Add(Response.column_index, Column);
                    }
                }
            }
            string Address = getColumnName(SelectedCells.Column + 1) + "1";
            // Simulate A1 for dedup action
            if (Entry.action == "dedup")
            {
                Address = "A1";
            }
            // Every column is inserted at the same address, which pushes earlier inserts right, so
            // going from the highest index down leaves index 0 nearest. With the selection in B,
            // the address is C1: index 1 is inserted first, then index 0 pushes it to D, giving C
            // for index 0 and D for index 1.
            for (int i = Columns.Count - 1; i >= 0; i--)
            {
                ActiveWorksheet.Range[Address].EntireColumn.Insert(Excel.XlInsertShiftDirection.xlShiftToRight, Excel.XlInsertFormatOrigin.xlFormatFromRightOrBelow);
                ActiveWorksheet.Range[Address].EntireColumn.NumberFormat = Columns[i]["type"];
                ActiveWorksheet.Range[Address].EntireColumn.Hyperlinks.Delete();
                ActiveWorksheet.Range[Address].Value = Columns[i]["name"];
                ActiveWorksheet.Range[Address].WrapText = Columns[i]["wrap"] == "y";
                ActiveWorksheet.Range[Address].EntireColumn.AutoFit();
            }
        }

        public void writeRecordsToRow(List<Record> pRecords)
        {
            prepareRecordValues(ref pRecords);
            writeSingleCell(pRecords);
        }

        /// <summary>
        /// For each record and each displayed response with a result, applies the first matching
        /// conversion and wraps the value in its prefix and suffix, e.g. "(" + "x" + ")" gives
        /// "(x)". It then stores the value under the target column number, creating the cell entry
        /// or appending to one already made by an earlier response. Returns true only when no cell
        /// entry received a hyperlink.
        /// </summary>
        private bool prepareRecordValues(ref List<Record> pRecords)
        {
            bool HasHyperlinks = false;
            for (int i = 0; i < pRecords.Count; i++)
            {
                foreach (ContextMenuEntryResponse Response in Entry.response)
                {
                    if (Response.display_column && pRecords[i].result.ContainsKey(Response.name))
                    {
                        string value = pRecords[i].result[Response.name];
                        if (Response.convert_value.Count > 0)
                        {
                            foreach (ContextMenuEntryResponseConversion Conversion in Response.convert_value)
                            {
                                if (value == Conversion.from)
                                {
                                    value = Conversion.to;
                                    break;
                                }
                            }
                        }
                        // Matches the layout from createResultColumns: with the selection in
                        // column B (2), column_index 1 maps to 2+1+1 = 4, column D.
                        int ColumnIndex = SelectedCells.Column + Response.column_index + 1;
                        // Simulate A1 for dedup action
                        if (Entry.action == "dedup")
                        {
                            ColumnIndex = Response.column_index + 1;
                        }
                        if (pRecords[i].cell.ContainsKey(ColumnIndex))
                        {
                            // Empty values are not appended, so a shared column gains no bare
                            // prefix and suffix. A newly created cell still stores them, trimmed,
                            // even when the value is empty.
                            if (value.Length > 0)
                            {
                                pRecords[i].cell[ColumnIndex]["value"] += (Response.prefix + value + Response.suffix).Trim();
                            }
                        }
                        else
                        {
                            Dictionary<string, string> Cell = new Dictionary<string, string>();
                            Cell.Add("value", (Response.prefix + value + Response.suffix).Trim());
                            // Only the first response to create a column's cell sets its
                            // hyperlink; appended responses never change it.
                            Cell.Add("hyperlink", Response.hyperlink.Trim());
                            pRecords[i].cell.Add(ColumnIndex, Cell);
                            HasHyperlinks |= (Response.hyperlink.Length > 0);
                        }
                    }
                }
            }
            return !HasHyperlinks;
        }

        /// <summary>
        /// Writes each cell on its own, addressed by column letters plus the record's row, and
        /// attaches the hyperlink to that same cell when one was stored.
        /// </summary>
        private void writeSingleCell(List<Record> pRecords)
        {
            foreach (Record Record in pRecords)
            {
                foreach (KeyValuePair<int, Dictionary<string, string>> Pair in Record.cell)
                {
                    Excel.Range Cell = ActiveWorksheet.Range[getColumnName(Pair.Key) + Record.row];
                    Cell.Value2 = Pair.Value["value"];
                    if (Pair.Value["hyperlink"].Length > 0)
                    {
                        Cell.Hyperlinks.Add(Cell, Pair.Value["hyperlink"]);
                    }
                }
                NumberOfRecordsWritten++;
            }
        }

        /// <summary>
        /// Writes every record in one block assignment. The n-th cell enumerated from each record
        /// goes to the n-th matrix column. The block runs from the first record's row to the last
        /// record's row, and between the lowest and highest column keys of the first record, so the
        /// records must fill consecutive rows and share the same columns. No hyperlinks are written
        /// this way.
        /// </summary>
        private void writeMatrix(List<Record> pRecords)
        {
            object[,] Matrix = new object[pRecords.Count, pRecords[0].cell.Count];
            int RowIndex = 0;
            int ColumnIndex;
            foreach (Record Record in pRecords)
            {
                ColumnIndex = 0;
                foreach (KeyValuePair<int, Dictionary<string, string>> Pair in Record.cell)
                {
                    Matrix[RowIndex, ColumnIndex] = Pair.Value["value"];
                    ColumnIndex++;
                }
                RowIndex++;
            }
            Excel.Range FirstCell = ActiveWorksheet.Cells[Convert.ToInt32(pRecords[0].row), pRecords[0].cell.Min(k => k.Key)];
            Excel.Range LastCell = ActiveWorksheet.Cells[Convert.ToInt32(pRecords[pRecords.Count - 1].row), pRecords[0].cell.Max(k => k.Key)];
            Excel.Range Block = ActiveWorksheet.Range[FirstCell, LastCell];
            Block.Value2 = Matrix;
            NumberOfRecordsWritten += pRecords.Count;
        }

        /// <summary>
        /// Gives every displayed response name the reason text, so a later prepareRecordValues
        /// writes that reason into each result column. All records receive the same dictionary
        /// instance, and a repeated displayed name would make Add throw.
        /// </summary>
        public void writeDummyResponse(ref List<Record> pRecords, string pReason)
        {
            Dictionary<string, string> DummyResult = new Dictionary<string, string>();
            foreach (ContextMenuEntryResponse Response in Entry.response)
            {
                if (Response.display_column)
                {
                    DummyResult.Add(Response.name, pReason);
                }
            }
            for (int i = 0; i < pRecords.Count; i++)
            {
                pRecords[i].result = DummyResult;
            }
        }

        /// <summary>
        /// Restores interactivity and clears the busy flag, then autofits as many columns as there
        /// are distinct displayed column indices, starting at A for dedup or just right of the
        /// selection otherwise. When it runs from checkSelection, SelectedCells has already been
        /// assigned.
        /// </summary>
        public void stop()
        {
            Globals.ThisAddIn.Application.Interactive = true;
            Preparation.PreparationStarted = false;
            Dictionary<int, string> Columns = new Dictionary<int, string>();
            foreach (ContextMenuEntryResponse Response in Entry.response)
            {
                if (Response.display_column)
                {
                    if (Columns.ContainsKey(Response.column_index))
                    {
                        Columns[Response.column_index] += Response.prefix + Response.label + Response.suffix;
                    }
                    else
                    {
                        Columns.Add(Response.column_index, Response.prefix + Response.label + Response.suffix);
                    }
                }
            }
            for (int i = 0; i < Columns.Count; i++)
            {
                // Simulate A1 for dedup action
                if (Entry.action == "dedup")
                {
                    ActiveWorksheet.Range[getColumnName(i + 1) + "1"].EntireColumn.AutoFit();
                }
                else
                {
                    ActiveWorksheet.Range[getColumnName(SelectedCells.Column + i + 1) + "1"].EntireColumn.AutoFit();
                }
            }
        }

        /// <summary>
        /// Reads the letters as base 26 with A=1, since 'A' minus 64 is 1: "AB" gives 1*26+2 = 28.
        /// </summary>
        public static int getColumnIndex(string pColumnName)
        {
            pColumnName = pColumnName.ToUpper();
            int Result = 0;
            for (int i = 0; i < pColumnName.Length; i++)
            {
                int LetterValue = pColumnName[i] - 64;
                Result = Result * 26 + LetterValue;
            }
            return Result;
        }

        /// <summary>
        /// Inverse of getColumnIndex, building letters from the right: 28 gives Index 27%26 = 1,
        /// the letter B, and then (28-1)/26 = 1, which gives Index 0, the letter A, so the result
        /// is "AB". Zero or negative input returns an empty string.
        /// </summary>
        public static string getColumnName(int pColumnIndex)
        {
            string Result = string.Empty;
            while (pColumnIndex > 0)
            {
                int Index = (pColumnIndex - 1) % 26;
                Result = Convert.ToChar(65 + Index).ToString() + Result;
                pColumnIndex = (pColumnIndex - Index) / 26;
            }
            return Result;
        }

        /// <summary>
        /// Keys each record's data by its row. A repeated row makes Add throw before the try block
        /// is reached. A serializer failure returns an empty string instead of throwing.
        /// </summary>
        public static string convertRecordsToJson(List<Record> pRecords)
        {
            Dictionary<string, Dictionary<string, string>> DataByRow = new Dictionary<string, Dictionary<string, string>>();
            foreach (Record Record in pRecords)
            {
                DataByRow.Add(Record.row, Record.data);
            }
            string Json;
            try
            {
                Json = new JavaScriptSerializer().Serialize(DataByRow);
            }
            catch (Exception)
            {
                Json = "";
            }
            return Json;
        }

    }
}

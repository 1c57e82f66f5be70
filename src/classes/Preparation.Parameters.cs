/*
 * Turns the selected cells into request records for the chosen entry's input parameters. Each
 * selected row below the header yields either a record, which maps each parameter name to its
 * value, or a SkippedCell that carries the first rule the row broke. readInputValue supplies the
 * text of each label.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace veltaRia.classes
{
    public partial class Preparation
    {
        /* One record per selected row below the headers; a row that breaks a parameter's rules is skipped */
        private void collectRequestParameters()
        {
            foreach (Excel.Range lCell in SelectedCells)
            {
                // Row 1 holds the headers.
                if (lCell.Row == 1) { continue; }
                Dictionary<String, String> lData = new Dictionary<String, String>();
                String lReason = null;
                foreach (ContextMenuEntryParameter lParameter in Entry.input)
                {
                    // A parameter's labels are read in their order and joined with spaces. For
                    // example, a column label giving "Anna" followed by a text label "x" gives
                    // "Anna x".
                    String lValue = String.Join(" ", lParameter.labels.OrderBy(lLabel => lLabel.order).Select(lLabel => readInputValue(lLabel, lCell))).Trim();
                    if (lParameter.required && lValue.Length == 0)
                    {
                        // The ?? keeps only the first reason a row fails.
                        lReason = lReason ?? Translation.get("class.process.skipped.empty", lParameter.name);
                    }
                    else if (lValue.Length > 0 && (lValue.Length < lParameter.min || (lParameter.max > 0 && lValue.Length > lParameter.max)))
                    {
                        // Only non-empty values are length-checked, and a max of 0 means there is
                        // no upper bound. With min 2 and max 5, "abcdef" (6 characters) fails.
                        lReason = lReason ?? Translation.get("class.process.skipped.length", lParameter.name, lParameter.min, lParameter.max);
                    }
                    lData[lParameter.name] = lValue;
                }
                if (lReason != null)
                {
                    UnprocessedRows.Add(new SkippedCell(lCell.Row, lCell.Column, lReason));
                }
                else
                {
                    // The row number, as text, identifies the record.
                    Records.Add(new Record(lCell.Row.ToString(), lData));
                }
            }
        }

        private string readInputValue(ContextMenuEntryParameterLabel pLabel, Excel.Range pCell)
        {
            // A "column" label reads the same row in the named column, a "text" label yields its
            // fixed value, and any other type reads the selected cell itself.
            switch (pLabel._input_type)
            {
                case "column": return Convert.ToString(ActiveWorksheet.Cells[pCell.Row, getColumnIndex(pLabel._input_value)].Value).Trim();
                case "text": return pLabel._input_value.Trim();
                default: return Convert.ToString(pCell.Value).Trim();
            }
        }
    }
}

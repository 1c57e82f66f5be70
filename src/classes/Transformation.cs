using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using Microsoft.Office.Interop.Excel;
using veltaRia.forms;

namespace veltaRia.classes
{
    public class SkippedCell
    {
        public int row { get; set; }
        public int column { get; set; }
        public String reason { get; set; }

        public SkippedCell(int pRow, int pColumn, String pReason)
        {
            this.row = pRow;
            this.column = pColumn;
            this.reason = pReason;
        }
    }

    public class Record
    {
        public String row { get; set; }
        public Dictionary<String, String> data { get; set; }
        public Dictionary<String, String> result { get; set; }
        public Dictionary<int, Dictionary<String, String>> cell { get; set; }

        public Record(String pRow, Dictionary<String, String> pData)
        {
            this.row = pRow;
            this.data = pData;
            this.result = new Dictionary<string, string>();
            this.cell = new Dictionary<int, Dictionary<string, string>>();
        }
    }
}

/*
 * Sends the selected records to the entry's url in chunks and writes each chunk's results back to
 * its rows as soon as that chunk returns. Record is the unit passed between the preparation, the
 * JSON payload and the response, and its row string is the key the server uses in its result. The
 * first failing chunk gets the error written to its rows and stops the run, while earlier chunks
 * keep their results. stop is called on the preparation when the loop ends, in every case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// row is a string because it must equal a key of the server's result object. result starts
        /// empty, so a row missing from a response is still written with an empty result.
        /// </summary>
        public Record(String pRow, Dictionary<String, String> pData)
        {
            this.row = pRow;
            this.data = pData;
            this.result = new Dictionary<string, string>();
            this.cell = new Dictionary<int, Dictionary<string, string>>();
        }
    }

    public class Transformation
    {
        private Preparation gPreparation;

        public Transformation(ref Preparation pPreparation)
        {
            this.gPreparation = pPreparation;
        }

        /* Sends the records chunk by chunk and writes each chunk's results to its rows */
        public void taskPerformRecords()
        {
            // Ends when the user aborts, when every record is processed or when a chunk fails. For
            // example, 250 records with max_batch_size 100 go as 100, 100 and 50.
            while (!this.gPreparation.UserAborted && this.gPreparation.NumberOfRecordsProcessed < this.gPreparation.NumberOfRecords)
            {
                List<Record> lRecords = this.gPreparation.Records.Skip(this.gPreparation.NumberOfRecordsProcessed).Take(this.gPreparation.Entry.max_batch_size).ToList();
                Dictionary<String, String> lParameters = new Dictionary<String, String>();
                lParameters.Add("records", Preparation.convertRecordsToJson(lRecords));
                foreach (ContextMenuEntryFixedParameter lParameter in this.gPreparation.Entry.fixed_input)
                {
                    // The indexer lets a fixed parameter overwrite an earlier value of the same
                    // name, including records. sendRequest adds the license key and machine id
                    // afterwards.
                    lParameters[lParameter.name] = lParameter.value;
                }
                APIResponse lResponse = new API(this.gPreparation.Entry.url, "", this.gPreparation.Entry.method).sendRequest(lParameters, true, 10000 + 150 * lRecords.Count);
                String lError = this.readResult(lResponse, lRecords);
                if (lError != null)
                {
                    // The failed chunk's rows receive the error through a dummy response. The
                    // processed counter is not advanced, and the loop ends.
                    this.gPreparation.writeDummyResponse(ref lRecords, lError);
                    this.gPreparation.writeRecordsToRow(lRecords);
                    this.gPreparation.ErrorMessage = lError;
                    break;
                }
                this.gPreparation.writeRecordsToRow(lRecords);
                this.gPreparation.NumberOfRecordsProcessed += lRecords.Count;
            }
            this.gPreparation.stop();
        }

        /* Fills the records with the answer {"result": {row: {response name: value}}}; returns the error otherwise */
        private String readResult(APIResponse pResponse, List<Record> pRecords)
        {
            // A non-OK status returns the translated message from APIResponse, and a non-null
            // return means failure.
            if (pResponse.status_code != System.Net.HttpStatusCode.OK)
            {
                return pResponse.error_message;
            }
            Dictionary<String, Dictionary<String, Dictionary<String, String>>> lAPIResult;
            try
            {
                lAPIResult = new JavaScriptSerializer().Deserialize<Dictionary<String, Dictionary<String, Dictionary<String, String>>>>(pResponse.body);
            }
            catch (Exception)
            {
                lAPIResult = null;
            }
            if (lAPIResult == null || !lAPIResult.ContainsKey("result"))
            {
                return Translation.get("class.api.service-unavailable");
            }
            foreach (Record lRecord in pRecords)
            {
                // Rows absent from the result keep whatever result they already had.
                if (lAPIResult["result"].ContainsKey(lRecord.row)) { lRecord.result = lAPIResult["result"][lRecord.row]; }
            }
            return null;
        }
    }
}

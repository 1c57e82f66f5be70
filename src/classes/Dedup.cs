/*
 * Runs a server-side deduplication job through a fixed sequence of calls on the entry's url: clear
 * leftovers, create, upload records in chunks, start, poll the status, fetch the result and write
 * it to the rows. create must succeed before uploadRecords, which drives every later step itself
 * on the calling thread. JobStatus records the current step. Every failure sets it to aborted and
 * stores a message in the shared Preparation, and several failure paths also call clear. The
 * Preparation also carries the user's abort flag, which the upload and polling loops check.
 */
using veltaRia.forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Microsoft.Office.Interop.Excel;
using System.Web.Script.Serialization;

namespace veltaRia.classes
{
    public class Dedup
    {
        private Preparation gPreparation;
        public DedupJob JobStatus;
        /// <summary>
        /// The last status parsed from /status, replaced on every successful poll.
        /// </summary>
        public DedupJobStatus ExternalStatus;

        public Dedup(ref Preparation pPreparation)
        {
            this.gPreparation = pPreparation;
            this.ExternalStatus = new DedupJobStatus();
            this.JobStatus = DedupJob.initialize;
        }

        private void clear()
        {
            API lApi;
            // Calls /result and then /delete with authentication and ignores both responses. It
            // runs before a job is created and on several failure paths.
            lApi = new API(this.gPreparation.Entry.url, "/result", this.gPreparation.Entry.method);
            lApi.sendRequest(null, true, 10000);
            lApi = new API(this.gPreparation.Entry.url, "/delete", this.gPreparation.Entry.method);
            lApi.sendRequest(null, true, 10000);
        }

        /* Create job at API */
        public bool create()
        {
            this.JobStatus = DedupJob.create;
            // Remove jobs that were created before
            this.clear();

            API lApi = new API(this.gPreparation.Entry.url, "/create", this.gPreparation.Entry.method);
            Dictionary<String, String> lParameters = new Dictionary<String, String>();
            // Only the first fixed parameter named matrix is sent, and the other fixed parameters
            // are ignored here.
            foreach (ContextMenuEntryFixedParameter lParameter in this.gPreparation.Entry.fixed_input)
            {
                if (lParameter.name == "matrix")
                {
                    lParameters.Add(lParameter.name, lParameter.value);
                    break;
                }
            }
            APIResponse lResponse = lApi.sendRequest(lParameters);
            if (lResponse.status_code != System.Net.HttpStatusCode.OK)
            {
                // On failure the preparation is stopped and the message shown here, so the caller
                // only has to return.
                this.gPreparation.stop();
                this.JobStatus = DedupJob.aborted;
                this.gPreparation.ErrorMessage = lResponse.error_message;
                Message.open(false, "form.dedup", this.gPreparation.ErrorMessage);
                return false;
            }
            return true;
        }

        /* Upload records to remove duplicates */
        public void uploadRecords()
        {
            this.JobStatus = DedupJob.upload;
            // Loop chunks in order to submit larger lists
            do
            {
                // Abort is checked before each chunk. Chunks follow NumberOfRecordsProcessed, so
                // 250 records with max_batch_size 100 are sent as 100, 100 and 50. The counter
                // advances only after an accepted upload, so a failed chunk leaves it below
                // NumberOfRecords.
                if (this.gPreparation.UserAborted) { break; }

                // Build chunk of rows
                List<Record> lRecords = this.gPreparation.Records.Skip(this.gPreparation.NumberOfRecordsProcessed).Take(this.gPreparation.Entry.max_batch_size).ToList();

                // Build parameters
                APIResponse lResponse = this.sendRecordsToAPI(lRecords);
                if (!this.performUploadAPIResponse(lResponse))
                {
                    break;
                }

                // Next round
                this.gPreparation.NumberOfRecordsProcessed += lRecords.Count;
            }
            while (this.gPreparation.NumberOfRecordsProcessed < this.gPreparation.NumberOfRecords);

            // Check if user aborted or records weren't fully upload and start else
            if (this.gPreparation.UserAborted || this.gPreparation.NumberOfRecordsProcessed < this.gPreparation.NumberOfRecords)
            {
                // Reached on an abort or a failed chunk. The partly uploaded server job is
                // cleared.
                this.gPreparation.stop();
                this.clear();
                this.JobStatus = DedupJob.aborted;
                return;
            }
            // start covers starting, polling, reading and writing the result. The preparation is
            // stopped only after it returns, whatever the outcome.
            this.start();
            this.gPreparation.stop();
            return;
        }

        /* Tell dedup to start the process */
        private void start()
        {
            this.JobStatus = DedupJob.start;
            API lApi = new API(this.gPreparation.Entry.url, "/start", this.gPreparation.Entry.method);
            APIResponse lResponse = lApi.sendRequest(null, true, 10000);
            // A refused start keeps the server's message, marks the job aborted and clears it.
            if (lResponse.status_code != System.Net.HttpStatusCode.OK)
            {
                this.gPreparation.ErrorMessage = lResponse.error_message;
                this.JobStatus = DedupJob.aborted;
                this.clear();
                return;
            }
            
            this.checkStatus();
        }

        /* Check status and wait until request is finished */
        private void checkStatus()
        {
            // Counts consecutive failed polls. A non-OK reply or an unreadable body adds one, and
            // a readable status resets the count to 0. Five in a row end the loop.
            int lError = 0;
            do
            {
                // Each pass checks for an abort, waits five seconds and then polls. The first
                // check therefore comes five seconds after start, and five failed polls take at
                // least 25 seconds plus request time.
                if (this.gPreparation.UserAborted)
                {
                    break;
                }
                // Wait 5 secs
                Thread.Sleep(5000);

                // Check status (every 5 seconds)
                API lApi = new API(this.gPreparation.Entry.url, "/status", this.gPreparation.Entry.method);
                APIResponse lResponse = lApi.sendRequest(null, true, 10000);
                if (lResponse.status_code != System.Net.HttpStatusCode.OK)
                {
                    lError += 1;
                    // continue jumps to the loop condition, so the five-failure limit still
                    // applies.
                    continue;
                }
                try
                {
                    this.ExternalStatus = new JavaScriptSerializer().Deserialize<DedupJobStatus>(lResponse.body);
                    this.JobStatus = DedupJob.check_status;
                    lError = 0;
                    // A finished value of 1 ends polling, and any other value keeps waiting.
                    if (this.ExternalStatus.finished == 1)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    lError += 1;
                    continue;
                }
            }
            while (lError < 5);
            // Check if user aborted or status could not be read and read result else
            if (this.gPreparation.UserAborted || lError > 0)
            {
                // An abort and five failed polls both end here, with the generic unavailable
                // message and the job cleared.
                this.gPreparation.ErrorMessage = Translation.get("class.api.service-unavailable");
                this.JobStatus = DedupJob.aborted;
                this.clear();
                return;
            }
            
            this.readResult();
        }

        /* Read result from API call */
        private void readResult()
        {
            this.JobStatus = DedupJob.get_result;

            // Get results from API
            API lApi = new API(this.gPreparation.Entry.url, "/result", this.gPreparation.Entry.method);
            // The timeout grows with the total number of records, not with a chunk. 1000 records
            // allow 10000 + 15000 = 25000 ms.
            APIResponse lResponse = lApi.sendRequest(null, true, 10000 + 15 * this.gPreparation.Records.Count);
            if (lResponse.status_code != System.Net.HttpStatusCode.OK)
            {
                this.gPreparation.ErrorMessage = Translation.get("class.api.service-unavailable");
                this.JobStatus = DedupJob.aborted;
                this.clear();
                return;
            }

            // Convert answer
            Dictionary<String, Dictionary<String, Dictionary<String, String>>> lAPIResult;
            try
            {
                // The expected body is {"result": {row: {name: value}}}. A parse failure or a
                // missing result key aborts without calling clear.
                lAPIResult = new JavaScriptSerializer().Deserialize<Dictionary<String, Dictionary<String, Dictionary<String, String>>>>(lResponse.body);
            }
            catch (Exception)
            {
                // Did not received result
                this.gPreparation.ErrorMessage = Translation.get("class.api.service-unavailable");
                this.JobStatus = DedupJob.aborted;
                return;
            }
            if (!lAPIResult.ContainsKey("result"))
            {
                // Did not received result
                this.gPreparation.ErrorMessage = Translation.get("class.api.service-unavailable");
                this.JobStatus = DedupJob.aborted;
                return;
            }
            Dictionary<String, Dictionary<String, String>> lReceivedRecords = lAPIResult["result"];
            
            // Fill records back into object
            for (int i = 0; i < this.gPreparation.Records.Count; i++)
            {
                // A row without a result keeps its empty one, as in a transformation.
                if (lReceivedRecords.ContainsKey(this.gPreparation.Records[i].row)) { this.gPreparation.Records[i].result = lReceivedRecords[this.gPreparation.Records[i].row]; }
            }
            this.JobStatus = DedupJob.finished;
            
            // Write records back to row
            this.gPreparation.writeRecordsToRow(this.gPreparation.Records);
        }

        /* API call to remove duplicates */
        private APIResponse sendRecordsToAPI(List<Record> pRecords)
        {
            Dictionary<String, String> lParameters = new Dictionary<String, String>();
            String lRecords = Preparation.convertRecordsToJson(pRecords);
            // An empty JSON string is reported as BadRequest without contacting the server, which
            // ends the upload loop.
            if (lRecords.Length == 0)
            {
                return new APIResponse(System.Net.HttpStatusCode.BadRequest, "Error converting rows to JSON.");
            }
            lParameters.Add("records", lRecords);

            API lApi = new API(this.gPreparation.Entry.url, "/upload", this.gPreparation.Entry.method);
            // The timeout scales with the chunk size. 100 records allow 10000 + 15000 = 25000 ms.
            return lApi.sendRequest(lParameters, true, 10000 + 150 * pRecords.Count);
        }

        private Boolean performUploadAPIResponse(APIResponse pResponse)
        {
            // Any non-OK status stores its message in the preparation and returns false, which
            // breaks the upload loop.
            if (pResponse.status_code != System.Net.HttpStatusCode.OK)
            {
                this.gPreparation.ErrorMessage = pResponse.error_message;
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Parsed from the /status body. Only finished is read in this class.
    /// </summary>
    public class DedupJobStatus
    {
        public int finished { get; set; }
        public int success { get; set; }
        public int phase { get; set; }
        public int phases { get; set; }
    }

    /// <summary>
    /// aborted is the first member, so a default DedupJob value equals aborted.
    /// </summary>
    public enum DedupJob { aborted, initialize, create, upload, start, check_status, get_result, finished }
}

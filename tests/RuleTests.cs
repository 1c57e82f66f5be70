/*
 * Tests the add-in's rules through the AddIn test harness, each test calling AddIn.start with
 * settings text and sheet rows to reset the static state it shares through ThisAddIn. The tests
 * then drive Settings, APIResponse, Preparation, Dedup, Message or a context-menu button. Their
 * checks use the rewritten settings file, messages captured by AddIn.message, progress-window
 * items collected by AddIn.onWindow, and the sheet as comma-joined rows from AddIn.sheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DialogResult = System.Windows.Forms.DialogResult;
using veltaRia.classes;
using veltaRia.forms;
using Xunit;

namespace veltaRia.tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void settingsReadTheFileOverTheDefaultsAndLockWriting()
        {
            AddIn.start("");
            // Values are trimmed, a duplicate key keeps its last value, and a line without "=" is
            // ignored. A value holding a second "=" reads as empty, and " Debug" with its leading
            // space does not count as the Debug key.
            File.WriteAllText(AddIn.SettingsFile, "Locale= de \nCounter=1\nCounter=2\nnot a setting\nUrl=a=b\n Debug=true\n");
            Settings lSettings = new Settings();
            Assert.Equal("de", lSettings.get("Locale"));
            Assert.Equal("2", lSettings.get("Counter"));
            Assert.Equal("https://gateway.vendor.example", lSettings.get("RemoteServer"));
            Assert.Equal("", lSettings.get("Url"));
            Assert.False(lSettings.isDebugEnabled());
            lSettings.set("Locale", "fr");
            // getLocale still returns "en" after set("Locale", "fr") on this instance, so it does
            // not read the value just set here.
            Assert.Equal("en", lSettings.getLocale());

            ThisAddIn.GlobalSettings.set("LockSettings", "1");
            // While GlobalSettings holds LockSettings=1, updateSettingsFile leaves the file as
            // written, so the duplicate Counter=1 is still there.
            lSettings.updateSettingsFile();
            Assert.Contains("Counter=1", File.ReadAllText(AddIn.SettingsFile));
            ThisAddIn.GlobalSettings.set("LockSettings", "0");
            lSettings.updateSettingsFile();
            // Unlocked, the file is rewritten with the LicenseKey and RemoteServer defaults first,
            // then the read keys in file order with duplicates merged. The malformed line and Url
            // are dropped, while " Debug=true" is kept verbatim.
            Assert.Equal(new[] { "LicenseKey=", "RemoteServer=https://gateway.vendor.example", "Locale=fr", "Counter=2", " Debug=true" }, File.ReadAllLines(AddIn.SettingsFile));

            // a secondary instance, collected after the add-in saved, leaves the file as saved
            ThisAddIn.GlobalSettings.updateSettingsFile();
            string[] lSaved = File.ReadAllLines(AddIn.SettingsFile);
            System.Threading.Thread lSecondary = new System.Threading.Thread(() => new Settings().set("Locale", "fr"));
            lSecondary.Start();
            lSecondary.Join();
            GC.Collect();
            // Waiting for pending finalizers makes sure anything the dropped instance does on
            // finalization has run before the file is compared.
            GC.WaitForPendingFinalizers();
            Assert.Equal(lSaved, File.ReadAllLines(AddIn.SettingsFile));
        }

        [Theory]
        [InlineData(HttpStatusCode.OK, "")]
        [InlineData(HttpStatusCode.Unauthorized, "class.api.unautherized")]
        [InlineData(HttpStatusCode.NotFound, "class.api.timeout")]
        [InlineData(HttpStatusCode.PaymentRequired, "class.api.quota-exceeded")]
        [InlineData(HttpStatusCode.PreconditionFailed, "class.api.service-unavailable")]
        [InlineData(HttpStatusCode.RequestTimeout, "class.api.timeout")]
        [InlineData(HttpStatusCode.InternalServerError, "class.api.service-unavailable")]
        public void apiResponseMapsTheStatusToItsMessage(HttpStatusCode pStatus, string pKey)
        {
            AddIn.start("Debug=true\n");
            // OK maps to no message; every other status gives the translated key, a space and the
            // response body, and NotFound shares the timeout text.
            string lExpected = pKey.Length == 0 ? "" : Translation.get(pKey) + " body";
            Assert.Equal(lExpected, new APIResponse(pStatus, "body").error_message);
        }

        [Fact]
        public void preparationRefusesWhatItCannotRun()
        {
            var lApplication = AddIn.start("", "Name,City", "John,Vienna", "Anna,Graz");
            ContextMenuEntry lEntry = ThisAddIn.ContextMenuBuilder.ContextMenuEntries["2"];
            // Runs initialize on a fresh Preparation for entry "2", asserts it refuses, and
            // returns the message text shown.
            Func<string> lRefusal = () => AddIn.message(() => Assert.False(new Preparation(ref lEntry).initialize()));

            lApplication.Selection = lApplication.ActiveSheet.Range["A2:B3"];
            Assert.Equal(Translation.get("class.process.multiple-columns-selected"), lRefusal());
            lApplication.Selection = lApplication.ActiveSheet.Range["C2:C3"];
            // Column C lies past the data, so nothing there counts as a row.
            Assert.Equal(Translation.get("class.process.no-rows-selected"), lRefusal());
            lApplication.ActiveSheet.ProtectContents = true;
            Assert.Equal(Translation.get("class.process.protected-sheet"), lRefusal());
            lApplication.ActiveSheet.ProtectContents = false;

            lApplication.Selection = lApplication.ActiveSheet.Range["A2:A3"];
            Preparation lRunning = new Preparation(ref lEntry);
            Assert.True(lRunning.initialize());
            // While lRunning is active for the same entry, a second Preparation is refused as a
            // duplicate until stop is called.
            Assert.Equal(Translation.get("class.process.duplicate"), lRefusal());
            lRunning.stop();

            ThisAddIn.GlobalSettings.set("RemoteServer", AddIn.ClosedServer);
            Assert.Equal(Translation.get("class.api.service-unavailable"), lRefusal());
            // The "Upper case" and "Length" columns inserted right of the selected column stay in
            // place with empty cells after the refusals.
            Assert.Equal(new[] { "Name,Upper case,Length,City", "John,,,Vienna", "Anna,,,Graz" }, AddIn.sheet(lApplication));
        }

        [Fact]
        public void resultColumnsShareConvertPrefixLinkAndSkipRows()
        {
            var lApplication = AddIn.start("", "Mail", "john@example.com", "a@", "nobody", new string('x', 255));
            lApplication.Selection = lApplication.ActiveSheet.Range["A2:A5"];
            Task<string[]> lProgress = AddIn.onWindow<forms.Transformation, string[]>(lForm => AddIn.items(lForm));
            AddIn.button(lApplication, "E-mail/Check e-mail address").Execute();

            // Both skipped rows fall outside the 3 to 254 length range: "a@" has 2 characters and
            // the x string has 255.
            string lSkipped = Translation.get("class.process.skipped.length", "email", 3, 254);
            // The first progress item is skipped; the next two name sheet rows 3 and 5.
            Assert.Equal(new[] { Translation.get("form.transformation.skipped", 3, lSkipped), Translation.get("form.transformation.skipped", 5, lSkipped) }, lProgress.Result.Skip(1).Take(2));
            Assert.Equal(new[] { "Mail,Valid,Address@domain,Help", "john@example.com,yes,john@example.com,info", "a@,,,", "nobody,no,,info", new string('x', 255) + ",,," }, AddIn.sheet(lApplication));
            // The first result column is formatted as text ("@").
            Assert.Equal("@", lApplication.ActiveSheet.Range["B1"].NumberFormat);
            // Only the processed rows carry a link in the Help column; skipped row 3 has none.
            Assert.Equal(new[] { 1, 0, 1 }, new[] { "D2", "D3", "D4" }.Select(lCell => lApplication.ActiveSheet.Range[lCell].Hyperlinks.Count));
        }

        [Fact]
        public void columnNamesAndIndexesAreBijectiveBase26()
        {
            // Worked numbers: 27 = 1·26 + 1 gives "AA", 702 = 26·26 + 26 gives "ZZ", and 0 gives
            // an empty name.
            Assert.Equal(new[] { "", "A", "Z", "AA", "AB", "AZ", "BA", "ZZ", "AAA" }, new[] { 0, 1, 26, 27, 28, 52, 53, 702, 703 }.Select(Preparation.getColumnName));
            // Letters are read case-insensitively, so "ab" = 1·26 + 2 = 28.
            Assert.Equal(new[] { 1, 26, 27, 28, 702, 703 }, new[] { "A", "z", "AA", "ab", "ZZ", "AAA" }.Select(Preparation.getColumnIndex));
        }

        [Fact]
        public void refusedChunkShowsItsErrorAndStops()
        {
            var lApplication = AddIn.start("", "Name", "a", "b", "c");
            lApplication.Selection = lApplication.ActiveSheet.Range["A2:A4"];
            // An unknown fixed-input value makes the service refuse the request.
            ThisAddIn.ContextMenuBuilder.ContextMenuEntries["2"].fixed_input[0].value = "unknown";
            Task<string[]> lProgress = AddIn.onWindow<forms.Transformation, string[]>(lForm => AddIn.items(lForm));
            AddIn.button(lApplication, "Text/Upper case").Execute();

            string lError = Translation.get("class.api.service-unavailable");
            Assert.Equal(lError, lProgress.Result.Last());
            // The refused rows "a" and "b" carry the error in every result column, and "c" stays
            // empty because processing stops after the refusal.
            Assert.Equal(new[] { "Name,Upper case,Length", "a," + lError + "," + lError, "b," + lError + "," + lError, "c,," }, AddIn.sheet(lApplication));
        }

        [Fact]
        public void dedupStopsWhenCreateUploadOrStatusFail()
        {
            Preparation lPreparation = null;
            // Each call restarts the add-in on rows that hold a duplicate "a" and returns a Dedup
            // over an initialized Preparation for entry "7". When pWithMatrix is false, the fixed
            // input is cleared, and the first case shows create then fails.
            Func<bool, classes.Dedup> lDedup = pWithMatrix =>
            {
                AddIn.start("", "Name", "a", "b", "a");
                ContextMenuEntry lEntry = ThisAddIn.ContextMenuBuilder.ContextMenuEntries["7"];
                lEntry.input[0].labels.RemoveAt(1);
                if (!pWithMatrix) { lEntry.fixed_input.Clear(); }
                lPreparation = new Preparation(ref lEntry);
                Assert.True(lPreparation.initialize());
                return new classes.Dedup(ref lPreparation);
            };
            // Deleting the job on the service makes the job's later requests fail.
            Action lDeleteJob = () => new API(AddIn.Service.BaseUrl + "/dedup", "/delete", "POST").sendRequest();
            string lError = Translation.get("class.api.service-unavailable");

            classes.Dedup lJob = lDedup(false);
            Assert.Equal(lError, AddIn.message(() => Assert.False(lJob.create())));
            Assert.Equal(DedupJob.aborted, lJob.JobStatus);

            lJob = lDedup(true);
            Assert.True(lJob.create());
            lDeleteJob();
            lJob.uploadRecords();
            // A job deleted between create and upload aborts before any record is counted.
            Assert.Equal(new object[] { DedupJob.aborted, lError, 0 }, new object[] { lJob.JobStatus, lPreparation.ErrorMessage, lPreparation.NumberOfRecordsProcessed });

            lJob = lDedup(true);
            Assert.True(lJob.create());
            Task lDelete = Task.Run(() =>
            {
                while (lJob.JobStatus != DedupJob.start) { System.Threading.Thread.Sleep(50); }
                // This delay lets the upload go on after the status reaches start, so the deletion
                // lands mid-job.
                System.Threading.Thread.Sleep(1000);
                lDeleteJob();
            });
            lJob.uploadRecords();
            // The delete task is already done when uploadRecords returns, so the upload kept
            // running until its status check saw the deletion.
            Assert.True(lDelete.IsCompleted);
            // All 3 records were counted before the failure aborted the job.
            Assert.Equal(new object[] { DedupJob.aborted, lError, 3 }, new object[] { lJob.JobStatus, lPreparation.ErrorMessage, lPreparation.NumberOfRecordsProcessed });
        }

        [Fact]
        public void messageWithoutWindowReturnsThePresetOfItsType()
        {
            AddIn.start("");
            // With no window to answer, each kind returns its preset result: None for both open
            // calls, No for yesNo and Abort for okAbort.
            Assert.Equal(new[] { DialogResult.None, DialogResult.None, DialogResult.No, DialogResult.Abort },
                new[] { Message.open(true, "form.coupon", "x"), Message.open(false, "form.coupon", "x"), Message.yesNo("form.coupon", "x"), Message.okAbort("form.coupon", "x") });
        }
    }
}

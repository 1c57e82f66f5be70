// Stand-in for the add-in's remote web service: serves the menu and does the work of its entries
// (transformations, duplicate search, coupons and accounts) on 127.0.0.1, computed from what the
// add-in sends. It is no licence server: the licence and guid only tell callers apart, and billing
// answers unpaid (no credits but the coupons that a test registered through registerCoupon).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace veltaRia.stubs
{
    public partial class Service
    {
        private class DedupJobState
        {
            public Dictionary<string, Dictionary<string, string>> Records = new Dictionary<string, Dictionary<string, string>>();
            public Dictionary<string, Dictionary<string, string>> Result;
        }

        private class AccountState
        {
            public uint Executions;
            public List<Dictionary<string, object>> Tokens = new List<Dictionary<string, object>>();
        }

        private HttpListener gListener = new HttpListener();
        private JavaScriptSerializer gSerializer = new JavaScriptSerializer();
        private Dictionary<string, int> gCoupons = new Dictionary<string, int>();
        private HashSet<string> gRedeemedCoupons = new HashSet<string>();
        private Dictionary<string, AccountState> gAccounts = new Dictionary<string, AccountState>();
        private Dictionary<string, DedupJobState> gJobs = new Dictionary<string, DedupJobState>();
        public string BaseUrl { get; private set; }

        public Service(int pPort)
        {
            this.BaseUrl = "http://127.0.0.1:" + pPort;
            this.gListener.Prefixes.Add(this.BaseUrl + "/");
        }

        public static void Main(string[] pArguments)
        {
            Service lService = new Service(pArguments.Length > 0 ? int.Parse(pArguments[0]) : 8080);
            lService.start();
            Console.WriteLine("Service stand-in listening on " + lService.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }

        public void start()
        {
            this.gListener.Start();
            new Thread(() =>
            {
                while (this.gListener.IsListening)
                {
                    try
                    {
                        HttpListenerContext lContext = this.gListener.GetContext();
                        ThreadPool.QueueUserWorkItem(lState => this.answer(lContext));
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
        }

        public void stop()
        {
            this.gListener.Stop();
        }

        /* A coupon code that /token/connect accepts once; only a test's own call registers one */
        public void registerCoupon(string pCode, int pCredits)
        {
            lock (this) { this.gCoupons[pCode] = pCredits; }
        }

        private void answer(HttpListenerContext pContext)
        {
            int lStatus = 200;
            object lBody;
            string lPath = pContext.Request.Url.AbsolutePath.TrimEnd('/');
            NameValueCollection lForm = HttpUtility.ParseQueryString(new StreamReader(pContext.Request.InputStream).ReadToEnd());
            try
            {
                lock (this) { lBody = this.route(lPath, lForm, ref lStatus); }
            }
            catch (Exception e)
            {
                lStatus = 400;
                lBody = e.Message;
            }
            byte[] lBytes = Encoding.UTF8.GetBytes(lBody as string ?? this.gSerializer.Serialize(lBody));
            pContext.Response.StatusCode = lStatus;
            pContext.Response.ContentType = lBody is string ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
            pContext.Response.OutputStream.Write(lBytes, 0, lBytes.Length);
            pContext.Response.Close();
        }

        private object route(string pPath, NameValueCollection pForm, ref int pStatus)
        {
            string lCaller = pForm["license"] + "|" + pForm["guid"];
            if (!this.gAccounts.ContainsKey(lCaller)) { this.gAccounts[lCaller] = new AccountState(); }
            AccountState lAccount = this.gAccounts[lCaller];
            DedupJobState lJob;
            this.gJobs.TryGetValue(lCaller, out lJob);
            switch (pPath)
            {
                case "/ping": return "pong";
                case "/v2/excel/menu": return this.menu();
                case "/transform":
                    lAccount.Executions++;
                    return new Dictionary<string, object> { { "result", this.readRecords(pForm).ToDictionary(lPair => lPair.Key, lPair => transform(pForm["operation"], lPair.Value)) } };
                case "/dedup/create":
                    if (pForm["matrix"] == null) { break; }
                    this.gJobs[lCaller] = new DedupJobState();
                    return "created";
                case "/dedup/upload":
                    if (lJob == null || lJob.Result != null) { break; }
                    foreach (KeyValuePair<string, Dictionary<string, string>> lRecord in this.readRecords(pForm)) { lJob.Records[lRecord.Key] = lRecord.Value; }
                    return "uploaded";
                case "/dedup/start":
                    if (lJob == null || lJob.Records.Count == 0) { break; }
                    lAccount.Executions++;
                    lJob.Result = groupDuplicates(lJob.Records);
                    return "started";
                case "/dedup/status":
                    if (lJob == null || lJob.Result == null) { break; }
                    return new Dictionary<string, int> { { "finished", 1 }, { "success", 1 }, { "phase", 1 }, { "phases", 1 } };
                case "/dedup/result":
                    if (lJob == null || lJob.Result == null) { break; }
                    return new Dictionary<string, object> { { "result", lJob.Result } };
                case "/dedup/delete":
                    if (!this.gJobs.Remove(lCaller)) { break; }
                    return "deleted";
                case "/token/connect":
                    string lCode = pForm["token"] ?? "";
                    if (!this.gCoupons.ContainsKey(lCode)) { pStatus = 412; return "invalid coupon"; }
                    if (!this.gRedeemedCoupons.Add(lCode)) { pStatus = 409; return "coupon already connected"; }
                    lAccount.Tokens.Add(new Dictionary<string, object> { { "id", lAccount.Tokens.Count + 1 }, { "token", lCode }, { "serial_number", "" }, { "credits", this.gCoupons[lCode] }, { "connected_at", DateTime.Now.ToString("yyyy-MM-dd HH:mm") } });
                    return new Dictionary<string, object> { { "connected", 1 }, { "credits_earned", this.gCoupons[lCode] }, { "credits_total", lAccount.Tokens.Sum(lToken => (int)lToken["credits"]) }, { "credits_used", 0 } };
                case "/user":
                    return new Dictionary<string, object>
                    {
                        { "user", new Dictionary<string, object> { { "id", pForm["license"] }, { "email", "" }, { "executions", lAccount.Executions } } },
                        { "credits", new Dictionary<string, object> { { "total", lAccount.Tokens.Sum(lToken => (int)lToken["credits"]) }, { "used", 0 } } },
                        { "tokens", lAccount.Tokens },
                        { "orders", new object[0] }
                    };
                default:
                    pStatus = 404;
                    return "not found";
            }
            // a dedup call out of order
            pStatus = 409;
            return "no job in this state";
        }

        /* The posted records: {row: {parameter name: value}} */
        private Dictionary<string, Dictionary<string, string>> readRecords(NameValueCollection pForm)
        {
            Dictionary<string, Dictionary<string, string>> lRecords = this.gSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(pForm["records"] ?? "");
            if (lRecords == null || lRecords.Count == 0) { throw new ArgumentException("no records"); }
            return lRecords;
        }

        private static Dictionary<string, string> transform(string pOperation, Dictionary<string, string> pData)
        {
            string lText = pData.Values.FirstOrDefault() ?? "";
            switch (pOperation)
            {
                case "upper":
                    return new Dictionary<string, string> { { "upper", lText.ToUpperInvariant() }, { "length", lText.Length.ToString() } };
                case "email":
                    Match lMatch = Regex.Match(lText, @"^([^@\s]+)@([^@\s]+\.[a-z]{2,})$", RegexOptions.IgnoreCase);
                    return new Dictionary<string, string> { { "valid", lMatch.Success ? "1" : "0" }, { "user", lMatch.Groups[1].Value }, { "domain", lMatch.Groups[2].Value }, { "help", "info" } };
                default:
                    throw new ArgumentException("unknown operation");
            }
        }

        /* Records whose values are equal once case and spacing are ignored share a group */
        private static Dictionary<string, Dictionary<string, string>> groupDuplicates(Dictionary<string, Dictionary<string, string>> pRecords)
        {
            Func<Dictionary<string, string>, string> lKey = lData => Regex.Replace(string.Join(" ", lData.Values), @"\s+", "").ToLowerInvariant();
            List<string> lKeys = pRecords.Values.Select(lKey).Distinct().ToList();
            return pRecords.ToDictionary(lPair => lPair.Key, lPair => new Dictionary<string, string>
            {
                { "group", (lKeys.IndexOf(lKey(lPair.Value)) + 1).ToString() },
                { "duplicate", pRecords.Values.Count(lData => lKey(lData) == lKey(lPair.Value)) > 1 ? "1" : "0" }
            });
        }
    }
}

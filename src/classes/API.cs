/*
 * Wraps one HTTP call to the remote service. The constructor builds the URL and headers, and
 * sendRequest form-encodes the parameters, sends them and turns every outcome into an APIResponse
 * instead of throwing, including network and server errors. Every URL carries the current locale
 * and the assembly version in its query string. sendRequest also adds the stored license key and
 * machine id unless told not to. Each instance holds a single HttpWebRequest, so the callers
 * create a new API for every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Web;
using System.Reflection;

namespace veltaRia.classes
{
    public class API
    {
        private HttpWebRequest Request;

        public API(string pHost, string pRoute, string pMethod)
        {
            // Slashes are trimmed so that host and route join with exactly one. Host "h/" and
            // route "/v2/excel/menu" give "h/v2/excel/menu?language=…&version=…". An empty route
            // adds nothing before the query string.
            string lUrl = pHost.TrimEnd('/');
            if (pRoute.Length > 0) { lUrl += "/" + pRoute.Trim('/'); }
            lUrl += "?language=" + ThisAddIn.GlobalSettings.getLocale();
            lUrl += "&version=" + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Request = (HttpWebRequest)WebRequest.Create(lUrl);
            Request.AllowAutoRedirect = true;
            Request.Method = pMethod.ToUpper();
            Request.ContentType = "application/x-www-form-urlencoded";
            Request.UserAgent = "PELLATIX /data.mill for Excel " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Request.KeepAlive = false;
        }

        /// <summary>
        /// Runs when the object is finalized and aborts the request if it is still pending.
        /// </summary>
        ~API()
        {
            // Clean up
            Request.Abort();
        }

        /// <summary>
        /// Authentication is attached by default. The license and guid entries go into the caller's
        /// own dictionary, and Dictionary.Add throws if either key is already present. So one
        /// dictionary cannot serve two authenticated calls.
        /// </summary>
        public APIResponse sendRequest(Dictionary<string, string> pRequestParameter = null, bool pAttachAuthentication = true, int pRequestTimeout = 10000)
        {
            if (pRequestParameter == null) { pRequestParameter = new Dictionary<string, string>(); }
            if (pAttachAuthentication)
            {
                pRequestParameter.Add("license", ThisAddIn.GlobalSettings.get("LicenseKey"));
                pRequestParameter.Add("guid", ThisAddIn.GlobalSettings.get("MachineGuid"));
            }
            string lRequestData = "";
            // Builds key=value pairs joined by '&' with URL-encoded values. For example {a: "x y"}
            // gives "a=x+y" once the leading '&' is trimmed below.
            foreach (KeyValuePair<string, string> lEntry in pRequestParameter) { lRequestData += "&" + lEntry.Key + "=" + HttpUtility.UrlEncode(lEntry.Value); }
            byte[] lPostBytes = Encoding.ASCII.GetBytes(lRequestData.TrimStart('&'));
            Request.Timeout = pRequestTimeout; // Milliseconds
            Request.ContentLength = lPostBytes.Length;
            // The request stream is opened only when there is a body. A failure while writing it
            // is reported as NotFound, which APIResponse maps to its timeout message.
            if (lPostBytes.Length > 0)
            {
                try
                {
                    using (Stream lRequestStream = Request.GetRequestStream())
                    {
                        lRequestStream.Write(lPostBytes, 0, lPostBytes.Length);
                    }
                }
                catch (Exception)
                {
                    return new APIResponse(System.Net.HttpStatusCode.NotFound, "Requested Url not found.");
                }
            }
            try
            {
                // PERFORMING REQUEST
                using (HttpWebResponse lResponse = (HttpWebResponse)Request.GetResponse())
                using (StreamReader lReader = new StreamReader(lResponse.GetResponseStream()))
                {
                    return new APIResponse(lResponse.StatusCode, System.Net.WebUtility.HtmlDecode(lReader.ReadToEnd()));
                }
            }
            catch (WebException e)
            {
                // A missing response means the server never answered, as with a timeout or a
                // failed connection, so all of these are reported as RequestTimeout with the
                // exception text.
                if (e.Status == WebExceptionStatus.Timeout || e.Response == null)
                {
                    // TIMEOUT
                    return new APIResponse(HttpStatusCode.RequestTimeout, e.Message);
                }
                // Error statuses such as 401 or 402 raise WebException but still carry a response.
                // Its real status and body are returned, so APIResponse can pick the matching
                // message.
                using (HttpWebResponse lResponse = (HttpWebResponse)e.Response)
                using (StreamReader lReader = new StreamReader(lResponse.GetResponseStream()))
                {
                    return new APIResponse(lResponse.StatusCode, System.Net.WebUtility.HtmlDecode(lReader.ReadToEnd()));
                }
            }
            catch (Exception e)
            {
                // Any other failure, such as an unreadable response stream, becomes BadRequest
                // with the exception message embedded.
                return new APIResponse(System.Net.HttpStatusCode.BadRequest, "Error reading response from API (" + e.Message + ").");
            }
        }
    }
}

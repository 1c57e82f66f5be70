/*
 * Holds the status and body of one API call and derives a translated, user-facing error message
 * from the status code. OK gets an empty message, and any status not listed falls back to the
 * service-unavailable text.
 */
using System;
using System.Net;

namespace veltaRia.classes
{
    public class APIResponse
    {
        public HttpStatusCode status_code { get; set; }
        public String body { get; set; }
        public String error_message { get; set; }

        public APIResponse(HttpStatusCode pStatusCode, String pBody)
        {
            this.status_code = pStatusCode;
            this.body = pBody;
            switch (this.status_code)
            {
                case HttpStatusCode.OK:                 { this.error_message = ""; break; }
                case HttpStatusCode.Unauthorized:       { this.error_message = Translation.get("class.api.unautherized"); break; }
                case HttpStatusCode.NotFound:           { this.error_message = Translation.get("class.api.timeout"); break; }
                case HttpStatusCode.PaymentRequired:    { this.error_message = Translation.get("class.api.quota-exceeded"); break; }
                case HttpStatusCode.PreconditionFailed: { this.error_message = Translation.get("class.api.service-unavailable"); break; }
                case HttpStatusCode.RequestTimeout:     { this.error_message = Translation.get("class.api.timeout"); break; }
                default:                                { this.error_message = Translation.get("class.api.service-unavailable"); break; }
            }
            // Attach raw request message in debug version
            if (this.status_code != HttpStatusCode.OK && ThisAddIn.GlobalSettings.isDebugEnabled())
            {
                // With debugging enabled, every non-OK response appends the raw body after a
                // space. For example, a 401 shows the translated unauthorized text followed by the
                // server's reply.
                this.error_message += " " + this.body;
            }
        }
    }
}

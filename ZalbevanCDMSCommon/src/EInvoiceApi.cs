using System.Net;
using Newtonsoft.Json.Linq;

namespace Zalbevan.CDMS.Common
{
    /// <summary>The e-invoice (IRN) service: posts JSON to one of its URLs (Common.AuthURL, Common.GenerateIRNURL).</summary>
    public static class EInvoiceApi
    {
        /// <summary>
        /// Posts json to url. master (the dealer's e-invoice credentials; null for the
        /// authentication call) gives the headers: its Token, GSPCode, DealerUser, DealerPassword
        /// and DealerGSTIN. Returns the answer; on failure isError is true and errorMessage holds
        /// the service's error body (or the reason).
        /// </summary>
        public static string EInvoiceService(object master, string json, string url, ref bool isError, ref string errorMessage)
        {
            return RestUtility.PostJson("EInvoiceService", url, json, client =>
            {
                if (master != null)
                {
                    JObject m = JObject.FromObject(master);
                    Header(client, "AuthToken", m["Token"]);
                    Header(client, "gspcode", m["GSPCode"]);
                    Header(client, "user_name", m["DealerUser"]);
                    Header(client, "password", m["DealerPassword"]);
                    Header(client, "gstin", m["DealerGSTIN"]);
                }
            }, ref isError, ref errorMessage);
        }

        private static void Header(WebClient client, string name, JToken value)
        {
            string s = value == null || value.Type == JTokenType.Null ? null : value.ToString();
            if (!string.IsNullOrEmpty(s))
                client.Headers[name] = s;
        }
    }
}

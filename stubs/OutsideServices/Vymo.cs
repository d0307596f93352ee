// Stand-in for the Vymo lead-management service (Common.VymoApi): POST /vymo/token with client_id,
// client_secret and grant_type gives an access token; POST /vymo/lead with a lead (module, fields as
// code/value pairs) creates the lead and answers success, track_record_id and vymo_lead_id. The same
// phone at the same dealer is one lead: sending it again gives back its vymo_lead_id.
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace OutsideServices
{
    public class Vymo : IStandIn
    {
        static readonly ConcurrentDictionary<string, string> leads = new ConcurrentDictionary<string, string>();
        static int lastLead;

        public string Name { get { return "vymo"; } }

        public string Answer(string path, NameValueCollection query, string body)
        {
            var request = JObject.Parse(string.IsNullOrEmpty(body) ? "{}" : body);
            if (path.StartsWith("token", StringComparison.OrdinalIgnoreCase))
            {
                if (string.IsNullOrEmpty((string)request["client_id"]) || string.IsNullOrEmpty((string)request["client_secret"]))
                    throw new ArgumentException("invalid_client: client_id and client_secret are required");
                if ((string)request["grant_type"] != "client_credentials")
                    throw new ArgumentException("unsupported_grant_type");
                return new JObject
                {
                    ["access_token"] = Guid.NewGuid().ToString("N"),
                    ["token_type"] = "Bearer",
                    ["expires_in"] = 3600
                }.ToString();
            }
            if (path.StartsWith("lead", StringComparison.OrdinalIgnoreCase))
            {
                var fields = (request["fields"] as JArray ?? new JArray())
                    .ToDictionary(f => (string)f["code"] ?? "", f => (string)f["value"] ?? "");
                string Field(string code) { string v; return fields.TryGetValue(code, out v) ? v : ""; }
                if (Field("name") == "" || Field("phone") == "" || Field("dealer_code_api") == "")
                    throw new ArgumentException("name, phone and dealer_code_api are required");
                string key = Field("dealer_code_api") + "|" + Field("phone");
                string leadId = leads.GetOrAdd(key, _ => "VL" + Interlocked.Increment(ref lastLead).ToString("D6"));
                return new JObject
                {
                    ["success"] = "true",
                    ["track_record_id"] = Guid.NewGuid().ToString("N"),
                    ["vymo_lead_id"] = leadId
                }.ToString();
            }
            throw new ArgumentException("unknown call /vymo/" + path);
        }
    }
}

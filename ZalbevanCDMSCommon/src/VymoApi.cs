using System.Configuration;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Zalbevan.CDMS.Common
{
    /// <summary>The lead-management service (Vymo): its token and lead URLs come from appSettings VymoTokenURL and VymoLeadURL.</summary>
    public static class VymoApi
    {
        /// <summary>Asks for an access token with appSettings VymoClientId/VymoClientSecret; returns the service's JSON answer.</summary>
        public static string VymoApiGenerteToken(ref bool isError, ref string errorMessage)
        {
            string body = new JObject
            {
                ["client_id"] = ConfigurationManager.AppSettings["VymoClientId"] ?? string.Empty,
                ["client_secret"] = ConfigurationManager.AppSettings["VymoClientSecret"] ?? string.Empty,
                ["grant_type"] = "client_credentials"
            }.ToString();
            return Post(ConfigurationManager.AppSettings["VymoTokenURL"] ?? "http://127.0.0.1/vymo/token", null, body, ref isError, ref errorMessage);
        }

        /// <summary>Posts a lead (JSON) with the token of header (its Token and Client); returns the service's answer.</summary>
        public static string VymoApiGenerateLead(object header, string json, ref bool isError, ref string errorMessage)
        {
            return Post(ConfigurationManager.AppSettings["VymoLeadURL"] ?? "http://127.0.0.1/vymo/lead", header, json, ref isError, ref errorMessage);
        }

        private static string Post(string url, object header, string json, ref bool isError, ref string errorMessage)
        {
            return RestUtility.PostJson("Vymo", url, json, client =>
            {
                if (header != null)
                {
                    JObject h = JObject.FromObject(header);
                    string token = (string)h["Token"];
                    string clientName = (string)h["Client"];
                    if (!string.IsNullOrEmpty(token))
                        client.Headers[HttpRequestHeader.Authorization] = "Bearer " + token;
                    if (!string.IsNullOrEmpty(clientName))
                        client.Headers["client"] = clientName;
                }
            }, ref isError, ref errorMessage);
        }
    }
}

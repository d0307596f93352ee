// Stand-in for the DigiSense telematics service: hands out tokens at auth/login (for a user name and
// password) and auth/refreshtoken (for a token it issued), and answers the chassis-VIN mapping search
// at mapping/chasisvin/vin/<vin> for a bearer token it issued. It holds no telematics units, so a search
// finds no mapping.
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using Newtonsoft.Json.Linq;

namespace OutsideServices
{
    public class DigiSense : IStandIn
    {
        static readonly ConcurrentDictionary<string, DateTime> tokens = new ConcurrentDictionary<string, DateTime>();

        public string Name { get { return "digisense"; } }

        public string Answer(string path, NameValueCollection query, string body)
        {
            var request = string.IsNullOrEmpty(body) ? new JObject() : JObject.Parse(body);
            if (path == "auth/login")
            {
                if (string.IsNullOrEmpty((string)request["userName"]) || string.IsNullOrEmpty((string)request["password"]))
                    throw new ArgumentException("userName and password are required");
                return new JObject { ["Token"] = Issue() }.ToString();
            }
            if (path == "auth/refreshtoken")
            {
                string old = (string)request["token"];
                DateTime issued;
                if (old == null || !tokens.TryRemove(old, out issued))
                    throw new ArgumentException("unknown token");
                return new JObject { ["token"] = old, ["refreshToken"] = Issue() }.ToString();
            }
            if (path.StartsWith("mapping/chasisvin/vin/"))
            {
                if (!tokens.ContainsKey(Program.CurrentToken ?? ""))
                    throw new UnauthorizedAccessException("a valid bearer token is required");
                return new JObject { ["vin"] = path.Substring("mapping/chasisvin/vin/".Length), ["totalRecords"] = 0, ["data"] = new JArray() }.ToString();
            }
            throw new ArgumentException("unknown path " + path);
        }

        static string Issue()
        {
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = DateTime.UtcNow;
            return token;
        }
    }
}

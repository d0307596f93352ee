// Stand-in for the oil supplier's invoice web API (appSettings WebApiBaseUrl, CCLeads/SaveXmlOilData): GET
// ?id1=<from MM-dd-yyyy>&id2=<to MM-dd-yyyy>&Username=..&password=.. answers {"Table":[invoice lines]} with the
// lines of its book whose order_invoice_date (dd-MM-yyyy) falls in the range. The book is what was posted to
// /xmloildata/invoice (a JSON array of lines, as the supplier would issue them).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OutsideServices
{
    public class XmlOilData : IStandIn
    {
        static readonly List<JObject> book = new List<JObject>();

        public string Name { get { return "xmloildata"; } }

        public string Answer(string path, NameValueCollection query, string body)
        {
            if (path.Trim('/').Equals("invoice", StringComparison.OrdinalIgnoreCase))
            {
                var lines = JArray.Parse(body).OfType<JObject>().ToList();
                lock (book) book.AddRange(lines);
                return JsonConvert.SerializeObject(new { added = lines.Count });
            }
            if (string.IsNullOrEmpty(query["Username"]) || string.IsNullOrEmpty(query["password"]))
                throw new UnauthorizedAccessException("Username and password are required");
            DateTime from, to;
            if (!DateTime.TryParseExact(query["id1"], "MM-dd-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out from)
                || !DateTime.TryParseExact(query["id2"], "MM-dd-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out to))
                throw new ArgumentException("id1 and id2 must be dates MM-dd-yyyy");
            List<JObject> found;
            lock (book)
                found = book.Where(l =>
                {
                    DateTime d;
                    return DateTime.TryParseExact((string)l["order_invoice_date"], "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                        && d >= from && d <= to;
                }).ToList();
            return JsonConvert.SerializeObject(new { Table = found });
        }
    }
}

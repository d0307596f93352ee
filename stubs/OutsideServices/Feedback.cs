// Stand-in for the customer-feedback (customer profile) data service (appSettings CustomerFeedbackAPI,
// BigQueryData/CustomerProfileFeedbackbulkUpload): GET ?start_index=<s>&end_index=<e>&key=.. answers
// {"data":[rows s..e-1],"start_index":s,"end_index":e,"total_rows":n} from its book of customer-profile rows.
// The book is what was posted to /feedback/customers (a JSON array of rows as the service would hold them;
// a row for the same mst_customer_id and latest_buy_date replaces the earlier one).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OutsideServices
{
    public class Feedback : IStandIn
    {
        static readonly List<JObject> book = new List<JObject>();

        public string Name { get { return "feedback"; } }

        public string Answer(string path, NameValueCollection query, string body)
        {
            if (path.Trim('/').Equals("customers", StringComparison.OrdinalIgnoreCase))
            {
                var rows = JArray.Parse(body).OfType<JObject>().ToList();
                lock (book)
                    foreach (var row in rows)
                    {
                        book.RemoveAll(r => (string)r["mst_customer_id"] == (string)row["mst_customer_id"]
                                         && (string)r["latest_buy_date"] == (string)row["latest_buy_date"]);
                        book.Add(row);
                    }
                return JsonConvert.SerializeObject(new { added = rows.Count });
            }
            if (path.Trim('/') != "")
                throw new ArgumentException("unknown call /feedback/" + path);
            int start, end;
            if (!int.TryParse(query["start_index"], out start) || !int.TryParse(query["end_index"], out end) || start < 0 || end < start)
                throw new ArgumentException("start_index and end_index are required, 0 <= start_index <= end_index");
            List<JObject> page;
            int total;
            lock (book)
            {
                total = book.Count;
                page = book.Skip(start).Take(end - start).ToList();
            }
            return JsonConvert.SerializeObject(new { data = page, start_index = start, end_index = end, total_rows = total });
        }
    }
}

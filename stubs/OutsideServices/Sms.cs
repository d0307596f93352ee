// Stand-in for the SMS gateway (Common.SendSMS_DLT calls it with to, lang and text in the query).
using System;
using System.Collections.Specialized;

namespace OutsideServices
{
    public class Sms : IStandIn
    {
        public string Name { get { return "sms"; } }

        public string Answer(string path, NameValueCollection query, string body)
        {
            string to = query["to"];
            if (string.IsNullOrEmpty(to) || string.IsNullOrEmpty(query["text"]))
                return "ERROR: to and text are required";
            return "OK: " + to.Split(',').Length + " message(s) accepted, id " + Guid.NewGuid().ToString("N");
        }
    }
}

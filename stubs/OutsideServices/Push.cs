// Stand-in for the push-notification service (Common.SendNotification posts {to, data} as JSON).
using System.Collections.Specialized;
using Newtonsoft.Json.Linq;

namespace OutsideServices
{
    /// <summary>
    /// Only checks for a recipient; nothing is delivered.
    /// </summary>
    public class Push : IStandIn
    {
        public string Name { get { return "push"; } }

        public string Answer(string path, NameValueCollection query, string body)
        {
            var message = JObject.Parse(body);
            bool sent = !string.IsNullOrEmpty((string)message["to"]);
            return new JObject { ["success"] = sent ? 1 : 0, ["failure"] = sent ? 0 : 1 }.ToString();
        }
    }
}

/*
 * Nested DataModal is a plain property bag: an untyped Data object plus Response, Status and
 * Message.
 */
using System.Web;

namespace Zalbevan.CDMS.WebAPI.Models
{
    public class UserModal
    {
        public class DataModal
        {
            public object Data { get; set; }
            public string Response { get; set; }
            public bool Status { get; set; }
            public string Message { get; set; }
        }
    }
}

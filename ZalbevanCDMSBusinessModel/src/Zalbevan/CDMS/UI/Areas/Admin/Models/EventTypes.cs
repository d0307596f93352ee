/*
 * Pairs an event type's id with its name.
 */
using System.Web;

namespace Zalbevan.CDMS.UI.Areas.Admin.Models
{
    public class EventTypes
    {
        public int mst_event_id { get; set; }
        public string event_type { get; set; }
    }
}

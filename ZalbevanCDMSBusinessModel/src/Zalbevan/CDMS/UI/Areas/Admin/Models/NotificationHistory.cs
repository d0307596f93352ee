/*
 * Records one notification for a customer: who created it, its text and title, a device token, and
 * app and notification type codes held as ints.
 */
using System.Web;

namespace Zalbevan.CDMS.UI.Areas.Admin.Models
{
    public class NotificationHistory
    {
        public int CustomerId { get; set; }
        public int CreatedBy { get; set; }
        public int appType { get; set; }
        public string notificationText { get; set; }
        public int notificationType { get; set; }

        public string device_token { get; set; }
        public string title { get; set; }
    }
}

/*
 * One notification record, holding its creator, app and notification type, text, device token and
 * an order summary.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class SparesNotificationHistory
    {
        public int CreatedBy { get; set; }
        public int appType { get; set; }
        public string notificationText { get; set; }
        public int notificationType { get; set; }
        public string device_token { get; set; }
        public string OrderNo { get; set; }
        public string OrderDate { get; set; }
        /// <summary>
        /// OrderValue is a string, unlike ItemCount, so no numeric check applies to it.
        /// </summary>
        public string OrderValue { get; set; }
        public int ItemCount { get; set; }
    }
}

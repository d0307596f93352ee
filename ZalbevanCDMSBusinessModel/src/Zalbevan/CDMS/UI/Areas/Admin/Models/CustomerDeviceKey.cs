namespace Zalbevan.CDMS.UI.Areas.Admin.Models
{
    /// <summary>
    /// A customer's device key for push notifications, with the notification content to send.
    /// </summary>
    public class CustomerDeviceKey
    {
        public string device_key { get; set; }
        public int device_type { get; set; }
        public string contents { get; set; }
        public int contentsId { get; set; }
        public int contentsType { get; set; }
        public int customer_id { get; set; }
        public string CustomerMobile { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string EventType { get; set; }
        public string EventName { get; set; }
        public string Location { get; set; }
        public string EventContact { get; set; }
    }
}

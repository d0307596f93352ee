/*
 * AlertModelfil and AlertModel have the same eleven members. Each holds an alert's type id,
 * severity, name and description, the vehicle model and VIN, latitude and longitude, an integer
 * timeStamp, an address and an image path.
 */
namespace Zalbevan.CDMS.BusinessModel.Map
{
    public class AlertModelfil
    {
        public string address { get; set; }
        public string alertTypeId { get; set; }
        public string alertSeverity { get; set; }
        public string alertName { get; set; }
        public string alertDescription { get; set; }
        public string vehicleModel { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        /// <summary>
        /// An int tops out at 2,147,483,647, so any larger timestamp number does not fit.
        /// </summary>
        public int timeStamp { get; set; }
        public string vin { get; set; }
        public string imagePath { get; set; }
    }
    /// <summary>
    /// Shares every member with AlertModelfil but is a separate type, so moving a value between
    /// them means copying each property.
    /// </summary>
    public class AlertModel
    {
        public string address { get; set; }
        public string alertTypeId { get; set; }
        public string alertSeverity { get; set; }
        public string alertName { get; set; }
        public string alertDescription { get; set; }
        public string vehicleModel { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public int timeStamp { get; set; }
        public string vin { get; set; }
        public string imagePath { get; set; }
    }
}

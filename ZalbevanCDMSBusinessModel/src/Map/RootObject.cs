/*
 * Datum is one vehicle's current status. It holds model, VIN, last update as text and a nested
 * Location fix, plus speed, RPM, engine-on time, purchase date and nickname. It also holds status,
 * chassis number, colour, image URL, monthly alert count, fuel in two forms and address.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Map
{
    /// <summary>
    /// Its seventeen members match the first seventeen of TractorsGridDetails, but the types are
    /// unrelated.
    /// </summary>
    public class Datum
    {
        public string vehicleModel { get; set; }
        public string lastUpdated { get; set; }
        public string vin { get; set; }
        public Location location { get; set; }
        public double gpsBasedVehicleSpeed { get; set; }
        public double engineRPM { get; set; }
        public double engineONTime { get; set; }
        public DateTime purchaseDate { get; set; }
        public string nickname { get; set; }
        public string vehicleStatus { get; set; }
        public string chasis_no { get; set; }
        public string vehicle_color { get; set; }
        public string tractorImageURL { get; set; }
        public int currentMonthAlertCount { get; set; }
        public int fuellevelltr { get; set; }
        public int fuellevelpctg { get; set; }
        public string address { get; set; }
    }

    /// <summary>
    /// Same five members as GridLocation, yet a separate type, so one cannot be assigned to the
    /// other.
    /// </summary>
    public class Location
    {
        public bool gpsStatus { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public double gpsSpeed { get; set; }
        public double gpsHeading { get; set; }
    }
}

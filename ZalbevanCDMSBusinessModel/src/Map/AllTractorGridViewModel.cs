/*
 * AllTractorGridViewModel carries the lookup input: dealer, VIN, model and mobile number.
 * TractorsGridDetails is one grid row. It joins live readings (a nested GridLocation fix, speed,
 * RPM, engine-on time, fuel) with vehicle details, owner contact and text status columns.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Map
{
    public class AllTractorGridViewModel
    {
        /// <summary>
        /// dealerId is an int while the other filters are strings, so an unset dealer reads as 0,
        /// not null.
        /// </summary>
        public int dealerId { get; set; }
        public string vin { get; set; }
        public string ModelId { get; set; }
        public string MobileNo { get; set; }

    }

    public class TractorsGridDetails
    {
        public string vehicleModel { get; set; }
        public string lastUpdated { get; set; }
        public string vin { get; set; }
        /// <summary>
        /// A separate GridLocation object, null unless set.
        /// </summary>
        public GridLocation location { get; set; }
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
        /// <summary>
        /// Whole numbers for fuel; FuelLevel further down is a separate string.
        /// </summary>
        public int fuellevelltr { get; set; }
        public int fuellevelpctg { get; set; }
        public string address { get; set; }
        /// <summary>
        /// From here on the fields are strings, so status, temperature, pressure, battery and
        /// service-due values arrive as text rather than numbers.
        /// </summary>
        public string CustomerName { get; set; }
        public string MobNumber { get; set; }
        public string Tractorstatus { get; set; }
        public string Enginestatus { get; set; }
        public string Temperature { get; set; }
        public string Pressure { get; set; }
        public string Battery { get; set; }
        public string Servicedue { get; set; }
        public string FuelLevel { get; set; }
    }

    public class GridLocation
    {
        public bool gpsStatus { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public double gpsSpeed { get; set; }
        public double gpsHeading { get; set; }
    }
}

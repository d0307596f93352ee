/*
 * Holds one GPS fix: time, status flag, latitude, longitude, speed, heading and a text address.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Map
{
    public class LocationService
    {
        public DateTime dateTime { get; set; }
        public bool gpsStatus { get; set; }
        public double latitude { get; set; }
        public double gpsSpeed { get; set; }
        public double gpsHeading { get; set; }
        public double longitude { get; set; }
        public string Address { get; set; }
    }
}

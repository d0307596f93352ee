/*
 * ViolationsRequest carries dealer, VIN, model, mobile number and a date string. Violations
 * answers with a latitude and longitude and a list of ViolationListing rows. Each row gives a
 * geofence's id, name, status, violation count and date range, with customer, mobile, model and
 * chassis.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Map
{
    public class ViolationsRequest
    {
        public int dealerId { get; set; }
        public string vin { get; set; }
        public string ModelId { get; set; }
        public string MobileNo { get; set; }
        public string Date { get; set; }
    }
    public class Violations
    {
        public List<ViolationListing> violationListing { get; set; }
        /// <summary>
        /// Coordinates are strings here, while the other location types in this namespace hold
        /// doubles.
        /// </summary>
        public string latitude { get; set; }
        public string longitude { get; set; }
    }
    public class ViolationListing
    {
        public int geofenceViolationCount { get; set; }
        public DateTime geofenceStartDate { get; set; }
        public DateTime geofenceEndDate { get; set; }
        public bool isGeoFence { get; set; }
        public string geofenceID { get; set; }
        public bool geofenceStatus { get; set; }
        public string geofenceName { get; set; }
        public string CustomerName { get; set; }
        public string MobileNumber { get; set; }
        public string ModelName { get; set; }
        public string ChassisNo { get; set; }
    }
}

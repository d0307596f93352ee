/*
 * Shapes trip data. Data pairs a Summary of totals with lists of HaulageDatum and AcreageDatum
 * trips. Each trip carries its engine hours, trip time and start and end strings. It also has a
 * list of PacketDatum points with timestamp, latitude, longitude and engine-on time.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Map
{
    public class HaulageDatum
    {
        public string engHours { get; set; }
        public List<PacketDatum> packetData { get; set; }
        public double haulage { get; set; }
        public string tripTime { get; set; }
        public string tripStartDateTime { get; set; }
        public string tripEndDateTime { get; set; }
    }

    public class PacketDatum
    {
        /// <summary>
        /// A double, not a DateTime, so it stays a raw number until converted.
        /// </summary>
        public double PKTTimestamp { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public string engineONTime { get; set; }
    }


    /// <summary>
    /// Shares the name Data with the type in the EInvoice namespace, so code that imports both
    /// namespaces must qualify which one it means.
    /// </summary>
    public class Data
    {
        public Summary summary { get; set; }
        public List<HaulageDatum> haulageData { get; set; }
        public List<AcreageDatum> acreageData { get; set; }
    }

    public class Summary
    {
        /// <summary>
        /// totalEngHours is a string, while the acreage and haulage totals are doubles and the
        /// counts are ints.
        /// </summary>
        public string totalEngHours { get; set; }
        public double totalAcreage { get; set; }
        public int noOfHaulage { get; set; }
        public double totalHaulage { get; set; }
        public int noOfAcreage { get; set; }
    }

    public class AcreageDatum
    {
        public string engHours { get; set; }
        public double distCovered { get; set; }
        public double acreage { get; set; }
        public List<PacketDatum> packetData { get; set; }
        public double avgEngineRPM { get; set; }
        public string tripTime { get; set; }
        public string tripStartDateTime { get; set; }
        public string tripEndDateTime { get; set; }
    }


}

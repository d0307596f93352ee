/*
 * Shapes a trip report request and its reply. TractorTripRequestModel names a VIN and a date
 * string. DataDetails holds summaries plus Haulage and Acreage trip lists. TractorUsage gives one
 * trip as a row with start and end times.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Map
{
    public class TractorTripRequestModel
    {
        public string Vin { get; set; }
        public string Date { get; set; }
    }
    public class Haulage
    {
        public string engHours { get; set; }
        public List<Packet> packetData { get; set; }
        public double haulage { get; set; }
        public string tripTime { get; set; }
        public string tripStartDateTime { get; set; }
        public string tripEndDateTime { get; set; }
    }

    public class Packet
    {
        public double PKTTimestamp { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public string engineONTime { get; set; }
    }

    public class DataDetails
    {
        /// <summary>
        /// A list of Summary, whereas Data holds a single Summary, so one payload shape cannot fill
        /// both.
        /// </summary>
        public List<Summary> summary { get; set; }
        public List<Haulage> haulageData { get; set; }
        public List<Acreage> acreageData { get; set; }
    }

    public class Acreage
    {
        public string engHours { get; set; }
        public double distCovered { get; set; }
        public double acreage { get; set; }
        /// <summary>
        /// Uses PacketDatum, while Haulage uses Packet; the two point types have the same four
        /// members.
        /// </summary>
        public List<PacketDatum> packetData { get; set; }
        public double avgEngineRPM { get; set; }
        public string tripTime { get; set; }
        public string tripStartDateTime { get; set; }
        public string tripEndDateTime { get; set; }
    }

    public class TractorUsage
    {
        public string tripName { get; set; }
        public DateTime startDateTime { get; set; }
        public DateTime endDateTime { get; set; }
        /// <summary>
        /// usage, distanceCovered and acreage are strings, held as text rather than numbers.
        /// </summary>
        public string usage { get; set; }
        public string distanceCovered { get; set; }
        public string acreage { get; set; }
        public string vin { get; set; }
        public string Chassis_no { get; set; }
    }
}

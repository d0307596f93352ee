/*
 * RTO office record with codes, location, contact, service and fee details, an optional parent
 * office, zone, tehsil and village links, and a nested list with a record count.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Rto : BaseData
    {
        /// <summary>
        /// RtoId, RtoCode and RtoName sit beside the inherited Id, Code and Name, and nothing here
        /// keeps the pairs equal.
        /// </summary>
        public int RtoId { get; set; }
        public string RtoCode { get; set; }
        public string RtoName { get; set; }
        public string RtoShortName { get; set; }
        public string StateCode { get; set; }
        public string StateName { get; set; }
        public string DistrictName { get; set; }
        public string CityName { get; set; }
        public string Address { get; set; }
        public string Pincode { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public string Website { get; set; }
        public string OnlineServicesUrl { get; set; }
        public string Zone { get; set; }
        /// <summary>
        /// Latitude and Longitude are nullable decimals, so an office without coordinates reads as
        /// null rather than as zero.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public string OfficeHours { get; set; }
        public string ServicesOffered { get; set; }
        public string PaymentMethodsAccepted { get; set; }
        public bool AppointmentRequired { get; set; }
        public string RtoType { get; set; }
        public decimal? Vehicle_Registration_Price { get; set; }
        /// <summary>
        /// ParentRtoId links to another office by id and stays null when there is none.
        /// </summary>
        public int? ParentRtoId { get; set; }
        /// <summary>
        /// TotalRecords and RtoList let one instance carry a list of Rto rows and a count alongside
        /// its own fields; RtoList is null until assigned.
        /// </summary>
        public int TotalRecords { get; set; }
        public IList<Rto> RtoList { get; set; }
        public int ZoneId { get; set; }
        public string ZoneName { get; set; }
        public int IsSelected { get; set; }
       
        public int TehsilId { get; set; }
        /// <summary>
        /// VillageId is nullable while TehsilId is not, so an office can have no village but its
        /// tehsil reads as zero when unset.
        /// </summary>
        public int? VillageId { get; set; }
        public string TehsilName { get; set; }
        public string VillageName { get; set; }
        public int StateId { get; set; }
    }
}

/*
 * Request and row shapes for listing follow-ups. The request filters by from and to date, search
 * text and follow-up type, all held as strings. Each response row describes a tractor's customer,
 * location, service due and last jobcard data, with a follow-up count and its service history.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_GetFollowupsDetails : M_BaseData
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string SearchString { get; set; }
        public string FollowupType { get; set; }
    }

    public class M_GetFollowupsDetailsResponse
    {
        public int TractorId { get; set; }
        public string CustomerName { get; set; }
        public string VillageName { get; set; }
        public string DistrictName { get; set; }
        public string ServiceDueDate { get; set; }
        public string MobileNo { get; set; }
        public string ModelName { get; set; }
        public string Img { get; set; }
        public string PurchaseDate { get; set; }
        public string LastJobCardDate { get; set; }
        public string LastJobCardHours { get; set; }
        public string ServiceDueHours { get; set; }
        public string PrevoiusJobHours { get; set; }
        public string LastServiceDate { get; set; }
        public string ServiceDueType { get; set; }
        public string LastFollowupDate { get; set; }
        public string Comments { get; set; }
        public string ChasisNo { get; set; }
        /// <summary>
        /// ServiceDueTypeId is a string here, unlike the integer ServiceType on the follow-up add
        /// requests.
        /// </summary>
        public string ServiceDueTypeId { get; set; }
        public int FollowUpCounts { get; set; }
        /// <summary>
        /// History starts as an empty list, so a row with no past services iterates cleanly instead
        /// of throwing on null.
        /// </summary>
        public List<M_ServiceHistory> History { get; set; } = new List<M_ServiceHistory>();
    }
}

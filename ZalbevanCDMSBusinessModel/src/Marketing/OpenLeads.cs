/*
 * Shapes for listing open sales leads and saving changes to them. Two row types extend BaseData
 * and share the enquiry, customer, model and follow-up fields. The consent variant swaps location
 * parts for a single Address and adds two consent-related string flags. U_OpenLeads carries back a
 * numeric status and a message after an update.
 */
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Marketing
{
    public class M_OpenLeads : BaseData
    {
        public int EnquiryId { get; set; }
        public string EnquiryNo { get; set; }
        /// <summary>
        /// Dates are carried as strings, so any parsing and formatting belongs to whoever fills or
        /// reads them.
        /// </summary>
        public string EnquiryDate { get; set; }
        public string DeliveryDate { get; set; }
        public string Salesman { get; set; }
        public string InitialStatus { get; set; }
        public string CustomerName { get; set; }
        public string MobileNumber { get; set; }
        public string District { get; set; }
        public string Tehsil { get; set; }
        public string Village { get; set; }
        public string PreferredModel { get; set; }
        /// <summary>
        /// ModelId is the numeric key alongside the display text in PreferredModel. The two are set
        /// separately.
        /// </summary>
        public int ModelId { get; set; }
        public string FollowUpdate { get; set; }
        public string NextFollowUpDate { get; set; }
    }

    public class M_OpenLeadsConsent : BaseData
    {
        public int EnquiryId { get; set; }
        public string EnquiryNo { get; set; }
        public string EnquiryDate { get; set; }
        public string DeliveryDate { get; set; }
        public string InitialStatus { get; set; }
        public string CustomerName { get; set; }
        public string MobileNumber { get; set; }
        public string Address { get; set; }
        public string PreferredModel { get; set; }
        public int ModelId { get; set; }
        public string FollowUpdate { get; set; }
        public string NextFollowUpDate { get; set; }

        /// <summary>
        /// Both flags are strings, not booleans, so their accepted values are whatever the producer
        /// writes.
        /// </summary>
        public string IsConsent { get; set; }
        public string IsMFSL {get;set;}
}

    /// <summary>
    /// ResultStatus is a plain int, so a result with no status set reads as 0.
    /// </summary>
    public class U_OpenLeads
    {
        public int ResultStatus { get; set; }
        public string ResultMessage { get; set; }
    }
}

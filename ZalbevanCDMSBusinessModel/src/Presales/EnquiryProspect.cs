/*
 * Carries one enquiry's prospect details as settable properties over BaseData, with no validation,
 * so any value, including null strings, is stored as given.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using System;

namespace Zalbevan.CDMS.BusinessModel.Presales
{
    public class EnquiryProspect : BaseData
    {
        public int EnquiryId { get; set; }
        public string EnquiryNo { get; set; }
        public DateTime EnquiryDate { get; set; }
        public int CustomerId { get; set; }
        public int EmployeeId { get; set; }
        /// <summary>
        /// Plain int, so an unset agent id reads as 0, not null.
        /// </summary>
        public int CommissionAgentId { get; set; }
        public string RefName { get; set; }
        public string RefFatherName { get; set; }
        public string InfluencerName { get; set; }
        public int EnquirySourceId { get; set; }
        public int FinanceInstitutionId { get; set; }
        public int BuyerTypeId { get; set; }
        public string Place { get; set; }
        public string RefMobile { get; set; }

        public int BranchId { get; set; }
    }
}

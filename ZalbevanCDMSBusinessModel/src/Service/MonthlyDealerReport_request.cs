/*
 * Dealer report request plus two helper shapes: a dealer's contact details and an email subject
 * and body pair. The request's dates are nullable, so a missing start or end date is
 * distinguishable from a set one, and Duration is a separate string alongside them.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System;
using System.Security.Policy;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_MonthlyDealerReport_request : M_BaseData
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Duration { get; set; }
        public bool IsExportExcel { get; set; }
        public bool IsEmailSend { get; set; }
        public string Role { get; set; }
    }
    public class M_DealerInfo
    {
        public string Email { get; set; }

        public string DealerCode { get; set; }

        public string Name { get; set; }

        public string Location { get; set; }
        public string Phone { get; set; }
    }
    public class M_EmailContent
    {
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}

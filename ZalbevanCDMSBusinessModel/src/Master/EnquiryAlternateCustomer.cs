/*
 * Alternate customer name attached to an enquiry by id, number and date; its string is_Active sits
 * alongside the inherited char IsActive, and each is set on its own.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class EnquiryAlternateCustomer:BaseData
    { 
        public int EnquiryId { get; set; }
        public string EnquiryNo { get; set; }
        public DateTime EnquiryDate { get; set; }
        public string AlternateCustomerName { get; set; } 
        public string is_Active { get; set; }
    }
}

/*
 * Wraps enquiry rows with a Message and TotalRecords. The list starts empty, and TotalRecords is
 * set separately from its count.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class EnquirySearchResultForInvoice
    {
        public List<EnquirySearchItemForInvoice> EnquiryList { get; set; } = new List<EnquirySearchItemForInvoice>();
        public string Message { get; set; }
        public int TotalRecords { get; set; }
    }
}

/*
 * Wraps invoice rows with a Message and TotalRecords; InvoiceList starts as an empty list.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class InvoiceSearchResult
    {
        public List<InvoiceSearchItem> InvoiceList { get; set; } = new List<InvoiceSearchItem>();
        public string Message { get; set; }
        public int TotalRecords { get; set; }
    }
}

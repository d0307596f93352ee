/*
 * Invoice search filter on M_BaseData: a numeric invoice type, the field to search by and its
 * text.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Search_Spare_Invoice_Request : M_BaseData
    {
        public int InvoiceType { get; set; }
        public string SearchBy { get; set; }
        public string SearchStr { get; set; }
    }
}

/*
 * Adds one InvoiceId to the members inherited from M_BaseData.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_InvoicePDF_Request : M_BaseData
    {
        public int InvoiceId { get; set; }
    }
}

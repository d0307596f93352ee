/*
 * Request model pairing a jobcard id with an invoice id, extending M_BaseData.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_JobcardInvoicePDF_Request : M_BaseData
    {
        public int JobcardId { get; set; }
        public int InvoiceId { get; set; }
    }
}

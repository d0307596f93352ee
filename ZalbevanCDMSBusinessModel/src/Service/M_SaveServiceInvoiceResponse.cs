/*
 * Result of saving a service invoice: the job card and invoice ids, an integer status, and a
 * message.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_SaveServiceInvoiceResponse
    {
        public  int JobCardId { get; set; }
        public  int InvoiceId { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }

    }
}

/*
 * One return invoice row with its id, number and date, plus an InvoiceNo field.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class SpareReturns
    {
        public int ReturnInvoiceId { get; set; }
        public string ReturnInvoiceNo { get; set; }
        public string ReturnInvoiceDate { get; set; }
        public string InvoiceNo { get; set; }
    }
}

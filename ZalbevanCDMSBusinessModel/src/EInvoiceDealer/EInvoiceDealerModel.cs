/*
 * Slim dealer record with identity, location, credentials, PAN and GST numbers, an eligibility
 * flag and a state; it holds no manager or contact fields.
 */
namespace Zalbevan.CDMS.BusinessModel.EInvoiceDealer
{
    public class EInvoiceDealerModel
    {
        public int DealerId { get; set; }
        public string DealerName { get; set; }
         public string DealerCode { get; set; }
        public string DealerLocation { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string PanNumber { get; set; }
        public string GSTNumber { get; set; }
        public bool IsEligible { get; set; }
        public string State { get; set; }
    }
}

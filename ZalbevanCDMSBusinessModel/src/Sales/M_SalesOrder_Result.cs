/*
 * Reply for a saved sales order, returning its id, number, enquiry, result and status codes, a
 * message and the sync id.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
   public class M_SalesOrder_Result
    {
        public int Result { get; set; }       
        public int SaleOrderId { get; set; }
        public string SaleOrderNo { get; set; }
        public int EnquiryId { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }
        public long SyncId { get; set; }
    }
}

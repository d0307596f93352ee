/*
 * Holds one in-transit order row of a report as plain properties, with RowNum and TotalRecords
 * carried on each row.
 */
namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class VehicleInTransitReport
    {
        public int PurchaseOrderTractorId { get; set; }
        /// <summary>
        /// Amount is text, so totals need a parse first.
        /// </summary>
        public string Amount { get; set; }
        /// <summary>
        /// OrderDate and DispatchDate are strings, so their format is set by whoever fills the row.
        /// </summary>
        public string OrderDate { get; set; }
        public string ModelCode { get; set; }
        public string VariantName { get; set; }
        public string VariantDescription { get; set; }
        public string ModelName { get; set; }
        public string ModelShortName { get; set; }
        /// <summary>
        /// Quantity is an int while Amount is text, so a unit value needs Amount parsed before
        /// dividing.
        /// </summary>
        public int Quantity { get; set; }
        public string Color { get; set; }
        public string PartyName { get; set; }
        public string BankName { get; set; }
        public string PaymentMode { get; set; }
        public string BillTo { get; set; }
        public string ShipTo { get; set; }
        public string DispatchDate { get; set; }
        public string StatusName { get; set; }
        public string DealerName { get; set; }
        public string BranchName { get; set; }
        public string DocNo { get; set; }
        public string Remark { get; set; }
        public long RowNum { get; set; }
        public int TotalRecords { get; set; }
    }
}

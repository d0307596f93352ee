/*
 * Receipt row mixing text and numbers: GRN, supplier and transport details as strings, plus
 * purchase and tax amounts as decimals; the dates stay strings and are not parsed here.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// One tractor or machine received against a GRN.
    /// </summary>
    public class M_Tractor_Received
    {
        public int GRNId { get; set; }
        public string GRNNo { get; set; }
        public string GRNDate { get; set; }
        public string GRNType { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string SupplierName { get; set; }
        public string SupplierCity { get; set; }
        public int TransportId { get; set; }
        public string TransportName { get; set; }
        public string TransportGRNNo { get; set; }
        public string VehicleRegNo { get; set; }
        public string Model { get; set; }
        public string Material { get; set; }
        public string ModelImage { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string Color { get; set; }
        /// <summary>
        /// PurchaseAmount, TaxAmount and TotalAmount are stored separately; nothing here checks
        /// that the total equals purchase plus tax.
        /// </summary>
        public decimal PurchaseAmount { get; set; }
        public int TaxId { get; set; }
        /// <summary>
        /// TaxPercent is a plain decimal, so both 18 and 0.18 are accepted; the class fixes no
        /// scale.
        /// </summary>
        public decimal TaxPercent { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public string DealerCode { get; set; }
    }
}

/*
 * Spare part line on a job card invoice: part number, HSN code, description, whole-unit quantity,
 * price, discount, taxable value, the three GST pairs and a total.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// One line of a service document, as read from the database.
    /// </summary>
    public class M_Jobcard_Invoice_Part
    {
        public int SrNo { get; set; }
        public string PartNo { get; set; }
        public string HSNCode { get; set; }
        public string PartDesc { get; set; }
        public int Qty { get; set; }
        public decimal SellPrice { get; set; }
        public decimal Discount { get; set; }
        public decimal Taxable { get; set; }
        public decimal CGSTRate { get; set; }
        public decimal SGSTRate { get; set; }
        public decimal IGSTRate { get; set; }
        public decimal CGSTAmount { get; set; }
        public decimal SGSTAmount { get; set; }
        public decimal IGSTAmount { get; set; }
        /// <summary>
        /// Stored as read; nothing here multiplies Qty by SellPrice or adds tax.
        /// </summary>
        public decimal Total { get; set; }
    }
}

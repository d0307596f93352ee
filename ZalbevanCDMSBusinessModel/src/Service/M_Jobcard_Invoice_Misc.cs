/*
 * Miscellaneous charge line on a job card invoice, with a rate, discount, taxable value, the three
 * GST pairs and a total.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// One line of a service document, as read from the database.
    /// </summary>
    public class M_Jobcard_Invoice_Misc
    {
        public int SrNo { get; set; }
        public string MiscDesc { get; set; }
        /// <summary>
        /// IsDiscount is a string, so this class does not fix its accepted values; Discount below
        /// holds the amount.
        /// </summary>
        public string IsDiscount { get; set; }
        public decimal Discount { get; set; }
        public decimal Rate { get; set; }
        public decimal Taxable { get; set; }
        public decimal CGSTRate { get; set; }
        public decimal SGSTRate { get; set; }
        public decimal IGSTRate { get; set; }
        public decimal CGSTAmount { get; set; }
        public decimal SGSTAmount { get; set; }
        public decimal IGSTAmount { get; set; }
        public decimal Total { get; set; }
    }
}

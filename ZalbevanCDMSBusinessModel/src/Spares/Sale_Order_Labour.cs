/*
 * One labour line of a sale order, with price, tax and discount values.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class Sale_Order_Labour
    {
        public int LabourId { get; set; }
        public string LabourCode { get; set; }
        public string LabourDesc { get; set; }
        public decimal HourPrice { get; set; }
        public decimal Price { get; set; }
        public int TaxId { get; set; }
        public decimal TaxValue { get; set; }
        public string DiscType { get; set; }
        public decimal DiscVal { get; set; }
        /// <summary>
        /// DiscAmount and NetAmount are stored as given; nothing here applies DiscType, DiscVal or
        /// TaxValue to Price.
        /// </summary>
        public decimal DiscAmount { get; set; }
        public decimal NetAmount { get; set; }
    }
}

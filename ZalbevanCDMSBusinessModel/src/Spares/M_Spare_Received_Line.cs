/*
 * Holds one received spare line as plain get/set properties with no logic, so stock, quantities
 * and NDP keep exactly the values assigned.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Spare_Received_Line
    {
        public int GRNItemId { get; set; }
        public int MaterialId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int Stock { get; set; }
        public int InvoiceQty { get; set; }
        public int PreviousReturnQty { get; set; }
        /// <summary>
        /// BalanceQty is stored, not worked out from InvoiceQty and PreviousReturnQty, so whoever
        /// fills the object must keep them consistent.
        /// </summary>
        public int BalanceQty { get; set; }
        public decimal NDP { get; set; }
    }
}

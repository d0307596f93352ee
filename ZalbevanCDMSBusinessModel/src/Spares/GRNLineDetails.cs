/*
 * One line under a GRN: part identity, invoice and balance quantities, price, net amount and
 * return figures, held as plain properties with no checks between them.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class GRNLineDetails
    {
        public int InwardLineId { get; set; }
        public int MaterialTypeId { get; set; }
        public int MaterialId { get; set; }
        public string PartCode { get; set; }
        public string PartDescription { get; set; }
        public decimal InvoiceQty { get; set; }
        public decimal PurchasePrice { get; set; }
        public int BalQty { get; set; }
        public decimal LineNetAmt { get; set; }
        public decimal PreRetQty { get; set; }
        public int ReturnQty { get; set; }
        /// <summary>
        /// Held as a string, so any arithmetic on it needs a parse first.
        /// </summary>
        public string NDP { get; set; }
        public int Id { get; set; }
        public int SupplyLineId { get; set; }
        public int PurchaseReturnId { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}

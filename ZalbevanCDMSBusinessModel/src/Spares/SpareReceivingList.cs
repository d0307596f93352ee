/*
 * One row of a receiving list, with its document number, type and date plus its invoice number,
 * date and amount.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class SpareReceivingList
    {
        public int InwardId { get; set; }
        public string GRNType { get; set; }
        public string GRNNo { get; set; }
        /// <summary>
        /// Both dates are strings, so no format is checked.
        /// </summary>
        public string GRNDate { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public decimal InvoiceAmt { get; set; }
        public int InvoiceMstId { get; set; }
    }
}

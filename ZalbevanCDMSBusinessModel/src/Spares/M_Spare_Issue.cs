/*
 * One issue entry in a part's stock view: invoice number, date, type and whole quantity.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Spare_Issue
    {
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string InvoiceType { get; set; }
        public int InvoiceQty { get; set; }
    }
}

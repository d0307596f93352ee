/*
 * Holds one tyre row of an invoice: RowNum, make, number and specification text.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_InvoiceTyreDetail
    {
        public int RowNum { get; set; }
        public string TyreMake { get; set; }
        public string TyreNumber { get; set; }
        public string Specification { get; set; }
    }
}

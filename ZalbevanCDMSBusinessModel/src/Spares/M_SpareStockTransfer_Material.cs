/*
 * One material line of a stock transfer, with serial number, code, name, HSN, whole quantity, sell
 * price and stored net amount.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_SpareStockTransfer_Material
    {
        public int SrlNo { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string HSN { get; set; }
        public int Qty { get; set; }
        public decimal SellPrice { get; set; }
        public decimal NetAmount { get; set; }
    }
}

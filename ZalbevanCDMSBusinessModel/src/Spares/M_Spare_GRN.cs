/*
 * One GRN entry in a part's stock view: type, number, date, GRN and balance quantities, and sell
 * price.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Spare_GRN
    {
        public string GRNType { get; set; }
        public string GRNNo { get; set; }
        public string GRNDate { get; set; }
        public int GRNQty { get; set; }
        public int BalQty { get; set; }
        public decimal SellPrice { get; set; }
    }
}

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    /// <summary>
    /// One line of a spare order sent from the app.
    /// </summary>
    public class M_PurchaseOrderLine
    {
        public int LapseId { get; set; }
        public int MaterialId { get; set; }
        public int Qty { get; set; }
        public decimal NDP { get; set; }
        public string SellPrice { get; set; }
        public decimal MRP { get; set; }
        public decimal LineNetAmount { get; set; }
    }
}

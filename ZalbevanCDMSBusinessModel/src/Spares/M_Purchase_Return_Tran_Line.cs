/*
 * One returned line: material code and name, NDP, GRNQty beside the returned Qty as separate
 * stored numbers, and net amount.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Purchase_Return_Tran_Line
    {
        public int ReturnItemId { get; set; }
        public int MaterialId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public decimal NDP { get; set; }
        public int GRNQty { get; set; }
        public int Qty { get; set; }
        public decimal NetAmount { get; set; }
    }
}

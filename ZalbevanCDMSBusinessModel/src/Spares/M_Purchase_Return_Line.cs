/*
 * One line to return against a GRN item: material, whole-number quantity, NDP and net amount.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Purchase_Return_Line
    {
        public int GRNItemId { get; set; }
        public int MaterialId { get; set; }
        public int Qty { get; set; }
        public decimal NDP { get; set; }
        public decimal NetAmount { get; set; }
    }
}

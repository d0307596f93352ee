/*
 * Pairs a part code with its on-hand and surplus quantities as whole numbers.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_PartNumber
    {
        public string Code { get; set; }
        public int QtyOnHand { get; set; }
        public int SurplusQty { get; set; }
    }
}

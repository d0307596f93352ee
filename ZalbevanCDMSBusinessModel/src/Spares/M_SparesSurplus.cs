/*
 * One part row with on-hand and surplus quantities; SurplusQty is stored as given, not derived
 * from QtyOnHand.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_SparesSurplus
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public int QtyOnHand { get; set; }
        public int SurplusQty { get; set; }
    }
}

/*
 * Pairs a delivery challan checklist row id with a CheckListId.
 */
namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_DeliveryChallan_CheckList
    {
        public int DCCheckListId { get; set; }
        public int CheckListId { get; set; }
    }
}

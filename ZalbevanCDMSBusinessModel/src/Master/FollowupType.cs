/*
 * Followup type with an integer PurchaseFromDay to PurchaseToDay range and integer FollowupFirst
 * and FollowupNext values.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class FollowupType : BaseData
    {
        public int PurchaseFromDay { get; set; }
        public int PurchaseToDay { get; set; }
        public int FollowupFirst { get; set; }
        public int FollowupNext { get; set; }
    }
}

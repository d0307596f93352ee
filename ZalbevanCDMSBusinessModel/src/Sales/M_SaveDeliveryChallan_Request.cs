/*
 * Payload for saving delivery challans: a list of M_SaveDeliveryChallan entries plus an is_web
 * string. Each entry ties an allotment and sales order to a delivery type, reason ids, tractor and
 * machinery installation details, checklist ids, a customer address, a trade plate flag, a sync id
 * and an image string.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_SaveDeliveryChallan_Request : M_BaseData
    {
        /// <summary>
        /// No initializer, so this list is null until the sender sets it.
        /// </summary>
        public List<M_SaveDeliveryChallan> DeliveryChallans { get; set; }
        public string is_web { get; set; }
    }

    public class M_SaveDeliveryChallan
    {
        public int DeliveryChallanId { get; set; }
        public int AllotmentId { get; set; }
        public int DeliveryTypeId { get; set; }
        public int SalesOrderId { get; set; }
        public int CommReasonId { get; set; }
        public int NonCommReasonId1 { get; set; }
        public int NonCommReasonId2 { get; set; }
        public string ChasisNo { get; set; }
        public int InstallerId { get; set; }
        public string InstallDate { get; set; }
        public string DeliveryDate { get; set; }
        /// <summary>
        /// Null until set, so a reader must handle both null and an empty list.
        /// </summary>
        public List<int> CheckListIds { get; set; }
        public M_CustomerAddress CustomerAddress { get; set; }
        public string IsTradePlate { get; set; }
        public long SyncId { get; set; }
        /// <summary>
        /// The machinery chassis, installer and install date repeat the tractor fields above for a
        /// second machine.
        /// </summary>
        public string MachineryChasisNo { get; set; }
        public int MachineryInstallerId { get; set; }
        public string MachineryInstallDate { get; set; }
        public string Image { get; set; }
    }
}

/*
 * Request to save a vehicle stock transfer to another dealer and branch, identifying the vehicle
 * by chassis, engine, colour and material, with any OE items attached.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_SaveStockTransfer : M_BaseData
    {
        public int ToDealerId { get; set; }
        public int FromBranchId { get; set; }
        public int ToBranchId { get; set; }
        public string DeliveryDate { get; set; }
        public string ChasisNo { get; set; }
        public string Colour { get; set; }
        public string EngineNo { get; set; }
        public string Material { get; set; }
        public List<M_OE_Item> OEItems { get; set; } = new List<M_OE_Item>();
    }
}

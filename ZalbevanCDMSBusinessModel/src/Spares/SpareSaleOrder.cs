/*
 * A spare sale order holding part, misc-charge, labour and part-charge lists, together with
 * customer, address, document and total fields.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class SpareSaleOrder
    {
        /// <summary>
        /// All four lists start empty, so a new order can be filled without null checks; three are
        /// typed as IList and MiscChargeList as List.
        /// </summary>
        public IList<PartList> PartsList { get; set; } = new List<PartList>();
        public List<MiscCharge> MiscChargeList { get; set; } = new List<MiscCharge>();
        public IList<Sale_Order_Labour> SpareSaleLabourList { get; set; } = new List<Sale_Order_Labour>();
        public string Type { get; set; }
        public string ChasisNo { get; set; }
        public string RegNo { get; set; }
        public string SaleOrderCode { get; set; }
        public string CustomerName { get; set; }
        public string Address { get; set; }
        public string Pincode { get; set; }
        /// <summary>
        /// VillageId and AddressId sit alongside the state, district, tehsil and village name
        /// fields; nothing here keeps the names in step with the ids.
        /// </summary>
        public int VillageId { get; set; }
        public int CustomerId { get; set; }
        public string DocDate { get; set; }
        /// <summary>
        /// GrandTotal, TotalQuantity and TotalItems are stored, not summed from the lists, so they
        /// must be set to match them.
        /// </summary>
        public decimal GrandTotal { get; set; }
        public int TotalQuantity { get; set; }
        public int TotalItems { get; set; }
        public int AddressId { get; set; }
        public string StateName { get; set; }
        public string DistrictName { get; set; }
        public string TehsilName { get; set; }
        public string VillageName { get; set; }
        public int DocId { get; set; }
        public string DocNo { get; set; }
        public IList<PartCharges> PartChargesList { get; set; } = new List<PartCharges>();
        /// <summary>
        /// CName is a separate field from CustomerName and is not derived from it.
        /// </summary>
        public string CName { get; set; }
    }
}

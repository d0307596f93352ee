/*
 * Carries one vehicle purchase-order row for listing, with dealer, branch, party, payment and
 * address text. It also holds a list of its own type and TotalRecords, so one instance can act as
 * the page that contains the rows.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class VehiclePODto
    {
        public int TrnPurchaseOrderTractorId { get; set; }
        public string Amount { get; set; }
        public string OrderDate { get; set; }
        public string DispatchDate { get; set; }
        public string ModelCode { get; set; }
        public int? Quantity { get; set; }
        public string StatusName { get; set; }
        public string DealerName { get; set; }
        public string VariantName { get; set; }
        public string VariantDescription { get; set; }
        public string ModelName { get; set; }
        public string ModelShortName { get; set; }
        public string Color { get; set; }
        public string PartyName { get; set; }
        public string BankName { get; set; }
        public string PaymentMode { get; set; }
        public string BillTo { get; set; }
        public string ShipTo { get; set; }
        public string BranchName { get; set; }
        /// <summary>
        /// PoNumber and Po_number are separate properties, as are Dealer and DealerName and Branch
        /// and BranchName; filling one does not fill its pair.
        /// </summary>
        public string PoNumber { get; set; }
        public string Dealer { get; set; }
        public string Branch { get; set; }
        /// <summary>
        /// Not initialized, so it is null until assigned.
        /// </summary>
        public IList<VehiclePODto> PurchaseOrderList { get; set; }
        public int TotalRecords { get; set; }
        public string Po_number { get; set; }
        public string Remark { get; set; }
    }
}

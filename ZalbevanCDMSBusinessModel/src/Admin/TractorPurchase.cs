/*
 * TractorPurchase describes one orderable tractor item with its variant, colour mapping, image and
 * a ParentId. PurchaseOrderTractorDto is a wide purchase-order row that also serves as a page
 * container: PurchaseOrderList and TotalRecords hold rows of the same type and their count.
 * Transport, dispatch and allocation fields extend the same row for dispatch work.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class TractorPurchase
    {
        public int TractorId { get; set; }
        public int ParentId { get; set; }
        public string TractorName { get; set; }
        public string ImageName { get; set; }
        /// <summary>
        /// SapId is a string here, while TractorCartDetails and VariantDetails hold SapId as an
        /// int, so values need conversion between them.
        /// </summary>
        public string SapId { get; set; }
        public int VariantId { get; set; }
        public string ColorName { get; set; }
        public int ColorMappingId { get; set; }
    }
    public class PurchaseOrderTractorDto
    {
        public int TrnPurchaseOrderTractorId { get; set; }
        /// <summary>
        /// Amount and the dates are text, so sorting or summing them needs parsing first.
        /// </summary>
        public string Amount { get; set; }
        public string OrderDate { get; set; }
        public string DispatchDate { get; set; }
        public string ModelCode { get; set; }
        /// <summary>
        /// Nullable, so a missing quantity stays null instead of reading as 0.
        /// </summary>
        public int? Quantity { get; set; }
        public string StatusName { get; set; }
        public string DealerName { get; set; }
        public string VariantName { get; set; }
        public string VariantDescription { get; set; }
        public string ModelName { get; set; }
        public string ModelShortName { get; set; }
        public string Color { get; set; }
        public string PartyName { get; set; }
        public string PartyCode { get; set; }
        public string BankName { get; set; }
        public string PaymentMode { get; set; }
        public string BillTo { get; set; }
        public string ShipTo { get; set; }
        /// <summary>
        /// Not initialized, unlike the three lists below, so it is null until a caller assigns it.
        /// </summary>
        public IList<PurchaseOrderTractorDto> PurchaseOrderList { get; set; }
        public int TotalRecords { get; set; }
        public string Po_number { get; set; }
        public string Remark { get; set; }
        public int MfgYear { get; set; }
        public int MfgMon { get; set; }
        public int CreatedBy { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public int BranchId { get; set; }

        // Transport Details
        public int? TransportId { get; set; }
        public string TransportName { get; set; }
        public string VehicleNumber { get; set; }
        public string ExpectedDeliveryDate { get; set; }
        public string DispatchNo { get; set; }
        public bool IsPartialDispatch { get; set; }
        public int? DispatchedQuantity { get; set; }
        /// <summary>
        /// Remarks here and Remark above are separate properties; setting one does not set the
        /// other.
        /// </summary>
        public string Remarks { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can add to it or iterate it without a null check
        /// unless it is reassigned to null.
        /// </summary>
        public List<DispatchTransportDto> TransportList { get; set; } = new List<DispatchTransportDto>();

        public List<DispatchAllocationDto> AllocationList { get; set; } = new List<DispatchAllocationDto>();

        public IList<PurchaseOrderDto> PurchaseOrderListNew { get; set; } = new List<PurchaseOrderDto>();
        
    }
}

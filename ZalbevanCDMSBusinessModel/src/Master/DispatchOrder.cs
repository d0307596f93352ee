/*
 * Describes a dispatch built around a purchase order as nested plain data with no behaviour.
 * DispatchOrder is the container: a GeneralInfo header and a second GeneralInfo for dispatched
 * vehicles, two lists of PurchaseOrderDetail lines, a list of LogisticsInfo entries, DealerInfo
 * and OemInfo, and its own challan, invoice and total fields. GeneralInfo, PurchaseOrderDetail and
 * LogisticsInfo are the row shapes it nests, and none of them computes or validates anything.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class DispatchOrder
    {
        public GeneralInfo GeneralInfo { get; set; }
        /// <summary>
        /// Both line lists start null, as do LogisticsList and the two GeneralInfo properties, so
        /// code building a DispatchOrder must assign them before adding items or iterating.
        /// </summary>
        public List<PurchaseOrderDetail> PurchaseOrderDetails { get; set; }
        public List<PurchaseOrderDetail> DispatchedVehiclesDetails { get; set; }
        /// <summary>
        /// Same GeneralInfo shape as GeneralInfo but a separate instance, so header values are not
        /// shared between the two.
        /// </summary>
        public GeneralInfo DispatchedVehilcesInfo { get; set; }
        public List<LogisticsInfo> LogisticsList { get; set; }
        /// <summary>
        /// DealerInfo and OemInfo start as fresh PartyInfo objects, so their members can be set at
        /// once; an initializer that assigns either replaces the default instance.
        /// </summary>
        public PartyInfo DealerInfo { get; set; } = new PartyInfo();
        public PartyInfo OemInfo { get; set; } = new PartyInfo();
        public string ChallanNo { get; set; }
        public string InvoiceNo { get; set; }
        /// <summary>
        /// Nullable so an absent timestamp or total stays null instead of reading as
        /// DateTime.MinValue or 0.
        /// </summary>
        public DateTime? GeneratedOn { get; set; }
        public decimal? TotalAmount { get; set; }
        public decimal? TotalTax { get; set; }
    }

    // Supporting classes
    public class GeneralInfo
    {
        /// <summary>
        /// GeneralInfo mixes date types: DispatchDate and InvoiceDate are strings while OrderDate
        /// is a nullable DateTime, so each needs its own parsing and formatting.
        /// </summary>
        public int TrnPurchaseOrderTractorId { get; set; }
        public string PartyCode { get; set; }
        public string DispatchDate { get; set; }
        public int MfgYear { get; set; }
        public int MfgMonth { get; set; }
        public int CreatedBy { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public int BranchId { get; set; }
        public string OrderStatus { get; set; }
        public string DocNo { get; set; }
        public string PaymentMode { get; set; }
        public string RefNo { get; set; }
        /// <summary>
        /// Amount, TaxAmount, TaxPercentage and NetAmount are independent settable values; nothing
        /// in this class derives one from another, so whoever fills them keeps them consistent.
        /// </summary>
        public decimal Amount { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TaxPercentage { get; set; }
        public string Remark { get; set; }
        public string BillTo { get; set; }
        public string ShipTo { get; set; }
        public DateTime? OrderDate { get; set; }
        /// <summary>
        /// ChallanNo and InvoiceNo here are independent of the same-named properties on
        /// DispatchOrder; setting one copy leaves the other unchanged.
        /// </summary>
        public string ChallanNo { get; set; }
        public decimal NetAmount { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
    }
    /// <summary>
    /// One model, variant, color and fuel line, used by DispatchOrder both for ordered lines and
    /// for dispatched vehicles.
    /// </summary>
    public class PurchaseOrderDetail
    {
        public int ModelId { get; set; }
        public int VariantId { get; set; }
        public string ColorId { get; set; }
        public int FuelTypeId { get; set; }
        /// <summary>
        /// AvailableChassis, DispatchQty and OrderedQuantity are stored without any check that
        /// DispatchQty stays within the other two.
        /// </summary>
        public int AvailableChassis { get; set; }
        public int DispatchQty { get; set; }
        public string ModelCode { get; set; }
        public string ModelName { get; set; }
        public string VariantName { get; set; }
        public string FuelTypeName { get; set; }
        public string ColorName { get; set; }
        public decimal ProductAmount { get; set; }
        public decimal NetAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TaxPercentage { get; set; }
        public int OrderedQuantity { get; set; }
    }
    public class LogisticsInfo
    {
        public int TransportId { get; set; }
        public string TransportName { get; set; }
        public string TransportCode { get; set; }
        public string ExpectedDeliveryDate { get; set; }
        public string GoodsDescription { get; set; }
        public string DispatchDate { get; set; }
        /// <summary>
        /// TotalChassis is stored apart from FirstChassisNo and LastChassisNo; no count is derived
        /// from that range.
        /// </summary>
        public int TotalChassis { get; set; }
        public string FirstChassisNo { get; set; }
        public string LastChassisNo { get; set; }
        public string DispatchStatus { get; set; }
    }   
}

/*
 * Groups the models for vehicle GRNs: a header with detail lines for viewing, a save form with
 * per-vehicle rows, a status and condition record, search and grid rows, and a dealer manpower
 * listing. Several classes describe the same GRN with different types. For example, the save model
 * keeps GRNDate as text but InvoiceDate as DateTime?, so mapping between classes needs conversion.
 * VehicleGRNViewModel has the only explicit constructor here; it fills Header and Details so a new
 * instance starts with neither null.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class VehicleGRNHeaderModel
    {
        public string GRNNumber { get; set; }
        public string GRNDate { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        /// <summary>
        /// InvoiceAmount, InwardTaxAmount and GrandTotal are stored separately; nothing here
        /// derives GrandTotal from the other two.
        /// </summary>
        public decimal InvoiceAmount { get; set; }
        public decimal InwardTaxAmount { get; set; }
        public int TotalQty { get; set; }
        public string OrderInvoiceReference { get; set; }
        public decimal GrandTotal { get; set; }
        public string TransportName { get; set; }
        public string VehicleNo { get; set; }
        public int InwardId { get; set; }
        public string LRNumber { get; set; }
    }

    /// <summary>
    /// VehicleGrnSaveViewModel carries the status, condition and remarks for one inward line, with
    /// its GRN number, party, audit times and user.
    /// </summary>
    public class VehicleGrnSaveViewModel
    {
        public int TrnInwardId { get; set; }
        public int TrnInwardLineId { get; set; }
        public string GRNNumber { get; set; }
        /// <summary>
        /// A char with no initializer, so an unset value is '\0', which matches no letter.
        /// </summary>
        public char IsActive { get; set; }
        /// <summary>
        /// Unset, CTime defaults to DateTime.MinValue because it is non-nullable, while UTime is
        /// nullable and stays null until set.
        /// </summary>
        public DateTime CTime { get; set; }
        public DateTime? UTime { get; set; }
        public int UserId { get; set; }
        public string GRNType { get; set; }
        public string PartyType { get; set; }
        public string PartyName { get; set; }
        public string Status { get; set; }
        public string Remarks { get; set; }
        public string Condition { get; set; }
    }

    /// <summary>
    /// VehicleGRNDetailModel holds a received Quantity beside QtyAccepted, QtyShort and QtyExcess;
    /// nothing here checks that these agree, so Quantity 5 with 4 accepted and 3 short is accepted
    /// as is.
    /// </summary>
    public class VehicleGRNDetailModel
    {
        public int Id { get; set; }
        public string VariantCode { get; set; }
        public string VariantName { get; set; }
        public string ModelName { get; set; }
        public string Color { get; set; }
        /// <summary>
        /// Rate, Quantity and TotalPrice are all stored; TotalPrice is not computed from Rate ×
        /// Quantity in this class.
        /// </summary>
        public decimal Rate { get; set; }
        public int Quantity { get; set; }
        public decimal TotalPrice { get; set; }
        /// <summary>
        /// SerialNo is a string here, unlike the int SerialNo on the order and cart models.
        /// </summary>
        public string SerialNo { get; set; }
        public string EngineNo { get; set; }
        public string HSNCode { get; set; }
        public int QtyAccepted { get; set; }
        public int QtyShort { get; set; }
        public int QtyExcess { get; set; }
        /// <summary>
        /// The percentages are decimal, so 2.5 stays exactly 2.5; LineNetAmount, TaxPercent and
        /// TaxAmount are stored values, not derived here.
        /// </summary>
        public decimal DiscountPercent { get; set; }
        public decimal ChargePercent { get; set; }
        public decimal LineNetAmount { get; set; }
        public decimal TaxPercent { get; set; }
        public decimal TaxAmount { get; set; }
    }

    public class VehicleGRNViewModel
    {
        public VehicleGRNHeaderModel Header { get; set; }
        public List<VehicleGRNDetailModel> Details { get; set; }
        
        /// <summary>
        /// Creating the header and an empty list up front lets views read Header fields and loop
        /// over Details at once; any setter call can still replace either with null.
        /// </summary>
        public VehicleGRNViewModel()
        {
            Header = new VehicleGRNHeaderModel();
            Details = new List<VehicleGRNDetailModel>();
        }
    }

    /// <summary>
    /// GRNSearchModel is a search hit that also carries the paging totals TotalRecords and
    /// TotalPages on each row, with DisplayText as separate text for showing the hit.
    /// </summary>
    public class GRNSearchModel
    {
        public int GRNId { get; set; }
        public string GRNNumber { get; set; }
        public string GRNDate { get; set; }
        public string DisplayText { get; set; }
        public int TotalRecords { get; set; }
        public int TotalPages { get; set; }
    }

    /// <summary>
    /// SaveGRNViewModel takes the invoice, dispatch and LR dates as DateTime?, so an absent date
    /// stays null, but keeps GRNDate as text.
    /// </summary>
    public class SaveGRNViewModel
    {
        public string GRNType { get; set; }
        public string GRNNo { get; set; }
        public string GRNDate { get; set; }
        public string PartyType { get; set; }
        public string PartyName { get; set; }
        public string InvoiceNo { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public DateTime? DispatchDate { get; set; }
        public string Transporter { get; set; }
        public decimal TotalInvoiceAmount { get; set; }
        public string GRNStatus { get; set; }
        public string LRNumber { get; set; }
        public DateTime? LRDate { get; set; }
        public string DeliveryNumber { get; set; }
        public string VehicleNo { get; set; }
        public string EwayBillRefNo { get; set; }
        public decimal TotalTaxValue { get; set; }
        /// <summary>
        /// Not initialized, so it is null until the form or caller supplies rows.
        /// </summary>
        public List<VehicleDetailViewModel> VehicleDetails { get; set; }
    }

    // Grid Information Model
    public class GrnGridInformation
    {
        // Primary Key
        public int Id { get; set; }
        
        // GRN Header Information
        public string GrnType { get; set; }
        /// <summary>
        /// GrnGridInformation flattens GRN header values and one vehicle line into a single grid
        /// row, so header values would repeat across rows for vehicles of the same GRN.
        /// </summary>
        public string GrnNumber { get; set; }
        public string GrnDate { get; set; }
        public string PartyType { get; set; }
        public string PartyName { get; set; }
        public string InvoiceNumber { get; set; }
        public string InvoiceDate { get; set; }
        public string TransporterName { get; set; }
        public string VehicleNumber { get; set; }
        public decimal TotalInvoiceAmount { get; set; }
        public decimal TotalTaxValue { get; set; }
        public string GrnStatus { get; set; }

        // Vehicle Information
        public string VariantCode { get; set; }
        public string VariantName { get; set; }
        public string ModelName { get; set; }
        /// <summary>
        /// Spelled Colour, as in VehicleDetail and VehicleDetailViewModel, while other models here
        /// use Color, so any mapping by name must match each spelling.
        /// </summary>
        public string Colour { get; set; }
        public decimal Rate { get; set; }
        public int Quantity { get; set; }
        public decimal TotalPrice { get; set; }
        public string VehicleStatus { get; set; }
        public string VehicleCondition { get; set; }
        public string Remarks { get; set; }
        public string Dealership { get; set; }
    }

    // DTO Models
    public class VehicleDetail
    {
        /// <summary>
        /// VehicleDetail holds the same vehicle columns as the grid row's vehicle part, without the
        /// status, condition, remarks or dealership.
        /// </summary>
        public string VariantCode { get; set; }
        public string VariantName { get; set; }
        public string ModelName { get; set; }
        public string Colour { get; set; }
        public decimal Rate { get; set; }
        public int Quantity { get; set; }
        public decimal TotalPrice { get; set; }
    }

    public class VehicleDetailViewModel
    {
        public string ModelCode { get; set; }
        public string ModelDescription { get; set; }
        public string Colour { get; set; }
        public string ChassisNo { get; set; }
        public string EngineNo { get; set; }
        public string PONumber { get; set; }
        public string SONumber { get; set; }
        public DateTime? SODate { get; set; }
        /// <summary>
        /// Rate, three discounts, NetRate and charges are stored side by side; no formula here
        /// links NetRate to Rate and the discounts.
        /// </summary>
        public decimal Rate { get; set; }
        public decimal RegularDiscount { get; set; }
        public decimal TradeDiscount { get; set; }
        public decimal CashDiscount { get; set; }
        public decimal NetRate { get; set; }
        public string Insurance { get; set; }
        public decimal HandlingCharges { get; set; }
        public decimal FreightCharges { get; set; }
        /// <summary>
        /// CostPercent is a string while the other amounts are decimal, so it must be parsed before
        /// any arithmetic.
        /// </summary>
        public string CostPercent { get; set; }
    }

    public class VehicleGRNData
    {
        /// <summary>
        /// VehicleGRNData holds only Condition, Status and Remarks, the same three values that
        /// VehicleGrnSaveViewModel carries with its keys.
        /// </summary>
        public string Condition { get; set; }
        public string Status { get; set; }
        public string Remarks { get; set; }
    }
    public class ManPower
    {
        /// <summary>
        /// ManPower is both a dealer-employee row and a page container: ManPowerList holds rows of
        /// the same type, TotalRecords their count, and RowNum a row's position.
        /// </summary>
        public int AdmDealerId { get; set; }
        public string dealer_code { get; set; }
        public string DealerName { get; set; }
        public string StateName { get; set; }
        public string RegionName { get; set; }
        public string CityName { get; set; }
        public string DealerTypes { get; set; }
        public int MstEmployeeId { get; set; }
        public string Title { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeCode { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string aadhar_no { get; set; }
        public string Designation { get; set; }
        public string JoinDate { get; set; }
        public string Status { get; set; }
        public string LeavingDate { get; set; }
        public int RowNum { get; set; }
        /// <summary>
        /// Not initialized, so it is null until filled.
        /// </summary>
        public IList<ManPower> ManPowerList { get; set; }
        public int TotalRecords { get; set; }
    }
}

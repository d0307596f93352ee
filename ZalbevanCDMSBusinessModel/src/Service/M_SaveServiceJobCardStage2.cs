/*
 * Request for saving stage two of a job card. It carries mechanic and bay assignment, fuel level,
 * checklist ids, tyre pressures, battery readings, and the job and part lines. M_ServiceStage2Job
 * and M_ServiceStage2Part are those line types, and the job card read response reuses them, so the
 * same shape travels in both directions. Unlike the response classes, this type has no
 * constructor, so GeneralChecklists, Jobs and Parts stay null until the caller assigns them.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_SaveServiceJobCardStage2:M_BaseData
    {
        public int JobcardId { get; set; }
        public int Mechanic1Id { get; set; }
        public int Mechanic2Id { get; set; }
        public int BayId { get; set; }
        public int FuelLevel { get; set; }
        /// <summary>
        /// Holds checklist ids as integers, the same shape as CheckList on the read response, and
        /// is null unless set.
        /// </summary>
        public List<int> GeneralChecklists { get; set; }
        public decimal FrontRightTyrePressure { get; set; }
        public decimal FrontLeftTyrePressure { get; set; }
        public decimal RearRightTyrePressure { get; set; }
        public decimal RearLeftTyrePressure { get; set; }
        public decimal BatteryVoltage { get; set; }
        /// <summary>
        /// Six fixed cell fields rather than a list; any cell left unset keeps 0.
        /// </summary>
        public decimal BatteryCelGravity1 { get; set; }
        public decimal BatteryCelGravity2 { get; set; }
        public decimal BatteryCelGravity3 { get; set; }
        public decimal BatteryCelGravity4 { get; set; }
        public decimal BatteryCelGravity5 { get; set; }
        public decimal BatteryCelGravity6 { get; set; }
        public List<M_ServiceStage2Job> Jobs { get; set; }
        public List<M_ServiceStage2Part> Parts { get; set; }


    }


    /// <summary>
    /// Holds one labour or sublet job line. Rate, units, discount, tax and total are all stored
    /// values that nothing here computes, so whoever fills them keeps them consistent. Sublet lines
    /// also carry bill number, date, amount, charge and total.
    /// </summary>
    public class M_ServiceStage2Job
    {
public int JobId {get;set;}
public int OperationCodeId {get;set;}
public int JobDescriptionId {get;set;}
public  string OperationCodeName { get; set; }
  public string JobDescriptionName { get; set; }
public string Sublet {get;set;}
public int SubletId {get;set;}
public string OERelated {get;set;}
public int OEItemTypeId {get;set;}
public int OEMakeId {get;set;}
public string OEDescription {get;set;}
public string OESerialNo {get;set;}
public int BillToId {get;set;}
/// <summary>
/// JobRate, DefaultRate, IsFixed and IsFixedRate are kept side by side. This type does not choose
/// which rate applies.
/// </summary>
public decimal JobRate {get;set;}
public decimal Units {get;set;}
public string IsFixed {get;set;}
public decimal DiscValue {get;set;}
public decimal DiscAmount {get;set;}
public int TaxId {get;set;}
public decimal TaxAmount {get;set;}
public decimal TotalAmount {get;set;}
public decimal TaxPercent {get;set;}
public string IsFixedRate {get;set;}
public decimal DefaultRate {get;set;}
public string SACCode {get;set;}
public int Hours {get;set;}
public int DefaultBillTo {get;set;}
public string BillNo {get;set;}
public string BillDate {get;set;}
public decimal BillAmount {get;set;}
public decimal BillCharge {get;set;}
public decimal BillTotal {get;set;}
/// <summary>
/// Links the job to a complaint on the same card. When it is unset it stays 0.
/// </summary>
public int jobcard_complaint_id { get; set; }
public int batchId { get; set; }
public string BillType { get; set; }
public string SubletName { get; set; }
public int billidoutside { get; set; }
    }

    /// <summary>
    /// Holds one part line. QTY and MinOrderQty are decimals while StockUnits is an integer, and
    /// the price, tax, discount and total figures are stored rather than derived.
    /// </summary>
    public class M_ServiceStage2Part
    {
        public int JobcardPartDtlId {get;set;}
        public int PartId {get;set;}
        public string PartCode {get;set;}
        public string PartNo {get;set;}
        public string PartDescription {get;set;}
        public string IsLocal {get;set;}
        public decimal QTY {get;set;}
        public decimal SellingPrice {get;set;}
        public decimal MRP {get;set;}
        public int TaxId {get;set;}
        public decimal TaxAmount {get;set;}
        public decimal DiscValue {get;set;}
        public decimal Discount {get;set;}
        public string IsFixed {get;set;}
        public decimal TotalAmount {get;set;}
        public int BillToId {get;set;}
        public decimal TaxPercent {get;set;}
        public int DefaultBillTo {get;set;}
        public string HSNCode {get;set;}
        public string IsZalbevan {get;set;}
        public int StockUnits { get; set; }
        public decimal MinOrderQty { get; set; }


    }

}

/*
 * Holds the data for one jobcard document: dealer and jobcard header, vehicle and customer fields,
 * eight numbered service date and hours pairs, flag and reading fields, plus estimate, labour,
 * checklist, previous-jobcard and part details. Almost every scalar is a string, so each date,
 * time, flag or reading keeps whatever format its producer writes. Only the estimate cost, labour
 * total, previous amounts and part totals are numeric. None of the list properties has an
 * initializer, so each is null until assigned. The four small classes at the end are the element
 * types of the complaint, labour and checklist lists.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_Jobcard_Details
    {
        public string PDFName { get; set; }
        public string DealerName { get; set; }
        public string DealerCode { get; set; }
        public string DealerLocation { get; set; }
        public string DealerAddress { get; set; }
        public string DealerGST { get; set; }
        public string DealerPincode { get; set; }
        public string DealerPhoneNo { get; set; }
        public string DealerEmail { get; set; }

        public string JobcardLocation { get; set; }
        public string JobcardNo { get; set; }
        public string JobcardDate { get; set; }
        public string JobcardTime { get; set; }
        public string StandBy { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string Material { get; set; }
        public string VehRegNo { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string Village { get; set; }
        public string CustomerPhone { get; set; }
        public string AWDDDate { get; set; }
        public string MeterReading { get; set; }
        /// <summary>
        /// Service slots are eight fixed date and hours pairs rather than a list, so a ninth slot
        /// means adding two more properties here.
        /// </summary>
        public string Srv_Date_1 { get; set; }
        public string Srv_Hours_1 { get; set; }
        public string Srv_Date_2 { get; set; }
        public string Srv_Hours_2 { get; set; }
        public string Srv_Date_3 { get; set; }
        public string Srv_Hours_3 { get; set; }
        public string Srv_Date_4 { get; set; }
        public string Srv_Hours_4 { get; set; }
        public string Srv_Date_5 { get; set; }
        public string Srv_Hours_5 { get; set; }
        public string Srv_Date_6 { get; set; }
        public string Srv_Hours_6 { get; set; }
        public string Srv_Date_7 { get; set; }
        public string Srv_Hours_7 { get; set; }
        public string Srv_Date_8 { get; set; }
        public string Srv_Hours_8 { get; set; }
        /// <summary>
        /// These flags are strings, not bools, so the values they take are set by whatever fills
        /// them.
        /// </summary>
        public string IsFree { get; set; }
        public string IsPaid { get; set; }
        public string IsAccident { get; set; }
        public string IsDoorStep { get; set; }
        public string FailureDate { get; set; }
        public string FailureHours { get; set; }

        /// <summary>
        /// Null until assigned; each item carries its own SrNo rather than relying on list
        /// position.
        /// </summary>
        public List<M_Jobcard_Cust_Complaint> CustComplList { get; set; }

        public string Advisor { get; set; }
        public string FrRh { get; set; }
        public string FrLh { get; set; }
        public string RrRh { get; set; }
        public string RrLh { get; set; }
        /// <summary>
        /// Fuel level is spread over five separate string fields rather than one value, so nothing
        /// here stops more than one from being set.
        /// </summary>
        public string Fuel_Empty { get; set; }
        public string Fuel_Qrtr { get; set; }
        public string Fuel_Half { get; set; }
        public string Fuel_34th { get; set; }
        public string Fuel_Full { get; set; }

        /// <summary>
        /// EstCost is a decimal, while the estimate date and time beside it stay strings.
        /// </summary>
        public decimal EstCost { get; set; }
        public string EstDate { get; set; }
        public string EstTime { get; set; }

        /// <summary>
        /// These seven readings are strings, so no numeric type or range is enforced here.
        /// </summary>
        public string BatryVoltg { get; set; }
        public string Gravity1 { get; set; }
        public string Gravity2 { get; set; }
        public string Gravity3 { get; set; }
        public string Gravity4 { get; set; }
        public string Gravity5 { get; set; }
        public string Gravity6 { get; set; }

        /// <summary>
        /// Null until assigned; each entry holds a time and a charge as decimals.
        /// </summary>
        public List<M_Jobcard_Labour> LabourList { get; set; }

        /// <summary>
        /// TotalLabour is stored separately from LabourList; nothing here sums the Charge values
        /// into it, so the filler must keep them in step.
        /// </summary>
        public decimal TotalLabour { get; set; }
        public string BayNo { get; set; }
        public string Mechanic { get; set; }
        public string TimeIn { get; set; }
        public string StartDate { get; set; }
        public string StartTime { get; set; }
        public string FinishDate { get; set; }
        public string FinishTime { get; set; }
        public string NextSrvDate { get; set; }
        public string NextSrvHours { get; set; }

        public List<M_Jobcard_Gen_Chklst> GenChkList { get; set; }

        /// <summary>
        /// Previous-jobcard block: strings for identity, dates and people, decimals for the three
        /// amounts.
        /// </summary>
        public string PrevJobcardNo { get; set; }
        public string PrevJobcardDate { get; set; }
        public string PrevJobcardHours { get; set; }
        public string PrevSrvType { get; set; }
        public string PrevSrvSubType { get; set; }
        public string PrevMechanic { get; set; }
        public string PrevAdvisor { get; set; }
        public decimal PrevLabourAmt { get; set; }
        public decimal PrevPartsAmt { get; set; }
        /// <summary>
        /// PrevTotalAmt is not derived from PrevLabourAmt and PrevPartsAmt in this class.
        /// </summary>
        public decimal PrevTotalAmt { get; set; }
        public List<M_Jobcard_Prev_Complaint> PrevComplList { get; set; }
        /// <summary>
        /// Part rows for this jobcard, null until assigned; the Tot_Part_* fields below are
        /// separate values that the filler sets.
        /// </summary>
        public List<M_Jobcard_Part> lstJobPart { get; set; }
        public int Tot_Part_Qty { get; set; }
        public decimal Tot_Part_SellPrice { get; set; }
        public decimal Tot_Part_Discount { get; set; }
        public decimal Tot_Part_Taxable { get; set; }
        public decimal Tot_Part_CGST { get; set; }
        public decimal Tot_Part_SGST { get; set; }
        public decimal Tot_Part_IGST { get; set; }
        public decimal Tot_Part_Total { get; set; }
    }

    /// <summary>
    /// Element of CustComplList; IsRepeat is a string rather than a bool.
    /// </summary>
    public class M_Jobcard_Cust_Complaint
    {
        public int SrNo { get; set; }
        public string Name { get; set; }
        public string IsRepeat { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// Element of LabourList; Time and Charge are decimals, so fractional values are allowed.
    /// </summary>
    public class M_Jobcard_Labour
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public decimal Time { get; set; }
        public decimal Charge { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// Element of GenChkList: a checklist item name and its remark.
    /// </summary>
    public class M_Jobcard_Gen_Chklst
    {
        public string Name { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// Element of PrevComplList, holding only a name.
    /// </summary>
    public class M_Jobcard_Prev_Complaint
    {
        public string Name { get; set; }
    }
}

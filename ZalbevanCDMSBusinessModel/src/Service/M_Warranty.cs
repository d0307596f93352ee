/*
 * Holds the request, response and report shapes for warranty claims. Saving starts with
 * M_Save_Warranty_Claim_Request, whose claim list nests labour and part lines, and results come
 * back as M_Save_Warranty_Claim_Response. Reading uses search and history types that pair a
 * WarrantyType and a Type with a list. The detail, process-LR and credit/debit types supply the
 * data for PDF output. Request types that carry shared context derive from M_BaseData. No class
 * contains logic, so every value, date format and total is set by the code that fills them. A list
 * property is non-null from the start only where it has an initializer.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{

    /// <summary>
    /// Batch wrapper for saving claims. ClaimList has no initializer, so it is null until a caller
    /// assigns it.
    /// </summary>
    public class M_Save_Warranty_Claim_Request : M_BaseData
    {
        public List<M_Save_Warranty_Claim> ClaimList { get; set; }
        public bool isPDIJobCard { get; set; }
    }

    public class M_Save_Warranty_Claim
    {
        /// <summary>
        /// SyncId and JobcardId also appear on M_Save_Warranty_Claim_Response, so each response
        /// carries the same identifying pair as a sent claim.
        /// </summary>
        public long SyncId { get; set; }
        /// <summary>
        /// ClaimId is nullable here, unlike ClaimId on the response type, so a claim can be sent
        /// without an ID.
        /// </summary>
        public int? ClaimId { get; set; }
        public string ClaimNo { get; set; }
        public int JobcardId { get; set; }
        public int WarrantyTypeId { get; set; }
        public int FailureOperationId { get; set; }        
        /// <summary>
        /// ClaimDate, ComplaintDate and RepairtDate are strings, so their format is not checked
        /// here.
        /// </summary>
        public string ClaimDate { get; set; }
        public string ComplaintDate { get; set; }
        public string RepairtDate { get; set; }
        public int Hours { get; set; }
        public int ServiceSubTypeId { get; set; }
        /// <summary>
        /// GWReasonId and GWShareId are nullable here but plain int on M_Warranty_Claim_History,
        /// which cannot hold null.
        /// </summary>
        public int? GWReasonId { get; set; }
        public int? GWShareId { get; set; }
        public string Complaint { get; set; }
        public string Observation { get; set; }
        public string Comments { get; set; }
        
        /// <summary>
        /// Neither list has an initializer, so each stays null unless the sender assigns it.
        /// </summary>
        public List<M_Save_Warranty_Claim_Labour> LabourList { get; set; }
        public List<M_Save_Warranty_Claim_Part> PartList { get; set; }
    }

    public class M_Save_Warranty_Claim_Labour
    {
        /// <summary>
        /// One labour line, tied to a job-card job by JobcardJobId and coded with a defect ID and
        /// an identification ID. LabourAmt and Charges are separate stored amounts.
        /// </summary>
        public int JobcardJobId { get; set; }
        public int LabourId { get; set; }
        public decimal LabourAmt { get; set; }
        public int DefectId { get; set; }
        public int IdentificationId { get; set; }
        public decimal Charges { get; set; }
    }

    public class M_Save_Warranty_Claim_Part
    {
        /// <summary>
        /// One part line, tied to a job-card part by JobcardPartId. IsFOC is a string rather than a
        /// bool, so its accepted values are fixed by the code that produces and reads it.
        /// </summary>
        public int JobcardPartId { get; set; }
        public int PartId { get; set; }
        public int Qty { get; set; }
        public int DefectId { get; set; }
        public int IdentificationId { get; set; }
        public string IsFOC { get; set; }
    }

    public class M_Save_Warranty_Claim_Response
    {
        public long SyncId { get; set; }
        public int ClaimId { get; set; }
        public string ClaimNo { get; set; }
        public int JobcardId { get; set; }
        /// <summary>
        /// Status is an int and Message a string; the values each takes are set where the response
        /// is built.
        /// </summary>
        public int Status { get; set; }
        public string Message { get; set; }
    }

    #region Web Api

    /// <summary>
    /// This type and the next four each pair WarrantyType and Type with a payload list of a
    /// different element type. PackingHistory and ProcessHistory have no initializer.
    /// </summary>
    public class M_Packing_Process_History
    {
        public int WarrantyType { get; set; }
        public string Type { get; set; }
        public List<M_Packing_Slip_History> PackingHistory { get; set; }
        public List<M_Process_LR_History> ProcessHistory { get; set; }
    }

    public class M_ProcessLR_Search_Request
    {
        public int WarrantyType { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// The property shares its name with its element type, which C# allows. The next three
        /// types follow the same pattern.
        /// </summary>
        public List<M_ProcessLR_Claim> M_ProcessLR_Claim { get; set; }
    }

    public class M_PackingSlipClaimSearch
    {
        public int WarrantyType { get; set; }
        public string Type { get; set; }
        public List<M_Claim_With_Part> M_Claim_With_Part { get; set; }
    }

    public class M_Warranty_History
    {
        public int WarrantyType { get; set; }
        public string Type { get; set; }
        public List<M_Warranty_Claim_History> M_Warranty_Claim_History { get; set; }
    }
    
    public class M_Warranty
    {
        /// <summary>
        /// Search filter in which SearchBy, Search and the date bounds are all free strings, unlike
        /// the DateTime bounds on M_Get_Warranty_Claim_History_Request.
        /// </summary>
        public string SearchBy { get; set; }
        public string Search { get; set; }
        public string from_date { get; set; }
        public string to_date { get; set; }
        public int WarrantyType { get; set; }
        public string Type { get; set; }            
        public List<M_Spare_Jobcard> M_Spare_Jobcard { get; set; }
    }

    /// <summary>
    /// Read-side view of one claim, in which most IDs are paired with their display text. The three
    /// lists start empty, so a claim with no labour, parts or images can be enumerated without a
    /// null check unless a list is reassigned.
    /// </summary>
    public class M_Warranty_Claim_History
    {
        
        public int ClaimId { get; set; }
        public string ClaimNo { get; set; }
        public string ClaimDate { get; set; }
        public string JobcardNo { get; set; }
        public string JobcardDate { get; set; }
        public string ChasisNo { get; set; }
        public string Model { get; set; }
        public string ModelImage { get; set; }
        public string AWDDDate { get; set; }
        public string CustomerName { get; set; }
        public string CustomerDistrict { get; set; }

        //Add_Village In Warranty Claim_For State_WB
        public string CustomerVillage { get; set; }

        public int WarrantyTypeId { get; set; }
        public string WarrantyType { get; set; }
        public int FailureOperationId { get; set; }
        public string FailureOperation { get; set; }
        public string ComplaintDate { get; set; }
        public string RepairtDate { get; set; }
        public int Hours { get; set; }
        public int ServiceSubTypeId { get; set; }
        public string ServiceSubType { get; set; }
        public int GWReasonId { get; set; }
        public string GWReason { get; set; }
        public int GWShareId { get; set; }
        /// <summary>
        /// GWShare is a decimal here, while M_Warranty_Claim_Details holds GwShare as a string.
        /// </summary>
        public decimal GWShare { get; set; }
        public string Complaint { get; set; }
        public string Observation { get; set; }
        public string Comments { get; set; }
        public string StatusCode { get; set; }
        public string Status { get; set; }
        public List<M_Warranty_Claim_History_Labour> LabourList { get; set; } = new List<M_Warranty_Claim_History_Labour>();
        public List<M_Warranty_Claim_History_Part> PartList { get; set; } = new List<M_Warranty_Claim_History_Part>();
        public List<M_Warranty_Claim_File> ClaimImages { get; set; } = new List<M_Warranty_Claim_File>();


        /// <summary>
        /// These three flags are strings, not bools, so readers must compare them against whatever
        /// text the producer writes.
        /// </summary>
        public string IsShowDebitNote      { get; set; }
        public string IsShowCreditNote     { get; set; }
        public string IsShowMM             { get; set; }
    }

    public class M_Warranty_Claim_History_Labour
    {
        public int LabourId { get; set; }
        public string LabourDesc { get; set; }
        public decimal LabourAmt { get; set; }
        public int DefectId { get; set; }
        public string DefectCode { get; set; }
        public string DefectName { get; set; }
        public int IdentificationId { get; set; }
        public string Identification { get; set; }
        public decimal Charges { get; set; }
    }

    /// <summary>
    /// Part line as shown in history. It adds part number, description, HSN and TaxPercent to the
    /// IDs sent on save.
    /// </summary>
    public class M_Warranty_Claim_History_Part
    {
        public int PartId { get; set; }
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        public string HSN { get; set; }
        public decimal TaxPercent { get; set; }
        public int Qty { get; set; }
        public int DefectId { get; set; }
        public string DefectCode { get; set; }
        public string DefectName { get; set; }
        public int IdentificationId { get; set; }
        public string Identification { get; set; }
        public string IsFOC { get; set; }
    }

    /// <summary>
    /// Query for claim history. WarrantyTypeId and WarrantyType are separate ints, and the date
    /// range uses DateTime rather than strings.
    /// </summary>
    public class M_Get_Warranty_Claim_History_Request : M_BaseData
    {
        public int WarrantyTypeId { get; set; }
        public string SearchBy { get; set; }
        public string Search { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string ReasonCode { get; set; }
        public int WarrantyType { get; set; }
    }

    /// <summary>
    /// Links one file name to a claim by Claim_Id, with an int FileNo alongside. The ID is spelled
    /// differently from ClaimId elsewhere.
    /// </summary>
    public class M_Save_Warranty_Claim_File_Request : M_BaseData
    {
        public int Claim_Id { get; set; }
        public string FileName { get; set; }
        public int FileNo { get; set; }
    }

    public class M_Warranty_Claim_File
    {
        public string ImageURL { get; set; }
    }

    /// <summary>
    /// Requests a claim PDF by ClaimId. PdfType is an int whose values are interpreted by the code
    /// that renders the PDF.
    /// </summary>
    public class M_Get_Warranty_Claim_PDF : M_BaseData
    {
        public int ClaimId { get; set; }
        public int PdfType { get; set; }
    }

    /// <summary>
    /// Flat source for a claim PDF. Header fields are strings except the int and decimal ones, and
    /// the four lists start empty so rendering can loop over them without null checks.
    /// </summary>
    public class M_Warranty_Claim_Details
    {
        public string PDFName { get; set; }

        //18-June-2025_ Details in Pdf_Tsk 15528
        // =========================
        // DEALER INFO
        // =========================
        public string DealerName { get; set; }
        public string DealerDescription { get; set; }
        public string DealerCode { get; set; }
        public string DealerAddress { get; set; }
        public string DealerLocation { get; set; }
        public string DealerGST { get; set; }
        public string DealerPincode { get; set; }
        public string DealerPhoneNo { get; set; }
        public string DealerEmail { get; set; }

        // =========================
        // DOCUMENT INFO
        // =========================
        public string ClaimNo { get; set; }
        public string ClaimDate { get; set; }
        public string TaxInvoiceNo { get; set; }
        public string TaxInvoiceDate { get; set; }
        public string NewTaxInvoiceNo { get; set; }
        public string NewTaxInvoiceDate { get; set; }
        public string AOName { get; set; }

        public string FailureType { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string CustomerName { get; set; }
        public string Model { get; set; }
        public string AWDDDate { get; set; }
        /// <summary>
        /// Hours is a string here but an int on the save and history types.
        /// </summary>
        public string Hours { get; set; }
        public string FailureOperation { get; set; }
        public string JobcardNo { get; set; }
        public string RepairDate { get; set; }
        public string ComplaintDate { get; set; }

        public string CustomerPhone { get; set; }
        public string Complaint { get; set; }
        public string Observation { get; set; }
        public string Comments { get; set; }
        public string LRNo { get; set; }
        public string LRDate { get; set; }
        public string Transporter { get; set; }
        public string ReceiptDate { get; set; }
        public int NoofCases { get; set; }

        public string ClaimStatus { get; set; }
        public string RejectionDesc { get; set; }

        public string ApprovedBy { get; set; }
        public string ApprovedName { get; set; }
        public string ApprovedRemarks { get; set; }
        public string ApprovedDate { get; set; }
        /// <summary>
        /// A second set of approval fields mirrors ApprovedBy, ApprovedName, ApprovedRemarks and
        /// ApprovedDate. Nothing here requires the first set to be filled before the second.
        /// </summary>
        public string ApprovedBy2 { get; set; }
        public string ApprovedName2 { get; set; }
        public string ApprovedRemarks2 { get; set; }
        public string ApprovedDate2 { get; set; }

        public string GwReason { get; set; }
        public string GwShare { get; set; }

        //19062025_Credit Debit_Tsk 15528
        public int SrNo { get; set; }
        public int ClaimId { get; set; }
        /// <summary>
        /// Two grand totals are stored, one with a Rej suffix. Neither is computed here from
        /// CreditDebits or WarrantySapRejections.
        /// </summary>
        public decimal CreditDebitGrandTotal { get; set; }
        public decimal CreditDebitGrandTotalRej { get; set; }
        public string TaxInvoiceCreditNo { get; set; }

        public string TaxInvoiceCreditDate { get; set; }

        // Add_Land Field in Graranty Detailer_Task_15954
        public string AddField2 { get; set; }

        //Add New Changes For Machinery
        public string is_machinery { get; set; }

        public List<M_Warranty_Claim_Part> Parts { get; set; } = new List<M_Warranty_Claim_Part>();
        public List<M_Warranty_Claim_Labour> Labours { get; set; } = new List<M_Warranty_Claim_Labour>();
        public List<WarrantyCreditDebit> CreditDebits { get; set; } = new List<WarrantyCreditDebit>();
        public List<WarrantySapRejection> WarrantySapRejections { get; set; } = new List<WarrantySapRejection>();
    }

    /// <summary>
    /// Part line for the PDF. Amount and UnitPrice are both stored and nothing ties them: Qty 2
    /// with UnitPrice 150 does not set Amount to 300.
    /// </summary>
    public class M_Warranty_Claim_Part
    {

        public int SrNo { get; set; }
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        public int Qty { get; set; }
        public decimal Amount { get; set; }

        public string MakeCode { get; set; }
        public string DefectCode { get; set; }

        public string FOC { get; set; }
        //19062025_Credit Debit_Tsk 15528
        public int ClaimId { get; set; }

        public decimal UnitPrice { get; set; }
    }
    public class M_Warranty_Claim_Labour
    {
        public int SrNo { get; set; }
        public string LabourCode { get; set; }
        public string LabourDesc { get; set; }
        public decimal Amount { get; set; }

        public string MakeCode { get; set; }
        public string DefectCode { get; set; }

    }

    /// <summary>
    /// Data for a process-LR PDF, bundling LR headings, claims and parts. TotalAmount and TotalQty
    /// are stored values and are not summed here from the lists.
    /// </summary>
    public class M_Process_LR_PDF      //09-May-2025_PDF_Details in Pdf_Tsk 15528
    {
        public decimal TotalAmount { get; set; }
        public List<M_process_Heading> lrs { get; set; } = new List<M_process_Heading>();
        public List<M_Warranty_Claim_Details> claims { get; set; } = new List<M_Warranty_Claim_Details>();
        public List<M_Warranty_Claim_Part> Parts { get; set; } = new List<M_Warranty_Claim_Part>();
        public int TotalQty { get; set; }
    }

    /// <summary>
    /// One LR heading. Its ClaimId is the same kind of key held on M_Warranty_Claim_Details and
    /// M_Warranty_Claim_Part, so headings, claims and parts can be grouped by claim.
    /// </summary>
    public class M_process_Heading
    {
        public int ProcessLRId { get; set; }
        public string ProcessLRNo { get; set; }
        public string LrDate { get; set; }
        public int NoOfCases { get; set; }
        public string Transporter { get; set; }
        public int ClaimId { get; set; }      //Added in 15528
    }


    /// <summary>
    /// Help resource for one language, pairing LanguageId and LanguageName with a video URL and a
    /// PDF URL.
    /// </summary>
    public class WarrantyHelp
    {
        public int LanguageId { get; set; }
        public string VideoURL { get; set; }
        public string PdfURL { get; set; }
        public string LanguageName { get; set; }
    }

    public class M_Request_Regional
    {
        public string RoleCode { get; set; }
    }


    /// <summary>
    /// Credit/debit line that shares its first ten fields with WarrantySapRejection and adds
    /// PartialRejectionTaxInvoice, while that type adds a rejection code and reason. Qty is decimal
    /// here, unlike the int Qty on part lines.
    /// </summary>
    public class WarrantyCreditDebit

    {
        public string CredtDebitNo { get; set; }
        public string CredtDebitDate { get; set; }
        public decimal Amount { get; set; }
        public string TaxInvoiceNo { get; set; }
        public decimal Qty { get; set; }
        public string ClaimNo { get; set; }
        public string ClaimDate { get; set; }

        public decimal GrandTotal { get; set; }

        public string Part { get; set; }
        public string PartDescription { get; set; }
        public string PartialRejectionTaxInvoice { get; set; }
    }

    public class WarrantySapRejection
    {
        public string CredtDebitNo { get; set; }
        public string CredtDebitDate { get; set; }
        public decimal Amount { get; set; }
        public string TaxInvoiceNo { get; set; }
        public decimal Qty { get; set; }
        public string ClaimNo { get; set; }
        public string ClaimDate { get; set; }

        public decimal GrandTotal { get; set; }

        public string Part { get; set; }
        public string PartDescription { get; set; }

        public string RejectedCode { get; set; }
        public string RejectedReason { get; set; }
    }

    /// <summary>
    /// Has the same two fields as M_Get_Warranty_Claim_PDF but is a separate type, so the two
    /// requests can be told apart by type.
    /// </summary>
    public class M_Get_Warranty_Tax_Invoice_PDF : M_BaseData
    {
        public int ClaimId { get; set; }
        public int PdfType { get; set; }
    }
    #endregion
}

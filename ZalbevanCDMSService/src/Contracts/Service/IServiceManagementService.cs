/*
 * Declares the operation set that a service-management implementation exposes: job cards, tractor
 * and machinery receiving, PDI, readiness, follow-ups, invoices, warranty claims, packing slips,
 * LR processing, stock and OEM complaints. Most members take one request model and return either a
 * single response or a list of responses. Many also hand back extra results through ref
 * parameters. Several are paired: a method fetching details yields a file name and email, and a
 * matching Update…PDF method takes the same request type plus a file name. The interface fixes
 * only these signatures, not any state or order of calls.
 */
using System;
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sync;

namespace Zalbevan.CDMS.Service.Contracts.Service
{
    /// <summary>
    /// Every member must be implemented. Because ref is used instead of out, a caller must assign
    /// each ref variable before the call, and the callee may read it as well as overwrite it.
    /// </summary>
    public interface IServiceManagementService
    {
        List<M_GetServiceJobCardsResponse> GetServiceJobCards(M_Get_JobCards_Request request);
        /// <summary>
        /// The ref int output lets the method return a second integer alongside the list without
        /// changing the return type.
        /// </summary>
        List<M_GetTractorCustomerDetailsResponse> GetTractorCustomerDetails(M_GetTractorCustomerDetails request, ref int output);
        /// <summary>
        /// Stage 1, stage 2 and close operations each accept a list of request models and return a
        /// list of response models, so one call can carry several records.
        /// </summary>
        List<M_SaveServiceJobCardStage1Response> SaveServiceJobCardStage1(List<M_SaveServiceJobCardStage1> request);
        List<M_SaveServiceJobCardStage2Response> SaveServiceJobCardStage2(List<M_SaveServiceJobCardStage2> request);
        List<M_CloseServiceJobCardStage2Response> CloseServiceJobCardStage2(List<M_CloseServiceJobCardStage2> request);

        List<M_GetServiceInvoicesResponse> GetServiceInvoices(M_GetServiceInvoices request);
        List<M_SaveServiceInvoiceResponse> SaveServiceInvoice(List<M_SaveServiceInvoice> request);
        List<M_Material> GetSparesStock(M_BaseData request);
        List<M_GetTractorPastServiceHistResponse> GetTractorPastServiceHist(M_GetTractorCustomerDetails request);
        /// <summary>
        /// The int result is the only feedback from this call; the interface gives it no fixed
        /// meaning.
        /// </summary>
        int AddServiceJobCardStage1Complaint(M_AddServiceJobCardStage1Complaint request);

        int AddServiceJobCardStage1Accessory(M_AddServiceJobCardStage1Accessory request);
        /// <summary>
        /// This returns a single response rather than a list, and reports both an integer and a
        /// dealer code through ref.
        /// </summary>
        M_GetTractorReceivingDetailsResponse GetTractorReceivingDetails(M_GetTractorCustomerDetails request, ref int output,ref string dealer_code);
        int SaveTractorReceiving(M_SaveTractorReceiving request);
        List<M_GetPdiDetailsResponse> GetPDIList(M_GetPdiDetails request);
        M_AddServiceJobCardResponse AddServicePDI(M_AddServiceJobCard request);
        List<M_GetReadinessDetailsResponse> GetReadinessList(M_GetReadinessDetails request);
        M_AddServiceReadinessResponse SaveServiceReadiness(M_AddServiceReadiness request);

        List<M_GetFollowupsDetailsResponse> GetFollowupsList(M_GetFollowupsDetails request);
        M_AddFollowupResponse SaveFollowup(M_AddFollowup request);

        /// <summary>
        /// Together with UpdatePDIPDF below, this forms a pair: the pdf_name handed back here is a
        /// string that can be passed straight into the update call with the same request object.
        /// </summary>
        M_PDI_Details GetPDIDetails(M_GetPDIPDF request, ref int output, ref string pdf_name,ref string email);
        int UpdatePDIPDF(M_GetPDIPDF request,string pdf_name);

        /// <summary>
        /// This has the same detail-plus-update pairing as the PDI members, using M_GetJobcardPDF
        /// for both calls.
        /// </summary>
        M_Jobcard_Details GetJobcardDetails(M_GetJobcardPDF request, ref int output, ref string pdf_name, ref string email);
        int UpdateJobcardPDF(M_GetJobcardPDF request, string pdf_name);
        /// <summary>
        /// This reuses the M_GetServiceInvoices request type that GetServiceInvoices takes, but
        /// returns receipt models and an extra integer.
        /// </summary>
        List<M_ServiceInvoiceReceipt> GetServiceInvoiceReceipts(M_GetServiceInvoices request, ref int output);
        List<M_Non_PDI_Tractor> GetNonPDIList(M_Get_Non_PDI_Request request);
        List<M_PDI_Jobcard_Response> SavePDIJobcard(M_PDI_Jobcard_Request request);
        int NewTractorCustomer(M_New_Tractor_Customer_Request request, ref string message);
        /// <summary>
        /// These list-in, list-out saves return their results and also set a ref integer, unlike
        /// SaveServiceJobCardStage2 above.
        /// </summary>
        List<M_SaveServiceJobCardStage2Response> SaveJobcardStage2(List<M_SaveJobcardStage2> request, ref int output);
        List<M_CloseServiceJobCardStage2Response> SaveJobcardClose(List<M_SaveJobcardClose> request, ref int output);
        /// <summary>
        /// This returns invoice details and pairs with UpdateInvoicePDF, which takes the same
        /// request type and the file name.
        /// </summary>
        M_JobcardInvoice_Details GetInvoiceDetails(M_JobcardInvoicePDF_Request request, ref int output, ref string pdf_name, ref string email);
        int UpdateInvoicePDF(M_JobcardInvoicePDF_Request request, string pdf_name);
        List<M_StockTransfer> GetStockTransfers(M_GetStockTransfer_Request request, ref int output);
        int DeleteJocardFile(M_DeleteJobcardFileRequest request);

        /// <summary>
        /// Each warranty, packing slip and LR member from here on reports an extra integer through
        /// ref output.
        /// </summary>
        List<M_Save_Warranty_Claim_Response> SaveWarrantyClaim(M_Save_Warranty_Claim_Request request, ref int output);
        List<M_Warranty_Claim_History> WarrantyClaimHistory(M_Get_Warranty_Claim_History_Request request, ref int output);
        /// <summary>
        /// This follows the same detail-and-file pattern as the other detail fetches, but adds a
        /// fifth ref value, rcv_ctg, which the caller must also initialise.
        /// </summary>
        M_Tractor_Receive_Details GetTractorReceiveDetails(M_Get_Tractor_Receive_PDF request, ref int output, ref string pdf_name, ref string email, ref string rcv_ctg);
        int UpdateTractorReceivePDF(M_Get_Tractor_Receive_PDF request, string pdf_name);
        List<M_Tractor_Quick_Stock> TractorQuickStock(M_Get_Tractor_Quick_Stock_Request request, ref int output);
        List<M_Tractor_Received> TractorReceived(M_Get_Tractor_Received_Request request, ref int output);
        List<M_Claim_With_Part> PackingSlipClaimSearch(M_PackingSlip_Claim_Search_Request request, ref int output);
        List<M_Save_Packing_Slip_Response> SavePackingSlip(M_Save_Packing_Slip_Request request, ref int output);
        List<M_Packing_Slip_History> PackingSlipHistory(M_Get_Packing_Slip_History_Request request, ref int output);
        List<M_ProcessLR_Claim> ProcessLRClaimSearch(M_ProcessLR_Claim_Search_Request request, ref int output);
        List<M_Save_Process_LR_Response> SaveProcessLR(M_Save_Process_LR_Request request, ref int output);
        List<M_Process_LR_History> ProcessLRHistory(M_Get_Process_LR_History_Request request, ref int output);
        /// <summary>
        /// The warranty claim and warranty tax invoice members each form a fetch-and-update pair
        /// keyed by their own request type.
        /// </summary>
        M_Warranty_Claim_Details GetWarrantyClaimDetails(M_Get_Warranty_Claim_PDF request, ref int output, ref string pdf_name, ref string email);
        int UpdateWarrantyClaimPDF(M_Get_Warranty_Claim_PDF request, string pdf_name);
        M_Warranty_Tax_Invoice_Details GetWarrantyTaxInvoiceDetails(M_Get_Warranty_Tax_Invoice_PDF request, ref int output, ref string pdf_name, ref string email);
        int UpdateWarrantyTaxInvoicePDF(M_Get_Warranty_Tax_Invoice_PDF request, string pdf_name);
        List<M_Tractor_Received> GetNonRecievedTractors(M_Get_Tractor_Received_Request request, ref int output);
        M_AddFollowupResponse SaveNoShowFollowup(M_AddNoShowFollowup request);
        /// <summary>
        /// This returns PDF data for the LR history request type. No Update method in this
        /// interface takes that request type.
        /// </summary>
        M_Process_LR_PDF ProcessLRPDF(M_Get_Process_LR_History_Request request, ref int output, ref string pdf_name, ref string email);
        /// <summary>
        /// This takes no input. The next member takes only a role code. Both return lists of the
        /// same WarrantyHelp type.
        /// </summary>
        List<WarrantyHelp> GETWarrantyHelp();
        List<WarrantyHelp> GETRegionalLang(string RoleCode);
        int SaveJobcardPdiAttachments(M_AddServiceJobCardPDI request);
        /// <summary>
        /// This declares a stage 2 operation that takes the stage 1 complaint request model, so
        /// both complaint members share one input type.
        /// </summary>
        int AddServiceJobCardStage2Complaint(M_AddServiceJobCardStage1Complaint request);
        List<M_SaveServiceJobCardStage1Response> SaveServiceJobCardStage1New(List<M_SaveServiceJobCardStage1> request);
        List<M_GetServiceJobCardsResponse> GetServiceJobCardsNew(M_Get_JobCards_Request request);
        /// <summary>
        /// This variant reports five values besides the list: the integer output plus dealer code,
        /// billing date, job card number and installer name. The next overload drops the billing
        /// date.
        /// </summary>
        List<M_GetTractorCustomerDetailsResponse> GetTractorCustomerDetailsNew(M_GetTractorCustomerDetails request, ref int output,ref string DealerCode, ref string BillingDate, ref string JobcardNo, ref string InstallerName);
        List<M_GetTractorCustomerDetailsResponse> GetTractorCustomerDetail(M_GetTractorCustomerDetails request, ref int output, ref string DealerCode, ref string JobcardNo, ref string InstallerName);
        List<M_GetServiceInvoicesResponse> GetServiceInvoicesNew(M_GetServiceInvoices request);
        List<M_SaveServiceInvoiceResponse> SaveServiceInvoiceNew(List<M_SaveServiceInvoice> request);
        List<M_SaveServiceJobCardStage2Response> SaveJobcardStage2_close_New(List<M_SaveJobcardStage2> request, ref int output);
        /// <summary>
        /// Adding jobs at invoice time returns the resulting jobs and sublets. The matching delete
        /// further down returns an int and hands back a detail number through ref.
        /// </summary>
        List<M_GetJobsAndSublets> SaveJobcardJobsAtInvoiceNew(List<M_SaveJobcardStage2> request, ref int output);
        int DeleteJobcardJobsAtInvoiceNew(M_DeleteJobsAtInvoiceRequest request, ref string detail_no);
        /// <summary>
        /// This is the only job-card query here that takes the M_Get_JobCards_Request_enh request
        /// type.
        /// </summary>
        List<M_GetServiceJobCardsResponse> GetServiceJobCardsById(M_Get_JobCards_Request_enh request);

        List<M_GetServiceJobCardsListResponse> GetServiceJobCardsList(M_Get_JobCards_Request request);
        /// <summary>
        /// Both dates are nullable, so a caller may pass null for either bound. The single response
        /// here is the same type that the list method above returns in bulk.
        /// </summary>
        M_GetServiceJobCardsListResponse GetServiceJobCardsCount(M_Get_JobCards_Request request, DateTime? FromDate, DateTime? Todate);

        M_SummaryReportDetailsByDealerCodeResponse GetSummaryReportDetailsByDealerCode(M_SummaryReportDetails_By_DealerCode request);
        List<M_MonthlyDealerReport_Response> GetServiceMonthlyReport(M_MonthlyDealerReport_request request);

        /// <summary>
        /// Unlike most members, these take a plain dealer id or nothing at all, not a request
        /// model.
        /// </summary>
        M_DealerInfo GetDealerDetail(int DealerId);
        M_EmailContent GetReportEmailContent();
        //Machinery
        M_GetTractorReceivingDetailsResponse GetTractorReceivingDetailsMachinery(M_GetTractorCustomerDetails request, ref int output, ref string dealer_code);
        int SaveTractorReceivingMachinery(M_SaveTractorReceiving request);
        List<M_Tractor_Received> MachineryReceived(M_Get_Tractor_Received_Request request, ref int output);
        List<M_GetPdiDetailsResponse> GetMachineryPDIList(M_GetPdiDetails request);
        M_PDI_Details GetMachineryPDIDetails(M_GetPDIPDF request, ref int output, ref string pdf_name, ref string email);
        List<M_Non_PDI_Tractor> GetMachineryNonPDIList(M_Get_Non_PDI_Request request);
        M_AddServiceJobCardResponse AddMachineryServicePDI(M_AddServiceJobCard request);
        List<M_PDI_Jobcard_Response> SaveMachineryPDIJobcard(M_PDI_Jobcard_Request request);
        int SaveMachineryJobcardPdiAttachments(M_AddServiceJobCardPDI request);

        /// <summary>
        /// This is keyed by a bare model id and returns checklist entries rather than a response
        /// wrapper.
        /// </summary>
        List<M_Machinery_PDI_Checklist> MachineryPDIList(int ModelId);

        List<M_Tractor_Received> GetNonRecievedMachinery(M_Get_Tractor_Received_Request request, ref int output);
        /// <summary>
        /// Compared with GetTractorCustomerDetailsNew, this omits the installer name ref parameter.
        /// </summary>
        List<M_GetTractorCustomerDetailsResponse> GetMachineryCustomerDetailsNew(M_GetTractorCustomerDetails request, ref int output, ref string DealerCode, ref string BillingDate, ref string JobcardNo);
        List<M_GetServiceJobCardsResponse> GetServiceJobCardsNewMachinery(M_Get_JobCards_Request request);
        List<M_GetServiceJobCardsResponse> GetServiceJobCardsByIdMachinery(M_Get_JobCards_Request_enh request);
        List<M_GetServiceJobCardsListResponse> GetServiceJobCardsListMachinery(M_Get_JobCards_Request request);
        List<M_SaveServiceJobCardStage1Response> SaveServiceJobCardStage1NewMachinery(List<M_SaveServiceJobCardStage1> request);
        List<M_GetServiceInvoicesResponse> GetServiceInvoicesMachinery(M_GetServiceInvoices request);
        List<M_SaveServiceInvoiceResponse> SaveServiceInvoiceMachinery(List<M_SaveServiceInvoice> request);
        /// <summary>
        /// The jobs-at-invoice add and delete pair repeats the signatures of the non-machinery
        /// versions exactly.
        /// </summary>
        List<M_GetJobsAndSublets> SaveJobcardJobsAtInvoiceNewMachinery(List<M_SaveJobcardStage2> request, ref int output);
        int DeleteJobcardJobsAtInvoiceNewMachinery(M_DeleteJobsAtInvoiceRequest request, ref string detail_no);
        M_JobcardInvoice_Details GetInvoiceDetailsMachinery(M_JobcardInvoicePDF_Request request, ref int output, ref string pdf_name, ref string email);
        List<M_Save_Warranty_Claim_Response> SaveWarrantyClaimMachinery(M_Save_Warranty_Claim_Request request, ref int output);
        List<M_Warranty_Claim_History> WarrantyClaimHistoryMachinery(M_Get_Warranty_Claim_History_Request request, ref int output);
        List<M_Model> GetModelMaster(M_BaseData request);
        List<M_SaveServiceJobCardStage2Response> SaveJobcardStage2_close_New_Machinery(List<M_SaveJobcardStage2> request, ref int output);
        /// <summary>
        /// Customer creation returns an int and a message through ref. The same shape appears in
        /// NewTractorCustomer, NewFMCustomer and UpdateCustomerJobcard.
        /// </summary>
        int NewMachineryCustomer(M_New_Tractor_Customer_Request request, ref string message);
        M_Jobcard_Details GetJobcardDetailsMachinery(M_GetJobcardPDF request, ref int output, ref string pdf_name, ref string email);
        int SaveSpareReceiving(M_SaveTractorReceiving request);

        /// <summary>
        /// This is a single request and a single response with no ref values.
        /// </summary>
        M_validate_Appointment_Response ValidateAppointment(M_validate_Appointment request);

        
        /// <summary>
        /// These FM members reuse the request and response models of their tractor counterparts.
        /// </summary>
        List<M_ServiceInvoiceReceipt> GetFMServiceInvoiceReceipts(M_GetServiceInvoices request, ref int output);
        List<M_GetReadinessDetailsResponse> GetFMReadinessList(M_GetReadinessDetails request);
        M_AddServiceReadinessResponse SaveFMServiceReadiness(M_AddServiceReadiness request);
        List<M_GetTractorCustomerDetailsResponse> GetFMCustomerDetails(M_GetTractorCustomerDetails request, ref int output);
        int UpdateCustomerJobcard(M_Save_Service_Customer_Request request, ref string message);
        int NewFMCustomer(M_New_Tractor_Customer_Request request, ref string message);
        List<M_StockTransfer> GetStockTransfersFM(M_GetStockTransfer_Request request, ref int output);

        /// <summary>
        /// Saving LR and claim files returns only an int. FM_SaveClaimFile below has the identical
        /// signature.
        /// </summary>
        int SaveProcessLrFile(M_Process_LR_File_Request request);
        int SaveClaimFile(M_Save_Warranty_Claim_File_Request request);
        DealerEivoiceEligiblity DealerEligibilityCheckService(M_UserDetails userDetails);
        /// <summary>
        /// The ref int id lets the caller receive an identifier alongside the int result.
        /// </summary>
        int SaveOEMComplaints(OEMRequest request, ref int id);
        List<OEMGet> GetOEMComplaint(OEMResponce responce, ref int output);
        M_OEM_Complaint_Details GetOEMComplaintDetails(SavedOEMId req, ref int output, ref string pdf_name, ref string email);
        /// <summary>
        /// Both members take the same search string and dealer id. The first returns a list of
        /// report rows, and ExcelDownload returns a single M_OEM_Report_Details.
        /// </summary>
        List<M_OEM_Report_Details> GetJobCardOEMReport(string search, int DealerId);
        M_OEM_Report_Details ExcelDownload(string search, int DealerId);
        M_Jobcard_Details FM_GetJobcardDetails(M_GetJobcardPDF request, ref int output, ref string pdf_name, ref string email);
        M_Warranty_Claim_Details FM_GetWarrantyClaimDetails(M_Get_Warranty_Claim_PDF request, ref int output, ref string pdf_name, ref string email);
        int FM_SaveClaimFile(M_Save_Warranty_Claim_File_Request request);
        /// <summary>
        /// This takes only an integer tractor id and reuses the readiness response type.
        /// </summary>
        M_AddServiceReadinessResponse SaveFollowupCounts(int tractorid);
        List<M_JobcardPDIResponse> GetJobcardPDIList(M_BaseData request);
        /// <summary>
        /// The three follow-up queries share one request type and one list response type.
        /// </summary>
        List<M_GetFollowupsDetailsResponse> GetServiceFollowUps(M_GetFollowupsDetails request);
        List<M_GetFollowupsDetailsResponse> GetNoShowTractors(M_GetFollowupsDetails request);
        List<M_GetFollowupsDetailsResponse> GetMissedServiceTractors(M_GetFollowupsDetails request);
        List<M_ServiceHistory> GetServiceHistory(ServiceHistory request);
        List<string> GetPurchaseOrderInTransit(int dealerId);
        /// <summary>
        /// This takes a document number as a plain string. GetPurchaseOrderInTransit above returns
        /// plain strings for a dealer id.
        /// </summary>
        List<M_PurchaseOrderRecieving> GetPODetailsByDocNo(string docNo);
        List<M_EligibleChassisResponse> GetEligibleChassisForJobcard(M_EligibleChassisRequest request);
        /// <summary>
        /// With a void return, a caller gets no result value from this call; any failure can reach
        /// it only as an exception.
        /// </summary>
        void UpdateDispatchStatus(int trn_dispatch_id);
    }
}

using SAT = Zalbevan.CDMS.BusinessModel.Service;
using SAR = Zalbevan.CDMS.Service.Contracts.Service;
using REP = Zalbevan.CDMS.Repository.Contracts.Service;
using SAP = Zalbevan.CDMS.BusinessModel.Sync;
using System.Collections.Generic;
using System;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.Service.Service
{
    /// <summary>
    /// Service Main Manager Service
    /// </summary>
    public class ServiceManagementService : SAR.IServiceManagementService
    {
        /// <summary>
        /// The only state this class holds. It is assigned once, in the constructor, and every
        /// member dereferences it, so an instance works only if it was built with a non-null
        /// repository.
        /// </summary>
        private REP.IServiceManagementRepository _serviceManagementRepository;

        /// <summary>
        /// Service Main Manager Refrence Pool
        /// </summary>
        /// <param name="serviceManagementRepository">IServiceManagementRepository</param>
        public ServiceManagementService(REP.IServiceManagementRepository serviceManagementRepository)
        {
            // The repository is stored as given, with no check or copy. Every call made through
            // this service reaches this one instance, so its lifetime and thread use are decided
            // by whoever builds the service.
            _serviceManagementRepository = serviceManagementRepository;
        }

        /// <summary>
        /// Get List of Tractor Service Jobcard for Service Adivsor
        /// </summary>
        /// <param name="request">M_Get_JobCards_Request</param>
        /// <returns>List<M_GetServiceJobCards></returns>
        public List<SAT.M_GetServiceJobCardsResponse> GetServiceJobCards(SAT.M_Get_JobCards_Request request)
        {
            // Like every member of this class, this only forwards the call. The request is not
            // checked, and the repository's result or exception reaches the caller unchanged.
            return _serviceManagementRepository.GetServiceJobCards(request);
        }

        /// <summary>
        /// Get Tractor Details By Chasis No or Engine No
        /// </summary>
        /// <param name="request">M_GetTractorCustomerDetails</param>
        /// <param name="output">out int output</param>
        /// <returns>List<M_GetTractorCustomerDetailsResponse></returns>
        public List<SAT.M_GetTractorCustomerDetailsResponse> GetTractorCustomerDetails(SAT.M_GetTractorCustomerDetails request, ref int output)
        {
            // output is passed by reference to the repository and is not read or changed here.
            // Whatever the repository writes into it is what the caller sees.
            return _serviceManagementRepository.GetTractorCustomerDetails(request, ref output);
        }

        /// <summary>
        /// Save Service Jobcard Service Advisor Stage 1
        /// </summary>
        /// <param name="request">List<M_SaveServiceJobCardStage1></param>
        /// <returns>List<M_SaveServiceJobCardStage1Response></returns>
        public List<SAT.M_SaveServiceJobCardStage1Response> SaveServiceJobCardStage1(List<SAT.M_SaveServiceJobCardStage1> request)
        {
            return _serviceManagementRepository.SaveServiceJobCardStage1(request);
        }

        /// <summary>
        /// Save Service Jobcard Service Advisor Stage 2
        /// </summary>
        /// <param name="request">List<M_SaveServiceJobCardStage2></param>
        /// <returns>List<M_SaveServiceJobCardStage2Response></returns>
        public List<SAT.M_SaveServiceJobCardStage2Response> SaveServiceJobCardStage2(List<SAT.M_SaveServiceJobCardStage2> request)
        {
            return _serviceManagementRepository.SaveServiceJobCardStage2(request);
        }

        /// <summary>
        /// Get Sparess Stock to Dealer to link Jobcard
        /// </summary>
        /// <param name="request">M_BaseData</param>
        /// <returns>List<M_Material></returns>
        public List<SAP.M_Material> GetSparesStock(M_BaseData request)
        {
            return _serviceManagementRepository.GetSparesStock(request);
        }

        /// <summary>
        /// Close Service Jobcard Stage 2
        /// </summary>
        /// <param name="request">List<M_CloseServiceJobCardStage2></param>
        /// <returns>List<M_CloseServiceJobCardStage2Response></returns>
        public List<SAT.M_CloseServiceJobCardStage2Response> CloseServiceJobCardStage2(List<SAT.M_CloseServiceJobCardStage2> request)
        {
            return _serviceManagementRepository.CloseServiceJobCardStage2(request);
        }

        /// <summary>
        /// Get List of Tractor Service Invoices Jobcard for Service Adivsor
        /// </summary>
        /// <param name="request">M_GetServiceInvoices</param>
        /// <returns>List<M_GetServiceInvoices></returns>
        public List<SAT.M_GetServiceInvoicesResponse> GetServiceInvoices(M_GetServiceInvoices request)
        {
            return _serviceManagementRepository.GetServiceInvoices(request);
        }

        /// <summary>
        /// Save Service Jobcard Service Advisor Invoice
        /// </summary>
        /// <param name="request">List<SAT.M_SaveServiceInvoice></param>
        /// <returns>List<SAT.M_SaveServiceInvoiceResponse></returns>
        public List<SAT.M_SaveServiceInvoiceResponse> SaveServiceInvoice(List<SAT.M_SaveServiceInvoice> request)
        {
            return _serviceManagementRepository.SaveServiceInvoice(request);
        }
       
        /// <summary>
        /// Get Tractor Service History
        /// </summary>
        /// <param name="request">M_GetTractorPastServiceHist</param>
        /// <returns>List<M_GetTractorPastServiceHist></returns>
        public List<SAT.M_GetTractorPastServiceHistResponse> GetTractorPastServiceHist(SAT.M_GetTractorCustomerDetails request)
        {
            return _serviceManagementRepository.GetTractorPastServiceHist(request);
        }

        /// <summary>
        /// Add Service Jobcard Stage1 Complaint
        /// </summary>
        /// <param name="request">M_AddServiceJobCardStage1Complaint</param>
        /// <returns>int</returns>
        public int AddServiceJobCardStage1Complaint(SAT.M_AddServiceJobCardStage1Complaint request)
        {
            return _serviceManagementRepository.AddServiceJobCardStage1Complaint(request);
        }

        /// <summary>
        /// Add Service Jobcard Stage1 Accessor
        /// </summary>
        /// <param name="request">M_AddServiceJobCardStage1Accessory</param>
        /// <returns>int</returns>
        public int AddServiceJobCardStage1Accessory(SAT.M_AddServiceJobCardStage1Accessory request)
        {
            return _serviceManagementRepository.AddServiceJobCardStage1Accessory(request);
        }

        /// <summary>
        /// Get Tractor Recieving Details
        /// </summary>
        /// <param name="request">M_GetTractorCustomerDetails</param>
        /// <param name="output">int</param>
        /// <param name="dealer_code">string</param>
        /// <returns>M_GetTractorReceivingDetailsResponse</returns>
        public SAT.M_GetTractorReceivingDetailsResponse GetTractorReceivingDetails(SAT.M_GetTractorCustomerDetails request, ref int output, ref string dealer_code)
        {
            // output and dealer_code go to the repository by reference. The caller gets the
            // repository's values for both along with the returned details, and the caller's
            // starting values reach the repository unchanged.
            return _serviceManagementRepository.GetTractorReceivingDetails(request, ref output, ref dealer_code);
        }


        /// <summary>
        /// Save Tractor Recieving Details
        /// </summary>
        /// <param name="request">M_SaveTractorReceiving</param>
        /// <returns>int</returns>
        public int SaveTractorReceiving(SAT.M_SaveTractorReceiving request)
        {
            return _serviceManagementRepository.SaveTractorReceiving(request);
        }

        /// <summary>
        /// Get List of Tractor for PDI Process
        /// </summary>
        /// <param name="request">M_GetPdiDetails</param>
        /// <returns>List<M_GetPdiDetailsResponse></returns>
        public List<SAT.M_GetPdiDetailsResponse> GetPDIList(SAT.M_GetPdiDetails request)
        {
            return _serviceManagementRepository.GetPDIList(request);
        }

        /// <summary>
        /// Add Tractor PDI
        /// </summary>
        /// <param name="request">M_AddServiceJobCard</param>
        /// <returns>M_AddServiceJobCardResponse</returns>
        public SAT.M_AddServiceJobCardResponse AddServicePDI(SAT.M_AddServiceJobCard request)
        {
            return _serviceManagementRepository.AddServicePDI(request);
        }
        /// <summary>
        /// Get List of Tractor for Tractor Readiness Process
        /// </summary>
        /// <param name="request">M_GetReadinessDetails</param>
        /// <returns>List<M_GetReadinessDetailsResponse></returns>
        public List<SAT.M_GetReadinessDetailsResponse> GetReadinessList(SAT.M_GetReadinessDetails request)
        {
            return _serviceManagementRepository.GetReadinessList(request);
        }

        /// <summary>
        /// Add Tractor Rediness
        /// </summary>
        /// <param name="request">M_AddServiceReadiness</param>
        /// <returns>M_AddServiceReadinessResponse</returns>
        public SAT.M_AddServiceReadinessResponse SaveServiceReadiness(SAT.M_AddServiceReadiness request)
        {
            return _serviceManagementRepository.SaveServiceReadiness(request);
        }

        /// <summary>
        /// Get List of Tractor for Follow up
        /// </summary>
        /// <param name="request">M_GetFollowupsDetails</param>
        /// <returns>List<M_GetFollowupsDetailsResponse></returns>
        public List<SAT.M_GetFollowupsDetailsResponse> GetFollowupsList(SAT.M_GetFollowupsDetails request)
        {
            return _serviceManagementRepository.GetFollowupsList(request);
        }

        /// <summary>
        /// Add Tractor Follow UP
        /// </summary>
        /// <param name="request">M_AddFollowup</param>
        /// <returns>M_AddFollowupResponse</returns>
        public SAT.M_AddFollowupResponse SaveFollowup(SAT.M_AddFollowup request)
        {
            return _serviceManagementRepository.SaveFollowup(request);
        }

        /// <summary>
        /// Get PDI Details
        /// </summary>
        /// <param name="request">M_GetPDIPDF</param>
        /// <param name="output">int</param>
        /// <param name="pdf_name">string</param>
        /// <returns>M_PDI_Details</returns>
        public SAT.M_PDI_Details GetPDIDetails(SAT.M_GetPDIPDF request, ref int output,ref string pdf_name,ref string email)
        {
            // output, pdf_name and email are all passed by reference. The repository's writes
            // reach the caller directly, and nothing here validates or defaults them.
            return _serviceManagementRepository.GetPDIDetails(request, ref output,ref pdf_name,ref email);
        }

        /// <summary>
        /// Update pdf name for PDI
        /// </summary>
        /// <param name="request">M_GetPDIPDF</param>
        /// <param name="pdf_name">string</param>
        /// <returns>int</returns>
        public int UpdatePDIPDF(SAT.M_GetPDIPDF request, string pdf_name)
        {
            // pdf_name is passed by value here, unlike the matching GetPDIDetails. The repository
            // cannot hand a changed name back through it; only the int result comes back.
            return _serviceManagementRepository.UpdatePDIPDF(request, pdf_name);
        }
        /// <summary>
        /// Get Jobcard Details
        /// </summary>
        /// <param name="request">M_GetJobcardPDF</param>
        /// <param name="output">int</param>
        /// <param name="pdf_name">string</param>
        /// <returns>M_Jobcard_Details</returns>
        public SAT.M_Jobcard_Details GetJobcardDetails(SAT.M_GetJobcardPDF request, ref int output, ref string pdf_name, ref string email)
        {
            // output, pdf_name and email are passed by reference, so the caller sees whatever the
            // repository sets. The pairing with UpdateJobcardPDF follows the same shape as the PDI
            // pair.
            return _serviceManagementRepository.GetJobcardDetails(request, ref output, ref pdf_name,ref email);
        }

        /// <summary>
        /// Update pdf name for Jobcard
        /// </summary>
        /// <param name="request">M_GetJobcardPDF</param>
        /// <param name="pdf_name">string</param>
        /// <returns>int</returns>
        public int UpdateJobcardPDF(SAT.M_GetJobcardPDF request, string pdf_name)
        {
            // pdf_name is passed by value; only the int result returns.
            return _serviceManagementRepository.UpdateJobcardPDF(request, pdf_name);
        }

        /// <summary>
        /// Get List of Tractor Service Invoices Jobcard for Service Adivsor
        /// </summary>
        /// <param name="request">M_GetServiceInvoices</param>
        /// <returns>List<M_GetServiceInvoices></returns>
        public List<SAT.M_ServiceInvoiceReceipt> GetServiceInvoiceReceipts(M_GetServiceInvoices request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.GetServiceInvoiceReceipts(request, ref output);
        }

        /// <summary>
        /// get non pdi grid list
        /// </summary>
        /// <param name="request">M_Get_Non_PDI_Request</param>
        /// <returns>List of M_Non_PDI_Tractor</returns>
        public List<M_Non_PDI_Tractor> GetNonPDIList(M_Get_Non_PDI_Request request)
        {
            return _serviceManagementRepository.GetNonPDIList(request);
        }

        /// <summary>
        /// Save Pdi jobcard
        /// </summary>
        /// <param name="request">M_PDI_Jobcard_Request</param>
        /// <returns>M_PDI_Jobcard_Response</returns>
        public List<M_PDI_Jobcard_Response> SavePDIJobcard(M_PDI_Jobcard_Request request)
        {
            return _serviceManagementRepository.SavePDIJobcard(request);
        }

        /// <summary>
        /// Register new customer 
        /// </summary>
        /// <param name="request">M_New_Tractor_Customer_Request</param>
        /// <param name="message">string</param>
        /// <returns>int</returns>
        public int NewTractorCustomer(M_New_Tractor_Customer_Request request, ref string message)
        {
            // message is passed by reference. The int result and the message text both come from
            // the repository call.
            return _serviceManagementRepository.NewTractorCustomer(request, ref message);
        }

        /// <summary>
        /// Save Jobcard Stage 2
        /// </summary>
        /// <param name="request">List<M_SaveJobcardStage2></param>
        /// <param name="output">int</param>
        /// <returns></returns>
        public List<SAT.M_SaveServiceJobCardStage2Response> SaveJobcardStage2(List<SAT.M_SaveJobcardStage2> request, ref int output)
        {
            // output is passed by reference alongside the list result. The list comes back exactly
            // as the repository builds it, so an empty or null list reaches the caller unchanged.
            return _serviceManagementRepository.SaveJobcardStage2(request, ref output);
        }
        /// <summary>
        /// Save Jobcard Stage 2 Close
        /// </summary>
        /// <param name="request">List<M_SaveJobcardClose></param>
        /// <param name="output">int</param>
        /// <returns></returns>
        public List<SAT.M_CloseServiceJobCardStage2Response> SaveJobcardClose(List<M_SaveJobcardClose> request, ref int output)
        {
            // Same pass-through shape as SaveJobcardStage2. The request list is handed over as is,
            // with no check here for null or empty input.
            return _serviceManagementRepository.SaveJobcardClose(request, ref output);
        }
        /// <summary>
        /// Get Invoice Details
        /// </summary>
        /// <param name="request">M_JobcardInvoicePDF_Request</param>
        /// <param name="output">int</param>
        /// <param name="pdf_name">string</param>
        /// <returns></returns>
        public M_JobcardInvoice_Details GetInvoiceDetails(M_JobcardInvoicePDF_Request request, ref int output, ref string pdf_name, ref string email)
        {
            // output, pdf_name and email are passed by reference to the repository and are not
            // inspected here.
            return _serviceManagementRepository.GetInvoiceDetails(request, ref output, ref pdf_name, ref email);
        }

        /// <summary>
        /// Update Invoice Details
        /// </summary>
        /// <param name="request">M_JobcardInvoicePDF_Request</param>
        /// <param name="pdf_name">string</param>
        /// <returns></returns>
        public int UpdateInvoicePDF(M_JobcardInvoicePDF_Request request, string pdf_name)
        {
            // pdf_name is passed by value; only the int result returns.
            return _serviceManagementRepository.UpdateInvoicePDF(request, pdf_name);
        }

        /// <summary>
        /// Get Stock Transfers
        /// </summary>
        /// <param name="request">M_GetStockTransfer_Request</param>
        /// <param name="output">int</param>
        /// <returns></returns>
        public List<M_StockTransfer> GetStockTransfers(M_GetStockTransfer_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.GetStockTransfers(request, ref output);
        }

        /// <summary>
        /// Delete Jobcard File
        /// </summary>
        /// <param name="request">M_DeleteJobcardFileRequest</param>
        /// <returns>int</returns>
        public int DeleteJocardFile(M_DeleteJobcardFileRequest request)
        {
            return _serviceManagementRepository.DeleteJocardFile(request);
        }
        /// <summary>
        /// Save Warranty Claim
        /// </summary>
        /// <param name="request">M_Save_Warranty_Claim_Request</param>
        /// <param name="output">int</param>
        /// <returns></returns>
        public List<M_Save_Warranty_Claim_Response> SaveWarrantyClaim(M_Save_Warranty_Claim_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.SaveWarrantyClaim(request, ref output);
        }

        /// <summary>
        /// Warranty Claim History
        /// </summary>
        /// <param name="request">M_Get_Warranty_Claim_History_Request</param>
        /// <param name="output">int</param>
        /// <returns></returns>
        public List<M_Warranty_Claim_History> WarrantyClaimHistory(M_Get_Warranty_Claim_History_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.WarrantyClaimHistory(request, ref output);
        }

        /// <summary>
        /// Get Tractor Receive Details
        /// </summary>
        /// <param name="request">M_Get_Tractor_Receive_PDF</param>
        /// <param name="output"></param>
        /// <param name="pdf_name"></param>
        /// <returns></returns>
        public M_Tractor_Receive_Details GetTractorReceiveDetails(M_Get_Tractor_Receive_PDF request, ref int output, ref string pdf_name, ref string email,ref string rcv_ctg)
        {
            // This takes five values: request by value, and output, pdf_name, email and rcv_ctg by
            // reference. Each reference value is whatever the repository leaves in it when the
            // call returns.
            return _serviceManagementRepository.GetTractorReceiveDetails(request, ref output, ref pdf_name, ref email,ref rcv_ctg);
        }

        /// <summary>
        /// Update Tractor Receive Details
        /// </summary>
        /// <param name="request"></param>
        /// <param name="pdf_name"></param>
        /// <returns></returns>
        public int UpdateTractorReceivePDF(M_Get_Tractor_Receive_PDF request, string pdf_name)
        {
            // pdf_name is passed by value; only the int result returns.
            return _serviceManagementRepository.UpdateTractorReceivePDF(request, pdf_name);
        }

        /// <summary>
        /// Tractor Quick Stock
        /// </summary>
        /// <param name="request"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        public List<M_Tractor_Quick_Stock> TractorQuickStock(M_Get_Tractor_Quick_Stock_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.TractorQuickStock(request, ref output);
        }

        /// <summary>
        /// Tractor Received list
        /// </summary>
        /// <param name="request">M_Get_Tractor_Received_Request</param>
        /// <param name="output">int</param>
        /// <returns></returns>
        public List<M_Tractor_Received> TractorReceived(M_Get_Tractor_Received_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.TractorReceived(request, ref output);
        }

        /// <summary>
        /// Packing Slip Claim Search
        /// </summary>
        /// <param name="request">M_PackingSlip_Claim_Search_Request</param>
        /// <returns></returns>
        public List<M_Claim_With_Part> PackingSlipClaimSearch(M_PackingSlip_Claim_Search_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.PackingSlipClaimSearch(request, ref output);
        }

        /// <summary>
        /// Save Packing Slip
        /// </summary>
        /// <param name="request">M_Save_Packing_Slip_Request</param>
        /// <returns>List<M_Save_Packing_Slip_Response></returns>
        public List<M_Save_Packing_Slip_Response> SavePackingSlip(M_Save_Packing_Slip_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.SavePackingSlip(request, ref output);
        }

        /// <summary>
        /// History Of Packing Slip
        /// </summary>
        /// <param name="request">M_Get_Packing_Slip_History_Request</param>
        /// <returns></returns>
        public List<M_Packing_Slip_History> PackingSlipHistory(M_Get_Packing_Slip_History_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.PackingSlipHistory(request, ref output);
        }

        /// <summary>
        /// Process LR Claim Search
        /// </summary>
        /// <param name="request">M_ProcessLR_Claim_Search_Request</param>
        /// <returns></returns>
        public List<M_ProcessLR_Claim> ProcessLRClaimSearch(M_ProcessLR_Claim_Search_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.ProcessLRClaimSearch(request, ref output);
        }

        /// <summary>
        /// Save Process LR Claim
        /// </summary>
        /// <param name="request">M_Save_Process_LR_Request</param>
        /// <returns>List<M_Save_Process_LR_Response></returns>
        public List<M_Save_Process_LR_Response> SaveProcessLR(M_Save_Process_LR_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.SaveProcessLR(request, ref output);
        }

        /// <summary>
        /// History of LR claim
        /// </summary>
        /// <param name="request">M_Get_Process_LR_History_Request</param>
        /// <returns></returns>
        public List<M_Process_LR_History> ProcessLRHistory(M_Get_Process_LR_History_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.ProcessLRHistory(request, ref output);
        }
        /// <summary>
        /// Get Warranty Claim Details
        /// </summary>
        /// <param name="request"></param>
        /// <param name="output"></param>
        /// <param name="pdf_name"></param>
        /// <returns></returns>
        public M_Warranty_Claim_Details GetWarrantyClaimDetails(M_Get_Warranty_Claim_PDF request, ref int output, ref string pdf_name, ref string email)
        {
            // output, pdf_name and email are passed by reference and forwarded untouched.
            return _serviceManagementRepository.GetWarrantyClaimDetails(request, ref output, ref pdf_name, ref email);
        }
        /// <summary>
        /// Update Warranty Claim PDF
        /// </summary>
        /// <param name="request"></param>
        /// <param name="pdf_name"></param>
        /// <returns></returns>
        public int UpdateWarrantyClaimPDF(M_Get_Warranty_Claim_PDF request, string pdf_name)
        {
            // pdf_name is passed by value; only the int result returns.
            return _serviceManagementRepository.UpdateWarrantyClaimPDF(request, pdf_name);
        }
        /// <summary>
        /// Get Warranty Tax Invoice Details
        /// </summary>
        /// <param name="request"></param>
        /// <param name="output"></param>
        /// <param name="pdf_name"></param>
        /// <returns></returns>
        public M_Warranty_Tax_Invoice_Details GetWarrantyTaxInvoiceDetails(M_Get_Warranty_Tax_Invoice_PDF request, ref int output, ref string pdf_name, ref string email)
        {
            // output, pdf_name and email are passed by reference and forwarded untouched.
            return _serviceManagementRepository.GetWarrantyTaxInvoiceDetails(request, ref output, ref pdf_name, ref email);
        }
        /// <summary>
        /// Update Warranty Tax Invoice PDF
        /// </summary>
        /// <param name="request"></param>
        /// <param name="pdf_name"></param>
        /// <returns></returns>
        public int UpdateWarrantyTaxInvoicePDF(M_Get_Warranty_Tax_Invoice_PDF request, string pdf_name)
        {
            // pdf_name is passed by value; only the int result returns.
            return _serviceManagementRepository.UpdateWarrantyTaxInvoicePDF(request, pdf_name);
        }
        /// <summary>
        /// Get Non Recieved Tractors
        /// </summary>
        /// <param name="request"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        public List<M_Tractor_Received> GetNonRecievedTractors(M_Get_Tractor_Received_Request request, ref int output)
        {
            // This takes the same request type as TractorReceived but forwards it to a separate
            // repository member. output is passed by reference.
            return _serviceManagementRepository.GetNonRecievedTractors(request, ref output);
        }

        /// <summary>
        /// Save No Show Follow up
        /// </summary>
        /// <param name="request">M_AddNoShowFollowup</param>
        /// <returns>M_AddFollowupResponse</returns>
        public SAT.M_AddFollowupResponse SaveNoShowFollowup(SAT.M_AddNoShowFollowup request)
        {
            return _serviceManagementRepository.SaveNoShowFollowup(request);
        }

        /// <summary>
        /// Process LR PDF
        /// </summary>
        /// <param name="request">M_Get_Process_LR_History_Request</param>
        /// <returns></returns>
        public M_Process_LR_PDF ProcessLRPDF(M_Get_Process_LR_History_Request request, ref int output, ref string pdf_name, ref string email)
        {
            // This takes the same request type as ProcessLRHistory, but forwards it to a different
            // repository member that also fills output, pdf_name and email by reference.
            return _serviceManagementRepository.ProcessLRPDF(request, ref output, ref pdf_name, ref email);
        }

        /// <summary>
        /// Get Warranty Help
        /// </summary>
        /// <returns></returns>
        public List<WarrantyHelp> GETWarrantyHelp()
        {
            return _serviceManagementRepository.GETWarrantyHelp();
        }

        /// <summary>
        /// Gets the list of all the Regional Languages available, if no rolecode supplied returns all regional languages
        /// </summary>
        /// <param name="RoleCode"></param>
        /// <returns></returns>
        public List<WarrantyHelp> GETRegionalLang(string RoleCode)
        {
            // RoleCode is forwarded as given, null or empty included. Any handling of a missing
            // role code happens in the repository.
            return _serviceManagementRepository.GETRegionalLang(RoleCode);

        }
        /// <summary>
        /// Save PDI CheckList
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public int SaveJobcardPdiAttachments(SAT.M_AddServiceJobCardPDI request)
        {
            return _serviceManagementRepository.SaveJobcardPdiAttachments(request);
        }

        /// <summary>
        /// Save incident fro jobcard Stage 2
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public int AddServiceJobCardStage2Complaint(SAT.M_AddServiceJobCardStage1Complaint request)
        {
            return _serviceManagementRepository.AddServiceJobCardStage2Complaint(request);
        }

        /// <summary>
        /// Save New Jobcard Stage 1 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<SAT.M_SaveServiceJobCardStage1Response> SaveServiceJobCardStage1New(List<SAT.M_SaveServiceJobCardStage1> request)
        {
            return _serviceManagementRepository.SaveServiceJobCardStage1New(request);
        }

        /// <summary>
        /// Get List of Tractor Service Jobcard for Service Adivsor
        /// </summary>
        /// <param name="request">M_Get_JobCards_Request</param>
        /// <returns>List<M_GetServiceJobCards></returns>
        public List<SAT.M_GetServiceJobCardsResponse> GetServiceJobCardsNew(SAT.M_Get_JobCards_Request request)
        {
            return _serviceManagementRepository.GetServiceJobCardsNew(request);
        }

        /// <summary>
        /// Get Tractor Details By Chasis No or Engine No
        /// </summary>
        /// <param name="request">M_GetTractorCustomerDetails</param>
        /// <param name="output">out int output</param>
        /// <returns>List<M_GetTractorCustomerDetailsResponse></returns>
        public List<SAT.M_GetTractorCustomerDetailsResponse> GetTractorCustomerDetailsNew(SAT.M_GetTractorCustomerDetails request, ref int output,ref string DealerCode, ref string BillingDate, ref string JobcardNo, ref string InstallerName)
        {
            // Five values besides request come back by reference: output, DealerCode, BillingDate,
            // JobcardNo and InstallerName. The list result and these values come from one
            // repository call, so they describe the same lookup.
            return _serviceManagementRepository.GetTractorCustomerDetailsNew(request, ref output,ref DealerCode,ref BillingDate,ref JobcardNo,ref InstallerName);
        }
        /// <summary>
        /// Get Tractor Details By Chasis No or Engine No
        /// </summary>
        /// <param name="request">M_GetTractorCustomerDetails</param>
        /// <param name="output">out int output</param>
        /// <returns>List<M_GetTractorCustomerDetailsResponse></returns>
        public List<SAT.M_GetTractorCustomerDetailsResponse> GetTractorCustomerDetail(SAT.M_GetTractorCustomerDetails request, ref int output, ref string DealerCode, ref string JobcardNo, ref string InstallerName)
        {
            // This is distinct from GetTractorCustomerDetails and GetTractorCustomerDetailsNew
            // even though the request type and summary match. Each one forwards to a different
            // repository member.
            return _serviceManagementRepository.GetTractorCustomerDetail(request, ref output, ref DealerCode, ref JobcardNo, ref InstallerName);
        }

        /// <summary>
        /// Get List of Tractor Service Invoices Jobcard for Service Adivsor
        /// </summary>
        /// <param name="request">M_GetServiceInvoices</param>
        /// <returns>List<M_GetServiceInvoices></returns>
        public List<SAT.M_GetServiceInvoicesResponse> GetServiceInvoicesNew(M_GetServiceInvoices request)
        {
            return _serviceManagementRepository.GetServiceInvoicesNew(request);
        }
        /// <summary>
        /// Save Jobcard Service Advisor Invoice
        /// </summary>
        /// <param name="request">List<SAT.M_SaveServiceInvoice></param>
        /// <returns>List<SAT.M_SaveServiceInvoiceResponse></returns>
        public List<SAT.M_SaveServiceInvoiceResponse> SaveServiceInvoiceNew(List<SAT.M_SaveServiceInvoice> request)
        {
            return _serviceManagementRepository.SaveServiceInvoiceNew(request);
        }

        /// <summary>
        /// Save Jobcard Stage 2 Close
        /// </summary>
        /// <param name="request">List<M_SaveJobcardStage2></param>
        /// <param name="output">int</param>
        /// <returns></returns>
        public List<SAT.M_SaveServiceJobCardStage2Response> SaveJobcardStage2_close_New(List<SAT.M_SaveJobcardStage2> request, ref int output)
        {
            // output is passed by reference; the request list is forwarded with no null or empty
            // check here.
            return _serviceManagementRepository.SaveJobcardStage2_close_New(request, ref output);
        }

        /// <summary>
        /// Save Jobcard Jobs and Sublets(CFIlter) at Invoice
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<SAT.M_GetJobsAndSublets> SaveJobcardJobsAtInvoiceNew(List<SAT.M_SaveJobcardStage2> request, ref int output)
        {
            // This returns the repository's jobs-and-sublets list. output is passed by reference.
            return _serviceManagementRepository.SaveJobcardJobsAtInvoiceNew(request, ref output);
        }

        /// <summary>
        /// Delete Jobcard Jobs and Sublets(CFIlter) at Invoice
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public int DeleteJobcardJobsAtInvoiceNew(SAT.M_DeleteJobsAtInvoiceRequest request, ref string detail_no)
        {
            // detail_no is passed by reference, so the caller receives the repository's value for
            // it along with the int result.
            return _serviceManagementRepository.DeleteJobcardJobsAtInvoiceNew(request, ref detail_no);
        }

        /// <summary>
        /// Get List of Tractor Service Jobcard for Service Adivsor
        /// </summary>
        /// <param name="request">M_Get_JobCards_Request</param>
        /// <returns>List<M_GetServiceJobCards></returns>
        public List<M_GetServiceJobCardsResponse> GetServiceJobCardsById(M_Get_JobCards_Request_enh request)
        {
            return _serviceManagementRepository.GetServiceJobCardsById(request);
        }

        /// <summary>
        /// Get List of Tractor Service Jobcard
        /// </summary>
        /// <param name="request">M_Get_JobCards_Request</param>
        /// <returns>List<M_GetServiceJobCards></returns>
        public List<SAT.M_GetServiceJobCardsListResponse> GetServiceJobCardsList(SAT.M_Get_JobCards_Request request)
        {
            return _serviceManagementRepository.GetServiceJobCardsList(request);
        }

        /// <summary>
        /// Get Summary Report Details By DealerCode
        /// </summary>
        /// <param name="request">String</param>
        /// <returns>M_SummaryReportDetailsByDealerCodeResponse</returns>
        public SAT.M_SummaryReportDetailsByDealerCodeResponse GetSummaryReportDetailsByDealerCode(SAT.M_SummaryReportDetails_By_DealerCode request)
        {
            return _serviceManagementRepository.GetSummaryReportDetailsByDealerCode(request);
        }

        /// <summary>
        /// Get Details of Service Monthly Report
        /// </summary>
        /// <param name="request">M_MonthlyServiceReport_request</param>
        public List<SAT.M_MonthlyDealerReport_Response> GetServiceMonthlyReport(SAT.M_MonthlyDealerReport_request request)
        {
            return _serviceManagementRepository.GetServiceMonthlyReport(request);
        }

        /// <summary>
        /// Get Dealer Details By Id
        /// </summary>
        /// <param name="DealerId"></param>
        /// <returns></returns>
        public SAT.M_DealerInfo GetDealerDetail(int DealerId)
        {
            // DealerId is forwarded with no range check here.
            return _serviceManagementRepository.GetDealerDetail(DealerId);
        }
        /// <summary>
        /// This takes no arguments; the returned content comes entirely from the repository.
        /// </summary>
        public M_EmailContent GetReportEmailContent()
        {
            return _serviceManagementRepository.GetReportEmailContent();
        }

        /// <summary>
        /// Get Jobcard count
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SAT.M_GetServiceJobCardsListResponse GetServiceJobCardsCount(SAT.M_Get_JobCards_Request request, DateTime? FromDate, DateTime? ToDate)
        {
            // FromDate and ToDate are nullable and are forwarded as given, null included. Any
            // meaning a null range has is decided by the repository.
            return _serviceManagementRepository.GetServiceJobCardsCount(request, FromDate, ToDate);
        }

        /// <summary>
        /// Get Machinery Recieving Details
        /// </summary>
        /// <param name="request"></param>
        /// <param name="output"></param>
        /// <param name="dealer_code"></param>
        /// <returns></returns>
        public SAT.M_GetTractorReceivingDetailsResponse GetTractorReceivingDetailsMachinery(SAT.M_GetTractorCustomerDetails request, ref int output, ref string dealer_code)
        {
            // output and dealer_code are passed by reference, as in GetTractorReceivingDetails,
            // but the call goes to the machinery repository member.
            return _serviceManagementRepository.GetTractorReceivingDetailsMachinery(request, ref output, ref dealer_code);
        }

        /// <summary>
        /// Save Machinery Recieving Details
        /// </summary>
        /// <param name="request">M_SaveTractorReceiving</param>
        /// <returns>int</returns>
        public int SaveTractorReceivingMachinery(SAT.M_SaveTractorReceiving request)
        {
            return _serviceManagementRepository.SaveTractorReceivingMachinery(request);
        }

        /// <summary>
        /// This is the machinery counterpart of TractorReceived. output is passed by reference.
        /// </summary>
        public List<M_Tractor_Received> MachineryReceived(M_Get_Tractor_Received_Request request, ref int output)
        {
            return _serviceManagementRepository.MachineryReceived(request, ref output);
        }

        /// <summary>
        /// Get List of Tractor for Machinery Dispatch
        /// </summary>
        /// <param name="request">M_GetPdiDetails</param>
        /// <returns>List<M_GetPdiDetailsResponse></returns>
        public List<SAT.M_GetPdiDetailsResponse> GetMachineryPDIList(SAT.M_GetPdiDetails request)
        {
            return _serviceManagementRepository.GetMachineryPDIList(request);
        }

        /// <summary>
        /// Get Machinery Dispatch Details
        /// </summary>
        /// <param name="request">M_GetPDIPDF</param>
        /// <param name="output">int</param>
        /// <param name="pdf_name">string</param>
        /// <returns>M_PDI_Details</returns>
        public SAT.M_PDI_Details GetMachineryPDIDetails(SAT.M_GetPDIPDF request, ref int output,ref string pdf_name,ref string email)
        {
            // output, pdf_name and email are passed by reference and forwarded untouched.
            return _serviceManagementRepository.GetMachineryPDIDetails(request, ref output,ref pdf_name,ref email);
        }

        /// <summary>
        /// get non machinery dispatch grid list
        /// </summary>
        /// <param name="request">M_Get_Non_PDI_Request</param>
        /// <returns>List of M_Non_PDI_Tractor</returns>
        public List<M_Non_PDI_Tractor> GetMachineryNonPDIList(M_Get_Non_PDI_Request request)
        {
            return _serviceManagementRepository.GetMachineryNonPDIList(request);
        }

        /// <summary>
        /// Add Machinery Dispatch
        /// </summary>
        /// <param name="request">M_AddServiceJobCard</param>
        /// <returns>M_AddServiceJobCardResponse</returns>
        public SAT.M_AddServiceJobCardResponse AddMachineryServicePDI(SAT.M_AddServiceJobCard request)
        {
            return _serviceManagementRepository.AddMachineryServicePDI(request);
        }

        /// <summary>
        /// Save Machinery Dispatch jobcard
        /// </summary>
        /// <param name="request">M_PDI_Jobcard_Request</param>
        /// <returns>M_PDI_Jobcard_Response</returns>
        public List<M_PDI_Jobcard_Response> SaveMachineryPDIJobcard(M_PDI_Jobcard_Request request)
        {
            return _serviceManagementRepository.SaveMachineryPDIJobcard(request);
        }

        /// <summary>
        /// Save Machinery PDI CheckList
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public int SaveMachineryJobcardPdiAttachments(SAT.M_AddServiceJobCardPDI request)
        {
            return _serviceManagementRepository.SaveMachineryJobcardPdiAttachments(request);
        }

        public List<M_Machinery_PDI_Checklist> MachineryPDIList(int ModelId)
        {
            // ModelId is forwarded with no range check here.
            return _serviceManagementRepository.MachineryPDIList(ModelId);
        }

        /// <summary>
        /// Get Non Recieved Machinery
        /// </summary>
        /// <param name="request"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        public List<M_Tractor_Received> GetNonRecievedMachinery(M_Get_Tractor_Received_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.GetNonRecievedMachinery(request, ref output);
        }

        /// <summary>
        /// Get Machinery Customer Details By Frame No or Engine No
        /// </summary>
        /// <param name="request">M_GetTractorCustomerDetails</param>
        /// <param name="output">out int output</param>
        /// <returns>List<M_GetTractorCustomerDetailsResponse></returns>
        public List<SAT.M_GetTractorCustomerDetailsResponse> GetMachineryCustomerDetailsNew(SAT.M_GetTractorCustomerDetails request, ref int output, ref string DealerCode, ref string BillingDate, ref string JobcardNo)
        {
            // This is the machinery counterpart of GetTractorCustomerDetailsNew. It has no
            // InstallerName value; output, DealerCode, BillingDate and JobcardNo come back by
            // reference.
            return _serviceManagementRepository.GetMachineryCustomerDetailsNew(request, ref output,ref DealerCode,ref BillingDate,ref JobcardNo);
        }

        /// <summary>
        /// Get List of Machinery Service Jobcard for Service Adivsor
        /// </summary>
        /// <param name="request">M_Get_JobCards_Request</param>
        /// <returns>List<M_GetServiceJobCards></returns>
        public List<SAT.M_GetServiceJobCardsResponse> GetServiceJobCardsNewMachinery(SAT.M_Get_JobCards_Request request)
        {
            return _serviceManagementRepository.GetServiceJobCardsNewMachinery(request);
        }

        /// <summary>
        /// Get List of Machinery Service Jobcard By Id for Service Adivsor
        /// </summary>
        /// <param name="request">M_Get_JobCards_Request</param>
        /// <returns>List<M_GetServiceJobCards></returns>
        public List<SAT.M_GetServiceJobCardsResponse> GetServiceJobCardsByIdMachinery(SAT.M_Get_JobCards_Request_enh request)
        {
            return _serviceManagementRepository.GetServiceJobCardsByIdMachinery(request);
        }

        /// <summary>
        /// Get List of Machinery Service Jobcard
        /// </summary>
        /// <param name="request">M_Get_JobCards_Request</param>
        /// <returns>List<M_GetServiceJobCards></returns>
        public List<SAT.M_GetServiceJobCardsListResponse> GetServiceJobCardsListMachinery(SAT.M_Get_JobCards_Request request)
        {
            return _serviceManagementRepository.GetServiceJobCardsListMachinery(request);
        }

        /// <summary>
        /// Save Machinery Jobcard Stage 1 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<SAT.M_SaveServiceJobCardStage1Response> SaveServiceJobCardStage1NewMachinery(List<SAT.M_SaveServiceJobCardStage1> request)
        {
            return _serviceManagementRepository.SaveServiceJobCardStage1NewMachinery(request);
        }

        /// <summary>
        /// Get List of Machinery Service Invoices Jobcard for Service Adivsor
        /// </summary>
        /// <param name="request">M_GetServiceInvoices</param>
        /// <returns>List<M_GetServiceInvoices></returns>
        public List<SAT.M_GetServiceInvoicesResponse> GetServiceInvoicesMachinery(M_GetServiceInvoices request)
        {
            return _serviceManagementRepository.GetServiceInvoicesMachinery(request);
        }

        /// <summary>
        /// Save Machinery Jobcard Service Advisor Invoice
        /// </summary>
        /// <param name="request">List<SAT.M_SaveServiceInvoice></param>
        /// <returns>List<SAT.M_SaveServiceInvoiceResponse></returns>
        public List<SAT.M_SaveServiceInvoiceResponse> SaveServiceInvoiceMachinery(List<SAT.M_SaveServiceInvoice> request)
        {
            return _serviceManagementRepository.SaveServiceInvoiceMachinery(request);
        }

        /// <summary>
        /// Save Machinery Jobcard Jobs and Sublets(CFIlter) at Invoice
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<SAT.M_GetJobsAndSublets> SaveJobcardJobsAtInvoiceNewMachinery(List<SAT.M_SaveJobcardStage2> request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.SaveJobcardJobsAtInvoiceNewMachinery(request, ref output);
        }

        /// <summary>
        /// Delete Machinery Jobcard Jobs and Sublets(CFIlter) at Invoice
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public int DeleteJobcardJobsAtInvoiceNewMachinery(SAT.M_DeleteJobsAtInvoiceRequest request, ref string detail_no)
        {
            // detail_no is passed by reference and returns the repository's value.
            return _serviceManagementRepository.DeleteJobcardJobsAtInvoiceNewMachinery(request, ref detail_no);
        }

        /// <summary>
        /// Get Machinery Invoice Details
        /// </summary>
        /// <param name="request">M_JobcardInvoicePDF_Request</param>
        /// <param name="output">int</param>
        /// <param name="pdf_name">string</param>
        /// <returns></returns>
        public M_JobcardInvoice_Details GetInvoiceDetailsMachinery(M_JobcardInvoicePDF_Request request, ref int output, ref string pdf_name, ref string email)
        {
            // output, pdf_name and email are passed by reference and forwarded untouched.
            return _serviceManagementRepository.GetInvoiceDetailsMachinery(request, ref output, ref pdf_name, ref email);
        }

        /// <summary>
        /// Save Machinery Warranty Claim
        /// </summary>
        /// <param name="request">M_Save_Warranty_Claim_Request</param>
        /// <param name="output">int</param>
        /// <returns></returns>
        public List<M_Save_Warranty_Claim_Response> SaveWarrantyClaimMachinery(M_Save_Warranty_Claim_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.SaveWarrantyClaimMachinery(request, ref output);
        }

        /// <summary>
        /// Machinery Warranty Claim History
        /// </summary>
        /// <param name="request">M_Get_Warranty_Claim_History_Request</param>
        /// <param name="output">int</param>
        /// <returns></returns>
        public List<M_Warranty_Claim_History> WarrantyClaimHistoryMachinery(M_Get_Warranty_Claim_History_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.WarrantyClaimHistoryMachinery(request, ref output);
        }

        /// <summary>
        /// Get Model Master For Machinery Service Jobcard
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<SAP.M_Model> GetModelMaster(M_BaseData request)
        {
            return _serviceManagementRepository.GetModelMaster(request);
        }

        /// <summary>
        /// Save Mchinery Jobcard Stage 2 Close
        /// </summary>
        /// <param name="request">List<M_SaveJobcardStage2></param>
        /// <param name="output">int</param>
        /// <returns></returns>
        public List<SAT.M_SaveServiceJobCardStage2Response> SaveJobcardStage2_close_New_Machinery(List<SAT.M_SaveJobcardStage2> request, ref int output)
        {
            // output is passed by reference; the request list is forwarded as is.
            return _serviceManagementRepository.SaveJobcardStage2_close_New_Machinery(request, ref output);
        }

        /// <summary>
        /// Register new machinery customer 
        /// </summary>
        /// <param name="request">M_New_Tractor_Customer_Request</param>
        /// <param name="message">string</param>
        /// <returns>int</returns>
        public int NewMachineryCustomer(M_New_Tractor_Customer_Request request, ref string message)
        {
            // message is passed by reference, so any text the repository sets reaches the caller
            // with the int result.
            return _serviceManagementRepository.NewMachineryCustomer(request, ref message);
        }

        /// <summary>
        /// Get Machinery Jobcard Details
        /// </summary>
        /// <param name="request">M_GetJobcardPDF</param>
        /// <param name="output">int</param>
        /// <param name="pdf_name">string</param>
        /// <returns>M_Jobcard_Details</returns>
        public SAT.M_Jobcard_Details GetJobcardDetailsMachinery(SAT.M_GetJobcardPDF request, ref int output, ref string pdf_name, ref string email)
        {
            // output, pdf_name and email are passed by reference and forwarded untouched.
            return _serviceManagementRepository.GetJobcardDetailsMachinery(request, ref output, ref pdf_name,ref email);
        }

        /// <summary>
        /// Save Spare Receiving Details
        /// </summary>
        /// <param name="request">M_SaveTractorReceiving</param>
        /// <returns>int</returns>
        public int SaveSpareReceiving(SAT.M_SaveTractorReceiving request)
        {
            return _serviceManagementRepository.SaveSpareReceiving(request);
        }

        /// <summary>
        /// validate appointment Details
        /// </summary>
        /// <param name="request">M_validate_Appointment</param>
        /// <returns>M_validate_Appointment_Response</returns>
        public M_validate_Appointment_Response ValidateAppointment(M_validate_Appointment request)
        {
            return _serviceManagementRepository.ValidateAppointment(request);
        }

        /// <summary>
        /// Get List of FM Tractor Service Invoices Jobcard for FM
        /// </summary>
        /// <param name="request">M_GetServiceInvoices</param>
        /// <returns>List<M_GetServiceInvoices></returns>
        public List<SAT.M_ServiceInvoiceReceipt> GetFMServiceInvoiceReceipts(M_GetServiceInvoices request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.GetFMServiceInvoiceReceipts(request, ref output);
        }

        /// <summary>
        /// Get List of FM for Tractor Readiness Process
        /// </summary>
        /// <param name="request">M_GetReadinessDetails</param>
        /// <returns>List<M_GetReadinessDetailsResponse></returns>
        public List<SAT.M_GetReadinessDetailsResponse> GetFMReadinessList(SAT.M_GetReadinessDetails request)
        {
            return _serviceManagementRepository.GetFMReadinessList(request);
        }

        /// <summary>
        /// Save FM Rediness details
        /// </summary>
        /// <param name="request">M_AddServiceReadiness</param>
        /// <returns>M_AddServiceReadinessResponse</returns>
        public SAT.M_AddServiceReadinessResponse SaveFMServiceReadiness(SAT.M_AddServiceReadiness request)
        {
            return _serviceManagementRepository.SaveFMServiceReadiness(request);
        }

        /// <summary>
        /// Get FM Customer Details By Chasis No or Engine No
        /// </summary>
        /// <param name="request">M_GetTractorCustomerDetails</param>
        /// <param name="output">out int output</param>
        /// <returns>List<M_GetTractorCustomerDetailsResponse></returns>
        public List<SAT.M_GetTractorCustomerDetailsResponse> GetFMCustomerDetails(SAT.M_GetTractorCustomerDetails request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.GetFMCustomerDetails(request, ref output);
        }

        /// <summary>
        /// Update Customer Details from Jobcard
        /// </summary>
        /// <param name="request"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public int UpdateCustomerJobcard(M_Save_Service_Customer_Request request, ref string message)
        {
            // message is passed by reference and returns whatever the repository sets.
            return _serviceManagementRepository.UpdateCustomerJobcard(request, ref message);
        }

        /// <summary>
        /// Register new fm customer 
        /// </summary>
        /// <param name="request">M_New_Tractor_Customer_Request</param>
        /// <param name="message">string</param>
        /// <returns>int</returns>
        public int NewFMCustomer(M_New_Tractor_Customer_Request request, ref string message)
        {
            // message is passed by reference, as in NewTractorCustomer and NewMachineryCustomer.
            return _serviceManagementRepository.NewFMCustomer(request, ref message);
        }

        /// <summary>
        /// Get FM Stock Transfers
        /// </summary>
        /// <param name="request">M_GetStockTransfer_Request</param>
        /// <param name="output">int</param>
        /// <returns></returns>
        public List<M_StockTransfer> GetStockTransfersFM(M_GetStockTransfer_Request request, ref int output)
        {
            // output is passed by reference.
            return _serviceManagementRepository.GetStockTransfersFM(request, ref output);
        }
        /// <summary>
        /// Save Process LR File
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public int SaveProcessLrFile(M_Process_LR_File_Request request)
        {
            return _serviceManagementRepository.SaveProcessLrFile(request);
        }

        /// <summary>
        /// Save Warranty Claim File
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public int SaveClaimFile(M_Save_Warranty_Claim_File_Request request)
        {
            return _serviceManagementRepository.SaveClaimFile(request);
        }

        //DealerEligibilityService
        public DealerEivoiceEligiblity DealerEligibilityCheckService(M_UserDetails userDetails)
        {
            // The service member and the repository member have different names:
            // DealerEligibilityCheckService forwards to DealerEligibilityCheckRepository. Keep
            // this in mind when searching for callers or renaming either side.
            return _serviceManagementRepository.DealerEligibilityCheckRepository(userDetails);
        }

        /// <summary>
        /// OEM Service Complaint
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>

        public int SaveOEMComplaints(OEMRequest obj, ref int id)
        {
            // id is passed by reference next to the int return value, so the caller receives two
            // values from the repository.
            return _serviceManagementRepository.SaveOEMComplaints(obj, ref id);
        }


        public List<OEMGet> GetOEMComplaint(OEMResponce responce, ref int output)
        {
            // output is passed by reference. The parameter name responce is forwarded as it
            // stands.
            return _serviceManagementRepository.GetOEMComplaint(responce, ref output);
        }


        public M_OEM_Complaint_Details GetOEMComplaintDetails(SavedOEMId req, ref int output, ref string pdf_name, ref string email)
        {
            // output, pdf_name and email are passed by reference and forwarded untouched.
            return _serviceManagementRepository.GetOEMComplaintDetails(req, ref output, ref pdf_name, ref email);
        }

        public List<M_OEM_Report_Details> GetJobCardOEMReport(string search, int DealerId)
        {
            // search and DealerId are forwarded as given. An empty or null search string is not
            // handled here.
            return _serviceManagementRepository.GetJobCardOEMReport(search, DealerId);

        }

        public M_OEM_Report_Details ExcelDownload(string search, int DealerId)
        {
            // This takes the same arguments as GetJobCardOEMReport but returns a single
            // M_OEM_Report_Details rather than a list.
            return _serviceManagementRepository.ExcelDownload(search, DealerId);

        }
        #region FM
        /// <summary>
        /// FM Jobcard Details
        /// </summary>
        /// <param name="request">M_GetJobcardPDF</param>
        /// <param name="output">int</param>
        /// <param name="pdf_name">string</param>
        /// <returns>M_Jobcard_Details</returns>
        public SAT.M_Jobcard_Details FM_GetJobcardDetails(SAT.M_GetJobcardPDF request, ref int output, ref string pdf_name, ref string email)
        {
            // output, pdf_name and email are passed by reference and forwarded untouched.
            return _serviceManagementRepository.FM_GetJobcardDetails(request, ref output, ref pdf_name, ref email);
        }

        /// <summary>
        /// FM Warranty Claim Details
        /// </summary>
        /// <param name="request"></param>
        /// <param name="output"></param>
        /// <param name="pdf_name"></param>
        /// <returns></returns>
        public M_Warranty_Claim_Details FM_GetWarrantyClaimDetails(M_Get_Warranty_Claim_PDF request, ref int output, ref string pdf_name, ref string email)
        {
            // output, pdf_name and email are passed by reference and forwarded untouched.
            return _serviceManagementRepository.FM_GetWarrantyClaimDetails(request, ref output, ref pdf_name, ref email);
        }

        /// <summary>
        /// FM Save Warranty Claim File
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public int FM_SaveClaimFile(M_Save_Warranty_Claim_File_Request request)
        {
            return _serviceManagementRepository.FM_SaveClaimFile(request);
        }
        public SAT.M_AddServiceReadinessResponse SaveFollowupCounts(int tractorid)
        {
            // This takes only a tractor id and returns the readiness response type from the
            // repository.
            return _serviceManagementRepository.SaveFollowupCounts(tractorid);
        }

        #endregion

        /// <summary>
        /// Get List of JobCard PDI Tractor
        /// </summary>
        /// <param name="request">M_Base</param>
        /// <returns>List of M_JobcardPDIResponse</returns>
        public List<M_JobcardPDIResponse> GetJobcardPDIList(M_BaseData request)
        {
            return _serviceManagementRepository.GetJobcardPDIList(request);
        }


        /// <summary>
        /// Get List of Service Followups
        /// </summary>
        /// <param name="request">M_Base_data</param>
        /// <returns>M_GetFollowupsDetailsResponse list</returns>
        public List<M_GetFollowupsDetailsResponse> GetServiceFollowUps(M_GetFollowupsDetails request)
        {
            return _serviceManagementRepository.GetServiceFollowUps(request);
        }

        /// <summary>
        /// Get List of NoShow receipts
        /// </summary>
        /// <param name="request">M_Base_data</param>
        /// <returns>M_GetFollowupsDetailsResponse list</returns>
        public List<M_GetFollowupsDetailsResponse> GetNoShowTractors(M_GetFollowupsDetails request)
        {
            return _serviceManagementRepository.GetNoShowTractors(request);
        }

        /// <summary>
        /// Get List of Missed Service Follow Ups
        /// </summary>
        /// <param name="request">M_Base_data</param>
        /// <returns>M_GetFollowupsDetailsResponse list</returns>
        public List<M_GetFollowupsDetailsResponse> GetMissedServiceTractors(M_GetFollowupsDetails request)
        {
            return _serviceManagementRepository.GetMissedServiceTractors(request);
        }
        /// <summary>
        /// Get Service History
        /// </summary>
        public List<M_ServiceHistory> GetServiceHistory(ServiceHistory request)
        {
            return _serviceManagementRepository.GetServiceHistory(request);
        }

        #region Pdi Receiving

        /// <summary>
        /// Get PO in Transit 
        /// </summary>
        public List<string> GetPurchaseOrderInTransit(int dealerId)
        {
            // dealerId is forwarded with no range check here.
            return _serviceManagementRepository.GetPurchaseOrderInTransit(dealerId);
        }

        public List<M_PurchaseOrderRecieving> GetPODetailsByDocNo(string docNo)
        {
            // docNo is forwarded as given, null or empty included.
            return _serviceManagementRepository.GetPODetailsByDocNo(docNo);

        }
        #endregion

        #region Sarthi Connect
        /// <summary>
        /// Validate Chassis with PDI/Jobcard History for Sarthi Connect
        /// </summary>
        public List<M_EligibleChassisResponse> GetEligibleChassisForJobcard(M_EligibleChassisRequest request)
        {
            // The request is forwarded as is; the returned list is whatever the repository builds.
            return _serviceManagementRepository.GetEligibleChassisForJobcard(request);
        }

        public void UpdateDispatchStatus(int trn_dispatch_id)
        {
           // This is the only member that returns nothing. The caller learns of a failure only
           // through an exception raised by the repository; nothing is translated or swallowed
           // here.
           _serviceManagementRepository.UpdateDispatchStatus(trn_dispatch_id);
        }
        #endregion
    }
}

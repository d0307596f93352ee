/*
 * Declares one interface of sales data operations. It holds no state and imposes no call order, so
 * every rule a caller must keep is in the signatures. Save and fetch operations often return
 * secondary results through ref parameters: a status int, a document name, an email, or dates as
 * strings. Callers must therefore assign those variables before each call and read them
 * afterwards. Listing queries report totals either through an out int or as a tuple whose second
 * element is TotalItems. Several operations come in parallel New or FM forms that reuse the same
 * request and response types.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.StandAlone;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sync;
using System.Collections.Generic;
using System;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Marketing;
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;

using Zalbevan.CDMS.BusinessModel.GatePass;

namespace Zalbevan.CDMS.Service.Contracts.Sales
{
    /// <summary>
    /// An implementing class must supply every member, so adding a declaration here breaks each
    /// existing implementation until it is added there too. Default parameter values written here
    /// are the ones compiled into calls made through an ISalesService reference, whatever defaults
    /// the implementing class declares.
    /// </summary>
    public interface ISalesService
    {
        /// <summary>
        /// Returns a bare int rather than DBResponse; CustomerVinDetails is the only input, so
        /// every value the operation needs has to travel inside that model.
        /// </summary>
        int InsertAllotedVinNumber(CustomerVinDetails model);
        /// <summary>
        /// The list result and output come back together. Because output is ref, not out, the
        /// caller must assign it before calling, and the implementation may read that incoming
        /// value as well as overwrite it.
        /// </summary>
        List<M_SalesOrder_Result> SaveSalesOrder(M_SalesOrder_Request salesorder, ref int output);
        /// <summary>
        /// Orders, allotments and delivery challans each have their own attachment request type and
        /// return int. The FM_-prefixed attachment methods further down repeat these exact
        /// signatures.
        /// </summary>
        int SaveSalesOrderAttachment(M_SalesOrderAttachment request);
        /// <summary>
        /// Takes M_GetSaleOrderPDF, the same type UpdateSaleOrderPDF takes, so one request object
        /// can serve both calls. The pdf_name written back here fits the plain string parameter of
        /// that update.
        /// </summary>
        M_SaleOrder_Details GetSaleOrderDetails(M_GetSaleOrderPDF request, ref int output, ref string pdf_name, ref string email);
        int UpdateSaleOrderPDF(M_GetSaleOrderPDF request, string pdf_name);


        /// <summary>
        /// Writes back customerName and dealercode instead of a document name. GetFMDetailsNew has
        /// the same request and response types but drops the dealercode argument.
        /// </summary>
        M_GetTractorDetailsResponse GetTractorDetails(M_GetTractorDetails request, ref int output, ref string customerName, ref string dealercode);
        int SaveAllotmentAttachment(M_AllotmentAttachment request);
        /// <summary>
        /// Returns a response object yet still threads two dates back as ref strings, so they reach
        /// the caller as text, not DateTime. SaveAllotmentWithOENew and SaveAllotmentFM share this
        /// exact parameter list.
        /// </summary>
        M_SaveAllotment_Response SaveAllotmentWithOE(M_SaveAllotment request, ref int output, ref string recieved_date, ref string salesterm_date);

        /// <summary>
        /// Same shape as the allotment save, but the two ref strings are allotment_date and
        /// return_date. The New, NewConsentImage and FM variants below keep this signature and
        /// differ only in name.
        /// </summary>
        List<M_DeliveryChallan_Result> SaveDeliveryChallan(M_SaveDeliveryChallan_Request request, ref int output, ref string allotment_date, ref string return_date);
        int SaveDeliveryChallanAttachment(M_DeliveryChallanAttachment request);

        M_DeliveryChallan_Details GetDeliveryChallanDetails(M_GetDeliveryChallanPDF request, ref int output, ref string pdf_name, ref string email);
        int UpdateDeliveryChallanPDF(M_GetDeliveryChallanPDF request, string pdf_name);
        /// <summary>
        /// Reports through DBResponse and hands the invoice number back as a ref string. The
        /// caller's variable must still be assigned before the call, even if its starting value
        /// goes unused.
        /// </summary>
        DBResponse SaveInvoice(M_SaleInvoice request, ref string invoice_no);

        /// <summary>
        /// Both getters take M_GetSalesInvoicePDF and carry the same ref triple. They differ only
        /// in the details type returned, so one request object can drive either document.
        /// </summary>
        M_SalesInvoice_Details GeSalesInvoiceDetails(M_GetSalesInvoicePDF request, ref int output, ref string pdf_name, ref string email);
        M_SalesCertificate_Details GeSalesCertificateDetails(M_GetSalesInvoicePDF request, ref int output, ref string pdf_name, ref string email);

        /// <summary>
        /// UpdateSalesInvoicePDF and UpdateSalesCertificatePDF share one parameter list, so
        /// overload resolution cannot tell them apart and the caller chooses purely by method name.
        /// </summary>
        int UpdateSalesInvoicePDF(M_GetSalesInvoicePDF request, string pdf_name);
        int UpdateSalesCertificatePDF(M_GetSalesInvoicePDF request, string pdf_name);

        /// <summary>
        /// Has no ref parameters; everything it reports fits in one int. SaveStockTransferInvoice
        /// below returns DBResponse without the invoice-number ref that SaveInvoice uses.
        /// </summary>
        int SaveStockTransferWithOE(M_SaveStockTransfer request);
        List<M_GetStockTransfersResponse> GetStockTransfers(M_Get_StockTransfer_Request request);
        DBResponse SaveStockTransferInvoice(M_GenerateInvoiceStockTransfer request);

        /// <summary>
        /// Takes a request object instead of a path, so whatever identifies the file travels inside
        /// M_DeleteFileRequest.
        /// </summary>
        int DeleteFile(M_DeleteFileRequest request);
        M_StockTransfer_Details GetStockTransferDetails(M_GetStockTransferPDF request, ref int output, ref string pdf_name, ref string email);
        int UpdateStockTransferPDF(M_GetStockTransferPDF request, string pdf_name);

        M_StockTransferInvoice_Details GetStockTransferInvoiceDetails(M_GetStockTransferInvoicePDF request, ref int output, ref string pdf_name, ref string email);
        int UpdateStockTransferInvoicePDF(M_GetStockTransferInvoicePDF request, string pdf_name);

        /// <summary>
        /// Cancellation returns only an int. The New and FM variants take the same
        /// M_CancelAllotmentRequest.
        /// </summary>
        int CancelSavedAllotment(M_CancelAllotmentRequest request);


        List<M_SalesOrder_Result> SaveSalesOrderNew(M_SalesOrder_Request salesorder, ref int output);

        M_GetTractorDetailsResponse GetTractorDetailsNew(M_GetTractorDetails request, ref int output, ref string customerName, ref string dealercode);

        M_SaveAllotment_Response SaveAllotmentWithOENew(M_SaveAllotment request, ref int output, ref string recieved_date, ref string salesterm_date);

        int CancelSavedAllotmentNew(M_CancelAllotmentRequest request);

        List<M_DeliveryChallan_Result> SaveDeliveryChallanNew(M_SaveDeliveryChallan_Request request, ref int output, ref string allotment_date, ref string return_date);

        /// <summary>
        /// Identical in signature to SaveDeliveryChallanNew, so callers select between them by name
        /// alone.
        /// </summary>
        List<M_DeliveryChallan_Result> SaveDeliveryChallanNewConsentImage(M_SaveDeliveryChallan_Request request, ref int output, ref string allotment_date, ref string return_date);

        DBResponse SaveInvoiceNew(M_SaleInvoice request, ref string invoice_no);
        List<M_SalesOrder_Result> SaveSalesOrderFM(M_SalesOrder_Request salesorder, ref int output);
        /// <summary>
        /// Lead and transaction fetches take the whole M_Lead_Request and return a wrapper object
        /// with no ref or out values. GetFMTransactions and GetNPCCLeads follow the same pattern.
        /// </summary>
        M_TransactionResponse_lead getMachineryLeads(M_Lead_Request request);
        M_TransactionResponse_FM GetFMTransactions(M_Lead_Request request);
        M_GetTractorDetailsResponse GetFMDetailsNew(M_GetTractorDetails request, ref int output, ref string customerName);
        M_SaveAllotment_Response SaveAllotmentFM(M_SaveAllotment request, ref int output, ref string recieved_date, ref string salesterm_date);
        int CancelSavedAllotmentFM(M_CancelAllotmentRequest request);
        List<M_DeliveryChallan_Result> SaveDeliveryChallanFM(M_SaveDeliveryChallan_Request request, ref int output, ref string allotment_date, ref string return_date);
        /// <summary>
        /// GetFMInvoices, GetInvoicesCollection, FM_GetInvoicesCollection, GetInvoices and
        /// GetCollectionInvoices all map M_Lead_Request to M_InvoiceResponse_FM. Their results are
        /// interchangeable in type, though not necessarily in content.
        /// </summary>
        M_InvoiceResponse_FM GetFMInvoices(M_Lead_Request request);
        DBResponse SaveInvoiceFM(M_SaleInvoice request, ref string invoice_no);
        M_SaleOrder_Details GetSaleOrderDetailsFM(M_GetSaleOrderPDF request, ref int output, ref string pdf_name, ref string email);
        M_SalesInvoice_Details GeSalesInvoiceDetailsFM(M_GetSalesInvoicePDF request, ref int output, ref string pdf_name, ref string email);
        M_InvoiceResponse_FM GetInvoicesCollection(M_Lead_Request request);
        int SaveStockTransferWithOEFM(M_SaveStockTransfer request);
        List<M_GetStockTransfersResponse> GetStockTransfersFM(M_Get_StockTransfer_Request request);
        M_StockTransfer_Details GetStockTransferDetailsFM(M_GetStockTransferPDF request, ref int output, ref string pdf_name, ref string email);
        DBResponse SaveStockTransferInvoiceFM(M_GenerateInvoiceStockTransfer request);
        M_StockTransferInvoice_Details GetStockTransferInvoiceDetailsFM(M_GetStockTransferInvoicePDF request, ref int output, ref string pdf_name, ref string email);

        /// <summary>
        /// Pairs a list return with a ref int output, like SaveSalesOrder.
        /// </summary>
        List<M_ServiceInvoiceClosed> GetClosedSaleInvoices(M_ServiceInvoiceClosedRequest request, ref int output);

        int FM_SaveSalesOrderAttachment(M_SalesOrderAttachment request);
        int FM_SaveAllotmentAttachment(M_AllotmentAttachment request);

        int FM_SaveDeliveryChallanAttachment(M_DeliveryChallanAttachment request);
        M_InvoiceResponse_FM FM_GetInvoicesCollection(M_Lead_Request request);


        /// <summary>
        /// Get Sale Term DropDown
        /// </summary>
        /// <param name="DealerId"></param>
        /// <param name="CompanyId"></param>
        /// <param name="UserId"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        M_MasterResponse SaleTermDropdownData(int DealerId, int CompanyId, int UserId, int BranchId);

        /// <summary>
        /// get Finance Name
        /// </summary>
        /// <param name="FinanceInstituteId"></param>
        /// <returns></returns>
        FinanceInstitute FinanceIntitutename(int FinanceInstituteId);

        /// <summary>
        /// get leads list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        Sales_Term_List GetLeads(M_Lead_Request req, string search, string status, int salesmanId, out int recordsCount);

        /// <summary>
        /// Returns a list of the same M_Prospect_lead type that GetDeliveryDetail and
        /// EditLeadsDetails return singly.
        /// </summary>
        List<M_Prospect_lead> GetSalesManList(M_Lead_Request req);

        /// <summary>
        /// The implementation must assign out recordsCount on every return path, and the caller
        /// need not initialise it before the call.
        /// </summary>
        Sales_Term_List GetSalesterm(M_Lead_Request req, out int recordsCount);
        /// <summary>
        /// Adds a free-text search string. GetDeliveryList and GetInvoiceList follow the same
        /// request, search, out-count shape.
        /// </summary>
        Sales_Term_List GetAllotmentList(M_Lead_Request req, string search, out int recordsCount);

        Sales_Term_List GetDeliveryList(M_Lead_Request req, string search, out int recordsCount);

        /// <summary>
        /// SaleorderId is passed beside the request rather than inside it, and a search string is
        /// accepted here too.
        /// </summary>
        M_Prospect_lead GetDeliveryDetail(int SaleorderId, M_Lead_Request req, string search);

        /// <summary>
        /// Get Win Reason 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        M_MasterResponse GetWinReasonsList(M_Lead_Request obj);
        /// <summary>
        /// get Tax Value 
        /// </summary>
        /// <param name="Taxid"></param>
        /// <returns></returns>
        TaxValue TaxAmountCal(int Taxid);
        /// <summary>
        /// Carries the same ref triple as GetSaleOrderDetails but returns M_SalesOrder_List instead
        /// of M_SaleOrder_Details.
        /// </summary>
        M_SalesOrder_List GetSalesOrderDetail(M_GetSaleOrderPDF request, ref int output, ref string pdf_name, ref string email);

        /// <summary>
        /// Fetch Allotment & OE details 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        M_GetTractorDetailsResponse AllotmetOEDetails(M_BaseData request);

        /// <summary>
        /// Returns M_SalesOrder_List, the same type as GetSalesOrderDetail and
        /// GetFollowUpHistoryList.
        /// </summary>
        M_SalesOrder_List GetLeadsDetails(M_Lead_Detail_Request req);

        M_Prospect_lead EditLeadsDetails(M_Lead_Detail_Request req);

        /// <summary>
        /// Save Sales Followup Discussion
        /// </summary>
        /// <param name="discussion"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        List<M_ProspectFollowUp_Result> SaveFollowupDiscussion(M_Save_Followup_Discussion_Request discussion, ref int output);

        /// <summary>
        /// Mirrors SaveFollowupDiscussion, with its own request type and a ref int output.
        /// </summary>
        List<M_Followup_Discussion> GetFollowupDiscussions(M_Get_Followup_Discussion_Request request, ref int output);


        /// <summary>
        /// Takes a whole list in one call and returns a list of responses plus the ref status.
        /// </summary>
        List<M_EndResultResponse> SaveEndResult(List<M_EndResult> endresult, ref int output);


        /// <summary>
        /// Fetch State List
        /// </summary>
        /// <returns></returns>
        IList<State> GetStateList(int dealerId, int companyId, int userId, string context = "ST");

        /// <summary>
        /// Fetch District
        /// </summary>
        /// <param name="state_id"></param>
        /// <returns></returns>
        List<M_District> GetDistrict(int DealerId, int state_id);

        /// <summary>
        /// Each location lookup takes DealerId plus the parent level's id: tehsil from district and
        /// village from tehsil, following GetDistrict from state.
        /// </summary>
        List<M_Tehsil> GetTehsil(int DealerId, int district_id);
        List<M_Village> GetVillage(int DealerId, int tehsil_id);
        /// <summary>
        /// Needs both model_id and materialId, whereas GetModelByBrand takes only a brand id.
        /// </summary>
        List<M_Model> GetVariants(int DealerId, int model_id, int materialId);
        List<M_Post> GetPost(int DealerId);

        /// <summary>
        /// get List of Blocks using DealerId
        /// </summary>
        /// <param name="DealerId">int</param>
        /// <returns>List of M_Block</returns>
        List<M_Block> GetBlock(int DealerId);

        /// <summary>
        /// GetSaleTermData1 and GetSaleTermData differ in both request and response types, so they
        /// are separate methods, not overloads.
        /// </summary>
        M_TransactionResponse_FM GetSaleTermData1(M_Lead_Request request);

        Follow_up_Api_Response GetSaleTermData(Follow_up_Request request);

        M_TransactionResponse_lead GetNPCCLeads(M_Lead_Request request);

        M_InvoiceResponse_FM GetInvoices(M_Lead_Request request);
        M_InvoiceResponse_FM GetCollectionInvoices(M_Lead_Request request);

        List<M_Model> GetModelByBrand(int brandId);

        /// <summary>
        /// Neither id is nullable, so a caller must supply a value for both.
        /// </summary>
        M_DeliveryData GetDeliveryInvoice(int saleorderId, int outwardId);

        Sales_Term_List GetInvoiceList(M_Lead_Request req, string search, out int recordsCount);

        /// <summary>
        /// Looks up by customerId and a chasisNo string together.
        /// </summary>
        SalesOrderReceiptViewModel GetFinalPaymentReceiptDTL(int customerId, string chasisNo);

        // Transfer and Takeover
        bool UpsertLeadTransfer(int preEnquiryId, int fromEmployeeId, int toEmployeeId, string transferType,
            int? durationMinutes, DateTime? expiryAt, int userId, string remarks,
            out int transferId);

        // For Warranty Coupons

        WarrantyCouponRequest GetCouponDetails(string couponNo);

        /// <summary>
        /// No result comes back to the caller. When isUsed is omitted, false is compiled into the
        /// call.
        /// </summary>
        void SaveCoupon(WarrantyCouponRequest coupon, bool isUsed = false);


        #region  Cancellation and Reports

        /// <summary>
        /// Each cancellation has its own request type and returns int.
        /// </summary>
        int CancelSavedDeliveryNew(M_CancelDeliveryRequest request);

        int CancelSavedInvoiceNew(M_CancelInvoiceRequest request);

        /// <summary>
        /// A second overload takes RequestModel and returns a paged (List, TotalItems) tuple
        /// instead of Delivery_Detailed. The compiler chooses between them by argument type.
        /// </summary>
        Delivery_Detailed GetDeliveryReportDetails(DeliveryReportSearch_Criteria obj);

        Enquiry_Detailed GetEnquiryDetailedReport(EnquiryReportSearch_Criteria obj);
        #endregion
        /// <summary>
        /// Takes and returns the same DealerStockReport type, so the criteria object and the result
        /// share one shape.
        /// </summary>
        DealerStockReport GetDealerStockReport(DealerStockReport obj);

        List<GridConfiguration> GetGridConfigurations(string viewId);
        FilterData GetFilterData();
        /// <summary>
        /// zoneId is nullable, so null is a legal argument distinct from any zone number.
        /// </summary>
        FilterData GetFilterStateData(int? zoneId);
        List<IdName> GetAreaByZone(int zoneId);
        List<IdName> GetDealersByAreaOffice(string areaOffice, int companyId);
        List<IdName> GetVendors(int companyId);
        /// <summary>
        /// Omitted arguments become "y" and true at the call site. Because defaults bind at compile
        /// time through this interface, changing them here takes effect only once callers are
        /// recompiled.
        /// </summary>
        List<IdName> GetModels(int dealerId, int companyId, string isCompetitor = "y",bool flag = true);
        List<IdName> GetMaterialsByModel(int modelId, int companyId);
        List<IdName> GetFinancialYears();

        /// <summary>
        /// Get Salesmen by Manager.
        /// </summary>
        List<IdName> GetSalesmenByManager(int parentId, int companyId);

        (IList<VehicleStock> List, int TotalItems) GetVehicleStockList(int companyId, int dealerId,
            int? branchId = null,
            int? modelId = null,
            int? variantId = null,
            string financialYear = null,
            DateTime? fromDate = null,
            DateTime? toDate = null,
            string search = null,
            int pageNo = 1,
            int pageSize = 20);

        /// <summary>
        /// Keyed only by saleOrderId.
        /// </summary>
        IList<Insurance> GetSelectedInsuranceList(int saleOrderId);

        ConversionEnquiry_Detailed GetConversionEnquiryReportDetails(ConversionEnquiryReportSearch_Criteria criteria);


        /// <summary>
        /// Both ids are nullable, so the signature lets either one be absent.
        /// </summary>
        M_DeliveryDetailsView GetDeliveryDetailsView(int? deliveryChallanId, int? enquiryId, M_Lead_Request request);

        /// <summary>
        /// pageNo and pageSize have no defaults here, unlike GetVehicleStockList, whose page
        /// defaults are 1 and 20.
        /// </summary>
        DeliverySearchResult GetDeliverySearchList(M_Lead_Request request, DeliverySearchFilters filters, string role,
                                                       int pageNo, int pageSize);

        EnquirySearchResult GetEnquirySearchList(M_Lead_Request request, EnquirySearchFilters filters, string role,
                                                     int pageNo, int pageSize);

        /// <summary>
        /// Has the same parameter list and return type as SaleTermDropdownData.
        /// </summary>
        M_MasterResponse GetDropdownMasters(int dealerId, int companyId, int userId, int branchId);

        (IList<VehicleStock> List, int TotalItems) GetVehicleStockList(RequestModel model);

        (IList<DeliveryDetails> List, int TotalItems) GetDeliveryReportDetails(RequestModel model);

        /// <summary>
        /// Returns the role as a string, the same type the role parameter of GetEmployeeHierarchy
        /// and the search methods expects.
        /// </summary>
        string GetRoleCodeFromUserId(int userId);

        /// <summary>
        /// Gets hierarchy dropdown data for the logged-in employee based on their role.
        /// </summary>
        EmployeeHierarchy GetEmployeeHierarchy(int admUserId, string role);
        /// <summary>
        /// The insurance is passed as one string, together with a policyCode, an external flag and
        /// both sale-order and invoice ids.
        /// </summary>
        int SaveInsurance(string insurance, int saleOrderId, int invoiceId, bool external_insurance, string policyCode);

        (IList<EnquiryConversion> List, int TotalItems) GetEnquiryConversionList(RequestModel model);

        (IList<DeliveryChallan> List, int TotalItems) GetDeliveryChallanList(RequestModel model);


        (IList<InvoiceReport> List, int TotalItems) GetInvoiceReportList(RequestModel model);


        /// <summary>
        /// Both ids are nullable, and the request is an M_InvoiceRequest rather than an
        /// M_Lead_Request.
        /// </summary>
        M_InvoiceDetailsView GetInvoiceDetailsView(int? invoiceId, int? enquiryId, M_InvoiceRequest request);

        /// <summary>
        /// Shares InvoiceSearchFilters with the enquiry-for-invoice and return searches below.
        /// </summary>
        InvoiceSearchResult GetInvoiceSearchList(M_Lead_Request request, InvoiceSearchFilters filters, string role, int pageNo, int pageSize);

        EnquirySearchResultForInvoice GetEnquirySearchListForInvoice(M_Lead_Request request, InvoiceSearchFilters filters, string role, int pageNo, int pageSize);

        (IList<M_OpenLeads> List, int TotalItems) GetEnquiryReport(RequestModel model);

        IList<VehicleFeedbackAttribute> GetVehicleFeedbackAttributeList();

        M_SalesOrder_List GetFollowUpHistoryList(int EnquiryId);

        (IList<FollowUpReport> List, int TotalItems) GetFollowUpReport(RequestModel model);

        (IList<EnquiryReportModel> List, int TotalItems) GetEnquiryAnalyticReport(RequestModel model);
        /// <summary>
        /// Returns bool and takes the acting userId beside the fleet id.
        /// </summary>
        bool DeleteFleet(int fleetId, int userId);

        (IList<FatReport> List, int TotalItems) GetFatReportList(RequestModel model);
        /// <summary>
        /// GetQuotationDetail and GetQuotationFullDetail return the same M_SalesQuotationDetail
        /// type that AddSalesQuotation accepts, so a fetched object can be edited and resubmitted.
        /// </summary>
        int SaveVehicleDemo(VehicleDemoModel model);
        M_SalesQuotationDetail GetQuotationDetail(int userId, int branchId, int dealerId, int companyId, int enquiryId);
        int AddSalesQuotation(M_SalesQuotationDetail model);
        M_SalesQuotationDetail GetQuotationFullDetail(int quotationId);
        (IList<SalesQuotation> List, int TotalItems) GetSalesQuotationList(RequestModel model);
        (IList<VehicleDemoModel> List, int TotalItems) GetLeadsList(string fromdate = "", string todate = "", string customerName = "", string mobileNumber = "", int PageIndex = 1, int PageSize = 10);
        (IList<VehicleDemoModel> List, int TotalItems) GetVehicleDemoList(string demoNo = "", string enquiryNo = "", string customerName = "", string mobileNo = "", string fromDate = "", string toDate = "", int PageIndex = 1, int PageSize = 10);
        (IList<VehicleFeedbackModel> List, int TotalItems) GetPreviousDemoFeedbackList(string enquiryNo, int PageIndex = 1, int PageSize = 10);
        /// <summary>
        /// These three form a cascade: dealer to branches, branch to managers, manager to salesmen,
        /// each returning IdName lists.
        /// </summary>
        IList<IdName> GetDealerBranches(int DealerId);
        IList<IdName> GetSalesManagers(int branchId);
        IList<IdName> GetSalesmenBySalesManager(int managerId);
        /// <summary>
        /// Pages with pageNumber and pageSize but returns no total count, unlike the tuple-based
        /// lists.
        /// </summary>
        IList<SoldChassisModel> GetSoldChassisList(int pageNumber, int pageSize, string searchText);
        /// <summary>
        /// chassisNo and invoiceNo are null when omitted.
        /// </summary>
        IList<FeedbackQuestionModel> GetFeedbackQuestions(int modelId, int variantId, int vehicleGroup, string chassisNo = null, string invoiceNo = null);
        /// <summary>
        /// Submits the same FeedbackQuestionModel type that GetFeedbackQuestions returns, but as a
        /// List rather than an IList.
        /// </summary>
        int SaveFeedback(List<FeedbackQuestionModel> feedbacks);
        VehicleDemoModel GetVehicleDemoDetailForPdf(string demoNo, string enquiryNo);
        (IList<EmployeeSalesTargetReport> List, int TotalItems) GetEmployeeSalesReport(RequestModel model);
        IList<EmployeeSalesTarget> GetEmployeeSalesReportDetailed(int saleTargetId, int yearId, int employeeId);

        /// <summary>
        /// One method covers both save and update and returns int.
        /// </summary>
        int SaveUpdateGatePass(GatePass model);
        /// <summary>
        /// Every filter except gatePassNumber is nullable.
        /// </summary>
        List<GatePass> GetGatePassList(string gatePassNumber, DateTime? fromDate, DateTime? toDate, int? dealerId, int? companyId);
        GatePass GetGatePassById(int gatePassId);
        bool DeleteGatePass(int gatePassId, int userId);

        /// <summary>
        /// Returns InvoiceSearchResult, the type GetInvoiceSearchList also returns.
        /// </summary>
        InvoiceSearchResult GetInvoiceSearchListForReturn(M_Lead_Request request, InvoiceSearchFilters filters, string role, int pageNo, int pageSize);
        M_InvoiceDetailsForReturnView GetInvoiceDetailsForReturn(int? invoiceId, M_InvoiceRequest request);
        List<M_ReturnReason> GetReturnReasons(M_Lead_Request request);
        M_VehicleReturnResult SaveVehicleReturn(M_VehicleReturnRequest request);
        M_ReturnDetailsForEmail GetReturnDetailsForEmail(int invoiceId, int dealerId, int companyId);
        ReturnSearchResult GetReturnSearchList(M_Lead_Request request, InvoiceSearchFilters filters, string role, int pageNo, int pageSize);
        /// <summary>
        /// Keyed by a docNo string but returns the same view type as GetInvoiceDetailsForReturn.
        /// </summary>
        M_InvoiceDetailsForReturnView GetReturnDetails(string docNo, M_InvoiceRequest request);

        /// <summary>
        /// Returns a result object rather than an int, as SaveVehicleReturn does.
        /// </summary>
        M_VehicleReturnCancelResult CancelVehicleReturn(M_VehicleReturnCancelRequest request);

        (IList<WarrantyCouponReport> List, int TotalItems) GetWarrantyCouponReportList(RequestModel model);

        (IList<VehicleInTransitReport> List, int TotalItems) GetVehicleInTransitReportList(RequestModel model);

        (IList<VehiclePDIReport> List, int TotalItems) GetVehiclePDIReportList(RequestModel model);

        IList<PDIType> GetPDITypes();
        /// <summary>
        /// Takes five ints with variantId last, so arguments passed by position must keep this
        /// order.
        /// </summary>
        List<M_Color> GetColorsByVariant(int dealerId, int companyId, int userId, int branchId, int variantId);

        (IList<FollowUpReport> List, int TotalItems) GetFollowUpsReportDetailed(
            int enquiryId,
            int pageIndex = 1,
            int pageSize = 10,
            string followUpStatus = null);
        /// <summary>
        /// Takes the gate pass id plus company, dealer and user ids.
        /// </summary>
        GatePassDto GetGatePassFullDetail(int gatePassId, int companyId, int dealerId, int userId);
        List<string> GetChassisNumbersBySalesOrder(int salesOrderId, int companyId, int dealerId, int branchId, int userId);
        VariantDetailDto GetVariantDetails(int materialId, int userId, int dealerId, int companyId);

        /// <summary>
        /// Returns decimal, so prices are held in base-ten arithmetic rather than binary floating
        /// point.
        /// </summary>
        decimal GetVariantColorPrice(int userId, int dealerId, int companyId, int variantId, int colorId);

        /// <summary>
        /// Search criteria travel in one object, and the total row count comes back through out
        /// totalRecords.
        /// </summary>
        IList<ChassisDTO> GetChassisListServerSide(CommonSearchCriteria criteria, out int totalRecords);

    }
}

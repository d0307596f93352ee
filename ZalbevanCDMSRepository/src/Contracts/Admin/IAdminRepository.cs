/*
 * Declares the synchronous data-access contract that admin-area callers code against. It covers
 * login and session logging, dealer, employee and area-office masters, tractor ordering, GRN and
 * returns, notifications, and a long set of reports. The interface holds no state and imposes no
 * call order. Each member stands alone and returns a business-model object, a list, an int result
 * or nothing. Paged queries report their total row count through an out parameter, or, in the last
 * member, as the second item of a tuple. Several names are overloaded, some with different return
 * types, so the static argument types at a call site decide which member is bound.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.BusinessModel.DealerReports;
using Zalbevan.CDMS.UI.Areas.Admin.Models;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.BusinessModel.FabVideo;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.BusinessModel.Response;
using Zalbevan.CDMS.BusinessModel.FinancialYear;
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.Service.Rcnm;
using Zalbevan.CDMS.BusinessModel.Service.ServiceCustomer;
using Zalbevan.CDMS.BusinessModel.Service.Order;
using Zalbevan.CDMS.BusinessModel.Service.Report;
using Zalbevan.CDMS.BusinessModel.ShowRoom;
using Zalbevan.CDMS.BusinessModel.Marketing;
using Zalbevan.CDMS.BusinessModel.New_Branches;
using Zalbevan.CDMS.BusinessModel.Report;
using Zalbevan.CDMS.BusinessModel.SAP;

namespace Zalbevan.CDMS.Repository.Contracts.Admin
{
    /// <summary>
    /// No member returns a Task, so every call blocks its caller until the implementation finishes.
    /// Members that end in ServerSide take a CommonSearchCriteria object in place of separate
    /// paging and filter arguments. The final member differs from the rest: it returns an unnamed
    /// (IList&lt;PurchaseOrderDtoNew&gt;, int) tuple, read as Item1 and Item2, instead of using an
    /// out parameter.
    /// </summary>
    public interface IAdminRepository
    {
        /// <summary>
        /// The result is a single LoggedInUser with no separate success flag. Any failed match
        /// therefore has to be signalled through the returned value itself, and callers must test
        /// it before reading user fields.
        /// </summary>
        LoggedInUser CheckLogin(string email, string password);
        DealerLocation GetDealerLocationDetails(int userId);
        /// <summary>
        /// This has the same (email, password) shape as CheckLogin and CheckCCMLogin. Because the
        /// parameter types are identical, the compiler cannot catch a call made to the wrong login
        /// variant.
        /// </summary>
        LoggedInUser DSECheckLogin(string email, string password);
        IList<UserRole> GetOtps();
        /// <summary>
        /// BranchID is a nullable int that defaults to null. A caller that omits it therefore
        /// passes null, not 0, and implementations must treat the two differently if branch 0 is
        /// meaningful. The method returns void, so the caller gets no confirmation that the row was
        /// written.
        /// </summary>
        void Insert_SessionLog(string SessionID, string UserID, string AuthToken,
            string SystemIP, string AppVersion, string AppName, string Browser, int? BranchID = null);
        /// <summary>
        /// The session members take user and session identifiers as strings. Most other members
        /// take int user IDs, so a numeric ID must be converted to text before it is passed here
        /// and to IsUserSessionActive.
        /// </summary>
        void LogoutLastLoggedInUser(string UserId, string AppName);
        void Insert_LogoutTime(string _SessionID);
        bool IsUserSessionActive(string UserId, string SessionId);
        IList<BaseData> GetTerritoryManagerList(int id, int companyId, int userId);
        IList<BaseData> GetZonalCodeList(int id, int companyId, int userId);
        IList<BaseData> GetLanguagesList(int dealerId, int companyId, int userId);
        /// <summary>
        /// recordsCount is an out parameter, so C# requires the implementation to assign it on
        /// every normal return. Callers receive a total alongside the single page of dealers.
        /// ExcludeSameDealer is an int flag rather than a bool and, like dealerId, defaults to 0
        /// when omitted.
        /// </summary>
        IList<Dealer> GetDealerList(string fromdate, string todate, int pageIndex, int pageSize, string filter, int companyId, int userId, out int recordsCount, int dealerId = 0, int ExcludeSameDealer = 0);
        Dealer GetDealerById(int dealerId, int companyId, int UserId);
        DealerResult SaveDealer(Dealer dealer);
        IList<BaseData> GetDealerTypeList(int companyId, int userId);
        /// <summary>
        /// The signature does not fix the DataTable's column layout. The table the caller builds
        /// must match the columns the implementation reads, and a mismatch shows up only at run
        /// time.
        /// </summary>
        DealerBulkResult BulkSaveDealer(DataTable dealerData, int userId, int companyId);
        int CheckOEMDealerCode(string oemcode, int DealerId, int CompanyId, int UserId);
        int DeleteDealer(int DealerId, int CompanyId, int UserId);
        int CheckUserName(string UserName, int CompanyId, int UserId);
        IList<District> GetDealerDistrictList(int DistrictId, int DealerId, int CompanyId, int UserId);

        IList<BaseData> GetNonSBList(int DealerId, int CompanyId, int UserId);
        int ChangeDelaerPassword(string CurrentPwd, string NewPwd, int DealerId, int CompanyId, int UserId);
        /// <summary>
        /// The financial-year bounds come back as two strings through out parameters rather than as
        /// a return value. Both are definitely assigned whenever the method returns normally.
        /// </summary>
        void GetFinancialYear(int DealerId, int CompanyId, int UserId, out string FinancialYearStart, out string FinancialYearEnd);
        IList<State> GetStateMaster();
        IList<EmployeeAdmin> GetEmployeeList(int pageIndex, int pageSize, int companyId, out int recordsCount);
        IList<EmployeeAdmin> GetPrimaryLanguageList(int companyId);
        int SaveEmployee(EmployeeAdmin Emp);
        EmployeeAdmin GetEmployeeAdminListById(int id);
        /// <summary>
        /// FileContent is passed as one string, and BranchId defaults to 0. The stock-adjustment
        /// variant below shares this default, but ValidateSpareSurplus requires BranchId
        /// explicitly.
        /// </summary>
        CSUExcelUploadResponse ValidateCurrentStockUpdate(string FileContent, int DealerId, int CompanyId, int UserId, int BranchId = 0);
        SANExcelUploadResponse ValidateStockAdjustmentNegative(string FileContent, int DealerId, int CompanyId, int UserId, int BranchId = 0);
        SURPLUSExcelUploadResponse ValidateSpareSurplus(string FileContent, int DealerId, int CompanyId, int UserId,int BranchId);

        IList<Employee> GetRcnmList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// When omitted, dealerId defaults to 0 and is_cdms defaults to "Y". Compare
        /// GetStateDealersList below, which puts companyId before stateId. Both are ints, so a
        /// swapped argument order compiles silently.
        /// </summary>
        IList<Dealer2> GetStateDealerList(int stateId, int companyId,int dealerId=0, string is_cdms="Y");
        int SaveRcnm(Rcnm rcnm);
        int DeleteRcnm(int Id, int companyId, int userId);
        Rcnm GetRcnmById(int Id, int DealerId, int CompanyId);
        List<EventTypes> GetEventTypes();
        void SaveEvent(EventModel obj);
        IList<EventModel> GetEvent(EventModel obj);
        EventModel ViewEditEvent(int id);
        IList<ServiceDetail> GetCustomerServices(ServiceModel obj);
        IList<TimeSlotMaster> GetTimeSlots();
        /// <summary>
        /// The schedule is split into a DateTime and a separate SchTime string. A caller must fill
        /// both, because the time is not taken from SchDate by this signature.
        /// </summary>
        int SaveScheduledDate(string AptNo, DateTime SchDate, string SchTime, string ChassisNo);
        /// <summary>
        /// This is overloaded by GetDealerDetail(int DealerId), which returns M_DealerInfo instead
        /// of DealerDetail. Passing a string code or an int ID selects a different member and
        /// result type.
        /// </summary>
        DealerDetail GetDealerDetail(string dealer_code);
        IList<CustomerDeviceKey> GetCustomerDeviceKeyForServiceRequest(string CustPhone,int DealerID);
        int SaveNotificationHistoryDlr(NotificationHistory obj);
        List<ChassisDetailForCust> GetLinkedChassis(int CustID);
        List<ChassisDetailForCust> GetLinkedChassisCustPhone(string CustPhone);
        int SaveLinkedChassisCustPhone(int CustID, string AptNo, string ChassisNo);
        int ValidateChassis(string ChassisNo);
        IList<DemoRequest> GetDemoRequest(DemoRequestModel obj);
        IList<DemoRequest> GetDemoRequestAccessory(DemoRequestModel obj);
        IList<DemoRequest> GetDemoRequestImplements(DemoRequestModel obj);
        /// <summary>
        /// The parameter order here is (companyId, stateId, iscdms, dealerid). GetStateDealerList
        /// uses (stateId, companyId, ...) with defaults, so check the order when switching between
        /// the two.
        /// </summary>
        IList<Dealer2> GetStateDealersList(int companyId, int stateId, string iscdms, int dealerid);
        Dealer GetVerifyChasisNo(int companyId, string chasisNo, int dealerid);
        /// <summary>
        /// fetchAll and dealerId both default to 0. recordsCount is an out parameter placed before
        /// them, so callers name or order the optional arguments after it.
        /// </summary>
        IList<StockTransfer> GetStockTransferList(string fromdate, string todate, int pageIndex, int pageSize, string filter, int companyId, out int recordsCount, int fetchAll = 0,int dealerId=0);
        /// <summary>
        /// The source and destination dealer IDs and the transfer date are strings here, not ints
        /// or DateTime. Callers pass them already formatted as text.
        /// </summary>
        Dealer SaveAdminStockTransfer(int companyId, int userId, string transferdate, string srdlrid, string dtdlrid, string chasisno);
        List<Material> SearchVariants(string code, int companyId);
        List<BaseData> GetOEMs(string financialYear);
        List<BaseData> GetBanks(string financialYear, int companyId);
        List<BaseData> GetPaymentModes(string financialYear, int companyId);
        List<ColorDetails> GetColors(int variantId);
        int SavePurchaseOrder(SaveOrderModel model);
        SaveOrderModel GetPurchaseOrderById(int id);
        /// <summary>
        /// This is overloaded by GetPurchaseOrderInvoiceData(int poId), which returns
        /// DispatchOrder. A string order ID with a dealer ID binds here; a lone int binds to the
        /// other.
        /// </summary>
        PurchaseOrderInvoice GetPurchaseOrderInvoiceData(string orderId, int dealerId);
        IList<POCartDetails> GetPOCartDetails(int dealerId);
        IList<TractorPurchase> GetTractorMasterList();
        IList<VariantDetails> GetTractorVariants(int modelId);
        IList<TractorCartDetails> GetCartDetails(int dealerId);
        int AddProductToCart(TractorCartDetails product, int dealerId);
        /// <summary>
        /// products is a single string in both SubmitOrder and DeleteItem. Its format is whatever
        /// the implementation parses, so callers must build it identically for both calls.
        /// </summary>
        string SubmitOrder(int dealerId, int branchCode, string products);
        int DeleteItem(int dealerId, string products);
        int GetCartCount(int dealerId);
        /// <summary>
        /// Dates are strings here, and columName defaults to an empty string.
        /// GetPastOrderdetailsNew below takes DateTime bounds and has no dealerId parameter.
        /// </summary>
        IList<OrderDetails> GetPastOrderdetails(int dealerId,string orderId,string product,string startdate,string endDate,string status,string RoleCode,string columName="");
        IList<OrderDetails> GetPastOrderdetailsNew(string orderId, string variantName,DateTime startdate,DateTime endDate,string status,string RoleCode,string columName="");

        int SaveInvoiceDetails(int DealerId, int CompanyId, int UserId, string url, string invoiceno);
        /// <summary>
        /// The day parameter is an int? whose default is 0, not null, so omitting it passes 0. The
        /// five-argument overload further down, which adds CompanyId and UserId, follows the same
        /// rule.
        /// </summary>
        CouponInvoiceModel GetCouponInvoiceDetails(int DealerId, DateTime? Date, int? day = 0);
        int CheckSubsidyDealerCode(string subsidycode, int DealerId, int CompanyId, int UserId);
        int CheckGramPanchayatDealerCode(string subsidycode, int DealerId, int CompanyId, int UserId);
        IList<CustomerDeviceKey> GetCustomerDeviceKey(int DealerId, int CompanyId, int UserId, string CustIds, int eventID);
        /// <summary>
        /// This is overloaded with SaveNotificationHistory(SparesNotificationHistory). The
        /// compile-time type of the argument picks the member, so a variable typed as the other
        /// class binds to the other overload.
        /// </summary>
        int SaveNotificationHistory(NotificationHistory obj);
        int SetClosureDate(string day, string year);
        Closure GetMonthsList();
        List<SAP_TractorOrder_Push_Record> PushTractorOrderToSAP();
        /// <summary>
        /// Accepts an array rather than a list. The element type is fully qualified through
        /// BusinessModel.SAP.
        /// </summary>
        int SaveTractorOrderUpload(BusinessModel.SAP.TractorOrderUpload[] list);
        Closure GetMonthsListByYear(string year);

        ResultResponse SaveSatkarEvent(SatkarEventsModel obj);
        IList<EventLevel> GetSatkarEventLevel(int UserID);
        ResultResponse InviteSatkarCustomers(SatkarCustomerInviteModel obj);
        IList<EventType> GetSatkarEventTypes(int UserID);
        /// <summary>
        /// Every filter after UserID is optional and defaults to null. A call with only UserID
        /// passes nulls for the event, date range, filter and SearchBy arguments.
        /// </summary>
        IList<SatkarEventsModel> GetSatkarEvents(int UserID, int? EventID = null, string fromDate = null, string toDate = null, string filter = null, string SearchBy = null);
        IList<SatkarEventsDetail> GetSatkarEventDetails(int UserID, int? EventID = null, int? EventDetailID = null, string fromDate = null, string toDate = null, string filter = null);
        SatkarUploadResponse InviteSatkarCustomersByExcel(string FileContent, int EventID, int user_id);
        ResultResponse UpdateSatkarCustomerNotificationStatus(string EventDetailIds);
        /// <summary>
        /// EventID is nullable but has no default, so callers must pass it, even as null. UserID is
        /// optional and defaults to null.
        /// </summary>
        List<SatkarEventGallery> GetSatkarEventGallery(int? EventID, string mobile, int? UserID = null);
        ResultResponse UploadSatkarEventImages(int EventID, string Attachments, int UserID);
        IList<Zalbevan.CDMS.BusinessModel.Master.District> GetDistrictList(int dealerId, int companyId, int stateId, bool flag);
        IList<CustomerDeviceKey> GetCustomerDeviceKeyTemp(int DealerId, int CompanyId, int UserId);
        int FabVideoUpload(string file_name, string filepath, string filetitle, string filedescription, string fileextension);
        List<FabVideo> GetFabVideo();
        /// <summary>
        /// Besides the page of rows, the caller receives four out values: the row count, credit and
        /// debit totals, and the opening balance. The Excel variant below drops opening_balance but
        /// still takes paging arguments.
        /// </summary>
        IList<DealerLedger> GetDealerLedger(string startdate, string endDate, string account_type, int pageIndex, int pageSize, int dealerId, out int recordsCount, out double credit, out double debit, out double opening_balance);
        IList<DealerLedger> GetDealerLedgerExcel(string startdate, string endDate, string account_type, int pageIndex, int pageSize, int dealerId, out int recordsCount, out double credit, out double debit);
        int DeleteVideo(int id);
        SMSEntity GetSMSConfiguration();
        List<M_PurchaseOrderResult> GetNotificationDeviceKeyTM(M_PurchaseOrder_Request request);
        List<M_PurchaseOrderResult> GetNotificationDeviceKeyDLR(M_PurchaseOrder_Request request);
        List<M_PurchaseOrderResult> GetNotificationDeviceKeySVMGR(M_PurchaseOrder_Request request);
        List<M_OpenLeads> GetOpenLeadsRecords(int pageIndex, int pageSize, string fromdate, string todate, string search, string type, int DealerId, int companyId, int BranchId, int UserId, string sortdir, out int recordsCount);
        List<M_OpenLeadsConsent> GetOpenLeadsConsentRecords(int pageIndex, int pageSize, string fromdate, string todate, string search, string type, int DealerId, int companyId, int BranchId, int UserId, string sortdir, out int recordsCount);
        List<M_OpenLeadsConsent> GetOpenLeadsConsentRecordsLead(int page, int pageSize, string fromdate, string todate, string search, string type, int DealerId, int companyId, int BranchId, int UserId, string sortdir, out int recordsCount, string leadmfsl, string leadconsent);
        /// <summary>
        /// Unlike GetOpenLeadsRecords, this Excel variant has no paging, sort or UserId arguments.
        /// It still reports recordsCount through an out parameter.
        /// </summary>
        List<M_OpenLeads> GetOpenLeadsRecordsExcel(string fromdate, string todate, string search, string type, int DealerId, int companyId, int BranchId, out int recordsCount);
        IList<M_Decision_Reason> GetClosedLeadsDecision();
        IList<M_Manufacturer> GetManufacturers(int DealerId, int companyId, string IsCompetitor);
        IList<M_Model> GetModel(int manufacturer_id);
        IList<M_Decision> GetReason(int dealer_id, int company_id);
        int SaveNotificationHistorySrvMgr(NotificationHistory obj);
        List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request);
        int SaveNotificationHistory(SparesNotificationHistory obj);

        //reports
        List<M_DealerReports> GetTractorAdvanceList(string Start_date, string End_date, int dealer_id, out int recordsCount, int pageIndex, int pageSize, int companyId);
        M_DealerInfo GetDealerDetail(int DealerId);
        /// <summary>
        /// The out recordsCount sits before the paging arguments. companyId defaults to 0, so
        /// callers omitting it pass 0.
        /// </summary>
        List<M_DealerInstallationReport> GetActualInstallationList(string StartDate, string EndDate, int dealer_id, string searchText, out int recordsCount, int pageIndex, int pageSize, int companyId = 0);
        List<M_ServiceJobCardReport> GetServiceJobcardList(string StartDate, string EndDate, int dealer_id, int service_id, int comp_id, int model_id, string searchText, out int recordsCount, int pageIndex, int pageSize, int companyId);
        List<M_SpareInvoice> GetSpareInvoiceList(string startdate, string enddate, int DealerId, string searchtext, out int recordsCount, int pageIndex, int pageSize, int companyId);
        /// <summary>
        /// This GeneralEntity is a different type from
        /// CustomerServiceNotificationModel.GeneralEntity, which the customer-service members below
        /// return. The two list types are not interchangeable.
        /// </summary>
        List<GeneralEntity> GetServiceType();
        List<GeneralEntity> GetTractorModels();
        List<GeneralEntity> GetCustomerComplaintsCategory();

        CustomerModel GetCustomerOrder(CUstomerOrderSearchModel obj);
        List<CustDetails> GetCustDetailsForNotifications(int dealerID,int eventID);
        CancelSMSEntity CancelBooking(string AptNo, string Reason);
        List<LearningVideosLanguages> GetLanguages();
        List<LearningVideos> GetLearningVideos(int langID);
        int SaveUplodedTrainingFile(string path, int language_id, string name, string is_active);
        SMS_Text_Entity FetchSMS_DLT(string Template_name);
        List<WarrantyClaim> GetEInvoiceList(string claimnoto, string claimnofrom, string invno, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveEinvoiceFile(int ClaimId, string Path, string Type);
        List<CustomerServiceNotificationModel.GeneralEntity> GetCustDistrict(int dealer_id);
        List<CustomerServiceNotificationModel.GeneralEntity> GetCustModel(int dealer_id);
        /// <summary>
        /// This is overloaded by GetMultipleDealersByStateID(int? ZoneID, int? StateID), which
        /// returns List&lt;GetDealer&gt;. One string argument binds here; two nullable ints bind to
        /// the other.
        /// </summary>
        List<CustomerServiceNotificationModel.GeneralEntity> GetMultipleDealersByStateID(string districtID);
        List<CustomerServiceNotificationModel.GeneralEntity> GetMultipleVillageByTehsilID(string TehsilID);
        List<CustomerServiceNotificationModel.CustomerSrvReport> GetCustomerSrvList(out int recordsCount, int pageIndex, int pageSize, int dealerid, string fromdelvdt, string todelvdt, string age_of_tractor, string district, string tehsil, string village, string model, int companyId);
        /// <summary>
        /// CustID is taken as a string, while GetLinkedChassis takes an int customer ID. Callers
        /// convert accordingly.
        /// </summary>
        List<CustomerServiceNotificationModel.CustomerData> GetCustomerMobNoById(string CustID);
        int AddUserandPasswordEinvoice(string Username, string Password, int DealerId, int CompanyId, int UserId, string RecordType);
        string IsDealerEligibleForEInvoice(int dealerId, string RecordType);
        /// <summary>
        /// The whole customer list and dealer object go in one call, and the return is an int.
        /// Callers cannot tell from the signature alone which customers were saved.
        /// </summary>
        int SaveCustomerServiceNotificationDetail(Dealer dealerdetails, List<CustomerServiceNotificationModel.CustomerData> customers,
                                                  DateTime activityDate, string activityType, string location, string language, string smsText, DateTime endDateTime);
        int GetDealerPendingReadBulletin(int UserId);
        List<GetDealer> GetMultipleDealerLocationsByStateID(int? StateID);
        List<GetDealer> GetMultipleDealersByStateID(int? ZoneID, int? StateID);
        List<CommonObject> GetStates();
        /// <summary>
        /// The paging arguments default to 0 and come after the out recordsCount. StateId is an
        /// int? whose default is 0, not null. Omitting it therefore passes 0, which the
        /// implementation may treat differently from a null state.
        /// </summary>
        IList<CPNReportList> GetCPNReportList(string Dealer, string ServiceType, string Location, string sortby, string sorttype, string InvoiceDateFrom, string InvoiceDateto, string CouponType, out int recordsCount, int pageno = 0, int pagesize = 0, int? StateId = 0, int companyId = 0);
        int SaveCreditNoteDetails(int DealerId, string url, string invoiceno);
        CouponInvoiceModel GetCreditInvoiceDetails(string InvoiceNo);
        IList<CouponReportList> GetCouponReportList(int userId, string coupontaxinvoicefromdate, string coupontaxinvoicetodate, string coupontaxinvoicegen, string coupontaxinvoiceNo, string jobcardinvoiceNo, string machinechassisNo, string sortby, string sorttype, out int recordsCount, int pageno = 0, int pagesize = 0);
        int AddEinvoiceIRNAndCoupon(Zalbevan.CDMS.BusinessModel.EInvoice.EInvoiceRespons obj);
        CouponInvoiceModel GenerateEinvoiceFromHO(string invoiceNo, int dealerId);
        List<Dealer> GetPendingEinvoiceDealer();
        CouponInvoiceModel GetCouponInvoiceDetails(int DealerId, int CompanyId, int UserId, DateTime? Date, int? day = 0);
        /// <summary>
        /// The result is a fixed-size int array, not a list. Callers that need to add IDs must copy
        /// it first.
        /// </summary>
        int[] GetDelerIds();
        List<LearningVideos> GetLearningVideos(int langID, int typeID);
        List<LearningVideos> GetWarrantyPolicy(int langID, int typeID);
        List<LearningVideos> GetTrainingVideos(int langID);
        List<LearningVideos> GetShuttleVirtualVideos(int langID);
        M_MasterResponse ModePayment(int DealerId, int CompanyId, int UserId, int BranchId);
        /// <summary>
        /// This variant takes companyId, but MissServiceFollowup and LostServiceFollowup do not.
        /// Their calls cannot simply be swapped with the same argument list.
        /// </summary>
        List<ServiceDueReportList> ServiceFollowup(int DealerId, string StartDate, string EndDate, out int recordsCount, int pageIndex, int pageSize, int companyId);
        List<ServiceDueReportList> MissServiceFollowup(int DealerId, string StartDate, string EndDate, out int recordsCount, int pageIndex, int pageSize);
        List<ServiceDueReportList> LostServiceFollowup(int DealerId, string StartDate, string EndDate, out int recordsCount, int pageIndex, int pageSize);
        IList<ServiceNotificationReport> GetServiceNotificationReportlist(string StartDate, string EndDate, int StateId, int DealerId, int companyId);
        IList<CPNPanIndiaReportList> GetCPNPanIndiaReportList(string Dealer, string Location, string DateFrom, string Dateto, int? StateId = 0);
        List<CommonObject> GetModels(int manufacturer_Id);
        /// <summary>
        /// UserId defaults to null, UserRole to an empty string, and companyId and dealerId to 0.
        /// The other filters are nullable but required, so callers pass null explicitly to skip
        /// them.
        /// </summary>
        List<ServiceRequestReport> GetServiceRequestReport(Nullable<DateTime> from_date, Nullable<DateTime> to_date, string dealer_name, Nullable<int> tractor_model_id, string status, Nullable<int> state_id, Nullable<int> UserId = null, string UserRole = "", int companyId = 0, int dealerId = 0);
        List<Dealer2> GetDealersWithPantCode();
        CouponInvoiceModel GetCouponInvoiceDetailsNew(int DealerId, string plant_code);
        IList<CouponReportList> TaxInvoiceGetCouponReportList(int userId, string coupontaxinvoicefromdate, string coupontaxinvoicetodate, string coupontaxinvoicegen, string coupontaxinvoiceNo, string jobcardinvoiceNo, string machinechassisNo, string sortby, string sorttype, out int recordsCount, int pageno = 0, int pagesize = 0);
        IList<CPNReportList> GetCPNTaxInvoiceReportList(string Dealer, string ServiceType, string Location, string sortby, string sorttype, string InvoiceDateFrom, string InvoiceDateto, string CouponType, out int recordsCount, int pageno = 0, int pagesize = 0, int? StateId = 0, int companyId = 0);
        LoggedInUser GetOTPLoginDetails(int UserId, int OtpId);
        /// <summary>
        /// This shares DashboardCount_Request and DashboardCount_Reponse with GetDashboardCounts
        /// below. One built request object can be passed to either member.
        /// </summary>
        DashboardCount_Reponse GetDealerDashboardCount(DashboardCount_Request count_Request);
        IList<Dealer> GetAMDealerList(int userId);
        CouponInvoiceModel GetCouponInvoiceDetailsByInvoiceNo(string invoiceNo, int DealerId);
        int SaveInvoiceDetailsByInvoiceNo(int DealerId, int CompanyId, int UserId, string url, string invoiceno);
        List<Dealer2> GetReGenerateInvoices();
        DeliveryChallansMain GetDeliveryChallans(DeliveryChallansRequest objRquest);
        M_MasterResponse FinanceInstitution(int DealerId, int CompanyId, int UserId, int BranchId);
        int SaveDeliveryChallanDoData(SaveDeliveryChallans obj);
        int SetOTPLoginCount(string recordType, int adm_user_id, int company_id);
        CustomerJourney CustomerJourney(int adm_dealer_id, string search);
        List<CustomerJourneyInner> CustomerJourneyInnear(int adm_dealer_id, int customer_id, string recordType);
        List<Dealer> GetPendingEinvoiceDealerInvoice();
        List<FinancialYearVM> GetListFinancialYearList(int userId);
        /// <summary>
        /// spName and tableParamName are plain strings passed through to the implementation. A
        /// misspelled name compiles and fails only at run time. The outcome comes back as a
        /// DbResult, the same type SaveDispatchOrder returns.
        /// </summary>
        DbResult ValidateAndSaveCSV(string spName, DataTable sourceTable, string tableParamName, int dealerId, int companyId, int userId);
        /// <summary>
        /// A Pincode object goes in and a Pincode comes back. idFlag is an int switch whose meaning
        /// is set by the implementation.
        /// </summary>
        Pincode GetIdsByLocationName(Pincode pincode, int dealerId, int companyId, int userId, int idFlag);
        /// <summary>
        /// Gets the dashboard counts.
        /// </summary>
        /// <param name="dashboardRequest">The dashboard request.</param>
        DashboardCount_Reponse GetDashboardCounts(DashboardCount_Request dashboardRequest);
        Enquiry_Detailed GetEnquiryDetailedReport(EnquiryReportSearch_Criteria criteria);
        Delivery_Detailed GetDeliveryReportDetails(DeliveryReportSearch_Criteria criteria);
        List<Dealer> GetDealershipPartners(int dealerId);
        int DeleteOwnerOfDealerShip(int dealerId, int userId);
        /// <summary>
        /// The owners go in as a list of BusinessModel.Admin.Dealer. The result is a
        /// ResponseVM&lt;string&gt; rather than the int codes most save members return.
        /// </summary>
        ResponseVM<string> SaveDealerOwners(List<BusinessModel.Admin.Dealer> dealers, int companyId, int dealerId, int userId);
        /// <summary>
        /// One method covers both outcomes. isApproved selects approve or reject, and remarks
        /// accompanies either choice.
        /// </summary>
        OrderApprovalResult ApproveOrRejectOrder(int orderId, int managerId, bool isApproved, string remarks);
        /// <summary>
        /// fromDate, toDate and status follow the out parameter and have no defaults. Every call
        /// must supply them, passing null to leave a date open.
        /// </summary>
        IList<PurchaseOrderTractorDto> GetPurchaseOrderTractorList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, out int recordsCount, DateTime? fromDate, DateTime? toDate, string status);
        /// <summary>
        /// This is overloaded with the parameterless GetTractorMasterList. Passing page arguments
        /// selects this one, which also returns the total through out totalCount.
        /// </summary>
        IList<TractorPurchase> GetTractorMasterList(int pageNumber, int pageSize, out int totalCount);
        IList<VariantDetails> GetModelVariants(int modelId);
        VariantDetails GetVariantDetailsById(int variantId);
        IList<AreaOffice> GetAreaOfficeList(int page, int pageSize, string filter, int dealerId, int companyId, int userId, out int totalRecords);
        IList<BaseData> GetCountryList(int dealerId, int companyId);
        IList<BaseData> GetZoneList(int dealerId, int companyId, int countryId);
        int SaveAreaOffice(AreaOffice areaOffice);
        AreaOffice GetAreaOfficeById(int id, int dealerId, int companyId);
        IList<SideBarPermitions> GetMenuListByDealerTypeAndRole(int companyId, int dealerId);
        int UpdateDealerTypeMenuPermissions(SideBarPermitions sidebarPermissions);
        IList<NewBranchesModel> GetNewBranchesList(int pageIndex, int pageSize, string filter, int companyId, out int totalRecords);
        int RejectBranch(int id, int companyId);
        int AcceptBranch(int id, int companyId);
        /// <summary>
        /// This deactivates the one dealer it is given. DeactivateDealers below takes no arguments
        /// and returns void, so callers get no count of what it changed.
        /// </summary>
        int SetDealerInactive(int DealerId, int UserId, int companyId);
        void DeactivateDealers();
        IList<DealerWiseEnquirySummaryViewModel> GetDealerWiseEnquirySummaryList(DealerWiseEnquirySummaryRequest request, out int recordsCount);
        /// <summary>
        /// The result is a string, not an int status. Callers read the returned text to learn the
        /// outcome.
        /// </summary>
        string DeleteOwnerAadhaarImage(int ownerId, int userId);
        int CancelOrder(string poNumber);
        Dealer GetDealerAddress(int dealerId);
        LoggedInUser CheckCCMLogin(string email, string password);
        IList<VehiclePODto> VehiclePurchaseOrderReport(int pageIndex, int pageSize, string filter, int dealerId, int companyId, out int recordsCount, DateTime? fromDate, DateTime? toDate, string status);
        List<GrnGridInformation> GetGRNList(int pageIndex, int pageSize, string filter, out int recordsCount);
        VehicleGRNViewModel GetVehicleGRNData(string orderNumber);
        List<GRNSearchModel> GetGRNNumbers(int pageNumber, int pageSize, string searchTerm);
        int SaveVehicleGRN(VehicleGrnSaveViewModel model);
        List<PreSaleDashboardFilterDD> GetPreSaleDDS(int userId);
        ResponseVM<DashboardResult> GetFilterPreSalesDashboard(PreSalesDasboardFilter preSalesDasboardFilter);
        List<GrnGridInformation> GetGRNReport(int pageIndex, int pageSize, string filter, out int recordsCount);
        /// <summary>
        /// Besides the ID, this takes a context string with dealer, company and user IDs.
        /// DeleteReturn and DeleteStock take only an int ID.
        /// </summary>
        int DeleteGRN(int Id, string context, int dealerid, int companyId, int userid);
        VehicleGRNData GetVehicleGRNById(string grnNo);
        GRNSearchResult GetGRNSearchList(GRNSearchFilters filters, int pageIndex, int pageSize);
        POReturnSearchResult GetReturnSearchList(ReturnSearchFilters filters, int pageIndex, int pageSize);
        VehicleGRNViewModel GetVehicleFormData(string orderNumber);
        IList<PoReturnReason> GetPOReturnReasons();
        int SaveVehicleReturn(VehicleReturnViewModel model);
        VehicleReturnFormModel GetVehicleReturnFormData(int returnId);
        List<VehicleReturnGridDetail> GetVehicleReturnList(int pageIndex, int pageSize, string filter, out int recordsCount);
        int DeleteReturn(int id);
        StockUploadResult UploadStock(List<StockUploadModel> stockList);
        List<StockGridInformation> GetStockList(int pageIndex, int pageSize, string filter, out int recordsCount);
        int DeleteStock(int id);
        IList<ManPower> GetDealerMasterReport(int pageIndex, int pageSize, string searchString, int? companyId, int? dealerId, string loginRole, out int totalRecords);
        /// <summary>
        /// companyId is an int? that defaults to null, as in GetRtosByTehsils. Omitting it passes
        /// null, not 0.
        /// </summary>
        List<Rto> GetRtosByZone(int zoneId, int? companyId = null);
        List<Rto> GetRtosByTehsils(List<int> tehsilIds, int stateId, int? companyId = null);
        IList<ChassisResponse> GenerateChassisForPO(GenerateChassisRequest request);
        IList<OrderData> GetVehiclePOData(string order);
        /// <summary>
        /// dealerId defaults to 0 but companyId defaults to null. The two omitted filters arrive as
        /// different kinds of "empty" value.
        /// </summary>
        IList<SAPTractorMSTDto> GetSAPTractorList(DateTime? fromDate, DateTime? toDate,int dealerId = 0, int? companyId = null);
        PartyTypeData GetPartyTypes();
        PartyDetails GetPartyData();

        IList<StockReport> GetStockReport(int pageIndex, int pageSize, string searchString, int? companyId, int? dealerId, string loginRole, out int totalRecords);
        IList<BaseData> GetParentDealerList(int companyId, int userId);
        UserDisplayDetails GetUserDisplayDetails(int userId);
        POFormData GetPOInitialData();
        VariantsSearchResult GetVariants(VariantSearchFilters filters, int pageIndex, int pageSize);
        PurchaseOrderDto GetPOEditData(int id);
        List<GrnGridInformation> GetGRN(int pageIndex, int pageSize, string filter, out int recordsCount);
        /// <summary>
        /// The ServerSide members from here on share one shape: a CommonSearchCriteria in, a list
        /// back, and the total through out totalRecords. One criteria object can drive any of them.
        /// </summary>
        IList<PurchaseOrderDtoNew> GetPurchaseOrderTractorListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        List<int> GetSelectedRtosForDealer(int dealerId, int companyId);
        IList<PurchaseOrderDtoNew> GetVehiclePOReportServerSide(CommonSearchCriteria criteria, out int totalRecords);
        IList<GrnGridInformation> GetVehicleGRNReportListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        IList<VehicleReturnGridDetail> GetVehicleReturnListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        IList<DispatchOrderDto> GetDispatchOrderListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        IList<GrnGridInformation> GetVehicleGRNListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        IList<M_DealerInstallationReport> GetActualInstallationListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        IList<StockReport> GetStockReportServerSide(CommonSearchCriteria criteria, out int totalRecords);
        /// <summary>
        /// This and GetPurchaseOrderInvoiceData(int poId) both return DispatchOrder for a
        /// purchase-order ID. The result can then be passed to SaveDispatchOrder, which takes a
        /// DispatchOrder.
        /// </summary>
        DispatchOrder GetPurchaseOrderDispatchData(int poId);
        DbResult SaveDispatchOrder(DispatchOrder model);
        IList<ManPower> GetDealerMasterReportServerSide(CommonSearchCriteria criteria, out int totalRecords);
        IList<DealerWiseEnquirySummaryViewModel> GetDealerWiseEnquirySummaryListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        DispatchOrder GetPurchaseOrderInvoiceData(int poId);
        IList<EnquiryDetailed> GetEnquiryDetailedReportServerSide(CommonSearchCriteria criteria, out int totalRecords);
        IList<M_ServiceJobCardReport> GetServiceJobcardListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        IList<M_SpareInvoiceNew> GetSpareInvoiceListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        IList<BaseData> GetTerritoryManagerListByState(int stateId, int companyId, int userId);
        IList<ServiceNotificationReportNew> GetServiceNotificationReportServerSide(CommonSearchCriteria criteria, out int totalRecords);
        IList<ServiceDueReportList> GetServiceDueListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        /// <summary>
        /// This is the last member using out totalRecords. The member after it returns its count as
        /// the int in a tuple instead, so callers read Item2 rather than an out variable.
        /// </summary>
        IList<ServiceRequestReport> GetServiceRequestListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        (IList<PurchaseOrderDtoNew>, int) GetPurchaseOrderTractorListForAreaManager(RequestModel model);
    }
}

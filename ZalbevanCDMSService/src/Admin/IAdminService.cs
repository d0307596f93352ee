/*
 * Declares the admin service contract as method signatures only, so all behaviour comes from
 * whichever class implements it. Most members take dealer, company, user and branch ids as
 * separate int arguments. Paged list members return one page as a list and hand back an extra int
 * through an out parameter named recordsCount or totalRecords. Later members replace those long
 * argument lists with one CommonSearchCriteria object plus out totalRecords. The #region blocks,
 * some with repeated names, only group members in the editor and change nothing in compilation or
 * dispatch.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.DealerReports;
using Zalbevan.CDMS.BusinessModel.EInvoice;
using Zalbevan.CDMS.BusinessModel.FabVideo;
using Zalbevan.CDMS.BusinessModel.FinancialYear;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Response;
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Models = Zalbevan.CDMS.UI.Areas.Admin.Models;
using Zalbevan.CDMS.BusinessModel.Service.Rcnm;
using Zalbevan.CDMS.BusinessModel.Service.ServiceCustomer;
using Zalbevan.CDMS.BusinessModel.Service.Order;
using Zalbevan.CDMS.BusinessModel.Service.Report;
using Zalbevan.CDMS.BusinessModel.ShowRoom;
using Zalbevan.CDMS.BusinessModel.Marketing;
using Zalbevan.CDMS.BusinessModel.New_Branches;
using Zalbevan.CDMS.BusinessModel.Report;

namespace Zalbevan.CDMS.Service.Admin
{
    /// <summary>
    /// None of these members has a body, so an implementing class must supply every one of them.
    /// Adding a member here breaks each implementation until it adds that member too. Types written
    /// as Models.X resolve through the using alias to the UI admin area models namespace, so this
    /// contract depends on those UI types.
    /// </summary>
    public interface IAdminService
    {
        #region User Authentication

        /// <summary>
        /// Validate login credentials
        /// </summary>
        /// <param name="email">Email or Mobile</param>
        /// <param name="password">Password</param>
        /// <returns></returns>
        LoggedInUser DSECheckLogin(string email, string password);

        /// <summary>
        /// Takes the same two strings as DSECheckLogin and CheckCCMLogin and returns the same
        /// LoggedInUser type, so callers pick the login variant only by method name.
        /// </summary>
        LoggedInUser CheckLogin(string email, string password);

        /// <summary>
        /// Looks the location up by user id alone, without the company id most other members take.
        /// </summary>
        DealerLocation GetDealerLocationDetails(int userId);

        IList<UserRole> GetOtps();
        /// <summary>
        /// TokenKey defaults to null and AppName to "CDMS". These defaults apply when the call goes
        /// through IAdminService; defaults declared on the implementing class apply only when it is
        /// called through that class type.
        /// </summary>
        void Insert_SessionLog(string SessionID, string UserID, string SysIP, string TokenKey = null, string AppName = "CDMS");

        /// <summary>
        /// Unlike Insert_SessionLog, AppName has no default here, so every caller must pass it. The
        /// user id is a string here, not the int used by most other members.
        /// </summary>
        void LogoutLastLoggedInUser(string UserId, string AppName);
        /// <summary>
        /// Identifies the session only by its id string, with no user id or app name.
        /// </summary>
        void Insert_LogoutTime(string _SessionID);

        /// <summary>
        /// Takes both ids as strings and reduces the answer to a bool.
        /// </summary>
        bool IsUserSessionActive(string UserId, string SessionId);

        #region Lookup

        /// <summary>
        /// The first int is named just id, ahead of companyId and userId. GetTerritoryManagerList
        /// below follows the same order.
        /// </summary>
        IList<BaseData> GetZonalCodeList(int id, int companyId, int userId);

        IList<BaseData> GetTerritoryManagerList(int id, int companyId, int userId);

        IList<BaseData> GetLanguagesList(int dealerId, int companyId, int userId);

        #endregion

        #endregion

        #region Dealer

        /// <summary>
        /// Optional parameters must follow required ones. The out recordsCount comes before
        /// dealerid and ExcludeSameDealer, which both default to 0, so callers can leave them out.
        /// The dates arrive as strings, so their accepted format depends on the implementation.
        /// </summary>
        IList<Dealer> GetDealerList(string fromdate, string todate, int pageIndex, int pageSize, string filter, int companyId, int userId, out int recordsCount, int dealerid = 0, int ExcludeSameDealer = 0);

        /// <summary>
        /// Returns a DealerResult object rather than the bare int most other save members return.
        /// </summary>
        DealerResult SaveDealer(Dealer dealer);

        IList<BaseData> GetDealerTypeList(int companyId, int userId);

        /// <summary>
        /// Receives the whole upload as one DataTable together with the acting user and company. It
        /// returns a DealerBulkResult rather than an int.
        /// </summary>
        DealerBulkResult BulkSaveDealer(DataTable dealerData, int userId, int companyId);

        Dealer GetDealerById(int DealerId, int CompanyId, int UserId);

        int CheckOEMDealerCode(string oemcode, int DealerId, int CompanyId, int UserId);

        /// <summary>
        /// The order is DealerId, CompanyId, UserId, all ints. Related members such as
        /// SetDealerInactive use a different order, and the compiler cannot catch swapped int
        /// arguments.
        /// </summary>
        int DeleteDealer(int DealerId, int CompanyId, int UserId);

        int CheckUserName(string UserName, int CompanyId, int UserId);

        IList<District> GetDealerDistrictList(int StateId, int DealerId, int CompanyId, int UserId);

        IList<BaseData> GetNonSBList(int DealerId, int CompanyId, int UserId);

        /// <summary>
        /// Takes the current and new password as plain strings next to the ids; the result is a
        /// bare int.
        /// </summary>
        int ChangeDelaerPassword(string CurrentPwd, string NewPwd, int DealerId, int CompanyId, int UserId);

        /// <summary>
        /// Returns nothing directly. Both financial-year bounds come back as out strings, which the
        /// implementation must assign before it returns.
        /// </summary>
        void GetFinancialYear(int DealerId, int CompanyId, int UserId, out string FinancialYearStart, out string FinancialYearEnd);

        /// <summary>
        /// One of two state lookups. This one returns IList&lt;State&gt;, while GetStates returns
        /// List&lt;CommonObject&gt;. Neither takes company or user ids.
        /// </summary>
        IList<State> GetStateMaster();

        List<CommonObject> GetStates();

        #endregion

        #region Admin Employee

        /// <summary>
        /// A paged list with no filter argument, unlike GetRcnmList and GetDealerList.
        /// </summary>
        IList<EmployeeAdmin> GetEmployeeList(int pageIndex, int pageSize, int companyId, out int recordsCount);

        IList<EmployeeAdmin> GetPrimaryLanguageList(int companyId);

        /// <summary>
        /// Takes and GetEmployeeAdminListById returns the same EmployeeAdmin type, so a loaded
        /// record can be passed back here.
        /// </summary>
        int SaveEmployee(EmployeeAdmin Emp);

        EmployeeAdmin GetEmployeeAdminListById(int id);

        #endregion

        #region Stock

        /// <summary>
        /// Receives the uploaded file content as one string. BranchId defaults to 0 here and in
        /// ValidateStockAdjustmentNegative, but ValidateSpareSurplus requires it.
        /// </summary>
        CSUExcelUploadResponse ValidateCurrentStockUpdate(string FileContent, int DealerId, int CompanyId, int UserId, int BranchId = 0);

        SANExcelUploadResponse ValidateStockAdjustmentNegative(string FileContent, int DealerId, int CompanyId, int UserId, int BranchId = 0);

        /// <summary>
        /// BranchId has no default here, unlike the two stock validators above.
        /// </summary>
        SURPLUSExcelUploadResponse ValidateSpareSurplus(string FileContent, int DealerId, int CompanyId, int UserId, int BranchId);

        #endregion

        #region Dealer - Rcnm and Dealer Admin

        /// <summary>
        /// Both filter and dealerId narrow the list, and the out recordsCount comes last.
        /// </summary>
        IList<Employee> GetRcnmList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        /// <summary>
        /// Argument order here is stateId then companyId, while GetStateDealersList takes companyId
        /// then stateId. Both return IList&lt;Dealer2&gt;, so a positional call to the wrong one
        /// still compiles. dealerId defaults to 0 and is_cdms to "Y".
        /// </summary>
        IList<Dealer2> GetStateDealerList(int stateId, int companyId, int dealerId = 0, string is_cdms = "Y");

        /// <summary>
        /// Takes and GetRcnmById returns the same Rcnm type.
        /// </summary>
        int SaveRcnm(Rcnm rcnm);

        int DeleteRcnm(int Id, int companyId, int userId);

        Rcnm GetRcnmById(int Id, int DealerId, int CompanyId);

        #endregion

        #region Customer's Journey

        /// <summary>
        /// The event members all use types reached through the Models alias.
        /// </summary>
        List<Models.EventTypes> GetEventTypes();

        void SaveEvent(Models.EventModel obj);

        /// <summary>
        /// Takes a whole EventModel as the search input and returns a list of the same type.
        /// </summary>
        IList<Models.EventModel> GetEvent(Models.EventModel obj);

        Models.EventModel ViewEditEvent(int id);

        #endregion

        #region Customer's Journey-notification

        /// <summary>
        /// BusinessModel here resolves through the enclosing Zalbevan.CDMS namespace to
        /// Zalbevan.CDMS.BusinessModel.Service.ServiceCustomer.
        /// </summary>
        IList<BusinessModel.Service.ServiceCustomer.ServiceDetail> GetCustomerServices(BusinessModel.Service.ServiceCustomer.ServiceModel obj);

        IList<BusinessModel.Service.ServiceCustomer.TimeSlotMaster> GetTimeSlots();

        /// <summary>
        /// The date travels as a DateTime but the time as a separate string, so whether and how
        /// they are combined is up to the implementation.
        /// </summary>
        int SaveScheduledDate(string AptNo, DateTime SchDate, string SchTime, string ChassisNo);

        /// <summary>
        /// Overloaded by GetDealerDetail(int DealerId), which returns M_DealerInfo instead of
        /// DealerDetail. A string argument binds here, and an int argument binds there.
        /// </summary>
        DealerDetail GetDealerDetail(string dealer_code);

        /// <summary>
        /// Looks customers up by phone string and dealer id. GetCustomerDeviceKey below takes a
        /// customer id string and an event id instead.
        /// </summary>
        IList<Models.CustomerDeviceKey> GetCustomerDeviceKeyForServiceRequest(string CustPhone, int DealerID);

        int SaveNotificationHistoryDlr(Models.NotificationHistory obj);

        /// <summary>
        /// One of two linked-chassis lookups. This one keys on the int CustID;
        /// GetLinkedChassisCustPhone keys on a phone string. Both return
        /// List&lt;ChassisDetailForCust&gt;.
        /// </summary>
        List<ChassisDetailForCust> GetLinkedChassis(int CustID);

        List<ChassisDetailForCust> GetLinkedChassisCustPhone(string CustPhone);

        /// <summary>
        /// Links by the int CustID together with appointment and chassis strings.
        /// </summary>
        int SaveLinkedChassisCustPhone(int CustID, string AptNo, string ChassisNo);

        int ValidateChassis(string ChassisNo);

        #endregion

        #region Manager- Demo Request 

        IList<DemoRequest> GetDemoRequest(DemoRequestModel obj);

        IList<DemoRequest> GetDemoRequestAccessory(DemoRequestModel obj);

        IList<DemoRequest> GetDemoRequestImplements(DemoRequestModel obj);

        #endregion

        #region Dealer- Stock Transfer/ Verification

        /// <summary>
        /// Argument order here is companyId, stateId, iscdms, dealerid, with no defaults, unlike
        /// GetStateDealerList above.
        /// </summary>
        IList<Dealer2> GetStateDealersList(int companyId, int stateId, string iscdms, int dealerid);

        Dealer GetVerifyChasisNo(int companyId, string chasisNo, int dealerid);

        /// <summary>
        /// fetchAll and dealerId both default to 0 and follow the out recordsCount, so they can be
        /// omitted.
        /// </summary>
        IList<StockTransfer> GetStockTransferList(string fromdate, string todate, int pageIndex, int pageSize, string filter, int companyId, out int recordsCount, int fetchAll = 0, int dealerId = 0);

        /// <summary>
        /// The transfer date, the source and destination dealer ids and the chassis number all
        /// arrive as strings, not ints. The result is a Dealer.
        /// </summary>
        Dealer SaveAdminStockTransfer(int companyId, int userId, string transferdate, string srdlrid, string dtdlrid, string chasisno);

        #endregion

        #region PurchaseOrder

        List<Material> SearchVariants(string code, int companyId);

        /// <summary>
        /// The OEM, bank and payment-mode lookups all take the financial year as a string. Only
        /// banks and payment modes also take companyId.
        /// </summary>
        List<BaseData> GetOEMs(string financialYear);

        List<BaseData> GetBanks(string financialYear, int companyId);

        List<BaseData> GetPaymentModes(string financialYear, int companyId);

        List<ColorDetails> GetColors(int variantId);

        /// <summary>
        /// Takes and GetPurchaseOrderById returns the same SaveOrderModel type, so a loaded order
        /// can be edited and passed back.
        /// </summary>
        int SavePurchaseOrder(SaveOrderModel model);

        SaveOrderModel GetPurchaseOrderById(int id);

        /// <summary>
        /// Overloaded by GetPurchaseOrderInvoiceData(int poId), which returns DispatchOrder. A
        /// string order id with a dealer id binds here, and a lone int binds there.
        /// </summary>
        PurchaseOrderInvoice GetPurchaseOrderInvoiceData(string orderId, int dealerId);

        IList<POCartDetails> GetPOCartDetails(int dealerId);

        /// <summary>
        /// Returns the whole tractor list with no paging. GetPaginatedTractorList returns the same
        /// element type one page at a time.
        /// </summary>
        IList<BusinessModel.Admin.TractorPurchase> GetTractorMasterList();
        IList<VariantDetails> GetVariantDetails(int modelId);

        IList<BusinessModel.Admin.TractorCartDetails> GetCartDetails(int dealerId);
        /// <summary>
        /// Takes one TractorCartDetails item, the same type GetCartDetails returns for the dealer.
        /// </summary>
        int AddProductToCart(BusinessModel.Admin.TractorCartDetails product, int dealerId);
        /// <summary>
        /// Takes the products as one string, not a list, so caller and implementation must agree on
        /// its encoding. DeleteItem below also takes its products as a string. The result here is a
        /// string, not an id.
        /// </summary>
        string SubmitOrder(int dealerId, int branchCode, string products);
        int DeleteItem(int dealerId, string products);

        /// <summary>
        /// Counts by dealerId alone.
        /// </summary>
        int GetCartCount(int dealerId);
        #endregion

        #region POutstanding

        /// <summary>
        /// Dates and status arrive as strings. columName defaults to an empty string when omitted.
        /// </summary>
        IList<OrderDetails> GetPastOrderdetails(int dealerId, string orderid, string product, string startdate, string endDate, string status, string RoleCode, string columName = "");
        /// <summary>
        /// Takes DateTime dates and no dealerId, unlike GetPastOrderdetails, but keeps the same
        /// optional columName.
        /// </summary>
        IList<OrderDetails> GetPastOrderdetailsNew(string orderId, string variantName, DateTime startdate, DateTime endDate, string status, string RoleCode, string columName = "");


        #endregion

        #region Dealer

        int CheckSubsidyDealerCode(string subsidycode, int DealerId, int CompanyId, int UserId);

        int CheckGramPanchayatDealerCode(string grampanchayatcode, int DealerId, int CompanyId, int UserId);

        #endregion

        #region Customer's Journey-notification

        /// <summary>
        /// Customer ids arrive together as one string, not a list.
        /// </summary>
        IList<Models.CustomerDeviceKey> GetCustomerDeviceKey(int DealerId, int CompanyId, int UserId,
           string CustIds, int eventID);

        /// <summary>
        /// Overloaded by SaveNotificationHistory(SparesNotificationHistory) below. The argument's
        /// type chooses which one runs.
        /// </summary>
        int SaveNotificationHistory(Models.NotificationHistory obj);

        /// <summary>
        /// Both day and year arrive as strings.
        /// </summary>
        int SetClosureDate(string day, string year);

        /// <summary>
        /// Takes no arguments. GetMonthsListByYear returns the same Closure type for a given year
        /// string.
        /// </summary>
        Models.Closure GetMonthsList();

        /// <summary>
        /// Takes no arguments and returns the records as a list.
        /// </summary>
        List<SAP_TractorOrder_Push_Record> PushTractorOrderToSAP();

        /// <summary>
        /// Takes an array rather than a list, unlike the other bulk members.
        /// </summary>
        int SaveTractorOrderUpload(Zalbevan.CDMS.BusinessModel.SAP.TractorOrderUpload[] list);

        /// <summary>
        /// The file's metadata arrives as five separate strings with no user or dealer id.
        /// </summary>
        int FabVideoUpload(string file_name, string filepath, string filetitle, string filedescription, string fileextension);


        List<FabVideo> GetFabVideo();

        int DeleteVideo(int id);

        Models.Closure GetMonthsListByYear(string year);

        #endregion

        #region Satkar Ayojan

        ResultResponse SaveSatkarEvent(SatkarEventsModel obj);

        ResultResponse InviteSatkarCustomers(SatkarCustomerInviteModel obj);

        IList<EventLevel> GetSatkarEventLevel(int UserID);

        IList<EventType> GetSatkarEventTypes(int UserID);

        /// <summary>
        /// Every filter after UserID is optional and defaults to null.
        /// </summary>
        IList<SatkarEventsModel> GetSatkarEvents(int UserID, string fromDate = null, string toDate = null, string filter = null, string SearchBy = null);

        SatkarEventsModel GetSatkarEventByID(int UserID, int EventID);

        /// <summary>
        /// EventID and EventDetailID are nullable ints that default to null, and the remaining
        /// filters are strings that also default to null.
        /// </summary>
        IList<SatkarEventsDetail> GetSatkarEventDetails(int UserID, int? EventID = null, int? EventDetailID = null, string fromDate = null, string toDate = null, string filter = null);

        /// <summary>
        /// The Excel content arrives as one string, together with the event id and the user id.
        /// </summary>
        SatkarUploadResponse InviteSatkarCustomersByExcel(string FileContent, int EventID, int user_id);

        /// <summary>
        /// Several detail ids arrive together in one string.
        /// </summary>
        ResultResponse UpdateSatkarCustomerNotificationStatus(string EventDetailIds);


        SatkarEventGallery GetSatkarEventGalleryByID(int EventID, string mobile);

        /// <summary>
        /// mobile is required, and UserID is a nullable int defaulting to null.
        /// </summary>
        List<SatkarEventGallery> GetSatkarEventGallery(string mobile, int? UserID = null);

        ResultResponse UploadSatkarEventImages(int EventID, string Attachments, int UserID);

        #endregion

        #region Sd2 Scheme for Dealer

        /// <summary>
        /// The trailing bool flag is required and has no default.
        /// </summary>
        IList<District> GetDistrictList(int dealerId, int companyId, int stateId, bool flag);

        // Notification Temp
        IList<Models.CustomerDeviceKey> GetCustomerDeviceKeyTemp(int DealerId, int CompanyId, int UserId);

        #endregion

        #region DealerLedger
        /// <summary>
        /// Returns the page and also four out values: recordsCount, credit, debit and
        /// opening_balance. The implementation must assign all four before it returns.
        /// </summary>
        IList<DealerLedger> GetDealerLedger(string startdate, string endDate, string account_type,
          int pageIndex, int pageSize, int dealerId, out int recordsCount, out double credit, out double debit, out double opening_balance);
        /// <summary>
        /// Same inputs as GetDealerLedger but with three outs: there is no opening_balance.
        /// </summary>
        IList<DealerLedger> GetDealerLedgerExcel(string startdate, string endDate, string account_type,
          int pageIndex, int pageSize, int dealerId, out int recordsCount, out double credit, out double debit);

        #endregion

        #region SendMessage

        SMSEntity GetSMSConfiguration();

        #endregion

        #region SparesPurchaseOrderNotification

        //For TM Approve-Reject
        List<M_PurchaseOrderResult> GetNotificationDeviceKeyTM(M_PurchaseOrder_Request request);

        //For DLR Approve-Reject and TM Cancel/Submit
        List<M_PurchaseOrderResult> GetNotificationDeviceKeyDLR(M_PurchaseOrder_Request request);

        //For SveMGRApprove-Reject
        List<M_PurchaseOrderResult> GetNotificationDeviceKeySVMGR(M_PurchaseOrder_Request request);
        #endregion

        #region Opportunity Leads

        /// <summary>
        /// sortdir and the out recordsCount come after the ids. The two Consent variants below
        /// return List&lt;M_OpenLeadsConsent&gt; instead.
        /// </summary>
        List<M_OpenLeads> GetOpenLeadsRecords(int page, int pageSize, string fromdate, string todate, string search, string type, int DealerId, int companyId, int BranchId, int UserId, string sortdir, out int recordsCount);
        List<M_OpenLeadsConsent> GetOpenLeadsConsentRecords(int page, int pageSize, string fromdate, string todate, string search, string type, int DealerId, int companyId, int BranchId, int UserId, string sortdir, out int recordsCount);
        /// <summary>
        /// leadmfsl and leadconsent follow the out recordsCount and have no defaults, so every
        /// caller must pass them.
        /// </summary>
        List<M_OpenLeadsConsent> GetOpenLeadsConsentRecordsLead(int page, int pageSize, string fromdate, string todate, string search, string type, int DealerId, int companyId, int BranchId, int UserId, string sortdir, out int recordsCount, string leadmfsl,string leadconsent);
        IList<M_Decision_Reason> GetClosedLeadsDecision();

        /// <summary>
        /// Has no page or sort arguments, unlike GetOpenLeadsRecords, yet still returns a count
        /// through out recordsCount.
        /// </summary>
        List<M_OpenLeads> GetOpenLeadsRecordsExcel(string fromdate,
          string todate, string search, string type, int DealerId, int companyId,
          int BranchId, out int recordsCount);

        /// <summary>
        /// IsCompetitor is a string, not a bool.
        /// </summary>
        IList<M_Manufacturer> GetManufacturers(int DealerId, int companyId,string IsCompetitor);
        IList<M_Model> GetModel(int manufacturer_id);
        IList<M_Decision> GetReason(int dealer_id, int company_id);
        #endregion

        #region SparesServiceManagerNotification

        //For SvcManager Notification
        int SaveNotificationHistorySrvMgr(Models.NotificationHistory obj);

        //DeviceKey for DLR Approve-Reject and TM Cancel/Submit
        List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request);

        //For Spares Notification
        int SaveNotificationHistory(SparesNotificationHistory obj);
        #endregion

        #region DealerReports - TractorAdvance

        /// <summary>
        /// Here recordsCount comes before pageIndex and pageSize, the reverse of GetDealerList's
        /// order, so each positional call must follow its own signature.
        /// </summary>
        List<M_DealerReports> GetTractorAdvanceList(string Start_date, string End_date, int dealer_id, out int recordsCount, int pageIndex, int pageSize, int companyId);

        #endregion

        #region Dealer Detail

        /// <summary>
        /// The int overload of GetDealerDetail; see the string overload, which returns
        /// DealerDetail.
        /// </summary>
        M_DealerInfo GetDealerDetail(int DealerId);

        #endregion



        #region Report


        #region Dealer Report - Actual  Sale (Installation) Report

        /// <summary>
        /// Only companyId is optional here, and it defaults to 0.
        /// </summary>
        List<M_DealerInstallationReport> GetActualInstallationList(string StartDate,
        string EndDate, int dealer_id, string searchText, out int recordsCount, int pageIndex, int pageSize, int companyId = 0);

        #endregion

        #region Dealer Report - Service Job Card

        /// <summary>
        /// Takes comp_id and companyId as two separate ints, and they must not be swapped in
        /// positional calls.
        /// </summary>
        List<M_ServiceJobCardReport> GetServiceJobcardList(string StartDate, string EndDate, int dealer_id, int service_id, int comp_id, int model_id, string searchText, out int recordsCount, int pageIndex, int pageSize, int companyId);

        List<GeneralEntity> GetServiceType();

        List<GeneralEntity> GetTractorModels();

        List<GeneralEntity> GetCustomerComplaintsCategory();

        #endregion

        #region Dealer Report - Service Follow up

        /// <summary>
        /// Only this follow-up list takes companyId. MissServiceFollowup and LostServiceFollowup
        /// share the rest of its signature but omit it.
        /// </summary>
        List<BusinessModel.DealerReports.ServiceDueReportList> ServiceFollowup(int DealerId, string StartDate, string EndDate, out int recordsCount, int pageIndex, int pageSize, int companyId);

        List<BusinessModel.DealerReports.ServiceDueReportList> MissServiceFollowup(int DealerId, string StartDate, string EndDate, out int recordsCount, int pageIndex, int pageSize);

        List<BusinessModel.DealerReports.ServiceDueReportList> LostServiceFollowup(int DealerId, string StartDate, string EndDate, out int recordsCount, int pageIndex, int pageSize);

        #endregion



        #region Dealer Report - CPN

        IList<ServiceNotificationReport> GetServiceNotificationReportlist(string StartDate,
      string EndDate, int stateId, int dealerId, int companyId);

        /// <summary>
        /// StateId is a nullable int whose default is 0, not null. Omitting it passes 0, while
        /// passing null explicitly passes null. GetCPNReportList and GetCPNTaxInvoiceReportList do
        /// the same.
        /// </summary>
        IList<CPNPanIndiaReportList> GetCPNPanIndiaReportList(string Dealer, string Location, string DateFrom, string Dateto, int? StateId = 0);

        #endregion

        #region Dealer Report - Service  Request

        List<CommonObject> GetModels(int manufacturer_Id);

        /// <summary>
        /// All filters are nullable or optional. UserId defaults to null, while companyId and
        /// dealerId default to 0.
        /// </summary>
        List<ServiceRequestReport> GetServiceRequestReport(DateTime? from_date, DateTime? to_date, string dealer_name, int? tractor_model_id, string status, int? state_id, int? UserId = null, string UserRole = "", int companyId = 0, int dealerId = 0);

        #endregion

        #region Dealer Report - Customer Order

        /// <summary>
        /// Takes a single search model and returns one CustomerModel rather than a list.
        /// </summary>
        CustomerModel GetCustomerOrder(CUstomerOrderSearchModel obj);

        #endregion

        List<Models.CustDetails> GetCustDetailsForNotifications(int dealerID, int eventID);

        /// <summary>
        /// Takes appointment number and reason as strings and returns a CancelSMSEntity.
        /// </summary>
        CancelSMSEntity CancelBooking(string AptNo, string Reason);

        List<BusinessModel.ShowRoom.LearningVideosLanguages> GetLanguages();

        List<BusinessModel.ShowRoom.LearningVideos> GetLearningVideos(int langID);

        /// <summary>
        /// Overloads GetLearningVideos(int langID) by adding typeID. GetWarrantyPolicy takes the
        /// same two ints and returns the same type.
        /// </summary>
        List<BusinessModel.ShowRoom.LearningVideos> GetLearningVideos(int langID, int typeID);

        List<BusinessModel.ShowRoom.LearningVideos> GetWarrantyPolicy(int langID, int typeID);

        List<BusinessModel.ShowRoom.LearningVideos> GetTrainingVideos(int langID);
        List<BusinessModel.ShowRoom.LearningVideos> GetShuttleVirtualVideos(int langID);

        /// <summary>
        /// is_active is a string here, not a bool.
        /// </summary>
        int SaveUplodedTrainingFile(string path, int language_id, string name, string is_active);

        SMS_Text_Entity FetchSMS_DLT(string Template_name);

        List<CustomerServiceNotificationModel.GeneralEntity> GetCustDistrict(int dealer_id);

        List<CustomerServiceNotificationModel.GeneralEntity> GetCustModel(int dealer_id);


        /// <summary>
        /// Overloaded by GetMultipleDealersByStateID(int? ZoneID, int? StateID), which returns
        /// List&lt;GetDealer&gt;. A single string argument binds here, and a single null literal
        /// also binds here because the other overload needs two arguments.
        /// </summary>
        List<CustomerServiceNotificationModel.GeneralEntity> GetMultipleDealersByStateID(string districtID);

        List<CustomerServiceNotificationModel.GeneralEntity> GetMultipleVillageByTehsilID(string TehsilID);

        /// <summary>
        /// recordsCount is the first parameter here, not one of the last as in most paged members.
        /// </summary>
        List<CustomerServiceNotificationModel.CustomerSrvReport> GetCustomerSrvList(out int recordsCount, int pageIndex, int pageSize, int dealerid, string fromdelvdt, string todelvdt, string age_of_tractor, string district, string tehsil, string village, string model, int companyId);

        List<CustomerServiceNotificationModel.CustomerData> GetCustomerMobNoById(string CustID);

        #endregion

        #region E-invoice 

        List<WarrantyClaim> GetEInvoiceList(string claimnoto, string claimnofrom, string invno, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveEinvoiceFile(int ClaimId, string Path, string Type);

        /// <summary>
        /// RecordType also appears in IsDealerEligibleForEInvoice, which returns a string rather
        /// than a bool.
        /// </summary>
        int AddUserandPasswordEinvoice(string Username, string Password, int DealerId, int CompanyId, int UserId, string RecordType);

        string IsDealerEligibleForEInvoice(int dealerId, string RecordType);


        /// <summary>
        /// Takes a Dealer, a customer list, two DateTime values and several text fields in one
        /// call, and returns an int.
        /// </summary>
        int SaveCustomerServiceNotificationDetail(Dealer dealerdetails, List<CustomerServiceNotificationModel.CustomerData> customers, DateTime activityDate, string activityType, string location, string language, string smsText, DateTime endDateTime);

        int GetDealerPendingReadBulletin(int UserId);

        List<GetDealer> GetMultipleDealerLocationsByStateID(int? StateID);
        List<GetDealer> GetMultipleDealersByStateID(int? ZoneID, int? StateID);

        /// <summary>
        /// recordsCount is out, and everything after it is optional: pageno and pagesize default to
        /// 0, StateId is nullable but defaults to 0, and companyId defaults to 0.
        /// </summary>
        IList<CPNReportList> GetCPNReportList(string Dealer, string ServiceType, string Location, string sortby, string sorttype, string InvoiceDateFrom, string InvoiceDateto, string CouponType, out int recordsCount, int pageno = 0, int pagesize = 0, int? StateId = 0, int companyId = 0);

        CouponInvoiceModel GetCreditInvoiceDetails(string InvoiceNo);

        int SaveCreditNoteDetails(int DealerId, string url, string invoiceno);


        /// <summary>
        /// GetCouponReportList and TaxInvoiceGetCouponReportList share this exact parameter list,
        /// so a wrong method name still compiles.
        /// </summary>
        IList<CouponReportList> GetCouponReportList(int userId, string coupontaxinvoicefromdate, string coupontaxinvoicetodate, string coupontaxinvoicegen, string coupontaxinvoiceNo, string jobcardinvoiceNo, string machinechassisNo, string sortby, string sorttype, out int recordsCount, int pageno = 0, int pagesize = 0);

        int AddEinvoiceIRNAndCoupon(EInvoiceRespons obj);

        /// <summary>
        /// Takes no arguments and returns a plain int array.
        /// </summary>
        int[] GetDelerIds();

        /// <summary>
        /// Date is a nullable DateTime with no default, while day is a nullable int defaulting to
        /// 0.
        /// </summary>
        CouponInvoiceModel GetCouponInvoiceDetails(int DealerId, int CompanyId, int UserId, DateTime? Date, int? day = 0);

        CouponInvoiceModel GenerateEinvoiceFromHO(string invoiceNo, int dealerId);

        /// <summary>
        /// GetPendingEinvoiceDealerInvoice below has the same empty parameter list and return type,
        /// so only the name tells them apart.
        /// </summary>
        List<Dealer> GetPendingEinvoiceDealer();

        int SaveInvoiceDetails(int DealerId, int CompanyId, int UserId, string url, string invoiceno);



        #region Dispatch Automation

        /// <summary>
        /// recordsCount sits before pageIndex and pageSize, as in GetTractorAdvanceList.
        /// </summary>
        List<M_SpareInvoice> GetSpareInvoiceList(
         string startdate, string enddate, int DealerId, string searchtext,
           out int recordsCount, int pageIndex, int pageSize, int companyId);
        #endregion

        #region DMS

        /// <summary>
        /// FinanceInstitution takes the same four ints and returns the same M_MasterResponse type.
        /// </summary>
        M_MasterResponse ModePayment(int DealerId, int CompanyId, int UserId, int BranchId);

        #endregion

        List<Zalbevan.CDMS.BusinessModel.Admin.Dealer2> GetDealersWithPantCode();

        CouponInvoiceModel GetCouponInvoiceDetailsNew(int DealerId, string plant_code);

        IList<CouponReportList> TaxInvoiceGetCouponReportList(int userId, string coupontaxinvoicefromdate, string coupontaxinvoicetodate,
         string coupontaxinvoicegen, string coupontaxinvoiceNo, string jobcardinvoiceNo, string machinechassisNo,
         string sortby, string sorttype, out int recordsCount, int pageno = 0, int pagesize = 0);
        /// <summary>
        /// Same parameter list and defaults as GetCPNReportList above.
        /// </summary>
        IList<CPNReportList> GetCPNTaxInvoiceReportList(string Dealer, string ServiceType, string Location,
           string sortby, string sorttype, string InvoiceDateFrom, string InvoiceDateto, string CouponType, 
           out int recordsCount, int pageno = 0, int pagesize = 0, int? StateId = 0, int companyId = 0);

        /// <summary>
        /// Builds a LoggedInUser from a user id and an OTP id, with no password.
        /// </summary>
        LoggedInUser GetOTPLoginDetails(int UserId, int OtpId);

        #region  BO to Dealer Structure Change

        /// <summary>
        /// GetDashboardCounts below takes the same request type and returns the same response type.
        /// </summary>
        DashboardCount_Reponse GetDealerDashboardCount(DashboardCount_Request count_Request);

        #region AM and TM Count
        IList<Dealer> GetAMDealerList(int userId);

        #endregion

        #endregion

        CouponInvoiceModel GetCouponInvoiceDetailsByInvoiceNo(string invoiceNo, int DealerId);
        /// <summary>
        /// Same parameters as SaveInvoiceDetails, so only the name separates the two.
        /// </summary>
        int SaveInvoiceDetailsByInvoiceNo(int DealerId, int CompanyId, int UserId, string url, string invoiceno);

        List<Dealer2> GetReGenerateInvoices();

        #region Delivery Challan API
        DeliveryChallansMain GetDeliveryChallans(DeliveryChallansRequest objRquest);
        #endregion

        M_MasterResponse FinanceInstitution(int DealerId, int CompanyId, int UserId, int BranchId);
        int SaveDeliveryChallanDoData(SaveDeliveryChallans obj);

        int SetOTPLoginCount(string recordType,int adm_user_id,int company_id);

        /// <summary>
        /// Returns a single CustomerJourney for a dealer and search string. CustomerJourneyInnear
        /// returns a list for one customer id.
        /// </summary>
        CustomerJourney CustomerJourney(int adm_dealer_id, string search);
        List<CustomerJourneyInner> CustomerJourneyInnear(int adm_dealer_id, int customer_id,string recordType);

        #region Einvoice
        List<Dealer> GetPendingEinvoiceDealerInvoice();
        #endregion


        List<FinancialYearVM> GetListFinancialYearList(int userId);


        /// <summary>
        /// Takes a DataTable together with two name strings, spName and tableParamName, plus the
        /// usual ids, and returns a DbResult.
        /// </summary>
        DbResult ValidateAndSaveCSV(string spName, DataTable sourceTable, string tableParamName, int dealerId, int companyId, int userId);
        /// <summary>
        /// Takes a Pincode and returns a Pincode; idFlag is a plain int.
        /// </summary>
        Pincode GetIdsByLocationName(Pincode pincode, int dealerId, int companyId, int userId, int idFlag);

        DashboardCount_Reponse GetDashboardCounts(DashboardCount_Request dashboardRequest);

        Enquiry_Detailed GetEnquiryDetailedReport(EnquiryReportSearch_Criteria criteria);

        Delivery_Detailed GetDeliveryReportDetails(DeliveryReportSearch_Criteria criteria);
      
        #region Dealership Partners

        List<Dealer> GetDealershipPartners(int dealerId);

        /// <summary>
        /// Reports the outcome as a bool, and remarks is a free-text string.
        /// </summary>
        bool ApproveOrRejectOrder(int orderId, int managerId, bool isApproved, string remarks);

        int DeleteOwnerOfDealerShip(int dealerId, int userId);

        /// <summary>
        /// Takes a whole list of Dealer owners at once and wraps its answer in
        /// ResponseVM&lt;string&gt;.
        /// </summary>
        ResponseVM<string> SaveDealerOwners(List<Dealer> dealers, int companyId, int dealerId, int userId);
        #endregion

        #region Vehicle

        /// <summary>
        /// fromDate and toDate are nullable DateTimes with no defaults, so callers must still pass
        /// them, even as null.
        /// </summary>
        IList<PurchaseOrderTractorDto> GetPurchaseOrderTractorList(int pageIndex, int pageSize,string filter, int dealerId, int companyId, out int totalRecords, DateTime? fromDate, DateTime? toDate, string status);

        IList<BusinessModel.Admin.TractorPurchase> GetPaginatedTractorList(int pageNumber, int pageSize, out int totalCount);

        IList<VariantDetails> GetModelVariants(int modelId);

        VariantDetails GetVariantDetailsById(int variantId);

        #region Area Office

        /// <summary>
        /// The out totalRecords comes last, after userId.
        /// </summary>
        IList<BusinessModel.Admin.AreaOffice> GetAreaOfficeList(int page, int pageSize, string filter, int dealerId, int companyId, int userId, out int totalRecords);

        IList<BaseData> GetCountryList(int dealerId, int companyId);

        IList<BaseData> GetZoneList(int dealerId, int companyId, int countryId);

        int SaveAreaOffice(BusinessModel.Admin.AreaOffice areaOffice);

        BusinessModel.Admin.AreaOffice GetAreaOfficeById(int id, int dealerId, int companyId);
        #endregion

        #region Dealer Type Wise Permissions

        /// <summary>
        /// Returns permissions for a company and dealer. UpdateDealerTypeMenuPermissions takes one
        /// SideBarPermitions item back.
        /// </summary>
        IList<SideBarPermitions> GetMenuListByDealerTypeAndRole(int companyId, int dealerId);

        int UpdateDealerTypeMenuPermissions(SideBarPermitions sidebarPermissions);

        #endregion

        #region New Branches
        /// <summary>
        /// Argument order is DealerId, UserId, companyId, unlike DeleteDealer's DealerId,
        /// CompanyId, UserId. All three are ints, so swapped positional arguments still compile.
        /// </summary>
        int SetDealerInactive(int DealerId, int UserId,int companyId);
       
        IList<BusinessModel.New_Branches.NewBranchesModel> GetNewBranchesList(int pageIndex, int pageSize, string filter, int companyId, out int totalRecords);

        /// <summary>
        /// RejectBranch and AcceptBranch share the same (int id, int companyId) signature.
        /// </summary>
        int RejectBranch(int id, int companyId);

        int AcceptBranch(int id, int companyId);
       
        /// <summary>
        /// Takes no arguments and returns nothing, so callers get no result to check.
        /// </summary>
        void DeactivateDealers();

        /// <summary>
        /// Identifies the order by a PO number string.
        /// </summary>
        int CancelOrder(string poNumber);

        #endregion
        IList<DealerWiseEnquirySummaryViewModel> GetDealerWiseEnquirySummaryList(DealerWiseEnquirySummaryRequest request, out int recordsCount);

        /// <summary>
        /// Returns a string rather than an int.
        /// </summary>
        string DeleteOwnerAadhaarImage(int ownerId, int userId);

        BusinessModel.Admin.Dealer GetDealerAddress(int dealerId);
        LoggedInUser CheckCCMLogin(string email, string password);

        /// <summary>
        /// Same parameters as GetPurchaseOrderTractorList but returns IList&lt;VehiclePODto&gt;.
        /// </summary>
        IList<VehiclePODto> GetPoOrderReports(int pageIndex, int pageSize, string filter, int dealerId, int companyId, out int totalRecords, DateTime? fromDate, DateTime? toDate, string status);

        #region Vehicle GRN

        /// <summary>
        /// GetGRNReport and GetGRN take this same (pageIndex, pageSize, filter, out recordsCount)
        /// list and return the same List&lt;GrnGridInformation&gt;.
        /// </summary>
        List<GrnGridInformation> GetGRNList(int pageIndex, int pageSize, string filter, out int recordsCount);

        VehicleGRNViewModel GetVehicleGRNData(string orderNumber);

        /// <summary>
        /// Pages by pageNumber and pageSize with a search term, and returns no count.
        /// </summary>
        List<GRNSearchModel> GetGRNNumbers(int pageNumber, int pageSize, string searchTerm);
        int SaveVehicleGRN(VehicleGrnSaveViewModel model);

        #endregion

        #region Presales Dashboard

        List<PreSaleDashboardFilterDD> GetPreSaleDDS(int userId);

        ResponseVM<DashboardResult> GetFilterPreSalesDashboard(PreSalesDasboardFilter preSalesDasboardFilter);


        #endregion

        List<GrnGridInformation> GetGRNReport(int pageIndex, int pageSize, string filter, out int recordsCount);

        /// <summary>
        /// Besides the id, takes a context string and three ints in dealer, company, user order.
        /// </summary>
        int DeleteGRN(int Id, string context, int dealerid, int companyId, int userid);

        VehicleGRNData GetVehicleGRNById(string grnNo);

        /// <summary>
        /// Paging goes separately from the filters object here, and the count travels inside the
        /// result type rather than through an out parameter.
        /// </summary>
        GRNSearchResult GetGRNSearchList(GRNSearchFilters filters, int pageIndex, int pageSize);

        POReturnSearchResult GetReturnSearchList(ReturnSearchFilters filters, int pageIndex, int pageSize);

        VehicleGRNViewModel GetVehicleFormData(string orderNumber);

        IList<PoReturnReason> GetPOReturnReasons();

        /// <summary>
        /// Takes a VehicleReturnViewModel, and GetVehicleReturnFormData returns a different
        /// VehicleReturnFormModel type.
        /// </summary>
        int SaveVehicleReturn(VehicleReturnViewModel model);

        VehicleReturnFormModel GetVehicleReturnFormData(int returnId);

        List<VehicleReturnGridDetail> GetVehicleReturnList(int pageIndex, int pageSize, string filter, out int recordsCount);

        int DeleteReturn(int id);

        #region Stock Upload

        /// <summary>
        /// Takes the whole stock list at once and reports through a StockUploadResult.
        /// </summary>
        StockUploadResult UploadStock(List<StockUploadModel> stockList);

        List<StockGridInformation> GetStockList(int pageIndex, int pageSize, string filter, out int recordsCount);
     
        int DeleteStock(int id);
        
        #endregion

        IList<ManPower> GetDealerMasterReport(int pageIndex, int pageSize, string searchString, int? companyId, int? dealerId, string loginRole, out int totalRecords);

        /// <summary>
        /// companyId is a nullable int defaulting to null. GetRtosByTehsils takes tehsil ids as a
        /// List&lt;int&gt; plus a required stateId.
        /// </summary>
        List<Rto> GetRtosByZone(int zoneId, int? companyId=null);
        List<Rto> GetRtosByTehsils(List<int> tehsilIds, int stateId, int? companyId = null);
        #region Chassis

        /// <summary>
        /// Takes one request object and returns a list of ChassisResponse items.
        /// </summary>
        IList<ChassisResponse> GenerateChassisForPO(GenerateChassisRequest request);
        #endregion

        /// <summary>
        /// fromDate and toDate are nullable and required. dealerId defaults to 0, and companyId
        /// defaults to null.
        /// </summary>
        IList<SAPTractorMSTDto> GetSAPTractorList(DateTime? fromDate, DateTime? toDate, int dealerId = 0, int? companyId = null);
        IList<OrderData> GetVehiclePOData(string order);

        #region stock Report
        /// <summary>
        /// companyId and dealerId are nullable ints, and loginRole is a string.
        /// GetDealerMasterReport uses the same shape.
        /// </summary>
        IList<StockReport> GetStockReport(int pageIndex, int pageSize, string searchString, int? companyId, int? dealerId, string loginRole, out int totalRecords);
        #endregion

        PartyTypeData GetPartyTypes();

        PartyDetails GetPartyData();

        IList<BaseData> GetParentDealerList(int companyId, int userId);

        UserDisplayDetails GetUserDisplayDetails(int userId);

        #region

        POFormData GetPOInitialData();
        VariantsSearchResult GetVariants(VariantSearchFilters filters, int pageIndex, int pageSize);
        PurchaseOrderDto GetPOEditData(int id);
        List<GrnGridInformation> GetGRN(int pageIndex, int pageSize, string filter, out int recordsCount);
        #endregion

        /// <summary>
        /// Begins the group of server-side list members that each take one CommonSearchCriteria and
        /// return the count through out totalRecords.
        /// </summary>
        IList<PurchaseOrderDtoNew> GetPurchaseOrderTractorListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        /// <summary>
        /// Returns plain rto ids as List&lt;int&gt; for one dealer.
        /// </summary>
        List<int> GetSelectedRtosForDealer(int dealerId);

        IList<PurchaseOrderDtoNew> GetVehiclePOReportServerSide(CommonSearchCriteria criteria, out int totalRecords);


        IList<GrnGridInformation> GetVehicleGRNReportListServerSide(CommonSearchCriteria criteria, out int totalRecords);

        IList<VehicleReturnGridDetail> GetVehicleReturnListServerSide(CommonSearchCriteria criteria, out int totalRecords);

        IList<StockReport> GetStockReportServerSide(CommonSearchCriteria criteria, out int totalRecords);

        /// <summary>
        /// GetPurchaseOrderInvoiceData(int poId) also returns DispatchOrder for a poId, and
        /// SaveDispatchOrder takes that same type back.
        /// </summary>
        DispatchOrder GetPurchaseOrderDispatchData(int poId);

        DbResult SaveDispatchOrder(DispatchOrder model);

        IList<DispatchOrderDto> GetDispatchOrderListServerSide(CommonSearchCriteria criteria, out int totalRecords);

        IList<GrnGridInformation> GetVehicleGRNListServerSide(CommonSearchCriteria criteria, out int totalRecords);

        IList<M_DealerInstallationReport> GetActualInstallationListServerSide(CommonSearchCriteria criteria, out int totalRecords);

        IList<ManPower> GetDealerMasterReportServerSide(CommonSearchCriteria criteria, out int totalRecords);

        IList<DealerWiseEnquirySummaryViewModel> GetDealerWiseEnquirySummaryListServerSide(CommonSearchCriteria criteria, out int totalRecords);

        DispatchOrder GetPurchaseOrderInvoiceData(int poId);

        IList<EnquiryDetailed> GetEnquiryDetailedReportServerSide(CommonSearchCriteria criteria, out int totalRecords);

        IList<M_ServiceJobCardReport> GetServiceJobcardListServerSide(CommonSearchCriteria criteria, out int totalRecords);

        IList<M_SpareInvoiceNew> GetSpareInvoiceListServerSide(CommonSearchCriteria criteria, out int totalRecords);

        /// <summary>
        /// A state-scoped counterpart of GetTerritoryManagerList, with stateId first instead of id.
        /// </summary>
        IList<BaseData> GetTerritoryManagerListByState(int stateId, int companyId, int userId);

        IList<ServiceNotificationReportNew> GetServiceNotificationReportServerSide(CommonSearchCriteria criteria, out int totalRecords);

        IList<BusinessModel.DealerReports.ServiceDueReportList> GetServiceDueListServerSide(CommonSearchCriteria criteria, out int totalRecords);

        /// <summary>
        /// The last CommonSearchCriteria member before the tuple-returning area manager list, which
        /// returns the list and its count together instead of through an out parameter.
        /// </summary>
        IList<ServiceRequestReport> GetServiceRequestListServerSide(CommonSearchCriteria criteria, out int totalRecords);

        (IList<PurchaseOrderDtoNew>, int) GetPurchaseOrderTractorListForAreaManager(BusinessModel.Reports.RequestModel model);

        #endregion

        #endregion
    }
}

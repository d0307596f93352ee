/*
 * Presents the admin, dealer, order, GRN, event, notification, invoice and report operations of
 * IAdminService by handing each call to the one IAdminRepository received in the constructor. Most
 * methods pass their arguments straight through and return the repository's result unchanged, so
 * behaviour on bad input, paging and counts all live in the repository. A few methods do more:
 * they reorder or fill in arguments, call a repository member with a different name, keep only the
 * first element of a list, turn a status object into a bool, or read the company id from
 * Common.Common instead of a parameter. The class keeps no state apart from the repository
 * reference and imposes no order of calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.BusinessModel.Admin;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.UI.Areas.Admin.Models;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.DealerReports;
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.BusinessModel.FabVideo;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.EInvoice;
using Zalbevan.CDMS.BusinessModel.FinancialYear;
using Zalbevan.CDMS.BusinessModel.Response;
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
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
    /// Every public member calls _adminRepository, and none stores anything between calls, so two
    /// calls to this class cannot affect each other except through the repository itself.
    /// Exceptions thrown by the repository are not caught anywhere here; they reach the caller
    /// unchanged.
    /// </summary>
    public class AdminService : IAdminService
    {
        /// <summary>
        /// The only field, assigned once in the constructor and read by every method. It is not
        /// marked readonly, but nothing in this class assigns it again after construction.
        /// </summary>
        private IAdminRepository _adminRepository;

        /// <summary>
        /// The constructor does not check the argument for null. A null repository is accepted here
        /// and then fails with a NullReferenceException on the first method call, not at
        /// construction time.
        /// </summary>
        public AdminService(IAdminRepository adminRepository)
        {
            this._adminRepository = adminRepository;
        }

        /// <summary>
        /// Email and password reach the repository exactly as given, with no trimming, case folding
        /// or hashing here. Any normalising the lookup needs has to happen before this call or
        /// inside the repository. A null result from the repository comes back as null.
        /// </summary>
        public LoggedInUser CheckLogin(string email, string password)
        {
            return _adminRepository.CheckLogin(email, password);
        }

        /// <summary>
        /// The repository call takes the token key before the system IP, so the arguments are
        /// reordered against this method's own parameter order: SysIP, the third parameter here,
        /// becomes the fourth argument. The fifth and seventh repository arguments are always empty
        /// strings and the eighth is always null. AppName defaults to "CDMS" and TokenKey to null
        /// when the caller omits them. A caller that binds through IAdminService gets the
        /// interface's defaults, not these ones.
        /// </summary>
        public void Insert_SessionLog(string SessionID, string UserID, string SysIP, string TokenKey = null, string AppName = "CDMS")
        {
            _adminRepository.Insert_SessionLog(SessionID, UserID, TokenKey, SysIP, "", AppName, "", null);
        }

        /// <summary>
        /// Returns nothing, so the caller cannot tell from this call whether any session matched
        /// the user id and app name. A failure shows up only as an exception from the repository.
        /// </summary>
        public void LogoutLastLoggedInUser(string UserId, string AppName)
        {
            _adminRepository.LogoutLastLoggedInUser(UserId, AppName);
        }

        /// <summary>
        /// Takes only the session id, unlike LogoutLastLoggedInUser, which works from a user id and
        /// app name.
        /// </summary>
        public void Insert_LogoutTime(string _SessionID)
        {
            _adminRepository.Insert_LogoutTime(_SessionID);
        }

        /// <summary>
        /// Takes the user id first and the session id second, the opposite order from
        /// Insert_SessionLog. Both are strings, so a swapped pair of arguments still compiles.
        /// </summary>
        public bool IsUserSessionActive(string UserId, string SessionId)
        {
            return _adminRepository.IsUserSessionActive(UserId, SessionId);
        }

        /// <summary>
        /// Has the same signature as CheckLogin and CheckCCMLogin but calls a separate repository
        /// method. Calling the wrong one of the three compiles without complaint, so the choice of
        /// entry point is the only thing that selects which login check runs.
        /// </summary>
        public LoggedInUser DSECheckLogin(string email, string password)
        {
            return _adminRepository.DSECheckLogin(email, password);
        }

        /// <summary>
        /// Takes no arguments and returns the list of UserRole items just as the repository builds
        /// it.
        /// </summary>
        public IList<UserRole> GetOtps()
        {
            return _adminRepository.GetOtps();
        }

        /// <summary>
        /// Forwards the three ids in the order received. GetTerritoryManagerList and
        /// GetLanguagesList below take the same (id, companyId, userId) shape.
        /// </summary>
        public IList<BaseData> GetZonalCodeList(int id, int companyId, int userId)
        {
            return _adminRepository.GetZonalCodeList(id, companyId, userId);
        }

        public IList<BaseData> GetTerritoryManagerList(int id, int companyId, int userId)
        {
            return _adminRepository.GetTerritoryManagerList(id, companyId, userId);
        }

        public IList<BaseData> GetLanguagesList(int dealerId, int companyId, int userId)
        {
            return _adminRepository.GetLanguagesList(dealerId, companyId, userId);
        }
        /// <summary>
        /// A paged list call: pageIndex and pageSize go to the repository, and recordsCount is an
        /// out value set by it. As an out parameter it is always assigned when the call returns
        /// normally, whatever page was asked for. dealerid and ExcludeSameDealer default to 0 when
        /// omitted, and the date range travels as strings, so its format is whatever the repository
        /// parses.
        /// </summary>
        public IList<Dealer> GetDealerList(string fromdate, string todate, int pageIndex, int pageSize, string filter, int companyId, int userId, out int recordsCount, int dealerid = 0, int ExcludeSameDealer = 0)
        {
            return _adminRepository.GetDealerList(fromdate, todate, pageIndex, pageSize, filter, companyId, userId, out recordsCount, dealerid, ExcludeSameDealer);
        }
        public IList<BaseData> GetDealerTypeList(int companyId, int userId)
        {
            return _adminRepository.GetDealerTypeList(companyId, userId);
        }
        /// <summary>
        /// UserId arrives with a capital U here and is passed to the repository in third place,
        /// matching the order of this method's parameters.
        /// </summary>
        public Dealer GetDealerById(int dealerId, int companyId, int UserId)
        {
            return _adminRepository.GetDealerById(dealerId, companyId, UserId);
        }
        /// <summary>
        /// Returns the DealerResult object from the repository as is. Nothing here inspects it for
        /// success before handing it back.
        /// </summary>
        public DealerResult SaveDealer(Dealer dealer)
        {
            return _adminRepository.SaveDealer(dealer);
        }

        /// <summary>
        /// The DataTable is handed over as the same object reference the caller holds. The user and
        /// company ids follow it in that order, which differs from the (companyId, userId) order
        /// used by most other dealer methods here.
        /// </summary>
        public DealerBulkResult BulkSaveDealer(System.Data.DataTable dealerData, int userId, int companyId)
        {
            return _adminRepository.BulkSaveDealer(dealerData, userId, companyId);
        }

        /// <summary>
        /// Returns the repository's integer as is. The meaning of its values is set by the
        /// repository, so callers have to compare against whatever codes that side defines.
        /// </summary>
        public int CheckOEMDealerCode(string oemcode, int DealerId, int CompanyId, int UserId)
        {
            return _adminRepository.CheckOEMDealerCode(oemcode, DealerId, CompanyId, UserId);
        }

        /// <summary>
        /// DealerId, CompanyId and UserId are forwarded in that order. Removing the dealer is left
        /// entirely to the repository.
        /// </summary>
        public int DeleteDealer(int DealerId, int CompanyId, int UserId)
        {
            return _adminRepository.DeleteDealer(DealerId, CompanyId, UserId);
        }

        /// <summary>
        /// Like CheckOEMDealerCode, this hands back a raw integer whose meaning is defined by the
        /// repository.
        /// </summary>
        public int CheckUserName(string UserName, int CompanyId, int UserId)
        {
            return _adminRepository.CheckUserName(UserName, CompanyId, UserId);
        }

        /// <summary>
        /// Takes StateId first and DealerId second. GetDistrictList further down takes dealerId
        /// first and stateId third, so the two district lookups cannot be swapped positionally
        /// without the result changing.
        /// </summary>
        public IList<District> GetDealerDistrictList(int StateId, int DealerId, int CompanyId, int UserId)
        {
            return _adminRepository.GetDealerDistrictList(StateId, DealerId, CompanyId, UserId);
        }

        public IList<BaseData> GetNonSBList(int DealerId, int CompanyId, int UserId)
        {
            return _adminRepository.GetNonSBList(DealerId, CompanyId, UserId);
        }

        /// <summary>
        /// Both passwords are passed as given, with no comparison or format check in this class.
        /// The integer result tells the caller the outcome in the repository's own codes.
        /// </summary>
        public int ChangeDelaerPassword(string CurrentPwd, string NewPwd, int DealerId, int CompanyId, int UserId)
        {
            return _adminRepository.ChangeDelaerPassword(CurrentPwd, NewPwd,  DealerId,  CompanyId, UserId);
        }

        /// <summary>
        /// Returns nothing directly. Both year bounds come back as out strings, which the language
        /// requires the repository to assign before a normal return, so the caller always has both
        /// values after a successful call.
        /// </summary>
        public void GetFinancialYear(int DealerId, int CompanyId, int UserId, out string FinancialYearStart, out string FinancialYearEnd)
        {
            _adminRepository.GetFinancialYear(DealerId, CompanyId, UserId, out FinancialYearStart, out FinancialYearEnd);
        }

        public IList<State> GetStateMaster()
        {
            return _adminRepository.GetStateMaster();
        }
        /// <summary>
        /// Unlike GetDealerList, this has no filter or user id. Only the page, the page size and
        /// the company narrow the result, and recordsCount comes back as an out value.
        /// </summary>
        public IList<EmployeeAdmin> GetEmployeeList(int pageIndex, int pageSize, int companyId, out int recordsCount)
        {
            return _adminRepository.GetEmployeeList(pageIndex, pageSize, companyId, out recordsCount);
        }

        /// <summary>
        /// The element type is EmployeeAdmin, the same type that SaveEmployee and
        /// GetEmployeeAdminListById use.
        /// </summary>
        public IList<EmployeeAdmin> GetPrimaryLanguageList(int companyId)
        {
            return _adminRepository.GetPrimaryLanguageList(companyId);
        }

        public int SaveEmployee(EmployeeAdmin Emp)
        {
            return _adminRepository.SaveEmployee(Emp);
        }
        /// <summary>
        /// Looks up by the single id alone, with no company or dealer argument to scope it.
        /// </summary>
        public EmployeeAdmin GetEmployeeAdminListById(int id)
        {
            return _adminRepository.GetEmployeeAdminListById(id);
        }

        /// <summary>
        /// The uploaded content arrives as one string and goes to the repository unparsed. BranchId
        /// defaults to 0 when omitted, as it does for ValidateStockAdjustmentNegative.
        /// </summary>
        public CSUExcelUploadResponse ValidateCurrentStockUpdate(string FileContent, int DealerId, int CompanyId, int UserId, int BranchId = 0)
        {
            return _adminRepository.ValidateCurrentStockUpdate(FileContent, DealerId, CompanyId, UserId, BranchId);
        }

        public SANExcelUploadResponse ValidateStockAdjustmentNegative(string FileContent, int DealerId, int CompanyId, int UserId, int BranchId = 0)
        {
            return _adminRepository.ValidateStockAdjustmentNegative(FileContent, DealerId, CompanyId, UserId, BranchId);
        }


        /// <summary>
        /// Unlike the two upload validators above, BranchId has no default here, so every caller
        /// must supply it.
        /// </summary>
        public SURPLUSExcelUploadResponse ValidateSpareSurplus(string FileContent, int DealerId, int CompanyId, int UserId, int BranchId)
        {
            return _adminRepository.ValidateSpareSurplus(FileContent, DealerId, CompanyId, UserId,BranchId);
        }

        /// <summary>
        /// Returns Employee items even though the records are named Rcnm elsewhere. Paging and
        /// recordsCount work as in the other paged lists.
        /// </summary>
        public IList<Employee> GetRcnmList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _adminRepository.GetRcnmList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Takes stateId before companyId, with is_cdms defaulting to "Y" and dealerId to 0.
        /// GetStateDealersList below calls a different repository method with companyId first and
        /// no defaults, so the two near-identical names must not be confused when arguments are
        /// passed by position.
        /// </summary>
        public IList<Dealer2> GetStateDealerList(int stateId, int companyId, int dealerId = 0, string is_cdms = "Y")
        {
            return _adminRepository.GetStateDealerList(stateId, companyId, dealerId, is_cdms);
        }


        /// <summary>
        /// Returns an integer from the repository. Insert and update are not told apart in this
        /// class.
        /// </summary>
        public int SaveRcnm(Rcnm rcnm)
        {
            return _adminRepository.SaveRcnm(rcnm);
        }

        /// <summary>
        /// Scoped by company and user, whereas GetRcnmById below is scoped by dealer and company.
        /// </summary>
        public int DeleteRcnm(int Id, int companyId, int userId)
        {
            return _adminRepository.DeleteRcnm(Id, companyId, userId);
        }

        public Rcnm GetRcnmById(int Id, int DealerId, int CompanyId)
        {
            return _adminRepository.GetRcnmById(Id, DealerId, CompanyId);
        }

        /// <summary>
        /// Returns a List rather than an IList, so callers get the concrete type just as the
        /// repository returned it.
        /// </summary>
        public List<EventTypes> GetEventTypes()
        {
            return _adminRepository.GetEventTypes();
        }
        /// <summary>
        /// Returns nothing. The caller learns of a failure only through an exception, and any id
        /// the repository assigns would have to come back on obj itself.
        /// </summary>
        public void SaveEvent(EventModel obj)
        {
            _adminRepository.SaveEvent( obj);
        }

        /// <summary>
        /// The EventModel argument is passed on whole. Which of its properties act as filters is
        /// decided by the repository.
        /// </summary>
        public IList<EventModel> GetEvent(EventModel obj)
        {
            return _adminRepository.GetEvent(obj);
        }

        /// <summary>
        /// Looks up one event by its integer id alone and returns the EventModel the repository
        /// builds.
        /// </summary>
        public EventModel ViewEditEvent(int id)
        {
            return _adminRepository.ViewEditEvent(id);
        }

        /// <summary>
        /// The whole ServiceModel goes to the repository as the query input.
        /// </summary>
        public IList<ServiceDetail> GetCustomerServices(ServiceModel obj)
        {
            return _adminRepository.GetCustomerServices(obj);
        }
        public IList<TimeSlotMaster> GetTimeSlots()
        {
            return _adminRepository.GetTimeSlots();
        }

        /// <summary>
        /// The date and the time slot travel separately: SchDate as a DateTime and SchTime as a
        /// string, presumably one of the values from GetTimeSlots. The appointment number and
        /// chassis number go with them unchanged.
        /// </summary>
        public int SaveScheduledDate(string AptNo, DateTime SchDate,string SchTime,string ChassisNo)
        {
            return _adminRepository.SaveScheduledDate(AptNo, SchDate, SchTime, ChassisNo);
        }

        /// <summary>
        /// This overload takes a string code and returns DealerDetail. The overload at
        /// GetDealerDetail(int) returns M_DealerInfo, so the argument's type decides which
        /// repository method runs and which result type comes back.
        /// </summary>
        public DealerDetail GetDealerDetail(string dealer_code)
        {
            return _adminRepository.GetDealerDetail(dealer_code);
        }

        /// <summary>
        /// One of three device-key lookups. This one is keyed by customer phone and dealer;
        /// GetCustomerDeviceKey takes a comma-capable string of customer ids plus an event id, and
        /// GetCustomerDeviceKeyTemp takes only dealer, company and user.
        /// </summary>
        public IList<CustomerDeviceKey> GetCustomerDeviceKeyForServiceRequest(string CustPhone, int DealerID)
        {
            return _adminRepository.GetCustomerDeviceKeyForServiceRequest(CustPhone, DealerID);
        }

        /// <summary>
        /// One of four notification-history saves in this class: this dealer variant,
        /// SaveNotificationHistory for NotificationHistory and for SparesNotificationHistory, and
        /// SaveNotificationHistorySrvMgr. Each calls its own repository method.
        /// </summary>
        public int SaveNotificationHistoryDlr(NotificationHistory obj)
        {
            return _adminRepository.SaveNotificationHistoryDlr(obj);
        }

        /// <summary>
        /// Looks up by numeric customer id. GetLinkedChassisCustPhone below does the same kind of
        /// lookup by phone string and returns the same element type.
        /// </summary>
        public List<ChassisDetailForCust> GetLinkedChassis(int CustID)
        {
            return _adminRepository.GetLinkedChassis(CustID);
        }

        public List<ChassisDetailForCust> GetLinkedChassisCustPhone(string CustPhone)
        {
            return _adminRepository.GetLinkedChassisCustPhone(CustPhone);
        }

        /// <summary>
        /// Links a chassis to a customer using the customer id, the appointment number and the
        /// chassis number, in that order.
        /// </summary>
        public int SaveLinkedChassisCustPhone(int CustID,string AptNo,string ChassisNo)
        {
            return _adminRepository.SaveLinkedChassisCustPhone(CustID, AptNo, ChassisNo);
        }

        /// <summary>
        /// The integer result is returned unchanged, so its codes are defined by the repository.
        /// </summary>
        public int ValidateChassis(string ChassisNo)
        {
            return _adminRepository.ValidateChassis(ChassisNo);
        }

        /// <summary>
        /// This and the two methods after it take the same DemoRequestModel and return the same
        /// DemoRequest element type, but each calls a separate repository method: one general, one
        /// for accessories and one for implements.
        /// </summary>
        public IList<DemoRequest> GetDemoRequest(DemoRequestModel obj)
        {
            return _adminRepository.GetDemoRequest(obj);
        }

        public IList<DemoRequest> GetDemoRequestAccessory(DemoRequestModel obj)
        {
            return _adminRepository.GetDemoRequestAccessory(obj);
        }
        public  IList<DemoRequest> GetDemoRequestImplements(DemoRequestModel obj)
        {
            return _adminRepository.GetDemoRequestImplements(obj);
        }

        /// <summary>
        /// Parameter order is companyId, stateId, iscdms, dealerid, with no defaults. This differs
        /// from GetStateDealerList above, which begins with stateId.
        /// </summary>
        public IList<Dealer2> GetStateDealersList(int companyId, int stateId, string iscdms, int dealerid)
        {
            return _adminRepository.GetStateDealersList(companyId, stateId, iscdms, dealerid);
        }

        /// <summary>
        /// Returns a Dealer for a chassis lookup. The company comes first, the chassis number
        /// second and the dealer third.
        /// </summary>
        public Dealer GetVerifyChasisNo(int companyId, string chasisNo, int dealerid)
        {
            return _adminRepository.GetVerifyChasisNo(companyId,  chasisNo, dealerid);
        }

        /// <summary>
        /// fetchAll and dealerId default to 0. recordsCount sits before these optional parameters,
        /// so callers that omit them still have to supply the out argument.
        /// </summary>
        public IList<StockTransfer> GetStockTransferList(string fromdate, string todate, int pageIndex, int pageSize, string filter, int companyId, out int recordsCount, int fetchAll = 0,int dealerId = 0)
        {
            return _adminRepository.GetStockTransferList(fromdate, todate, pageIndex, pageSize, filter, companyId,out recordsCount,  fetchAll,  dealerId);
        }

        /// <summary>
        /// The source dealer, destination dealer, chassis number and transfer date all travel as
        /// strings. No conversion or validation happens here before the repository receives them.
        /// </summary>
        public Dealer SaveAdminStockTransfer(int companyId, int userId, string transferdate, string srdlrid, string dtdlrid, string chasisno)
        {
            return _adminRepository.SaveAdminStockTransfer(companyId, userId, transferdate, srdlrid, dtdlrid, chasisno);
        }

        /// <summary>
        /// Matches variants by the given code within one company and returns Material items.
        /// </summary>
        public List<Material> SearchVariants(string code, int companyId)
        {
            return _adminRepository.SearchVariants( code, companyId);
        }

        /// <summary>
        /// Only the financial-year string scopes this list. GetBanks and GetPaymentModes also take
        /// the company id.
        /// </summary>
        public List<BaseData> GetOEMs(string financialYear)
        {
            return _adminRepository.GetOEMs(financialYear);
        }

        public List<BaseData> GetBanks(string financialYear, int companyId)
        {
            return _adminRepository.GetBanks(financialYear, companyId);
        }

        public List<BaseData> GetPaymentModes(string financialYear, int companyId)
        {
            return _adminRepository.GetPaymentModes(financialYear, companyId);
        }
        /// <summary>
        /// Keyed only by variant id, with no company or dealer scope.
        /// </summary>
        public List<ColorDetails> GetColors(int variantId)
        {
            return _adminRepository.GetColors(variantId);
        }

        /// <summary>
        /// Saves the whole SaveOrderModel. GetPurchaseOrderById reads it back by numeric id.
        /// </summary>
        public int SavePurchaseOrder(SaveOrderModel model)
        {
            return _adminRepository.SavePurchaseOrder(model);
        }

        public SaveOrderModel GetPurchaseOrderById(int id)
        {
            return _adminRepository.GetPurchaseOrderById(id);
        }

        /// <summary>
        /// This overload takes an order id string and a dealer id and returns PurchaseOrderInvoice.
        /// GetPurchaseOrderInvoiceData(int) near the end returns a DispatchOrder, so the argument
        /// list decides both the repository method and the result type.
        /// </summary>
        public PurchaseOrderInvoice GetPurchaseOrderInvoiceData(string orderId, int dealerId)
        {
            return _adminRepository.GetPurchaseOrderInvoiceData(orderId, dealerId);
        }
        /// <summary>
        /// One of two dealer carts here: this one holds purchase-order cart items, while
        /// GetCartDetails returns tractor cart items.
        /// </summary>
        public IList<POCartDetails> GetPOCartDetails(int dealerId)
        {
            return _adminRepository.GetPOCartDetails(dealerId);
        }

        /// <summary>
        /// The overload with no arguments returns the whole tractor master list.
        /// GetPaginatedTractorList calls the paged overload of the same repository method.
        /// </summary>
        public IList<TractorPurchase> GetTractorMasterList()
        {
            return _adminRepository.GetTractorMasterList();
        }

        /// <summary>
        /// Calls the repository's GetTractorVariants, not a method named GetVariantDetails.
        /// GetModelVariants further down takes the same modelId and calls a separate repository
        /// method.
        /// </summary>
        public IList<VariantDetails> GetVariantDetails(int modelId)
        {
            return _adminRepository.GetTractorVariants(modelId);
        }

        public IList<TractorCartDetails> GetCartDetails(int dealerId)
        {
            return _adminRepository.GetCartDetails(dealerId);
        }

        /// <summary>
        /// The product comes before the dealer id here. The integer result is returned as is.
        /// </summary>
        public int AddProductToCart(TractorCartDetails product, int dealerId)
        {
           return _adminRepository.AddProductToCart(product, dealerId);
        }

        /// <summary>
        /// The selected products arrive as one string and the result is also a string. Any parsing
        /// of either happens outside this class.
        /// </summary>
        public string SubmitOrder(int dealerId, int branchCode, string products)
        {
            return _adminRepository.SubmitOrder(dealerId,branchCode,products);
        }

        /// <summary>
        /// Uses the same products-as-string form as SubmitOrder, with the dealer id first.
        /// </summary>
        public int DeleteItem(int dealerId, string products)
        {
            return _adminRepository.DeleteItem(dealerId, products);
        }

        /// <summary>
        /// Returns the repository's count for the dealer's cart unchanged.
        /// </summary>
        public int GetCartCount(int dealerId)
        {
            return _adminRepository.GetCartCount(dealerId);
        }
        /// <summary>
        /// Takes DateTime bounds and no dealer id. GetPastOrderdetails below takes string dates and
        /// a dealer id. columName defaults to an empty string in both.
        /// </summary>
        public IList<OrderDetails> GetPastOrderdetailsNew(string orderId, string variantName, DateTime startdate, DateTime endDate, string status,string RoleCode, string columName = "")
        {
            return _adminRepository.GetPastOrderdetailsNew(orderId, variantName, startdate, endDate, status, RoleCode, columName);
        }
        public IList<OrderDetails> GetPastOrderdetails(int dealerId, string orderId, string product, string startdate, string endDate,string status, string RoleCode, string columName = "")
        {
            return _adminRepository.GetPastOrderdetails(dealerId, orderId, product, startdate, endDate,status, RoleCode, columName);
        }

        /// <summary>
        /// Same shape as CheckOEMDealerCode: a code string plus dealer, company and user ids,
        /// returning a raw integer.
        /// </summary>
        public int CheckSubsidyDealerCode(string subsidycode, int DealerId, int CompanyId, int UserId)
        {
            return _adminRepository.CheckSubsidyDealerCode(subsidycode, DealerId, CompanyId, UserId);
        }

        /// <summary>
        /// Has the same parameter name as CheckSubsidyDealerCode, subsidycode, but goes to the
        /// repository's gram-panchayat check. The name of the method, not of the parameter, selects
        /// the check.
        /// </summary>
        public int CheckGramPanchayatDealerCode(string subsidycode, int DealerId, int CompanyId, int UserId)
        {
            return _adminRepository.CheckGramPanchayatDealerCode(subsidycode, DealerId, CompanyId, UserId);
        }

        /// <summary>
        /// CustIds is a single string and is passed on as is. Any splitting of several ids happens
        /// in the repository.
        /// </summary>
        public IList<CustomerDeviceKey> GetCustomerDeviceKey(int DealerId, int CompanyId, int UserId, string CustIds, int eventID)
        {
            return _adminRepository.GetCustomerDeviceKey(DealerId, CompanyId, UserId,CustIds, eventID);
        }

        /// <summary>
        /// This overload takes NotificationHistory. The overload further down takes
        /// SparesNotificationHistory, and each calls the repository method that matches its
        /// argument type.
        /// </summary>
        public int SaveNotificationHistory(NotificationHistory obj)
        {
            return _adminRepository.SaveNotificationHistory(obj);
        }

        /// <summary>
        /// Day and year are both strings, passed without parsing.
        /// </summary>
        public int SetClosureDate(string day, string year)
        {
            return _adminRepository.SetClosureDate(day, year);
        }

        /// <summary>
        /// Returns a Closure for the current default. GetMonthsListByYear returns the same type for
        /// a given year string.
        /// </summary>
        public Closure GetMonthsList()
        {
            return _adminRepository.GetMonthsList();
        }

        /// <summary>
        /// Takes no input and returns the list of push records the repository produces. No record
        /// is filtered or changed here.
        /// </summary>
        public List<SAP_TractorOrder_Push_Record> PushTractorOrderToSAP()
        {
            return _adminRepository.PushTractorOrderToSAP();
        }

        /// <summary>
        /// The array is passed as the same reference, and the count or status integer comes back
        /// unchanged.
        /// </summary>
        public int SaveTractorOrderUpload(TractorOrderUpload[] list)
        {
            return _adminRepository.SaveTractorOrderUpload(list);
        }

        public Closure GetMonthsListByYear(string year)
        {
            return _adminRepository.GetMonthsListByYear(year);
        }

        /// <summary>
        /// Returns the repository's ResultResponse, which is the same response type as
        /// InviteSatkarCustomers, UpdateSatkarCustomerNotificationStatus and
        /// UploadSatkarEventImages.
        /// </summary>
        public ResultResponse SaveSatkarEvent(SatkarEventsModel obj)
        {
            return _adminRepository.SaveSatkarEvent(obj);
        }
        /// <summary>
        /// Both Satkar lookups that follow, for event levels and event types, are scoped only by
        /// the user id.
        /// </summary>
        public IList<EventLevel> GetSatkarEventLevel(int UserID)
        {
            return _adminRepository.GetSatkarEventLevel(UserID);
        }
        public ResultResponse InviteSatkarCustomers(SatkarCustomerInviteModel obj)
        {
            return _adminRepository.InviteSatkarCustomers(obj);
        }

        public IList<EventType> GetSatkarEventTypes(int UserID)
        {
            return _adminRepository.GetSatkarEventTypes(UserID);
        }
        /// <summary>
        /// Always passes null as the repository's second argument. GetSatkarEventByID fills that
        /// same slot with an event id, so this method asks for events without an event-id
        /// restriction. All four filters default to null when omitted.
        /// </summary>
        public IList<SatkarEventsModel> GetSatkarEvents(int UserID, string fromDate = null, string toDate = null, string filter = null, string SearchBy = null)
        {
            return _adminRepository.GetSatkarEvents(UserID, null, fromDate, toDate, filter, SearchBy);
        }

        /// <summary>
        /// EventID and EventDetailID are nullable and default to null, and all six values go to the
        /// repository in the same order.
        /// </summary>
        public IList<SatkarEventsDetail> GetSatkarEventDetails(int UserID, int? EventID = null, int? EventDetailID = null, string fromDate = null, string toDate = null, string filter = null )
        {
            return _adminRepository.GetSatkarEventDetails(UserID, EventID, EventDetailID, fromDate, toDate, filter);
        }
        /// <summary>
        /// The spreadsheet arrives as a string. The event id and user id go with it, and the
        /// repository returns a SatkarUploadResponse.
        /// </summary>
        public SatkarUploadResponse InviteSatkarCustomersByExcel(string FileContent, int EventID, int user_id)
        {
            return _adminRepository.InviteSatkarCustomersByExcel(FileContent, EventID, user_id);
        }

        /// <summary>
        /// EventDetailIds is a single string that may carry several ids. It is forwarded without
        /// splitting.
        /// </summary>
        public ResultResponse UpdateSatkarCustomerNotificationStatus(string EventDetailIds)

        {
            return _adminRepository.UpdateSatkarCustomerNotificationStatus(EventDetailIds);
        }
        /// <summary>
        /// Reuses the list query with the event id in the second slot and every other filter null,
        /// then keeps the first element. The null-conditional operator means a null list yields
        /// null, FirstOrDefault turns an empty list into null, and if the repository returns more
        /// than one match only the first survives. For example, a two-item result for EventID 5
        /// returns only the item at index 0.
        /// </summary>
        public SatkarEventsModel GetSatkarEventByID(int UserID, int EventID)
        {
            return _adminRepository.GetSatkarEvents(UserID, EventID, null, null, null, null)?.FirstOrDefault();
        }
        /// <summary>
        /// Passes null for the event id so the gallery is asked for by mobile alone, plus the
        /// optional user id, which defaults to null.
        /// </summary>
        public List<SatkarEventGallery> GetSatkarEventGallery(string mobile, int? UserID = null)
        {
            return _adminRepository.GetSatkarEventGallery(null, mobile, UserID);
        }

        /// <summary>
        /// Puts the event id in the first slot and null for the user, then keeps the first element.
        /// A null or empty result from the repository comes back as null.
        /// </summary>
        public SatkarEventGallery GetSatkarEventGalleryByID( int EventID,  string mobile)
        {
            return _adminRepository.GetSatkarEventGallery(EventID, mobile, null)?.FirstOrDefault();
        }
        /// <summary>
        /// The attachments arrive as one string together with the event and user ids.
        /// </summary>
        public ResultResponse UploadSatkarEventImages( int EventID,  string Attachments, int UserID)
        {
            return _adminRepository.UploadSatkarEventImages(EventID, Attachments, UserID);
        }
        /// <summary>
        /// The flag is passed through unchanged. Parameter order is dealerId, companyId, stateId,
        /// flag.
        /// </summary>
        public IList<District> GetDistrictList(int dealerId, int companyId, int stateId, bool flag)
        {
            return _adminRepository.GetDistrictList(dealerId, companyId,  stateId,  flag);
        }




        /// <summary>
        /// Unlike the other device-key lookups, this one has no customer or event filter: only the
        /// dealer, company and user ids.
        /// </summary>
        public IList<CustomerDeviceKey> GetCustomerDeviceKeyTemp(int DealerId, int CompanyId, int UserId)
        {
            return _adminRepository.GetCustomerDeviceKeyTemp(DealerId, CompanyId, UserId);
        }

        /// <summary>
        /// Only metadata is passed on: the name, path, title, description and extension strings. No
        /// file content goes through this method.
        /// </summary>
        public int FabVideoUpload(string file_name, string filepath, string filetitle, string filedescription, string fileextension)
        {
            return _adminRepository.FabVideoUpload(file_name, filepath, filetitle, filedescription, fileextension);
        }
        /// <summary>
        /// Returns the model type by its fully qualified name and passes on the repository's list
        /// unchanged.
        /// </summary>
        public List<Zalbevan.CDMS.BusinessModel.FabVideo.FabVideo> GetFabVideo()
        {
            return _adminRepository.GetFabVideo();
        }
        /// <summary>
        /// Deletes by id alone and returns the repository's integer result.
        /// </summary>
        public int DeleteVideo(int id)
        {
            return _adminRepository.DeleteVideo(id);
        }

        /// <summary>
        /// Four out values come back: recordsCount, credit, debit and opening_balance. The language
        /// requires all four to be assigned whenever the repository returns normally.
        /// </summary>
        public IList<DealerLedger> GetDealerLedger(string startdate, string endDate,string account_type, int pageIndex, int pageSize, int dealerId, out int recordsCount, out double credit, out double debit, out double opening_balance)
        {
            return _adminRepository.GetDealerLedger(startdate, endDate,account_type,pageIndex,pageSize,dealerId,out recordsCount, out credit , out debit, out opening_balance);
        }

        /// <summary>
        /// Like GetDealerLedger but without the opening balance out value. It still takes pageIndex
        /// and pageSize, so the caller decides how much of the ledger the export gets.
        /// </summary>
        public IList<DealerLedger> GetDealerLedgerExcel(string startdate, string endDate, string account_type, int pageIndex, int pageSize, int dealerId, out int recordsCount, out double credit, out double debit)
        {
            return _adminRepository.GetDealerLedgerExcel(startdate, endDate, account_type, pageIndex, pageSize, dealerId, out recordsCount, out credit, out debit);
        }

        /// <summary>
        /// Takes no arguments and returns whatever SMS configuration the repository holds.
        /// </summary>
        public SMSEntity GetSMSConfiguration()
        {
            return _adminRepository.GetSMSConfiguration();
        }

        /// <summary>
        /// This and the next two methods take the same request type and return the same result
        /// type. Each calls a different repository method, so the method chosen, TM, DLR or SVMGR,
        /// decides which set of device keys comes back.
        /// </summary>
        public List<M_PurchaseOrderResult> GetNotificationDeviceKeyTM(M_PurchaseOrder_Request request)
        {
            return _adminRepository.GetNotificationDeviceKeyTM(request);
        }

        public List<M_PurchaseOrderResult> GetNotificationDeviceKeyDLR(M_PurchaseOrder_Request request)
        {
            return _adminRepository.GetNotificationDeviceKeyDLR(request);
        }

        public List<M_PurchaseOrderResult> GetNotificationDeviceKeySVMGR(M_PurchaseOrder_Request request)
        {
            return _adminRepository.GetNotificationDeviceKeySVMGR(request);
        }

        /// <summary>
        /// Eleven inputs are forwarded in order, and recordsCount comes back as an out value.
        /// sortdir is passed as a raw string.
        /// </summary>
        public List<M_OpenLeads> GetOpenLeadsRecords(int pageIndex, int pageSize,  string fromdate, string todate,
           string search,string type,
           int DealerId, int companyId,int BranchId, int UserId, string sortdir, out int recordsCount)
        {
            return _adminRepository.GetOpenLeadsRecords(pageIndex, pageSize, fromdate, todate, search, type,DealerId, companyId, BranchId, UserId, sortdir, out recordsCount);
        }

        /// <summary>
        /// The export variant drops the paging values, UserId and sortdir. Only the date range,
        /// search text, type and the dealer, company and branch scope reach the repository.
        /// </summary>
        public List<M_OpenLeads> GetOpenLeadsRecordsExcel(string fromdate, string todate, string search, string type, int DealerId, int companyId, int BranchId, out int recordsCount)
        {
            return _adminRepository.GetOpenLeadsRecordsExcel(fromdate, todate, search, type, DealerId, companyId, BranchId,out recordsCount);
        }

        public IList<M_Decision_Reason> GetClosedLeadsDecision()
        {
            return _adminRepository.GetClosedLeadsDecision();
        }

        /// <summary>
        /// IsCompetitor is a string and is passed on without conversion.
        /// </summary>
        public IList<M_Manufacturer> GetManufacturers(int DealerId, int companyId, string IsCompetitor)
        {
            return _adminRepository.GetManufacturers(DealerId, companyId,IsCompetitor);
        }

        /// <summary>
        /// Keyed only by the manufacturer id.
        /// </summary>
        public IList<M_Model> GetModel(int manufacturer_id)
        {
            return _adminRepository.GetModel(manufacturer_id);
        }

        /// <summary>
        /// Keyed by dealer and company, and returns M_Decision items. GetClosedLeadsDecision
        /// returns M_Decision_Reason items and takes no input.
        /// </summary>
        public IList<M_Decision> GetReason(int dealer_id,int company_id)
        {
            return _adminRepository.GetReason(dealer_id,company_id);
        }

        public int SaveNotificationHistorySrvMgr(NotificationHistory obj)
        {
            return _adminRepository.SaveNotificationHistorySrvMgr(obj);
        }

        /// <summary>
        /// Takes the same request type as the TM, DLR and SVMGR lookups but calls a separate
        /// repository method.
        /// </summary>
        public List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request)
        {
            return _adminRepository.GetNotificationDeviceKey(request);
        }

        /// <summary>
        /// The SparesNotificationHistory overload. Passing a NotificationHistory instead selects
        /// the earlier overload.
        /// </summary>
        public int SaveNotificationHistory(SparesNotificationHistory obj)
        {
            return _adminRepository.SaveNotificationHistory(obj);
        }
        /// <summary>
        /// recordsCount is the fourth parameter here, ahead of pageIndex and pageSize, which is a
        /// different position from the paged lists above. Callers must follow this order.
        /// </summary>
        public List<M_DealerReports> GetTractorAdvanceList(string Start_date, string End_date, int dealer_id, out int recordsCount, int pageIndex, int pageSize, int companyId)
        {
            return _adminRepository.GetTractorAdvanceList(Start_date, End_date, dealer_id,out recordsCount, pageIndex, pageSize,companyId);
        }

        /// <summary>
        /// The integer overload, which returns M_DealerInfo rather than the DealerDetail returned
        /// by the string overload.
        /// </summary>
        public M_DealerInfo GetDealerDetail(int DealerId)
        {
            return _adminRepository.GetDealerDetail(DealerId);
        }

        /// <summary>
        /// companyId defaults to 0 when omitted. GetActualInstallationListServerSide further down
        /// is the search-criteria form of the same report.
        /// </summary>
        public List<M_DealerInstallationReport> GetActualInstallationList(string StartDate, string EndDate, int dealer_id, string searchText, out int recordsCount, int pageIndex, int pageSize, int companyId = 0)
        {
            return _adminRepository.GetActualInstallationList( StartDate,  EndDate,  dealer_id,  searchText,out recordsCount, pageIndex,  pageSize,companyId);
        }

        /// <summary>
        /// service_id, comp_id and model_id are passed separately from companyId, and all of them
        /// are forwarded in the order received.
        /// </summary>
        public List<M_ServiceJobCardReport> GetServiceJobcardList(string StartDate, string EndDate, int dealer_id,int service_id, int comp_id, int model_id, string searchText, out int recordsCount, int pageIndex, int pageSize, int companyId)
        {
            return _adminRepository.GetServiceJobcardList(StartDate, EndDate,  dealer_id,  service_id,  comp_id,  model_id,  searchText,  out recordsCount,  pageIndex,  pageSize,companyId);
        }

        /// <summary>
        /// The search text sits before the out count, and paging and company come after it.
        /// </summary>
        public List<M_SpareInvoice> GetSpareInvoiceList(string startdate, string enddate, int DealerId, string searchtext, out int recordsCount, int pageIndex, int pageSize, int companyId)
        {
            return _adminRepository.GetSpareInvoiceList(startdate, enddate, DealerId, searchtext, out recordsCount, pageIndex, pageSize, companyId);
        }

        /// <summary>
        /// This and the next two lookups take no arguments and return GeneralEntity lists straight
        /// from the repository.
        /// </summary>
        public List<GeneralEntity> GetServiceType()
        {
            return _adminRepository.GetServiceType();
        }

        public List<GeneralEntity> GetTractorModels()
        {
            return _adminRepository.GetTractorModels();
        }

        public List<GeneralEntity> GetCustomerComplaintsCategory()
        {
            return _adminRepository.GetCustomerComplaintsCategory();
        }

        /// <summary>
        /// Returns one CustomerModel for the given search model, unchanged.
        /// </summary>
        public CustomerModel GetCustomerOrder(CUstomerOrderSearchModel obj)
        {
            return _adminRepository.GetCustomerOrder(obj);
        }

        /// <summary>
        /// Scoped by dealer and event.
        /// </summary>
        public List<CustDetails> GetCustDetailsForNotifications(int dealerID, int eventID)
        {
            return _adminRepository.GetCustDetailsForNotifications(dealerID, eventID);
        }
        /// <summary>
        /// Takes the appointment number and the reason string, and returns the repository's
        /// CancelSMSEntity.
        /// </summary>
        public CancelSMSEntity CancelBooking(string AptNo, string Reason)
        {
            return _adminRepository.CancelBooking( AptNo,  Reason);
        }
        /// <summary>
        /// Returns the list of video languages as the repository builds it.
        /// </summary>
        public List<LearningVideosLanguages> GetLanguages()
        {
            return _adminRepository.GetLanguages();
        }

        /// <summary>
        /// The single-argument overload. GetLearningVideos(langID, typeID) below also filters by
        /// type.
        /// </summary>
        public List<LearningVideos> GetLearningVideos(int langID)
        {
            return _adminRepository.GetLearningVideos(langID);
        }
        /// <summary>
        /// is_active is a string, not a bool, so its accepted values are whatever the repository
        /// expects.
        /// </summary>
        public int SaveUplodedTrainingFile(string path, int language_id, string name, string is_active)
        {
            return _adminRepository.SaveUplodedTrainingFile(path, language_id, name, is_active);
        }

        /// <summary>
        /// The result type is qualified with Common. The template name is passed unchanged.
        /// </summary>
        public Common.SMS_Text_Entity FetchSMS_DLT(string Template_name)
        {
            return _adminRepository.FetchSMS_DLT( Template_name);
        }

        /// <summary>
        /// This and the following three lookups return the GeneralEntity type nested in
        /// CustomerServiceNotificationModel, which is a different type from the top-level
        /// GeneralEntity used by GetServiceType.
        /// </summary>
        public List<CustomerServiceNotificationModel.GeneralEntity> GetCustDistrict(int dealer_id)
        {
            return _adminRepository.GetCustDistrict(dealer_id);
        }

        public List<CustomerServiceNotificationModel.GeneralEntity> GetCustModel(int dealer_id)
        {
            return _adminRepository.GetCustModel(dealer_id);
        }

        /// <summary>
        /// Takes the parameter named districtID as a string. The overload with the same name that
        /// takes two nullable ints returns GetDealer items instead, so a call with one argument
        /// always binds here.
        /// </summary>
        public List<CustomerServiceNotificationModel.GeneralEntity> GetMultipleDealersByStateID(string districtID)
        {
            return _adminRepository.GetMultipleDealersByStateID(districtID);
        }

        public List<CustomerServiceNotificationModel.GeneralEntity> GetMultipleVillageByTehsilID(string TehsilID)
        {
            return _adminRepository.GetMultipleVillageByTehsilID( TehsilID);
        }

        /// <summary>
        /// recordsCount is the first parameter. Every filter, including the age of tractor, travels
        /// as a string.
        /// </summary>
        public List<CustomerServiceNotificationModel.CustomerSrvReport> GetCustomerSrvList(out int recordsCount,int pageIndex, int pageSize, int dealerid, string fromdelvdt, string todelvdt, string age_of_tractor, string district, string tehsil, string village, string model, int companyId)
        {
            return _adminRepository.GetCustomerSrvList (out recordsCount, pageIndex,  pageSize,  dealerid,  fromdelvdt,  todelvdt,  age_of_tractor,  district, tehsil, village,  model, companyId);
        }

        /// <summary>
        /// CustID is a string and is passed without parsing.
        /// </summary>
        public List<CustomerServiceNotificationModel.CustomerData> GetCustomerMobNoById(string CustID)
        {
            return _adminRepository.GetCustomerMobNoById(CustID);
        }

        /// <summary>
        /// claimnoto is passed before claimnofrom, in the same order they appear here. The filters
        /// are strings and recordsCount comes back as an out value.
        /// </summary>
        public List<WarrantyClaim> GetEInvoiceList(string claimnoto, string claimnofrom, string invno, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _adminRepository.GetEInvoiceList(claimnoto, claimnofrom, invno,fromdate,todate,dealerId,companyId, userId,out recordsCount);
        }

        /// <summary>
        /// Records a claim's file path together with a type string.
        /// </summary>
        public int SaveEinvoiceFile(int ClaimId, string Path, string Type)
        {
            return _adminRepository.SaveEinvoiceFile(ClaimId, Path, Type);
        }

        /// <summary>
        /// The username and password are passed as given, along with the dealer, company and user
        /// ids and a RecordType.
        /// </summary>
        public int AddUserandPasswordEinvoice(string Username, string Password, int DealerId, int CompanyId, int UserId, string RecordType)
        {
            return _adminRepository.AddUserandPasswordEinvoice(Username, Password, DealerId, CompanyId, UserId,  RecordType);
        }

        /// <summary>
        /// Returns a string result rather than a bool, so callers have to compare it against the
        /// repository's own values.
        /// </summary>
        public string IsDealerEligibleForEInvoice(int dealerId, string RecordType)
        {
            return _adminRepository.IsDealerEligibleForEInvoice(dealerId,RecordType);
        }

        /// <summary>
        /// Passes the dealer, the customer list and the activity details through in order. The list
        /// is handed on as the same reference.
        /// </summary>
        public int SaveCustomerServiceNotificationDetail(Dealer dealerdetails,List<CustomerServiceNotificationModel.CustomerData> customers, DateTime activityDate,string activityType,string location,string language,string smsText,DateTime endDateTime)
        {
            return _adminRepository.SaveCustomerServiceNotificationDetail(dealerdetails, customers, activityDate, activityType, location, language, smsText, endDateTime);
        }

        /// <summary>
        /// Returns the repository's pending-bulletin integer for the user.
        /// </summary>
        public int GetDealerPendingReadBulletin(int UserId)
        {
            return _adminRepository.GetDealerPendingReadBulletin(UserId);
        }

        public List<CommonObject> GetStates()
        {
            return _adminRepository.GetStates();
        }

        /// <summary>
        /// StateID is nullable and is forwarded as is, including null.
        /// </summary>
        public List<GetDealer> GetMultipleDealerLocationsByStateID(int? StateID)
        {
            return _adminRepository.GetMultipleDealerLocationsByStateID(StateID);
        }
        /// <summary>
        /// The two-argument overload with nullable zone and state ids.
        /// </summary>
        public List<GetDealer> GetMultipleDealersByStateID(int? ZoneID, int? StateID)
        {
            return _adminRepository.GetMultipleDealersByStateID(ZoneID, StateID);
        }
        /// <summary>
        /// StateId is an int? whose default is 0, not null. Omitting it sends 0, while a caller can
        /// still pass null explicitly and the repository receives null. pageno and pagesize default
        /// to 0.
        /// </summary>
        public IList<CPNReportList> GetCPNReportList(string Dealer, string ServiceType, string Location, string sortby, string sorttype, string InvoiceDateFrom, string InvoiceDateto, string CouponType, out int recordsCount, int pageno = 0, int pagesize = 0, int? StateId = 0, int companyId = 0)
        {
            return _adminRepository.GetCPNReportList(Dealer, ServiceType, Location, sortby, sorttype, InvoiceDateFrom, InvoiceDateto, CouponType, out recordsCount, pageno, pagesize, StateId, companyId);
        }

        /// <summary>
        /// Takes the dealer id, a url and an invoice number. SaveInvoiceDetails adds the company
        /// and user ids to the same kind of record.
        /// </summary>
        public int SaveCreditNoteDetails(int DealerId, string url, string invoiceno)
        {
            return _adminRepository.SaveCreditNoteDetails(DealerId, url, invoiceno);
        }

        public CouponInvoiceModel GetCreditInvoiceDetails(string InvoiceNo)
        {
            return _adminRepository.GetCreditInvoiceDetails(InvoiceNo);
        }
        /// <summary>
        /// Twelve arguments are forwarded in order, with paging defaulting to 0.
        /// TaxInvoiceGetCouponReportList has the same signature but calls another repository
        /// method.
        /// </summary>
        public IList<CouponReportList> GetCouponReportList(int userId, string coupontaxinvoicefromdate, string coupontaxinvoicetodate, string coupontaxinvoicegen, string coupontaxinvoiceNo, string jobcardinvoiceNo, string machinechassisNo, string sortby, string sorttype, out int recordsCount, int pageno = 0, int pagesize = 0)
        {
            return _adminRepository.GetCouponReportList(userId, coupontaxinvoicefromdate, coupontaxinvoicetodate, coupontaxinvoicegen, coupontaxinvoiceNo, jobcardinvoiceNo, machinechassisNo, sortby, sorttype, out recordsCount, pageno, pagesize);
        }
        /// <summary>
        /// Passes the e-invoice response object whole and returns the repository's integer.
        /// </summary>
        public int AddEinvoiceIRNAndCoupon(EInvoiceRespons obj)
        {
            return _adminRepository.AddEinvoiceIRNAndCoupon(obj);
        }

        public int SaveInvoiceDetails(int DealerId, int CompanyId, int UserId, string url, string invoiceno)
        {
            return _adminRepository.SaveInvoiceDetails(DealerId, CompanyId, UserId, url, invoiceno);
        }

        /// <summary>
        /// Returns an int array of dealer ids as the repository builds it.
        /// </summary>
        public int[] GetDelerIds()
        {
            return _adminRepository.GetDelerIds();
        }
        /// <summary>
        /// Date is nullable with no default, while day is nullable with a default of 0, so omitting
        /// day sends 0 rather than null.
        /// </summary>
        public CouponInvoiceModel GetCouponInvoiceDetails(int DealerId, int CompanyId, int UserId, DateTime? Date, int? day = 0)
        {
            return _adminRepository.GetCouponInvoiceDetails(DealerId, CompanyId, UserId, Date, day);
        }
      

        /// <summary>
        /// Calls the repository with the invoice number and dealer id and returns its
        /// CouponInvoiceModel unchanged.
        /// </summary>
        public CouponInvoiceModel GenerateEinvoiceFromHO(string invoiceNo, int dealerId)
        {
            return _adminRepository.GenerateEinvoiceFromHO(invoiceNo, dealerId);
        }
        /// <summary>
        /// Takes no input. GetPendingEinvoiceDealerInvoice further down is a separate repository
        /// query with the same return type.
        /// </summary>
        public List<Dealer> GetPendingEinvoiceDealer()
        {
            return _adminRepository.GetPendingEinvoiceDealer();
        }
        public List<LearningVideos> GetLearningVideos(int langID, int typeID)
        {
            return _adminRepository.GetLearningVideos(langID, typeID);
        }
        /// <summary>
        /// Returns LearningVideos items, the same element type as the video methods around it,
        /// filtered by language and type.
        /// </summary>
        public List<LearningVideos> GetWarrantyPolicy(int langID, int typeID)
        {
            return _adminRepository.GetWarrantyPolicy(langID, typeID);
        }
        /// <summary>
        /// This and GetShuttleVirtualVideos take only a language id and return LearningVideos items
        /// from separate repository queries.
        /// </summary>
        public List<LearningVideos> GetTrainingVideos(int langID)
        {
            return _adminRepository.GetTrainingVideos(langID);
        }

        public List<LearningVideos> GetShuttleVirtualVideos(int langID)
        {
            return _adminRepository.GetShuttleVirtualVideos(langID);
        }

        /// <summary>
        /// Same shape as FinanceInstitution: dealer, company, user and branch ids in, an
        /// M_MasterResponse out.
        /// </summary>
        public M_MasterResponse ModePayment(int DealerId, int CompanyId, int UserId, int BranchId)
        {
            return _adminRepository.ModePayment(DealerId, CompanyId, UserId, BranchId);
        }

        /// <summary>
        /// Only this follow-up report takes companyId. MissServiceFollowup and LostServiceFollowup
        /// below stop at pageSize.
        /// </summary>
        public List<ServiceDueReportList> ServiceFollowup(int DealerId, string StartDate, string EndDate, out int recordsCount, int pageIndex, int pageSize, int companyId)
        {
            return _adminRepository.ServiceFollowup(DealerId, StartDate, EndDate, out recordsCount, pageIndex, pageSize, companyId);
        }
        public List<ServiceDueReportList> MissServiceFollowup(int DealerId, string StartDate, string EndDate, out int recordsCount, int pageIndex, int pageSize)
        {
            return _adminRepository.MissServiceFollowup(DealerId, StartDate, EndDate, out recordsCount, pageIndex, pageSize);
        }
        public List<ServiceDueReportList> LostServiceFollowup(int DealerId, string StartDate, string EndDate, out int recordsCount, int pageIndex, int pageSize)
        {
            return _adminRepository.LostServiceFollowup(DealerId, StartDate, EndDate, out recordsCount, pageIndex, pageSize);
        }
        /// <summary>
        /// The dates are strings, and dealer, state and company are ids.
        /// GetServiceNotificationReportServerSide is the criteria-based form.
        /// </summary>
        public IList<ServiceNotificationReport> GetServiceNotificationReportlist(string StartDate, string EndDate, int dealerId, int stateId,int companyId)
        {
            return _adminRepository.GetServiceNotificationReportlist( StartDate,  EndDate,  dealerId,  stateId, companyId);
        }
        /// <summary>
        /// StateId is nullable with a default of 0, and there are no paging or count outputs.
        /// </summary>
        public IList<CPNPanIndiaReportList> GetCPNPanIndiaReportList(string Dealer, string Location, string DateFrom, string Dateto, int? StateId = 0)
        {
            return _adminRepository.GetCPNPanIndiaReportList(Dealer, Location, DateFrom, Dateto, StateId);
        }

        /// <summary>
        /// Returns CommonObject items for a manufacturer. GetModel above returns M_Model items for
        /// the same kind of id.
        /// </summary>
        public List<CommonObject> GetModels(int manufacturer_Id)
        {
            return _adminRepository.GetModels(manufacturer_Id);
        }
        /// <summary>
        /// UserId defaults to null, UserRole to an empty string, and companyId and dealerId to 0.
        /// All ten values are forwarded in declaration order.
        /// </summary>
        public List<ServiceRequestReport> GetServiceRequestReport (DateTime? from_date, DateTime? to_date, string dealer_name,int? tractor_model_id,string status,int? state_id, int? UserId = null, string UserRole = "", int companyId = 0, int dealerId = 0)
        {
            return _adminRepository.GetServiceRequestReport( from_date,  to_date,  dealer_name,  tractor_model_id,  status,  state_id,UserId,UserRole, companyId, dealerId);

        }

        /// <summary>
        /// Takes no input and returns Dealer2 items.
        /// </summary>
        public List<Dealer2> GetDealersWithPantCode()
        {
            return _adminRepository.GetDealersWithPantCode();
        }
        /// <summary>
        /// plant_code is the second argument and is passed as a string.
        /// </summary>
        public CouponInvoiceModel GetCouponInvoiceDetailsNew(int DealerId, string plant_code)
        {
            return _adminRepository.GetCouponInvoiceDetailsNew( DealerId, plant_code);
        }
        public IList<CouponReportList> TaxInvoiceGetCouponReportList(int userId, string coupontaxinvoicefromdate, string coupontaxinvoicetodate, string coupontaxinvoicegen, string coupontaxinvoiceNo, string jobcardinvoiceNo, string machinechassisNo, string sortby, string sorttype, out int recordsCount, int pageno = 0, int pagesize = 0)
        {
            return _adminRepository.TaxInvoiceGetCouponReportList(userId, coupontaxinvoicefromdate, coupontaxinvoicetodate, coupontaxinvoicegen, coupontaxinvoiceNo, jobcardinvoiceNo, machinechassisNo, sortby, sorttype, out recordsCount, pageno, pagesize);
        }
        public IList<CPNReportList> GetCPNTaxInvoiceReportList(string Dealer, string ServiceType, string Location, string sortby, string sorttype, string InvoiceDateFrom, string InvoiceDateto, string CouponType, out int recordsCount, int pageno = 0, int pagesize = 0, int? StateId = 0, int companyId = 0)
        {
            return _adminRepository.GetCPNTaxInvoiceReportList(Dealer, ServiceType, Location, sortby, sorttype, InvoiceDateFrom, InvoiceDateto, CouponType, out recordsCount, pageno, pagesize, StateId, companyId);
        }
        /// <summary>
        /// Looks up the login from a user id and an OTP id rather than from credentials.
        /// </summary>
        public LoggedInUser GetOTPLoginDetails(int UserId, int OtpId)
        {
            return _adminRepository.GetOTPLoginDetails(UserId, OtpId);

        }
        /// <summary>
        /// GetDashboardCounts further down takes the same request type and returns the same
        /// response type but calls a separate repository method.
        /// </summary>
        public DashboardCount_Reponse GetDealerDashboardCount(DashboardCount_Request count_Request)
        {
            return _adminRepository.GetDealerDashboardCount(count_Request);

        }
        /// <summary>
        /// Explicit interface implementation: it can only be called through an IAdminService
        /// reference, not through a variable typed AdminService. All twelve arguments are forwarded
        /// in order.
        /// </summary>
        List<M_OpenLeadsConsent> IAdminService.GetOpenLeadsConsentRecords(int page, int pageSize, string fromdate, string todate, string search, string type, int DealerId, int companyId, int BranchId, int UserId, string sortdir, out int recordsCount)
        {
            return _adminRepository.GetOpenLeadsConsentRecords(page, pageSize, fromdate, todate, search, type, DealerId, companyId, BranchId, UserId, sortdir, out recordsCount);

        }

        /// <summary>
        /// Adds leadmfsl and leadconsent after the out count. Both are strings passed unchanged.
        /// </summary>
        public List<M_OpenLeadsConsent> GetOpenLeadsConsentRecordsLead(int page, int pageSize, string fromdate, string todate, string search, string type, int DealerId, int companyId, int BranchId, int UserId, string sortdir, out int recordsCount, string leadmfsl,string leadconsent)
        {
            return _adminRepository.GetOpenLeadsConsentRecordsLead(page, pageSize, fromdate, todate, search, type, DealerId, companyId, BranchId, UserId, sortdir, out recordsCount,leadmfsl, leadconsent);

        }


        /// <summary>
        /// Returns Dealer items for one user id.
        /// </summary>
        public IList<Dealer> GetAMDealerList(int userId)
        {
            return _adminRepository.GetAMDealerList(userId);
        }

        /// <summary>
        /// Looks up by invoice number and dealer. SaveInvoiceDetailsByInvoiceNo below saves against
        /// the same invoice key.
        /// </summary>
        public CouponInvoiceModel GetCouponInvoiceDetailsByInvoiceNo(string invoiceNo, int DealerId)
        {
            return _adminRepository.GetCouponInvoiceDetailsByInvoiceNo(invoiceNo, DealerId);
        }

        public int SaveInvoiceDetailsByInvoiceNo(int DealerId, int CompanyId, int UserId, string url, string invoiceno)
        {
            return _adminRepository.SaveInvoiceDetailsByInvoiceNo(DealerId, CompanyId, UserId, url, invoiceno);
        }
        public List<Dealer2> GetReGenerateInvoices()
        {
            return _adminRepository.GetReGenerateInvoices();
        }
        /// <summary>
        /// Passes the request object whole and returns DeliveryChallansMain.
        /// </summary>
        public DeliveryChallansMain  GetDeliveryChallans(DeliveryChallansRequest objRquest)
        {
            return _adminRepository.GetDeliveryChallans(objRquest);
        }
        public M_MasterResponse FinanceInstitution(int DealerId, int CompanyId, int UserId, int BranchId)
        {
            return _adminRepository.FinanceInstitution(DealerId, CompanyId, UserId, BranchId);
        }

        /// <summary>
        /// Returns the repository's integer for the saved challan data.
        /// </summary>
        public int SaveDeliveryChallanDoData(SaveDeliveryChallans obj)
        {
            return _adminRepository.SaveDeliveryChallanDoData(obj);
        }
        /// <summary>
        /// recordType comes first, then the user and company ids.
        /// </summary>
        public int SetOTPLoginCount(string recordType, int adm_user_id, int company_id)
        {
            return _adminRepository.SetOTPLoginCount(recordType, adm_user_id, company_id);

        }

        /// <summary>
        /// Takes the dealer id and a free search string. CustomerJourneyInnear then narrows to one
        /// customer id and a record type.
        /// </summary>
        public CustomerJourney CustomerJourney(int adm_dealer_id, string search)
        {
            return _adminRepository.CustomerJourney(adm_dealer_id,search);
        }

        public List<CustomerJourneyInner> CustomerJourneyInnear(int adm_dealer_id, int customer_id, string recordType)
        {
            return _adminRepository.CustomerJourneyInnear(adm_dealer_id,customer_id,recordType);
        }

        /// <summary>
        /// Looks up the location by user id alone.
        /// </summary>
        public DealerLocation GetDealerLocationDetails(int userId) {
           return _adminRepository.GetDealerLocationDetails(userId);

        }
        public List<Dealer> GetPendingEinvoiceDealerInvoice()
        {
            return _adminRepository.GetPendingEinvoiceDealerInvoice();
        }
        /// <summary>
        /// Returns the financial years for a user as FinancialYearVM items.
        /// </summary>
        public List<FinancialYearVM> GetListFinancialYearList(int userId) {
            return _adminRepository.GetListFinancialYearList(userId);
        }

        /// <summary>
        /// The caller supplies spName and tableParamName, which reach the repository unchanged
        /// along with the DataTable reference, so which routine runs and how the table is bound are
        /// chosen by the caller, not by this class.
        /// </summary>
        public DbResult ValidateAndSaveCSV( string spName,  System.Data.DataTable sourceTable, string tableParamName,int dealerId, int companyId, int userId)
        {
            return _adminRepository.ValidateAndSaveCSV( spName,   sourceTable,  tableParamName, dealerId,  companyId,  userId); 
        }

        /// <summary>
        /// The Pincode object goes in and a Pincode comes back. idFlag defaults to 0. Whether the
        /// returned object is the same instance is decided by the repository.
        /// </summary>
        public Pincode GetIdsByLocationName(Pincode pincode, int dealerId, int companyId, int userId, int idFlag = 0)
        {
        return _adminRepository.GetIdsByLocationName(pincode, dealerId, companyId, userId, idFlag);
        }

        public DashboardCount_Reponse GetDashboardCounts(DashboardCount_Request dashboardRequest)
        {
            return _adminRepository.GetDashboardCounts(dashboardRequest);
        }

        /// <summary>
        /// Both detailed reports below pass their criteria object whole and return the repository's
        /// wrapper type.
        /// </summary>
        public Enquiry_Detailed GetEnquiryDetailedReport(EnquiryReportSearch_Criteria criteria)
        {
            return _adminRepository.GetEnquiryDetailedReport(criteria);
        }

        public Delivery_Detailed GetDeliveryReportDetails(DeliveryReportSearch_Criteria criteria)
        {
            return _adminRepository.GetDeliveryReportDetails(criteria);
        }
        /// <summary>
        /// Returns the partners of one dealer as Dealer items.
        /// </summary>
        public List<Dealer> GetDealershipPartners(int dealerId)
        {
            return _adminRepository.GetDealershipPartners(dealerId);
        }
        /// <summary>
        /// Reduces the repository's result to a bool: true only when the result is not null and its
        /// StatusCode equals 1. A null result, StatusCode 0 or StatusCode 2 all become false, and
        /// any other field on the result, such as a message, is dropped here.
        /// </summary>
        public bool ApproveOrRejectOrder(int orderId, int managerId, bool isApproved, string remarks)
        {
            var result = _adminRepository.ApproveOrRejectOrder(orderId, managerId, isApproved, remarks);
            return result != null && result.StatusCode == 1;
        }
  

        /// <summary>
        /// Takes the dealer id and the acting user id.
        /// </summary>
        public int DeleteOwnerOfDealerShip(int dealerId, int userId)
        {
            return _adminRepository.DeleteOwnerOfDealerShip(dealerId, userId);
        }

        /// <summary>
        /// The owner list, company id, dealer id and user id are forwarded in that order, and the
        /// ResponseVM comes back unchanged.
        /// </summary>
        public ResponseVM<string> SaveDealerOwners(List<Dealer> dealers, int companyId, int dealerId, int userId)
        {
            return _adminRepository.SaveDealerOwners(dealers, companyId, dealerId, userId);
        }

        /// <summary>
        /// totalRecords sits between companyId and the optional filters fromDate, toDate and
        /// status, which are all nullable or string and have no defaults here.
        /// </summary>
        public IList<PurchaseOrderTractorDto> GetPurchaseOrderTractorList(int pageIndex,  int pageSize, string filter, int dealerId,  int companyId, out int totalRecords, DateTime? fromDate, DateTime? toDate, string status)
        {
            return _adminRepository.GetPurchaseOrderTractorList( pageIndex,   pageSize,  filter,  dealerId,   companyId, out totalRecords,  fromDate,   toDate,  status);
        }

        /// <summary>
        /// Calls the paged overload of the repository's GetTractorMasterList, so the parameter
        /// names change from pageNumber to pageIndex at this point. totalCount comes back as an out
        /// value.
        /// </summary>
        public IList<TractorPurchase> GetPaginatedTractorList(int pageNumber, int pageSize, out int totalCount)
        {
            return _adminRepository.GetTractorMasterList( pageNumber,   pageSize,out totalCount);
        }

        /// <summary>
        /// Has the same input as GetVariantDetails but calls the repository's GetModelVariants
        /// rather than GetTractorVariants.
        /// </summary>
        public IList<VariantDetails> GetModelVariants(int modelId)
        {
            return _adminRepository.GetModelVariants(modelId);
        }

        /// <summary>
        /// Returns a single VariantDetails for one variant id.
        /// </summary>
        public VariantDetails GetVariantDetailsById(int variantId)
        {
            return _adminRepository.GetVariantDetailsById(variantId);
        }
        /// <summary>
        /// The parameter order is dealer, user, company, which differs from DeleteDealer's dealer,
        /// company, user.
        /// </summary>
        public int SetDealerInactive(int DealerId, int UserId,int companyId)
        {
            return _adminRepository.SetDealerInactive(DealerId, UserId, companyId);
        }

        #region New Branches

        /// <summary>
        /// Paged list of new branches. filter and companyId are forwarded, and totalRecords comes
        /// back as an out value.
        /// </summary>
        public IList<NewBranchesModel> GetNewBranchesList(int pageIndex, int pageSize, string filter, int companyId, out int totalRecords)
        {
            return _adminRepository.GetNewBranchesList(pageIndex, pageSize,filter, companyId, out totalRecords);
        }

        /// <summary>
        /// RejectBranch and AcceptBranch have identical signatures and differ only in the
        /// repository method they call.
        /// </summary>
        public int RejectBranch(int id,int companyId)
        {
            return _adminRepository.RejectBranch(id,companyId);
        }
         public int AcceptBranch(int id,int companyId)
        {
            return _adminRepository.AcceptBranch(id,companyId);
        }

        #endregion

        /// <summary>
        /// Identifies the order by its PO number string, not by a numeric id.
        /// </summary>
        public int CancelOrder(string poNumber)
        {
            return _adminRepository.CancelOrder(poNumber);
        }

        /// <summary>
        /// Takes no input and returns nothing. Which dealers are affected is decided entirely by
        /// the repository, and a failure shows only as an exception.
        /// </summary>
        public void DeactivateDealers()
        {
            _adminRepository.DeactivateDealers();
        }

        /// <summary>
        /// Paged area-office list. The seven arguments are forwarded in order, and totalRecords
        /// comes back as an out value.
        /// </summary>
        public IList<AreaOffice> GetAreaOfficeList( int page, int pageSize, string filter, int dealerId, int companyId, int userId, out int totalRecords)
        {
            return _adminRepository.GetAreaOfficeList(page,pageSize,filter,dealerId,companyId,userId,out totalRecords);
        }

        public IList<BaseData> GetCountryList(int dealerId, int companyId)
        {
            return _adminRepository.GetCountryList(dealerId,companyId);

        }

        /// <summary>
        /// countryId comes third, after dealer and company.
        /// </summary>
        public IList<BaseData> GetZoneList(int dealerId, int companyId,int countryId)
        {
            return _adminRepository.GetZoneList(dealerId, companyId,countryId);

        }

        /// <summary>
        /// Saves the AreaOffice object whole. GetAreaOfficeById reads one back by id, scoped by
        /// dealer and company.
        /// </summary>
        public int SaveAreaOffice(AreaOffice areaOffice)
        {
            return _adminRepository.SaveAreaOffice(areaOffice);

        }

        public AreaOffice GetAreaOfficeById(int id,int dealerId, int companyId)      
        {
            return _adminRepository.GetAreaOfficeById(id,dealerId,companyId);

        }
        #region Menus
        /// <summary>
        /// Despite the name, only the company and dealer ids are passed. The dealer type and role
        /// are not parameters here.
        /// </summary>
        public IList<SideBarPermitions> GetMenuListByDealerTypeAndRole(int companyId, int dealerId)      
        {
            return _adminRepository.GetMenuListByDealerTypeAndRole(companyId, dealerId);

        }
        /// <summary>
        /// Saves the whole SideBarPermitions object and returns the repository's integer.
        /// </summary>
        public int UpdateDealerTypeMenuPermissions(SideBarPermitions sidebarPermissions)
        {
            return _adminRepository.UpdateDealerTypeMenuPermissions(sidebarPermissions);

        }
        #endregion

        /// <summary>
        /// The request object goes in whole, and recordsCount comes back as an out value.
        /// </summary>
        public IList<DealerWiseEnquirySummaryViewModel> GetDealerWiseEnquirySummaryList(DealerWiseEnquirySummaryRequest request, out int recordsCount)
        {
            return _adminRepository.GetDealerWiseEnquirySummaryList(request, out recordsCount);

        }

   

        /// <summary>
        /// Returns a string result from the repository, keyed by owner id and user id.
        /// </summary>
        public string DeleteOwnerAadhaarImage(int ownerId, int userId)
        {
            return _adminRepository.DeleteOwnerAadhaarImage(ownerId, userId);
        }

        public Dealer GetDealerAddress(int dealerId)
        {
            return _adminRepository.GetDealerAddress(dealerId);
        }


        /// <summary>
        /// The third login entry point, with the same signature as CheckLogin and DSECheckLogin.
        /// </summary>
        public LoggedInUser CheckCCMLogin(string email, string password)
        {
            return _adminRepository.CheckCCMLogin(email, password);
        }

        /// <summary>
        /// Calls the repository's VehiclePurchaseOrderReport, not a method named GetPoOrderReports.
        /// Its parameters mirror GetPurchaseOrderTractorList.
        /// </summary>
        public IList<VehiclePODto> GetPoOrderReports(int pageIndex, int pageSize, string filter, int dealerId, int companyId, out int totalRecords, DateTime? fromDate, DateTime? toDate, string status)
        {
            return _adminRepository.VehiclePurchaseOrderReport(pageIndex, pageSize, filter, dealerId, companyId, out totalRecords, fromDate, toDate, status);
        }

        /// <summary>
        /// GetGRNList and GetGRN have identical signatures and return types but call separate
        /// repository methods, so the method name alone decides which query runs.
        /// </summary>
        public List<GrnGridInformation> GetGRNList(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            return _adminRepository.GetGRNList(pageIndex, pageSize, filter, out recordsCount);
        }
        public List<GrnGridInformation> GetGRN(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            return _adminRepository.GetGRN(pageIndex, pageSize, filter, out recordsCount);
        }

        /// <summary>
        /// GetVehicleFormData further down has the same signature and return type but calls a
        /// different repository method.
        /// </summary>
        public VehicleGRNViewModel GetVehicleGRNData(string orderNumber)
        {
            return _adminRepository.GetVehicleGRNData(orderNumber);
        }

        /// <summary>
        /// Returns no total count, unlike the other GRN lists.
        /// </summary>
        public List<GRNSearchModel> GetGRNNumbers(int pageNumber, int pageSize, string searchTerm)
        {
            return _adminRepository.GetGRNNumbers(pageNumber, pageSize, searchTerm);
        }

        /// <summary>
        /// Saves the whole VehicleGrnSaveViewModel and returns the repository's integer.
        /// </summary>
        public int SaveVehicleGRN(VehicleGrnSaveViewModel model)
        {
            return _adminRepository.SaveVehicleGRN(model);
        }

        /// <summary>
        /// Returns the dashboard dropdown data for one user id.
        /// </summary>
        public List<PreSaleDashboardFilterDD>GetPreSaleDDS(int userId)
        {
            return _adminRepository.GetPreSaleDDS(userId);
        }

        /// <summary>
        /// Passes the filter object whole and returns ResponseVM&lt;DashboardResult&gt; unchanged.
        /// </summary>
        public ResponseVM<DashboardResult> GetFilterPreSalesDashboard(PreSalesDasboardFilter preSalesDasboardFilter)
        {
            return _adminRepository.GetFilterPreSalesDashboard(preSalesDasboardFilter);

        }

        /// <summary>
        /// Has the same signature as GetGRNList and GetGRN but calls the repository's report query.
        /// </summary>
        public List<GrnGridInformation> GetGRNReport(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            return _adminRepository.GetGRNReport(pageIndex, pageSize, filter, out recordsCount);
        }

        /// <summary>
        /// The context string sits between the id and the dealer, company and user ids.
        /// </summary>
        public int DeleteGRN(int Id, string context, int dealerid, int companyId, int userid)
        {
            return _adminRepository.DeleteGRN( Id,  context,  dealerid,  companyId,  userid);
        }

        /// <summary>
        /// Looks up by GRN number string, not by numeric id.
        /// </summary>
        public VehicleGRNData GetVehicleGRNById(string grnNo)
        {
            return _adminRepository.GetVehicleGRNById(grnNo);
        }

        /// <summary>
        /// companyId and dealerId are nullable, and loginRole is a string. All are forwarded with
        /// totalRecords as an out value.
        /// </summary>
        public IList<ManPower> GetDealerMasterReport(int pageIndex, int pageSize, string searchString, int? companyId, int? dealerId, string loginRole, out int totalRecords)
        {
            return _adminRepository.GetDealerMasterReport(pageIndex, pageSize, searchString, companyId, dealerId, loginRole, out totalRecords);
        }

        /// <summary>
        /// companyId defaults to null when omitted.
        /// </summary>
        public List<Rto> GetRtosByZone(int zoneId, int? companyId = null)
        {
            return _adminRepository.GetRtosByZone(zoneId, companyId);
        }

        /// <summary>
        /// The tehsil id list is passed as the same reference, and companyId defaults to null.
        /// </summary>
        public List<Rto> GetRtosByTehsils(List<int> tehsilIds, int stateId, int? companyId = null)
        {
            return _adminRepository.GetRtosByTehsils(tehsilIds, stateId, companyId);
        }

        /// <summary>
        /// The filters object and the paging values go to the repository, and the result type
        /// carries the page back.
        /// </summary>
        public GRNSearchResult GetGRNSearchList(GRNSearchFilters filters, int pageIndex, int pageSize)

        {
            return _adminRepository.GetGRNSearchList(filters,pageIndex,pageSize);
        }

        /// <summary>
        /// Returns the return-search result type for the given filters and page.
        /// </summary>
        public POReturnSearchResult GetReturnSearchList(ReturnSearchFilters filters, int pageIndex, int pageSize)
        {
            return _adminRepository.GetReturnSearchList(filters, pageIndex, pageSize);
        }

        public VehicleGRNViewModel GetVehicleFormData(string orderNumber)
        {
            return _adminRepository.GetVehicleFormData(orderNumber);
        }
        /// <summary>
        /// Takes no input and returns the return reasons as PoReturnReason items.
        /// </summary>
        public IList<PoReturnReason> GetPOReturnReasons()
        {
            return _adminRepository.GetPOReturnReasons();
        }

        /// <summary>
        /// Saves the whole VehicleReturnViewModel and returns the repository's integer.
        /// </summary>
        public int SaveVehicleReturn(VehicleReturnViewModel model)
        {
            return _adminRepository.SaveVehicleReturn(model);
        }

        /// <summary>
        /// Reads the return form back by its integer return id.
        /// </summary>
        public VehicleReturnFormModel GetVehicleReturnFormData(int returnId)
        {
            return _adminRepository.GetVehicleReturnFormData(returnId);
        }

        /// <summary>
        /// Same paging shape as GetGRNList, with recordsCount as an out value.
        /// </summary>
        public List<VehicleReturnGridDetail> GetVehicleReturnList(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            return _adminRepository.GetVehicleReturnList(pageIndex, pageSize, filter, out recordsCount);
        }

        /// <summary>
        /// Deletes by id alone, like DeleteStock below.
        /// </summary>
        public int DeleteReturn(int id)
        {
            return _adminRepository.DeleteReturn(id);
        }

        /// <summary>
        /// The list is passed as the same reference, and the repository returns a
        /// StockUploadResult.
        /// </summary>
        public StockUploadResult UploadStock(List<StockUploadModel> stockList)
        {
            return _adminRepository.UploadStock(stockList);
        }

        /// <summary>
        /// Paged stock list with a filter string and recordsCount as an out value.
        /// </summary>
        public List<StockGridInformation> GetStockList(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            return _adminRepository.GetStockList(pageIndex, pageSize, filter, out recordsCount);
        }

        public int DeleteStock(int id)
        {
            return _adminRepository.DeleteStock(id);
        }

        /// <summary>
        /// Returns one ChassisResponse per entry the repository produces for the request. No count
        /// is checked here.
        /// </summary>
        public IList<ChassisResponse> GenerateChassisForPO(GenerateChassisRequest request)
        {
            return _adminRepository.GenerateChassisForPO(request);
        }

        /// <summary>
        /// The dates are nullable, dealerId is required and companyId is nullable.
        /// </summary>
        public IList<SAPTractorMSTDto> GetSAPTractorList(DateTime? fromDate, DateTime? toDate, int dealerId, int? companyId)
        {
            return _adminRepository.GetSAPTractorList(fromDate,toDate,dealerId, companyId);
        }

        /// <summary>
        /// The order is identified by a string, and the result is a list of OrderData.
        /// </summary>
        public IList<OrderData> GetVehiclePOData(string order)
        {
            return _adminRepository.GetVehiclePOData(order);
        }

        /// <summary>
        /// Same parameter shape as GetDealerMasterReport. GetStockReportServerSide is the
        /// criteria-based form.
        /// </summary>
        public IList<StockReport> GetStockReport(int pageIndex, int pageSize, string searchString, int? companyId, int? dealerId, string loginRole, out int totalRecords)
        {
            return _adminRepository.GetStockReport(pageIndex, pageSize, searchString, companyId, dealerId, loginRole, out totalRecords);
        }

        /// <summary>
        /// This and the methods down to GetPOInitialData take no input or a single user id and
        /// return lookup data straight from the repository.
        /// </summary>
        public PartyTypeData GetPartyTypes()
        {
            return _adminRepository.GetPartyTypes();
        }

        public PartyDetails GetPartyData()
        {
            return _adminRepository.GetPartyData();
        }

        public IList<BaseData> GetParentDealerList(int companyId, int userId)
        {
            return _adminRepository.GetParentDealerList(companyId, userId);
        }

        public UserDisplayDetails GetUserDisplayDetails(int userId)
        {
            return _adminRepository.GetUserDisplayDetails(userId);
        }

        public POFormData GetPOInitialData()
        {
            return _adminRepository.GetPOInitialData();
        }

        /// <summary>
        /// The filters and paging values go to the repository, and VariantsSearchResult comes back
        /// unchanged.
        /// </summary>
        public VariantsSearchResult GetVariants(VariantSearchFilters filters, int pageIndex, int pageSize)
        {
            return _adminRepository.GetVariants(filters,pageIndex, pageSize);
        }

        /// <summary>
        /// Reads the purchase order for editing by its integer id.
        /// </summary>
        public PurchaseOrderDto GetPOEditData(int id)
        {
            return _adminRepository.GetPOEditData(id);
        }

        /// <summary>
        /// Criteria-based paging: one CommonSearchCriteria object carries the search, and
        /// totalRecords comes back as an out value. The server-side methods that follow use the
        /// same shape.
        /// </summary>
        public IList<PurchaseOrderDtoNew> GetPurchaseOrderTractorListServerSide(CommonSearchCriteria criteria,out int totalRecords)
        {
            return _adminRepository.GetPurchaseOrderTractorListServerSide(criteria, out totalRecords);
        }

        public List<int> GetSelectedRtosForDealer(int dealerId)
        {
			// The company id does not come from the caller. It is read from
			// Common.Common.Session_CompanyId() on each call, so the list returned for a dealer
			// depends on what that helper yields at that moment.
			var companyId = Common.Common.Session_CompanyId();
			// dealerId is passed first and the company id read from the helper second.
			return _adminRepository.GetSelectedRtosForDealer(dealerId,companyId);
		}

        public IList<PurchaseOrderDtoNew> GetVehiclePOReportServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _adminRepository.GetVehiclePOReportServerSide(criteria, out totalRecords);
        }

        public IList<GrnGridInformation> GetVehicleGRNReportListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _adminRepository.GetVehicleGRNReportListServerSide(criteria, out totalRecords);
        }

        public IList<VehicleReturnGridDetail> GetVehicleReturnListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _adminRepository.GetVehicleReturnListServerSide(criteria, out totalRecords);
        }

        public IList<StockReport> GetStockReportServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _adminRepository.GetStockReportServerSide(criteria, out totalRecords);
        }

        /// <summary>
        /// Reads the dispatch data for a PO by its integer id.
        /// </summary>
        public DispatchOrder GetPurchaseOrderDispatchData(int poId)
        {
            return _adminRepository.GetPurchaseOrderDispatchData(poId);
        }

        /// <summary>
        /// The integer overload returns a DispatchOrder, unlike the string overload, which returns
        /// PurchaseOrderInvoice.
        /// </summary>
        public DispatchOrder GetPurchaseOrderInvoiceData(int poId)
        {
            return _adminRepository.GetPurchaseOrderInvoiceData(poId);
        }

        /// <summary>
        /// Returns the repository's DbResult, the same result type as ValidateAndSaveCSV.
        /// </summary>
        public DbResult SaveDispatchOrder(DispatchOrder model)
        {
            return _adminRepository.SaveDispatchOrder(model);
        }

        public IList<DispatchOrderDto> GetDispatchOrderListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _adminRepository.GetDispatchOrderListServerSide(criteria, out totalRecords);
        }

        public IList<GrnGridInformation> GetVehicleGRNListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _adminRepository.GetVehicleGRNListServerSide(criteria, out totalRecords);
        }

        public IList<M_DealerInstallationReport> GetActualInstallationListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _adminRepository.GetActualInstallationListServerSide(criteria, out totalRecords);
        }

        /// <summary>
        /// Like GetTerritoryManagerList, but the first id is a state id.
        /// </summary>
        public IList<BaseData> GetTerritoryManagerListByState(int stateId, int companyId, int userId)
        {
            return _adminRepository.GetTerritoryManagerListByState(stateId, companyId, userId);
        }

        public IList<ManPower> GetDealerMasterReportServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _adminRepository.GetDealerMasterReportServerSide(criteria, out totalRecords);
        }

        public IList<DealerWiseEnquirySummaryViewModel> GetDealerWiseEnquirySummaryListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _adminRepository.GetDealerWiseEnquirySummaryListServerSide(criteria, out totalRecords);
        }

        public IList<EnquiryDetailed> GetEnquiryDetailedReportServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _adminRepository.GetEnquiryDetailedReportServerSide(criteria, out totalRecords);
        }

        public IList<M_ServiceJobCardReport> GetServiceJobcardListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _adminRepository.GetServiceJobcardListServerSide(criteria, out totalRecords);
        }

        public IList<M_SpareInvoiceNew> GetSpareInvoiceListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _adminRepository.GetSpareInvoiceListServerSide(criteria, out totalRecords);
        }

        public IList<ServiceNotificationReportNew> GetServiceNotificationReportServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            return _adminRepository.GetServiceNotificationReportServerSide(criteria, out totalRecords);
        }

        /// <summary>
        /// Expression-bodied form of the criteria pattern. c and t are simply the criteria and the
        /// out total count.
        /// </summary>
        public IList<ServiceDueReportList> GetServiceDueListServerSide(CommonSearchCriteria c, out int t) => _adminRepository.GetServiceDueListServerSide(c, out t);

        /// <summary>
        /// Same expression-bodied shape as GetServiceDueListServerSide, with the out total count
        /// assigned by the repository.
        /// </summary>
        public IList<ServiceRequestReport> GetServiceRequestListServerSide(CommonSearchCriteria c, out int t)=> _adminRepository.GetServiceRequestListServerSide(c, out t);

        /// <summary>
        /// Returns an unnamed tuple, so callers read the list as Item1 and the count as Item2. The
        /// repository's tuple is returned as is.
        /// </summary>
        public (IList<PurchaseOrderDtoNew>, int) GetPurchaseOrderTractorListForAreaManager(RequestModel model)
        {
            return _adminRepository.GetPurchaseOrderTractorListForAreaManager(model);

        }

        
    }
}

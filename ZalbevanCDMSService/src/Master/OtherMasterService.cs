/*
 * Serves as a pass-through service layer for master data: banks and bank managers, villages,
 * references, other charges, report headers and footers, vendors and suppliers, taxes, insurance,
 * lead sources, delivery checklists, id types, languages, departments, designations and employee
 * sales targets. Each public method hands its arguments, in the same order, to one repository call
 * and returns that call's result as is, including any out record count. The two repositories come
 * in once through the constructor and are the class's only state. Every call goes to the
 * other-master repository except the dealer list, which goes to the admin repository with two
 * empty strings added in front. Nothing is validated, cached or reshaped here, so empty, null or
 * out-of-range input gets whatever the repository does with it.
 */
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.Repository.Contracts.Master;
using MdlAdmin = Zalbevan.CDMS.BusinessModel.Admin;
using MdlMaster = Zalbevan.CDMS.BusinessModel.Master;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Master
{
    /// <summary>
    /// Holds no per-call state beyond the two injected repositories, so one instance can serve many
    /// calls as long as those repositories can.
    /// </summary>
    public class OtherMasterService : IOtherMasterService
    {

        /// <summary>
        /// Receives every call except the dealer list. It is assigned only in the constructor, so
        /// the instance injected there decides the results of nearly every method.
        /// </summary>
        private IOtherMasterRepository _otherMasterRepository;
        /// <summary>
        /// Used by GetDealerList alone, so dealer rows come from the admin repository rather than
        /// from the master one.
        /// </summary>
        private IAdminRepository _adminRepository;

        /// <summary>
        /// Stores both repositories as given and calls neither. A repository is first used when one
        /// of the public methods runs.
        /// </summary>
        public OtherMasterService(IOtherMasterRepository otherMasterRepository, IAdminRepository adminRepository)
        {
            _otherMasterRepository = otherMasterRepository;
            _adminRepository = adminRepository;
        }


        /// <summary>
        /// GetBankManagerList
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="filter"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<MdlMaster.BankManager> GetBankManagerList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // The repository sets the out recordsCount, and it passes straight back to the caller.
            // The count is not computed here from the returned list.
            return _otherMasterRepository.GetBankManagerList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Same paged shape and scoping ids as the bank manager list, returning Village rows.
        /// </summary>
        public IList<MdlMaster.Village> GetVillageList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _otherMasterRepository.GetVillageList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Takes both filter and search, two strings in adjacent-looking slots. The order is filter
        /// after pageSize and search after userId. Swapping them here or at a call site would still
        /// compile, so keep the positions matching the repository signature.
        /// </summary>
        public IList<MdlMaster.Village> GetVillageListByTehsilId(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId,string search, out int recordsCount)
        {
            return _otherMasterRepository.GetVillageListByTehsilId(pageIndex, pageSize, filter, dealerId, companyId, userId, search, out recordsCount);
        }

        /// <summary>
        /// Unpaged and without a user id. Only the dealer and company ids are passed, and there is
        /// no out count.
        /// </summary>
        public IList<MdlMaster.Bank> GetBankList(int dealerId, int companyId)
        {
            return _otherMasterRepository.GetBankList(dealerId, companyId);
        }

        /// <summary>
        /// The same model instance is handed to the repository, and its int result is returned
        /// unchanged. No dealer, company or user ids travel alongside it.
        /// </summary>
        public int SaveBankManager(MdlMaster.BankManager BankManagerModel)
        {
            return _otherMasterRepository.SaveBankManager(BankManagerModel);
        }

        /// <summary>
        /// A single-record read by id, scoped by dealer, company and user. If no record matches,
        /// the caller gets whatever the repository returns, since nothing is checked here.
        /// </summary>
        public MdlMaster.BankManager GetBankManagerId(int BankmanagerId, int DealerId, int CompanyId, int UserId)
        {
            return _otherMasterRepository.GetBankManagerId(BankmanagerId, DealerId, CompanyId, UserId);
        }


        #region Reference
        /// <summary>
        /// The unpaged overload, chosen when no page arguments are given. flag defaults to false
        /// and is forwarded as received, so omitting it and passing false behave the same.
        /// </summary>
        public IList<MdlMaster.Reference> GetReferenceList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _otherMasterRepository.GetReferenceList(dealerId, companyId, userId, flag);
        }

        /// <summary>
        /// The paged overload of the same name. The compiler picks it by its page arguments and out
        /// count, and it carries no flag.
        /// </summary>
        public IList<MdlMaster.Reference> GetReferenceList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _otherMasterRepository.GetReferenceList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Rows under one reference, taken by referenceId as the first argument. flag defaults to
        /// false and is forwarded unchanged. Its paged overload below takes the id as refID after
        /// userId instead, so moving between the two means moving the id too.
        /// </summary>
        public IList<MdlMaster.ReferenceList> GetReferenceList_List(int referenceId, int dealerId, int companyId, int userId, bool flag = false)
        {
            return _otherMasterRepository.GetReferenceList_List(referenceId, dealerId, companyId, userId, flag);
        }

        /// <summary>
        /// Looks rows up by a code string rather than an id. code comes last, after the three
        /// scoping ids.
        /// </summary>
        public IList<MdlMaster.ReferenceList> GetReferenceList_ByCode(int dealerId, int companyId, int userId, string code)
        {
            return _otherMasterRepository.GetReferenceList_ByCode(dealerId, companyId, userId, code);
        }

        /// <summary>
        /// The paged counterpart of the referenceId overload. refID sits between userId and the out
        /// count, and the count is set by the repository.
        /// </summary>
        public IList<MdlMaster.ReferenceList> GetReferenceList_List(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int refID, out int recordsCount)
        {
            return _otherMasterRepository.GetReferenceList_List(pageIndex, pageSize, filter, dealerId, companyId, userId, refID, out recordsCount);
        }

        /// <summary>
        /// Returns the repository's int result. No dealer, company or user ids are passed, unlike
        /// the department, designation, id type and checklist saves.
        /// </summary>
        public int SaveReferenceList(MdlMaster.ReferenceList model)
        {
            return _otherMasterRepository.SaveReferenceList(model);
        }

        /// <summary>
        /// A single-row read by id, followed by the three scoping ids in the usual order.
        /// </summary>
        public MdlMaster.ReferenceList GetReferenceListById(int id, int dealerId, int companyId, int userId)
        {
            return _otherMasterRepository.GetReferenceListById(id, dealerId, companyId, userId);
        }
        #endregion Reference

        #region Other Charges

        /// <summary>
        /// The unpaged other-charges overload. flag defaults to false and reaches the repository as
        /// given.
        /// </summary>
        public IList<MdlMaster.OtherCharges> GetOtherChargesList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _otherMasterRepository.GetOtherChargesList(dealerId, companyId, userId, flag);
        }

        /// <summary>
        /// The paged overload, picked by its page arguments and out count. It has no flag.
        /// </summary>
        public IList<MdlMaster.OtherCharges> GetOtherChargesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _otherMasterRepository.GetOtherChargesList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// A single-record read by id with the usual scoping ids.
        /// </summary>
        public MdlMaster.OtherCharges GetOtherChargesById(int id, int dealerId, int companyId, int userId)
        {
            return _otherMasterRepository.GetOtherChargesById(id, dealerId, companyId, userId);
        }

        /// <summary>
        /// Passes the request model straight through and returns the repository's int result. No
        /// separate scoping ids are added.
        /// </summary>
        public int SaveOtherCharges(MdlMaster.OtherCharges request)
        {
            return _otherMasterRepository.SaveOtherCharges(request);
        }

        #endregion Other Charges 


        #region Report Header-Footer

        /// <summary>
        /// The unpaged header-footer overload. flag defaults to false and is forwarded unchanged.
        /// </summary>
        public IList<MdlMaster.ReportHeaderFooter> GetReportHeaderFooterList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _otherMasterRepository.GetReportHeaderFooterList(dealerId, companyId, userId, flag);
        }

        /// <summary>
        /// The paged overload. recordsCount comes back from the repository untouched.
        /// </summary>
        public IList<MdlMaster.ReportHeaderFooter> GetReportHeaderFooterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _otherMasterRepository.GetReportHeaderFooterList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// A single-record read by id, scoped by dealer, company and user.
        /// </summary>
        public MdlMaster.ReportHeaderFooter GetReportHeaderFooterById(int id, int dealerId, int companyId, int userId)
        {
            return _otherMasterRepository.GetReportHeaderFooterById(id, dealerId, companyId, userId);
        }

        /// <summary>
        /// type comes first and reportid second, then the scoping ids. The result is a
        /// ReportHeaderFooter, so this lookup shares the header-footer model rather than having its
        /// own.
        /// </summary>
        public MdlMaster.ReportHeaderFooter GetDocumentDetails(string type, int reportid, int dealerId, int companyId, int userId)
        {
            return _otherMasterRepository.GetDocumentDetails(type,reportid, dealerId, companyId, userId);
        }

        /// <summary>
        /// Returns the repository's int result for the given model. No scoping ids are added here.
        /// </summary>
        public int SaveReportHeaderFooter(MdlMaster.ReportHeaderFooter request)
        {
            return _otherMasterRepository.SaveReportHeaderFooter(request);
        }

        /// <summary>
        /// Returns Report rows, not ReportHeaderFooter rows. flag defaults to false, as in the
        /// other unpaged lists.
        /// </summary>
        public IList<MdlMaster.Report> GetReportList(int dealerId, int companyId, int userId, bool flag = false)
        {
            return _otherMasterRepository.GetReportList(dealerId, companyId, userId, flag);
        }

        #endregion

        #region General Master Methods
        /// <summary>
        /// genId is a string, not an int, and is passed last, after the scoping ids.
        /// </summary>
        public IList<MdlMaster.GeneralMaster> GetListByGenId(int dealerId, int companyId, int userId, string genId)
        {
            return _otherMasterRepository.GetListByGenId(dealerId, companyId, userId, genId);
        }
        #endregion

        /// <summary>
        /// GetVendorList
        /// </summary>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public IList<MdlMaster.Vendor> GetVendorList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // The unpaged vendor overload. flag defaults to false and is forwarded unchanged.
            return _otherMasterRepository.GetVendorList(dealerId, companyId, userId, flag);
        }

        /// <summary>
        /// GetVendorList
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="filter"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<MdlMaster.Vendor> GetVendorList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // The paged vendor overload, chosen by its page arguments and out count.
            return _otherMasterRepository.GetVendorList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// GetSupplierList
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<MdlMaster.Vendor> GetSupplierList(int pageIndex, int pageSize, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Unlike the vendor list, this takes no filter: only the page position and scoping ids
            // go to the repository. It returns Vendor rows, whereas GetSuppliersList below returns
            // SparesGroupSupplier.
            return _otherMasterRepository.GetSupplierList(pageIndex, pageSize, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// GetVendorById
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public MdlMaster.Vendor GetVendorById(int id, int dealerId, int companyId, int userId)
        {
            // A single-vendor read by id with the usual scoping ids.
            return _otherMasterRepository.GetVendorById(id, dealerId, companyId, userId);
        }

        /// <summary>
        /// SaveVendor
        /// </summary>
        /// <param name="vendor"></param>
        /// <returns></returns>
        public int SaveVendor(MdlMaster.Vendor vendor)
        {
            // Returns the repository's int result. SaveVendorV1 further down takes the same model
            // but returns a VendorModel instead.
            return _otherMasterRepository.SaveVendor(vendor);
        }

        /// <summary>
        /// GetSuppliersList
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="filter"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<MdlMaster.SparesGroupSupplier> GetSuppliersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Takes a filter and returns SparesGroupSupplier rows. It differs from GetSupplierList
            // by one letter in its name, and also in its parameters and result type.
            return _otherMasterRepository.GetSuppliersList(pageIndex, pageSize, filter, dealerId, companyId, userId,out recordsCount);
        }

        /// <summary>
        /// filter comes first here, and there is no paging and no out count.
        /// </summary>
        public IList<MdlMaster.SupplierBranchList> GetSupplierBranchList(string filter, int dealerId, int companyId, int userId)
        {
            return _otherMasterRepository.GetSupplierBranchList(filter, dealerId, companyId, userId);
        }
         
        /// <summary>
        /// Returns the repository's string as is; a null or empty value is not replaced here.
        /// </summary>
        public string GetDealerGSTNNo(int dealerId, int companyId, int userId)
        {
            return _otherMasterRepository.GetDealerGSTNNo(dealerId, companyId, userId);
        }
        /// <summary>
        /// Goes to the admin repository, not the master one. The out recordsCount comes before
        /// dealerId in this signature. ExcludeSameDealer defaults to 0 and is forwarded as given.
        /// BusinessModel.Admin.Dealer resolves through the enclosing Zalbevan.CDMS namespace to the
        /// same type as MdlAdmin.Dealer.
        /// </summary>
        public IList<BusinessModel.Admin.Dealer> GetDealerList(int pageIndex, int pageSize, string filter, int companyId, int userId, out int recordsCount,int dealerId, int ExcludeSameDealer = 0)
        {
            // Two empty strings go in front of the caller's arguments, and the rest follow in the
            // caller's order. Any change to the admin repository's signature has to be matched on
            // this line.
            return _adminRepository.GetDealerList("", "", pageIndex, pageSize, filter, companyId, userId, out recordsCount,dealerId, ExcludeSameDealer);
        }
        #region Tax
        /// <summary>
        /// To Get TaxMaster List
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="filter"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<MdlMaster.TaxMaster> GetTaxMasterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // The paged tax-master list. recordsCount is set by the repository and returned
            // untouched.
            return _otherMasterRepository.GetTaxMasterList(pageIndex, pageSize, filter, dealerId, companyId, userId, out  recordsCount);
        }

        public IList<MdlMaster.TaxModule> GetTaxModulesList(int dealerId, int companyId)
        {
            // Scoped only by dealer and company, with no user id, paging or count.
            return _otherMasterRepository.GetTaxModulesList(dealerId, companyId);
        }

        public IList<MdlMaster.TaxElement> GetTaxElementsList(int dealerId, int companyId)
        {
            // Same scoping as the tax modules list: dealer and company only.
            return _otherMasterRepository.GetTaxElementsList(dealerId, companyId);
        }

        /// <summary>
        /// Takes seventeen separate values instead of a model, and IsActive is a string rather than
        /// a bool. Several strings sit side by side (EFrom, Code, Name, IsActive and the four group
        /// strings). A misordered pair would compile and reach the wrong repository parameter.
        /// </summary>
        public int SaveTaxMaster(int Id, int ModuleId, string EFrom, string Code, string Name, string IsActive,
            int RetInvoice, int TaxInvoice, string TaxModuleGroup, string TaxModuleDepGroup, string PayTypeGroup,
            string PayValueGroup, int DealerId, int CompanyId, int UserId, string ShortName, string Description)
        {
            // All seventeen values are forwarded in declared order. ShortName and Description come
            // last, after the scoping ids.
            return _otherMasterRepository.SaveTaxMaster(Id, ModuleId, EFrom, Code, Name, IsActive,
             RetInvoice, TaxInvoice, TaxModuleGroup, TaxModuleDepGroup, PayTypeGroup, PayValueGroup,
              DealerId, CompanyId, UserId, ShortName, Description);
        }

        /// <summary>
        /// A single tax-master read by TaxId, scoped by dealer, company and user.
        /// </summary>
        public MdlMaster.TaxMaster GetTaxMasterById(int TaxId, int DealerId, int CompanyId, int UserId)
        {
            return _otherMasterRepository.GetTaxMasterById(TaxId, DealerId, CompanyId, UserId);
        }
        #endregion


        #region Hours Meter

        /// <summary>
        /// GetHoursMetersList
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="filter"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<MdlMaster.HourMeterPart> GetHoursMetersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // The paged hour-meter list. It returns HourMeterPart rows, and the count comes back
            // through recordsCount.
            return _otherMasterRepository.GetHoursMetersList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        #endregion

        /// <summary>
        /// GetLanguageList
        /// </summary>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public IList<MdlMaster.Language> GetLanguageList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // The unpaged language list. flag defaults to false. GetLanguageListNew further down
            // is the paged variant.
            return _otherMasterRepository.GetLanguageList(dealerId, companyId, userId, flag);
        }

        public IList<MdlMaster.BaseData> GetStateList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // Returns BaseData rows. flag defaults to false and is forwarded unchanged.
            return _otherMasterRepository.GetStateList(dealerId, companyId, userId, flag);
        }

        /// <summary>
        /// Takes a list of ids, forwarded as the same list instance, plus the dealer id only. There
        /// is no company or user id here.
        /// </summary>
        public IList<MdlMaster.TehsilList> GetTehsilList(List<int> distictId, int dealerId)
        {
            return _otherMasterRepository.GetTehsilList(distictId, dealerId);
        }

        /// <summary>
        /// A single delete entry point. The context string is passed along with the id, so one
        /// method serves every context the repository accepts. The int result is returned
        /// unchanged.
        /// </summary>
        public int Delete(int Id, string context, int dealerId, int companyId, int userId)
        {
            return _otherMasterRepository.Delete(Id, context, dealerId, companyId, userId);
        }

        /// <summary>
        /// Unlike SaveVendor, this returns a VendorModel built by the repository rather than an
        /// int.
        /// </summary>
        public MdlMaster.VendorModel SaveVendorV1(MdlMaster.Vendor vendor)
        {
            return _otherMasterRepository.SaveVendorV1(vendor);
        }

        /// <summary>
        /// stateId comes first, ahead of the scoping ids. flag defaults to false, as in
        /// GetStateList.
        /// </summary>
        public IList<MdlMaster.BaseData> GetDistrictlistByStateId(int stateId, int dealerId, int companyId, int userId, bool flag = false)
        {
            return _otherMasterRepository.GetDistrictlistByStateId(stateId, dealerId, companyId, userId, flag);
        }

        #region Dealtype
        /// <summary>
        /// SaveDealerType
        /// </summary>
        /// <param name="dealerType"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public int SaveDealerType(MdlMaster.DealerType dealerType, int dealerId, int companyId, int userId)
        {
            // The model and the three scoping ids are passed separately, unlike the bank manager
            // or vendor saves.
            return _otherMasterRepository.SaveDealerType(dealerType, dealerId, companyId, userId);
        }

        /// <summary>
        /// GetDealerTypeList
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="filter"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<MdlMaster.DealerType> GetDealerTypeList(int pageIndex, int pageSize, string filter, int dealerId,
            int companyId, int userId, out int recordsCount)
        {
            // The paged dealer-type list. The count is set by the repository.
            return _otherMasterRepository.GetDealerTypeList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// GetDealerTypeById
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public MdlMaster.DealerType GetDealerTypeById(int id, int dealerId, int companyId, int userId)
        {
            // A single dealer-type read by id with the usual scoping ids.
            return _otherMasterRepository.GetDealerTypeById(id, dealerId, companyId, userId);
        }
        #endregion

        #region Insurance

        /// <summary>
        /// The paged insurance list with the standard scoping ids and out count.
        /// </summary>
        public IList<MdlMaster.Insurance> GetInsuranceList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _otherMasterRepository.GetInsuranceList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Only the model is passed, with no separate scoping ids.
        /// </summary>
        public int SaveInsurance(MdlMaster.Insurance insurance)
        {
            return _otherMasterRepository.SaveInsurance(insurance);
        }

        /// <summary>
        /// A read by Id alone. No dealer, company or user id is passed, unlike most single-record
        /// reads here.
        /// </summary>
        public MdlMaster.Insurance GetInsuranceById(int Id)
        {
            return _otherMasterRepository.GetInsuranceById(Id);
        }


        #endregion

        #region LeadSource

        /// <summary>
        /// Takes only paging and a filter. There are no scoping ids and no out count, so callers
        /// get no record count from this list.
        /// </summary>
        public IList<MdlMaster.LeadSource> GetLeadSourceList(int pageIndex, int pageSize, string filter)
        {
            return _otherMasterRepository.GetLeadSourceList(pageIndex, pageSize, filter);
        }

        /// <summary>
        /// Passes the model alone and returns the repository's int result.
        /// </summary>
        public int SaveLeadSource(MdlMaster.LeadSource leadSource)
        {
            return _otherMasterRepository.SaveLeadSource(leadSource);
        }

        /// <summary>
        /// A read by Id only, with no scoping ids, matching GetInsuranceById.
        /// </summary>
        public MdlMaster.LeadSource GetLeadSourceById(int Id)
        {
            return _otherMasterRepository.GetLeadSourceById(Id);
        }


        #endregion

        #region DeliveryChecklist

        /// <summary>
        /// GetDeliveryChecklistList
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="filter"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<MdlMaster.DeliveryChecklist> GetDeliveryChecklistList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // The paged checklist list. recordsCount comes straight from the repository.
            return _otherMasterRepository.GetDeliveryChecklistList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// GetDeliveryChecklistById
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public MdlMaster.DeliveryChecklist GetDeliveryChecklistById(int id, int dealerId, int companyId, int userId)
        {
            // A single checklist read by id, scoped by dealer, company and user.
            return _otherMasterRepository.GetDeliveryChecklistById(id, dealerId, companyId, userId);
        }

        /// <summary>
        /// The model travels with the three scoping ids as separate arguments.
        /// </summary>
        public int SaveDeliveryChecklist(MdlMaster.DeliveryChecklist deliveryChecklists, int dealerId, int companyId, int userId)
        {
            return _otherMasterRepository.SaveDeliveryChecklist(deliveryChecklists, dealerId, companyId, userId);
        }
        #endregion DeliveryChecklist


        #region IdType

        /// <summary>
        /// GetIdTypeList
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="filter"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<MdlMaster.IdType> GetIdTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // The paged id-type list with the usual scoping ids and out count.
            return _otherMasterRepository.GetIdTypeList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// GetIdTypeById
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public MdlMaster.IdType GetIdTypeById(int id, int dealerId, int companyId, int userId)
        {
            // A single id-type read by id with the usual scoping ids.
            return _otherMasterRepository.GetIdTypeById(id, dealerId, companyId, userId);
        }

        /// <summary>
        /// The same pattern as the checklist save: the model plus separate scoping ids.
        /// </summary>
        public int SaveIdType(MdlMaster.IdType idTypes, int dealerId, int companyId, int userId)
        {
            return _otherMasterRepository.SaveIdType(idTypes, dealerId, companyId, userId);
        }
        #endregion IdType


        /// <summary>
        /// Takes no arguments at all, so no dealer, company or user scoping reaches the repository
        /// from here.
        /// </summary>
        public IList<MdlMaster.BaseData> GetInsuranceCoverageType()
        {
            return _otherMasterRepository.GetInsuranceCoverageType();
        }

        /// <summary>
        /// The paged language list. It is distinct from the unpaged GetLanguageList overload above,
        /// which takes a flag instead.
        /// </summary>
        public IList<MdlMaster.Language> GetLanguageListNew(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _otherMasterRepository.GetLanguageListNew(pageIndex, pageSize, filter, dealerId, companyId, userId, out  recordsCount);
        }
        /// <summary>
        /// A single language read by id with the usual scoping ids.
        /// </summary>
        public MdlMaster.Language GetLanguageById(int id, int dealerId, int companyId, int userId)
        {
            return _otherMasterRepository.GetLanguageById(id, dealerId, companyId, userId);
        }

        /// <summary>
        /// The model plus separate scoping ids, returning the repository's int result.
        /// </summary>
        public int SaveLanguage(MdlMaster.Language language, int dealerId, int companyId, int userId)
        {
            return _otherMasterRepository.SaveLanguage(language, dealerId, companyId, userId);
        }

        /// <summary>
        /// Takes an admin Pincode model as its only argument. Villages are looked up from that
        /// object, with no separate scoping ids.
        /// </summary>
        public IList<MdlMaster.Village> GetVillageListByPincode(MdlAdmin.Pincode pinInfo)
        {
            return _otherMasterRepository.GetVillageListByPincode(pinInfo);
        }

        #region Department
        /// <summary>
        /// GetDepartmentList
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="filter"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<MdlMaster.Department> GetDepartmentList(int pageIndex, int pageSize, string filter, int dealerId,
            int companyId, int userId, out int recordsCount)
        {
            // The paged department list. The count is passed back from the repository.
            return _otherMasterRepository.GetDepartmentList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// GetDepartmentById
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public MdlMaster.Department GetDepartmentById(int id, int dealerId, int companyId, int userId)
        {
            // A single department read by id, scoped by dealer, company and user.
            return _otherMasterRepository.GetDepartmentById(id, dealerId, companyId, userId);
        }

        /// <summary>
        /// SaveDepartment
        /// </summary>
        /// <param name="department"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public int SaveDepartment(MdlMaster.Department department, int dealerId, int companyId, int userId)
        {
            // The model is passed with the three scoping ids, and the int result is returned
            // unchanged.
            return _otherMasterRepository.SaveDepartment(department, dealerId, companyId, userId);
        }
        #endregion

        #region Designation
        /// <summary>
        /// GetDesignationList
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="filter"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<MdlMaster.Designation> GetDesignationList(int pageIndex, int pageSize, string filter, int dealerId,
            int companyId, int userId, out int recordsCount)
        {
            // The paged designation list, the same shape as the department list.
            return _otherMasterRepository.GetDesignationList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// GetDesignationById
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public MdlMaster.Designation GetDesignationById(int id, int dealerId, int companyId, int userId)
        {
            // A single designation read by id with the usual scoping ids.
            return _otherMasterRepository.GetDesignationById(id, dealerId, companyId, userId);
        }

        /// <summary>
        /// SaveDesignation
        /// </summary>
        /// <param name="designation"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public int SaveDesignation(MdlMaster.Designation designation, int dealerId, int companyId, int userId)
        {
            // The model plus separate scoping ids, mirroring SaveDepartment.
            return _otherMasterRepository.SaveDesignation(designation, dealerId, companyId, userId);
        }
        #endregion

        /// <summary>
        /// GetDealerEmployeeList
        /// </summary>
        /// <returns></returns>
        public IList<MdlMaster.Employee> GetDealerEmployeeList()
        {
            // Takes no arguments, so no scoping ids reach the repository from here.
            return _otherMasterRepository.GetDealerEmployeeList();
        }

        /// <summary>
        /// The argument order differs from the other lists: filter first, then pageIndex, then
        /// period. There is no pageSize, scoping ids or out count.
        /// </summary>
        public IList<MdlMaster.EmployeeSalesTarget> SalesTargetGridView(string filter, int pageIndex, string period)
        {
            return _otherMasterRepository.SalesTargetGridView(filter, pageIndex, period);
        }

        /// <summary>
        /// Passes the whole list of targets in one call, as the same list instance. A single int
        /// comes back, not one per target.
        /// </summary>
        public int SaveSalesTarget(List<MdlMaster.EmployeeSalesTarget> targets)
        {
            return _otherMasterRepository.SaveSalesTarget(targets);
        }

        /// <summary>
        /// Returns a concrete List rather than an IList, and takes only the id.
        /// </summary>
        public List<MdlMaster.EmployeeSalesTarget> GetSalesTargetById(int id)
        {
            return _otherMasterRepository.GetSalesTargetById(id);

        }
    }
}

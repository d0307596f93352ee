/*
 * Master-data operations for bank managers, villages, tehsils, districts and states, references,
 * other charges, report headers and footers, vendors and suppliers, dealers and dealer types,
 * taxes, insurance, lead sources, checklists, ID types, languages, departments, designations and
 * employee sales targets. Most entities follow one pattern: a paged list that takes page index,
 * page size and filter and returns the total through out recordsCount, a get-by-id, and a save
 * that returns int. Several lists also have an unpaged overload whose bool flag defaults to false,
 * and most calls carry dealer, company and user ids.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Common;
using System.Collections.Generic;
using DealerType = Zalbevan.CDMS.BusinessModel.Master.DealerType;

namespace Zalbevan.CDMS.Service.Master
{
    public interface IOtherMasterService
    {
        /// <summary>
        /// C# makes the implementation assign out recordsCount before returning, so callers of this
        /// and the other paged lists need not initialise it.
        /// </summary>
        IList<BankManager> GetBankManagerList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Village> GetVillageList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Takes a search string as well as filter, placed just before out recordsCount.
        /// </summary>
        IList<Village> GetVillageListByTehsilId(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, string search, out int recordsCount);
        IList<Bank> GetBankList(int dealerId, int companyId);
        BankManager GetBankManagerId(int BankManagerId, int DealerId, int CompanyId, int UserId);
        int SaveBankManager(BankManager BankManager);
        /// <summary>
        /// A call with only the three ids binds to this overload with flag false; passing page
        /// index, page size and filter selects the paged overload below.
        /// </summary>
        IList<Reference> GetReferenceList(int dealerId, int companyId, int userId, bool flag = false);
        IList<Reference> GetReferenceList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// The unpaged form puts referenceId first, while the paged form below takes refID after
        /// userId.
        /// </summary>
        IList<ReferenceList> GetReferenceList_List(int referenceId, int dealerId, int companyId, int userId, bool flag = false);
        /// <summary>
        /// Selects by a code string instead of a reference id.
        /// </summary>
        IList<ReferenceList> GetReferenceList_ByCode(int dealerId, int companyId, int userId, string code);
        IList<ReferenceList> GetReferenceList_List(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int refID, out int recordsCount);
        int SaveReferenceList(ReferenceList model);
        ReferenceList GetReferenceListById(int id, int dealerId, int companyId, int userId);
        IList<OtherCharges> GetOtherChargesList(int dealerId, int companyId, int userId, bool flag = false);
        IList<OtherCharges> GetOtherChargesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        OtherCharges GetOtherChargesById(int id, int dealerId, int companyId, int userId);
        int SaveOtherCharges(OtherCharges request);
        IList<ReportHeaderFooter> GetReportHeaderFooterList(int dealerId, int companyId, int userId, bool flag = false);
        IList<ReportHeaderFooter> GetReportHeaderFooterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        ReportHeaderFooter GetReportHeaderFooterById(int id, int dealerId, int companyId, int userId);
        /// <summary>
        /// Looks up by a type string and report id, returning the same ReportHeaderFooter model as
        /// the header and footer master.
        /// </summary>
        ReportHeaderFooter GetDocumentDetails(string type, int reportid, int dealerId, int companyId, int userId);
        int SaveReportHeaderFooter(ReportHeaderFooter request);
        IList<Report> GetReportList(int dealerId, int companyId, int userId, bool flag = false);
        IList<GeneralMaster> GetListByGenId(int dealerId, int companyId, int userId, string genId);
        IList<Vendor> GetVendorList(int dealerId, int companyId, int userId, bool flag = false);
        IList<Vendor> GetVendorList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Paged but without a filter string, unlike GetSuppliersList, which filters and returns
        /// SparesGroupSupplier rows.
        /// </summary>
        IList<Vendor> GetSupplierList(int pageIndex, int pageSize, int dealerId, int companyId, int userId, out int recordsCount);
        Vendor GetVendorById(int id, int dealerId, int companyId, int userId);
        int SaveVendor(Vendor vendor);
        IList<SparesGroupSupplier> GetSuppliersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<SupplierBranchList> GetSupplierBranchList(string filter, int dealerId, int companyId, int userId);
        string GetDealerGSTNNo(int dealerId, int companyId, int userId);
        /// <summary>
        /// Unlike the other paged lists, out recordsCount comes before dealerId here, and
        /// ExcludeSameDealer is an int defaulting to 0, so positional callers must follow this
        /// order.
        /// </summary>
        IList<Dealer> GetDealerList(int pageIndex, int pageSize, string filter, int companyId, int userId, out int recordsCount, int dealerId, int ExcludeSameDealer = 0);
        IList<TaxMaster> GetTaxMasterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<TaxModule> GetTaxModulesList(int dealerId, int companyId);
        IList<TaxElement> GetTaxElementsList(int dealerId, int companyId);

        /// <summary>
        /// Takes every field as a separate scalar rather than a TaxMaster model: IsActive as a
        /// string, RetInvoice and TaxInvoice as ints, and four group strings.
        /// </summary>
        int SaveTaxMaster(int Id, int ModuleId, string EFrom, string Code, string Name,
            string IsActive, int RetInvoice, int TaxInvoice,
            string TaxModuleGroup, string TaxModuleDepGroup, string PayTypeGroup, string PayValueGroup,
            int DealerId, int CompanyId, int UserId, string ShortName, string Description);
        TaxMaster GetTaxMasterById(int TaxId, int DealerId, int CompanyId, int UserId);
        IList<HourMeterPart> GetHoursMetersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Language> GetLanguageList(int dealerId, int companyId, int userId, bool flag = false);
        IList<BaseData> GetStateList(int dealerId, int companyId, int userId, bool flag = false);
        /// <summary>
        /// Takes a list of district ids rather than a single one, plus the dealer id.
        /// </summary>
        IList<TehsilList> GetTehsilList(List<int> distictId, int dealerId);
        /// <summary>
        /// Besides the dealer, company and user ids, only a record id and a context string are
        /// passed, so the parameter types do not say which kind of record is deleted.
        /// </summary>
        int Delete(int Id, string context, int DealerId, int CompanyId, int UserId);
        /// <summary>
        /// Takes the same Vendor as SaveVendor but returns a VendorModel instead of an int.
        /// </summary>
        VendorModel SaveVendorV1(Vendor vendor);
        IList<BaseData> GetDistrictlistByStateId(int stateId, int dealerId, int companyId, int userId, bool flag = false);

        /// <summary>
        /// This save and those for delivery checklists, ID types, languages, departments and
        /// designations take dealer, company and user ids separately; the saves for bank managers,
        /// references, charges, headers, vendors, insurance and lead sources take the model alone.
        /// </summary>
        int SaveDealerType(DealerType dealerType, int dealerId, int companyId, int userId);
        IList<DealerType> GetDealerTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        DealerType GetDealerTypeById(int id, int dealerId, int companyId, int userId);
        IList<Insurance> GetInsuranceList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveInsurance(Insurance insurance);
        Insurance GetInsuranceById(int Id);
        /// <summary>
        /// Paged but returns no total count and takes no dealer, company or user ids.
        /// </summary>
        IList<LeadSource> GetLeadSourceList(int pageIndex, int pageSize, string filter);
        int SaveLeadSource(LeadSource leadSource);
        LeadSource GetLeadSourceById(int Id);


        IList<DeliveryChecklist> GetDeliveryChecklistList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        DeliveryChecklist GetDeliveryChecklistById(int id, int dealerId, int companyId, int userId);
        int SaveDeliveryChecklist(DeliveryChecklist deliveryChecklists, int dealerId, int companyId, int userId);
        IList<IdType> GetIdTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IdType GetIdTypeById(int id, int dealerId, int companyId, int userId);
        int SaveIdType(IdType idTypes, int dealerId, int companyId, int userId);

        IList<BaseData> GetInsuranceCoverageType();
        /// <summary>
        /// The paged language list, alongside the unpaged GetLanguageList with its flag.
        /// </summary>
        IList<Language> GetLanguageListNew(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Language GetLanguageById(int id, int dealerId, int companyId, int userId);
        int SaveLanguage(Language language, int dealerId, int companyId, int userId);

        /// <summary>
        /// Village lookup driven by a Pincode object instead of scalar ids.
        /// </summary>
        IList<Village> GetVillageListByPincode(Pincode pinInfo);

        IList<Department> GetDepartmentList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Department GetDepartmentById(int id, int dealerId, int companyId, int userId);
        int SaveDepartment(Department department, int dealerId, int companyId, int userId);

        IList<Designation> GetDesignationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Designation GetDesignationById(int id, int dealerId, int companyId, int userId);
        int SaveDesignation(Designation designation, int dealerId, int companyId, int userId);

        IList<Employee> GetDealerEmployeeList();
        /// <summary>
        /// The filter comes first, then pageIndex, with no page size and a period string.
        /// </summary>
        IList<EmployeeSalesTarget> SalesTargetGridView(string filter, int pageIndex, string period);
        /// <summary>
        /// Saves a whole list of targets in one call; GetSalesTargetById likewise returns a list
        /// for a single id.
        /// </summary>
        int SaveSalesTarget(List<EmployeeSalesTarget> targets);
        List<EmployeeSalesTarget> GetSalesTargetById(int id);
    }
}

/*
 * Declares the data access behind the master-data screens as method signatures only. Most record
 * kinds get a group of members: a paged list taking pageIndex, pageSize and a filter with an out
 * count, a get-by-id, and a save returning an int. Most members also take dealerId, companyId and
 * userId. A few kinds add an unpaged list overload with an optional flag. DealerType is aliased to
 * the Master namespace's type, so the name stays fixed even though the Admin namespace is imported
 * as well.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Admin;
using DealerType = Zalbevan.CDMS.BusinessModel.Master.DealerType;

namespace Zalbevan.CDMS.Repository.Contracts.Master
{
    /// <summary>
    /// Master-data screens: banks, villages, references, vendors, taxes, dealer types and the like.
    /// </summary>
    public interface IOtherMasterRepository
    {
        /// <summary>
        /// recordsCount is an out parameter, so every implementation must assign it on each path
        /// before returning.
        /// </summary>
        IList<BankManager> GetBankManagerList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Village> GetVillageList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Like GetVillageList but with a second string, search, after userId; filter and search
        /// are both strings, so swapping them by position still compiles.
        /// </summary>
        IList<Village> GetVillageListByTehsilId(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId,string search, out int recordsCount);
        IList<Bank> GetBankList(int dealerId, int companyId);
        int SaveBankManager(BankManager request);
        BankManager GetBankManagerId(int BankmanagerId, int DealerId, int CompanyId, int UserId);
        /// <summary>
        /// A call with three ints and no out argument binds to this overload, with flag taking
        /// false; the paged overload is chosen only when pageIndex, pageSize, filter and an out
        /// count are passed.
        /// </summary>
        IList<Reference> GetReferenceList(int dealerId, int companyId, int userId, bool flag = false);
        IList<Reference> GetReferenceList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Here the reference id comes first; in the paged overload it is refID, placed after
        /// userId, so switching between the two means reordering the arguments.
        /// </summary>
        IList<ReferenceList> GetReferenceList_List(int referenceId,int dealerId, int companyId, int userId, bool flag = false);
        IList<ReferenceList> GetReferenceList_ByCode(int dealerId, int companyId, int userId,string Code);
        IList<ReferenceList> GetReferenceList_List(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int refID, out int recordsCount);
        int SaveReferenceList(ReferenceList request);
        ReferenceList GetReferenceListById(int id, int dealerId, int companyId, int userId);
        IList<OtherCharges> GetOtherChargesList(int dealerId, int companyId, int userId, bool flag = false);
        IList<OtherCharges> GetOtherChargesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        OtherCharges GetOtherChargesById(int id, int dealerId, int companyId, int userId);
        int SaveOtherCharges(OtherCharges charge);
        IList<ReportHeaderFooter> GetReportHeaderFooterList(int dealerId, int companyId, int userId, bool flag = false);
        IList<ReportHeaderFooter> GetReportHeaderFooterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        ReportHeaderFooter GetReportHeaderFooterById(int id, int dealerId, int companyId, int userId);
        /// <summary>
        /// Looks a header/footer up by a type string and a report id, not by its own id as
        /// GetReportHeaderFooterById does.
        /// </summary>
        ReportHeaderFooter GetDocumentDetails(string type, int reportid, int dealerId, int companyId, int userId);
        int SaveReportHeaderFooter(ReportHeaderFooter reportHeaderFooter);
        IList<Report> GetReportList(int dealerId, int companyId, int userId, bool flag = false);
        IList<GeneralMaster> GetListByGenId(int dealerId, int companyId, int userId, string genId);
        IList<Vendor> GetVendorList(int dealerId, int companyId, int userId, bool flag = false);
        IList<Vendor> GetVendorList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Unlike the paged GetVendorList, this takes no filter string.
        /// </summary>
        IList<Vendor> GetSupplierList(int pageIndex, int pageSize, int dealerId, int companyId, int userId, out int recordsCount);
        Vendor GetVendorById(int id, int dealerId, int companyId, int userId);
        int SaveVendor(Vendor vendor);
        IList<SparesGroupSupplier> GetSuppliersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<SupplierBranchList> GetSupplierBranchList(string filter, int dealerId, int companyId, int userId);
        string GetDealerGSTNNo(int dealerId, int companyId, int userId);
        IList<TaxMaster> GetTaxMasterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<TaxModule> GetTaxModulesList(int dealerId, int companyId);
        IList<TaxElement> GetTaxElementsList(int dealerId, int companyId);
        /// <summary>
        /// The tax record goes in as separate values rather than one object; IsActive and the
        /// module, payment type and value groups are passed as strings.
        /// </summary>
        int SaveTaxMaster(int Id, int ModuleId, string EFrom, string Code, string Name, string IsActive, int RetInvoice, int TaxInvoice, string TaxModuleGroup, string TaxModuleDepGroup, string PayTypeGroup, string PayValueGroup, int DealerId, int CompanyId, int UserId, string ShortName, string Description);
        TaxMaster GetTaxMasterById(int TaxId, int DealerId, int CompanyId, int UserId);
        IList<HourMeterPart> GetHoursMetersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Language> GetLanguageList(int dealerId, int companyId, int userId, bool flag = false);
        IList<BaseData> GetStateList(int dealerId, int companyId, int userId, bool flag = false);
        /// <summary>
        /// Takes a list of district ids, so tehsils for several districts come from one call,
        /// scoped by dealerId alone.
        /// </summary>
        IList<TehsilList> GetTehsilList(List<int> distictId, int dealerId);
        /// <summary>
        /// A single delete taking an id and a context string instead of a typed entity, so the
        /// context value a caller passes has to be one the implementation handles.
        /// </summary>
        int Delete(int Id, string context, int dealerid, int companyId, int userid);
        /// <summary>
        /// Returns a VendorModel rather than the int that SaveVendor returns.
        /// </summary>
        VendorModel SaveVendorV1(Vendor vendor);
        IList<BaseData> GetDistrictlistByStateId(int stateId, int dealerId, int companyId, int userId, bool flag = false);
        /// <summary>
        /// Like the saves for delivery checklists, id types, languages, departments and
        /// designations, this one takes dealerId, companyId and userId beside the entity, unlike
        /// SaveVendor or SaveBankManager.
        /// </summary>
        int SaveDealerType(DealerType dealerType, int dealerId, int companyId, int userId);
        IList<DealerType> GetDealerTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        DealerType GetDealerTypeById(int id, int dealerId, int companyId, int userId);
        /// <summary>
        /// The out parameter is named totalRecords here, not recordsCount; that matters only to
        /// callers using named arguments.
        /// </summary>
        IList<Insurance> GetInsuranceList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int totalRecords);
        int SaveInsurance(Insurance insurance);
        /// <summary>
        /// Takes the id alone, with no dealer, company or user scope; the lead source members below
        /// do the same, and their list has no out count.
        /// </summary>
        Insurance GetInsuranceById(int Id);
        IList<LeadSource> GetLeadSourceList(int pageIndex, int pageSize, string filter);
        int SaveLeadSource(LeadSource leadSource);
        LeadSource GetLeadSourceById(int id);
        IList<DeliveryChecklist> GetDeliveryChecklistList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        DeliveryChecklist GetDeliveryChecklistById(int id, int dealerId, int companyId, int userId);
        int SaveDeliveryChecklist(DeliveryChecklist deliveryChecklists, int dealerId, int companyId, int userId);
        IList<IdType> GetIdTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IdType GetIdTypeById(int id, int dealerId, int companyId, int userId);
        int SaveIdType(IdType idType, int dealerId, int companyId, int userId);
        IList<BaseData> GetInsuranceCoverageType();
        IList<Language> GetLanguageListNew(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Language GetLanguageById(int id, int dealerId, int companyId, int userId);
        int SaveLanguage(Language language, int dealerId, int companyId, int userId);
        /// <summary>
        /// Takes a Pincode object rather than a code string.
        /// </summary>
        IList<Village> GetVillageListByPincode(Pincode pinInfo);
        IList<Department> GetDepartmentList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Department GetDepartmentById(int id, int dealerId, int companyId, int userId);
        int SaveDepartment(Department department, int dealerId, int companyId, int userId);
        IList<Designation> GetDesignationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Designation GetDesignationById(int admReferenceListId, int dealerId, int companyId, int userId);
        int SaveDesignation(Designation designation, int dealerId, int companyId, int userId);
        /// <summary>
        /// Takes no parameters, so no paging or scoping values reach the implementation.
        /// </summary>
        IList<Employee> GetDealerEmployeeList();
        /// <summary>
        /// The filter comes before pageIndex, the reverse of the paged lists above; there is no
        /// pageSize, and period is a string.
        /// </summary>
        IList<EmployeeSalesTarget> SalesTargetGridView(string filter, int pageIndex, string period);
        /// <summary>
        /// Saves a batch of targets in one call and returns one int; GetSalesTargetById, by
        /// contrast, returns a list for a single id.
        /// </summary>
        int SaveSalesTarget(List<EmployeeSalesTarget> targets);
        List<EmployeeSalesTarget> GetSalesTargetById(int Id);
    }
}

/*
 * Declares the data-access contract for a large set of reference records, including blocks,
 * districts, tehsils, villages, employees, campaign settings, finance schemes and lookups. Most
 * record types follow one pattern: an unpaged list scoped by dealerId and companyId, a paged list
 * that also reports a count through an out parameter, a fetch by id, and a Save that takes the
 * whole model and returns an int. The interface holds no state. Callers may invoke its methods in
 * any order, and any sequencing belongs to the implementation.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.Repository.Contracts.Master
{
    public interface IPreSalesMasterRepository
    {
        /// <summary>
        /// Optional values such as flag = false are compiled into each call from the interface
        /// declaration. A call through IPreSalesMasterRepository therefore gets false here even if
        /// an implementing class declares another default. GetBlockList(1, 2) binds to this
        /// overload.
        /// </summary>
        IList<Block> GetBlockList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// This is the paged shape reused by many types below: pageIndex, pageSize, a filter, the
        /// scope ids and userId, then an out int. Every implementation must assign recordsCount
        /// before returning, as C# requires of out parameters.
        /// </summary>
        IList<Block> GetBlockList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// By-id lookups for blocks, districts, posts, tehsils and villages take userId as well as
        /// the dealer and company scope.
        /// </summary>
        Block GetBlockById(int blockId, int dealerId, int companyId, int userId);
        int SaveBlock(Block block);

        /// <summary>
        /// The optional stateId comes before flag, so GetDistrictList(1, 2, true) does not compile.
        /// Pass a flag with a named argument, as in GetDistrictList(1, 2, flag: true).
        /// </summary>
        IList<District> GetDistrictList(int dealerId, int companyId, int stateId = 0, bool flag = false);
        IList<District> GetDistrictList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        District GetDistrictById(int districtId, int dealerId, int companyId, int userId);
        int SaveDistrict(District district);

        IList<State> GetStateList(int dealerId, int companyId, int userId, string context);
        /// <summary>
        /// This third overload is told apart by the string context. GetDistrictList(1, 2, 3, "x")
        /// binds here with stateId 0. GetDistrictList(1, 2, 3) binds to the earlier overload with
        /// stateId 3, not userId 3.
        /// </summary>
        IList<District> GetDistrictList(int dealerId, int companyId, int userId, string context, int stateId = 0);

        IList<Post> GetPostList(int dealerId, int companyId, bool flag = false);
        IList<Post> GetPostList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Post GetPostById(int postId, int dealerId, int companyId, int userId);
        int SavePost(Post post);

        /// <summary>
        /// The tehsil list narrows by an optional districtId placed before flag, matching the
        /// district overload's argument rules.
        /// </summary>
        IList<Tehsil> GetTehsilList(int dealerId, int companyId, int districtId = 0, bool flag = false);
        IList<Tehsil> GetTehsilList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Tehsil GetTehsilById(int tehsilId, int dealerId, int companyId, int userId);
        int SaveTehsil(Tehsil tehsil);
        /// <summary>
        /// Unlike the other tehsil methods, this takes only a district id and no dealer or company
        /// scope.
        /// </summary>
        IList<Tehsil> GetTehsilDDL(int DistrictId);

        /// <summary>
        /// The unpaged village list narrows by tehsilId. The paged, tehsil-specific variant is
        /// GetTehsilVillageList below.
        /// </summary>
        IList<Village> GetVillageList(int dealerId, int companyId, int tehsilId = 0, bool flag = false);
        IList<Village> GetVillageList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Village GetVillageById(int villageId, int dealerId, int companyId, int userId);
        int SaveVillage(Village village);

        /// <summary>
        /// These four types expose only an unpaged list here, with no paged, by-id or save method
        /// in this contract.
        /// </summary>
        IList<TractorUsage> GetTractorUsageList(int dealerId, int companyId, bool flag = false);
        IList<Question> GetQuestionList(int dealerId, int companyId, bool flag = false);
        IList<Customer> GetCustomerList(int dealerId, int companyId, bool flag = false);
        IList<SaleMode> GetSaleModeList(int dealerId, int companyId, bool flag = false);

        IList<Employee> GetEmployeeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// This lookup takes no userId, unlike the by-id methods for the location types above.
        /// </summary>
        Employee GetEmployeeById(int employeeId, int dealerId, int companyId);
        /// <summary>
        /// This overload is chosen by a string first argument. GetEmployeeList("X", 2) binds here,
        /// while GetEmployeeList(1, 2) binds to the dealerId overload on the next line.
        /// </summary>
        IList<Employee> GetEmployeeList(string roleCode, int companyId, bool flag = false);
        IList<Employee> GetEmployeeList(int dealerId, int companyId, bool flag = false);
        IList<BaseData> GetDesignationList(int dealerId, int companyId, bool flag = false);
        IList<BaseData> GetEmployeeRole(int dealerId, int companyId);
        int SaveEmployee(Employee employee);
        /// <summary>
        /// All four parameters are int, so swapping branchId and employeeId still compiles. Keep
        /// the order dealer, company, branch, employee.
        /// </summary>
        IList<Employee> GetDealerSalesManagers(int dealerId, int companyId, int branchId, int employeeId);
        IList<BaseData> GetDealerBranchList(int dealerId, int companyId);
        IList<CommissionAgent> GetCommissionAgentList(int dealerId, int companyId, bool flag = false);
        IList<BuyerType> GetBuyerTypeList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// Here the paged filter is an int salesman in place of a string filter.
        /// </summary>
        IList<VillageSalesmanRelation> GetVillageSalesmanRelationList(int pageIndex, int pageSize, int salesman, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// The unpaged relation list is keyed by employeeId in the third position, where other
        /// unpaged lists take a flag.
        /// </summary>
        IList<VillageSalesmanRelation> GetVillageSalesmanRelationList(int dealerId, int companyId, int employeeId);
        VillageSalesmanRelation GetVillageSalesmanRelationById(int villageSalesmanRelationId, int dealerId, int companyId);
        int SaveVillageSalesmanRelation(VillageSalesmanRelation villageSalesmanRelation);
        IList<Tehsil> GetDealerTehsilList(int dealerId, int companyId);
        /// <summary>
        /// The paged village list adds tehsilid between the string filter and the scope ids.
        /// </summary>
        IList<Village> GetTehsilVillageList(int pageIndex, int pageSize, string filter, int tehsilid, int dealerId, int companyId, int userId, out int recordsCount);
        IList<FinanceInstitution> GetFinanceInstitutionList(int dealerId, int companyId, bool flag = false);

        FinanceInstitution GetFinanceInstitutionById(int financeInstitutionId, int dealerId, int companyId);
        int SaveFinanceInstitution(FinanceInstitution financeInstitution);
        IList<FinanceMode> GetFinanceModeList(int dealerId, int companyId, bool flag = false);
        
        /// <summary>
        /// This by-id lookup takes no userId. The paged finance-mode methods are declared under
        /// other names further down.
        /// </summary>
        FinanceMode GetFinanceModeById(int financeModeId, int dealerId, int companyId);

        IList<ConsumerDurable> GetConsumerDurableList(int dealerId, int companyId, bool flag = false);
        IList<ConsumerDurable> GetConsumerDurableList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        ConsumerDurable GetConsumerDurableById(int consumerDurableId, int dealerId, int companyId, int userId);
        int SaveConsumerDurable(ConsumerDurable consumerDurable);
        IList<SalesmanAgentDiaryGroup> GetSalesmanAgentDiaryGroupList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// The diary-group and diary lookups put the record id last. Because every argument is int,
        /// calling them in the id-first order used elsewhere compiles but passes the id as
        /// dealerId.
        /// </summary>
        SalesmanAgentDiaryGroup GetSalesmanAgentDiaryGroupById(int dealerId, int companyId, int salesmanAgentDiaryGroupId);
        int SaveSalesmanAgentDiaryGroup(SalesmanAgentDiaryGroup salesmanAgentDiaryGroup);
        IList<SalesmanAgentDiary> GetSalesmanAgentDiaryList(int dealerId, int companyId, bool flag = false);
        SalesmanAgentDiary GetSalesmanAgentDiaryById(int dealerId, int companyId, int salesmanAgentDiaryId);
        int SaveSalesmanAgentDiary(SalesmanAgentDiary salesmanAgentDiary);

        IList<EnquiryAlternateCustomer> GetEnquiryAlternateCustomerList(int dealerId, int companyId);
        /// <summary>
        /// The record id comes last here too, after dealerId and companyId.
        /// </summary>
        EnquiryAlternateCustomer GetEnquiryAlternateCustomerById(int dealerId, int companyId, int enquiryAlternateCustomerId);
        /// <summary>
        /// This paged list filters by an int enquiry.
        /// </summary>
        IList<EnquiryAlternateCustomer> GetEnquiryAlternateCustomerList(int pageIndex, int pageSize, int enquiry, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveEnquiryAlternateCustomer(EnquiryAlternateCustomer EnquiryAlternateCustomer);
        /// <summary>
        /// The admin-prefixed names take the same positions as dealerId and companyId in other
        /// unpaged lists.
        /// </summary>
        IList<CampaignCategory> GetCampaignCategoryList(int adminDealerId, int adminCompanyId);
        int SaveCampaignCategory(CampaignCategory campaignCategoryModel);
        /// <summary>
        /// Campaign categories filter their paged list by an int group.
        /// </summary>
        IList<CampaignCategory> GetCampaignCategoryList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount);
        CampaignCategory GetCampaignCategoryById(int campaignCategoryId, int dealerId, int companyId, int userId);
        IList<CampaignType> GetCampaignTypeList(int adminDealerId, int adminCompanyId);
        IList<CampaignType> GetCampaignTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        CampaignType GetCampaignTypeById(int campaignTypeId, int dealerId, int companyId, int userId);
        int SaveCampaignType(CampaignType campaignTypeModel);
        IList<FollowupType> GetListFollowupType(int dealerId, int companyId);
        int SaveFollowupType(FollowupType followupTypeModel);
        FollowupType GetFollowupTypeById(int followupTypeId, int dealerId, int companyId, int userId);
        IList<FollowupType> GetFollowupTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<InfluencerClassification> GetInfluencerClassificationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveInfluencerClassification(InfluencerClassification influencerTypeModel);
        /// <summary>
        /// Named arguments on calls through this interface must use these exact spellings, such as
        /// DealerId: 1, because C# resolves names against the declared signature.
        /// </summary>
        InfluencerClassification GetInfluencerClassificationById(int InfluencerId, int DealerId, int CompanyId, int UserId);

        IList<CampaignOrganizer> GetCampaignOrganizerList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveCampaignOrganizer(CampaignOrganizer CampaignOrganizerModel);
        /// <summary>
        /// Despite the Id suffix, this returns the whole CampaignOrganizer. The impact-area,
        /// reason, budget, crop and decision-reason lookups follow the same pattern.
        /// </summary>
        CampaignOrganizer GetCampaignOrganizerId(int COrgId, int DealerId, int CompanyId, int UserId);

        IList<CampaignImpactArea> GetCampaignImpactAreaList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveCampaignImpactArea(CampaignImpactArea CampaignImpactAreaModel);
        CampaignImpactArea GetCampaignImpactAreaId(int CImpAreaId, int DealerId, int CompanyId, int UserId);

        IList<CampaignReason> GetCampaignReasonList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveCampaignReason(CampaignReason CampaignReasonModel);
        CampaignReason GetCampaignReasonId(int CReasonId, int DealerId, int CompanyId, int UserId);

        IList<CampaignBudget> GetCampaignBudgetList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveCampaignBudget(CampaignBudget CampaignBudgetModel);
        CampaignBudget GetCampaignBudgetId(int CBudgetId, int DealerId, int CompanyId, int UserId);

        IList<Crop> GetCropList(int adminDealerId, int adminCompanyId, bool flag = false);
        IList<Crop> GetCropList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveCrop(Crop CropModel);
        Crop GetCropId(int CropId, int DealerId, int CompanyId, int UserId);

        IList<DecisionReason> GetDecisionReasonList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveDecisionReason(DecisionReason DecisionReasonModel);
        DecisionReason GetDecisionReasonId(int DecisionReasonId, int DealerId, int CompanyId, int UserId);

        /// <summary>
        /// The paged finance-mode list uses a Page suffix, and its by-id companion is
        /// GetNewFinanceModeId. Both are separate members from GetFinanceModeList and
        /// GetFinanceModeById above.
        /// </summary>
        IList<FinanceMode> GetFinanceModeListPage(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveFinanceMode(FinanceMode FinanceModeModel);
        FinanceMode GetNewFinanceModeId(int FinanceModeId, int DealerId, int CompanyId, int UserId);

        /// <summary>
        /// This second finance-institution set filters by an int. It saves and reads through
        /// New-named members that sit alongside the earlier SaveFinanceInstitution and
        /// GetFinanceInstitutionById.
        /// </summary>
        IList<FinanceInstitution> GetNewFinanceInstitutionList(int pageIndex, int pageSize, int filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveFinanceInstitutionNew(FinanceInstitution FinanceInstitutionModel);
        FinanceInstitution GetFinanceInstitutionNewById(int FinanceInstId, int DealerId, int CompanyId, int UserId);

        IList<FinanceDocumentGroup> GetFinanceDocumentGroupList(int dealerId, int companyId, bool flag = false);
        IList<FinanceDocumentGroup> GetFinanceDocumentGroupListPage(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveFinanceDocumentGroup(FinanceDocumentGroup SaveFinanceDocumentGroupModel);
        FinanceDocumentGroup GetFinanceDocumentGroupById(int FinanceDocGroupId, int DealerId, int CompanyId, int UserId);

        IList<FinanceDocument> GetFinanceDocumentList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// Finance documents filter their paged list by an int, while document groups use a string
        /// filter.
        /// </summary>
        IList<FinanceDocument> GetFinanceDocumentListPage(int pageIndex, int pageSize, int filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveFinanceDocument(FinanceDocument FinanceDocumentModel);
        FinanceDocument GetFinanceDocumentById(int FinanceDocId, int DealerId, int CompanyId, int UserId);

        int SaveCampaignMode(CampaignMode campaignModeModel);
        IList<CampaignMode> GetCampaignModeList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount);
        CampaignMode GetCampaignModeById(int campaignModeId, int dealerId, int companyId, int userId);

        /// <summary>
        /// The unpaged route list takes userId and has no flag.
        /// </summary>
        IList<Route> GetRoutesList(int dealerId, int companyId, int userId);
        IList<Route> GetRoutesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveRoute(Route route);
        Route GetRouteById(int routeId, int dealerId, int companyId, int userId);

        /// <summary>
        /// Banks, lookups and lookup details each have one list method taking an id plus scope.
        /// Save is their only other member.
        /// </summary>
        IList<Bank> GetBankList(int id, int dealerId, int companyId);
        int SaveBank(Bank request);

        IList<Lookup> GetLookupList(int id, int dealerId, int companyId);
        int SaveLookup(Lookup request);

        /// <summary>
        /// Details are listed by their own id and the parent lookupId.
        /// </summary>
        IList<LookupDetails> GetLookupDetailsList(int id, int lookupId, int dealerId, int companyId);
        int SaveLookupDetails(LookupDetails request);

        IList<SalesCertificate> GetSalesCertificateList(int dealerId, int companyId, bool flag = false);
        int SaveSalesCertificate(SalesCertificate request);
        IList<SalesCertificate> GetSalesCertificateList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// This by-id lookup takes no userId.
        /// </summary>
        SalesCertificate GetSalesCertificateById(int salesCertificateId, int dealerId, int companyId);

        IList<FinanceScheme> GetFinanceSchemeList(int dealerId, int companyId, bool flag = false);
        IList<FinanceScheme> GetFinanceSchemeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        FinanceScheme GetFinanceSchemeById(int financeSchemeId, int dealerId, int companyId, int userId);
        int SaveFinanceScheme(FinanceScheme financeScheme);
        /// <summary>
        /// The batch saves take a whole list and report a single int for the batch.
        /// </summary>
        int SaveFinanceSchemeVillages(IList<FinanceSchemeVillage> financeSchemeVillages);
        int SaveFinanceSchemeCheckLists(IList<FinanceSchemeCheckList> financeSchemeCheckLists);
        /// <summary>
        /// Scheme villages and checklists are read back by financeSchemeId, matching the batch
        /// saves above.
        /// </summary>
        IList<FinanceSchemeVillage> GetFinanceSchemeVillageList(int financeSchemeId, int dealerId, int companyId);
        IList<FinanceSchemeCheckList> GetFinanceSchemeCheckLists(int financeSchemeId, int dealerId, int companyId);

        IList<BaseData> GetFinanceSchemeMileStoneList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// This returns a string resolved from an employee id and a mobile number. It takes no
        /// dealer or company scope.
        /// </summary>
        string GetEmployeeDealer(int employeeId, string mobileNo);
        /// <summary>
        /// Role and designation lists can narrow by a userrole string passed before the optional
        /// flag.
        /// </summary>
        IList<BaseData> GetEmployeeRoleByUserRole(int dealerId, int companyId,string userrole);

        IList<BaseData> GetDesignationListByUserRole(int dealerId, int companyId,string userrole, bool flag = false);

        IList<BaseData> GetLanguages(int dealerId, int companyId, string userrole, bool flag = false);

        /// <summary>
        /// OEM employees reuse the Employee model but have their own save, role list, lookup and
        /// paged list, separate from the dealer employee methods.
        /// </summary>
        int SaveOemEmployee(Employee employee);
        IList<BaseData> GetOemEmployeeRoles(int companyId);
        Employee GetOemEmployeeById(int employeeId, int dealerId, int companyId);
        IList<Employee> GetOemEmployeeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// This method is scoped only by roleId.
        /// </summary>
        IList<BaseData> GetParentEmployeesByRole(int roleId);
        /// <summary>
        /// It has the same parameters as GetOemEmployeeById, so the compiler cannot choose between
        /// them; callers pick one by name.
        /// </summary>
        Employee GetOemEmployeeWithCredentialsById(int employeeId, int dealerId, int companyId);

        /// <summary>
        /// Blood groups come back as BaseData, scoped by dealer and company.
        /// </summary>
        IList<BaseData> GetBloodGroups(int dealerId, int companyId);
    }
}

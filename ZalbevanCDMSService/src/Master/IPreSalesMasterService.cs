/*
 * Declares the contract for pre-sales master data: finance modes, institutions, documents and
 * schemes, campaign lookups, geography from state down to village, employees, and
 * salesman-to-village assignments. Many entities follow one pattern: an unpaged list with an
 * optional flag, a paged list reporting a count through an out parameter, a by-id fetch, and a
 * Save returning int. Parameter order, filter type and the presence of userId vary from entity to
 * entity, so each signature has to be read on its own. A finance scheme is written through
 * separate calls for the scheme, its villages and its checklists, and its children are read back
 * by scheme id.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel;

namespace Zalbevan.CDMS.Service.Master
{
    /// <summary>
    /// Several entities have two parallel sets of members under different names, for example
    /// SaveFinanceInstitution and SaveFinanceInstitutionNew. Nothing in the contract links the two
    /// sets, so an implementation must provide both.
    /// </summary>
    public interface IPreSalesMasterService
    {
        // FinanceMode
        IList<FinanceMode> GetFinanceModeList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// The id comes first, followed by dealerId and companyId, with no userId.
        /// GetNewFinanceModeId further down also returns a FinanceMode but takes userId.
        /// </summary>
        FinanceMode GetFinanceModeById(int financeModeId, int dealerId, int companyId);

        // FinanceInstitution
        IList<FinanceInstitution> GetFinanceInstitutionList(int dealerId, int companyId, bool flag = false);
        FinanceInstitution GetFinanceInstitutionById(int financeInstitutionId, int dealerId, int companyId);
        /// <summary>
        /// SaveFinanceInstitutionNew below takes the same FinanceInstitution type, so both entry
        /// points must be implemented separately.
        /// </summary>
        int SaveFinanceInstitution(FinanceInstitution financeInstitution);

        // ConsumerDurable
        IList<ConsumerDurable> GetConsumerDurableList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// The paged overload takes userId while the unpaged one does not. The two are told apart
        /// by arity and the out parameter.
        /// </summary>
        IList<ConsumerDurable> GetConsumerDurableList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        ConsumerDurable GetConsumerDurableById(int consumerDurableId, int dealerId, int companyId, int userId);
        int SaveConsumerDurable(ConsumerDurable consumerDurable);

        // SalesmanAgentDiaryGroup
        IList<SalesmanAgentDiaryGroup> GetSalesmanAgentDiaryGroupList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// Unlike most ById members here, the id comes last, after dealerId and companyId. All
        /// three are int, so passing them in the usual id-first order still compiles.
        /// </summary>
        SalesmanAgentDiaryGroup GetSalesmanAgentDiaryGroupById(int dealerId, int companyId, int salesmanAgentDiaryGroupId);
        int SaveSalesmanAgentDiaryGroup(SalesmanAgentDiaryGroup salesmanAgentDiaryGroup);

        // SalesmanAgentDiary
        IList<SalesmanAgentDiary> GetSalesmanAgentDiaryList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// The id again comes last, as in the diary group lookup above.
        /// </summary>
        SalesmanAgentDiary GetSalesmanAgentDiaryById(int dealerId, int companyId, int salesmanAgentDiaryId);
        int SaveSalesmanAgentDiary(SalesmanAgentDiary salesmanAgentDiary);

        // TractorUsage
        IList<TractorUsage> GetTractorUsageList(int dealerId, int companyId, bool flag = false);

        // Question
        IList<Question> GetQuestionList(int dealerId, int companyId, bool flag = false);

        // Customer
        IList<Customer> GetCustomerList(int dealerId, int companyId, bool flag = false);

        // SaleMode
        IList<SaleMode> GetSaleModeList(int dealerId, int companyId, bool flag = false);

        // Designation
        IList<BaseData> GetDesignationList(int dealerId, int companyId, bool flag = false);

        IList<Employee> GetEmployeeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Takes no userId, unlike most other ById members in this contract.
        /// </summary>
        Employee GetEmployeeById(int employeeId, int dealerId, int companyId);
        /// <summary>
        /// This overload is told apart from the next one by the type of its first argument. A
        /// string picks the roleCode variant and an int picks the dealerId variant; both share
        /// companyId and the optional flag.
        /// </summary>
        IList<Employee> GetEmployeeList(string roleCode, int companyId, bool flag = false);
        IList<Employee> GetEmployeeList(int dealerId, int companyId, bool flag = false);
        int SaveEmployee(Employee employee);

        /// <summary>
        /// Returns roles as BaseData rather than as a dedicated type.
        /// </summary>
        IList<BaseData> GetEmployeeRole(int dealerId, int companyId);

        /// <summary>
        /// Narrows by branchId and employeeId in addition to dealer and company.
        /// </summary>
        IList<Employee> GetDealerSalesManagers(int dealerId, int companyId, int branchId, int employeeId);
        IList<BaseData> GetDealerBranchList(int dealerId, int companyId);

        //CommissionAgent
        IList<CommissionAgent> GetCommissionAgentList(int dealerId, int companyId, bool flag = false);

        //Block
        IList<Block> GetBlockList(int dealerId, int companyId, bool flag = false);
        IList<Block> GetBlockList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Block GetBlockById(int blockId, int dealerId, int companyId, int userId);
        int SaveBlock(Block block);

        //Distict
        IList<District> GetDistrictList(int dealerId, int companyId, int stateId = 0, bool flag = false);
        IList<District> GetDistrictList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        District GetDistrictById(int districtId, int dealerId, int companyId, int userId);
        int SaveDistrict(District district);

        /// <summary>
        /// Callers that omit context get its default string value.
        /// </summary>
        IList<State> GetStateList(int dealerId, int companyId, int userId, string context = "ST");
        /// <summary>
        /// A second district list beside GetDistrictList. It adds userId and a context string, and
        /// its stateId comes last.
        /// </summary>
        IList<District> GetDistrictListddl(int dealerId, int companyId, int userId, string context = "DT", int stateId = 0);

        //Posts
        IList<Post> GetPostList(int dealerId, int companyId, bool flag = false);
        IList<Post> GetPostList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Post GetPostById(int postId, int dealerId, int companyId, int userId);
        int SavePost(Post post);

        //Tehsil
        IList<Tehsil> GetTehsilList(int dealerId, int companyId, int districtId = 0, bool flag = false);
        IList<Tehsil> GetTehsilList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        Tehsil GetTehsilById(int tehsilId, int dealerId, int companyId, int userId);
        int SaveTehsil(Tehsil tehsil);

        /// <summary>
        /// Takes only DistrictId, with no dealer or company scoping.
        /// </summary>
        IList<Tehsil> GetTehsilDDL(int DistrictId);

        //Village
        IList<Village> GetVillageList(int dealerId, int companyId, int tehsilId = 0, bool flag = false);
        IList<Village> GetVillageList(int pageIndex, int pageSize, string filter, int dealerId, int companyId,int userId, out int recordsCount);
        Village GetVillageById(int villageId, int dealerId, int companyId, int userId);
        int SaveVillage(Village village);

        //BuyerTypes
        IList<BuyerType> GetBuyerTypeList(int dealerId, int companyId, bool flag = false);

        #region CampaignType
        CampaignType GetCampaignTypeById(int campaignTypeId, int dealerId, int companyId, int userId);
        /// <summary>
        /// The parameters are named adminDealerId and adminCompanyId, but as plain ints they bind
        /// by position like dealerId and companyId elsewhere.
        /// </summary>
        IList<CampaignType> GetCampaignTypeList(int adminDealerId,int adminCompanyId);
        IList<CampaignType> GetCampaignTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveCampaignType(CampaignType campaignTypeModel);
        #endregion

        #region CampaignCategory
        IList<CampaignCategory> GetCampaignCategoryList(int adminDealerId, int adminCompanyId);

        int SaveCampaignCategory(CampaignCategory campaignCategoryModel);
        /// <summary>
        /// Like the policy group lists, this paged list takes an int group rather than a string
        /// filter.
        /// </summary>
        IList<CampaignCategory> GetCampaignCategoryList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount);

        CampaignCategory GetCampaignCategoryById(int campaignCategoryId, int dealerId, int companyId, int userId);
        #endregion


        #region CampaignMode
        /// <summary>
        /// This region also holds the FollowupType members. GetListFollowupType is the unpaged
        /// list, and GetFollowupTypeList below is the paged one.
        /// </summary>
        IList<FollowupType> GetListFollowupType(int dealerId, int companyId);
        int SaveFollowupType(FollowupType followupTypeModel);
        FollowupType GetFollowupTypeById(int followupTypeId, int dealerId, int companyId, int userId);

        IList<FollowupType> GetFollowupTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        /// <summary>
        /// CampaignMode has a save, a paged list and a by-id fetch here, but no unpaged list.
        /// </summary>
        int SaveCampaignMode(CampaignMode campaignModeModel);

        IList<CampaignMode> GetCampaignModeList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount);

        CampaignMode GetCampaignModeById(int campaignModeId, int dealerId, int companyId, int userId);
        #endregion

        #region InfluencerClassification
        IList<InfluencerClassification> GetInfluencerClassificationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveInfluencerClassification(InfluencerClassification influencerTypeModel);
        /// <summary>
        /// The capitalised parameter names matter only to callers using named arguments.
        /// </summary>
        InfluencerClassification GetInfluencerClassificationById(int InfluencerId, int DealerId, int CompanyId, int UserId);
        #endregion InfluencerClassification

        #region CampaignOrganizer
        IList<CampaignOrganizer> GetCampaignOrganizerList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveCampaignOrganizer(CampaignOrganizer CampaignOrganizerModel);
        /// <summary>
        /// Despite its name ending in Id, this returns the whole CampaignOrganizer entity. The
        /// impact area, reason, budget, crop and decision reason lookups below follow the same
        /// naming.
        /// </summary>
        CampaignOrganizer GetCampaignOrganizerId(int COrgId, int DealerId, int CompanyId, int UserId);
        #endregion CampaignOrganizer

        #region CampaignImpactArea
        IList<CampaignImpactArea> GetCampaignImpactAreaList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveCampaignImpactArea(CampaignImpactArea CampaignImpactAreaModel);
        CampaignImpactArea GetCampaignImpactAreaId(int CImpAreaId, int DealerId, int CompanyId, int UserId);
        #endregion ImpactArea

        #region CampaignReason
        IList<CampaignReason> GetCampaignReasonList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveCampaignReason(CampaignReason CampaignReasonModel);
        CampaignReason GetCampaignReasonId(int CReasonId, int DealerId, int CompanyId, int UserId);
        #endregion CampaignReason

        #region CampaignBudget
        IList<CampaignBudget> GetCampaignBudgetList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveCampaignBudget(CampaignBudget CampaignBudgetModel);
        CampaignBudget GetCampaignBudgetId(int CBudgetId, int DealerId, int CompanyId, int UserId);
        #endregion CampaignBudget

        #region CampaignCrop
        /// <summary>
        /// The unpaged overload uses admin-prefixed parameter names and an optional flag. The paged
        /// overload beside it adds userId.
        /// </summary>
        IList<Crop> GetCropList(int adminDealerId, int adminCompanyId, bool flag = false);
        IList<Crop> GetCropList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        int SaveCrop(Crop CropModel);
        Crop GetCropId(int CropId, int DealerId, int CompanyId, int UserId);
        #endregion Crop

        #region DecisionReason
        IList<DecisionReason> GetDecisionReasonList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveDecisionReason(DecisionReason DecisionReasonModel);
        DecisionReason GetDecisionReasonId(int DecisionReasonId, int DealerId, int CompanyId, int UserId);
        #endregion DecisionReason

        #region FinanceMode
        /// <summary>
        /// The paged list carries a Page suffix instead of overloading GetFinanceModeList, so both
        /// names exist separately in the contract.
        /// </summary>
        IList<FinanceMode> GetFinanceModeListPage(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveFinanceMode(FinanceMode FinanceModeModel);
        /// <summary>
        /// Returns a FinanceMode and, unlike GetFinanceModeById above, takes UserId.
        /// </summary>
        FinanceMode GetNewFinanceModeId(int FinanceModeId, int DealerId, int CompanyId, int UserId);
        #endregion FinanceMode

        #region New_Finance_Institution
        /// <summary>
        /// filter is an int here, unlike the string filter on most paged lists.
        /// </summary>
        IList<FinanceInstitution> GetNewFinanceInstitutionList(int pageIndex, int pageSize, int filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveFinanceInstitutionNew(FinanceInstitution FinanceInstitutionModel);
        FinanceInstitution GetFinanceInstitutionNewById(int FinanceInstId, int DealerId, int CompanyId, int UserId);
        #endregion New_Finance_Institution

        #region FinanceDocumentGroup

        IList<FinanceDocumentGroup> GetFinanceDocumentGroupList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// Paged lists for document groups and documents use the Page suffix. The document list
        /// takes an int filter, while the group list takes a string.
        /// </summary>
        IList<FinanceDocumentGroup> GetFinanceDocumentGroupListPage(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveFinanceDocumentGroup(FinanceDocumentGroup SaveFinanceDocumentGroupModel);
        FinanceDocumentGroup GetFinanceDocumentGroupById(int FinanceDocGroupId, int DealerId, int CompanyId, int UserId);
        #endregion FinanceDocumentGroup

        #region FinanceDocument

        IList<FinanceDocument> GetFinanceDocumentList(int dealerId, int companyId, bool flag = false);
        IList<FinanceDocument> GetFinanceDocumentListPage(int pageIndex, int pageSize, int filter, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveFinanceDocument(FinanceDocument FinanceDocumentModel);
        FinanceDocument GetFinanceDocumentById(int FinanceDocId, int DealerId, int CompanyId, int UserId);
        #endregion FinanceDocument

        #region Route

        /// <summary>
        /// The unpaged route list takes userId but has no flag parameter.
        /// </summary>
        IList<Route> GetRoutesList(int dealerId, int companyId, int userId);

        IList<Route> GetRoutesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        int SaveRoute(Route route);

        Route GetRouteById(int routeId, int dealerId, int companyId, int userId);

        #endregion Route

        #region VillageSalesmanRelation
        /// <summary>
        /// The third argument is an int named salesman rather than a filter.
        /// </summary>
        IList<VillageSalesmanRelation> GetVillageSalesmanRelationList(int pageIndex, int pageSize, int salesman, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Selects relations by employeeId. The by-id fetch below takes no userId.
        /// </summary>
        IList<VillageSalesmanRelation> GetVillageSalesmanRelationList(int dealerId, int companyId, int employeeId);
        VillageSalesmanRelation GetVillageSalesmanRelationById(int villageSalesmanRelationId, int dealerId, int companyId);
        int SaveVillageSalesmanRelation(VillageSalesmanRelation villageSalesmanRelation);

        #endregion VillageSalesmanRelation

        IList<Tehsil> GetDealerTehsilList(int dealerId, int companyId);
        /// <summary>
        /// Combines a string filter with an int tehsilid, ahead of the usual dealer, company and
        /// user arguments.
        /// </summary>
        IList<Village> GetTehsilVillageList(int pageIndex, int pageSize, string filter, int tehsilid, int dealerId, int companyId, int userId, out int recordsCount);

        //Enquiry Alternate Customer
        IList<EnquiryAlternateCustomer> GetEnquiryAlternateCustomerList(int dealerId, int companyId);
        /// <summary>
        /// The id comes last here too. The paged overload below takes an int named enquiry in the
        /// slot where others take a filter.
        /// </summary>
        EnquiryAlternateCustomer GetEnquiryAlternateCustomerById(int dealerId, int companyId, int enquiryAlternateCustomerId);
        IList<EnquiryAlternateCustomer> GetEnquiryAlternateCustomerList(int pageIndex, int pageSize, int enquiry, int dealerId, int companyId, int userId, out int recordsCount);
        int SaveEnquiryAlternateCustomer(EnquiryAlternateCustomer EnquiryAlternateCustomer);

        //SalesCertificate
        IList<SalesCertificate> GetSalesCertificateList(int dealerId, int companyId, bool flag = false);
        int SaveSalesCertificate(SalesCertificate request);
        IList<SalesCertificate> GetSalesCertificateList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Unlike the paged list above, the by-id fetch takes no userId.
        /// </summary>
        SalesCertificate GetSalesCertificateById(int salesCertificateId, int dealerId, int companyId);
        //Finance Scheme

        IList<FinanceScheme> GetFinanceSchemeList(int dealerId, int companyId, bool flag = false);
        IList<FinanceScheme> GetFinanceSchemeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        FinanceScheme GetFinanceSchemeById(int financeSchemeId, int dealerId, int companyId, int userId);
        int SaveFinanceScheme(FinanceScheme financeScheme); 
        /// <summary>
        /// Villages and checklists are saved through their own list-taking calls, separate from
        /// SaveFinanceScheme. The contract offers no single call that saves a whole scheme.
        /// </summary>
        int SaveFinanceSchemeVillages( IList<FinanceSchemeVillage> financeSchemeVillages);
        int SaveFinanceSchemeCheckLists(IList<FinanceSchemeCheckList> financeSchemeCheckLists);
        /// <summary>
        /// Children are read back by financeSchemeId, scoped by dealer and company but not by user.
        /// </summary>
        IList<FinanceSchemeVillage> GetFinanceSchemeVillageList(int financeSchemeId, int dealerId, int companyId);
        IList<FinanceSchemeCheckList> GetFinanceSchemeCheckLists(int financeSchemeId, int dealerId, int companyId);

        IList<BaseData> GetFinanceSchemeMileStoneList(int dealerId,int companyId, bool flag = false);

        /// <summary>
        /// Returns a string rather than an entity, taking only employeeId and mobileNo without
        /// dealer or company.
        /// </summary>
        string GetEmployeeDealer(int employeeId, string mobileNo);
        //New Employee Screen API
        IList<BaseData> GetEmployeeRoleByUserRole(int dealerId, int companyId, string userrole);
        IList<BaseData> GetDesignationListByUserRole(int dealerId, int companyId, string userrole, bool flag = false);
        IList<BaseData> GetLanguages(int dealerId, int companyId, string userrole, bool flag = false);
        /// <summary>
        /// Takes the same Employee type as SaveEmployee but is a separate operation.
        /// </summary>
        int SaveOemEmployee(Employee employee);
        /// <summary>
        /// Scoped by companyId alone.
        /// </summary>
        IList<BaseData> GetOemEmployeeRoles(int companyId);
        Employee GetOemEmployeeById(int employeeId, int dealerId, int companyId);
        IList<Employee> GetOemEmployeeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Takes only roleId, with no dealer or company scoping.
        /// </summary>
        IList<BaseData> GetParentEmployeesByRole(int roleId);

        /// <summary>
        /// Takes the same arguments as GetOemEmployeeById and returns the same Employee type under
        /// a separate name.
        /// </summary>
        Employee GetOemEmployeeWithCredentialsById(int employeeId, int dealerId, int companyId);

        /// <summary>
        /// Returns blood groups as BaseData, scoped by dealer and company only.
        /// </summary>
        IList<BaseData> GetBloodGroups(int dealerId, int companyId);

    }
}

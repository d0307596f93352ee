/*
 * Serves pre-sales master data (finance modes and institutions, consumer durables, salesman
 * diaries, employees, the state–district–tehsil–village location tree, blocks, posts, campaign
 * lookups, crops, routes and finance schemes) by passing every call unchanged to one injected
 * IPreSalesMasterRepository. No method adds validation, caching, mapping or error handling, so
 * each result, each out count and each exception comes from the repository. The one piece of state
 * is that repository reference, set in the constructor and shared by all calls, with no call order
 * required. Most entities follow the same shape: a flag-driven full list, a paged list with an out
 * record count, a fetch by id and an int-returning save.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.Repository.Contracts.Master;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.Service.Master
{
    /// <summary>
    /// Implements IPreSalesMasterService, so a method added here reaches interface callers only
    /// once its signature is also on that interface. The class keeps no per-call state, and each
    /// call uses only the shared repository reference.
    /// </summary>
    public class PreSalesMasterService : IPreSalesMasterService
    {
        /// <summary>
        /// The single collaborator for every method. Within this class it is assigned only in the
        /// constructor. Because nothing here checks it for null, a null repository goes unnoticed
        /// at construction and fails with a NullReferenceException on the first method call.
        /// </summary>
        private IPreSalesMasterRepository _preSalesMasterRepository;

        /// <summary>
        /// base() reaches the object constructor and does nothing more. The repository is stored as
        /// given, so its lifetime and any disposal stay with whoever created it, typically the
        /// dependency injection container.
        /// </summary>
        public PreSalesMasterService(IPreSalesMasterRepository preSalesMasterRepository) : base()
        {
            _preSalesMasterRepository = preSalesMasterRepository;
        }

        /// <summary>
        /// Argument order is id, then dealer, then company. The result, including null when the
        /// repository finds no row, is returned without inspection.
        /// </summary>
        public FinanceMode GetFinanceModeById(int financeModeId, int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetFinanceModeById(financeModeId, dealerId, companyId);
        }

        /// <summary>
        /// The flag defaults to false and goes through untouched. Its meaning is decided in the
        /// repository, not here. A call made through IPreSalesMasterService takes the default
        /// declared on the interface, because C# picks optional values from the static type at the
        /// call site.
        /// </summary>
        public IList<FinanceMode> GetFinanceModeList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetFinanceModeList(dealerId, companyId, flag);
        }

        public FinanceInstitution GetFinanceInstitutionById(int financeInstitutionId, int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetFinanceInstitutionById(financeInstitutionId, dealerId, companyId);
        }

        public IList<FinanceInstitution> GetFinanceInstitutionList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetFinanceInstitutionList(dealerId, companyId, flag);
        }

        /// <summary>
        /// The int comes straight from the repository save. This class gives it no meaning, so
        /// callers must follow the repository's convention for it.
        /// </summary>
        public int SaveFinanceInstitution(FinanceInstitution financeInstitution)
        {
            return _preSalesMasterRepository.SaveFinanceInstitution(financeInstitution);
        }

        /// <summary>
        /// This overload and the paged one below share a name and are told apart by arity and the
        /// out parameter. GetConsumerDurableList(3, 7) binds here with flag false, since only this
        /// overload accepts two arguments.
        /// </summary>
        public IList<ConsumerDurable> GetConsumerDurableList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetConsumerDurableList(dealerId, companyId, flag);
        }

        /// <summary>
        /// Paged pattern used throughout this class: pageIndex, pageSize and filter go to the
        /// repository unchanged, and recordsCount is assigned by the repository call, which
        /// satisfies C#'s rule that an out parameter must be set before return. The service does
        /// not clamp the page values, so zero or negative sizes reach the repository as they are.
        /// </summary>
        public IList<ConsumerDurable> GetConsumerDurableList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetConsumerDurableList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Unlike the finance mode and institution lookups, this by-id call also carries userId.
        /// The argument order is id, dealer, company, user.
        /// </summary>
        public ConsumerDurable GetConsumerDurableById(int consumerDurableId, int dealerId, int companyId, int userId)
        {
            return _preSalesMasterRepository.GetConsumerDurableById(consumerDurableId, dealerId, companyId, userId);
        }

        public int SaveConsumerDurable(ConsumerDurable consumerDurable)
        {
            return _preSalesMasterRepository.SaveConsumerDurable(consumerDurable);
        }

        public IList<SalesmanAgentDiaryGroup> GetSalesmanAgentDiaryGroupList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetSalesmanAgentDiaryGroupList(dealerId, companyId, flag);
        }

        /// <summary>
        /// Here the id comes last, after dealerId and companyId, which is the reverse of most by-id
        /// methods in this class. All four values are int, so swapping the order at a call site
        /// still compiles and quietly queries a different record.
        /// </summary>
        public SalesmanAgentDiaryGroup GetSalesmanAgentDiaryGroupById(int dealerId, int companyId, int salesmanAgentDiaryGroupId)
        {
            return _preSalesMasterRepository.GetSalesmanAgentDiaryGroupById(dealerId, companyId, salesmanAgentDiaryGroupId);
        }

        public int SaveSalesmanAgentDiaryGroup(SalesmanAgentDiaryGroup salesmanAgentDiaryGroup)
        {
            return _preSalesMasterRepository.SaveSalesmanAgentDiaryGroup(salesmanAgentDiaryGroup);
        }

        public IList<SalesmanAgentDiary> GetSalesmanAgentDiaryList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetSalesmanAgentDiaryList(dealerId, companyId, flag);
        }

        /// <summary>
        /// Same dealer, company, id ordering as the diary group lookup above. A call written as
        /// GetSalesmanAgentDiaryById(id, dealerId, companyId) would compile and query with the
        /// values misplaced.
        /// </summary>
        public SalesmanAgentDiary GetSalesmanAgentDiaryById(int dealerId, int companyId, int salesmanAgentDiaryId)
        {
            return _preSalesMasterRepository.GetSalesmanAgentDiaryById(dealerId, companyId, salesmanAgentDiaryId);
        }

        public int SaveSalesmanAgentDiary(SalesmanAgentDiary salesmanAgentDiary)
        {
            return _preSalesMasterRepository.SaveSalesmanAgentDiary(salesmanAgentDiary);
        }

        /// <summary>
        /// Lookup-only family: only the flag-driven list is forwarded for tractor usage, with no
        /// save or by-id method in this class.
        /// </summary>
        public IList<TractorUsage> GetTractorUsageList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetTractorUsageList(dealerId, companyId, flag);
        }

        public IList<Question> GetQuestionList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetQuestionList(dealerId, companyId, flag);
        }

        public IList<Customer> GetCustomerList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetCustomerList(dealerId, companyId, flag);
        }

        public IList<SaleMode> GetSaleModeList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetSaleModeList(dealerId, companyId, flag);
        }

        /// <summary>
        /// Designations come back as BaseData rather than a dedicated type, so their shape is
        /// whatever the repository fills into BaseData.
        /// </summary>
        public IList<BaseData> GetDesignationList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetDesignationList(dealerId, companyId, flag);
        }

        /// <summary>
        /// The first overload of three. It is chosen when the first argument is a string:
        /// GetEmployeeList("X", 2) binds here with flag false, while GetEmployeeList(5, 2) binds to
        /// the dealerId overload further down.
        /// </summary>
        public IList<Employee> GetEmployeeList(string roleCode, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetEmployeeList(roleCode, companyId, flag);
        }

        /// <summary>
        /// Paged employee listing. C# selects it by its seven arguments ending in an out int, so it
        /// cannot collide with the two shorter overloads.
        /// </summary>
        public IList<Employee> GetEmployeeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetEmployeeList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Passing null as the first argument would be ambiguous between this and the string
        /// overload only if the literal could convert to int. It cannot, so null always binds to
        /// the roleCode version.
        /// </summary>
        public IList<Employee> GetEmployeeList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetEmployeeList(dealerId, companyId, flag);
        }

        public Employee GetEmployeeById(int employeeId, int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetEmployeeById(employeeId, dealerId, companyId);
        }

        public int SaveEmployee(Employee employee)
        {
            return _preSalesMasterRepository.SaveEmployee(employee);
        }

        public IList<BaseData> GetEmployeeRole(int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetEmployeeRole(dealerId, companyId);
        }

        /// <summary>
        /// Four ints go through in the order dealer, company, branch, employee. No optional values
        /// are declared, so every caller must supply all four.
        /// </summary>
        public IList<Employee> GetDealerSalesManagers(int dealerId, int companyId, int branchId, int employeeId)
        {
            return _preSalesMasterRepository.GetDealerSalesManagers(dealerId, companyId, branchId, employeeId);
        }

        /// <summary>
        /// Branches are returned as BaseData, and only dealer and company scope the query. There is
        /// no flag and no paging.
        /// </summary>
        public IList<BaseData> GetDealerBranchList(int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetDealerBranchList(dealerId, companyId);
        }

        public IList<CommissionAgent> GetCommissionAgentList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetCommissionAgentList(dealerId, companyId, flag);
        }

        /// <summary>
        /// Block family: this flag list, the paged list, the by-id fetch and the save below all
        /// forward to the matching repository members of the same name.
        /// </summary>
        public IList<Block> GetBlockList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetBlockList(dealerId, companyId, flag);
        }

        public IList<Block> GetBlockList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetBlockList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public Block GetBlockById(int blockId, int dealerId, int companyId, int userId)
        {
            return _preSalesMasterRepository.GetBlockById(blockId, dealerId, companyId, userId);
        }

        public int SaveBlock(Block block)
        {
            return _preSalesMasterRepository.SaveBlock(block);
        }

        /// <summary>
        /// stateId sits before flag, so GetDistrictList(d, c, true) does not compile: bool cannot
        /// convert to int. A caller wanting only the flag writes GetDistrictList(d, c, flag: true),
        /// and stateId then takes its default of 0.
        /// </summary>
        public IList<District> GetDistrictList(int dealerId, int companyId, int stateId = 0, bool flag = false)
        {
            return _preSalesMasterRepository.GetDistrictList(dealerId, companyId, stateId, flag);
        }

        /// <summary>
        /// Paged district listing. Overload resolution keeps it apart from the optional-argument
        /// list above, since this one needs all seven arguments including the out count.
        /// </summary>
        public IList<District> GetDistrictList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetDistrictList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public District GetDistrictById(int districtId, int dealerId, int companyId, int userId)
        {
            return _preSalesMasterRepository.GetDistrictById(districtId, dealerId, companyId, userId);
        }

        public int SaveDistrict(District district)
        {
            return _preSalesMasterRepository.SaveDistrict(district);
        }

        /// <summary>
        /// context is a plain string forwarded without checking, so null or empty values reach the
        /// repository as they are.
        /// </summary>
        public IList<State> GetStateList(int dealerId, int companyId, int userId, string context)
        {
            return _preSalesMasterRepository.GetStateList(dealerId, companyId, userId, context);
        }

        /// <summary>
        /// The name differs from the repository member it calls: this forwards to the repository's
        /// five-argument GetDistrictList, with stateId moved to the end after userId and context.
        /// Since stateId, userId, dealerId and companyId are all int, reordering them here would
        /// still compile and would filter on the wrong value.
        /// </summary>
        public IList<District> GetDistrictListddl(int dealerId, int companyId, int userId, string context, int stateId)
        {
            return _preSalesMasterRepository.GetDistrictList(dealerId, companyId, userId, context, stateId);
        }

        public IList<Post> GetPostList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetPostList(dealerId, companyId, flag);
        }

        public IList<Post> GetPostList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetPostList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public Post GetPostById(int postId, int dealerId, int companyId, int userId)
        {
            return _preSalesMasterRepository.GetPostById(postId, dealerId, companyId, userId);
        }

        public int SavePost(Post post)
        {
            return _preSalesMasterRepository.SavePost(post);
        }

        /// <summary>
        /// As with districts, the int parent filter comes before the flag. GetTehsilList(d, c,
        /// flag: true) leaves districtId at 0, and a positional bool in third place does not
        /// compile.
        /// </summary>
        public IList<Tehsil> GetTehsilList(int dealerId, int companyId, int districtId = 0, bool flag = false)
        {
            return _preSalesMasterRepository.GetTehsilList(dealerId, companyId, districtId, flag);
        }

        public IList<Tehsil> GetTehsilList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetTehsilList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public Tehsil GetTehsilById(int tehsilId, int dealerId, int companyId, int userId)
        {
            return _preSalesMasterRepository.GetTehsilById(tehsilId, dealerId, companyId, userId);
        }

        public int SaveTehsil(Tehsil tehsil)
        {
            return _preSalesMasterRepository.SaveTehsil(tehsil);
        }

        /// <summary>
        /// Only districtId is passed. This tehsil list carries no dealer or company scope at this
        /// layer.
        /// </summary>
        public IList<Tehsil> GetTehsilDDL(int districtId)
        {
            return _preSalesMasterRepository.GetTehsilDDL(districtId);
        }

        /// <summary>
        /// The village list follows the same optional-argument layout, with tehsilId defaulting to
        /// 0 before flag.
        /// </summary>
        public IList<Village> GetVillageList(int dealerId, int companyId, int tehsilId = 0, bool flag = false)
        {
            return _preSalesMasterRepository.GetVillageList(dealerId, companyId, tehsilId, flag);
        }

        public IList<Village> GetVillageList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetVillageList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public Village GetVillageById(int villageId, int dealerId, int companyId, int userId)
        {
            return _preSalesMasterRepository.GetVillageById(villageId, dealerId, companyId, userId);
        }

        public int SaveVillage(Village village)
        {
            return _preSalesMasterRepository.SaveVillage(village);
        }

        /// <summary>
        /// The parent tehsilid is inserted fourth, between filter and dealerId. With pageIndex,
        /// pageSize, tehsilid and dealerId all int, a call that drops or shifts one still lines up
        /// with an int slot.
        /// </summary>
        public IList<Village> GetTehsilVillageList(int pageIndex, int pageSize, string filter, int tehsilid, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetTehsilVillageList(pageIndex, pageSize, filter,tehsilid, dealerId, companyId, userId, out recordsCount);
        }

        public IList<BuyerType> GetBuyerTypeList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetBuyerTypeList(dealerId, companyId, flag);
        }

        public CampaignType GetCampaignTypeById(int campaignTypeId, int dealerId, int companyId, int userId)
        {
            return _preSalesMasterRepository.GetCampaignTypeById(campaignTypeId, dealerId, companyId, userId);
        }

        /// <summary>
        /// Takes the parameters as adminDealerId and adminCompanyId, but they go to the repository
        /// positionally like any other dealer and company pair.
        /// </summary>
        public IList<CampaignType> GetCampaignTypeList(int adminDealerId, int adminCompanyId)
        {
            return _preSalesMasterRepository.GetCampaignTypeList(adminDealerId, adminCompanyId);
        }

        /// <summary>
        /// Paged campaign type listing, using the shared paging pattern with a string filter.
        /// </summary>
        public IList<CampaignType> GetCampaignTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetCampaignTypeList(pageIndex, pageSize, filter, dealerId, companyId, userId, out  recordsCount);
        }


        public int SaveCampaignType(CampaignType campaignTypeModel)
        {
            return _preSalesMasterRepository.SaveCampaignType(campaignTypeModel);
        }

        public IList<CampaignCategory> GetCampaignCategoryList(int adminDealerId, int adminCompanyId)
        {
            return _preSalesMasterRepository.GetCampaignCategoryList(adminDealerId, adminCompanyId);
        }

        public int SaveCampaignCategory(CampaignCategory campaignCategoryModel)
        {
            return _preSalesMasterRepository.SaveCampaignCategory(campaignCategoryModel);
        }

        /// <summary>
        /// Unlike most paged lists, the filter here is an int named group, not a string. Passing
        /// text where group is expected is a compile error rather than a silent mismatch.
        /// </summary>
        public IList<CampaignCategory> GetCampaignCategoryList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetCampaignCategoryList(pageIndex, pageSize, group, dealerId, companyId, userId, out  recordsCount);
        }

        public CampaignCategory GetCampaignCategoryById(int campaignCategoryId, int dealerId, int companyId, int userId)
        {
            return _preSalesMasterRepository.GetCampaignCategoryById(campaignCategoryId, dealerId, companyId, userId);
        }

        /// <summary>
        /// The method name starts with GetList, not GetFollowupTypeList. The paged overload below
        /// uses the other naming, so the two are not overloads of one another.
        /// </summary>
        public IList<FollowupType> GetListFollowupType(int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetListFollowupType(dealerId, companyId);
        }

        public int SaveFollowupType(FollowupType followupTypeModel)
        {
            return _preSalesMasterRepository.SaveFollowupType(followupTypeModel);
        }

        public FollowupType GetFollowupTypeById(int followupTypeId, int dealerId, int companyId, int userId)
        {
            return _preSalesMasterRepository.GetFollowupTypeById(followupTypeId, dealerId, companyId, userId);
        }

        public IList<FollowupType> GetFollowupTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetFollowupTypeList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public int SaveCampaignMode(CampaignMode campaignModeModel)
        {
            return _preSalesMasterRepository.SaveCampaignMode(campaignModeModel);
        }

        /// <summary>
        /// Paged campaign modes also filter by an int group, mirroring the campaign category
        /// overload. No unpaged campaign mode list is exposed here.
        /// </summary>
        public IList<CampaignMode> GetCampaignModeList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetCampaignModeList(pageIndex, pageSize, group, dealerId, companyId, userId, out  recordsCount);
        }

        public CampaignMode GetCampaignModeById(int campaignModeId, int dealerId, int companyId, int userId)
        {
            return _preSalesMasterRepository.GetCampaignModeById(campaignModeId, dealerId, companyId, userId);
        }

        public IList<InfluencerClassification> GetInfluencerClassificationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetInfluencerClassificationList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public int SaveInfluencerClassification(InfluencerClassification influencerTypeModel)
        {
            return _preSalesMasterRepository.SaveInfluencerClassification(influencerTypeModel);
        }

        /// <summary>
        /// Parameters here are capitalised but pass through positionally as id, dealer, company,
        /// user. Only their order matters to the repository call.
        /// </summary>
        public InfluencerClassification GetInfluencerClassificationById(int InfluencerId, int DealerId, int CompanyId, int UserId)
        {
            return _preSalesMasterRepository.GetInfluencerClassificationById(InfluencerId, DealerId, CompanyId, UserId);
        }

        public IList<CampaignOrganizer> GetCampaignOrganizerList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetCampaignOrganizerList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public int SaveCampaignOrganizer(CampaignOrganizer CampaignOrganizerModel)
        {
            return _preSalesMasterRepository.SaveCampaignOrganizer(CampaignOrganizerModel);
        }
        /// <summary>
        /// The name ends in Id, but the method returns a full CampaignOrganizer object fetched by
        /// COrgId. The argument order is id, dealer, company, user.
        /// </summary>
        public CampaignOrganizer GetCampaignOrganizerId(int COrgId, int DealerId, int CompanyId, int UserId)
        {
            return _preSalesMasterRepository.GetCampaignOrganizerId(COrgId, DealerId, CompanyId, UserId);
        }

        public IList<CampaignImpactArea> GetCampaignImpactAreaList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetCampaignImpactAreaList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public int SaveCampaignImpactArea(CampaignImpactArea CampaignImpactAreaModel)
        {
            return _preSalesMasterRepository.SaveCampaignImpactArea(CampaignImpactAreaModel);
        }

        /// <summary>
        /// Same naming pattern as the organizer lookup: GetCampaignImpactAreaId returns the
        /// CampaignImpactArea entity for CImpAreaId.
        /// </summary>
        public CampaignImpactArea GetCampaignImpactAreaId(int CImpAreaId, int DealerId, int CompanyId, int UserId)
        {
            return _preSalesMasterRepository.GetCampaignImpactAreaId(CImpAreaId, DealerId, CompanyId, UserId);
        }

        public IList<CampaignReason> GetCampaignReasonList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetCampaignReasonList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public int SaveCampaignReason(CampaignReason CampaignReasonModel)
        {
            return _preSalesMasterRepository.SaveCampaignReason(CampaignReasonModel);
        }

        /// <summary>
        /// Returns the CampaignReason entity for CReasonId through the repository member of the
        /// same name.
        /// </summary>
        public CampaignReason GetCampaignReasonId(int CReasonId, int DealerId, int CompanyId, int UserId)
        {
            return _preSalesMasterRepository.GetCampaignReasonId(CReasonId, DealerId, CompanyId, UserId);
        }

        public IList<CampaignBudget> GetCampaignBudgetList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetCampaignBudgetList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public int SaveCampaignBudget(CampaignBudget CampaignBudgetModel)
        {
            return _preSalesMasterRepository.SaveCampaignBudget(CampaignBudgetModel);
        }

        /// <summary>
        /// Returns the CampaignBudget entity for CBudgetId. Like the other campaign lookups, it has
        /// no null handling here.
        /// </summary>
        public CampaignBudget GetCampaignBudgetId(int CBudgetId, int DealerId, int CompanyId, int UserId)
        {
            return _preSalesMasterRepository.GetCampaignBudgetId(CBudgetId, DealerId, CompanyId, UserId);
        }

        /// <summary>
        /// The flag defaults to false, and the admin-prefixed ids travel positionally as dealer and
        /// company to the repository's crop list.
        /// </summary>
        public IList<Crop> GetCropList(int adminDealerId, int adminCompanyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetCropList(adminDealerId, adminCompanyId, flag);
        }

        public IList<Crop> GetCropList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetCropList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public int SaveCrop(Crop CropModel)
        {
            return _preSalesMasterRepository.SaveCrop(CropModel);
        }

        /// <summary>
        /// GetCropId returns a Crop entity, not a bare id, with userId as the fourth argument.
        /// </summary>
        public Crop GetCropId(int CropId, int DealerId, int CompanyId, int UserId)
        {
            return _preSalesMasterRepository.GetCropId(CropId, DealerId, CompanyId, UserId);
        }

        public IList<DecisionReason> GetDecisionReasonList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetDecisionReasonList(pageIndex, pageSize, filter, dealerId, companyId, userId, out  recordsCount);
        }

        public int SaveDecisionReason(DecisionReason DecisionReasonModel)
        {
            return _preSalesMasterRepository.SaveDecisionReason(DecisionReasonModel);
        }

        public DecisionReason GetDecisionReasonId(int DecisionReasonId, int DealerId, int CompanyId, int UserId)
        {
            return _preSalesMasterRepository.GetDecisionReasonId(DecisionReasonId, DealerId, CompanyId, UserId);
        }

        /// <summary>
        /// Paged finance modes use a separate method name, GetFinanceModeListPage, instead of
        /// overloading GetFinanceModeList. This keeps them apart from the flag list above, whose
        /// signature takes no paging values.
        /// </summary>
        public IList<FinanceMode> GetFinanceModeListPage(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetFinanceModeListPage(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public int SaveFinanceMode(FinanceMode FinanceModemodel)
        {
            return _preSalesMasterRepository.SaveFinanceMode(FinanceModemodel);
        }

        /// <summary>
        /// A second finance mode lookup beside GetFinanceModeById. This one adds userId and
        /// forwards to the repository's GetNewFinanceModeId.
        /// </summary>
        public FinanceMode GetNewFinanceModeId(int FinanceModeId, int DealerId, int CompanyId, int UserId)
        {
            return _preSalesMasterRepository.GetNewFinanceModeId(FinanceModeId, DealerId, CompanyId, UserId);
        }

        /// <summary>
        /// Here the filter is an int, unlike the string filter of most paged lists. The method
        /// forwards to the repository's GetNewFinanceInstitutionList, separate from the flag-driven
        /// GetFinanceInstitutionList above.
        /// </summary>
        public IList<FinanceInstitution> GetNewFinanceInstitutionList(int pageIndex, int pageSize, int filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetNewFinanceInstitutionList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Saves through the repository's SaveFinanceInstitutionNew, a separate path from
        /// SaveFinanceInstitution above. The returned int again comes straight from the repository.
        /// </summary>
        public int SaveFinanceInstitutionNew(FinanceInstitution FinanceInstitutionmodel)
        {
            return _preSalesMasterRepository.SaveFinanceInstitutionNew(FinanceInstitutionmodel);
        }

        public FinanceInstitution GetFinanceInstitutionNewById(int FinanceInstId, int DealerId, int CompanyId, int UserId)
        {
            return _preSalesMasterRepository.GetFinanceInstitutionNewById(FinanceInstId, DealerId, CompanyId, UserId);
        }

        public IList<FinanceDocumentGroup> GetFinanceDocumentGroupList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetFinanceDocumentGroupList(dealerId, companyId, flag);
        }

        /// <summary>
        /// Document groups use the Page suffix for paging, like finance modes, and take a string
        /// filter.
        /// </summary>
        public IList<FinanceDocumentGroup> GetFinanceDocumentGroupListPage(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetFinanceDocumentGroupListPage(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        public int SaveFinanceDocumentGroup(FinanceDocumentGroup FinanceDocumentGroupmodel)
        {
            return _preSalesMasterRepository.SaveFinanceDocumentGroup(FinanceDocumentGroupmodel);
        }

        public FinanceDocumentGroup GetFinanceDocumentGroupById(int FinanceDocGroupId, int DealerId, int CompanyId, int UserId)
        {
            return _preSalesMasterRepository.GetFinanceDocumentGroupById(FinanceDocGroupId, DealerId, CompanyId, UserId);
        }

        public IList<FinanceDocument> GetFinanceDocumentList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetFinanceDocumentList(dealerId, companyId, flag);
        }

        /// <summary>
        /// Document paging filters by an int, not a string, so callers cannot pass free text to
        /// narrow it.
        /// </summary>
        public IList<FinanceDocument> GetFinanceDocumentListPage(int pageIndex, int pageSize, int filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetFinanceDocumentListPage(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public int SaveFinanceDocument(FinanceDocument FinanceDocumentmodel)
        {
            return _preSalesMasterRepository.SaveFinanceDocument(FinanceDocumentmodel);
        }

        public FinanceDocument GetFinanceDocumentById(int FinanceDocId, int DealerId, int CompanyId, int UserId)
        {
            return _preSalesMasterRepository.GetFinanceDocumentById(FinanceDocId, DealerId, CompanyId, UserId);
        }

        /// <summary>
        /// Three ints select the route list, and userId is required. This overload has no optional
        /// flag, unlike most full lists in this class.
        /// </summary>
        public IList<Route> GetRoutesList(int dealerId, int companyId, int userId)
        {
            return _preSalesMasterRepository.GetRoutesList(dealerId, companyId, userId);
        }

        public IList<Route> GetRoutesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetRoutesList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public int SaveRoute(Route route)
        {
            return _preSalesMasterRepository.SaveRoute(route);
        }

        public Route GetRouteById(int routeId, int dealerId, int companyId, int userId)
        {
            return _preSalesMasterRepository.GetRouteById(routeId, dealerId, companyId, userId);
        }

        /// <summary>
        /// The third argument is an int salesman, taking the place of the text filter. recordsCount
        /// is still filled by the repository.
        /// </summary>
        public IList<VillageSalesmanRelation> GetVillageSalesmanRelationList(int pageIndex, int pageSize, int salesman, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetVillageSalesmanRelationList(pageIndex, pageSize, salesman, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Unpaged overload keyed on employeeId. It is told apart from the paged version by having
        /// three arguments and no out parameter.
        /// </summary>
        public IList<VillageSalesmanRelation> GetVillageSalesmanRelationList(int dealerId, int companyId, int employeeId)
        {
            return _preSalesMasterRepository.GetVillageSalesmanRelationList(dealerId, companyId, employeeId);
        }

        public VillageSalesmanRelation GetVillageSalesmanRelationById(int villageSalesmanRelationId, int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetVillageSalesmanRelationById(villageSalesmanRelationId, dealerId, companyId);
        }

        public int SaveVillageSalesmanRelation(VillageSalesmanRelation villageSalesmanRelation)
        {
            return _preSalesMasterRepository.SaveVillageSalesmanRelation(villageSalesmanRelation);
        }

        public IList<Tehsil> GetDealerTehsilList(int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetDealerTehsilList(dealerId, companyId);
        }

        public IList<EnquiryAlternateCustomer> GetEnquiryAlternateCustomerList(int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetEnquiryAlternateCustomerList(dealerId, companyId);
        }
        /// <summary>
        /// The id is the last argument, after dealer and company, matching the diary lookups rather
        /// than the id-first methods.
        /// </summary>
        public EnquiryAlternateCustomer GetEnquiryAlternateCustomerById(int dealerId, int companyId,int enquiryAlternateCustomerId)
        {
            return _preSalesMasterRepository.GetEnquiryAlternateCustomerById(dealerId, companyId,enquiryAlternateCustomerId);
        }

        /// <summary>
        /// Paged alternate customers filter by an int enquiry. The out count comes from the
        /// repository.
        /// </summary>
        public IList<EnquiryAlternateCustomer> GetEnquiryAlternateCustomerList(int pageIndex, int pageSize, int enquiry, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetEnquiryAlternateCustomerList(pageIndex, pageSize, enquiry, dealerId, companyId, userId, out recordsCount);
        }

        public int SaveEnquiryAlternateCustomer(EnquiryAlternateCustomer EnquiryAlternateCustomer)
        {
            return _preSalesMasterRepository.SaveEnquiryAlternateCustomer(EnquiryAlternateCustomer);
        }

        public IList<SalesCertificate> GetSalesCertificateList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetSalesCertificateList(dealerId, companyId, flag);
        }

        public IList<SalesCertificate> GetSalesCertificateList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetSalesCertificateList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public SalesCertificate GetSalesCertificateById(int salesCertificateId, int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetSalesCertificateById(salesCertificateId, dealerId, companyId);
        }

        /// <summary>
        /// The request object is passed by reference to the repository save unchanged, and the int
        /// result is returned as given.
        /// </summary>
        public int SaveSalesCertificate(SalesCertificate request)
        {
            return _preSalesMasterRepository.SaveSalesCertificate(request);
        }

        public IList<FinanceScheme> GetFinanceSchemeList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetFinanceSchemeList(dealerId, companyId, flag);
        }

        public IList<FinanceScheme> GetFinanceSchemeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetFinanceSchemeList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        public FinanceScheme GetFinanceSchemeById(int financeSchemeId, int dealerId, int companyId, int userId)
        {
            return _preSalesMasterRepository.GetFinanceSchemeById(financeSchemeId, dealerId, companyId, userId);
        }

        public int SaveFinanceScheme(FinanceScheme financeScheme)
        {
            return _preSalesMasterRepository.SaveFinanceScheme(financeScheme);
        }

        /// <summary>
        /// The whole list goes in one repository call, and the single int it returns is passed
        /// back. This class neither loops over the items nor checks for an empty or null list.
        /// </summary>
        public int SaveFinanceSchemeVillages(IList<FinanceSchemeVillage> financeSchemeVillages)
        {
            return _preSalesMasterRepository.SaveFinanceSchemeVillages(financeSchemeVillages);
        }

        /// <summary>
        /// Same single-call pattern as the village list save: the checklist collection goes to the
        /// repository intact, and its int result comes back.
        /// </summary>
        public int SaveFinanceSchemeCheckLists(IList<FinanceSchemeCheckList> financeSchemeCheckLists)
        {
            return _preSalesMasterRepository.SaveFinanceSchemeCheckLists(financeSchemeCheckLists);
        }

        /// <summary>
        /// Village rows for one finance scheme are selected by financeSchemeId plus dealer and
        /// company. No userId is involved.
        /// </summary>
        public IList<FinanceSchemeVillage> GetFinanceSchemeVillageList(int financeSchemeId, int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetFinanceSchemeVillageList(financeSchemeId, dealerId, companyId);
        }

        public IList<FinanceSchemeCheckList> GetFinanceSchemeCheckLists(int financeSchemeId, int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetFinanceSchemeCheckLists(financeSchemeId, dealerId, companyId);
        }

        /// <summary>
        /// Milestones come back as BaseData, with the usual false default for flag.
        /// </summary>
        public IList<BaseData> GetFinanceSchemeMileStoneList(int dealerId, int companyId, bool flag = false)
        {
            return _preSalesMasterRepository.GetFinanceSchemeMileStoneList(dealerId, companyId, flag);
        }

        /// <summary>
        /// The only method here that returns a string. It is looked up by employeeId together with
        /// mobileNo, and whatever the repository returns, including null, reaches the caller.
        /// </summary>
        public string GetEmployeeDealer(int employeeId, string mobileNo)
        {
            return _preSalesMasterRepository.GetEmployeeDealer(employeeId, mobileNo);
        }

        /// <summary>
        /// userrole is a free string forwarded as is, so its case and spelling must match what the
        /// repository expects.
        /// </summary>
        public IList<BaseData> GetEmployeeRoleByUserRole(int dealerId, int companyId, string userrole)
        {
            return _preSalesMasterRepository.GetEmployeeRoleByUserRole(dealerId, companyId, userrole);
        }

        public IList<BaseData> GetDesignationListByUserRole(int dealerId, int companyId, string userrole, bool flag = false)
        {
            return _preSalesMasterRepository.GetDesignationListByUserRole(dealerId, companyId, userrole, flag);
        }

        /// <summary>
        /// Takes userrole and an optional flag, both of which reach the repository unchanged. The
        /// result is a BaseData list.
        /// </summary>
        public IList<BaseData> GetLanguages(int dealerId, int companyId, string userrole, bool flag = false)
        {
            return _preSalesMasterRepository.GetLanguages(dealerId, companyId, userrole, flag);
        }

        /// <summary>
        /// OEM employees are saved through SaveOemEmployee, a separate repository path from
        /// SaveEmployee, even though both take the same Employee type.
        /// </summary>
        public int SaveOemEmployee(Employee employee)
        {
            return _preSalesMasterRepository.SaveOemEmployee(employee);
        }

        /// <summary>
        /// Only companyId scopes OEM roles. No dealer id is passed.
        /// </summary>
        public IList<BaseData> GetOemEmployeeRoles(int companyId)
        {
            return _preSalesMasterRepository.GetOemEmployeeRoles(companyId);
        }

        public Employee GetOemEmployeeById(int employeeId, int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetOemEmployeeById(employeeId, dealerId, companyId);
        }

        public IList<Employee> GetOemEmployeeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _preSalesMasterRepository.GetOemEmployeeList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Selects parents by roleId alone, with no dealer or company scope at this layer.
        /// </summary>
        public IList<BaseData> GetParentEmployeesByRole(int roleId)
        {
            return _preSalesMasterRepository.GetParentEmployeesByRole(roleId);
        }

        /// <summary>
        /// A third employee fetch by the same three ids as GetOemEmployeeById. It calls the
        /// repository's credentials variant, so what it fills in beyond that lookup is set by the
        /// repository.
        /// </summary>
        public Employee GetOemEmployeeWithCredentialsById(int employeeId, int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetOemEmployeeWithCredentialsById(employeeId, dealerId, companyId);
        }

        /// <summary>
        /// Blood groups come back as BaseData scoped by dealer and company, with no flag or paging.
        /// </summary>
        public IList<BaseData> GetBloodGroups(int dealerId, int companyId)
        {
            return _preSalesMasterRepository.GetBloodGroups(dealerId, companyId);
        }
    }
}

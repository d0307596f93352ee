using System;
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Presales;
using Zalbevan.CDMS.Service.Contracts.Presales;
using Zalbevan.CDMS.BusinessModel.Vymo;


namespace Zalbevan.CDMS.Service.PreSales
{
    /// <summary>
    /// Passes enquiry, lead, target and consent calls to the repository without checks or changes.
    /// </summary>
    public class EnquiryManagementService : IEnquiryManagementService
    {
        /// <summary>
        /// Set only in the constructor and never reassigned.
        /// </summary>
        private IEnquiryManagementRepository _enquiryManagementRepository;

        public EnquiryManagementService(IEnquiryManagementRepository enquiryManagementRepository)
        {
            this._enquiryManagementRepository = enquiryManagementRepository;
        }

        //{Start SelfContactOrder}
        /// <summary>
        /// NewProspect
        /// </summary>
        /// <param name="prospect"></param>
        /// <returns></returns>
        public List<M_NewProspectResponse> NewProspect(List<M_Prospect> prospect, out int output)
        {
            output = 0;
            return _enquiryManagementRepository.NewProspect(prospect, ref output);
        }

        /// <summary>
        /// SaveProspectAttachment
        /// </summary>
        /// <param name="prospect"></param>
        /// <returns></returns>
        public int SaveProspectAttachment(M_ProspectAttachment prospect)
        {
            return _enquiryManagementRepository.SaveProspectAttachment(prospect);
        }

        /// <summary>
        /// SaveEmployeePhoto
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public int SaveEmployeePhoto(M_EmployeePhotoRequest request)
        {
            return _enquiryManagementRepository.SaveEmployeePhoto(request);
        }

        /// <summary>
        /// SaveEndResult
        /// </summary>
        /// <param name="endresult"></param>
        /// <returns></returns>
        public List<M_EndResultResponse> SaveEndResult(List<M_EndResult> endresult, out int output)
        {
            output = 0;
            return _enquiryManagementRepository.SaveEndResult(endresult, ref output);
        }

        /// <summary>
        /// Get MyClosableLeads
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public M_TransactionResponse GetMyClosableLeads(M_SyncRequest request)
        {
            return _enquiryManagementRepository.GetMyClosableLeads(request);
        }

        /// <summary>
        /// SaveFollowupDiscussion
        /// </summary>
        /// <param name="discussion"></param>
        /// <returns></returns>
        public List<M_ProspectFollowUp_Result> SaveFollowupDiscussion(M_Save_Followup_Discussion_Request discussion, out int output)
        {
            output = 0;
            return _enquiryManagementRepository.SaveFollowupDiscussion(discussion, ref output);
        }

        /// <summary>
        /// GetFollowupDiscussions
        /// </summary>
        /// <param name="request"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        public List<M_Followup_Discussion> GetFollowupDiscussions(M_Get_Followup_Discussion_Request request, out int output)
        {
            output = 0;
            return _enquiryManagementRepository.GetFollowupDiscussions(request, ref output);
        }

        /// <summary>
        /// SaveEmployeeTarget
        /// </summary>
        /// <param name="target"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        public M_Save_Employee_Target_Response SaveEmployeeTarget(M_TargetInput target, out int output)
        {
            output = 0;
            return _enquiryManagementRepository.SaveEmployeeTarget(target, ref output);
        }

        /// <summary>
        /// GetEmployeeTargetStatistics
        /// </summary>
        /// <param name="request"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        public List<M_EmployeeTargetStat> GetEmployeeTargetStatistics(M_EmployeeTargetStat_Request request, out int output)
        {
            output = 0;
            return _enquiryManagementRepository.GetEmployeeTargetStatistics(request, ref output);
        }
        /// <summary>
        /// GetEmployeeTargetStatisticsDateRangeWise
        /// </summary>
        /// <param name="request"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        public List<M_EmployeeTargetStat> GetEmployeeTargetStatisticsDateRangeWise(M_EmployeeTargetStatDateRangeWise_Request request, out int output)
        {
            output = 0;
            return _enquiryManagementRepository.GetEmployeeTargetStatisticsDateRangeWise(request,ref output);
        }
        //{End SelfContactOrder}

          /// <summary>
        /// GetAgentCallDetails
        /// </summary>
        /// <param name="callCenterAgentId"></param>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public List<CallCenterAssign> GetAgentCallDetails(int callCenterAgentId, int companyId)
        {
            return _enquiryManagementRepository.GetAgentCallDetails(callCenterAgentId, companyId);
        }

        /// <summary>
        /// GetEnquiryForCallCenterAgent
        /// </summary>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public Enquiry GetEnquiryForCallCenterAgent(int companyId, int userId)
        {
            return _enquiryManagementRepository.GetEnquiryForCallCenterAgent(companyId, userId);
        }

        /// <summary>
        /// Selectedval is passed on unchanged; its meaning is set by the repository.
        /// </summary>
        public Enquiry GetEnquiryValidationForCallCenterAgent(int Selectedval, int companyId, int userId)
        {
            return _enquiryManagementRepository.GetEnquiryValidationForCallCenterAgent(Selectedval, companyId, userId);
        }

        /// <summary>
        /// AssignCallCenterUser
        /// </summary>
        /// <param name="enquiry"></param>
        /// <returns></returns>
        public int AssignCallCenterUser(Enquiry enquiry)
        {
            return _enquiryManagementRepository.AssignCallCenterUser(enquiry);
        }

        //enquiry management

        /// <summary>
        /// GetEnquiryList
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="language"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="SearchData"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<Enquiry> GetEnquiryList(int pageIndex, int pageSize, int language, string FromDate, string ToDate, string SearchData, int dealerId, int companyId, int userId, string Status, int LanguageId, int State, string DealerCode, string DateOfEnquiry, string ToDateOfEnquiry, int AgentId, out int recordsCount, int DealerRecords = 1)
        {
            return _enquiryManagementRepository.GetEnquiryList(pageIndex, pageSize, language, FromDate, ToDate, SearchData, dealerId, companyId, userId, Status, LanguageId, State, DealerCode, DateOfEnquiry, ToDateOfEnquiry, AgentId, out recordsCount, DealerRecords);
        }

        /// <summary>
        /// GetEnquiryList
        /// </summary>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public IList<Enquiry> GetEnquiryList(int dealerId, int companyId, bool flag = false)
        {
            return _enquiryManagementRepository.GetEnquiryList(dealerId, companyId, flag);
        }
        /// <summary>
        /// GetEnquiryById
        /// </summary>
        /// <param name="enquiryId"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public Enquiry GetEnquiryById(int enquiryId, int dealerId, int companyId)
        {
            return _enquiryManagementRepository.GetEnquiryById(enquiryId, dealerId, companyId);
        }
        /// <summary>
        /// SaveEnquiry
        /// </summary>
        /// <param name="enquiry"></param>
        /// <returns></returns>
        public int SaveEnquiry(Enquiry enquiry)
        {
            return _enquiryManagementRepository.SaveEnquiry(enquiry);
        }

        /// <summary>
        /// SaveEnquiryValidation
        /// </summary>
        /// <param name="enquiry"></param>
        /// <returns></returns>
        public int SaveEnquiryValidation(Enquiry enquiry)
        {
            return _enquiryManagementRepository.SaveEnquiryValidation(enquiry);
        }

        /// <summary>
        /// SaveEnquiryProspect
        /// </summary>
        /// <param name="prospect"></param>
        /// <returns></returns>
        public int SaveEnquiryProspect(EnquiryProspect prospect)
        {
            return _enquiryManagementRepository.SaveEnquiryProspect(prospect);
        }

        /// <summary>
        /// SaveEnquiryExchange
        /// </summary>
        /// <param name="exchange"></param>
        /// <returns></returns>
        public int SaveEnquiryExchange(EnquiryExchange exchange)
        {
            return _enquiryManagementRepository.SaveEnquiryExchange(exchange);
        }

        /// <summary>
        /// SaveEnquiryEndResult
        /// </summary>
        /// <param name="endResult"></param>
        /// <returns></returns>
        public int SaveEnquiryEndResult(EnquiryEndResult endResult)
        {
            return _enquiryManagementRepository.SaveEnquiryEndResult(endResult);
        }

        /// <summary>
        /// SaveCustomerAddress
        /// </summary>
        /// <param name="customerAddress"></param>
        /// <returns></returns>
        public int SaveCustomerAddress(CustomerAddress customerAddress)
        {
            return _enquiryManagementRepository.SaveCustomerAddress(customerAddress);
        }

        /// <summary>
        /// SaveEnquiryProspectExpects
        /// </summary>
        /// <param name="prospectExpectations"></param>
        /// <returns></returns>
        public int SaveEnquiryProspectExpects(IList<EnquiryProspectExpect> prospectExpectations)
        {
            return _enquiryManagementRepository.SaveEnquiryProspectExpects(prospectExpectations);
        }

        /// <summary>
        /// SaveEnquiryQuestions
        /// </summary>
        /// <param name="questions"></param>
        /// <returns></returns>
        public int SaveEnquiryQuestions(IList<EnquiryQuestion> questions)
        {
            return _enquiryManagementRepository.SaveEnquiryQuestions(questions);
        }

        /// <summary>
        /// SaveEnquiryTractors
        /// </summary>
        /// <param name="tractors"></param>
        /// <returns></returns>
        public int SaveEnquiryTractors(IList<EnquiryTractor> tractors)
        {
            return _enquiryManagementRepository.SaveEnquiryTractors(tractors);
        }

        /// <summary>
        /// SaveEnquiryCompetitors
        /// </summary>
        /// <param name="productCompetitors"></param>
        /// <returns></returns>
        public int SaveEnquiryCompetitors(IList<EnquiryCompetitor> productCompetitors)
        {
            return _enquiryManagementRepository.SaveEnquiryCompetitors(productCompetitors);
        }

        /// <summary>
        /// SaveCustomerTractorUsages
        /// </summary>
        /// <param name="tractorUsages"></param>
        /// <returns></returns>
        public int SaveCustomerTractorUsages(IList<CustomerTractorUsage> tractorUsages)
        {
            return _enquiryManagementRepository.SaveCustomerTractorUsages(tractorUsages);
        }

        /// <summary>
        /// SaveCustomerCrops
        /// </summary>
        /// <param name="crops"></param>
        /// <returns></returns>
        public int SaveCustomerCrops(IList<CustomerCrop> crops)
        {
            return _enquiryManagementRepository.SaveCustomerCrops(crops);
        }

        /// <summary>
        /// SaveNPCC
        /// </summary>
        /// <param name="enquiry"></param>
        /// <returns></returns>
        public int SaveNPCC(Enquiry enquiry)
        {
            return _enquiryManagementRepository.SaveNPCC(enquiry);
        }

        /// <summary>
        /// DownloadEnquiryData
        /// </summary>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="AgentId"></param>
        /// <param name="Language"></param>
        /// <param name="StateId"></param>
        /// <param name="Status"></param>
        /// <param name="Dealer"></param>
        /// <returns></returns>
        public List<EnquiryExcel> DownloadEnquiryData(string FromDate, string ToDate, int AgentId, int Language, int StateId, string Status, string Dealer)
        {
            return _enquiryManagementRepository.DownloadEnquiryData(FromDate, ToDate, AgentId, Language, StateId, Status, Dealer);
        }

        /// <summary>
        /// AddNPCC
        /// </summary>
        /// <param name="EnquiryDate"></param>
        /// <param name="MobileNumber"></param>
        /// <param name="CustomerName"></param>
        /// <param name="FatherName"></param>
        /// <param name="ZalbevanModelId"></param>
        /// <param name="StateId"></param>
        /// <param name="DistrictId"></param>
        /// <param name="TehsilId"></param>
        /// <param name="VillageId"></param>
        /// <param name="BuyerTypeId"></param>
        /// <param name="TractorBrandId"></param>
        /// <param name="ModelId"></param>
        /// <param name="PYear"></param>
        /// <param name="ApplicationId"></param>
        /// <param name="RetailOptionId"></param>
        /// <param name="ExpDeliveryDate"></param>
        /// <param name="DealerId"></param>
        /// <param name="CompanyId"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public int AddNPCC(string EnquiryDate, string MobileNumber, string CustomerName, string FatherName, int ZalbevanModelId, int StateId, int DistrictId, int TehsilId, int VillageId, int BuyerTypeId, int TractorBrandId, int ModelId, string PYear, int ApplicationId, int RetailOptionId, string ExpDeliveryDate, int DealerId, int CompanyId, int UserId)
        {
            return _enquiryManagementRepository.AddNPCC(EnquiryDate, MobileNumber, CustomerName, FatherName, ZalbevanModelId, StateId, DistrictId, TehsilId, VillageId, BuyerTypeId, TractorBrandId, ModelId, PYear, ApplicationId, RetailOptionId, ExpDeliveryDate, DealerId, CompanyId, UserId);
        }

        /// <summary>
        /// GetCCDashBoardStateList
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="NPCC"></param>
        /// <param name="Duration"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="Month"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<CCDashBoard> GetCCDashBoardStateList(int pageIndex, int pageSize, int NPCC, int Duration, string FromDate, string ToDate, int Month, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _enquiryManagementRepository.GetCCDashBoardStateList(pageIndex, pageSize, NPCC, Duration, FromDate, ToDate, Month, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// GetCCDashBoardAgentList
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="NPCC"></param>
        /// <param name="Duration"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="Month"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<CCDashBoard> GetCCDashBoardAgentList(int pageIndex, int pageSize, int NPCC, int Duration, string FromDate, string ToDate, int Month, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _enquiryManagementRepository.GetCCDashBoardAgentList(pageIndex, pageSize, NPCC, Duration, FromDate, ToDate, Month, dealerId, companyId, userId, out recordsCount);
        }


        //{Start CDMSFM}
        /// <summary>
        /// NewProspectFM
        /// </summary>
        /// <param name="prospect"></param>
        /// <returns></returns>
        public List<M_NewProspectResponse> NewProspectFM(List<M_Prospect> prospect, out int output)
        {
            output = 0;
            return _enquiryManagementRepository.NewProspectFM(prospect, ref output);
        }

        /// <summary>
        /// NewLeadMasters
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        public List<M_LeadSource> NewLeadMasters(out int output)
        {
            output = 0;
            return _enquiryManagementRepository.NewLeadMasters(ref output);
        }

        //{End CDMSFM}
        public int CDMSEnquiry(VymoLead obj)
        {
            return _enquiryManagementRepository.CDMSEnquiry(obj);
        }

        public int GenerateLead(VymoLead objrequest)
        {
            return _enquiryManagementRepository.GenerateLead(objrequest);
        }
        /// <summary>
        /// The ids are forwarded unchanged; this class does not remove duplicates or empty entries.
        /// </summary>
        public int SendMSFL(List<string> ids)
        {
            return _enquiryManagementRepository.SendMSFL(ids);
        }

        /// <summary>
        /// apitype is passed as given, so which consent call happens is decided by the repository.
        /// </summary>
        public int SendConsent(List<string> ids, string apitype)
        {
            return _enquiryManagementRepository.SendConsent(ids, apitype);
        }
        

        public List<M_NewProspectResponse> NewProspectConsentImage(List<M_Prospect> prospect, out int output)
        {
            output = 0;
            return _enquiryManagementRepository.NewProspectConsentImage(prospect, ref output);
        }

        /// <summary>
        /// Takes no input, so what it works on is decided entirely by the repository.
        /// </summary>
        public int GenerateLeadV1()
        {
            return _enquiryManagementRepository.GenerateLeadV1();
        }

        /// <summary>
        /// The mobile number is not checked or reformatted here before it reaches the repository.
        /// </summary>
        public int SendConsentMessage(string MobileNumber, out int output)
        {
            output = 0;
            return _enquiryManagementRepository.SendConsentMessage(MobileNumber, ref output);
        }

        public Consent_Status GetConsentStatus(string MobileNumber, out int output)
        {
            output = 0;
            return _enquiryManagementRepository.GetConsentStatus(MobileNumber, ref output);
        }
    }
}

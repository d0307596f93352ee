namespace Zalbevan.CDMS.Service.Contracts.Presales
{
    using Zalbevan.CDMS.BusinessModel.Master;
    using Zalbevan.CDMS.BusinessModel.Presales;
    using Zalbevan.CDMS.BusinessModel.Vymo;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines the <see cref="IEnquiryManagementService" />.
    /// </summary>
    public interface IEnquiryManagementService
    {
        /// <summary>
        /// Takes prospects in batches and returns one response list. A status also comes back
        /// through out output.
        /// </summary>
        List<M_NewProspectResponse> NewProspect(List<M_Prospect> prospect, out int output);

        /// <summary>
        /// Same input and output shape as NewProspect, and also carries the prospect consent image.
        /// </summary>
        List<M_NewProspectResponse> NewProspectConsentImage(List<M_Prospect> prospect, out int output);

        /// <summary>
        /// The NewProspect.
        /// </summary>
        /// <param name="prospect">The prospect<see cref="List{M_Prospect}"/>.</param>
        /// <param name="output">The output<see cref="int"/>.</param>
        /// <returns>The <see cref="List{M_NewProspectResponse}"/>.</returns>
        List<M_NewProspectResponse> NewProspectFM(List<M_Prospect> prospect, out int output);



        /// <summary>
        /// The GetMyClosableLeads.
        /// </summary>
        /// <param name="request">The request<see cref="M_SyncRequest"/>.</param>
        /// <returns>The <see cref="M_TransactionResponse"/>.</returns>
        M_TransactionResponse GetMyClosableLeads(M_SyncRequest request);

        /// <summary>
        /// The SaveProspectAttachment.
        /// </summary>
        /// <param name="prospect">The prospect<see cref="M_ProspectAttachment"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        int SaveProspectAttachment(M_ProspectAttachment prospect);

        /// <summary>
        /// The SaveEmployeePhoto.
        /// </summary>
        /// <param name="request">The request<see cref="M_EmployeePhotoRequest"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        int SaveEmployeePhoto(M_EmployeePhotoRequest request);

        /// <summary>
        /// The SaveEndResult.
        /// </summary>
        /// <param name="endresult">The endresult<see cref="List{M_EndResult}"/>.</param>
        /// <param name="output">The output<see cref="int"/>.</param>
        /// <returns>The <see cref="List{M_EndResultResponse}"/>.</returns>
        List<M_EndResultResponse> SaveEndResult(List<M_EndResult> endresult, out int output);

        /// <summary>
        /// The SaveFollowupDiscussion.
        /// </summary>
        /// <param name="discussion">The discussion<see cref="M_Save_Followup_Discussion_Request"/>.</param>
        /// <param name="output">The output<see cref="int"/>.</param>
        /// <returns>The <see cref="List{M_ProspectFollowUp_Result}"/>.</returns>
        List<M_ProspectFollowUp_Result> SaveFollowupDiscussion(M_Save_Followup_Discussion_Request discussion, out int output);

        /// <summary>
        /// The GetFollowupDiscussions.
        /// </summary>
        /// <param name="request">The request<see cref="M_Get_Followup_Discussion_Request"/>.</param>
        /// <param name="output">The output<see cref="int"/>.</param>
        /// <returns>The <see cref="List{M_Followup_Discussion}"/>.</returns>
        List<M_Followup_Discussion> GetFollowupDiscussions(M_Get_Followup_Discussion_Request request, out int output);

        /// <summary>
        /// The SaveEmployeeTarget.
        /// </summary>
        /// <param name="target">The target<see cref="M_TargetInput"/>.</param>
        /// <param name="output">The output<see cref="int"/>.</param>
        /// <returns>The <see cref="M_Save_Employee_Target_Response"/>.</returns>
        M_Save_Employee_Target_Response SaveEmployeeTarget(M_TargetInput target, out int output);

        /// <summary>
        /// The GetEmployeeTargetStatistics.
        /// </summary>
        /// <param name="request">The request<see cref="M_EmployeeTargetStat_Request"/>.</param>
        /// <param name="output">The output<see cref="int"/>.</param>
        /// <returns>The <see cref="List{M_EmployeeTargetStat}"/>.</returns>
        List<M_EmployeeTargetStat> GetEmployeeTargetStatistics(M_EmployeeTargetStat_Request request, out int output);

        /// <summary>
        /// The GetEmployeeTargetStatisticsDateRangeWise.
        /// </summary>
        /// <param name="request">The request<see cref="M_EmployeeTargetStatDateRangeWise_Request"/>.</param>
        /// <param name="output">The output<see cref="int"/>.</param>
        /// <returns>The <see cref="List{M_EmployeeTargetStat}"/>.</returns>
        List<M_EmployeeTargetStat> GetEmployeeTargetStatisticsDateRangeWise(M_EmployeeTargetStatDateRangeWise_Request request, out int output);

        /// <summary>
        /// The NewLeadMasters.
        /// </summary>
        /// <param name="output">The output<see cref="int"/>.</param>
        /// <returns>The <see cref="List{M_LeadSource}"/>.</returns>
        List<M_LeadSource> NewLeadMasters(out int output);

        /// <summary>
        /// Lists the calls assigned to one call-centre agent within one company.
        /// </summary>
        List<CallCenterAssign> GetAgentCallDetails(int callCenterAgentId,int companyId);

        /// <summary>
        /// Fetches the enquiry for a call-centre agent, scoped by company and user.
        /// </summary>
        Enquiry GetEnquiryForCallCenterAgent(int companyId, int userId);

        /// <summary>
        /// GetEnquiryValidationForCallCenterAgent.
        /// </summary>
        /// <param name="Selectedval">The Selectedval<see cref="int"/>.</param>
        /// <param name="companyId">The companyId<see cref="int"/>.</param>
        /// <param name="userId">The userId<see cref="int"/>.</param>
        /// <returns>The <see cref="Enquiry"/>.</returns>
        Enquiry GetEnquiryValidationForCallCenterAgent(int Selectedval, int companyId, int userId);

        /// <summary>
        /// Paged enquiry search with many filters. The total count returns through recordsCount.
        /// DealerRecords defaults to 1, and the shorter overload below skips paging and filtering.
        /// </summary>
        IList<Enquiry> GetEnquiryList(int pageIndex, int pageSize, int language, string FromDate, string ToDate, string SearchData, int dealerId, int companyId, int userId, string Status, int LanguageId, int State, string DealerCode, string DateOfEnquiry ,string ToDateOfEnquiry,int AgentId, out int recordsCount, int DealerRecords=1);
        /// <summary>
        /// flag defaults to false.
        /// </summary>
        IList<Enquiry> GetEnquiryList(int dealerId, int companyId, bool flag = false);

        /// <summary>
        /// Looks up an enquiry by id, scoped by dealer and company as well.
        /// </summary>
        Enquiry GetEnquiryById(int enquiryId, int dealerId, int companyId);

        /// <summary>
        /// The state-wise and agent-wise dashboards take identical parameters and differ only in
        /// how rows are grouped.
        /// </summary>
        IList<CCDashBoard> GetCCDashBoardStateList(int pageIndex, int pageSize, int NPCC,int Duration, string FromDate, string ToDate, int Month, int dealerId, int companyId, int userId, out int recordsCount);

        IList<CCDashBoard> GetCCDashBoardAgentList(int pageIndex, int pageSize, int NPCC, int Duration, string FromDate, string ToDate, int Month, int dealerId, int companyId, int userId, out int recordsCount);

        /// <summary>
        /// The enquiry save members each persist one part of an enquiry and return an int. The list
        /// overloads save a whole collection in one call.
        /// </summary>
        int SaveEnquiry(Enquiry enquiry);

        int AssignCallCenterUser(Enquiry enquiry);
        
        int SaveEnquiryProspect(EnquiryProspect prospect);

        int SaveEnquiryExchange(EnquiryExchange exchange);

        int SaveEnquiryEndResult(EnquiryEndResult endResult);

        int SaveCustomerAddress(CustomerAddress customerAddress);

        int SaveEnquiryProspectExpects(IList<EnquiryProspectExpect> prospectExpectations);

        int SaveEnquiryQuestions(IList<EnquiryQuestion> questions);

        int SaveEnquiryTractors(IList<EnquiryTractor> tractors);

        int SaveEnquiryCompetitors(IList<EnquiryCompetitor> productCompetitors);

        int SaveCustomerTractorUsages(IList<CustomerTractorUsage> tractorUsages);

        int SaveCustomerCrops(IList<CustomerCrop> crops);
        /// <summary>
        /// NPCC is saved from an Enquiry here. AddNPCC below instead takes every field as a
        /// separate argument.
        /// </summary>
        int SaveNPCC(Enquiry enquiry);
        int SaveEnquiryValidation (Enquiry enquiry);
        /// <summary>
        /// Export without paging, filtered by date range, agent, language, state, status and
        /// dealer.
        /// </summary>
        List<EnquiryExcel> DownloadEnquiryData(string FromDate, string ToDate, int AgentId, int Language, int StateId, string Status,string Dealer);

        /// <summary>
        /// Dates are passed as strings, and every master value is passed as an int id.
        /// </summary>
        int AddNPCC(string EnquiryDate, string MobileNumber, string CustomerName, string FatherName, int ZalbevanModelId, int StateId, int DistrictId, int TehsilId, int VillageId, int BuyerTypeId, int TractorBrandId, int ModelId, string PYear, int ApplicationId, int RetailOptionId, string ExpDeliveryDate, int DealerId,int CompanyId, int UserId);

        /// <summary>
        /// The CDMSEnquiry.
        /// </summary>
        /// <param name="obj">The obj<see cref="VymoLead"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        int CDMSEnquiry(VymoLead obj);

        /// <summary>
        /// The Generate lead.
        /// </summary>
        /// <param name="objrequest">The objrequest<see cref="VymoLead"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        int GenerateLead(VymoLead objrequest);

        /// <summary>
        /// The SendMSFL.
        /// </summary>
        /// <param name="ids">The ids<see cref="List{string}"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        int SendMSFL(List<string> ids);

        /// <summary>
        /// The SendConsent.
        /// </summary>
        /// <param name="ids">The ids<see cref="List{string}"/>.</param>
        /// <param name="apitype">The apitype<see cref="string"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        int SendConsent(List<string> ids, string apitype);

        /// <summary>
        /// The GenerateLeadV1.
        /// </summary>
        /// <returns>The <see cref="int"/>.</returns>
        int GenerateLeadV1();

        /// <summary>
        /// Both consent members key on the mobile number and set a status through out output.
        /// </summary>
        int SendConsentMessage(string MobileNumber, out int output);

        /// <summary>
        /// Returns the consent state for the number that SendConsentMessage addressed.
        /// </summary>
        Consent_Status GetConsentStatus(string MobileNumber, out int output);

    }
}

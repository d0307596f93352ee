/*
 * Declares the presales contract for prospects, follow-ups, employee targets, call-center enquiry
 * handling, NPCC records, leads and consent messaging. Many members pair a returned list or object
 * with a ref int output, so one call carries both data and a separate integer result. Paged
 * queries report their total through an out recordsCount. Bulk savers take whole lists and return
 * a single int.
 */
using System;
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.BusinessModel.Vymo;

namespace Zalbevan.CDMS.Repository.Contracts.Presales
{
   public interface IEnquiryManagementRepository
   {
      #region GDPR


      /// <summary>
      /// The ref parameter means callers must pass an assigned int variable. After the call they
      /// read it alongside the returned list. NewProspectConsentImage and NewProspectFM share this
      /// exact shape.
      /// </summary>
      List<M_NewProspectResponse> NewProspect(List<M_Prospect> prospect, ref int output);
      List<M_NewProspectResponse> NewProspectConsentImage(List<M_Prospect> prospect, ref int output);
      /// <summary>
      /// This takes no filter at all. The only input is the ref output, which the implementation
      /// may also read.
      /// </summary>
      List<M_LeadSource> NewLeadMasters(ref int output);
      int SaveProspectAttachment(M_ProspectAttachment prospect);
      int SaveEmployeePhoto(M_EmployeePhotoRequest request);
      List<M_EndResultResponse> SaveEndResult(List<M_EndResult> endresult, ref int output);
      List<M_ProspectFollowUp_Result> SaveFollowupDiscussion(M_Save_Followup_Discussion_Request discussion, ref int output);
      List<M_ProspectFollowUp_Result> GetTodayFollowups(int company_id);
      List<M_Followup_Discussion> GetFollowupDiscussions(M_Get_Followup_Discussion_Request request, ref int output);
      M_Save_Employee_Target_Response SaveEmployeeTarget(M_TargetInput target, ref int output);
      List<M_EmployeeTargetStat> GetEmployeeTargetStatistics(M_EmployeeTargetStat_Request request, ref int output);
      List<M_EmployeeTargetStat> GetEmployeeTargetStatisticsDateRangeWise(M_EmployeeTargetStatDateRangeWise_Request request, ref int output);
      List<M_Zero_Enquiry> GetZeroEnquiryList(M_BaseData request);
      List<M_No_Show> GetNoShowList(M_BaseData request);
      List<M_Zero_Delivery> GetZeroDeliveryList(M_BaseData request);
      List<CallCenterAssign> GetAgentCallDetails(int callCenterAgentId, int companyId);
      Enquiry GetEnquiryForCallCenterAgent(int companyId, int userId);
      Enquiry GetEnquiryValidationForCallCenterAgent(int Selectedval, int companyId, int userId);
      int AssignCallCenterUser(Enquiry enquiry);
      /// <summary>
      /// The out recordsCount sits before the optional DealerRecords, which defaults to 1. Callers
      /// wanting the default still pass recordsCount positionally, with "out" on the variable. C#
      /// requires every implementation to assign recordsCount before returning. Most filters are
      /// strings, so an implementation must parse their date formats.
      /// </summary>
      IList<Enquiry> GetEnquiryList(int pageIndex, int pageSize, int language, string FromDate, string ToDate, string SearchData, int dealerId, int companyId, int userId, string Status, int LanguageId, int State, string DealerCode, string DateOfEnquiry, string ToDateOfEnquiry, int AgentId, out int recordsCount, int DealerRecords = 1);
      /// <summary>
      /// This is an unpaged overload selected by argument count. With only dealerId and companyId
      /// given, flag is false.
      /// </summary>
      IList<Enquiry> GetEnquiryList(int dealerId, int companyId, bool flag = false);
      Enquiry GetEnquiryById(int enquiryId, int dealerId, int companyId);
      IList<CCDashBoard> GetCCDashBoardStateList(int pageIndex, int pageSize, int NPCC, int Duration, string FromDate, string ToDate, int Month, int dealerId, int companyId, int userId, out int recordsCount);
      IList<CCDashBoard> GetCCDashBoardAgentList(int pageIndex, int pageSize, int NPCC, int Duration, string FromDate, string ToDate, int Month, int dealerId, int companyId, int userId, out int recordsCount);
      int SaveEnquiry(Enquiry enquiry);
      int SaveEnquiryProspect(EnquiryProspect prospect);
      int SaveEnquiryExchange(EnquiryExchange exchange);
      int SaveEnquiryEndResult(EnquiryEndResult endResult);
      int SaveCustomerAddress(CustomerAddress customerAddress);
      /// <summary>
      /// This and the following list savers each return one int for the whole batch. Callers get no
      /// per-item outcome through this contract.
      /// </summary>
      int SaveEnquiryProspectExpects(IList<EnquiryProspectExpect> prospectExpectations);
      int SaveEnquiryQuestions(IList<EnquiryQuestion> questions);
      int SaveEnquiryTractors(IList<EnquiryTractor> tractors);
      int SaveEnquiryCompetitors(IList<EnquiryCompetitor> productCompetitors);
      int SaveCustomerTractorUsages(IList<CustomerTractorUsage> tractorUsages);
      int SaveCustomerCrops(IList<CustomerCrop> crops);
      int SaveNPCC(Enquiry enquiry);
      int SaveEnquiryValidation(Enquiry enquiry);
      List<EnquiryExcel> DownloadEnquiryData(string FromDate, string ToDate, int AgentId, int Language, int StateId, string Status, string Dealer);
      /// <summary>
      /// This is an NPCC entry path that takes scalar fields instead of an Enquiry. Both dates
      /// arrive as strings, and every id is a plain int with no nullable option.
      /// </summary>
      int AddNPCC(string EnquiryDate, string MobileNumber, string CustomerName, string FatherName, int ZalbevanModelId, int StateId, int DistrictId, int TehsilId, int VillageId, int BuyerTypeId, int TractorBrandId, int ModelId, string PYear, int ApplicationId, int RetailOptionId, string ExpDeliveryDate, int DealerId, int CompanyId, int UserId);
      M_TransactionResponse GetMyClosableLeads(M_SyncRequest request);
      List<M_NewProspectResponse> NewProspectFM(List<M_Prospect> prospect, ref int output);
      int CDMSEnquiry(VymoLead obj);
      int GenerateLead(VymoLead objrequest);
      int SendMSFL(List<string> ids);
      int SendConsent(List<string> ids, string apptype);
      /// <summary>
      /// GenerateLeadV1 takes no arguments, unlike GenerateLead, which receives a lead object.
      /// </summary>
      int GenerateLeadV1();
      int SendConsentMessage(string MobileNumber, ref int output);
      /// <summary>
      /// Consent status is returned as an object, while the ref output carries an extra integer.
      /// </summary>
      Consent_Status GetConsentStatus(string MobileNumber, ref int output);

      #endregion
    }
}

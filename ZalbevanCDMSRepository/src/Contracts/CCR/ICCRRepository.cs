/*
 * Defines the complaint (CCR) contract. It supplies dropdown sources for groups, observations,
 * complaints, severities, dealers and statuses. It also covers saving and status updates, listing
 * and dashboard queries, and lookups by serial, part and chassis number. Most lookups return
 * ManageDropdown lists so screens can bind them the same way. Observations take a group id, and
 * actual complaints take both group and observation id, so these dropdowns are filled in that
 * order.
 */
using Zalbevan.CDMS.BusinessModel.CCR;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.CCR
{
    public interface ICCRRepository
    {
        IList<ManageDropdown> GetCCRGroup();
        IList<ManageDropdown> GetDepotStock(int UserId, string Role);
        IList<ManageDropdown> GetCCRActualComplaints(int groupId, int observation_id);
        IList<ManageDropdown> GetCCRObservations(int groupId);
        IList<ManageDropdown> GetDealerLocationByEmp(int EmpId, string Role);
        ManageDropdown GetDealerNameById(int DealerId);
        EmailDetails SaveCCRComplaints(CCRcs obj);
        IList<ManageDropdown> GetApplicationRelevant();
        /// <summary>
        /// Paged listings return the total through the out recordsCount alongside the page, so one
        /// call gives both. The closure list, the PTR list and the Excel summary follow the same
        /// pattern.
        /// </summary>
        ListingModel GetComplaintList(M_CCRSearch objSearch, out int recordsCount);
        ListingModel GetComplaintCloserList(M_CCRSearch objSearch, out int recordsCount);
        IList<ManageDropdown> GetCCRSeverity();
        IList<ManageDropdown> GetCCRObjective();
        CCRDashboard GetCCRDashboard(M_CCRSearch objSearch);
        EmailDetails UpdateStatus(CCRcs obj);
        /// <summary>
        /// The dates travel as strings, so their format must match what the implementation parses.
        /// </summary>
        IList<ComplaintSummary> GetComplaintSummaryRecordsExcel(string fromdate, string todate, int userId, out int recordsCount);
        IList<ManageDropdown> GetCCRStates(M_CCRSearch ObjSearch);
        IList<ManageDropdown> GetCCRModel();
        /// <summary>
        /// The dealer ids arrive as a single string, not a collection. The caller must build it in
        /// whatever form the implementation splits.
        /// </summary>
        IList<ManageDropdown> GetDealersBySelectedIds(string DealerIds);
        ComplaintSummary_details GetCCrCompaintsDetails(int CCRCompaintsId);
        IList<ManageDropdown> GetCCRActionStatus();
        IList<ManageDropdown> GetQCStatus();
        int UpdatePDFName(int CCRId, string pdfname, int userId);
        IList<ManageDropdown> GetCCM(int EmpId, string Role);
        IList<ManageDropdown> GetDealerCode();
        TractorDetails GetSerialNo(string serialno);
        string MatchCCRNo(string ccrno);
        CCRStatus FillStatusNRemarks(int ccrid);
        string ValidateChassisNo(string chasisNo, int Id);
        PartDetails GetPartNo(string partno);
        CCRcs GetCCrCompaintsDetailsEdit(int CCRCompaintsId);
        List<ManageDropdown> GetDealerLocationByState(int EmpId, string Role, int stateId);

        /// <summary>
        /// Unlike UpdateStatus, which returns EmailDetails, this _fm variant returns an int, so
        /// callers of the two paths check results differently.
        /// </summary>
        int UpdateStatus_fm(CCRcs obj);
        EmailDetails SaveCCRComplaints_fm(CCRcs obj);
        ListingModel GetAllPTRList(M_CCRSearch objSearch, out int recordsCount);
        IList<ManageDescrDropdown> GetModelDisc();

        IList<ManageDropdown> GetFeedbackList();
    }
}

/*
 * Declares the CCR complaint service: dropdown lookups, saving, editing and status updates of
 * complaints, listings, a dashboard, an Excel summary, and checks on serial, part and chassis
 * numbers. Most lookups return ManageDropdown lists, and several take an employee or user id
 * together with a role.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.CCR;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.CCR
{
    public interface ICCRService
    {
        IList<ManageDropdown> GetCCRGroup();
        IList<ManageDropdown> GetDepotStock(int UserId,string Role);
        /// <summary>
        /// Takes both a group and an observation id, while observations take only the group, so
        /// callers pick a group, then an observation, then a complaint.
        /// </summary>
        IList<ManageDropdown> GetCCRActualComplaints(int groupId, int observation_id);
        IList<ManageDropdown> GetCCRObservations(int groupId);
        IList<ManageDropdown> GetDealerLocationByEmp(int EmpId, string Role);
        ManageDropdown GetDealerNameById(int DealerId);
        /// <summary>
        /// Returns a page model plus the total match count through out; the closer and PTR listings
        /// take the same filter type.
        /// </summary>
        ListingModel GetComplaintList(M_CCRSearch objSearch, out int recordsCount);
        ListingModel GetComplaintCloserList(M_CCRSearch objSearch, out int recordsCount);
        EmailDetails SaveCCRComplaints(CCRcs obj);
        IList<ManageDropdown> GetApplicationRelevant();
        IList<ManageDropdown> GetCCRSeverity();
        IList<ManageDropdown> GetCCRObjective();
        CCRDashboard GetCCRDashboard(M_CCRSearch objSearch);
        EmailDetails UpdateStatus(CCRcs obj);
        IList<ComplaintSummary> GetComplaintSummaryRecordsExcel(string fromdate, string todate, int userId, out int recordsCount);
        IList<ManageDropdown> GetCCRStates(M_CCRSearch ObjSearch);
        IList<ManageDropdown> GetCCRModel();
        IList<ManageDropdown> GetDealersBySelectedIds(string DealerIds);
        ComplaintSummary_details GetCCrCompaintsDetails(int CCRCompaintsId);
        IList<ManageDropdown> GetCCRActionStatus();
        IList<ManageDropdown> GetQCStatus();
        int UpdatePDFName(int CCRId, string pdfName, int UserId);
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
        /// Returns a plain int, unlike UpdateStatus, which returns EmailDetails for the same CCRcs
        /// input.
        /// </summary>
        int UpdateStatus_fm(CCRcs obj);
        EmailDetails SaveCCRComplaints_fm(CCRcs obj);
        ListingModel GetAllPTRList(M_CCRSearch objSearch, out int recordsCount);
        IList<ManageDescrDropdown> GetModelDisc();
        IList<ManageDropdown> GetFeedbackList();

    }
}

/*
 * Service facade for CCR complaints: dropdown lookups, paged complaint and PTR lists, dashboard
 * figures, saving and status updates, and lookups by serial, part, chassis and CCR number. Each
 * method forwards its arguments unchanged to the same-named ICCRRepository method and returns its
 * result, so any filtering by user, role or dealer is done there.
 */
using Zalbevan.CDMS.BusinessModel.CCR;
using Zalbevan.CDMS.Repository.Contracts.CCR;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.CCR
{
    public class CCRService : ICCRService
    {
        /// <summary>
        /// Set only in the constructor and used by every method.
        /// </summary>
        private ICCRRepository _iCCRRepository;

        public CCRService(ICCRRepository CCRRepository)
        {
            _iCCRRepository = CCRRepository;
        }
        public IList<ManageDropdown> GetCCRGroup()
        {
            return _iCCRRepository.GetCCRGroup();
        }
        public IList<ManageDropdown> GetDepotStock(int UserId, string Role)
        {
            return _iCCRRepository.GetDepotStock(UserId, Role);
        }
        /// <summary>
        /// Takes both the group and the observation id, whereas GetCCRObservations below takes only
        /// the group, so callers can narrow group, then observation, then actual complaint.
        /// </summary>
        public IList<ManageDropdown> GetCCRActualComplaints(int groupId,int observation_id)
        {
            return _iCCRRepository.GetCCRActualComplaints(groupId, observation_id);
        }
        public IList<ManageDropdown> GetCCRObservations(int groupId)
        {
            return _iCCRRepository.GetCCRObservations(groupId);
        }
        public IList<ManageDropdown> GetDealerLocationByEmp(int EmpId, string Role)
        {
            return _iCCRRepository.GetDealerLocationByEmp(EmpId, Role);
        }

        public ManageDropdown GetDealerNameById(int DealerId)
        {
            return _iCCRRepository.GetDealerNameById(DealerId);
        }


        /// <summary>
        /// recordsCount is set by the repository alongside the ListingModel; GetComplaintCloserList
        /// and GetAllPTRList follow the same pattern with the same search model.
        /// </summary>
        public ListingModel GetComplaintList(M_CCRSearch objSearch, out int recordsCount)
        {
            return _iCCRRepository.GetComplaintList(objSearch, out recordsCount);
        }


        public ListingModel GetComplaintCloserList(M_CCRSearch objSearch, out int recordsCount)
        {
            return _iCCRRepository.GetComplaintCloserList(objSearch, out recordsCount);
        }

        /// <summary>
        /// Returns EmailDetails from the repository rather than a status code; SaveCCRComplaints_fm
        /// and UpdateStatus return the same type, while UpdateStatus_fm returns an int.
        /// </summary>
        public EmailDetails SaveCCRComplaints(CCRcs obj)
        {
            return _iCCRRepository.SaveCCRComplaints(obj);
        }
        public IList<ManageDropdown> GetApplicationRelevant()
        {
            return _iCCRRepository.GetApplicationRelevant();
        }
        public IList<ManageDropdown> GetCCRSeverity()
        {
            return _iCCRRepository.GetCCRSeverity();
        }
        public IList<ManageDropdown> GetCCRObjective()
        {
            return _iCCRRepository.GetCCRObjective();
        }

        public CCRDashboard GetCCRDashboard(M_CCRSearch objSearch)
        {
            return _iCCRRepository.GetCCRDashboard(objSearch);
        }

        public EmailDetails UpdateStatus(CCRcs obj)
        {
            return _iCCRRepository.UpdateStatus(obj);
        }

        /// <summary>
        /// fromdate and todate are strings passed on unparsed; recordsCount comes back from the
        /// repository.
        /// </summary>
        public IList<ComplaintSummary> GetComplaintSummaryRecordsExcel(string fromdate, string todate, int userId, out int recordsCount)
        {
            return _iCCRRepository.GetComplaintSummaryRecordsExcel(fromdate, todate, userId, out recordsCount);
        }

        public IList<ManageDropdown> GetCCRStates(M_CCRSearch ObjSearch)
        {
            return _iCCRRepository.GetCCRStates(ObjSearch);
        }
        public IList<ManageDropdown> GetCCRModel()
        {
            return _iCCRRepository.GetCCRModel();
        }
        /// <summary>
        /// DealerIds is a single string, passed on as given; splitting or parsing it is left to the
        /// repository.
        /// </summary>
        public IList<ManageDropdown> GetDealersBySelectedIds(string DealerIds)
        {
            return _iCCRRepository.GetDealersBySelectedIds(DealerIds);
        }
        public ComplaintSummary_details GetCCrCompaintsDetails(int CCRCompaintsId)
        {
            return _iCCRRepository.GetCCrCompaintsDetails(CCRCompaintsId);
        }
        public IList<ManageDropdown> GetCCRActionStatus()
        {
            return _iCCRRepository.GetCCRActionStatus();
        }
        public IList<ManageDropdown> GetQCStatus()
        {
            return _iCCRRepository.GetQCStatus();
        }
        /// <summary>
        /// Passes CCRId, pdfName and UserId in that order and returns the repository's int result.
        /// </summary>
        public int UpdatePDFName(int CCRId, string pdfName, int UserId)
        {
            return _iCCRRepository.UpdatePDFName(CCRId,pdfName,UserId);
        }
        public IList<ManageDropdown> GetCCM(int EmpId, string Role)
        {
            return _iCCRRepository.GetCCM(EmpId,Role);
        }
        public IList<ManageDropdown> GetDealerCode()
        {
            return _iCCRRepository.GetDealerCode();
        }
        /// <summary>
        /// GetSerialNo, MatchCCRNo, ValidateChassisNo and GetPartNo are lookups keyed by a typed-in
        /// string; MatchCCRNo and ValidateChassisNo return a string result from the repository.
        /// </summary>
        public TractorDetails GetSerialNo(string serialno)
        {
            return _iCCRRepository.GetSerialNo(serialno);
        }
        public string MatchCCRNo(string ccrno)
        {
            return _iCCRRepository.MatchCCRNo(ccrno);
        }
        public CCRStatus FillStatusNRemarks(int ccrid)
        {
            return _iCCRRepository.FillStatusNRemarks(ccrid);
        }
        public string ValidateChassisNo(string chasisNo, int Id)
        {
            return _iCCRRepository.ValidateChassisNo(chasisNo, Id);
        }

        public PartDetails GetPartNo(string partno)
        {
            return _iCCRRepository.GetPartNo(partno);
        }

        /// <summary>
        /// Returns CCRcs, the same type SaveCCRComplaints accepts, while GetCCrCompaintsDetails
        /// above returns ComplaintSummary_details for the same id.
        /// </summary>
        public CCRcs GetCCrCompaintsDetailsEdit(int CCRCompaintsId)
        {
            return _iCCRRepository.GetCCrCompaintsDetailsEdit(CCRCompaintsId);
        }

        /// <summary>
        /// Returns a concrete List, unlike the other dealer-location lookup, and adds stateId to
        /// the EmpId and Role filters.
        /// </summary>
        public List<ManageDropdown> GetDealerLocationByState(int EmpId, string Role, int stateId)
        {
            return _iCCRRepository.GetDealerLocationByState(EmpId,Role,stateId);
        }

        public int UpdateStatus_fm(CCRcs obj)
        {
            return _iCCRRepository.UpdateStatus_fm(obj);
        }

        public EmailDetails SaveCCRComplaints_fm(CCRcs obj)
        {
            return _iCCRRepository.SaveCCRComplaints_fm(obj);
        }

        public ListingModel GetAllPTRList(M_CCRSearch objSearch, out int recordsCount)
        {
            return _iCCRRepository.GetAllPTRList(objSearch, out recordsCount);
        }

        /// <summary>
        /// Returns ManageDescrDropdown items rather than ManageDropdown.
        /// </summary>
        public IList<ManageDescrDropdown> GetModelDisc()
        {
            return _iCCRRepository.GetModelDisc();
        }

        public IList<ManageDropdown> GetFeedbackList()
        {
            return _iCCRRepository.GetFeedbackList();
        }
    }
}

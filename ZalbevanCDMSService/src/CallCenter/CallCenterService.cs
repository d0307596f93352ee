/*
 * Call-center service over ICallCenterRepository and IOtherMasterRepository. Complaint and
 * reference-lead calls forward to the call-center repository unchanged; ReferenceListWithState and
 * GetComplaintMasterV2 instead combine two repository results into one view model, mapping
 * reference and state rows to CCMaster id and name pairs.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.CallCenter;
using Zalbevan.CDMS.Repository.Contracts.CallCenter;
using Zalbevan.CDMS.Repository.Contracts.Master;

namespace Zalbevan.CDMS.Service.CallCenter
{
    public class CallCenterService : ICallCenterService
    {
        private ICallCenterRepository _ccRepository;
        /// <summary>
        /// Used only by ReferenceListWithState, for the state list.
        /// </summary>
        private IOtherMasterRepository _otherMasterRepository;
        public CallCenterService(ICallCenterRepository callcenterRepository, IOtherMasterRepository otherMasterRepository)
        {
            _ccRepository = callcenterRepository;
            _otherMasterRepository = otherMasterRepository;
        }
        public SPResponseResult AddReferenceLead(CustomerReferenceRequest obj)
        {
            return _ccRepository.AddReferenceLead(obj);
        }
        public IList<CustomerComplaintRequest> GetComplaints(CustComplaint obj)
        {
            return _ccRepository.GetComplaints(obj);
        }
        public ReferenceListWithState ReferenceListWithState(int referenceID)
        {
            // Fixed arguments for GetStateList; this method always requests states with these
            // three values, whatever referenceID is.
            int serviceType = 0;
            int categoryId = 1;
            int contentId = 0;
            ReferenceListWithState vm = new ReferenceListWithState();

            // Copies only Id and Name of each referral entry into CCMaster; an empty list gives an
            // empty service list.
            IList<BusinessModel.Master.ReferenceList> _list = _ccRepository.GetReferralFriendList(referenceID);
            List<CCMaster> _referenceList = new List<CCMaster>();
            foreach (var item in _list)
            {
                var c = new CCMaster { id = item.Id, name = item.Name };
                _referenceList.Add(c);
            }

            IList<BusinessModel.Master.BaseData> _slist = _otherMasterRepository.GetStateList(serviceType, categoryId, contentId);
            List<CCMaster> _stateList = new List<CCMaster>();
            foreach (var item in _slist)
            {
                var c = new CCMaster { id = item.Id, name = item.Name };
                _stateList.Add(c);
            }
            // service holds the referral entries and state holds the states, each in repository
            // order.
            vm.service = _referenceList;
            vm.state = _stateList;

            return vm;
        }
        /// <summary>
        /// All ten arguments go to the repository in the same order; responseDateTime and
        /// resolutionDateTime stay strings and are not parsed here.
        /// </summary>
        public SPResponseResult AddCustComplaints(int ComplaintId, string Response, int complaintType, string complaintResolution, string Remarks, string attachments, string TmCCmRemarks, string Role, string responseDateTime, string resolutionDateTime)
        {
            return _ccRepository.AddCustComplaints(ComplaintId, Response, complaintType, complaintResolution, Remarks, attachments, TmCCmRemarks, Role, responseDateTime, resolutionDateTime);
        }

        public IList<CustomerComplaintRequest> GetFMComplaints(CustComplaint obj)
        {
            return _ccRepository.GetFMComplaints(obj);
        }
        /// <summary>
        /// Same signature and forwarding as AddCustComplaints, but to the repository's FM variant.
        /// </summary>
        public SPResponseResult AddFMCustComplaints(int ComplaintId, string Response, int complaintType, string complaintResolution, string Remarks, string attachments, string TmCCmRemarks, string Role, string responseDateTime, string resolutionDateTime)
        {
            return _ccRepository.AddFMCustComplaints(ComplaintId, Response, complaintType, complaintResolution, Remarks, attachments, TmCCmRemarks, Role, responseDateTime, resolutionDateTime);
        }

        /// <summary>
        /// Makes two repository calls in sequence, types then remarks; if the first throws, no
        /// remarks are fetched.
        /// </summary>
        public ComplaintMastersList GetComplaintMasterV2()
        {
            var _masters = new ComplaintMastersList();
            _masters.ComplaintTypes = _ccRepository.GetComplaintMasterV2();
            _masters.ComplaintRemarks = _ccRepository.GetAllComplaintRemarks();
            return _masters;
        }
    }
}

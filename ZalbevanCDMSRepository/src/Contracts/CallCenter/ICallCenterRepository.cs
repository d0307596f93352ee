/*
 * Call-centre contract covering referral leads and the friends referred under a reference id. It
 * reads complaints in a standard and an FM form that share request and result types, and records
 * responses to those complaints. It also reads complaint master data and remarks.
 */
using Zalbevan.CDMS.BusinessModel.CallCenter;
using Zalbevan.CDMS.BusinessModel.Master;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.CallCenter
{
    public interface ICallCenterRepository
    {
        SPResponseResult AddReferenceLead(CustomerReferenceRequest obj);
        IList<ReferenceList> GetReferralFriendList(int refID);
        IList<CustomerComplaintRequest> GetComplaints(CustComplaint cust);
        IList<CustomerComplaintRequest> GetFMComplaints(CustComplaint cust);
        /// <summary>
        /// Ten positional parameters are passed, most of them strings, including both date-times.
        /// Argument order must be exact. AddFMCustComplaints has the identical signature.
        /// </summary>
        SPResponseResult AddCustComplaints(int ComplaintId, string Response,int complaintType, string complaintResolution, string Remarks, string attachments, string TmCCmRemarks, string Role,string responseDateTime, string resolutionDateTime);

        SPResponseResult AddFMCustComplaints(int ComplaintId, string Response, int complaintType, string complaintResolution, string Remarks, string attachments, string TmCCmRemarks, string Role, string responseDateTime, string resolutionDateTime);


        IList<CCMaster> GetComplaintMasterV2();
        IList<CCMaster> GetAllComplaintRemarks();
    }
}

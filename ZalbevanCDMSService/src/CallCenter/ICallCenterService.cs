/*
 * Declares call center operations: adding a reference lead and reading it back with its state,
 * listing customer complaints, recording a response to one, and loading complaint masters. Each
 * complaint operation has an FM twin with the same signature.
 */
using Zalbevan.CDMS.BusinessModel.CallCenter;
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel;

namespace Zalbevan.CDMS.Service.CallCenter
{
    public interface ICallCenterService
    {
        /// <summary>
        /// The AddReferenceLead.
        /// </summary>
        /// <param name="obj">The obj<see cref="CustomerReferenceRequest"/>.</param>
        /// <returns>The <see cref="SPResponseResult"/>.</returns>
        SPResponseResult AddReferenceLead(CustomerReferenceRequest obj);

        /// <summary>
        /// The ReferenceListWithState.
        /// </summary>
        /// <param name="referenceID">The referenceID<see cref="int"/>.</param>
        /// <returns>The <see cref="ReferenceListWithState"/>.</returns>
        ReferenceListWithState ReferenceListWithState(int referenceID);

        /// <summary>
        /// Both listing methods take the same CustComplaint filter and return lists of
        /// CustomerComplaintRequest.
        /// </summary>
        IList<CustomerComplaintRequest> GetComplaints(CustComplaint cust);

        IList<CustomerComplaintRequest> GetFMComplaints(CustComplaint cust);

        /// <summary>
        /// Identifies the complaint by ComplaintId and takes the response and resolution date-times
        /// as strings, not DateTime, so the type does not fix their format.
        /// </summary>
        SPResponseResult AddCustComplaints(int ComplaintId, string Response, int complaintType, string complaintResolution, string Remarks, string attachments, string TmCCmRemarks, string Role,string responseDateTime, string resolutionDateTime);

        SPResponseResult AddFMCustComplaints(int ComplaintId, string Response, int complaintType, string complaintResolution, string Remarks, string attachments, string TmCCmRemarks, string Role, string responseDateTime, string resolutionDateTime);

        /// <summary>
        /// Gets the complaint master v2.
        /// </summary>
        /// <returns>ComplaintMastersList.</returns>
        ComplaintMastersList GetComplaintMasterV2();

    }
}

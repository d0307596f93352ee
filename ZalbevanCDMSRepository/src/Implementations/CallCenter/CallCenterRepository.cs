/*
 * Reads and writes call-center data (reference leads, referral lists, customer complaints and
 * their responses, complaint masters and remarks) through stored procedures run by the static Db
 * helper. Each method builds its own DbParam array, calls one procedure and maps the returned
 * columns onto business models, so the class keeps no state between calls and needs no call order.
 * None of the methods catch exceptions, so database or mapping errors reach the caller. Write
 * methods turn the first returned row into an SPResponseResult or return null. List methods return
 * an empty list when nothing comes back, except the referral list, which returns null.
 */
using Zalbevan.CDMS.BusinessModel.CallCenter;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.CallCenter;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Zalbevan.CDMS.Common;



namespace Zalbevan.CDMS.Repository.Implementations.CallCenter
{
    /// <summary>
    /// class to manage call center repository
    /// </summary>
    public class CallCenterRepository : ICallCenterRepository
    {

        #region Public Methods

     
        public SPResponseResult AddReferenceLead(CustomerReferenceRequest obj)
        {
            DbParam[] sqlParams = new DbParam[]
            {
                new DbParam("@PreferredModel", obj.ModelName, SqlDbType.VarChar),
                new DbParam("@CustomerName", obj.CustomerName, SqlDbType.VarChar),
                new DbParam("@MobileNumber", obj.MobileNumber, SqlDbType.VarChar),
                new DbParam("@LeadSource", obj.LeadSource, SqlDbType.VarChar),
                new DbParam("@StateID", obj.StateId, SqlDbType.Int),
                new DbParam("@TehsilID", obj.TehsilId, SqlDbType.Int),
                new DbParam("@DistrictID", obj.DistrictId, SqlDbType.Int),
                new DbParam("@VillageID", obj.VillageId, SqlDbType.Int),
                new DbParam("@DealerID", obj.DealerId, SqlDbType.Int),
                new DbParam("@CreatedBy", obj.CBy, SqlDbType.Int),
                new DbParam("@Remarks", obj.Remarks, SqlDbType.VarChar),
                new DbParam("@ReferenceTypeId", obj.referenceTypeId, SqlDbType.Int),
            };

            // Only the first row is read. Its ResultStatus and ResultMessage columns carry the
            // procedure's outcome, so a rejected lead still comes back as a non-null result with a
            // status to inspect.
            var row = Db.GetDataRow("usp_cc_add_reference_digital_enquiry", sqlParams);

            if (row != null)
            {
                return new SPResponseResult
                {
                    ResultStatus = Db.ToString(row["ResultStatus"]),
                    ResultMessage = Db.ToString(row["ResultMessage"]),
                };
            }

            // Null means the procedure returned no row at all, which is distinct from a row
            // reporting a failure status; callers must check for null before reading ResultStatus.
            return null;

        }

        /// <summary>
        /// Loads referral entries for one reference id and returns null, not an empty list, when
        /// the table is null or has no rows, so every caller needs a null check.
        /// </summary>
        public IList<ReferenceList> GetReferralFriendList(int referenceId)
        {
            IList<ReferenceList> linstReferences = null;
            DbParam[] sqlParams = new DbParam[]
            {
                new DbParam("@reference_id", referenceId, SqlDbType.Int)
            };

            DataTable dtReferences = Db.GetDataTable("[dbo].[usp_adm_referfriend_list]", sqlParams);

            if (dtReferences != null && dtReferences.Rows.Count > 0)
            {
                // The list is created only once rows exist; this is what keeps the empty case null
                // instead of empty.
                linstReferences = new List<ReferenceList>();

                foreach (DataRow dr in dtReferences.Rows)
                {
                    ReferenceList referenceList = new ReferenceList();

                    referenceList.Id = Db.ToInteger(dr["Id"]);
                    // The reference_id column is stored in CategoryId, so the id passed in comes
                    // back on each entry under that name.
                    referenceList.CategoryId = Db.ToInteger(dr["reference_id"]);
                    referenceList.Code = Db.ToString(dr["code"]);
                    referenceList.Name = Db.ToString(dr["name"]);
                    referenceList.ShortName = Db.ToString(dr["short_name"]);
                    referenceList.Description = Db.ToString(dr["description"]);
                    // These nested assignments need ReferenceList to have already created Dealer
                    // and Dealer.Company; if either is null a NullReferenceException ends the
                    // whole call and no partial list is returned.
                    referenceList.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    referenceList.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    referenceList.CBy = Db.ToInteger(dr["c_by"]);
                    referenceList.CTime = Db.ToDateTime(dr["c_time"]);
                    // is_active is kept as a single character rather than a boolean, so
                    // comparisons elsewhere must use the character value.
                    referenceList.IsActive = Db.ToChar(dr["is_active"]);
                    referenceList.UBy = Db.ToInteger(dr["u_by"]);
                    referenceList.UTime = Db.ToDateTime(dr["u_time"]);

                    linstReferences.Add(referenceList);
                }
            }

            return linstReferences;

        }
        /// <summary>
        /// Lists customer complaints visible to a user, filtered by branch, dealer, date range,
        /// sales flag, role and dealership type, and maps each row into a CustomerComplaintRequest.
        /// </summary>
        public IList<CustomerComplaintRequest> GetComplaints(CustComplaint cust)
        {
            // The list starts empty, so a null table or zero rows yields an empty, non-null list.
            IList<CustomerComplaintRequest> lstComplaints = new List<CustomerComplaintRequest>();

            // startDate and endDate are passed as VarChar strings, so their format is not checked
            // here and is interpreted by the procedure.
            DbParam[] sqlParams = new DbParam[]
            {
                new DbParam("@UserId", cust.UserId, SqlDbType.Int),
                new DbParam("@BranchId", cust.BranchId, SqlDbType.Int),
                new DbParam("@DealerId", cust.DealerId, SqlDbType.Int),
                new DbParam("@startDate", cust.startDate, SqlDbType.VarChar),
                new DbParam("@endDate", cust.endDate, SqlDbType.VarChar),
                new DbParam("@IsSales", cust.IsSale, SqlDbType.Int),
                new DbParam("@Role", cust.Role, SqlDbType.VarChar),
                new DbParam("@dealershipType", cust.dealershipType, SqlDbType.Int ),
            };

            DataTable listDetails = Db.GetDataTable("[dbo].[usp_cc_custcomplaints_get]", sqlParams);

            if (listDetails != null && listDetails.Rows.Count > 0)
            {
               lstComplaints = new List<CustomerComplaintRequest>();
                foreach (DataRow item in listDetails.Rows)
                {
                    CustomerComplaintRequest customerComplaintRequest = new CustomerComplaintRequest();
                    // Id is read as an integer and then widened to the long ID property.
                    customerComplaintRequest.ID = (long)Db.ToInteger(item["Id"]);
                    customerComplaintRequest.CustomerName = Db.ToString(item["customerName"]);
                    customerComplaintRequest.MobileNumber = Db.ToString(item["mobile"]);
                    customerComplaintRequest.ComplaintNo = Db.ToString(item["complaintNo"]);
                    // Complaint and purchase dates, like the response and resolution times below,
                    // stay as the strings the procedure returns; no date parsing happens in this
                    // method.
                    customerComplaintRequest.ComplaintDate = Db.ToString(item["complaintDate"]);
                    customerComplaintRequest.PurchaseDate = Db.ToString(item["purchaseDate"]);
                    customerComplaintRequest.State = Db.ToString(item["state"]);
                    customerComplaintRequest.District = Db.ToString(item["district"]);
                    customerComplaintRequest.Tehsil = Db.ToString(item["tehsil"]);
                    customerComplaintRequest.Village = Db.ToString(item["village"]);
                    customerComplaintRequest.complaint = Db.ToString(item["complaint"]);
                    customerComplaintRequest.complaint_Dept = Db.ToString(item["complaintdept"]);
                    customerComplaintRequest.complaint_type = Db.ToString(item["complainttype"]);
                    customerComplaintRequest.complaint_type_id = Db.ToInteger(item["complainttypeId"]);
                    customerComplaintRequest.Model = Db.ToString(item["model"]);
                    customerComplaintRequest.hoursRun = Db.ToInteger(item["hoursRun"]);
                    customerComplaintRequest.DealerId = Db.ToInteger(item["dealerId"]);
                    customerComplaintRequest.DealerCity = Db.ToString(item["dealerCity"]);
                    customerComplaintRequest.Isnew = Db.ToInteger(item["isnew"]);
                    customerComplaintRequest.Complainthours = Db.ToInteger(item["Complainthours"]);
                    customerComplaintRequest.ComplaintStatus = Db.ToString(item["ComplaintStatus"]);
                    customerComplaintRequest.Color = Db.ToString(item["Color"]);
                    customerComplaintRequest.ComplaintReceived = Db.ToString(item["ComplaintReceived"]);
                    customerComplaintRequest.ComplaintResponse = Db.ToString(item["Response"]);
                    customerComplaintRequest.Resolution = Db.ToString(item["Resolution"]);
                    customerComplaintRequest.Remarks = Db.ToString(item["Remarks"]);
                    customerComplaintRequest.TmCcmRemarks = Db.ToString(item["TmCcmRemarks"]);
                    customerComplaintRequest.resolutionDateTime = Db.ToString(item["resolutionDateTime"]);
                    customerComplaintRequest.responseDateTime = Db.ToString(item["responseDateTime"]);
                    // A non-empty imageName gets a prefix chosen by the row's own Role, compared
                    // in upper case: "CDMS" uses ComplaintCdmsGetPath and "MGMT" uses
                    // ComplaintMgmtGetPath. For example, Role "mgmt" with imageName "a.jpg" gives
                    // the ComplaintMgmtGetPath value followed by "a.jpg". Any other role leaves
                    // ImageName unassigned.
                    if (!string.IsNullOrEmpty(Db.ToString(item["imageName"])))
                    {
                        if (Db.ToString(item["Role"]).ToUpper() == "CDMS")
                        {
                            // The app settings key must exist; a missing key makes AppSettings
                            // return null and the ToString call throws, failing the whole list.
                            customerComplaintRequest.ImageName = System.String.Format(ConfigurationManager.AppSettings["ComplaintCdmsGetPath"].ToString() + Db.ToString(item["imageName"]));
                        }
                        if (Db.ToString(item["Role"]).ToUpper() == "MGMT")
                        {
                            customerComplaintRequest.ImageName = System.String.Format(ConfigurationManager.AppSettings["ComplaintMgmtGetPath"].ToString() + Db.ToString(item["imageName"]));
                        }
                    }
                    else
                    {
                        // An empty image name is copied through unchanged, so no path prefix is
                        // ever built for a complaint without an image.
                        customerComplaintRequest.ImageName = Db.ToString(item["imageName"]);
                    }

                    lstComplaints.Add(customerComplaintRequest);
                }
            }
            return lstComplaints;
        }
        /// <summary>
        /// Same filters, column mapping and image-path rule as GetComplaints but against the FM
        /// complaints procedure; a change to one mapping must be repeated in the other to keep both
        /// result shapes equal.
        /// </summary>
        public IList<CustomerComplaintRequest> GetFMComplaints(CustComplaint cust)
        {
            IList<CustomerComplaintRequest> lstComplaints = new List<CustomerComplaintRequest>();

            DbParam[] sqlParams = new DbParam[]
            {
                new DbParam("@UserId", cust.UserId, SqlDbType.Int),
                new DbParam("@BranchId", cust.BranchId, SqlDbType.Int),
                new DbParam("@DealerId", cust.DealerId, SqlDbType.Int),
                new DbParam("@startDate", cust.startDate, SqlDbType.VarChar),
                new DbParam("@endDate", cust.endDate, SqlDbType.VarChar),
                new DbParam("@IsSales", cust.IsSale, SqlDbType.Int),
                new DbParam("@Role", cust.Role, SqlDbType.VarChar),
                new DbParam("@dealershipType", cust.dealershipType, SqlDbType.Int),
      

            };

            // Only the procedure name differs from GetComplaints; the eight parameters are
            // identical.
            DataTable listDetails = Db.GetDataTable("[dbo].[usp_cc_custcomplaintsfm_get]", sqlParams);

            if (listDetails != null && listDetails.Rows.Count > 0)
            {
                lstComplaints = new List<CustomerComplaintRequest>();
                foreach (DataRow item in listDetails.Rows)
                {
                    CustomerComplaintRequest customerComplaintRequest = new CustomerComplaintRequest();
                    customerComplaintRequest.ID = (long)Db.ToInteger(item["Id"]);
                    customerComplaintRequest.CustomerName = Db.ToString(item["customerName"]);
                    customerComplaintRequest.MobileNumber = Db.ToString(item["mobile"]);
                    customerComplaintRequest.ComplaintNo = Db.ToString(item["complaintNo"]);
                    customerComplaintRequest.ComplaintDate = Db.ToString(item["complaintDate"]);
                    customerComplaintRequest.PurchaseDate = Db.ToString(item["purchaseDate"]);
                    customerComplaintRequest.State = Db.ToString(item["state"]);
                    customerComplaintRequest.District = Db.ToString(item["district"]);
                    customerComplaintRequest.Tehsil = Db.ToString(item["tehsil"]);
                    customerComplaintRequest.Village = Db.ToString(item["village"]);
                    customerComplaintRequest.complaint = Db.ToString(item["complaint"]);
                    customerComplaintRequest.complaint_Dept = Db.ToString(item["complaintdept"]);
                    customerComplaintRequest.complaint_type = Db.ToString(item["complainttype"]);
                    customerComplaintRequest.complaint_type_id = Db.ToInteger(item["complainttypeId"]);
                    customerComplaintRequest.Model = Db.ToString(item["model"]);
                    customerComplaintRequest.hoursRun = Db.ToInteger(item["hoursRun"]);
                    customerComplaintRequest.DealerId = Db.ToInteger(item["dealerId"]);
                    customerComplaintRequest.DealerCity = Db.ToString(item["dealerCity"]);
                    customerComplaintRequest.Isnew = Db.ToInteger(item["isnew"]);
                    customerComplaintRequest.Complainthours = Db.ToInteger(item["Complainthours"]);
                    customerComplaintRequest.ComplaintStatus = Db.ToString(item["ComplaintStatus"]);
                    customerComplaintRequest.Color = Db.ToString(item["Color"]);
                    customerComplaintRequest.ComplaintReceived = Db.ToString(item["ComplaintReceived"]);
                    customerComplaintRequest.ComplaintResponse = Db.ToString(item["Response"]);
                    customerComplaintRequest.Resolution = Db.ToString(item["Resolution"]);
                    customerComplaintRequest.Remarks = Db.ToString(item["Remarks"]);
                    customerComplaintRequest.TmCcmRemarks = Db.ToString(item["TmCcmRemarks"]);
                    customerComplaintRequest.resolutionDateTime = Db.ToString(item["resolutionDateTime"]);
                    customerComplaintRequest.responseDateTime = Db.ToString(item["responseDateTime"]);
                    // Same role-based prefix rule as GetComplaints: CDMS and MGMT rows get their
                    // configured path, other roles leave ImageName unassigned.
                    if (!string.IsNullOrEmpty(Db.ToString(item["imageName"])))
                    {
                        if (Db.ToString(item["Role"]).ToUpper() == "CDMS")
                        {
                            customerComplaintRequest.ImageName = System.String.Format(ConfigurationManager.AppSettings["ComplaintCdmsGetPath"].ToString() + Db.ToString(item["imageName"]));
                        }
                        if (Db.ToString(item["Role"]).ToUpper() == "MGMT")
                        {
                            customerComplaintRequest.ImageName = System.String.Format(ConfigurationManager.AppSettings["ComplaintMgmtGetPath"].ToString() + Db.ToString(item["imageName"]));
                        }
                    }
                    else
                    {
                        customerComplaintRequest.ImageName = Db.ToString(item["imageName"]);
                    }

                    lstComplaints.Add(customerComplaintRequest);
                }
            }
            return lstComplaints;
        }
        /// <summary>
        /// Saves a call-center response for one complaint: response text, type, resolution,
        /// remarks, attachment names, TM/CCM remarks, role and the response and resolution times,
        /// all sent as strings except the id and type. It returns the procedure's status row, or
        /// null when no row comes back.
        /// </summary>
        public SPResponseResult AddCustComplaints(int ComplaintId,
         string Response,
         int complaintType,
         string complaintResolution,
         string Remarks,
         string attachments,
        string TmCCmRemarks,
         string Role,
            string responseDateTime,
            string resolutionDateTime
                )
        {
            // The two date-time strings are trimmed before sending; a null value for either throws
            // NullReferenceException here, before the database is reached.
            DbParam[] sqlParams = new DbParam[]
            {
                new DbParam("@ComplaintId",ComplaintId, SqlDbType.Int),
                new DbParam("@Response",Response, SqlDbType.VarChar),
                new DbParam("@complaintType",complaintType, SqlDbType.Int),
                new DbParam("@complaintResolution",complaintResolution, SqlDbType.VarChar),
                new DbParam("@Remarks",Remarks, SqlDbType.VarChar),
                new DbParam("@attachments",attachments, SqlDbType.VarChar),
                new DbParam("@TmCcmRemarks",TmCCmRemarks, SqlDbType.VarChar),
                new DbParam("@Role",Role, SqlDbType.VarChar),
                new DbParam("@responseDateTime",responseDateTime.Trim().TrimStart().TrimEnd(), SqlDbType.VarChar),
                new DbParam("@resolutionDateTime",resolutionDateTime.Trim().TrimStart().TrimEnd(), SqlDbType.VarChar)
            };

            // As in AddReferenceLead, only the first row's ResultStatus and ResultMessage are
            // read.
            var row = Db.GetDataRow("usp_cc_add_cust_complaints", sqlParams);

            if (row != null)
            {
                return new SPResponseResult
                {
                    ResultStatus = Db.ToString(row["ResultStatus"]),
                    ResultMessage = Db.ToString(row["ResultMessage"]),
                };
            }

            return null;
        }

        /// <summary>
        /// Takes the same ten values as AddCustComplaints and trims the date-time strings the same
        /// way, but writes through the FM complaints procedure; it pairs with GetFMComplaints as
        /// AddCustComplaints pairs with GetComplaints.
        /// </summary>
        public SPResponseResult AddFMCustComplaints(int ComplaintId,
         string Response,
         int complaintType,
         string complaintResolution,
         string Remarks,
         string attachments,
        string TmCCmRemarks,
         string Role,
            string responseDateTime,
            string resolutionDateTime
                )
        {
            // Null responseDateTime or resolutionDateTime throws here, before any database call.
            DbParam[] sqlParams = new DbParam[]
            {
                new DbParam("@ComplaintId",ComplaintId, SqlDbType.Int),
                new DbParam("@Response",Response, SqlDbType.VarChar),
                new DbParam("@complaintType",complaintType, SqlDbType.Int),
                new DbParam("@complaintResolution",complaintResolution, SqlDbType.VarChar),
                new DbParam("@Remarks",Remarks, SqlDbType.VarChar),
                new DbParam("@attachments",attachments, SqlDbType.VarChar),
                new DbParam("@TmCcmRemarks",TmCCmRemarks, SqlDbType.VarChar),
                new DbParam("@Role",Role, SqlDbType.VarChar),
                new DbParam("@responseDateTime",responseDateTime.Trim().TrimStart().TrimEnd(), SqlDbType.VarChar),
                new DbParam("@resolutionDateTime",resolutionDateTime.Trim().TrimStart().TrimEnd(), SqlDbType.VarChar)
            };

            // A null return again means no row came back, not a failed status.
            var row = Db.GetDataRow("usp_cc_add_fm_cust_complaints", sqlParams);

            if (row != null)
            {
                return new SPResponseResult
                {
                    ResultStatus = Db.ToString(row["ResultStatus"]),
                    ResultMessage = Db.ToString(row["ResultMessage"]),
                };
            }

            return null;
        }
        /// <summary>
        /// Loads the complaint master list with no parameters (null is passed) and maps each row's
        /// Id and Name into a CCMaster; an empty or null table gives an empty list.
        /// </summary>
        public IList<CCMaster> GetComplaintMasterV2()
        {
            IList<CCMaster> lstCCMaster = new List<CCMaster>();

            DataTable listDetails = Db.GetDataTable("[dbo].[usp_cc_complaintmaster_get_NEW_v2]", null);

            if (listDetails != null && listDetails.Rows.Count > 0)
            {
                foreach (DataRow item in listDetails.Rows)
                {
                    CCMaster ccmaster = new CCMaster();
                    ccmaster.id = Db.ToInteger(item["Id"]);
                    ccmaster.name = Db.ToString(item["Name"]);
                    lstCCMaster.Add(ccmaster);
                }
            }
            return lstCCMaster;
        }

        /// <summary>
        /// Same shape as GetComplaintMasterV2 but reads complaint remarks, taking the name from the
        /// lowercase "name" column; it returns an empty list when no rows are returned.
        /// </summary>
        public IList<CCMaster> GetAllComplaintRemarks()
        {
            IList<CCMaster> lstComplaintRemarks = new List<CCMaster>();
            DataTable listDetails = Db.GetDataTable("[dbo].[usp_cc_complaint_remarks]", null);

            if (listDetails != null && listDetails.Rows.Count > 0)
            {
                foreach (DataRow item in listDetails.Rows)
                {
                    CCMaster ccmaster = new CCMaster();
                    ccmaster.id = Db.ToInteger(item["Id"]);
                    ccmaster.name = Db.ToString(item["name"]);
                    lstComplaintRemarks.Add(ccmaster);
                }
            }
            return lstComplaintRemarks;
        }
        #endregion

    }

}

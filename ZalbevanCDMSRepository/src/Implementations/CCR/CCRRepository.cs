/*
 * Reads and writes CCR complaint data for the repository contract ICCRRepository. Each public
 * method packs its inputs into a DbParam array, passes a usp_ name and those parameters to
 * Db.GetDataSet, then copies columns of the returned DataSet into business models. Lookup methods
 * turn the first table into ManageDropdown lists, listing methods return a ListingModel plus a
 * total count, and the save and status methods send table-valued data and return mail details. The
 * per-instance IsMachinery value goes out as @is_machinery on many calls. The static FormatDate
 * turns day/month/year strings into DateTime values for the save and status methods.
 */
using Zalbevan.CDMS.BusinessModel.CCR;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.CCR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Zalbevan.CDMS.Repository.Implementations.CCR
{
    /// <summary>
    /// Keeps no state besides IsMachinery, so one instance can serve calls in any order. Every
    /// method builds its own parameters and result objects and shares nothing between calls.
    /// </summary>
    public class CCRRepository : ICCRRepository
    {
        string IsMachinery = String.IsNullOrEmpty(Common.Common.IsMachinery) ? "N" : Common.Common.IsMachinery;
        /// <summary>
        /// Returns the group choices from usp_ccr_group_compaint as Id/Code/Name items. A null
        /// DataSet or one with no tables gives an empty list, never null. The same loop shape
        /// recurs in the other dropdown readers below.
        /// </summary>
        public IList<ManageDropdown> GetCCRGroup()
        {
            IList<ManageDropdown> group = new List<ManageDropdown>();
            // An empty array, not null, is passed when the call takes no inputs. The other
            // parameterless lookups in this class follow the same pattern.
            DbParam[] parameters = new DbParam[]
                {
                };
            DataSet ds = Db.GetDataSet("usp_ccr_group_compaint", parameters);
            // Both checks are needed before Tables[0] is touched. A null DataSet or an empty
            // Tables collection leaves the list empty. A first table with no rows also ends with
            // an empty list, because the loop simply does not run.
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["Id"]);
                    g.Code = Db.ToString(dr["code"]);
                    g.Name = Db.ToString(dr["Name"]);
                    group.Add(g);
                }
            }
            return group;
        }
        /// <summary>
        /// Returns actual-complaint choices narrowed by both a group id and an observation id, so
        /// the caller has to know the selected group and the selected observation first. The rows
        /// map to Id, Code and Name in the same way as GetCCRGroup.
        /// </summary>
        public IList<ManageDropdown> GetCCRActualComplaints(int groupId, int observation_id)
        {
            IList<ManageDropdown> group = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@groupId",groupId,SqlDbType.Int),
                    new DbParam("@observation_id",observation_id,SqlDbType.Int)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_actual_complaint", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["Id"]);
                    g.Code = Db.ToString(dr["code"]);
                    g.Name = Db.ToString(dr["Name"]);
                    group.Add(g);
                }
            }
            return group;
        }
        /// <summary>
        /// Returns observation choices for one group id. Its output supplies the observation_id
        /// that GetCCRActualComplaints needs, so these two calls work as a cascade beneath
        /// GetCCRGroup.
        /// </summary>
        public IList<ManageDropdown> GetCCRObservations(int groupId)
        {
            IList<ManageDropdown> group = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@groupId",groupId,SqlDbType.Int)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_observations", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["Id"]);
                    g.Code = Db.ToString(dr["code"]);
                    g.Name = Db.ToString(dr["Name"]);
                    group.Add(g);
                }
            }
            return group;
        }
        public IList<ManageDropdown> GetDealerLocationByEmp(int EmpId, string Role)
        {
            IList<ManageDropdown> dealerLocation = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@user_id",EmpId,SqlDbType.Int),
                    new DbParam("@Role",Role,SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_get_dealer_location_by_ccm", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown drpData = new ManageDropdown();
                    drpData.Id = Db.ToInteger(dr["Id"]);
                    drpData.Name = Db.ToString(dr["Name"]);
                    dealerLocation.Add(drpData);
                }
            }
            return dealerLocation;
        }
        /// <summary>
        /// Returns a ManageDropdown holding only Name and Code for one dealer id. Id is not copied
        /// back, so callers that need it must keep the id they passed in. If there is no DataSet or
        /// no table, the object comes back with its default values.
        /// </summary>
        public ManageDropdown GetDealerNameById(int DealerId)
        {
            ManageDropdown dealerLocation = new ManageDropdown();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@DealerId",DealerId,SqlDbType.Int)
                };
            DataSet ds = Db.GetDataSet("usp_get_dealer_name_by_id_ccr", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                // Only the first row of the first table is read and any further rows are ignored.
                // The table must therefore hold at least one row when it exists.
                dealerLocation.Name = Db.ToString(ds.Tables[0].Rows[0]["Name"]);
                dealerLocation.Code = Db.ToString(ds.Tables[0].Rows[0]["Code"]);
            }
            return dealerLocation;
        }
        /// <summary>
        /// Returns one page of complaints plus the full match count through recordsCount. Table 0
        /// supplies the page rows and table 1 supplies TotalRecords. Every search field in
        /// M_CCRSearch goes out as its own parameter, together with the role and the instance
        /// IsMachinery value. Which rows come back depends on objSearch.role, as handled below.
        /// </summary>
        public ListingModel GetComplaintList(M_CCRSearch objSearch, out int recordsCount)
        {
            ListingModel listmodel = new ListingModel();
            // PageIndex and PageSize go to the command as they are, so the numbering of pages is
            // whatever the command expects. FromDate and ToDate are typed DateTime here, unlike
            // the save methods, which first pass date strings through FormatDate.
            DbParam[] parameters = new DbParam[]
            {
                new DbParam ("@page_index",objSearch.PageIndex,SqlDbType.Int),
                new DbParam ("@page_size",objSearch.PageSize,SqlDbType.Int),
                new DbParam ("@user_id",objSearch.UserId,SqlDbType.Int),
                new DbParam ("@startdate",objSearch.FromDate,SqlDbType.DateTime),
                new DbParam ("@enddate",objSearch.ToDate,SqlDbType.DateTime),
                new DbParam ("@aggregate",objSearch.AggregateId,SqlDbType.Int),
                new DbParam ("@description",objSearch.DescriptionId,SqlDbType.Int),
                new DbParam ("@complaint",objSearch.complaintId,SqlDbType.Int),
                new DbParam ("@state",objSearch.StateId,SqlDbType.Int),
                new DbParam ("@model",objSearch.ModelId,SqlDbType.Int),
                new DbParam ("@ccm_id",objSearch.CCMId,SqlDbType.Int),
                new DbParam ("@dealer_id",objSearch.DealerCodeId,SqlDbType.Int),
                new DbParam ("@chassis",objSearch.ChassisNo,SqlDbType.VarChar),
                new DbParam ("@partno",objSearch.PartNo,SqlDbType.VarChar),
                new DbParam ("@Role",objSearch.role,SqlDbType.VarChar),
                new DbParam ("@RecordType",objSearch.RecordType,SqlDbType.VarChar),
                new DbParam ("@is_machinery",IsMachinery,SqlDbType.VarChar),
            };
            DataSet ds = Db.GetDataSet("usp_get_ccr_complaintlisting", parameters);
            // Set before the DataSet checks so that the out parameter always has a value on
            // return. The count stays 0 when there is no DataSet, no table, or no usable second
            // table.
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 0)
            {
                // This is an exact, case-sensitive string match. For the roles CCM, SCCM and RSM,
                // every returned row is kept, draft rows included. Any other role, and a null
                // role, takes the else branch below.
                if (objSearch.role == "CCM" || objSearch.role == "SCCM" || objSearch.role == "RSM")
                {
                    // Besides the fields shared with the other listings, each row also carries
                    // HoStatusid, editflag and is_draft. Here HOAction is taken from the HoRemark
                    // column and CQAAction from CQARemark. GetCCrCompaintsDetails maps those two
                    // names differently.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        ComplaintSummary complaint = new ComplaintSummary();
                        complaint.Aggregate = Db.ToString(dr["Aggregate"]);
                        complaint.Complaint = Db.ToString(dr["Complaint"]);
                        complaint.HMR = Db.ToString(dr["HMR"]);
                        complaint.Id = Db.ToInteger(dr["complaints_id"]);
                        complaint.DealerCode = Db.ToString(dr["Dealer"]);
                        complaint.TotalNoOfCases = Db.ToLong(dr["TotalNoOfCases"]);
                        complaint.CCMName = Db.ToString(dr["CCMName"]);
                        complaint.CCRNo = Db.ToString(dr["CCRNo"]);
                        complaint.FailureDate = Db.ToString(dr["FailureDate"]);
                        complaint.CCRDtNTime = Db.ToString(dr["CCRDtNTime"]);
                        complaint.Model = Db.ToString(dr["Model"]);
                        complaint.HoStatus = Db.ToString(dr["HoStatus"]);
                        complaint.HOAction = Db.ToString(dr["HoRemark"]);
                        complaint.HOActionDtNTime = Db.ToString(dr["HoActionDate"]);
                        complaint.CQAAction = Db.ToString(dr["CQARemark"]);
                        complaint.CQAStatus = Db.ToString(dr["CQAStatus"]);
                        complaint.CQAActionDate = Db.ToString(dr["CQAActionDate"]);
                        complaint.CutofChassis = Db.ToString(dr["CutofChassisNo"]);
                        complaint.Status = Db.ToString(dr["status"]);
                        complaint.State = Db.ToString(dr["State"]);
                        complaint.PDF = Db.ToString(dr["PDF"]);
                        complaint.TractorSerialNo = Db.ToString(dr["TractorSerialNo"]);
                        complaint.ChasisNo = Db.ToString(dr["ChasisNo"]);
                        complaint.QAFile = Db.ToString(dr["QA_FILE"]);
                        complaint.PartNo = Db.ToString(dr["Part_Code"]);
                        complaint.PartDesc = Db.ToString(dr["Part_Description"]);
                        complaint.EngineNo = Db.ToString(dr["EngineNo"]);
                        complaint.HoursRun = Db.ToLong(dr["HoursRun"]);
                        complaint.DealerObservationAction = Db.ToString(dr["DealerObservationAction"]);
                        complaint.CCMObservationAndAction = Db.ToString(dr["CCMObservationAndAction"]);
                        complaint.ModelDescription = Db.ToString(dr["ModelDescription"]);
                        complaint.Depot = Db.ToString(dr["Depot"]);
                        complaint.Feedback = Db.ToString(dr["feedback"]);
                        complaint.HoStatusId = Db.ToInteger(dr["HoStatusid"]);
                        complaint.Editflag = Db.ToInteger(dr["editflag"]);
                        complaint.Is_draft = Db.ToInteger(dr["is_draft"]);
                        listmodel.ComplaintList.Add(complaint);
                    }
                }
                else
                {
                    // Rows whose is_draft is not 0 are skipped here, after paging. A page can
                    // therefore hold fewer rows than PageSize. The complaint Id is read in this
                    // branch too.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (Db.ToInteger(dr["is_draft"]) == 0)
                        {
                            ComplaintSummary complaint = new ComplaintSummary();
                            complaint.Aggregate = Db.ToString(dr["Aggregate"]);
                            complaint.Complaint = Db.ToString(dr["Complaint"]);
                            complaint.HMR = Db.ToString(dr["HMR"]);
                            complaint.Id = Db.ToInteger(dr["complaints_id"]);
                            complaint.DealerCode = Db.ToString(dr["Dealer"]);
                            complaint.TotalNoOfCases = Db.ToLong(dr["TotalNoOfCases"]);
                            complaint.CCMName = Db.ToString(dr["CCMName"]);
                            complaint.CCRNo = Db.ToString(dr["CCRNo"]);
                            complaint.FailureDate = Db.ToString(dr["FailureDate"]);
                            complaint.CCRDtNTime = Db.ToString(dr["CCRDtNTime"]);
                            complaint.Model = Db.ToString(dr["Model"]);
                            complaint.HoStatus = Db.ToString(dr["HoStatus"]);
                            complaint.HOAction = Db.ToString(dr["HoRemark"]);
                            complaint.HOActionDtNTime = Db.ToString(dr["HoActionDate"]);
                            complaint.CQAAction = Db.ToString(dr["CQARemark"]);
                            complaint.CQAStatus = Db.ToString(dr["CQAStatus"]);
                            complaint.CQAActionDate = Db.ToString(dr["CQAActionDate"]);
                            complaint.CutofChassis = Db.ToString(dr["CutofChassisNo"]);
                            complaint.Status = Db.ToString(dr["status"]);
                            complaint.State = Db.ToString(dr["State"]);
                            complaint.PDF = Db.ToString(dr["PDF"]);
                            complaint.TractorSerialNo = Db.ToString(dr["TractorSerialNo"]);
                            complaint.ChasisNo = Db.ToString(dr["ChasisNo"]);
                            complaint.QAFile = Db.ToString(dr["QA_FILE"]);
                            complaint.PartNo = Db.ToString(dr["Part_Code"]);
                            complaint.PartDesc = Db.ToString(dr["Part_Description"]);
                            complaint.EngineNo = Db.ToString(dr["EngineNo"]);
                            complaint.HoursRun = Db.ToLong(dr["HoursRun"]);
                            complaint.DealerObservationAction = Db.ToString(dr["DealerObservationAction"]);
                            complaint.CCMObservationAndAction = Db.ToString(dr["CCMObservationAndAction"]);
                            complaint.ModelDescription = Db.ToString(dr["ModelDescription"]);
                            complaint.Depot = Db.ToString(dr["Depot"]);
                            complaint.Feedback = Db.ToString(dr["feedback"]);
                            complaint.HoStatusId = Db.ToInteger(dr["HoStatusid"]);
                            complaint.Editflag = Db.ToInteger(dr["editflag"]);
                            complaint.Is_draft = Db.ToInteger(dr["is_draft"]);
                            listmodel.ComplaintList.Add(complaint);
                        }
                    }
                }
                // Read once, from the first row of table 1, after the loop. The count is therefore
                // set even when the page in table 0 is empty. Convert.ToInt32 needs TotalRecords
                // to be numeric and not DBNull.
                if (ds != null && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    recordsCount = Convert.ToInt32(ds.Tables[1].Rows[0]["TotalRecords"]);
                }
            }
            return listmodel;
        }
        public ListingModel GetComplaintCloserList(M_CCRSearch objSearch, out int recordsCount)
        {
            ListingModel listmodel = new ListingModel();
            DbParam[] parameters = new DbParam[]
            {
                new DbParam ("@page_index",objSearch.PageIndex,SqlDbType.Int),
                new DbParam ("@page_size",objSearch.PageSize,SqlDbType.Int),
                new DbParam ("@user_id",objSearch.UserId,SqlDbType.Int),
                new DbParam ("@startdate",objSearch.FromDate,SqlDbType.DateTime),
                new DbParam ("@enddate",objSearch.ToDate,SqlDbType.DateTime),
                new DbParam ("@aggregate",objSearch.AggregateId,SqlDbType.Int),
                new DbParam ("@description",objSearch.DescriptionId,SqlDbType.Int),
                new DbParam ("@complaint",objSearch.complaintId,SqlDbType.Int),
                new DbParam ("@state",objSearch.StateId,SqlDbType.Int),
                new DbParam ("@model",objSearch.ModelId,SqlDbType.Int),
                new DbParam ("@ccm_id",objSearch.CCMId,SqlDbType.Int),
                new DbParam ("@dealer_id",objSearch.DealerCodeId,SqlDbType.Int),
                new DbParam ("@chassis",objSearch.ChassisNo,SqlDbType.VarChar),
                new DbParam ("@partno",objSearch.PartNo,SqlDbType.VarChar),
                new DbParam ("@Role",objSearch.role,SqlDbType.VarChar),
                new DbParam ("@is_machinery",IsMachinery,SqlDbType.VarChar)
            };
            DataSet ds = Db.GetDataSet("usp_get_ccr_closer_complaintlisting", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 0)
            {
                // Every row of table 0 becomes a ComplaintSummary in the order the rows are
                // returned, with nothing filtered on the client side.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ComplaintSummary complaint = new ComplaintSummary();
                    complaint.Aggregate = Db.ToString(dr["Aggregate"]);
                    complaint.Complaint = Db.ToString(dr["Complaint"]);
                    complaint.HMR = Db.ToString(dr["HMR"]);
                    complaint.Id = Db.ToInteger(dr["complaints_id"]);
                    complaint.DealerCode = Db.ToString(dr["Dealer"]);
                    complaint.TotalNoOfCases = Db.ToLong(dr["TotalNoOfCases"]);
                    complaint.CCMName = Db.ToString(dr["CCMName"]);
                    complaint.CCRNo = Db.ToString(dr["CCRNo"]);
                    complaint.FailureDate = Db.ToString(dr["FailureDate"]);
                    complaint.CCRDtNTime = Db.ToString(dr["CCRDtNTime"]);
                    complaint.Model = Db.ToString(dr["Model"]);
                    complaint.HoStatus = Db.ToString(dr["HoStatus"]);
                    complaint.HOAction = Db.ToString(dr["HoRemark"]);
                    complaint.HOActionDtNTime = Db.ToString(dr["HoActionDate"]);
                    complaint.CQAAction = Db.ToString(dr["CQARemark"]);
                    complaint.CQAStatus = Db.ToString(dr["CQAStatus"]);
                    complaint.CQAActionDate = Db.ToString(dr["CQAActionDate"]);
                    complaint.CutofChassis = Db.ToString(dr["CutofChassisNo"]);
                    complaint.Status = Db.ToString(dr["status"]);
                    complaint.State = Db.ToString(dr["State"]);
                    complaint.PDF = Db.ToString(dr["PDF"]);
                    complaint.TractorSerialNo = Db.ToString(dr["TractorSerialNo"]);
                    complaint.ChasisNo = Db.ToString(dr["ChasisNo"]);
                    // Only this listing reads the CCRRefrenaceNo column. GetComplaintList and
                    // GetAllPTRList would throw if their result tables were asked for a column
                    // they lack, so the column stays here alone.
                    complaint.CCRRefrenaceNo = Db.ToString(dr["CCRRefrenaceNo"]);
                    complaint.QAFile = Db.ToString(dr["QA_FILE"]);
                    complaint.PartNo = Db.ToString(dr["Part_Code"]);
                    complaint.PartDesc = Db.ToString(dr["Part_Description"]);
                    complaint.HoursRun = Db.ToLong(dr["HoursRun"]);
                    complaint.DealerObservationAction = Db.ToString(dr["DealerObservationAction"]);
                    complaint.CCMObservationAndAction = Db.ToString(dr["CCMObservationAndAction"]);
                    complaint.ModelDescription = Db.ToString(dr["ModelDescription"]);
                    complaint.EngineNo = Db.ToString(dr["EngineNo"]);
                    complaint.Depot = Db.ToString(dr["Depot"]);
                    complaint.Feedback = Db.ToString(dr["feedback"]);
                    listmodel.ComplaintList.Add(complaint);
                    // The total is read inside the row loop, so it is set again for each row with
                    // the same value. If table 0 has no rows, recordsCount stays 0 even when table
                    // 1 holds a total.
                    if (ds != null && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        recordsCount = Convert.ToInt32(ds.Tables[1].Rows[0]["TotalRecords"]);
                    }
                }
            }
            return listmodel;
        }
        /// <summary>
        /// Saves a complaint with its dealers, tractors and suggestions in a single call to
        /// usp_ccr_add_complaints. It then returns the id and mail fields from the first result
        /// row. It changes the caller's object: blank date strings on the tractors and on CrDate
        /// are set to null. Obj.Dealers, obj.Tractors and obj.Suggestions must not be null, because
        /// each is enumerated.
        /// </summary>
        public EmailDetails SaveCCRComplaints(CCRcs obj)
        {
            EmailDetails emaildetails = new EmailDetails();
            // A single-column table of dealer ids, sent as @tbl_ccr_dealer. Rows are added in list
            // order, and a dealer id that appears twice is added twice.
            DataTable dtdealer = new DataTable();
            DataColumn dcld = new DataColumn("adm_dealer_id", typeof(int));

            dtdealer.Columns.AddRange(new DataColumn[] { dcld });
            foreach (DealerDetails dealers in obj.Dealers)
            {
                dtdealer.Rows.Add(dealers.DealerId);
            }


            // Column names and types match the fields sent per tractor. The four date columns are
            // typed DateTime, so each date string has to be converted before it is added.
            DataTable dttractor = new DataTable();
            DataColumn dc5 = new DataColumn("tractorserialno", typeof(string));
            DataColumn dc = new DataColumn("tractorstatus", typeof(string));
            DataColumn dc1 = new DataColumn("hoursrun", typeof(int));
            DataColumn dc2 = new DataColumn("failureDate", typeof(DateTime));
            DataColumn dc3 = new DataColumn("model", typeof(string));
            DataColumn dc6 = new DataColumn("adm_dealer_id", typeof(int));
            DataColumn dc7 = new DataColumn("warranty_calim_date", typeof(DateTime));
            DataColumn dc8 = new DataColumn("Warranty_claim_no", typeof(string));
            DataColumn dc9 = new DataColumn("chasis_no", typeof(string));
            DataColumn dc10 = new DataColumn("engine_no", typeof(string));
            DataColumn dc11 = new DataColumn("date_of_sale", typeof(DateTime));
            DataColumn dc12 = new DataColumn("model_description", typeof(string));
            DataColumn dc13 = new DataColumn("transport_name", typeof(string));
            DataColumn dc14 = new DataColumn("lr_date", typeof(DateTime));
            DataColumn dc15 = new DataColumn("lr_number", typeof(string));
            DataColumn dc16 = new DataColumn("model_id", typeof(int));
            DataColumn dc17 = new DataColumn("depot_id", typeof(int));

            // Rows.Add below passes values by position, so they must follow this order of 17
            // columns: serial number first and depot_id last. Structured parameters are matched by
            // column position, so reordering the columns here also shifts what the receiving side
            // reads.
            dttractor.Columns.AddRange(new DataColumn[] { dc5, dc, dc1, dc2, dc3, dc6, dc7, dc8, dc9, dc10, dc11,dc12,dc13,dc14,dc15,dc16,dc17 });
            foreach (TractorDetails tractors in obj.Tractors)
            {
                // An empty string is turned into null so that the ternaries in the Rows.Add call
                // skip FormatDate. An empty string sent to FormatDate would come back as
                // DateTime.MinValue instead of null. A string of only spaces is not caught here
                // and still reaches FormatDate.
                if(tractors.lr_date == null || tractors.lr_date == "")
                {
                    tractors.lr_date = null;
                }
                if(tractors.FailureDate == null || tractors.FailureDate == "")
                {
                    tractors.FailureDate = null;
                }
                if (tractors.warranty_calim_date == null || tractors.warranty_calim_date == "")
                {
                    tractors.warranty_calim_date = null;
                }
                if (tractors.date_of_sale == null || tractors.date_of_sale == "")
                {
                    tractors.date_of_sale = null;
                }
                // Every present date string goes through FormatDate, which expects the dd/MM/yyyy
                // form. ModelId and depotid fill the last two columns. A failed parse stores
                // DateTime.MinValue rather than null.
                dttractor.Rows.Add(tractors.Tractorserialno, tractors.Tractorstatus,tractors.Hoursrun, tractors.FailureDate != null ? FormatDate(tractors.FailureDate) : (DateTime?)null, tractors.Model, tractors.adm_dealer_id, tractors.warranty_calim_date != null ? FormatDate(tractors.warranty_calim_date) : (DateTime?)null, tractors.Warranty_claim_no, tractors.chasis_no, tractors.engine_no, tractors.date_of_sale != null ? FormatDate(tractors.date_of_sale) : (DateTime?)null, tractors.model_description, tractors.transport_name, tractors.lr_date != null ? FormatDate(tractors.lr_date) : (DateTime?)null, tractors.lr_number,tractors.ModelId,tractors.depotid);
            }
            // One row per suggestion description, sent as @tbl_ccr_suggestion. Empty or duplicate
            // descriptions are kept as they are.
            DataTable dtsuggestion = new DataTable();
            DataColumn dc4 = new DataColumn("description", typeof(string));

            dtsuggestion.Columns.AddRange(new DataColumn[] { dc4 });
            foreach (SuggestionDetils suggestion in obj.Suggestions)
            {
                dtsuggestion.Rows.Add(suggestion.Description);
            }
            // Same blank-to-null step as for the tractor dates, so that @ccr_date is sent as null
            // and not as DateTime.MinValue.
            if (obj.CrDate == "" || obj.CrDate == null)
            {
                obj.CrDate = null;
            }
            // Severity goes out as VarChar, while the ids go out as Int. The three DataTables are
            // typed Structured, the SqlDbType for table-valued data. Obj.Id is sent as @id, and
            // the last parameter, @is_draft, carries obj.Isdraft, which GetComplaintList later
            // uses to keep draft rows away from the other roles.
            DbParam[] parameter = new DbParam[]
                {
                    new DbParam ("@aggregate_id",obj.AggregateId,SqlDbType.Int),
                    new DbParam ("@complaint_description_id",obj.ComplaintDescriptionId,SqlDbType.Int),
                    new DbParam ("@actual_problem_id",obj.ActualProblemId,SqlDbType.Int),
                    new DbParam ("@severity_id",obj.Severity,SqlDbType.VarChar),
                    new DbParam ("@ccr_date",obj.CrDate != null ? FormatDate(obj.CrDate) : (DateTime?)null,SqlDbType.DateTime),
                    new DbParam ("@total_no_cases_reported",obj.TotalNoOfcases,SqlDbType.Int),
                    new DbParam ("@complaint_reported_by_customer",obj.ComplaintReportedByCustomer,SqlDbType.VarChar),
                    new DbParam ("@dealer_observation_action",obj.DealerObservationAndAction,SqlDbType.VarChar),
                    new DbParam ("@application_relevant_to_failure_id",obj.ApplicationsRelevantToFailure,SqlDbType.Int),
                    new DbParam ("@file1",obj.File1,SqlDbType.VarChar),
                    new DbParam ("@file2",obj.File2,SqlDbType.VarChar),
                    new DbParam ("@file3",obj.File3,SqlDbType.VarChar),
                    new DbParam ("@file4",obj.File4,SqlDbType.VarChar),
                    new DbParam ("@file5",obj.File5,SqlDbType.VarChar),
                    new DbParam ("@c_by",obj.Cby,SqlDbType.Int),
                    new DbParam ("@IssimilarCCR",obj.IssimilarCCR,SqlDbType.Bit),
                    new DbParam ("@similarCCRReason",obj.similarCCRReason,SqlDbType.VarChar),
                    new DbParam ("@tbl_ccr_dealer",dtdealer,SqlDbType.Structured),
                    new DbParam ("@tbl_ccr_tractor",dttractor,SqlDbType.Structured),
                    new DbParam ("@tbl_ccr_suggestion",dtsuggestion,SqlDbType.Structured),
                    new DbParam ("@Objective",obj.Objective,SqlDbType.VarChar),
                    new DbParam ("@recordType",obj.RecordType,SqlDbType.VarChar),
                    new DbParam ("@part_code",obj.PartNo,SqlDbType.VarChar),
                    new DbParam ("@part_description",obj.PartDesc,SqlDbType.VarChar),
                    new DbParam ("@actual_comp_other_reason",obj.OtherReason,SqlDbType.VarChar),
                    new DbParam ("@id",obj.Id,SqlDbType.Int),
                    new DbParam ("@is_machinery",IsMachinery,SqlDbType.VarChar),
                    new DbParam ("@ccm_observation_action",obj.CcmObservationAndAction,SqlDbType.VarChar),
                    new DbParam ("@is_draft",obj.Isdraft,SqlDbType.Int)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_add_complaints", parameter);
            // Unlike the dropdown readers, this checks that rows exist before reading Rows[0]. If
            // no row comes back, the EmailDetails is returned unfilled. The column names,
            // including EamilContent, must match the result columns exactly as spelled.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                emaildetails.Id = Convert.ToInt32(ds.Tables[0].Rows[0]["result"]);
                emaildetails.ToEmail = Convert.ToString(ds.Tables[0].Rows[0]["ToEmail"]);
                emaildetails.CCEmail = Convert.ToString(ds.Tables[0].Rows[0]["CCEMail"]);
                emaildetails.BCCEmail = Convert.ToString(ds.Tables[0].Rows[0]["BCCEMail"]);
                emaildetails.EmailContent = Convert.ToString(ds.Tables[0].Rows[0]["EamilContent"]);
                emaildetails.EmailSubject = Convert.ToString(ds.Tables[0].Rows[0]["EmailSubject"]);
                emaildetails.DisplayName = Convert.ToString(ds.Tables[0].Rows[0]["DisplayName"]);
            }
            return emaildetails;
        }
        public IList<ManageDropdown> GetApplicationRelevant()
        {
            IList<ManageDropdown> appRelevant = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                };
            DataSet ds = Db.GetDataSet("usp_ccr_applicationrelevant", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["Id"]);
                    g.Code = Db.ToString(dr["code"]);
                    g.Name = Db.ToString(dr["Name"]);
                    appRelevant.Add(g);
                }
            }
            return appRelevant;
        }

        public IList<ManageDropdown> GetCCRSeverity()
        {
            IList<ManageDropdown> severity = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                };
            DataSet ds = Db.GetDataSet("usp_ccr_severity", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["Id"]);
                    g.Code = Db.ToString(dr["code"]);
                    g.Name = Db.ToString(dr["Name"]);
                    severity.Add(g);
                }
            }
            return severity;
        }

        public IList<ManageDropdown> GetCCRObjective()
        {
            IList<ManageDropdown> objective = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                };
            DataSet ds = Db.GetDataSet("usp_ccr_objective", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["Id"]);
                    g.Code = Db.ToString(dr["code"]);
                    g.Name = Db.ToString(dr["Name"]);
                    objective.Add(g);
                }
            }
            return objective;
        }
        /// <summary>
        /// Builds dashboard figures for one user, role and date range. Table 0 holds the summary
        /// totals, and tables 1, 2 and 3 hold the name and count pairs for HourRun, Model and Zone.
        /// Any of those three tables that is missing simply leaves its list as the CCRDashboard
        /// starts it.
        /// </summary>
        public CCRDashboard GetCCRDashboard(M_CCRSearch objSearch)
        {
            CCRDashboard ccrDashboard = new CCRDashboard();
            CommonModel objcommon = null;
            DbParam[] parameters = new DbParam[]
                        {
                            new DbParam("@UserId",objSearch.UserId,SqlDbType.Int),
                            new DbParam ("@FromDate",objSearch.FromDate,SqlDbType.DateTime),
                            new DbParam ("@ToDate",objSearch.ToDate,SqlDbType.DateTime),
                            new DbParam ("@Role",objSearch.role,SqlDbType.VarChar),
                            new DbParam ("@is_machinery",IsMachinery,SqlDbType.VarChar)
                        };
            DataSet ds = Db.GetDataSet("usp_ccr_dashboard", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                // The five totals come from the first row of the first table only. Convert.ToInt32
                // and Convert.ToDecimal throw on DBNull, so these cells must hold numbers.
                // AvgRating is read as a decimal, while the other four are integers.
                ccrDashboard.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalCount"]);
                ccrDashboard.Pending = Convert.ToInt32(ds.Tables[0].Rows[0]["Pending"]);
                ccrDashboard.Open = Convert.ToInt32(ds.Tables[0].Rows[0]["Open"]);
                ccrDashboard.Closed = Convert.ToInt32(ds.Tables[0].Rows[0]["Closed"]);
                ccrDashboard.AvgRating = Convert.ToDecimal(ds.Tables[0].Rows[0]["AverageRating"]);

                // Each later table is checked against Tables.Count before it is read, so a short
                // DataSet fills only the lists it covers. The variable objcommon is reused, but a
                // new CommonModel is created for every row, so list entries never share an
                // instance.
                if (ds != null && ds.Tables.Count > 1)
                {
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        objcommon = new CommonModel();
                        objcommon.TotalCount = Db.ToLong(dr["TotalCount"]);
                        objcommon.Name = Db.ToString(dr["Name"]);
                        ccrDashboard.HourRun.Add(objcommon);
                    }
                }
                if (ds != null && ds.Tables.Count > 2)
                {
                    foreach (DataRow dr in ds.Tables[2].Rows)
                    {
                        objcommon = new CommonModel();
                        objcommon.TotalCount = Db.ToLong(dr["TotalCount"]);
                        objcommon.Name = Db.ToString(dr["Name"]);
                        ccrDashboard.Model.Add(objcommon);
                    }
                }
                if (ds != null && ds.Tables.Count > 3)
                {
                    foreach (DataRow dr in ds.Tables[3].Rows)
                    {
                        objcommon = new CommonModel();
                        objcommon.TotalCount = Db.ToLong(dr["TotalCount"]);
                        objcommon.Name = Db.ToString(dr["Name"]);
                        ccrDashboard.Zone.Add(objcommon);
                    }
                }
            }
            return ccrDashboard;
        }
        public EmailDetails UpdateStatus(CCRcs obj)
        {
            EmailDetails emaildetails = new EmailDetails();
            // An empty CrDate is turned into null so that @ActionDate is sent as null rather than
            // the DateTime.MinValue that FormatDate would return.
            if (obj.CrDate == "" || obj.CrDate == null)
            {
                obj.CrDate = null;
            }

            // ChassisNo goes out as @ChassisNo. ValidateChassisNo can be used to look the number
            // up first, though this method does not call it.
            DbParam[] parameter = new DbParam[]
                {
                    new DbParam ("@ccr_id",obj.Id,SqlDbType.Int),
                    new DbParam ("@status",obj.StatusId,SqlDbType.VarChar),
                    new DbParam ("@description",obj.Remark,SqlDbType.VarChar),
                    new DbParam ("@type",obj.RecordType,SqlDbType.VarChar),
                    new DbParam ("@UserId",obj.Cby,SqlDbType.Int),
                    new DbParam ("@File1",obj.QAFile,SqlDbType.VarChar),
                    new DbParam ("@ActionDate",obj.CrDate != null ? FormatDate(obj.CrDate) : (DateTime?)null,SqlDbType.DateTime),
                    new DbParam("@ChassisNo",obj.ChassisNo,SqlDbType.VarChar),
                    new DbParam("@feedback", obj.FeedbackId, SqlDbType.Int),
                };
            DataSet ds = Db.GetDataSet("usp_ccr_updatestatus", parameter);
            // Uses the same row check and column names as SaveCCRComplaints. With no result row,
            // the EmailDetails keeps its initial values.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                emaildetails.Id = Convert.ToInt32(ds.Tables[0].Rows[0]["result"]);
                emaildetails.ToEmail = Convert.ToString(ds.Tables[0].Rows[0]["ToEmail"]);
                emaildetails.CCEmail = Convert.ToString(ds.Tables[0].Rows[0]["CCEMail"]);
                emaildetails.BCCEmail = Convert.ToString(ds.Tables[0].Rows[0]["BCCEMail"]);
                emaildetails.EmailContent = Convert.ToString(ds.Tables[0].Rows[0]["EamilContent"]);
                emaildetails.EmailSubject = Convert.ToString(ds.Tables[0].Rows[0]["EmailSubject"]);
                emaildetails.DisplayName = Convert.ToString(ds.Tables[0].Rows[0]["DisplayName"]);
            }
            return emaildetails;
        }
        public IList<ComplaintSummary> GetComplaintSummaryRecordsExcel(string from_date, string to_date, int userId, out int recordsCount)
        {
            recordsCount = 0;
            return null;
        }

        public IList<ManageDropdown> GetCCRStates(M_CCRSearch ObjSearch)
        {
            IList<ManageDropdown> state = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@UserId",ObjSearch.UserId,SqlDbType.Int),
                    new DbParam("@Role",ObjSearch.role,SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_state", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["Id"]);
                    g.Code = Db.ToString(dr["code"]);
                    g.Name = Db.ToString(dr["Name"]);
                    state.Add(g);
                }
            }
            return state;
        }
        public IList<ManageDropdown> GetCCRModel()
        {
            IList<ManageDropdown> group = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam ("@company_id",1,SqlDbType.Int)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_get_model_master_wo_service", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["Id"]);
                    g.Code = Db.ToString(dr["code"]);
                    g.Name = Db.ToString(dr["Name"]);
                    group.Add(g);
                }
            }
            return group;
        }
        public IList<ManageDropdown> GetDealersBySelectedIds(string DealerIds)
        {
            IList<ManageDropdown> group = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@DealerId",DealerIds,SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_get_dealer_by_selectedIds", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["Id"]);
                    g.Code = Db.ToString(dr["code"]);
                    g.Name = Db.ToString(dr["Name"]);
                    group.Add(g);
                }
            }
            return group;
        }
        /// <summary>
        /// Loads the read-only view of one complaint. The first row of table 0 fills the header
        /// fields, table 1 fills lstSuggestion, and table 2 fills lstTractDealerDetails. Table 0
        /// must hold a row whenever it exists, because Rows[0] is read without a row check. The
        /// other two tables are checked for rows first.
        /// </summary>
        public ComplaintSummary_details GetCCrCompaintsDetails(int CCRCompaintsId)
        {
            ComplaintSummary_details details = new ComplaintSummary_details();                   
            DbParam[] parameters = new DbParam[]
                {                    
                    new DbParam ("@ccr_complaints_id",CCRCompaintsId,SqlDbType.Int),
                    new DbParam ("@is_machinery",IsMachinery,SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_complaints_details", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                details.Aggregate = Db.ToString(ds.Tables[0].Rows[0]["Aggregate"]);
                details.Complaint = Db.ToString(ds.Tables[0].Rows[0]["Complaint"]);
                details.HMR = Db.ToString(ds.Tables[0].Rows[0]["HMR"]);
                details.CCRNo = Db.ToString(ds.Tables[0].Rows[0]["CCRNo"]);
                details.CCRDtNTime = Db.ToString(ds.Tables[0].Rows[0]["CCRDtNTime"]);
                details.Status = Db.ToString(ds.Tables[0].Rows[0]["status"]);
                details.Severity = Db.ToString(ds.Tables[0].Rows[0]["Severity"]);
                details.PartNo = Db.ToString(ds.Tables[0].Rows[0]["Part_Code"]);
                details.PartDesc = Db.ToString(ds.Tables[0].Rows[0]["Part_Description"]);
                details.CCMName = Db.ToString(ds.Tables[0].Rows[0]["CCMName"]);
                details.CcmNumber = Db.ToString(ds.Tables[0].Rows[0]["CcmNumber"]);
                details.State = Db.ToString(ds.Tables[0].Rows[0]["State"]);
                // In this detail model, HOActionRemark holds the HoRemark column and HOAction
                // holds HoStatus. The listing methods instead put HoRemark into HOAction and
                // HoStatus into HoStatus. Anyone reading both models must allow for this.
                details.HOActionRemark = Db.ToString(ds.Tables[0].Rows[0]["HoRemark"]);
                details.HOAction = Db.ToString(ds.Tables[0].Rows[0]["HoStatus"]);
                details.HOActionDtNTime = Db.ToString(ds.Tables[0].Rows[0]["HoActionDate"]);
                details.TotalNoOfCases = Db.ToLong(ds.Tables[0].Rows[0]["TotalNoOfCases"]);
                details.ComplaintReportedByCustomer = Db.ToString(ds.Tables[0].Rows[0]["ComplaintReportedByCustomer"]);
                details.DealerObservationAction = Db.ToString(ds.Tables[0].Rows[0]["DealerObservationAction"]);
                details.IssimilarCCR = Db.ToBoolean(ds.Tables[0].Rows[0]["IssimilarCCR"]);
                details.SimilarCCRReason = Db.ToString(ds.Tables[0].Rows[0]["similarCCRReason"]);
                details.Objective = Db.ToString(ds.Tables[0].Rows[0]["Objective"]);
                details.CCRStage = Db.ToString(ds.Tables[0].Rows[0]["CCRStage"]);
                details.CCMObservationAndAction = Db.ToString(ds.Tables[0].Rows[0]["CCMObservationAndAction"]);
                details.file1 = Db.ToString(ds.Tables[0].Rows[0]["file1"]);
                details.file2 = Db.ToString(ds.Tables[0].Rows[0]["file2"]);
                details.file3 = Db.ToString(ds.Tables[0].Rows[0]["file3"]);
                details.file4 = Db.ToString(ds.Tables[0].Rows[0]["file4"]);
                details.file5 = Db.ToString(ds.Tables[0].Rows[0]["file5"]);
                details.QA_File = Db.ToString(ds.Tables[0].Rows[0]["qa_file"]);
                details.InteriAction = Db.ToString(ds.Tables[0].Rows[0]["InteriAction"]);
                details.PermanentAction = Db.ToString(ds.Tables[0].Rows[0]["PermanentAction"]);
                details.PermanentActionDate = Db.ToString(ds.Tables[0].Rows[0]["PermanentActionDate"]);
                details.CutofChassisNo = Db.ToString(ds.Tables[0].Rows[0]["CutofChassisNo"]);
                // The same swap applies to the quality fields. QAActionRemark takes CQARemark and
                // CQAAction takes CQAStatus, while the listings set CQAAction from CQARemark.
                details.QAActionRemark = Db.ToString(ds.Tables[0].Rows[0]["CQARemark"]);
                details.CQAAction = Db.ToString(ds.Tables[0].Rows[0]["CQAStatus"]);
                details.QAActionDtNTime = Db.ToString(ds.Tables[0].Rows[0]["CQAActionDate"]);
                details.ApplicationRevelant = Db.ToString(ds.Tables[0].Rows[0]["ApplicationRevelant"]);
                details.Feedback = Db.ToString(ds.Tables[0].Rows[0]["feedback"]);
                // Suggestions come back as description text only. They are appended to the list
                // the details object already holds, so lstSuggestion must be non-null after the
                // object is built.
                if(ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    foreach(DataRow dr in ds.Tables[1].Rows)
                    {
                        SuggestionDetils suggestion = new SuggestionDetils();
                        suggestion.Description = Db.ToString(dr["Description"]);
                        details.lstSuggestion.Add(suggestion);
                    }
                }
                // Each row of table 2 joins dealer contact data with one tractor's data, so a
                // complaint with several tractors gives several entries that repeat the dealer
                // fields.
                if(ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                {
                    foreach(DataRow dr in ds.Tables[2].Rows)
                    {
                        dealer_tractor_details dealerdetails = new dealer_tractor_details();
                        dealerdetails.DealerContactPerson = Db.ToString(dr["DealerContactPerson"]);
                        dealerdetails.DealerContactPhone = Db.ToString(dr["DealerContactPhone"]);
                        dealerdetails.TractorSerialNo = Db.ToString(dr["TractorSerialNo"]);
                        dealerdetails.HoursRun = Db.ToLong(dr["HoursRun"]);
                        dealerdetails.EngineNo = Db.ToString(dr["EngineNo"]);
                        dealerdetails.Model = Db.ToString(dr["Model"]);
                        dealerdetails.FailureDate = Db.ToString(dr["FailureDate"]);
                        dealerdetails.Dealer = Db.ToString(dr["Dealer"]);
                        dealerdetails.DealerLOcation = Db.ToString(dr["DealerLOcation"]);
                        dealerdetails.TractorStatus = Db.ToString(dr["TractorStatus"]);
                        dealerdetails.DateOfSale = Db.ToString(dr["DateOfSale"]);
                        dealerdetails.ModelDescription = Db.ToString(dr["ModelDescription"]);
                        dealerdetails.Depot = Db.ToString(dr["Depot"]);
                        details.lstTractDealerDetails.Add(dealerdetails);

                    }
                }
            }
            return details;
        }
        public IList<ManageDropdown> GetCCRActionStatus()
        {
            IList<ManageDropdown> hoStatus = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@is_machinery",IsMachinery,SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_ho_status", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["Id"]);
                    g.Code = Db.ToString(dr["code"]);
                    g.Name = Db.ToString(dr["Name"]);
                    hoStatus.Add(g);
                }
            }
            return hoStatus;
        }
        public IList<ManageDropdown> GetQCStatus()
        {
            IList<ManageDropdown> qaStatus = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                };
            DataSet ds = Db.GetDataSet("", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["Id"]);
                    g.Code = Db.ToString(dr["code"]);
                    g.Name = Db.ToString(dr["Name"]);
                    qaStatus.Add(g);
                }
            }
            return qaStatus;
        }

        /// <summary>
        /// Sends a PDF name for one CCR id and user to usp_ccr_updatePDFName and returns the Result
        /// column of the first row. Without a DataSet or a table it returns 0. The name then shows
        /// up in the PDF field of the listing rows.
        /// </summary>
        public int UpdatePDFName(int CCRId,string pdfName,int UserId)
        {
            int retValue = 0;
            DbParam[] parameters = new DbParam[]
            {
                new DbParam("@ccr_id",CCRId,SqlDbType.Int),
                new DbParam("@pdfName",pdfName,SqlDbType.VarChar),
                new DbParam("@UserId",UserId,SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_ccr_updatePDFName", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                retValue = Db.ToInteger(ds.Tables[0].Rows[0]["Result"]);
            }
            return retValue;
        }
        public IList<ManageDropdown> GetCCM(int EmpId, string Role)
        {
            IList<ManageDropdown> ccm = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@user_id",EmpId,SqlDbType.Int),
                    new DbParam("@Role",Role,SqlDbType.VarChar),
                    new DbParam("@is_machinery",IsMachinery,SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_get_ccm", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["Id"]);
                    g.Code = Db.ToString(dr["code"]);
                    g.Name = Db.ToString(dr["Name"]);
                    ccm.Add(g);
                }
            }
            return ccm;
        }

        public IList<ManageDropdown> GetDealerCode()
        {
            IList<ManageDropdown> dealerCode = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                };
            DataSet ds = Db.GetDataSet("", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["Id"]);
                    g.Code = Db.ToString(dr["code"]);
                    g.Name = Db.ToString(dr["Name"]);
                    dealerCode.Add(g);
                }
            }
            return dealerCode;
        }

        /// <summary>
        /// Looks up tractor master data by serial number, to fill chassis, engine, model and sale
        /// date on the entry form. The sale date is returned as a string and, once saved, goes
        /// through FormatDate. With no rows, the default TractorDetails is returned.
        /// </summary>
        public TractorDetails GetSerialNo(string serialno)
        {
            TractorDetails details = new TractorDetails();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@serialNo",serialno,SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_get_details_by_serialno", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                // Each row overwrites the same object, so when several rows match, the values of
                // the last row are the ones returned.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    details.Tractorserialno = Db.ToString(dr["tractor_sr_no"]);
                    details.chasis_no = Db.ToString(dr["chasis_no"]);
                    details.engine_no = Db.ToString(dr["engine_no"]);
                    details.model_description = Db.ToString(dr["model_description"]);
                    details.ModelId = Db.ToInteger(dr["ModelId"]);
                    details.date_of_sale = Db.ToString(dr["saleDate"]);
                }
            }
            return details;
        }
        /// <summary>
        /// Returns the ccr_no column of the first row, or "" when there is no DataSet or no table.
        /// Convert.ToString turns DBNull into an empty string, so a null column also gives "". A
        /// table with no rows is not guarded against.
        /// </summary>
        public string MatchCCRNo(string ccrno)
        {
            string retValue = "";
            DbParam[] parameters = new DbParam[] {
                new DbParam ("@ccrNo", ccrno, SqlDbType.VarChar)
            };
            DataSet ds = Db.GetDataSet("usp_ccr_match_ccrno", parameters);
            if(ds!= null && ds.Tables.Count > 0)
            {
                retValue =Convert.ToString(ds.Tables[0].Rows[0]["ccr_no"]);
            }
            return retValue;
        }
        /// <summary>
        /// Parses a string in the exact form dd/MM/yyyy and returns that day at midnight. The
        /// result is never null, even though the return type allows it. Null, whitespace, a time
        /// part or any other layout gives DateTime.MinValue, which is why callers turn blank
        /// strings into null before calling.
        /// </summary>
        public static DateTime? FormatDate(string str)
        {
            string[] formats = { "dd/MM/yyyy" };
            string[] tempformats = { "MM/dd/yyyy" };
            DateTime dateValue = DateTime.MinValue;
            // On failure TryParseExact leaves dateValue as DateTime.MinValue. The result of the
            // parse is not checked, so the failure does not stop the method. With
            // DateTimeStyles.None, leading or trailing spaces also make the parse fail.
            if (!string.IsNullOrWhiteSpace(str))
                DateTime.TryParseExact(str, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateValue);
            // The parsed value is written as MM/dd/yyyy and read back with the invariant culture,
            // whose short date order is month/day/year. The text dd/MM/yyyy therefore returns as
            // the same calendar day with a zero time, and MinValue round-trips to MinValue.
            string tempTDate = dateValue.ToString(tempformats[0], CultureInfo.InvariantCulture);
            return Convert.ToDateTime(tempTDate, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Loads the current quality and HO action fields for one CCR id, to fill the status form.
        /// The ids come back as integers and the dates as strings. Each row overwrites the last, so
        /// the last row wins, and with no rows the default CCRStatus is returned.
        /// </summary>
        public CCRStatus FillStatusNRemarks(int ccrid)
        {
            CCRStatus status = new CCRStatus();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam ("@ccr_id",ccrid,SqlDbType.Int)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_get_action_details", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach(DataRow dr in ds.Tables[0].Rows)
                {
                    // The column names here, such as qa_status and cut_off_chasis_no, differ from
                    // those in the listing and detail results, so this mapping cannot share their
                    // code.
                    status.QAStatusId = Db.ToInteger(dr["qa_status"]);
                    status.QAActionDate = Db.ToString(dr["qa_action_date"]);
                    status.QARemarks = Db.ToString(dr["qa_remarks"]);
                    status.QAFile = Db.ToString(dr["qa_file"]);
                    status.ChassisNo = Db.ToString(dr["cut_off_chasis_no"]);
                    status.HOStatusId = Db.ToInteger(dr["ho_status"]);
                    status.HOActionDate = Db.ToString(dr["ho_action_date"]);
                    status.HORemarks = Db.ToString(dr["ho_remark"]);
                }
            }
            return status;
        }
        /// <summary>
        /// Passes a chassis number and an Id to usp_ccr_validate_chasis and returns the chasis_no
        /// of the first row. The result is "" when there is no DataSet or no table, or when the
        /// value is DBNull. The Id goes with the number, so the check can involve a given record.
        /// </summary>
        public string ValidateChassisNo(string chasisNo, int Id)
        {
            string retValue = "";
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@chasisNo", chasisNo,SqlDbType.VarChar),
                    new DbParam("@Id", Id, SqlDbType.Int)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_validate_chasis", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                retValue = Convert.ToString(ds.Tables[0].Rows[0]["chasis_no"]);
            }
            return retValue;
        }

        /// <summary>
        /// Looks up a part code and returns a PartDetails holding only part_description. The last
        /// row's description wins. With no match, part_description keeps its default, which a
        /// caller can use to tell an unknown code.
        /// </summary>
        public PartDetails GetPartNo(string partno)
        {
            PartDetails details = new PartDetails();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@Partcode", partno, SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_validate_part_code", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    details.part_description = Db.ToString(dr["description"]);
                }
            }
            return details;
        }
        public CCRcs GetCCrCompaintsDetailsEdit(int CCRCompaintsId)
        {
            CCRcs details = new CCRcs();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam ("@ccr_complaints_id",CCRCompaintsId,SqlDbType.Int),
                    new DbParam ("@is_machinery",IsMachinery,SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_complaints_edit", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                details.Id = Db.ToInteger(ds.Tables[0].Rows[0]["ccr_complaints_id"]);
                details.AggregateId = Db.ToInteger(ds.Tables[0].Rows[0]["aggregate_id"]);
                details.ComplaintDescriptionId = Db.ToInteger(ds.Tables[0].Rows[0]["complaint_description_id"]);
                details.ActualProblemId = Db.ToInteger(ds.Tables[0].Rows[0]["actual_problem_id"]);
                // ComplaintDescriptionId and ActualProblemId are each copied into a second field
                // with the edit suffix, so the form keeps a separate copy of the stored values
                // alongside the ones it binds.
                details.ComplaintDescriptionIdedit = Db.ToInteger(ds.Tables[0].Rows[0]["complaint_description_id"]);
                details.ActualProblemIdedit = Db.ToInteger(ds.Tables[0].Rows[0]["actual_problem_id"]);
                details.Severity = Db.ToString(ds.Tables[0].Rows[0]["severity_id"]);
                // CrDate comes back as whatever string Db.ToString makes of ccr_date. A save sends
                // it through FormatDate, which accepts only dd/MM/yyyy and gives DateTime.MinValue
                // for any other layout.
                details.CrDate = Db.ToString(ds.Tables[0].Rows[0]["ccr_date"]);
                details.TotalNoOfcases = Db.ToInteger(ds.Tables[0].Rows[0]["total_no_cases_reported"]);
                details.ComplaintReportedByCustomer = Db.ToString(ds.Tables[0].Rows[0]["complaint_reported_by_customer"]);
                details.DealerObservationAndAction = Db.ToString(ds.Tables[0].Rows[0]["dealer_observation_action"]);
                details.ApplicationsRelevantToFailure = Db.ToString(ds.Tables[0].Rows[0]["application_relevant_to_failure_id"]);
                details.IssimilarCCR = Db.ToBoolean(ds.Tables[0].Rows[0]["IssimilarCCR"]);
                details.similarCCRReason = Db.ToString(ds.Tables[0].Rows[0]["similarCCRReason"]);
                details.Objective = Db.ToString(ds.Tables[0].Rows[0]["Objective"]);
                details.RecordType = Db.ToString(ds.Tables[0].Rows[0]["recordType"]);
                details.PartDesc = Db.ToString(ds.Tables[0].Rows[0]["part_description"]);
                details.PartNo = Db.ToString(ds.Tables[0].Rows[0]["part_code"]);
                // Stored file names go into DisplayFile1 to DisplayFile5, not File1 to File5,
                // which are the fields the save methods send. Unless the caller copies them
                // across, a re-save sends File1 to File5 as the caller has set them.
                details.DisplayFile1 = Db.ToString(ds.Tables[0].Rows[0]["file1"]);
                details.DisplayFile2 = Db.ToString(ds.Tables[0].Rows[0]["file2"]);
                details.DisplayFile3 = Db.ToString(ds.Tables[0].Rows[0]["file3"]);
                details.DisplayFile4 = Db.ToString(ds.Tables[0].Rows[0]["file4"]);
                details.DisplayFile5 = Db.ToString(ds.Tables[0].Rows[0]["file5"]);
                details.OtherReason = Db.ToString(ds.Tables[0].Rows[0]["actual_comp_other_reason"]);
                details.CcmObservationAndAction = Db.ToString(ds.Tables[0].Rows[0]["ccm_observation_action"]);
                details.Isdraft = Db.ToInteger(ds.Tables[0].Rows[0]["is_draft"]);
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        SuggestionDetils suggestion = new SuggestionDetils();
                        suggestion.Description = Db.ToString(dr["Description"]);
                        details.Suggestions.Add(suggestion);
                    }
                }
                if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[2].Rows)
                    {
                        DealerDetails dealerdetails = new DealerDetails();
                        dealerdetails.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                        dealerdetails.DealerName = Db.ToString(dr["name"]);
                        dealerdetails.DealerCode = Db.ToString(dr["dealer_code"]);
                        details.Dealers.Add(dealerdetails);
                    }                        
                }
                // Tractor rows restore every field that SaveCCRComplaints writes except
                // transport_name, lr_date and lr_number. Those stay unset on the returned objects,
                // and a re-save then sends them as null. The dates come back as strings for
                // FormatDate.
                if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[3].Rows)
                    {
                        TractorDetails tractordetails = new TractorDetails();
                        tractordetails.Tractorserialno = Db.ToString(dr["tractorserialno"]);
                        tractordetails.Tractorstatus = Db.ToString(dr["tractorstatus"]);
                        tractordetails.Hoursrun = Db.ToInteger(dr["hoursrun"]);
                        tractordetails.FailureDate = Db.ToString(dr["failureDate"]);
                        tractordetails.Model = Db.ToString(dr["model"]);
                        tractordetails.ModelId = Db.ToInteger(dr["model_id"]);
                        tractordetails.adm_dealer_id = Db.ToInteger(dr["adm_dealer_id"]);
                        tractordetails.warranty_calim_date = Db.ToString(dr["warranty_calim_date"]);
                        tractordetails.Warranty_claim_no = Db.ToString(dr["Warranty_claim_no"]);
                        tractordetails.chasis_no = Db.ToString(dr["chasis_no"]);
                        tractordetails.engine_no = Db.ToString(dr["engine_no"]);
                        tractordetails.date_of_sale = Db.ToString(dr["date_of_sale"]);
                        tractordetails.model_description = Db.ToString(dr["model_description"]);
                        tractordetails.depotid = Db.ToInteger(dr["depot_id"]);
                        details.Tractors.Add(tractordetails);
                    }                    
                }
            }
            return details;
        }

        /// <summary>
        /// Like GetDealerLocationByEmp but narrowed by a state id, and it also fills Code. It
        /// returns a concrete List rather than IList.
        /// </summary>
        public List<ManageDropdown> GetDealerLocationByState(int EmpId, string Role,int stateId)
        {
            List<ManageDropdown> dealerLocation = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@user_id",EmpId,SqlDbType.Int),
                    new DbParam("@Role",Role,SqlDbType.VarChar),
                    new DbParam("@state_id", stateId, SqlDbType.Int)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_get_dealer_location_by_state", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown drpData = new ManageDropdown();
                    drpData.Id = Db.ToInteger(dr["Id"]);
                    drpData.Code = Db.ToString(dr["code"]);
                    drpData.Name = Db.ToString(dr["Name"]);
                    dealerLocation.Add(drpData);
                }
            }
            return dealerLocation;
        }

        public int UpdateStatus_fm(CCRcs obj)
        {
            if (obj.CrDate == "" || obj.CrDate == null)
            {
                obj.CrDate = null;
            }
            int retValue = 0;
            DbParam[] parameter = new DbParam[]
                {
                    new DbParam ("@ccr_id",obj.Id,SqlDbType.Int),
                    new DbParam ("@status",obj.StatusId,SqlDbType.VarChar),
                    new DbParam ("@description",obj.Remark,SqlDbType.VarChar),
                    new DbParam ("@type",obj.RecordType,SqlDbType.VarChar),
                    new DbParam ("@UserId",obj.Cby,SqlDbType.Int),
                    new DbParam ("@File1",obj.QAFile,SqlDbType.VarChar),
                    new DbParam ("@ActionDate",obj.CrDate != null ? FormatDate(obj.CrDate) : (DateTime?)null,SqlDbType.DateTime),
                    new DbParam("@ChassisNo",obj.ChassisNo,SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_ccr_updatestatus_fm", parameter);
            if (ds != null && ds.Tables.Count > 0)
            {
                retValue = Db.ToInteger(ds.Tables[0].Rows[0]["Result"]);
            }
            return retValue;
        }
        public EmailDetails SaveCCRComplaints_fm(CCRcs obj)
        {
            EmailDetails emaildetails = new EmailDetails();
            DataTable dtdealer = new DataTable();
            DataColumn dcld = new DataColumn("adm_dealer_id", typeof(int));

            dtdealer.Columns.AddRange(new DataColumn[] { dcld });
            foreach (DealerDetails dealers in obj.Dealers)
            {
                dtdealer.Rows.Add(dealers.DealerId);
            }


            DataTable dttractor = new DataTable();
            DataColumn dc5 = new DataColumn("tractorserialno", typeof(string));
            DataColumn dc = new DataColumn("tractorstatus", typeof(string));
            DataColumn dc1 = new DataColumn("hoursrun", typeof(int));
            DataColumn dc2 = new DataColumn("failureDate", typeof(DateTime));
            DataColumn dc3 = new DataColumn("model", typeof(string));
            DataColumn dc6 = new DataColumn("adm_dealer_id", typeof(int));
            DataColumn dc7 = new DataColumn("warranty_calim_date", typeof(DateTime));
            DataColumn dc8 = new DataColumn("Warranty_claim_no", typeof(string));
            DataColumn dc9 = new DataColumn("chasis_no", typeof(string));
            DataColumn dc10 = new DataColumn("engine_no", typeof(string));
            DataColumn dc11 = new DataColumn("date_of_sale", typeof(DateTime));
            DataColumn dc12 = new DataColumn("model_description", typeof(string));
            DataColumn dc13 = new DataColumn("transport_name", typeof(string));
            DataColumn dc14 = new DataColumn("lr_date", typeof(DateTime));
            DataColumn dc15 = new DataColumn("lr_number", typeof(string));
            DataColumn dc16 = new DataColumn("model_id", typeof(int));

            // Here there are 16 columns, ending with model_id, one fewer than in
            // SaveCCRComplaints. Tractor depotid is not sent, and the row values below must follow
            // this shorter order.
            dttractor.Columns.AddRange(new DataColumn[] { dc5, dc, dc1, dc2, dc3, dc6, dc7, dc8, dc9, dc10, dc11, dc12, dc13, dc14, dc15, dc16 });
            foreach (TractorDetails tractors in obj.Tractors)
            {
                if (tractors.lr_date == null || tractors.lr_date == "")
                {
                    tractors.lr_date = null;
                }
                if (tractors.FailureDate == null || tractors.FailureDate == "")
                {
                    tractors.FailureDate = null;
                }
                if (tractors.warranty_calim_date == null || tractors.warranty_calim_date == "")
                {
                    tractors.warranty_calim_date = null;
                }
                if (tractors.date_of_sale == null || tractors.date_of_sale == "")
                {
                    tractors.date_of_sale = null;
                }
                dttractor.Rows.Add(tractors.Tractorserialno, tractors.Tractorstatus, tractors.Hoursrun, tractors.FailureDate != null ? FormatDate(tractors.FailureDate) : (DateTime?)null, tractors.Model, tractors.adm_dealer_id, tractors.warranty_calim_date != null ? FormatDate(tractors.warranty_calim_date) : (DateTime?)null, tractors.Warranty_claim_no, tractors.chasis_no, tractors.engine_no, tractors.date_of_sale != null ? FormatDate(tractors.date_of_sale) : (DateTime?)null, tractors.model_description, tractors.transport_name, tractors.lr_date != null ? FormatDate(tractors.lr_date) : (DateTime?)null, tractors.lr_number, tractors.ModelId);
            }
            DataTable dtsuggestion = new DataTable();
            DataColumn dc4 = new DataColumn("description", typeof(string));

            dtsuggestion.Columns.AddRange(new DataColumn[] { dc4 });
            foreach (SuggestionDetils suggestion in obj.Suggestions)
            {
                dtsuggestion.Rows.Add(suggestion.Description);
            }
            // CrDate is normalized here because this method, unlike UpdateStatus_fm, has no
            // earlier check. The FormatDate call in @ccr_date depends on it.
            if (obj.CrDate == "" || obj.CrDate == null)
            {
                obj.CrDate = null;
            }
            // Same parameter list as SaveCCRComplaints except for the missing @is_draft. The three
            // structured tables keep the same parameter names, so only the tractor table's shape
            // differs between the two saves.
            DbParam[] parameter = new DbParam[]
                {
                    new DbParam ("@aggregate_id",obj.AggregateId,SqlDbType.Int),
                    new DbParam ("@complaint_description_id",obj.ComplaintDescriptionId,SqlDbType.Int),
                    new DbParam ("@actual_problem_id",obj.ActualProblemId,SqlDbType.Int),
                    new DbParam ("@severity_id",obj.Severity,SqlDbType.VarChar),
                    new DbParam ("@ccr_date",obj.CrDate != null ? FormatDate(obj.CrDate) : (DateTime?)null,SqlDbType.DateTime),
                    new DbParam ("@total_no_cases_reported",obj.TotalNoOfcases,SqlDbType.Int),
                    new DbParam ("@complaint_reported_by_customer",obj.ComplaintReportedByCustomer,SqlDbType.VarChar),
                    new DbParam ("@dealer_observation_action",obj.DealerObservationAndAction,SqlDbType.VarChar),
                    new DbParam ("@application_relevant_to_failure_id",obj.ApplicationsRelevantToFailure,SqlDbType.Int),
                    new DbParam ("@file1",obj.File1,SqlDbType.VarChar),
                    new DbParam ("@file2",obj.File2,SqlDbType.VarChar),
                    new DbParam ("@file3",obj.File3,SqlDbType.VarChar),
                    new DbParam ("@file4",obj.File4,SqlDbType.VarChar),
                    new DbParam ("@file5",obj.File5,SqlDbType.VarChar),
                    new DbParam ("@c_by",obj.Cby,SqlDbType.Int),
                    new DbParam ("@IssimilarCCR",obj.IssimilarCCR,SqlDbType.Bit),
                    new DbParam ("@similarCCRReason",obj.similarCCRReason,SqlDbType.VarChar),
                    new DbParam ("@tbl_ccr_dealer",dtdealer,SqlDbType.Structured),
                    new DbParam ("@tbl_ccr_tractor",dttractor,SqlDbType.Structured),
                    new DbParam ("@tbl_ccr_suggestion",dtsuggestion,SqlDbType.Structured),
                    new DbParam ("@Objective",obj.Objective,SqlDbType.VarChar),
                    new DbParam ("@recordType",obj.RecordType,SqlDbType.VarChar),
                    new DbParam ("@part_code",obj.PartNo,SqlDbType.VarChar),
                    new DbParam ("@part_description",obj.PartDesc,SqlDbType.VarChar),
                    new DbParam ("@actual_comp_other_reason",obj.OtherReason,SqlDbType.VarChar),
                    new DbParam ("@id",obj.Id,SqlDbType.Int),
                    new DbParam ("@is_machinery",IsMachinery,SqlDbType.VarChar),
                    new DbParam ("@ccm_observation_action",obj.CcmObservationAndAction,SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_fm_ccr_add_complaints", parameter);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                emaildetails.Id = Convert.ToInt32(ds.Tables[0].Rows[0]["result"]);
                emaildetails.ToEmail = Convert.ToString(ds.Tables[0].Rows[0]["ToEmail"]);
                emaildetails.CCEmail = Convert.ToString(ds.Tables[0].Rows[0]["CCEMail"]);
                emaildetails.BCCEmail = Convert.ToString(ds.Tables[0].Rows[0]["BCCEMail"]);
                emaildetails.EmailContent = Convert.ToString(ds.Tables[0].Rows[0]["EamilContent"]);
                emaildetails.EmailSubject = Convert.ToString(ds.Tables[0].Rows[0]["EmailSubject"]);
                emaildetails.DisplayName = Convert.ToString(ds.Tables[0].Rows[0]["DisplayName"]);
            }
            return emaildetails;
        }

        /// <summary>
        /// Returns one page of complaints filtered only by date range and IsMachinery. No user,
        /// role or search fields are sent, and no draft rows are filtered here. The rows lack
        /// feedback, HoStatusId, Editflag and Is_draft.
        /// </summary>
        public ListingModel GetAllPTRList(M_CCRSearch objSearch, out int recordsCount)
        {
            ListingModel listmodel = new ListingModel();
            DbParam[] parameters = new DbParam[]
            {
                new DbParam ("@page_index",objSearch.PageIndex,SqlDbType.Int),
                new DbParam ("@page_size",objSearch.PageSize,SqlDbType.Int),
                new DbParam ("@startdate",objSearch.FromDate,SqlDbType.DateTime),
                new DbParam ("@enddate",objSearch.ToDate,SqlDbType.DateTime),
                new DbParam ("@is_machinery",IsMachinery,SqlDbType.VarChar),
            };
            DataSet ds = Db.GetDataSet("usp_get_all_ccr_listing", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ComplaintSummary complaint = new ComplaintSummary();
                    complaint.Aggregate = Db.ToString(dr["Aggregate"]);
                    complaint.Complaint = Db.ToString(dr["Complaint"]);
                    complaint.HMR = Db.ToString(dr["HMR"]);
                    complaint.Id = Db.ToInteger(dr["complaints_id"]);
                    complaint.DealerCode = Db.ToString(dr["Dealer"]);
                    complaint.TotalNoOfCases = Db.ToLong(dr["TotalNoOfCases"]);
                    complaint.CCMName = Db.ToString(dr["CCMName"]);
                    complaint.CCRNo = Db.ToString(dr["CCRNo"]);
                    complaint.FailureDate = Db.ToString(dr["FailureDate"]);
                    complaint.CCRDtNTime = Db.ToString(dr["CCRDtNTime"]);
                    complaint.Model = Db.ToString(dr["Model"]);
                    complaint.HoStatus = Db.ToString(dr["HoStatus"]);
                    complaint.HOAction = Db.ToString(dr["HoRemark"]);
                    complaint.HOActionDtNTime = Db.ToString(dr["HoActionDate"]);
                    complaint.CQAAction = Db.ToString(dr["CQARemark"]);
                    complaint.CQAStatus = Db.ToString(dr["CQAStatus"]);
                    complaint.CQAActionDate = Db.ToString(dr["CQAActionDate"]);
                    complaint.CutofChassis = Db.ToString(dr["CutofChassisNo"]);
                    complaint.Status = Db.ToString(dr["status"]);
                    complaint.State = Db.ToString(dr["State"]);
                    complaint.PDF = Db.ToString(dr["PDF"]);
                    complaint.TractorSerialNo = Db.ToString(dr["TractorSerialNo"]);
                    complaint.ChasisNo = Db.ToString(dr["ChasisNo"]);
                    complaint.QAFile = Db.ToString(dr["QA_FILE"]);
                    complaint.PartNo = Db.ToString(dr["Part_Code"]);
                    complaint.PartDesc = Db.ToString(dr["Part_Description"]);
                    complaint.EngineNo = Db.ToString(dr["EngineNo"]);
                    complaint.HoursRun = Db.ToLong(dr["HoursRun"]);
                    complaint.DealerObservationAction = Db.ToString(dr["DealerObservationAction"]);
                    complaint.CCMObservationAndAction = Db.ToString(dr["CCMObservationAndAction"]);
                    complaint.ModelDescription = Db.ToString(dr["ModelDescription"]);
                    complaint.Depot = Db.ToString(dr["Depot"]);
                    listmodel.ComplaintList.Add(complaint);
                    // As in GetComplaintCloserList, the total is read inside the loop. An empty
                    // first table leaves recordsCount at 0 whatever table 1 holds.
                    if (ds != null && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        recordsCount = Convert.ToInt32(ds.Tables[1].Rows[0]["TotalRecords"]);
                    }
                }
            }
            return listmodel;
        }

        /// <summary>
        /// Returns depots for a user and role. The Id is read by position from column 0 of each
        /// row, not by name. The first column's meaning therefore depends on where it appears in
        /// the result, while Name is still matched by column name.
        /// </summary>
        public IList<ManageDropdown> GetDepotStock(int UserId, string Role)
        {
            IList<ManageDropdown> depot = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                    new DbParam ("@userid",UserId,SqlDbType.Int),
                    new DbParam("@Role",Role,SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_get_user_depot ", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr[0]);
                    g.Name = Db.ToString(dr["Name"]);
                    depot.Add(g);
                }
            }
            return depot;
        }

        /// <summary>
        /// Returns ManageDescrDropdown items built from the DescId and ModelName columns. These are
        /// not the Id/Code/Name items the other lookups return.
        /// </summary>
        public IList<ManageDescrDropdown> GetModelDisc()
        {
            IList<ManageDescrDropdown> Disc = new List<ManageDescrDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                };
            DataSet ds = Db.GetDataSet("usp_ccr_depot_model_description ", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDescrDropdown g = new ManageDescrDropdown();
                    g.DescId = Db.ToInteger(dr["DescId"]);
                    g.ModelName = Db.ToString(dr["ModelName"]);
                    Disc.Add(g);
                }
            }
            return Disc;
        }
        public IList<ManageDropdown> GetFeedbackList()
        {
            IList<ManageDropdown> FeedbackList = new List<ManageDropdown>();
            DbParam[] parameters = new DbParam[]
                {
                };
            DataSet ds = Db.GetDataSet("usp_ccr_feedback", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ManageDropdown g = new ManageDropdown();
                    g.Id = Db.ToInteger(dr["FeedID"]);
                    g.Name = Db.ToString(dr["FeedName"]);
                    FeedbackList.Add(g);
                }
            }
            return FeedbackList;
        }
    }
}

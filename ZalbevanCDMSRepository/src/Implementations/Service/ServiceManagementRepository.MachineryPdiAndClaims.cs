/*
 * Reads and saves machinery PDI jobcards, PDI checklists, machinery warranty claims and the model
 * master through stored procedures. Each method builds a DbParam array, passes it with a procedure
 * name to Db.GetDataSet, and maps the rows of the returned DataSet onto business models column by
 * column. The two large save methods flatten a nested request into parallel DataTables sent as
 * Structured parameters, and every child row repeats its parent's id so the procedure can relate
 * the rows again. The methods share no state of their own beyond Db and need no call order.
 * Several return null when no rows come back, while MachineryPDIList and GetModelMaster return an
 * empty list instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalbevan.CDMS.Repository.Contracts.Service;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.Common;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Report;
using System.ComponentModel.Design;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        #region PDI JOBCARD Machinery
        /// <summary>
        /// Sends every PDI entry of the request, with its jobs, OE items and parts, in a single
        /// procedure call, and returns one response per row of the first result table.
        /// </summary>
        public List<M_PDI_Jobcard_Response> SaveMachineryPDIJobcard(M_PDI_Jobcard_Request request)
        {
            // Stays null unless the first result table has rows, so a caller must test for null
            // rather than for an empty list.
            List<M_PDI_Jobcard_Response> response = null;

            // One row per PDI entry. Structured parameters are matched to the SQL table type by
            // column position, so the order and types of these columns must stay in step with that
            // type.
            DataTable tblPDI = new DataTable();
            tblPDI.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("pdi_id",typeof(int)),
                new DataColumn("service_start_date", typeof(DateTime)),
                new DataColumn("hours_used", typeof(int)),
                new DataColumn("bay_id",typeof(int)),
                new DataColumn("mechanic_id",typeof(int)),
                new DataColumn("defect_type",typeof(int))
            });

            // The first column is named jobcard_id but is filled with the owning PDI's PDIId
            // further down; that id is the only link from a job row back to its PDI row.
            DataTable tblJob = new DataTable();
            tblJob.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("jobcard_id", typeof(int)),
                new DataColumn("operation_code_id", typeof(int)),
                new DataColumn("job_description_id", typeof(int)),
                new DataColumn("sublet", typeof(string)),
                new DataColumn("sublet_id", typeof(int)),
                new DataColumn("oe_related", typeof(string)),
                new DataColumn("oe_item_type_id",typeof(int)),
                new DataColumn("oe_make_id", typeof(int)),
                new DataColumn("oe_description", typeof(string)),
                new DataColumn("oe_serialno",typeof(string)),
                new DataColumn("aggregate_id",typeof(string)),
                new DataColumn("customer_complaint_id",typeof(string)),
                new DataColumn("observations",typeof(string)),
                new DataColumn("labour_code",typeof(string)),
                new DataColumn("observations_id",typeof(string))
            });
            // Holds the OE items of each PDI, not media, and is sent as @tbl_oe; the first column
            // again carries the parent PDIId.
            DataTable tblMedia = new DataTable();
            tblMedia.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("pdi_id",typeof(int)),
                new DataColumn("make_group_id",typeof(int)),
                new DataColumn("make_id",typeof(int)),
                new DataColumn("tyre_type_id",typeof(int)),
                new DataColumn("serial_no", typeof(string)),
                new DataColumn("specification", typeof(string))
            });
            // Part rows keyed by the parent PDIId in the jobcard_id column.
            DataTable tblPart = new DataTable();
            tblPart.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("jobcard_id", typeof(int)),
                new DataColumn("part_id", typeof(int)),
                new DataColumn("part_description", typeof(string)),
                new DataColumn("is_local", typeof(string)),
                new DataColumn("qty", typeof(int))
            });
            // request.PDIList must not be null, because foreach on a null list throws. If the list
            // is empty, the table parameters are still sent, with no rows.
            foreach (var item in request.PDIList)
            {
                // Rows.Add fills columns by position, so the arguments must follow the column
                // order declared above.
                tblPDI.Rows.Add(item.PDIId, item.ServiceStartDate, item.HoursUsed,
                      item.BayId, item.MechanicId, item.DefectType);
                // A null or empty Jobs list is skipped, so a PDI with no jobs contributes only its
                // header row.
                if (item.Jobs != null && item.Jobs.Any())
                {
                    foreach (var op in item.Jobs)
                    {
                        // Fifteen values for fifteen columns; adding or moving a column in tblJob
                        // means changing this argument list in the same place.
                        tblJob.Rows.Add(item.PDIId, op.OperationCodeId,
                                op.JobDescriptionId, op.Sublet, op.SubletId, op.OERelated, op.OEItemTypeId, op.OEMakeId,
                                op.OEDescription, op.OESerialNo, op.aggregate_id, op.customer_complaint_id, op.observations,op.labour_code,op.observations_id);
                    }
                }
                if (item.OEItems != null && item.OEItems.Any())
                {
                    foreach (var oe in item.OEItems)
                    {
                        // GroupId lands in the make_group_id column.
                        tblMedia.Rows.Add(item.PDIId, oe.GroupId,
                                oe.MakeId, oe.TyreTypeId, oe.SerialNo, oe.Specification);
                    }
                }
                /* Parts */
                if (item.Parts != null && item.Parts.Any())
                {
                    foreach (var dr in item.Parts)
                    {
                        // The part_description column is always sent as an empty string from here;
                        // only PartId, IsLocal and Qty come from the request part.
                        tblPart.Rows.Add(item.PDIId, dr.PartId,
                                "", dr.IsLocal, dr.Qty);
                    }
                }
            }
            // All four tables go in the same call, so the procedure receives headers and children
            // together.
            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@tbl_pdi",tblPDI,SqlDbType.Structured),
                new DbParam("@tbl_oe",tblMedia,SqlDbType.Structured),
                new DbParam("@tbl_job",tblJob,SqlDbType.Structured),
                new DbParam("@tbl_part",tblPart,SqlDbType.Structured)
            };
            DataSet ds = Db.GetDataSet("usp_api_save_machinery_pdi_jobcard_details", param);
            // A missing DataSet, no tables or an empty first table all leave the result null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                response = new List<M_PDI_Jobcard_Response>();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_PDI_Jobcard_Response res = new M_PDI_Jobcard_Response();
                    // Rows are mapped in the order the procedure returns them, each carrying its
                    // own pdi_id, result code and message.
                    res.PDIId = Db.ToInteger(dr["pdi_id"]);
                    res.Result = Db.ToInteger(dr["result"]);
                    res.Message = Db.ToString(dr["message"]);
                    response.Add(res);
                }
            }
            return response;
        }

        /// <summary>
        /// Saves the attachment list for one jobcard and labour line, passing request.Files as a
        /// single VarChar value, and returns the result column of the first returned row, or 0 when
        /// nothing comes back.
        /// </summary>
        public int SaveMachineryJobcardPdiAttachments(M_AddServiceJobCardPDI request)
        {
            int result = 0;

            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@jobcard_id",request.JobCardId,SqlDbType.Int),
                new DbParam("@complaint_files",request.Files,SqlDbType.VarChar),
                new DbParam("@labour_id",request.LabourId,SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_api_save_machinery_jobcard_pdi_file", param);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is read; any further rows are ignored.
                result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            }
            return result;
        }

        /// <summary>
        /// Loads the PDI checklist for one model id; unlike the save methods it never returns null,
        /// only an empty list when the procedure yields no rows.
        /// </summary>
        public List<M_Machinery_PDI_Checklist> MachineryPDIList(int ModelId)
        {
            List<M_Machinery_PDI_Checklist> PDIList = new List<M_Machinery_PDI_Checklist>();
            DbParam[] param = new DbParam[]
            {
                new DbParam("@ModelId",ModelId,SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_machinery_pdi_checklist", param);
            // With no tables, or an empty first table, the list created above is returned empty.
            if (ds != null && ds.Tables.Count > 0)
            {
                String img = string.Empty;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        M_Machinery_PDI_Checklist detail = new M_Machinery_PDI_Checklist();
                        detail.Id = Db.ToInteger(dr["mst_machinery_pdi_checklist_id"]);
                        detail.Code = Db.ToString(dr["code"]);
                        detail.Name = Db.ToString(dr["name"]);
                        detail.IsActive = Db.ToString(dr["is_active"]);
                        // ModelId is taken from the row itself, not copied from the ModelId
                        // parameter.
                        detail.ModelId = Db.ToInteger(dr["ModelId"]);
                        PDIList.Add(detail);
                    }
                }
            }
            return PDIList;
        }

        #endregion

        #region Warranty Claim Machinery
        /// <summary>
        /// Fills output from the result column of the first row and builds the list only when that
        /// value is above zero. A result of 0 or less returns null with output set, and an empty
        /// result leaves output at whatever value the caller passed in, since it is a ref
        /// parameter.
        /// </summary>
        public List<M_Tractor_Received> GetNonRecievedMachinery(M_Get_Tractor_Received_Request request, ref int output)
        {
            List<M_Tractor_Received> nonRecieved = null;
            DbParam[] param = new DbParam[]
            {
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@grn_category",request.GRNCategory,SqlDbType.VarChar),
                new DbParam("@StartDate",request.FromDate,SqlDbType.VarChar),
                new DbParam("@EndDate",request.ToDate,SqlDbType.VarChar)
            };
            // The dates travel as VarChar, so FromDate and ToDate reach the procedure in whatever
            // text form the request holds.
            DataSet ds = Db.GetDataSet("usp_enh_service_get_non_recieved_Machinery_list", param);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The status is read from the first row alone; every row, that first one included,
                // is then mapped as a vehicle.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    nonRecieved = new List<M_Tractor_Received>();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Model is read from the name column and InvoiceNo from
                        // excise_gatepass_no.
                        M_Tractor_Received detail = new M_Tractor_Received();
                        detail.ChasisNo = Db.ToString(dr["chasis_no"]);
                        detail.EngineNo = Db.ToString(dr["eng_no"]);
                        detail.Color = Db.ToString(dr["colour"]);
                        detail.Model = Db.ToString(dr["name"]);
                        detail.InvoiceNo = Db.ToString(dr["excise_gatepass_no"]);
                        detail.DealerCode = Db.ToString(dr["dealer_code"]);
                        detail.SupplierName = Db.ToString(dr["Supplier"]);
                        nonRecieved.Add(detail);
                    }
                }
            }
            return nonRecieved;
        }


        /// <summary>
        /// Flattens request.ClaimList into a header table plus labour and part tables, saves them
        /// in one call, sets output from the first result table and returns the per-claim responses
        /// from the second.
        /// </summary>
        public List<M_Save_Warranty_Claim_Response> SaveWarrantyClaimMachinery(M_Save_Warranty_Claim_Request request, ref int output)
        {
            List<M_Save_Warranty_Claim_Response> response = null;
            // Declared before the try, while the other two tables are created inside it.
            DataTable tblSync = new DataTable();
            try
            {
                // Column order must match the SQL table type, as with the PDI tables; sync_id is a
                // long here, and the response maps it back with Db.ToLong.
                tblSync.Columns.AddRange(new DataColumn[]
                {
                new DataColumn("sync_id",typeof(long)),
                new DataColumn("claim_id",typeof(int)),
                new DataColumn("claim_no",typeof(string)),
                new DataColumn("jobcard_id",typeof(int)),
                new DataColumn("claim_date", typeof(DateTime)),
                new DataColumn("failure_type_id", typeof(int)),
                new DataColumn("failure_operation_id", typeof(int)),
                new DataColumn("complaint_date", typeof(DateTime)),
                new DataColumn("repair_date", typeof(DateTime)),
                new DataColumn("hours", typeof(int)),
                new DataColumn("service_subtype_id", typeof(int)),
                new DataColumn("complaint", typeof(string)),
                new DataColumn("observation", typeof(string)),
                new DataColumn("comments", typeof(string)),
                new DataColumn("gw_reason_id", typeof(int)),
                new DataColumn("gw_share_id", typeof(int))
                });

                // Labour child rows carry both sync_id and claim_id of their claim.
                DataTable tblLabour = new DataTable();
                tblLabour.Columns.AddRange(new DataColumn[]
                {
                new DataColumn("sync_id",typeof(long)),
                new DataColumn("claim_id",typeof(int)),
                new DataColumn("jobcard_job_id",typeof(int)),
                new DataColumn("labour_id", typeof(int)),
                new DataColumn("labour_amt", typeof(decimal)),
                new DataColumn("defect_id", typeof(int)),
                new DataColumn("identification_id", typeof(int)),
                new DataColumn("charges", typeof(decimal))
                });
                // Part child rows carry the same sync_id and claim_id pair as the labour rows.
                DataTable tblPart = new DataTable();
                tblPart.Columns.AddRange(new DataColumn[]
                {
                new DataColumn("sync_id",typeof(long)),
                new DataColumn("claim_id",typeof(int)),
                new DataColumn("jobcard_part_id", typeof(int)),
                new DataColumn("part_id", typeof(int)),
                new DataColumn("qty", typeof(int)),
                new DataColumn("defect_id", typeof(int)),
                new DataColumn("identification_id", typeof(int)),
                new DataColumn("is_foc", typeof(string))
                });
                // ClaimList must not be null, because foreach on a null list throws. An empty list
                // sends three tables with no rows.
                foreach (var item in request.ClaimList)
                {
                    // Each of the three dates passes through Common.Common.FormatDate from the
                    // DD_MM_YYYY form to FullDateDB, and whatever comes back must be convertible
                    // to DateTime for its column, or Rows.Add throws. WarrantyTypeId fills the
                    // failure_type_id column.
                    tblSync.Rows.Add(item.SyncId, item.ClaimId, item.ClaimNo,
                          item.JobcardId, Common.Common.FormatDate(item.ClaimDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                          item.WarrantyTypeId, item.FailureOperationId,
                          Common.Common.FormatDate(item.ComplaintDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                          Common.Common.FormatDate(item.RepairtDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                          item.Hours, item.ServiceSubTypeId, 
                          item.Complaint, item.Observation, item.Comments,item.GWReasonId,item.GWShareId);

                    // Claims without labour or parts add only their header row.
                    if (item.LabourList != null && item.LabourList.Any())
                    {
                        foreach (var lab in item.LabourList)
                        {
                            // Repeating SyncId and ClaimId on every child row ties each labour row
                            // to its header.
                            tblLabour.Rows.Add(item.SyncId, item.ClaimId,
                                    lab.JobcardJobId, lab.LabourId, lab.LabourAmt,lab.DefectId,lab.IdentificationId,lab.Charges);
                        }
                    }
                    if (item.PartList != null && item.PartList.Any())
                    {
                        foreach (var dr in item.PartList)
                        {
                            tblPart.Rows.Add(item.SyncId, item.ClaimId,
                                    dr.JobcardPartId, dr.PartId, dr.Qty, dr.DefectId, dr.IdentificationId,dr.IsFOC);
                        }
                    }
                }

                DbParam[] param = new DbParam[]
                {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@tbl_warranty_claim",tblSync,SqlDbType.Structured),
                new DbParam("@tbl_warranty_claim_labour",tblLabour,SqlDbType.Structured),
                new DbParam("@tbl_warranty_claim_part",tblPart,SqlDbType.Structured)
                };
                DataSet ds = Db.GetDataSet("usp_api_service_save_warranty_claim_machinery", param);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // output comes from retval in the first table while the responses come from
                    // the second. When the second table is absent or empty, output is set but the
                    // method still returns null.
                    output = Db.ToInteger(ds.Tables[0].Rows[0]["retval"]);
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        response = new List<M_Save_Warranty_Claim_Response>();
                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {
                            M_Save_Warranty_Claim_Response res = new M_Save_Warranty_Claim_Response();
                            // The sync_id echoed back lets the caller match each response to the
                            // claim it sent.
                            res.SyncId = Db.ToLong(dr["sync_id"]);
                            res.ClaimId = Db.ToInteger(dr["claim_id"]);
                            res.JobcardId = Db.ToInteger(dr["jobcard_id"]);
                            res.ClaimNo = Db.ToString(dr["claim_no"]);
                            res.Status = Db.ToInteger(dr["status"]);
                            res.Message = Db.ToString(dr["message"]);
                            response.Add(res);
                        }                            
                    }
                }               
            }
            catch (Exception ex)
            {
                // The catch only rethrows, so the exception reaches the caller with its original
                // stack trace.
                throw;
            }
            return response;
        }

        /// <summary>
        /// Returns claim headers with their labour and part lines nested inside, built from three
        /// result tables joined in memory on warranty_claim_hdr_id.
        /// </summary>
        public List<M_Warranty_Claim_History> WarrantyClaimHistoryMachinery(M_Get_Warranty_Claim_History_Request request, ref int output)
        {
            // Only the WCD search mode keeps the caller's date range. Any other mode overwrites
            // both dates with the current time, and because it writes to the request object, the
            // caller sees the change.
            if (request.SearchBy != "WCD")
            {
                request.StartDate = DateTime.Now;
                request.EndDate = DateTime.Now;
            }

            // Stays null when the procedure returns no rows or a result of 0 or less.
            List<M_Warranty_Claim_History> history = null;
            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@failure_type_id",request.WarrantyTypeId,SqlDbType.Int),
                new DbParam("@search_by",request.SearchBy,SqlDbType.VarChar),
                new DbParam("@search",request.Search,SqlDbType.VarChar),
                new DbParam("@StartDate",request.StartDate,SqlDbType.DateTime),
                new DbParam("@EndDate",request.EndDate,SqlDbType.DateTime),
                 new DbParam("@ReasonCode",request.ReasonCode,SqlDbType.VarChar)
            };
            DataSet ds = Db.GetDataSet("usp_api_service_warranty_claim_history_machinery", param);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // As in GetNonRecievedMachinery, the status comes from the first row and then
                // every row is mapped as a claim.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    history = new List<M_Warranty_Claim_History>();
                    String img = "";
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        M_Warranty_Claim_History detail = new M_Warranty_Claim_History();
                        detail.ClaimId = Db.ToInteger(dr["claim_id"]);
                        detail.ClaimNo = Db.ToString(dr["claim_no"]);
                        detail.ChasisNo = Db.ToString(dr["chasis_no"]);
                        detail.ClaimDate = Db.ToString(dr["claim_date"]);
                        detail.ComplaintDate = Db.ToString(dr["complaint_date"]);
                        detail.RepairtDate = Db.ToString(dr["repair_date"]);
                        detail.AWDDDate = Db.ToString(dr["awdd_date"]);
                        detail.Hours = Db.ToInteger(dr["hours"]);
                        detail.StatusCode = Db.ToString(dr["status_code"]);
                        detail.Status = Db.ToString(dr["status_name"]);
                        detail.JobcardNo = Db.ToString(dr["jobcard_no"]);
                        detail.JobcardDate = Db.ToString(dr["jobcard_date"]);
                        detail.CustomerName = Db.ToString(dr["customer_name"]);
                        detail.CustomerDistrict = Db.ToString(dr["customer_district"]);
                        detail.CustomerVillage = Db.ToString(dr["customer_village"]);
                        detail.Model = Db.ToString(dr["model"]);
                        // An empty model_image gives DefaultModelImage; any other value, say
                        // x.png, becomes ModelImageGetPath followed by x.png.
                        img= Db.ToString(dr["model_image"]);
                        detail.ModelImage = img != "" ? Common.Common.ModelImageGetPath + img : Common.Common.DefaultModelImage;
                        detail.WarrantyTypeId = Db.ToInteger(dr["failure_type_id"]);
                        detail.WarrantyType = Db.ToString(dr["failure_type"]);
                        detail.FailureOperationId = Db.ToInteger(dr["failure_operation_id"]);
                        detail.FailureOperation = Db.ToString(dr["failure_operation"]);
                        detail.ServiceSubTypeId = Db.ToInteger(dr["service_subtype_id"]);
                        detail.ServiceSubType = Db.ToString(dr["service_subtype"]);
                        detail.Complaint = Db.ToString(dr["complaint"]);
                        detail.Observation = Db.ToString(dr["observation"]);
                        detail.Comments = Db.ToString(dr["comments"]);
                        detail.GWReasonId = Db.ToInteger(dr["gw_reason_id"]);
                        detail.GWReason = Db.ToString(dr["gw_reason"]);
                        detail.GWShareId = Db.ToInteger(dr["gw_share_id"]);
                        // GWShareId is read as an integer id, while GWShare is read as a decimal
                        // amount.
                        detail.GWShare = Db.ToDecimal(dr["gw_share"]);
                        detail.IsShowDebitNote = Db.ToString(dr["IsShowDebitNote"]);
                        detail.IsShowCreditNote = Db.ToString(dr["IsShowCreditNote"]);
                        detail.IsShowMM = Db.ToString(dr["IsShowMM"]);

                        // Needs at least two result tables, since indexing Tables[1] throws
                        // otherwise. ClaimId is an int, so the filter text is a plain number, such
                        // as warranty_claim_hdr_id=57, and it scans the whole labour table once
                        // for each header row.
                        var lbr = ds.Tables[1].Select(string.Format("warranty_claim_hdr_id={0}", detail.ClaimId));
                        if (lbr != null && lbr.Any())
                        {
                            foreach (var r in lbr)
                            {
                                M_Warranty_Claim_History_Labour lab = new M_Warranty_Claim_History_Labour();
                                lab.LabourId = Db.ToInteger(r["labour_id"]);
                                lab.LabourDesc = Db.ToString(r["labour_desc"]);
                                lab.LabourAmt = Db.ToDecimal(r["labour_amount"]);
                                lab.Charges = Db.ToDecimal(r["charges"]);                               
                                lab.DefectId = Db.ToInteger(r["defect_id"]);
                                lab.DefectCode = Db.ToString(r["defect_code"]);
                                lab.DefectName = Db.ToString(r["defect_name"]);
                                lab.IdentificationId = Db.ToInteger(r["identification_id"]);
                                lab.Identification = Db.ToString(r["identification_name"]);
                                // Adds to the LabourList the model already holds, so that list
                                // must be non-null when the model is created.
                                detail.LabourList.Add(lab);
                            }
                        }
                        // Needs a third result table for parts, filtered the same way as the
                        // labour lines.
                        var pts = ds.Tables[2].Select(string.Format("warranty_claim_hdr_id={0}", detail.ClaimId));
                        if (pts != null && pts.Any())
                        {
                            foreach (var r in pts)
                            {
                                M_Warranty_Claim_History_Part pt = new M_Warranty_Claim_History_Part();
                                pt.PartId = Db.ToInteger(r["part_id"]);
                                pt.PartNo = Db.ToString(r["part_no"]);
                                pt.PartDesc = Db.ToString(r["part_desc"]);
                                pt.Qty = Db.ToInteger(r["qty"]);
                                pt.HSN = Db.ToString(r["hsn_code"]);
                                pt.TaxPercent = Db.ToDecimal(r["tax_percent"]);
                                pt.DefectId = Db.ToInteger(r["defect_id"]);
                                pt.DefectCode = Db.ToString(r["defect_code"]);
                                pt.DefectName = Db.ToString(r["defect_name"]);
                                pt.IdentificationId = Db.ToInteger(r["identification_id"]);
                                pt.Identification = Db.ToString(r["identification_name"]);
                                pt.IsFOC = Db.ToString(r["is_foc"]);
                                // PartList must likewise already exist on the model.
                                detail.PartList.Add(pt);
                            }
                        }
                        // A claim is added even when it has no labour or part lines.
                        history.Add(detail);
                    }

                }
            }
            return history;
        }
        #endregion

        /// <summary>
        /// Lists the models for a dealer and company, resolving each model image to a path or the
        /// default image; a result with no rows gives an empty list.
        /// </summary>
        public List<M_Model> GetModelMaster(M_BaseData request)
        {
            List<M_Model> models = new List<M_Model>();
            // One variable is reused across rows; it is reassigned before each use, so no value
            // carries over.
            String img = "";
            try
            {
                DbParam[] param = new DbParam[]
            {
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int)
            };
                DataSet ds = Db.GetDataSet("usp_api_service_get_model_master", param);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {                    
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        M_Model detail = new M_Model();
                        detail.Id = Db.ToInteger(dr["id"]);
                        detail.Code = Db.ToString(dr["code"]);
                        detail.Name = Db.ToString(dr["name"]);
                        detail.ShortName = Db.ToString(dr["short_name"]);
                        img= Db.ToString(dr["model_image"]);
                        // Uses the same rule as the claim history: an empty image name falls back
                        // to DefaultModelImage.
                        detail.Image = img != "" ? Common.Common.ModelImageGetPath + img : Common.Common.DefaultModelImage;
                        detail.IsCompetitor = Db.ToString(dr["is_competitor"]);
                        // The manufacturer id goes through an integer before becoming a string, so
                        // a value of 12 ends up as "12".
                        detail.ManfacturerId = Db.ToInteger(dr["mst_manufacturer_id"]).ToString();
                        detail.MaterialId = Db.ToInteger(dr["mst_material_id"]);
                        detail.IsActive = Db.ToString(dr["is_active"]);
                        detail.IsService = Db.ToString(dr["is_service"]);
                        models.Add(detail);
                    }
                }
                // Returns from inside the try on the normal path.
                return models;
            }
            catch (Exception ex)
            {
            }
            return models;
        }
    }
}

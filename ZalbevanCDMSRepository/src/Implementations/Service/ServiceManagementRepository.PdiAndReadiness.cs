/*
 * Repository methods that move service-workshop data between request models and stored procedures.
 * They cover past service history, job card complaint and accessory lines with their attachments,
 * tractor receiving, pre-delivery inspection (PDI) records and delivery readiness. Every method
 * builds a fixed DbParam array from the request, calls one procedure through Db, and then either
 * maps the returned rows into response models or reads a single "result" value from the first row
 * of the first table. The methods share no state beyond Db and can be called in any order. Child
 * rows for PDI and readiness records arrive as extra result tables and are matched back to their
 * parent rows by key filters.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Repository.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        #region Tractor/ Customer Past Service

        /// <summary>
        /// Lists the earlier services recorded for one chassis number. Each row of the first result
        /// table becomes one history entry. An empty list, never null, comes back when the
        /// procedure returns no dataset, no table or no rows.
        /// </summary>
        public List<M_GetTractorPastServiceHistResponse> GetTractorPastServiceHist(M_GetTractorCustomerDetails request)
        {
            List<M_GetTractorPastServiceHistResponse> pastServiceHist = new List<M_GetTractorPastServiceHistResponse>();

            // The dealer and company ids go out as the adm_-prefixed parameters this procedure
            // expects. The other job card methods below use the plain names, so the names must
            // follow whichever procedure is called.
            var parameters = new DbParam[4]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar),
            };
            DataSet dataSet = Db.GetDataSet("usp_api_service_get_tractor_past_services", parameters);
            // All three checks are needed because the procedure may return no dataset, a dataset
            // with no tables, or an empty first table; any of these leaves the list empty.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    M_GetTractorPastServiceHistResponse past = new M_GetTractorPastServiceHistResponse();
                    past.ServiceId = Db.ToInteger(row["service_id"]);
                    past.ServiceType = Db.ToString(row["service_type"]);
                    // The service date is kept as whatever text Db.ToString gives. No date parsing
                    // or formatting happens here.
                    past.DateOfService = Db.ToString(row["date_of_service"]);
                    past.Hours = Db.ToInteger(row["hours"]);
                    pastServiceHist.Add(past);
                }
            }
            return pastServiceHist;
        }
        #endregion

        #region Service Job Card
        /// <summary>
        /// Saves one customer complaint line on a job card and returns the "result" column of the
        /// first returned row. It returns 0 when the procedure gives back no row, so callers cannot
        /// tell "no row" apart from a procedure that returned 0 itself.
        /// </summary>
        public int AddServiceJobCardStage1Complaint(M_AddServiceJobCardStage1Complaint request)
        {
            int result = 0;
            // The existing complaint line id and the attachment file list are sent with the rest
            // of the complaint. That lets the procedure tie them to this job card.
            var parameters = new DbParam[11]
            {
            new DbParam("@user_id", request.UserId, SqlDbType.Int),
            new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
            new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
            new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
            new DbParam("@jobcard_id", request.JobCardId, SqlDbType.Int),
            new DbParam("@cust_complaint_group_id", request.CustComplaintGroupId, SqlDbType.Int),
            new DbParam("@cust_complaint_id", request.CustComplaints, SqlDbType.Int),
            new DbParam("@cust_complaint_decp", request.CustComplaintDecp, SqlDbType.VarChar),
            new DbParam("@cust_complaint_is_repeat", request.IsRepeatComplaint, SqlDbType.VarChar),
             new DbParam("@complaint_files", request.Files, SqlDbType.VarChar),
            new DbParam("@jobcard_complaint_id", request.JobCardComplaintId, SqlDbType.Int),

            };
            DataSet dataSet = Db.GetDataSet("usp_api_save_jobcard_stage1_complaint_get", parameters);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Only the first row is read, and any later rows or tables are ignored.
                result = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);
            }
            return result;
        }

        public int AddServiceJobCardStage1Accessory(M_AddServiceJobCardStage1Accessory request)
        {
            int result = 0;
            var parameters = new DbParam[10]
            {
            new DbParam("@user_id", request.UserId, SqlDbType.Int),
            new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
            new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
            new DbParam("@jobcard_id", request.JobCardId, SqlDbType.Int),
            new DbParam("@checklist_id", request.AccessoryId, SqlDbType.Int),
            new DbParam("@checklist_qty", request.QTY, SqlDbType.Int),
            new DbParam("@checklist_files", request.Files, SqlDbType.VarChar),
            new DbParam("@checklist_context", request.Context, SqlDbType.VarChar),
            new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
            new DbParam("@jobcard_accessory_id", request.JobCardAccessoryId, SqlDbType.Int),
            };
            DataSet dataSet = Db.GetDataSet("usp_api_save_jobcard_stage1_accessory_get", parameters);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                result = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);
            }
            return result;
        }

        public int SaveServiceJobCardAttachment(M_JobCardAttachment request)
        {
            var parameters = new DbParam[8]
            {
            new DbParam("@jobcard_id", request.JobCardId, SqlDbType.Int),
            new DbParam("@adm_dealer_id", request.DealerId, SqlDbType.Int),
            new DbParam("@adm_company_id", request.CompanyId, SqlDbType.Int),
            new DbParam("@jobcard_complaint_id", request.JobCardComplaintId, SqlDbType.Int),
            new DbParam("@jobcard_accessory_id", request.JobCardAccessorytId, SqlDbType.Int),
            new DbParam("@c_by", request.UserId, SqlDbType.Int),
            new DbParam("@file_name", request.FileName, SqlDbType.VarChar),
            new DbParam("@context", request.Context, SqlDbType.VarChar),
            };
            // The int comes straight from Db.Insert, with the third argument set to true. The
            // method does no reading of result tables of its own.
            return Db.Insert("usp_api_jobcard_file_ins", parameters, true);
        }

        /// <summary>
        /// Looks up invoice and tractor data for a chassis before receiving it. The status code and
        /// dealer code are handed back through ref parameters, so the caller sees them even when no
        /// details object is built. The caller must pass both ref values in an initialised state.
        /// When no row comes back, neither ref value is touched and the method returns null.
        /// </summary>
        public M_GetTractorReceivingDetailsResponse GetTractorReceivingDetails(M_GetTractorCustomerDetails request, ref int output, ref string dealer_code)
        {
            M_GetTractorReceivingDetailsResponse tractorReceivingDetails = null;
            var parameters = new DbParam[6]
            {
            new DbParam("@user_id", request.UserId, SqlDbType.Int),
            new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
            new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
            new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
            new DbParam("@chasis_no", request.ChasisNo,SqlDbType.VarChar),
             new DbParam("@grn_category_code", request.GRNCategoryCode,SqlDbType.VarChar)
            };
            DataSet dataSet = Db.GetDataSet("usp_api_service_get_tractor_recieving_details", parameters);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Only the first row of the first table is used; any later rows are ignored.
                DataRow row = dataSet.Tables[0].Rows[0];
                // The status code and dealer code are copied out before the success check. So with
                // a row whose result is 0 or negative, the caller still gets both ref values while
                // the method returns null.
                output = Db.ToInteger(row["result"]);
                dealer_code = Db.ToString(row["dlr_code"]);
                // A result above 0 is the only case that builds a details object. For example, a
                // result of 1 fills the object, while a result of 0 or -1 leaves the return value
                // null.
                if (output > 0)
                {
                    tractorReceivingDetails = new M_GetTractorReceivingDetailsResponse();
                    string modelImage = "";
                    tractorReceivingDetails.Result = output;
                    tractorReceivingDetails.InvoiceDate = Db.ToString(row["excise_date"]);
                    tractorReceivingDetails.InvoiceNumber = Db.ToString(row["excise_gatepass_no"]);
                    tractorReceivingDetails.ChasisNo = Db.ToString(row["chasis_no"]);
                    tractorReceivingDetails.EngineNo = Db.ToString(row["eng_no"]);
                    tractorReceivingDetails.TractorColor = Db.ToString(row["colour"]);
                    tractorReceivingDetails.TractorModel = Db.ToString(row["name"]);
                    tractorReceivingDetails.MaterialCode = Db.ToString(row["material_code"]);
                    tractorReceivingDetails.HSNCode = Db.ToString(row["hsn_code"]);
                    // With no GRN category code, the owner, location, contact and image fields are
                    // set to empty strings, and their columns are not read from the row. This
                    // means the procedure's result for that case does not need to include those
                    // columns.
                    if (string.IsNullOrEmpty(request.GRNCategoryCode))
                    {
                        tractorReceivingDetails.DistrictName = "";
                        tractorReceivingDetails.ContactNo = "";
                        tractorReceivingDetails.ModelImage = "";
                        tractorReceivingDetails.OwnerName = "";
                        tractorReceivingDetails.TINNumber = "";
                        tractorReceivingDetails.VillageName = "";
                    }
                    else
                    {
                        tractorReceivingDetails.DistrictName = Db.ToString(row["districtname"]);
                        tractorReceivingDetails.ContactNo = Db.ToString(row["contact_no"]);
                        tractorReceivingDetails.OwnerName = Db.ToString(row["owner_name"]);
                        tractorReceivingDetails.TINNumber = Db.ToString(row["tinnumber"]);
                        tractorReceivingDetails.VillageName = Db.ToString(row["villagename"]);
                        modelImage = Db.ToString(row["model_image"]);
                        // A non-empty file name gets the shared image path prefix placed in front
                        // of it. For example, a name such as "m1.png" becomes ModelImageGetPath +
                        // "m1.png". An empty name falls back to DefaultModelImage instead.
                        tractorReceivingDetails.ModelImage = modelImage != "" ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage;
                    }
                }
            }
            return tractorReceivingDetails;
        }

        /// <summary>
        /// Saves a tractor receiving (GRN) entry, including transport details and the purchase, tax
        /// and total amounts. It returns the first row's "result", or 0 when nothing comes back.
        /// </summary>
        public int SaveTractorReceiving(M_SaveTractorReceiving request)
        {
            int result = 0;
            // The amounts are passed as they are given. No check is made here that the purchase
            // amount plus the tax amount equals the total amount.
            var parameters = new DbParam[17]
            {
            new DbParam("@user_id", request.UserId, SqlDbType.Int),
            new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
            new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
            new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
            new DbParam("@to_branch_id", request.ToBranchId, SqlDbType.Int),
            new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar),
            new DbParam("@grn_category_id", request.GRNCategoryId, SqlDbType.Int),
                        new DbParam("@grn_category_code", request.GRNCategoryCode, SqlDbType.VarChar),
                        new DbParam("@grn_date", request.GRNDate, SqlDbType.DateTime),
            new DbParam("@grn_transport_no", request.TransportGRNNo, SqlDbType.VarChar),
            new DbParam("@grn_transaport_id", request.TransportId, SqlDbType.Int),
            new DbParam("@grn_transaport_reg_no", request.TransportRegNo, SqlDbType.VarChar),
            new DbParam("@grn_address", request.Address, SqlDbType.VarChar),
            new DbParam("@purchase_amount", request.PurchaseAmount, SqlDbType.Decimal),
            new DbParam("@tax_id", request.TaxId, SqlDbType.Int),
            new DbParam("@tax_amount", request.TaxAmount, SqlDbType.Decimal),
            new DbParam("@total_amount", request.TotalAmount, SqlDbType.Decimal),
            };
            DataSet dataSet = Db.GetDataSet("usp_api_save_tractor_receiving_get", parameters);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // The meaning of the returned "result" value comes from the procedure; this method
                // only passes it through.
                result = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);
            }
            return result;
        }
        #endregion

        #region PDI
        /// <summary>
        /// Lists PDI records for a branch within a date range, filtered by the done flag. Result
        /// table 0 holds one row per PDI. Table 1 holds OE items, table 2 holds dealer checklist
        /// entries, and an optional table 3 holds PDI types. Tables 1 and 2 are read without a
        /// count check, so the procedure must return them whenever table 0 has rows.
        /// </summary>
        public List<M_GetPdiDetailsResponse> GetPDIList(M_GetPdiDetails request)
        {
            List<M_GetPdiDetailsResponse> pdis = new List<M_GetPdiDetailsResponse>();
            var parameters = new DbParam[7]
            {
            new DbParam("@user_id", request.UserId, SqlDbType.Int),
            new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
            new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
            new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
            new DbParam("@from_date", request.FromDate, SqlDbType.DateTime),
            new DbParam("@to_date", request.ToDate, SqlDbType.DateTime),
            new DbParam("@is_done", request.IsDone, SqlDbType.VarChar),
            };
            DataSet dataSet = Db.GetDataSet("usp_api_service_get_pdi_data", parameters);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // These working variables are declared once outside the loop and overwritten on
                // every row. A value from one row is never carried over to the next.
                int PDI_Id = 0;
                int TrnsfrId = 0;
                string modelImage = "";
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    M_GetPdiDetailsResponse pdi = new M_GetPdiDetailsResponse();

                    pdi.PDIId = Db.ToInteger(row["pdi_id"]);
                    pdi.TractorReceivedId = Db.ToInteger(row["receiving_id"]);
                    pdi.TractorReceivedDate = Db.ToString(row["tractor_rcvd_date"]);
                    pdi.MaterialCode = Db.ToString(row["material_code"]);
                    pdi.TractorModel = Db.ToString(row["model_name"]);
                    modelImage = Db.ToString(row["model_image"]);
                    // Applies the same image rule as the receiving lookup: a non-empty file name
                    // gets the path prefix, and an empty one gets the default image.
                    pdi.ModelImage = modelImage != "" ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage;
                    pdi.ChasisNo = Db.ToString(row["chasis_no"]);
                    pdi.EngineNo = Db.ToString(row["engine_no"]);
                    pdi.TractorColor = Db.ToString(row["color"]);
                    pdi.GRNdate = Db.ToString(row["grn_date"]);
                    pdi.TransportGRNNo = Db.ToString(row["transport_grn_no"]);
                    // The pdi_status column is stored as an int in isRePDI. It is copied as it
                    // comes, with no conversion to a flag.
                    pdi.isRePDI = Db.ToInteger(row["pdi_status"]);
                    pdi.LastPDIDate = Db.ToString(row["last_jobcard_date"]);
                    pdi.PDIDate = Db.ToString(row["jobcard_date"]);
                    pdi.ServiceHours = Db.ToString(row["service_hours"]);
                    pdi.Remarks = Db.ToString(row["remarks"]);
                    pdi.DriverName = Db.ToString(row["driver_name"]);
                    pdi.InvoiceNo = Db.ToString(row["invoice_no"]);
                    // An invoice date that comes back as "01-01-1900" is shown as an empty string.
                    // Any other text passes through unchanged.
                    pdi.InvoiceDate = Db.ToString(row["invoice_date"]).Replace("01-01-1900", "");
                    pdi.MechanicId = Db.ToInteger(row["mechanic_id"]);
                    pdi.BayId = Db.ToInteger(row["bay_id"]);

                    // The pdi_id and trnsfr_id pair is the key that links child rows in tables 1
                    // and 2 to this PDI. Because both values are formatted as integers into a
                    // DataTable.Select filter, pdi_id 12 with trnsfr_id 0 gives the filter "pdi_id
                    // = 12 AND trnsfr_id = 0".
                    PDI_Id = Db.ToInteger(row["pdi_id"]);
                    TrnsfrId = Db.ToInteger(row["trnsfr_id"]);
                    //Item
                    DataRow[] OEItems = dataSet.Tables[1].Select(string.Format("pdi_id = {0} AND trnsfr_id = {1}", PDI_Id, TrnsfrId));
                    // A PDI with no matching OE rows keeps whatever OEItems collection the model
                    // starts with. Nothing is added to it in that case.
                    if (OEItems != null && OEItems.Any())
                    {
                        foreach (DataRow item in OEItems)
                        {
                            M_OEDetail oeDetail = new M_OEDetail();
                            // The make group column fills OETypeId, while the tyre type text fills
                            // OEType. The size column becomes OESpecification.
                            oeDetail.OETypeId = Db.ToInteger(item["make_group_id"]);
                            oeDetail.OEMakeId = Db.ToInteger(item["make_id"]);
                            oeDetail.TyreTypeId = Db.ToInteger(item["tyre_type_id"]);
                            oeDetail.OEMake = Db.ToString(item["oe_make"]);
                            oeDetail.OESerialNo = Db.ToString(item["serial_no"]);
                            oeDetail.OESpecification = Db.ToString(item["size"]);
                            oeDetail.OEType = Db.ToString(item["tyre_type"]);
                            pdi.OEItems.Add(oeDetail);
                        }
                    }
                    //CheckList
                    DataRow[] checkItems = dataSet.Tables[2].Select(string.Format("pdi_id = {0} AND trnsfr_id = {1}", PDI_Id, TrnsfrId));
                    // The checklist rows are matched with the same two-key filter as the OE items.
                    // Each match adds only the checklist id and its remarks.
                    if (checkItems != null && checkItems.Any())
                    {
                        foreach (DataRow item in checkItems)
                        {
                            Zalbevan.CDMS.BusinessModel.Service.M_Dealer_Checklist dlrChecklist = new Zalbevan.CDMS.BusinessModel.Service.M_Dealer_Checklist();
                            dlrChecklist.ChecklistId = Db.ToInteger(item["checklist_id"]);
                            dlrChecklist.Remarks = Db.ToString(item["remarks"]);
                            pdi.CheckListItems.Add(dlrChecklist);
                        }
                    }
                    //Type
                    if (dataSet.Tables.Count > 3 && dataSet.Tables[3].Rows.Count > 0)
                    {
                        // The type rows are not filtered by PDI. So when table 3 is present, every
                        // PDI in the list receives the same full set of PDI types.
                        DataRow[] PdiTypes = dataSet.Tables[3].Select();
                        if (PdiTypes != null && PdiTypes.Any())
                        {
                            foreach (DataRow item in PdiTypes)
                            {
                                PDITypeModel dlrPdiTypes = new PDITypeModel();
                                dlrPdiTypes.Id = Db.ToInteger(item["Id"]);
                                dlrPdiTypes.Name = Db.ToString(item["Name"]);
                                pdi.PDITypesList.Add(dlrPdiTypes);
                            }
                        }
                    }
                    // Each PDI is added only after all its child lists are filled. The returned
                    // list keeps the row order of table 0.
                    pdis.Add(pdi);
                }
            }
            return pdis;
        }

        /// <summary>
        /// Saves a PDI, passing its OE items and dealer checklist as two table-valued parameters
        /// along with the header fields. It returns a response whose Result holds the first row's
        /// "result", or stays at its default when nothing comes back.
        /// </summary>
        public M_AddServiceJobCardResponse AddServicePDI(M_AddServiceJobCard request)
        {
            var response = new M_AddServiceJobCardResponse();

            // The column names, types and order of this table must match the table type that the
            // procedure declares for @oe_items. The rows below are added by position in that same
            // order.
            DataTable OeDtltbl = new DataTable();
            OeDtltbl.Columns.AddRange(new DataColumn[5] { new DataColumn("make_group_id", typeof(int)),
                    new DataColumn("make_id", typeof(int)),
                    new DataColumn("tyre_type_id", typeof(int)),
                    new DataColumn("serial_no", typeof(string)),
                    new DataColumn("specification", typeof(string))
                  });
            if (request.OEItems != null && request.OEItems.Any())
            {
                foreach (M_OE_Item oe in request.OEItems)
                {
                    // Each OE item becomes one row, with its values in column order: group, make,
                    // tyre type, serial number, specification. A null or empty OEItems list still
                    // sends the table, just with no rows.
                    OeDtltbl.Rows.Add(oe.GroupId, oe.MakeId, oe.TyreTypeId, oe.SerialNo, oe.Specification);
                }
            }

            // This table becomes @dlr_checklist, holding one row per checklist entry with its id
            // and remarks. It is built the same way as the OE items, so a missing list gives an
            // empty table rather than a null parameter.
            DataTable checkListIds = new DataTable();
            checkListIds.Columns.AddRange(new DataColumn[2] { new DataColumn("checklist_id", typeof(int)),
                    new DataColumn("remarks", typeof(string))
                  });
            if (request.CheckListIds != null && request.CheckListIds.Any())
            {
                foreach (Zalbevan.CDMS.BusinessModel.Service.M_Dealer_Checklist item in request.CheckListIds)
                {
                    checkListIds.Rows.Add(item.ChecklistId, item.Remarks);
                }
            }

            // The PDI type id, receive id and driver name are passed along with the header fields.
            // SqlDbType.Structured marks the two DataTable parameters as table-valued.
            var parameters = new DbParam[17]
                {
                     new DbParam("@user_id", request.UserId, SqlDbType.Int),
                     new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@pdi_status", request.PDIStatus, SqlDbType.Int),
                    new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar),
                    new DbParam("@pdi_date", request.PDIDate,SqlDbType.DateTime),
                    new DbParam("@hours_used", request.HoursUsed, SqlDbType.Int),
                    new DbParam("@checklist_ids",request.CheckListIds != null ? string.Join(",",request.CheckListIds) : "",SqlDbType.VarChar),
                     new DbParam("@remarks", request.Remarks, SqlDbType.VarChar),
                     new DbParam("@mechanic_id", request.MechanicId, SqlDbType.Int),
                      new DbParam("@bay_id", request.BayId, SqlDbType.Int),
                      new DbParam("@oe_items", OeDtltbl,SqlDbType.Structured),
                      new DbParam("@dlr_checklist", checkListIds ,SqlDbType.Structured),
                      new DbParam("@receive_id", request.ReceiveId, SqlDbType.Int),
                     new DbParam("@driver_name", request.DriverName, SqlDbType.VarChar),
                     new DbParam("@pdi_type_id", request.PDITypeId, SqlDbType.Int),
                };
            // The whole PDI, its OE items and its checklist are sent in this one procedure call.
            // The method itself makes no other database calls.
            DataSet dataSet = Db.GetDataSet("usp_api_save_pdi_details", parameters);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Convert.ToInt32 throws InvalidCastException when the value is DBNull. So a null
                // "result" column here surfaces as an exception rather than as 0.
                response.Result = Convert.ToInt32(dataSet.Tables[0].Rows[0]["result"]);
            }
            return response;

        }
        #endregion

        #region Readiness
        /// <summary>
        /// Lists readiness records for delivery by date range and done flag. Table 0 holds one row
        /// per outward (delivery) record. Table 1 holds the accessories ordered for each record,
        /// and is read without a count check. Table 2 holds checklist entries, and is read only
        /// when present.
        /// </summary>
        public List<M_GetReadinessDetailsResponse> GetReadinessList(M_GetReadinessDetails request)
        {
            string modelImage = "";
            List<M_GetReadinessDetailsResponse> res = new List<M_GetReadinessDetailsResponse>();
            var parameters = new DbParam[7]
            {
            new DbParam("@user_id", request.UserId, SqlDbType.Int),
            new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
            new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
            new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
            new DbParam("@from_date", request.FromDate, SqlDbType.DateTime),
            new DbParam("@to_date", request.ToDate, SqlDbType.DateTime),
            new DbParam("@is_done", request.IsDone, SqlDbType.VarChar),
            };
            DataSet dataSet = Db.GetDataSet("usp_api_service_get_readiness_data", parameters);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                bool haveReadiness = false;

                // The checklist table is treated as present only when the dataset has more than
                // two tables. With exactly two tables, every record is returned with no checklist
                // entries added.
                if (dataSet.Tables.Count > 2)
                {
                    haveReadiness = true;
                }

                // Each outward record is keyed by trn_outward_id. That key is used below to pick
                // its accessory and checklist rows from the other tables.
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {
                    M_GetReadinessDetailsResponse rdnsDtl = new M_GetReadinessDetailsResponse();
                    rdnsDtl.Id = Db.ToInteger(dr["trn_outward_id"]);
                    rdnsDtl.CustomerName = Db.ToString(dr["customer_name"]);
                    rdnsDtl.MobileNumber = Db.ToString(dr["mob_number"]);
                    // The enquiry number column fills NPCCNo.
                    rdnsDtl.NPCCNo = Db.ToString(dr["enquiry_no"]);
                    rdnsDtl.ChasisNo = Db.ToString(dr["chasis_no"]);
                    rdnsDtl.DeliveryDate = Db.ToString(dr["date_delivered"]);
                    rdnsDtl.AllotmentDate = Db.ToString(dr["date_allotment"]);
                    rdnsDtl.AllotmentTime = Db.ToString(dr["time_allotment"]);
                    rdnsDtl.ReadinessDate = Db.ToString(dr["readiness_date"]);
                    modelImage = Db.ToString(dr["image_name"]);
                    // The image rule here matches the one used in the PDI list, but it reads the
                    // image_name column and stores the result in Img.
                    rdnsDtl.Img = modelImage != "" ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage;
                    rdnsDtl.ModelName = Db.ToString(dr["name"]);
                    rdnsDtl.Village = Db.ToString(dr["village"]);
                    rdnsDtl.District = Db.ToString(dr["district"]);

                    // The id is joined into the filter as a number, so an outward id of 45 gives
                    // "trn_outward_id = 45". Records with no matching rows keep the accessory list
                    // they start with.
                    DataRow[] accItems = dataSet.Tables[1].Select("trn_outward_id = " + rdnsDtl.Id);
                    if (accItems != null && accItems.Any())
                    {
                        foreach (DataRow acc in accItems)
                        {
                            M_ReadinessAccessories accessory = new M_ReadinessAccessories();
                            accessory.Id = Db.ToInteger(acc["mst_material_id"]);
                            accessory.Code = Db.ToString(acc["code"]);
                            accessory.Name = Db.ToString(acc["name"]);
                            // Quantity comes from qty_ordered, which is the amount ordered rather
                            // than the amount fitted.
                            accessory.Quantity = Db.ToInteger(acc["qty_ordered"]);
                            rdnsDtl.ReadinessAccessories.Add(accessory);
                        }
                    }
                    //Check if Checklist table exits
                    if (haveReadiness)
                    {
                        // Only the checklist id is taken from each matching row. Any other columns
                        // in table 2 are not read.
                        DataRow[] chkItems = dataSet.Tables[2].Select("trn_outward_id = " + rdnsDtl.Id);
                        if (chkItems != null && chkItems.Any())
                        {
                            foreach (DataRow chk in chkItems)
                            {
                                M_Readiness_Checklist rdnsCheckList = new M_Readiness_Checklist();
                                rdnsCheckList.ChecklistId = Db.ToInteger(chk["checklist_id"]);
                                rdnsDtl.ReadinessChecklist.Add(rdnsCheckList);
                            }
                        }
                    }
                    res.Add(rdnsDtl);
                }
            }
            return res;
        }

        /// <summary>
        /// Saves readiness for one outward record. The checklist and the accessories are sent as
        /// plain strings in whatever format the caller has already prepared. The method returns a
        /// response whose Result holds the first row's "result".
        /// </summary>
        public M_AddServiceReadinessResponse SaveServiceReadiness(M_AddServiceReadiness request)
        {
            var response = new M_AddServiceReadinessResponse();
            // request.Id is sent as @outward_id. It is the same trn_outward_id that
            // GetReadinessList puts in each record's Id, which links a saved readiness back to a
            // listed record.
            var parameters = new DbParam[9]
            {
                     new DbParam("@user_id", request.UserId, SqlDbType.Int),
                     new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@outward_id", request.Id, SqlDbType.Int),
                    new DbParam("@is_accessories_fit", request.IsAccessoriesFit, SqlDbType.VarChar),
                    new DbParam("@check_list", request.CheckList,SqlDbType.VarChar),
                    new DbParam("@accessories_list", request.AccessoriesList, SqlDbType.VarChar),
                     new DbParam("@readiness_date", request.ReadinessDate, SqlDbType.DateTime),
                };
            DataSet dataSet = Db.GetDataSet("usp_api_save_readiness_details", parameters);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // As in the PDI save, a DBNull "result" makes Convert.ToInt32 throw. An empty
                // result, by contrast, leaves Result at its default value.
                response.Result = Convert.ToInt32(dataSet.Tables[0].Rows[0]["result"]);
            }
            return response;
        }
        #endregion
    }
}

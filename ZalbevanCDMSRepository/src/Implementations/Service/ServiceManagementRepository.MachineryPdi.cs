/*
 * Loads machinery-receipt and PDI data from stored procedures and maps it onto business models,
 * and saves a new machinery PDI. Each method builds a DbParam array from the request's user,
 * branch, dealer and company scope plus its own filters, calls Db.GetDataSet, and reads the first
 * result table as header rows. Later tables in the same DataSet hold child rows (OE items,
 * checklist entries), which are joined back to each header in memory with DataTable.Select
 * filters. Status codes come back through ref parameters or a Result property. The methods share
 * no state other than the Db helper, so they can be called in any order.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        #region Service Tractor Received

        #region GetTractorReceivedList
        /// <summary>
        /// Reads the received-machinery rows for the request's scope, date range and GRN category.
        /// output is set from the first row's result column only when a non-empty first table comes
        /// back; otherwise the caller's value is left unchanged. A list is built only when that
        /// status is positive, so an empty DataSet, an empty first table or a zero or negative
        /// status all return null rather than an empty list.
        /// </summary>
        public List<M_Tractor_Received> MachineryReceived(M_Get_Tractor_Received_Request request, ref int output)
        {
            // Stays null on every path except a positive status, so callers must null-check the
            // return value before using it.
            List<M_Tractor_Received> tractorReceived = null;
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@user_id", request.UserId , SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", request.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", request.ToDate, SqlDbType.DateTime),
                new DbParam("@grn_category", request.GRNCategory, SqlDbType.VarChar),
            };
            DataSet ds = Db.GetDataSet("usp_api_service_get_machinery_received_list", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The status is taken from the first row only; the result column on later rows is
                // never read.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    tractorReceived = new List<M_Tractor_Received>();
                    // Scratch variable reused for each row, so the image-name column is read once
                    // inside the object initializer and then both tested and concatenated.
                    string modelImage = "";
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // For ModelImage, a non-empty image_name such as "m1.png" becomes
                        // Common.Common.ModelImageGetPath followed by "m1.png". An empty name
                        // falls back to Common.Common.DefaultModelImage, so the property is never
                        // set to a bare empty string.
                        M_Tractor_Received _tractorReceived = new M_Tractor_Received
                        {
                            GRNId = Db.ToInteger(dr["grn_id"]),
                            GRNNo = Db.ToString(dr["grn_no"]),
                            GRNDate = Db.ToString(dr["grn_date"]),
                            GRNType = Db.ToString(dr["grn_type"]),
                            InvoiceNo = Db.ToString(dr["invoice_no"]),
                            InvoiceDate = Db.ToString(dr["invoice_date"]),
                            SupplierName = Db.ToString(dr["supplier_name"]),
                            SupplierCity = Db.ToString(dr["supplier_city"]),
                            TransportId = Db.ToInteger(dr["transport_id"]),
                            TransportName = Db.ToString(dr["transport_name"]),
                            TransportGRNNo = Db.ToString(dr["transport_grn_no"]),
                            VehicleRegNo = Db.ToString(dr["vehicle_reg_no"]),
                            Model = Db.ToString(dr["model"]),
                            Material = Db.ToString(dr["material"]),
                            ModelImage = ((modelImage = Db.ToString(dr["image_name"])) != "") ? (Common.Common.ModelImageGetPath + modelImage) : Common.Common.DefaultModelImage,
                            ChasisNo = Db.ToString(dr["chasis_no"]),
                            EngineNo = Db.ToString(dr["engine_no"]),
                            Color = Db.ToString(dr["color"]),
                            PurchaseAmount = Db.ToDecimal(dr["purchase_cost"]),
                            TaxId = Db.ToInteger(dr["tax_id"]),
                            TaxPercent = Db.ToDecimal(dr["tax_percent"]),
                            TaxAmount = Db.ToDecimal(dr["tax_amount"]),
                            TotalAmount = Db.ToDecimal(dr["grand_total"])
                        };
                        // Rows are appended in the order the procedure returned them; no sorting
                        // happens here.
                        tractorReceived.Add(_tractorReceived);
                    }
                }
            }
            return tractorReceived;
        }

        #endregion

        #endregion

        #region PDI Machinery

        #region Get Machinery PDI List
        /// <summary>
        /// Returns the PDI list for the scope, date range and IsDone filter, and returns an empty
        /// list (never null) when nothing matches. Each row of table 0 is one PDI header. Tables 1
        /// and 2 hold its OE items and checklist entries, linked to the header by the pdi_id and
        /// trnsfr_id pair.
        /// </summary>
        public List<M_GetPdiDetailsResponse> GetMachineryPDIList(M_GetPdiDetails request)
        {
            var pdiDetails = new List<M_GetPdiDetailsResponse>();
            var dbParams = new DbParam[]
            {
                new DbParam("@user_id", request.UserId , SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", request.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", request.ToDate, SqlDbType.DateTime),
                new DbParam("@is_done", request.IsDone, SqlDbType.VarChar)
            };
            DataSet ds = Db.GetDataSet("usp_api_service_get_machinery_pdi_data", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // These join keys are declared outside the loop and overwritten for each header
                // row before they are used in the child filters.
                int pdiId = 0;
                int tokenId = 0;
                string modelImage = "";
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // ModelImage follows the same path-or-default rule as in MachineryReceived.
                    // isRePDI is filled from the pdi_status column. The Replace on invoice_date
                    // removes that fixed date text, so a row carrying it yields a blank
                    // InvoiceDate.
                    M_GetPdiDetailsResponse pdiDetailsObj = new M_GetPdiDetailsResponse
                    {
                        PDIId = Db.ToInteger(dr["pdi_id"]),
                        TractorReceivedId = Db.ToInteger(dr["receiving_id"]),
                        TractorReceivedDate = Db.ToString(dr["tractor_rcvd_date"]),
                        MaterialCode = Db.ToString(dr["material_code"]),
                        TractorModel = Db.ToString(dr["model_name"]),
                        ModelImage = ((modelImage = Db.ToString(dr["model_image"])) != "") ? (Common.Common.ModelImageGetPath + modelImage) : Common.Common.DefaultModelImage,
                        ChasisNo = Db.ToString(dr["chasis_no"]),
                        EngineNo = Db.ToString(dr["engine_no"]),
                        TractorColor = Db.ToString(dr["color"]),
                        GRNdate = Db.ToString(dr["grn_date"]),
                        TransportGRNNo = Db.ToString(dr["transport_grn_no"]),
                        isRePDI = Db.ToInteger(dr["pdi_status"]),
                        LastPDIDate = Db.ToString(dr["last_jobcard_date"]),
                        PDIDate = Db.ToString(dr["jobcard_date"]),
                        ServiceHours = Db.ToString(dr["service_hours"]),
                        Remarks = Db.ToString(dr["remarks"]),
                        DriverName = Db.ToString(dr["driver_name"]),
                        InvoiceNo = Db.ToString(dr["invoice_no"]),
                        InvoiceDate = Db.ToString(dr["invoice_date"]).Replace("01-01-1900", ""),
                        MechanicId = Db.ToInteger(dr["mechanic_id"]),
                        BayId = Db.ToInteger(dr["bay_id"]),
                        ModelId = Db.ToInteger(dr["mst_model_id"])
                    };
                    // pdi_id is read from the row again rather than from PDIId; both come from the
                    // same column. trnsfr_id is not stored on the response, but it is needed to
                    // pick out this header's child rows.
                    pdiId = Db.ToInteger(dr["pdi_id"]);
                    tokenId = Db.ToInteger(dr["trnsfr_id"]);
                    // The filter is built by string.Format; for example, pdi_id 12 and trnsfr_id 3
                    // give "pdi_id = 12 AND trnsfr_id = 3". Matching on both keys keeps rows that
                    // share a pdi_id under a different trnsfr_id off this header.
                    DataRow[] oeItems = ds.Tables[1].Select(string.Format("pdi_id = {0} AND trnsfr_id = {1}", pdiId, tokenId));
                    // When Select finds no rows it returns an empty array, so the loop is skipped
                    // and OEItems keeps whatever the model constructor gave it.
                    if (oeItems != null && oeItems.Any())
                    {
                        foreach (DataRow o in oeItems)
                        {
                            M_OEDetail _oeDetail = new M_OEDetail
                            {
                                OETypeId = Db.ToInteger(o["make_group_id"]),
                                OEMakeId = Db.ToInteger(o["make_id"]),
                                TyreTypeId = Db.ToInteger(o["tyre_type_id"]),
                                OEMake = Db.ToString(o["oe_make"]),
                                OESerialNo = Db.ToString(o["serial_no"]),
                                OESpecification = Db.ToString(o["size"]),
                                OEType = Db.ToString(o["tyre_type"])
                            };
                            // This Add requires OEItems to already be a non-null collection on a
                            // freshly constructed response, because it is never created here.
                            pdiDetailsObj.OEItems.Add(_oeDetail);
                        }
                    }
                    // Checklist rows in table 2 are matched with the same two-key filter, so OE
                    // items and checklist entries always attach to the same header.
                    DataRow[] chckItems = ds.Tables[2].Select(string.Format("pdi_id = {0} AND trnsfr_id = {1}", pdiId, tokenId));
                    if (chckItems != null && chckItems.Any())
                    {
                        foreach (DataRow c in chckItems)
                        {
                            M_Dealer_Checklist _checklistItem = new M_Dealer_Checklist
                            {
                                ChecklistId = Db.ToInteger(c["checklist_id"]),
                                Remarks = Db.ToString(c["remarks"])
                            };
                            // Like OEItems, CheckListItems must already exist on the new response
                            // object for this Add to succeed.
                            pdiDetailsObj.CheckListItems.Add(_checklistItem);
                        }
                    }
                    // The header is added only after both child collections are filled, so the
                    // list never holds a partly built entry.
                    pdiDetails.Add(pdiDetailsObj);
                }
            }
            return pdiDetails;
        }
        #endregion

        #region Get Machinery PDI Details PDF
        /// <summary>
        /// Loads one PDI by id as the data for a printable document. output, pdf_name and email are
        /// set from the first row whenever table 0 has rows, even when the status is not positive.
        /// The caller therefore gets the file name and dealer email whether or not a model is
        /// built. The method returns null when there are no rows or when the status is zero or
        /// negative.
        /// </summary>
        public M_PDI_Details GetMachineryPDIDetails(M_GetPDIPDF request, ref int output, ref string pdf_name, ref string email)
        {
            M_PDI_Details pdiDetailsPDF = null;
            var dbParams = new DbParam[]
            {
                new DbParam("@user_id", request.UserId , SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@pdi_id", request.PDIId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_api_get_machinery_pdi_dtl", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first header row is used; any further rows in table 0 are ignored.
                DataRow dr = ds.Tables[0].Rows[0];
                output = Db.ToInteger(dr["result"]);
                pdf_name = Db.ToString(dr["pdf_name"]);
                email = Db.ToString(dr["dealer_email"]);
                if (output > 0)
                {
                    // FIPNo starts as "NA" and is replaced below only when an injection-pump OE
                    // row exists.
                    pdiDetailsPDF = new M_PDI_Details
                    {
                        PDFName = Db.ToString(dr["pdf_name"]),
                        DealerName = Db.ToString(dr["dealer_name"]),
                        DealerCode = Db.ToString(dr["dealer_code"]),
                        DealerGST = Db.ToString(dr["dealer_gst"]),
                        DealerAddress = Db.ToString(dr["dealer_address"]),
                        DealerLocation = Db.ToString(dr["dealer_location"]),
                        DealerPincode = Db.ToString(dr["dealer_pincode"]),
                        DealerPhoneNo = Db.ToString(dr["dealer_phone"]),
                        DealerEmail = Db.ToString(dr["dealer_email"]),
                        PDINo = Db.ToString(dr["pdi_no"]),
                        PDIDate = Db.ToString(dr["pdi_date"]),
                        TransportName = Db.ToString(dr["transporter"]),
                        TransportGRNNo = Db.ToString(dr["transport_grn_no"]),
                        ReceivingDate = Db.ToString(dr["grn_date"]),
                        VehRegNo = Db.ToString(dr["veh_reg_no"]),
                        InvoiceNo = Db.ToString(dr["invoice_no"]),
                        InvoiceDate = Db.ToString(dr["invoice_date"]),
                        ChasisNo = Db.ToString(dr["chasis_no"]),
                        EngineNo = Db.ToString(dr["eng_no"]),
                        Model = Db.ToString(dr["model"]),
                        DriverName = Db.ToString(dr["driver_name"]),
                        PDIHours = Db.ToString(dr["pdi_hours"]),
                        Observations = Db.ToString(dr["observations"]),
                        FIPNo = "NA"
                    };
                    #region OE Items
                    // Takes the first table-1 row whose oe_make_group is INJECT_PUMP;
                    // FirstOrDefault ignores any later matches and yields null when none exist,
                    // which keeps "NA".
                    DataRow oeItem = ds.Tables[1].Select("oe_make_group='INJECT_PUMP'").FirstOrDefault();
                    if (oeItem != null)
                    {
                        pdiDetailsPDF.FIPNo = Db.ToString(oeItem["serial_no"]);
                    }
                    // The battery defaults are set before the lookup, so a missing BATTERY row
                    // leaves both fields as "NA" instead of null.
                    pdiDetailsPDF.BatteryName = "NA";
                    pdiDetailsPDF.BatteryNo = "NA";
                    oeItem = ds.Tables[1].Select("oe_make_group='BATTERY'").FirstOrDefault();
                    if (oeItem != null)
                    {
                        pdiDetailsPDF.BatteryName = Db.ToString(oeItem["oe_make"]);
                        pdiDetailsPDF.BatteryNo = Db.ToString(oeItem["serial_no"]);
                    }
                    // All four tyre positions default to "NA". Each is then filled from the first
                    // TYRE row whose tyre_type code matches that position.
                    pdiDetailsPDF.LeftFront = "NA";
                    pdiDetailsPDF.RightFront = "NA";
                    pdiDetailsPDF.LeftRear = "NA";
                    pdiDetailsPDF.RightRear = "NA";
                    oeItem = ds.Tables[1].Select("oe_make_group='TYRE' AND tyre_type='LF'").FirstOrDefault();
                    if (oeItem != null)
                    {
                        // Make and serial are joined with a slash; for example, oe_make "M" and
                        // serial_no "123" give "M/123". An empty make still gives "/123".
                        pdiDetailsPDF.LeftFront = string.Format("{0}/{1}", Db.ToString(oeItem["oe_make"]), Db.ToString(oeItem["serial_no"]));
                    }
                    oeItem = ds.Tables[1].Select("oe_make_group='TYRE' AND tyre_type='RF'").FirstOrDefault();
                    if (oeItem != null)
                    {
                        pdiDetailsPDF.RightFront = string.Format("{0}/{1}", Db.ToString(oeItem["oe_make"]), Db.ToString(oeItem["serial_no"]));
                    }
                    oeItem = ds.Tables[1].Select("oe_make_group='TYRE' AND tyre_type='LR'").FirstOrDefault();
                    if (oeItem != null)
                    {
                        pdiDetailsPDF.LeftRear = string.Format("{0}/{1}", Db.ToString(oeItem["oe_make"]), Db.ToString(oeItem["serial_no"]));
                    }
                    oeItem = ds.Tables[1].Select("oe_make_group='TYRE' AND tyre_type='RR'").FirstOrDefault();
                    if (oeItem != null)
                    {
                        pdiDetailsPDF.RightRear = string.Format("{0}/{1}", Db.ToString(oeItem["oe_make"]), Db.ToString(oeItem["serial_no"]));
                    }
                    #endregion
                    // These header fields are read from the same first row as before; placing them
                    // after the OE section does not change their values.
                    pdiDetailsPDF.PDIDoneBy = Db.ToString(dr["pdi_done_by"]);
                    pdiDetailsPDF.CreatedBy = Db.ToString(dr["created_by"]);
                    pdiDetailsPDF.Date = Db.ToString(dr["curr_date"]);
                    pdiDetailsPDF.Time = Db.ToString(dr["curr_time"]);
                    #region Check List
                    // Unlike table 1, table 2 is checked for existence first. When it is missing
                    // or empty, CheckList stays as the model constructed it.
                    if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                    {
                        // Numbering starts at 1 and goes up once per row in table order, so three
                        // checklist rows get SrNo values 1, 2 and 3.
                        int index = 1;
                        foreach (DataRow chk in ds.Tables[2].Rows)
                        {
                            M_PDI_Checklist _pdiCheckList = new M_PDI_Checklist
                            {
                                SrNo = index,
                                Name = Db.ToString(chk["checklist_name"]),
                                Remarks = Db.ToString(chk["remarks"])
                            };
                            index++;
                            pdiDetailsPDF.CheckList.Add(_pdiCheckList);
                        }
                    }
                    #endregion
                }
            }
            return pdiDetailsPDF;
        }
        #endregion

        #region Get Machinery Non PDI List
        /// <summary>
        /// Returns machinery rows from the non-PDI list procedure for the scope and date range, and
        /// returns an empty list when none come back. OE items from table 1 are attached to each
        /// row by pdi_id alone, with no second key.
        /// </summary>
        public List<M_Non_PDI_Tractor> GetMachineryNonPDIList(M_Get_Non_PDI_Request request)
        {
            var nonPDITractors = new List<M_Non_PDI_Tractor>();
            var dbParams = new DbParam[]
            {
                new DbParam("@user_id", request.UserId , SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", request.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", request.ToDate, SqlDbType.DateTime),
            };
            DataSet ds = Db.GetDataSet("usp_api_service_get_machinery_non_pdi_list", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // PDIHours is read as an integer from service_hours here, whereas
                    // GetMachineryPDIList reads the same column as a string into ServiceHours.
                    M_Non_PDI_Tractor nonPDITractor = new M_Non_PDI_Tractor
                    {
                        PDIId = Db.ToInteger(dr["pdi_id"]),
                        Model = Db.ToString(dr["model_name"]),
                        ChasisNo = Db.ToString(dr["chasis_no"]),
                        EngineNo = Db.ToString(dr["engine_no"]),
                        Color = Db.ToString(dr["color"]),
                        PDINo = Db.ToString(dr["pdi_no"]),
                        PDIHours = Db.ToInteger(dr["service_hours"]),
                        PDIJobcardDate = Db.ToString(dr["pdi_jc_date"]),
                        PDIDate = Db.ToString(dr["pdi_date"]),
                        GRNNo = Db.ToString(dr["grn_no"]),
                        GRNDate = Db.ToString(dr["grn_date"]),
                        Remarks = Db.ToString(dr["remarks"]),
                        ModelId = Db.ToInteger(dr["mst_model_id"])
                    };
                    // The filter uses the PDIId already parsed into the object; for example, 7
                    // gives "pdi_id = 7". Every table-1 row with that id is attached.
                    DataRow[] oeItems = ds.Tables[1].Select(string.Format("pdi_id = {0}", nonPDITractor.PDIId));
                    if (oeItems != null && oeItems.Any())
                    {
                        foreach (DataRow o in oeItems)
                        {
                            M_OEDetail _oeDetail = new M_OEDetail
                            {
                                OETypeId = Db.ToInteger(o["make_group_id"]),
                                OEMakeId = Db.ToInteger(o["make_id"]),
                                TyreTypeId = Db.ToInteger(o["tyre_type_id"]),
                                OEMake = Db.ToString(o["oe_make"]),
                                OESerialNo = Db.ToString(o["serial_no"]),
                                OESpecification = Db.ToString(o["size"]),
                                OEType = Db.ToString(o["tyre_type"])
                            };
                            nonPDITractor.OEItems.Add(_oeDetail);
                        }
                    }
                    // Each row is added after its OE items are attached, in the order the
                    // procedure returned the rows.
                    nonPDITractors.Add(nonPDITractor);
                }
            }
            return nonPDITractors;
        }
        #endregion

        #region Add Machinery PDI 
        /// <summary>
        /// Saves a machinery PDI. The request's OE items and checklist entries are turned into two
        /// DataTables and sent as structured (table-valued) parameters, along with the scalar
        /// fields. The returned response always exists; its Result is set only when the procedure
        /// returns a row, and otherwise stays at the model's default.
        /// </summary>
        public M_AddServiceJobCardResponse AddMachineryServicePDI(M_AddServiceJobCard request)
        {
            M_AddServiceJobCardResponse pdiJobCard = new M_AddServiceJobCardResponse();
            // The column order and types here fix how Rows.Add below maps values. SQL Server
            // matches table-valued parameter columns by position, so this layout must match the
            // database table type.
            DataTable oeItemsDt = new DataTable();
            oeItemsDt.Columns.AddRange(new DataColumn[] {
                new DataColumn("make_group_id", typeof(System.Int32)),
                new DataColumn("make_id", typeof(System.Int32)),
                new DataColumn("tyre_type_id", typeof(System.Int32)),
                new DataColumn("serial_no", typeof(System.String)),
                new DataColumn("specification", typeof(System.String))});
            // A null or empty OEItems list still sends a table that has these columns but no rows.
            if (request.OEItems != null && request.OEItems.Any())
            {
                foreach (M_OE_Item oe in request.OEItems)
                {
                    // Values are added by position: GroupId goes to make_group_id, MakeId to
                    // make_id, TyreTypeId to tyre_type_id, then the serial number and the
                    // specification.
                    oeItemsDt.Rows.Add(oe.GroupId, oe.MakeId, oe.TyreTypeId, oe.SerialNo, oe.Specification);
                }
            }

            // The checklist table follows the same positional rule: checklist_id first, then
            // remarks. It is also sent empty, with no rows, when CheckListIds is null or empty.
            DataTable chkItemsDt = new DataTable();
            chkItemsDt.Columns.AddRange(new DataColumn[] {
                new DataColumn("checklist_id", typeof(System.Int32)),
                new DataColumn("remarks", typeof(System.String))});
            if (request.CheckListIds != null && request.CheckListIds.Any())
            {
                foreach (M_Dealer_Checklist chkList in request.CheckListIds)
                {
                    chkItemsDt.Rows.Add(chkList.ChecklistId, chkList.Remarks);
                }
            }
            // ChasisNo, ReceiveId and the two structured tables travel together in this one call,
            // so all the PDI data is passed to the procedure at once.
            var dbParams = new DbParam[]
            {
                new DbParam("@user_id", request.UserId , SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@pdi_status", request.PDIStatus, SqlDbType.Int),
                new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar),
                new DbParam("@pdi_date", request.PDIDate, SqlDbType.DateTime),
                new DbParam("@hours_used", request.HoursUsed, SqlDbType.Int),
                new DbParam("@checklist_ids", request.CheckListIds != null ? string.Join(",", request.CheckListIds) : "", SqlDbType.VarChar),
                new DbParam("@remarks", request.Remarks, SqlDbType.VarChar),
                new DbParam("@mechanic_id", request.MechanicId, SqlDbType.Int),
                new DbParam("@bay_id", request.BayId, SqlDbType.Int),
                new DbParam("@oe_items", oeItemsDt, SqlDbType.Structured),
                new DbParam("@dlr_checklist", chkItemsDt, SqlDbType.Structured),
                new DbParam("@receive_id", request.ReceiveId, SqlDbType.Int),
                new DbParam("@driver_name", request.DriverName, SqlDbType.VarChar)
            };
            // The save procedure's first result table carries the status that is read below.
            DataSet ds = Db.GetDataSet("usp_api_save_machinery_pdi_details", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row's result column is read. When the DataSet is empty, this line
                // is skipped.
                pdiJobCard.Result = Convert.ToInt32(ds.Tables[0].Rows[0]["result"]);
            }
            return pdiJobCard;
        }
        #endregion

        #endregion
    }
}

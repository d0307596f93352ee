/*
 * Repository methods that run stored procedures through Db and turn the returned DataSet rows into
 * service business models: warranty claim history, tractor receipts, tractor stock, and packing
 * slips. Most methods follow the same steps. They build a DbParam array from the request, call
 * Db.GetDataSet, and read a status value from the first row of the first table into the ref
 * output. They build the result only when that status is above zero, and return null otherwise.
 * The claim-history method attaches child rows from extra tables by claim id, and the receipt
 * method adds up line totals. The packing-slip save sends two in-memory tables as structured
 * parameters and reads one result per slip back from a second table.
 */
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
        /// <summary>
        /// Returns null when the procedure yields no header rows or a result of zero or less. When
        /// table 0 is empty, output is left holding whatever value the caller passed in.
        /// </summary>
        public List<M_Warranty_Claim_History> WarrantyClaimHistory(M_Get_Warranty_Claim_History_Request request, ref int output)
        {
            // Only the "WCD" search keeps the caller's StartDate and EndDate. Every other search
            // overwrites both with the current time on the caller's own request object, and the
            // dates are still sent to the procedure.
            if (request.SearchBy != "WCD")
            {
                request.StartDate = DateTime.Now;
                request.EndDate = DateTime.Now;
            }


            // Stays null unless the status read below is positive, so callers must handle a null
            // list as well as an empty one.
            List<M_Warranty_Claim_History> dataList = null;

            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id",  request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id",  request.DealerId, SqlDbType.Int),
                new DbParam("@company_id",  request.CompanyId, SqlDbType.Int),
                new DbParam("@failure_type_id",  request.WarrantyTypeId, SqlDbType.Int),
                new DbParam("@search_by",  request.SearchBy, SqlDbType.VarChar),
                new DbParam("@search",  request.Search, SqlDbType.VarChar),
                new DbParam("@StartDate",  request.StartDate, SqlDbType.DateTime),
                new DbParam("@EndDate",  request.EndDate, SqlDbType.DateTime),
                new DbParam("@ReasonCode", request.ReasonCode, SqlDbType.VarChar)

            };

            // Table 0 holds claim headers, table 1 labour lines, table 2 part lines and table 3
            // claim files. Tables 1 to 3 are indexed without checking Tables.Count, so the
            // procedure must return all four whenever table 0 has rows and the result is positive.
            DataSet ds = Db.GetDataSet("usp_api_service_warranty_claim_history", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The status is read from the first header row only, yet it decides whether every
                // row in table 0 is mapped.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    dataList = new List<M_Warranty_Claim_History>();
                    // One variable is reused for the header's model image and then for each file
                    // row, so it is reassigned before every use.
                    String ImageName = "";
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        M_Warranty_Claim_History data = new M_Warranty_Claim_History();
                        data.ClaimId = Db.ToInteger(dr["claim_id"]);
                        data.ClaimNo = Db.ToString(dr["claim_no"]);
                        data.ChasisNo = Db.ToString(dr["chasis_no"]);
                        data.ClaimDate = Db.ToString(dr["claim_date"]);
                        data.ComplaintDate = Db.ToString(dr["complaint_date"]);
                        data.RepairtDate = Db.ToString(dr["repair_date"]);
                        data.AWDDDate = Db.ToString(dr["awdd_date"]);
                        data.Hours = Db.ToInteger(dr["hours"]);
                        data.StatusCode = Db.ToString(dr["status_code"]);
                        data.Status = Db.ToString(dr["status_name"]);
                        data.JobcardNo = Db.ToString(dr["jobcard_no"]);
                        data.JobcardDate = Db.ToString(dr["jobcard_date"]);
                        data.CustomerName = Db.ToString(dr["customer_name"]);
                        data.CustomerDistrict = Db.ToString(dr["customer_district"]);
                        data.CustomerVillage = Db.ToString(dr["customer_village"]);
                        data.Model = Db.ToString(dr["model"]);

                        ImageName = Db.ToString(dr["model_image"]);
                        // Only an exactly empty name falls back to the default image. A name such
                        // as "m1.png" becomes ModelImageGetPath followed by "m1.png", with nothing
                        // inserted between them.
                        data.ModelImage = ImageName != "" ? Common.Common.ModelImageGetPath + ImageName : Common.Common.DefaultModelImage;

                        data.WarrantyTypeId = Db.ToInteger(dr["failure_type_id"]);
                        data.WarrantyType = Db.ToString(dr["failure_type"]);
                        data.FailureOperationId = Db.ToInteger(dr["failure_operation_id"]);
                        data.FailureOperation = Db.ToString(dr["failure_operation"]);
                        data.ServiceSubTypeId = Db.ToInteger(dr["service_subtype_id"]);
                        data.ServiceSubType = Db.ToString(dr["service_subtype"]);
                        data.Complaint = Db.ToString(dr["complaint"]);
                        data.Observation = Db.ToString(dr["observation"]);
                        data.Comments = Db.ToString(dr["comments"]);

                        data.GWReasonId = Db.ToInteger(dr["gw_reason_id"]);
                        data.GWReason = Db.ToString(dr["gw_reason"]);
                        data.GWShareId = Db.ToInteger(dr["gw_share_id"]);
                        data.GWShare = Db.ToDecimal(dr["gw_share"]);

                        data.IsShowDebitNote = Db.ToString(dr["IsShowDebitNote"]);
                        data.IsShowCreditNote = Db.ToString(dr["IsShowCreditNote"]);
                        data.IsShowMM = Db.ToString(dr["IsShowMM"]);
                        

                        // DataTable.Select filters table 1 in memory using an expression built
                        // from the integer id. Claim 57 gives "warranty_claim_hdr_id=57". Table 1
                        // is scanned once for each header row.
                        DataRow[] labour = ds.Tables[1].Select(string.Format("warranty_claim_hdr_id={0}", data.ClaimId));
                        // Select returns an array, and a claim with no matching rows adds nothing.
                        // The Add call below needs LabourList to exist on a freshly created model.
                        if (labour != null)
                        {
                            if (labour.Any())
                            {
                                foreach (DataRow lr in labour)
                                {
                                    M_Warranty_Claim_History_Labour labourinfo = new M_Warranty_Claim_History_Labour();
                                    labourinfo.LabourId = Db.ToInteger(lr["labour_id"]);
                                    labourinfo.LabourDesc = Db.ToString(lr["labour_desc"]);
                                    labourinfo.LabourAmt = Db.ToDecimal(lr["labour_amount"]);
                                    labourinfo.Charges = Db.ToDecimal(lr["charges"]);

                                    labourinfo.DefectId = Db.ToInteger(lr["defect_id"]);
                                    labourinfo.DefectCode = Db.ToString(lr["defect_code"]);
                                    labourinfo.DefectName = Db.ToString(lr["defect_name"]);
                                    labourinfo.IdentificationId = Db.ToInteger(lr["identification_id"]);
                                    labourinfo.Identification = Db.ToString(lr["identification_name"]);

                                    data.LabourList.Add(labourinfo);
                                }
                            }
                        }

                        // Part lines come from table 2 and are matched on the same header id
                        // column as the labour lines.
                        DataRow[] part = ds.Tables[2].Select(string.Format("warranty_claim_hdr_id={0}", data.ClaimId));
                        if (part != null)
                        {
                            if (part.Any())
                            {
                                foreach (DataRow pr in part)
                                {
                                    M_Warranty_Claim_History_Part partinfo = new M_Warranty_Claim_History_Part();
                                    partinfo.PartId = Db.ToInteger(pr["part_id"]);
                                    partinfo.PartNo = Db.ToString(pr["part_no"]);
                                    partinfo.PartDesc = Db.ToString(pr["part_desc"]);
                                    partinfo.Qty = Db.ToInteger(pr["qty"]);
                                    partinfo.HSN = Db.ToString(pr["hsn_code"]);
                                    partinfo.TaxPercent = Db.ToDecimal(pr["tax_percent"]);

                                    partinfo.DefectId = Db.ToInteger(pr["defect_id"]);
                                    partinfo.DefectCode = Db.ToString(pr["defect_code"]);
                                    partinfo.DefectName = Db.ToString(pr["defect_name"]);
                                    partinfo.IdentificationId = Db.ToInteger(pr["identification_id"]);
                                    partinfo.Identification = Db.ToString(pr["identification_name"]);
                                    // The free-of-charge flag is passed through as the raw string
                                    // column value, not converted to a boolean.
                                    partinfo.IsFOC = Db.ToString(pr["is_foc"]);


                                    data.PartList.Add(partinfo);
                                }
                            }
                        }

                        // File rows in table 3 are keyed by a claim_id column, not
                        // warranty_claim_hdr_id as in tables 1 and 2.
                        DataRow[] files = ds.Tables[3].Select(string.Format("claim_id={0}", data.ClaimId));
                        if (files != null)
                        {
                            if (files.Any())
                            {
                                foreach (DataRow ir in files)
                                {
                                    ImageName = Db.ToString(ir["image_name"]);
                                    // File rows with a null or empty image name are skipped, so
                                    // ClaimImages can hold fewer entries than table 3 has rows for
                                    // the claim.
                                    if (!string.IsNullOrEmpty(ImageName))
                                    {
                                        M_Warranty_Claim_File fileinfo = new M_Warranty_Claim_File();
                                        fileinfo.ImageURL = Common.Common.ClaimFileGetPath + ImageName;
                                        data.ClaimImages.Add(fileinfo);
                                    }
                                }
                            }
                        }


                        // The header is appended only after its labour, part and image lists are
                        // filled, so each list entry is complete when added.
                        dataList.Add(data);
                    }
                }
            }
            return dataList;
        }

        /// <summary>
        /// Maps a single tractor receipt, identified by the inward id, from the first row of table
        /// 0. It returns null when there is no row or the status is zero or less. The three extra
        /// ref values are filled whenever a row exists, even when the status is not positive.
        /// </summary>
        public M_Tractor_Receive_Details GetTractorReceiveDetails(M_Get_Tractor_Receive_PDF request, ref int output, ref string pdf_name, ref string email, ref string rcv_ctg)
        {
            M_Tractor_Receive_Details dataList = null;
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id",  request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id",  request.DealerId, SqlDbType.Int),
                new DbParam("@company_id",  request.CompanyId, SqlDbType.Int),
                 new DbParam("@inward_id",  request.GRNId, SqlDbType.Int)
            };

            DataSet ds = Db.GetDataSet("usp_api_get_tractor_receive_dtl", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                // These four ref values are assigned before the status check, so the caller gets
                // the PDF name, email and receive category even for a non-positive result.
                output = Db.ToInteger(dr["result"]);
                pdf_name = Db.ToString(dr["pdf_name"]);
                email = Db.ToString(dr["dealer_email"]);
                rcv_ctg = Db.ToString(dr["receive_category"]);
                // Only a positive status builds the detail object. Otherwise the ref values above
                // are the only data returned.
                if (output > 0)
                {
                    dataList = new M_Tractor_Receive_Details();
                    dataList.ReceiveCategory = Db.ToString(dr["receive_category"]);
                    dataList.PDFName = Db.ToString(dr["pdf_name"]);
                    dataList.DealerName = Db.ToString(dr["dealer_name"]);
                    dataList.DealerCode = Db.ToString(dr["dealer_code"]);
                    dataList.DealerGST = Db.ToString(dr["dealer_gst"]);
                    dataList.DealerAddress = Db.ToString(dr["dealer_address"]);
                    dataList.DealerLocation = Db.ToString(dr["dealer_location"]);
                    dataList.DealerPincode = Db.ToString(dr["dealer_pincode"]);
                    dataList.DealerPhoneNo = Db.ToString(dr["dealer_phone"]);
                    dataList.DealerEmail = Db.ToString(dr["dealer_email"]);
                    dataList.GRNNo = Db.ToString(dr["grn_no"]);
                    dataList.GRNDate = Db.ToString(dr["grn_date"]);
                    dataList.GRNType = Db.ToString(dr["grn_type"]);
                    dataList.GRNSubType = Db.ToString(dr["grn_sub_type"]);
                    dataList.PONo = Db.ToString(dr["po_no"]);
                    dataList.FromLoction = Db.ToString(dr["from_location"]);
                    dataList.GSTINNo = Db.ToString(dr["gstin_no"]);
                    dataList.ReceiveAddress = Db.ToString(dr["receive_address"]);
                    dataList.ReceiveLocation = Db.ToString(dr["receive_location"]);
                    dataList.PurchaseCost = Db.ToDecimal(dr["purchase_cost"]);
                    dataList.GrandTotal = Db.ToDecimal(dr["grand_total"]);
                    dataList.CreatedBy = Db.ToString(dr["created_by"]);
                    dataList.Date = Db.ToString(dr["curr_date"]);
                    dataList.Time = Db.ToString(dr["curr_time"]);
                    dataList.TNC = Db.ToString(dr["tnc"]);


                    // Unlike the claim history, the item table is optional here. Without it, Items
                    // gets no rows and the Tot_ fields keep whatever values a new
                    // M_Tractor_Receive_Details gives them.
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        // cnt numbers the items 1, 2, 3 and so on, in the order the rows come
                        // back. The running totals start at zero and are written to the header
                        // after the loop.
                        int cnt = 1; Int32 qty_tot = 0; decimal sell_tot = 0, taxable_tot = 0, cgst_tot = 0, sgst_tot = 0, igst_tot = 0, total_tot = 0;
                        foreach (DataRow dr1 in ds.Tables[1].Rows)
                        {
                            M_Tractor_Receive_Item info = new M_Tractor_Receive_Item();
                            info.SrNo = cnt; 
                            info.Model = Db.ToString(dr1["model"]);
                            info.Material = Db.ToString(dr1["material"]);
                            info.SerialNo = Db.ToString(dr1["serial_no"]);
                            info.EngineNo = Db.ToString(dr1["eng_no"]);
                            info.HSN = Db.ToString(dr1["hsn_code"]);
                            info.Qty = Db.ToInteger(dr1["qty"]);
                            info.SellPrice = Db.ToDecimal(dr1["sell_price"]);
                            info.Taxable = Db.ToDecimal(dr1["taxable"]);
                            info.CGSTRate = Db.ToDecimal(dr1["cgst_rate"]);
                            info.SGSTRate = Db.ToDecimal(dr1["sgst_rate"]);
                            info.IGSTRate = Db.ToDecimal(dr1["igst_rate"]);
                            info.CGSTAmount = Db.ToDecimal(dr1["cgst_amt"]);
                            info.SGSTAmount = Db.ToDecimal(dr1["sgst_amt"]);
                            info.IGSTAmount = Db.ToDecimal(dr1["igst_amt"]);
                            info.TaxAmount = Db.ToDecimal(dr1["tax_amount"]);
                            info.NetAmount = Db.ToDecimal(dr1["line_net_amount"]);

                            // Totals add up the per-line values returned by the procedure rather
                            // than recomputing them from the rates. SellPrice is added once per
                            // line, not multiplied by quantity. Lines with quantity 2 and price
                            // 500 and quantity 1 and price 300 give Tot_Qty 3 and Tot_SellPrice
                            // 800.
                            qty_tot += info.Qty;
                            sell_tot += info.SellPrice;
                            taxable_tot += info.Taxable;
                            cgst_tot += info.CGSTAmount;
                            sgst_tot += info.SGSTAmount;
                            igst_tot += info.IGSTAmount;
                            total_tot += info.NetAmount;


                            // Incremented for each item row, so SrNo always matches the item's
                            // 1-based position in Items.
                            cnt++;


                            dataList.Items.Add(info);
                        }
                        dataList.Tot_Qty = qty_tot;
                        dataList.Tot_SellPrice = sell_tot;
                        dataList.Tot_Taxable = taxable_tot;
                        dataList.Tot_CGST = cgst_tot;
                        dataList.Tot_SGST = sgst_tot;
                        dataList.Tot_IGST = igst_tot;
                        dataList.Tot_Total = total_tot;
                    }
                }
            }
            return dataList;
        }

        /// <summary>
        /// Records the PDF name against the inward id identified by the request's GRNId, and
        /// returns the integer that Db.Insert reports for the procedure call.
        /// </summary>
        public int UpdateTractorReceivePDF(M_Get_Tractor_Receive_PDF request, String pdf_name)
        {
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id",  request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id",  request.DealerId, SqlDbType.Int),
                new DbParam("@company_id",  request.CompanyId, SqlDbType.Int),
                new DbParam("@inward_id",  request.GRNId, SqlDbType.Int),
                new DbParam("@pdf_name",  pdf_name, SqlDbType.VarChar)
            };
            return Db.Insert("usp_api_upd_tractor_receive_pdf", dbParams, true);
        }

        /// <summary>
        /// Lists tractors in stock, filtered by model id, chassis number and filter type. The
        /// status gating and null return work as in the other list methods.
        /// </summary>
        public List<M_Tractor_Quick_Stock> TractorQuickStock(M_Get_Tractor_Quick_Stock_Request request, ref int output)
        {
            List<M_Tractor_Quick_Stock> dataList = null;

            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id",  request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id",  request.DealerId, SqlDbType.Int),
                new DbParam("@company_id",  request.CompanyId, SqlDbType.Int),
                new DbParam("@model_id",  request.ModelId, SqlDbType.Int),
                new DbParam("@chasis_no",  request.ChasisNo, SqlDbType.VarChar),
                 new DbParam("@filter_type",  request.FilterType, SqlDbType.VarChar),
            };

            DataSet ds = Db.GetDataSet("usp_api_get_tractor_quick_stock", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The status comes from the first row only, and a value of zero or less returns
                // null even though table 0 has rows.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    dataList = new List<M_Tractor_Quick_Stock>();
                    String ImageName = "";
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        var data = new M_Tractor_Quick_Stock();
                        data.GRNNo = Db.ToString(dr["grn_no"]);
                        data.GRNDate = Db.ToString(dr["grn_date"]);
                        data.ModelName = Db.ToString(dr["model_name"]);
                        data.MaterialCode = Db.ToString(dr["material_code"]);
                        data.MaterialDesc = Db.ToString(dr["material_desc"]);
                        ImageName = Db.ToString(dr["image_name"]);
                        // The same image rule as in the claim history applies: an empty name gives
                        // the default model image, otherwise the name is appended to
                        // ModelImageGetPath.
                        data.ModelImage = ImageName != "" ? Common.Common.ModelImageGetPath + ImageName : Common.Common.DefaultModelImage;
                        data.ChasisNo = Db.ToString(dr["chasis_no"]);
                        data.EngineNo = Db.ToString(dr["engine_no"]);
                        data.Color = Db.ToString(dr["color"]);
                        data.Branch = Db.ToString(dr["branch"]);
                        data.DCNo = Db.ToString(dr["dc_no"]);
                        data.DCDate = Db.ToString(dr["dc_date"]);
                        data.CustomerName = Db.ToString(dr["customer_name"]);
                        data.FatherName = Db.ToString(dr["father_name"]);
                        data.MobileNo = Db.ToString(dr["customer_phno"]);
                        data.District = Db.ToString(dr["customer_district"]);
                        data.Village = Db.ToString(dr["customer_village"]);
                        data.Status = Db.ToString(dr["tractor_status"]);

                        dataList.Add(data);
                    }
                }
            }
            return dataList;
        }

        /// <summary>
        /// Lists tractor goods receipts between FromDate and ToDate for a GRN category. One
        /// M_Tractor_Received is built per row of table 0, with no child tables.
        /// </summary>
        public List<M_Tractor_Received> TractorReceived(M_Get_Tractor_Received_Request request, ref int output)
        {
            List<M_Tractor_Received> dataList = null;

            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id",  request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id",  request.DealerId, SqlDbType.Int),
                new DbParam("@company_id",  request.CompanyId, SqlDbType.Int),
                new DbParam("@from_date",  request.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date",  request.ToDate, SqlDbType.DateTime),
                new DbParam("@grn_category",  request.GRNCategory, SqlDbType.VarChar),
            };

            DataSet ds = Db.GetDataSet("usp_api_service_get_tractor_received_list", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The status gate works as elsewhere in this class. Only a positive first-row
                // result turns the rows into a list.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    dataList = new List<M_Tractor_Received>();
                    String ImageName = "";
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        M_Tractor_Received data = new M_Tractor_Received();
                        data.GRNId = Db.ToInteger(dr["grn_id"]);
                        data.GRNNo = Db.ToString(dr["grn_no"]);
                        data.GRNDate = Db.ToString(dr["grn_date"]);
                        data.GRNType = Db.ToString(dr["grn_type"]);

                        data.InvoiceNo = Db.ToString(dr["invoice_no"]);
                        data.InvoiceDate = Db.ToString(dr["invoice_date"]);
                        data.SupplierName = Db.ToString(dr["supplier_name"]);
                        data.SupplierCity = Db.ToString(dr["supplier_city"]);
                        
                        data.TransportId = Db.ToInteger(dr["transport_id"]);
                        data.TransportName = Db.ToString(dr["transport_name"]);
                        data.TransportGRNNo = Db.ToString(dr["transport_grn_no"]);
                        data.VehicleRegNo = Db.ToString(dr["vehicle_reg_no"]);
                        data.Model = Db.ToString(dr["model"]);
                        data.Material = Db.ToString(dr["material"]);

                        ImageName = Db.ToString(dr["image_name"]);
                        // An empty image_name gives the default model image. Otherwise the file
                        // name is appended to the model image path.
                        data.ModelImage = ImageName != "" ? Common.Common.ModelImageGetPath + ImageName : Common.Common.DefaultModelImage;

                        data.ChasisNo = Db.ToString(dr["chasis_no"]);
                        data.EngineNo = Db.ToString(dr["engine_no"]);
                        data.Color = Db.ToString(dr["color"]);
                        // Purchase, tax and grand total amounts are taken as the procedure returns
                        // them. Nothing here checks that they add up.
                        data.PurchaseAmount = Db.ToDecimal(dr["purchase_cost"]);
                        data.TaxId = Db.ToInteger(dr["tax_id"]);
                        data.TaxPercent = Db.ToDecimal(dr["tax_percent"]);
                        data.TaxAmount = Db.ToDecimal(dr["tax_amount"]);
                        data.TotalAmount = Db.ToDecimal(dr["grand_total"]);


                        dataList.Add(data);
                    }
                }
            }
            return dataList;
        }

        /// <summary>
        /// Searches claims eligible for packing slips as of a date, by claim number or a claim
        /// range. Each row carries both claim and part fields, so a claim shows up once for every
        /// row returned for it.
        /// </summary>
        public List<M_Claim_With_Part> PackingSlipClaimSearch(M_PackingSlip_Claim_Search_Request request, ref int output)
        {
            List<M_Claim_With_Part> dataList = null;

            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id",  request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id",  request.DealerId, SqlDbType.Int),
                new DbParam("@company_id",  request.CompanyId, SqlDbType.Int),
                new DbParam("@as_on_date",  request.AsOnDate, SqlDbType.Date),
                new DbParam("@claim_no",  request.ClaimNo, SqlDbType.VarChar),
                new DbParam("@ClaimFrom",  request.ClaimFrom, SqlDbType.VarChar),
                new DbParam("@ClaimTo",  request.ClaimTo, SqlDbType.VarChar)
            };

            DataSet ds = Db.GetDataSet("usp_api_service_search_claim_with_parts", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The status decides whether any rows are mapped. Zero or less returns null even
                // when rows exist.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    dataList = new List<M_Claim_With_Part>();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        M_Claim_With_Part data = new M_Claim_With_Part();
                        data.ClaimId = Db.ToInteger(dr["claim_id"]);
                        // claim_part_id identifies the specific claim line. It is the value a
                        // packing slip detail row sends back as ClaimPartId when saving.
                        data.ClaimPartId = Db.ToInteger(dr["claim_part_id"]);
                        data.ClaimNo = Db.ToString(dr["claim_no"]);
                        data.ClaimDate = Db.ToString(dr["claim_date"]);
                        data.PartId = Db.ToInteger(dr["part_id"]);
                        data.PartNo = Db.ToString(dr["part_no"]);
                        data.PartDesc = Db.ToString(dr["part_desc"]);
                        data.Qty = Db.ToInteger(dr["qty"]);
                        data.UnitPrice = Db.ToDecimal(dr["unit_price"]);
                        data.Total = Db.ToDecimal(dr["total_price"]);

                        dataList.Add(data);
                    }
                }
            }
            return dataList;
        }

        /// <summary>
        /// Saves one or more packing slips in a single procedure call. The request is flattened
        /// into a header table and a detail table, sent as structured parameters. Results are read
        /// from a retval column and a second result table instead of the result column used
        /// elsewhere.
        /// </summary>
        public List<M_Save_Packing_Slip_Response> SavePackingSlip(M_Save_Packing_Slip_Request request, ref int output)
        {
            List<M_Save_Packing_Slip_Response> dataList = null;

            // Rows.Add below is positional, so the column order of both tables must match the
            // argument order in the loop. Header and detail rows are linked only by sync_id and
            // packing_slip_id.
            DataTable dtHdr = new DataTable();
            dtHdr.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("sync_id", typeof(long)),
                new DataColumn("packing_slip_id", typeof(int)),
                new DataColumn("packing_slip_date", typeof(DateTime)),
            });

            DataTable dtDtl = new DataTable();
            dtDtl.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("sync_id", typeof(long)),
                new DataColumn("packing_slip_id", typeof(int)),
                new DataColumn("claim_part_id", typeof(int)),
                new DataColumn("part_id", typeof(int)),
                new DataColumn("qty", typeof(int)),
                new DataColumn("unit_price", typeof(decimal)),
                new DataColumn("total", typeof(decimal)),
                new DataColumn("packing_no", typeof(int)),
                 new DataColumn("packing_type", typeof(int))
            });


            // A null PackingSlipList throws here, and an empty one sends empty tables but then
            // fails when reading element 0 below.
            foreach (M_Save_Packing_Slip info in request.PackingSlipList)
            {
                // The date string is converted from the DD_MM_YYYY layout to the FullDateDB layout
                // before it is stored in the DateTime column.
                dtHdr.Rows.Add(info.SyncId, info.PackingSlipId, Common.Common.FormatDate(info.PackingSlipDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB));

                // A slip with a null or empty PartList still gets a header row but no detail rows.
                if(info.PartList != null && info.PartList.Any())
                {
                    foreach (M_Save_Packing_Slip_Part dinfo in info.PartList)
                    {
                        dtDtl.Rows.Add(info.SyncId, info.PackingSlipId, dinfo.ClaimPartId, dinfo.PartId, dinfo.Qty, dinfo.UnitPrice, dinfo.Total, dinfo.PackingNo, dinfo.PackingType);
                    }
                }

            }

            // The main packing type and number are taken from the first slip in the list only.
            // Other slips' values reach the procedure only through their detail rows.
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id",  request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id",  request.DealerId, SqlDbType.Int),
                new DbParam("@company_id",  request.CompanyId, SqlDbType.Int),
                new DbParam("@tbl_ps_hdr",  dtHdr, SqlDbType.Structured),
                new DbParam("@tbl_ps_dtl",  dtDtl, SqlDbType.Structured),
                new DbParam("@packing_type_main", request.PackingSlipList[0].PackingType, SqlDbType.Int),
                new DbParam("@packing_no_main", request.PackingSlipList[0].PackingNo, SqlDbType.Int)
                
            };

            DataSet ds = Db.GetDataSet("usp_api_service_save_packing_slip", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The overall status comes from a retval column, not result. It is set whenever
                // table 0 has a row, whether or not per-slip results follow.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["retval"]);
                // The response list is built only when a second table with rows comes back.
                // Otherwise null is returned even if output was just set.
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    dataList = new List<M_Save_Packing_Slip_Response>();                    
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        M_Save_Packing_Slip_Response data = new M_Save_Packing_Slip_Response();
                        // The sync id is read back as a long, the same type used for the sync_id
                        // column sent in the header table. Each returned status and message can be
                        // paired with the submitted slip through this value.
                        data.SyncId = Db.ToLong(dr["sync_id"]);
                        data.PackingSlipId = Db.ToInteger(dr["packing_slip_id"]);
                        data.PackingSlipNo = Db.ToString(dr["packing_slip_no"]);
                        data.Status = Db.ToInteger(dr["status"]);
                        data.Message = Db.ToString(dr["message"]);

                        dataList.Add(data);
                    }
                }
            }
            return dataList;
        }
    }
}

/*
 * Builds service and receiving models by calling stored procedures through Db.GetDataSet with
 * positional DbParam arrays, then copying DataSet columns into business models. The jobcard method
 * reads up to nine result tables by fixed index. A positive result code in the header row decides
 * whether anything is built, and the request stage decides which work-progress fields and which
 * labour lines are filled. The receiving and appointment methods return a single status from the
 * first row. The invoice and readiness methods map every header row, and the readiness method
 * attaches child rows matched on trn_outward_id. The methods share no state beyond the Db helper,
 * so they can be called in any order.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;
using Zalbevan.CDMS.BusinessModel.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        #region Jobcard PDF

        /// <summary>
        /// Assembles the full jobcard model for one machinery jobcard. The ref parameters carry the
        /// procedure's result code, PDF name and dealer email back to the caller alongside the
        /// model.
        /// </summary>
        public M_Jobcard_Details GetJobcardDetailsMachinery(M_GetJobcardPDF request, ref Int32 output, ref string pdf_name, ref string email)
        {
            M_Jobcard_Details response = null;
            // The six parameters are positional slots, so growing the array means changing its
            // size here. Stage is sent as VarChar because the code below compares it with the
            // strings "2" and "C".
            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[4] = new DbParam("@jobcard_id", request.JobcardId, SqlDbType.Int);
            dbParams[5] = new DbParam("@stage", request.Stage, SqlDbType.VarChar);


            // Result-set layout read by index below: 0 jobcard header, 1 service history, 2
            // customer complaints, 3 general checklist, 4 check sheet, 5 labour lines, 6 previous
            // jobcard, 7 previous complaints, 8 parts. Reordering tables in the procedure breaks
            // this mapping.
            var dataset = Db.GetDataSet("usp_api_get_jobcard_dtl_machinery", dbParams);

            // If the dataset is null, has no tables or has an empty header table, the method
            // returns null and the three ref arguments keep the values the caller passed in.
            if (dataset != null)
            {
                if (dataset.Tables.Count > 0)
                {
                    if (dataset.Tables[0].Rows.Count > 0)
                    {
                        // Serial counter for customer complaints only, starting at 1. The parts
                        // table keeps its own separate counter.
                        int Srno = 1;
                        DataRow resultRow = dataset.Tables[0].Rows[0];

                        // These refs are set before the result check, so the caller gets the PDF
                        // name and dealer email even when the result is zero or negative and the
                        // model is null.
                        output = Db.ToInteger(resultRow["result"]);
                        pdf_name = Db.ToString(resultRow["pdf_name"]);
                        email = Db.ToString(resultRow["dealer_email"]);

                        // Only a positive result builds the model. A zero or negative result
                        // returns null, but the refs set above are still filled.
                        if (output > 0)
                        {
                            response = new M_Jobcard_Details();
                            response.PDFName = Db.ToString(resultRow["pdf_name"]);
                            response.DealerName = Db.ToString(resultRow["dealer_name"]);
                            response.DealerCode = Db.ToString(resultRow["dealer_code"]);
                            response.DealerGST = Db.ToString(resultRow["dealer_gst"]);
                            response.DealerAddress = Db.ToString(resultRow["dealer_address"]);
                            response.DealerLocation = Db.ToString(resultRow["dealer_location"]);
                            response.DealerPincode = Db.ToString(resultRow["dealer_pincode"]);
                            response.DealerPhoneNo = Db.ToString(resultRow["dealer_phone"]);
                            response.DealerEmail = Db.ToString(resultRow["dealer_email"]);
                            response.JobcardLocation = Db.ToString(resultRow["jc_location"]);
                            response.JobcardNo = Db.ToString(resultRow["jc_no"]);
                            response.JobcardDate = Db.ToString(resultRow["jc_date"]);
                            response.JobcardTime = Db.ToString(resultRow["jc_time"]);
                            response.StandBy = Db.ToString(resultRow["stand_by"]);
                            response.ChasisNo = Db.ToString(resultRow["chasis_no"]);
                            response.EngineNo = Db.ToString(resultRow["engine_no"]);
                            response.Material = Db.ToString(resultRow["material"]);
                            response.VehRegNo = Db.ToString(resultRow["veh_reg_no"]);
                            response.CustomerName = Db.ToString(resultRow["customer_name"]);
                            response.FatherName = Db.ToString(resultRow["father_name"]);
                            response.Village = Db.ToString(resultRow["customer_village"]);
                            response.CustomerPhone = Db.ToString(resultRow["customer_phone"]);
                            response.AWDDDate = Db.ToString(resultRow["awdd_date"]);
                            // Every header field is read from the first row of table 0. Extra
                            // header rows are ignored.
                            response.MeterReading = Db.ToString(resultRow["meter_reading"]);     

                            // Only the first service slot defaults to "&nbsp;", while the rest
                            // default to empty strings. This holds for empty history too.
                            response.Srv_Date_1 = "&nbsp;";
                            response.Srv_Hours_1 = "&nbsp;";
                            response.Srv_Date_2 = "";
                            response.Srv_Hours_2 = "";
                            response.Srv_Date_3 = "";
                            response.Srv_Hours_3 = "";
                            response.Srv_Date_4 = "";
                            response.Srv_Hours_4 = "";
                            response.Srv_Date_5 = "";
                            response.Srv_Hours_5 = "";
                            response.Srv_Date_6 = "";
                            response.Srv_Hours_6 = "";
                            response.Srv_Date_7 = "";
                            response.Srv_Hours_7 = "";
                            response.Srv_Date_8 = "";
                            response.Srv_Hours_8 = "";

                            // Service history fills at most eight slots, with row i going to slot
                            // i+1. For example, three rows fill slots 1–3, slots 4–8 keep "", and
                            // any ninth or later row is ignored.
                            if (dataset.Tables.Count > 1)
                            {
                                if (dataset.Tables[1].Rows.Count > 0)
                                {
                                    // When table 1 exists but has no rows, this block is skipped
                                    // and slot 1 keeps its "&nbsp;" default.
                                    DataRow resultRow2 = dataset.Tables[1].Rows[0];

                                    response.Srv_Date_1 = Db.ToString(resultRow2["service_date"]);
                                    response.Srv_Hours_1 = Db.ToString(resultRow2["service_hours"]);

                                    // Each slot check tests the row count on its own, so slots are
                                    // filled contiguously from slot 1 with no gaps.
                                    if (dataset.Tables[1].Rows.Count > 1)
                                    {
                                        resultRow2 = dataset.Tables[1].Rows[1];

                                        response.Srv_Date_2 = Db.ToString(resultRow2["service_date"]);
                                        response.Srv_Hours_2 = Db.ToString(resultRow2["service_hours"]);
                                    }

                                    if (dataset.Tables[1].Rows.Count > 2)
                                    {
                                        resultRow2 = dataset.Tables[1].Rows[2];

                                        response.Srv_Date_3 = Db.ToString(resultRow2["service_date"]);
                                        response.Srv_Hours_3 = Db.ToString(resultRow2["service_hours"]);
                                    }

                                    if (dataset.Tables[1].Rows.Count > 3)
                                    {
                                        resultRow2 = dataset.Tables[1].Rows[3];

                                        response.Srv_Date_4 = Db.ToString(resultRow2["service_date"]);
                                        response.Srv_Hours_4 = Db.ToString(resultRow2["service_hours"]);
                                    }

                                    if (dataset.Tables[1].Rows.Count > 4)
                                    {
                                        resultRow2 = dataset.Tables[1].Rows[4];

                                        response.Srv_Date_5 = Db.ToString(resultRow2["service_date"]);
                                        response.Srv_Hours_5 = Db.ToString(resultRow2["service_hours"]);
                                    }

                                    if (dataset.Tables[1].Rows.Count > 5)
                                    {
                                        resultRow2 = dataset.Tables[1].Rows[5];

                                        response.Srv_Date_6 = Db.ToString(resultRow2["service_date"]);
                                        response.Srv_Hours_6 = Db.ToString(resultRow2["service_hours"]);
                                    }

                                    if (dataset.Tables[1].Rows.Count > 6)
                                    {
                                        resultRow2 = dataset.Tables[1].Rows[6];

                                        response.Srv_Date_7 = Db.ToString(resultRow2["service_date"]);
                                        response.Srv_Hours_7 = Db.ToString(resultRow2["service_hours"]);
                                    }

                                    if (dataset.Tables[1].Rows.Count > 7)
                                    {
                                        resultRow2 = dataset.Tables[1].Rows[7];

                                        response.Srv_Date_8 = Db.ToString(resultRow2["service_date"]);
                                        response.Srv_Hours_8 = Db.ToString(resultRow2["service_hours"]);
                                    }
                                }
                            }

                            // These flags and failure fields come from the header row again, not
                            // from the history table.
                            response.IsFree = Db.ToString(resultRow["is_free"]);
                            response.IsPaid = Db.ToString(resultRow["is_paid"]);
                            response.IsAccident = Db.ToString(resultRow["is_accident"]);
                            response.IsDoorStep = Db.ToString(resultRow["is_doorstep"]);
                            response.FailureDate = Db.ToString(resultRow["failure_date"]);
                            response.FailureHours = Db.ToString(resultRow["failure_hours"]);

                            // The complaint list is created only when table 2 exists and has rows.
                            // Otherwise it is left unassigned here, so the caller sees whatever
                            // default the model gives it.
                            if (dataset.Tables.Count > 2)
                            {
                                if (dataset.Tables[2].Rows.Count > 0)
                                {
                                    response.CustComplList = new List<M_Jobcard_Cust_Complaint>();

                                    foreach (DataRow CompRow in dataset.Tables[2].Rows)
                                    {
                                        var objRes = new M_Jobcard_Cust_Complaint();
                                        // Complaints are numbered in table order. Three complaint
                                        // rows get SrNo 1, 2 and 3.
                                        objRes.SrNo = Srno;
                                        objRes.Name = Db.ToString(CompRow["complaint"]);
                                        objRes.IsRepeat = Db.ToString(CompRow["is_repeat"]);
                                        objRes.Remarks = Db.ToString(CompRow["remarks"]);

                                        response.CustComplList.Add(objRes);
                                        Srno++;
                                    }
                                }
                            }

                            response.Advisor = Db.ToString(resultRow["service_advisor"]);
                            // EstCost is numeric and read through Db.ToDecimal, while the
                            // estimated date and time stay as strings from the procedure.
                            response.EstCost = Db.ToDecimal(resultRow["est_cost"]);
                            response.EstDate = Db.ToString(resultRow["est_date"]);
                            response.EstTime = Db.ToString(resultRow["est_time"]);

                            if (dataset.Tables.Count > 3)
                            {
                                if (dataset.Tables[3].Rows.Count > 0)
                                {
                                    // The general checklist keeps only a name and remarks per row,
                                    // with no serial number, and is left unassigned when table 3
                                    // is absent or empty.
                                    response.GenChkList = new List<M_Jobcard_Gen_Chklst>();

                                    foreach (DataRow GenChkListRow in dataset.Tables[3].Rows)
                                    {
                                        var objRes = new M_Jobcard_Gen_Chklst();
                                        objRes.Name = Db.ToString(GenChkListRow["checklist_name"]);
                                        objRes.Remarks = Db.ToString(GenChkListRow["remarks"]);

                                        response.GenChkList.Add(objRes);
                                    }
                                }
                            }

                            // Only the first check-sheet row is used. Both conditions sit in one
                            // expression, and short-circuit && keeps Tables[4] from being indexed
                            // when fewer than five tables came back.
                            if (dataset.Tables.Count > 4 && dataset.Tables[4].Rows.Count > 0)
                            {
                                DataRow CheckSheetrow = dataset.Tables[4].Rows[0];

                                response.BatryVoltg = Db.ToString(CheckSheetrow["battery_voltage"]);
                                response.Fuel_Empty = Db.ToString(CheckSheetrow["fuel_empty"]);
                                response.Fuel_Qrtr = Db.ToString(CheckSheetrow["fuel_qrtr"]);
                                response.Fuel_Half = Db.ToString(CheckSheetrow["fuel_half"]);
                                response.Fuel_34th = Db.ToString(CheckSheetrow["fuel_34th"]);
                                response.Fuel_Full = Db.ToString(CheckSheetrow["fuel_full"]);
                                response.FrLh = Db.ToString(CheckSheetrow["fr_lh"]);
                                response.FrRh = Db.ToString(CheckSheetrow["fr_rh"]);
                                response.RrLh = Db.ToString(CheckSheetrow["rr_lh"]);
                                response.RrRh = Db.ToString(CheckSheetrow["rr_rh"]);
                                response.Gravity1 = Db.ToString(CheckSheetrow["gravity_1"]);
                                response.Gravity2 = Db.ToString(CheckSheetrow["gravity_2"]);
                                response.Gravity3 = Db.ToString(CheckSheetrow["gravity_3"]);
                                response.Gravity4 = Db.ToString(CheckSheetrow["gravity_4"]);
                                response.Gravity5 = Db.ToString(CheckSheetrow["gravity_5"]);
                                response.Gravity6 = Db.ToString(CheckSheetrow["gravity_6"]);                                    
                            }
                            else
                            {
                                // With no check sheet, the first field of each group (tyre, fuel
                                // and gravity) is set to the HTML non-breaking-space entity and
                                // the rest to "", following the same pattern as the
                                // service-history defaults.
                                response.BatryVoltg = "";
                                response.FrLh = "&nbsp;";
                                response.FrRh = "";
                                response.RrLh = "";
                                response.RrRh = "";
                                response.Fuel_Empty = "&nbsp;";
                                response.Fuel_Qrtr = "";
                                response.Fuel_Half = "";
                                response.Fuel_34th = "";
                                response.Fuel_Full = "";
                                response.Gravity1 = "&nbsp;";
                                response.Gravity2 = "";
                                response.Gravity3 = "";
                                response.Gravity4 = "";
                                response.Gravity5 = "";
                                response.Gravity6 = "";
                            }

                            // The stage comparisons are ordinal and case-sensitive, so "c", null
                            // or any other value falls to the final else. Stage "2" fills bay,
                            // mechanic, in-time and start; stage "C" also fills labour total,
                            // finish and next service.
                            if (request.Stage == "2" || request.Stage == "C")
                            {
                                response.BayNo = Db.ToString(resultRow["bay_name"]);
                                response.Mechanic =  Db.ToString(resultRow["mechanic"]);
                                response.TimeIn = Db.ToString(resultRow["in_time"]);
                                response.StartDate = Db.ToString(resultRow["job_start_date"]);
                                response.StartTime = Db.ToString(resultRow["job_start_time"]);
                                if(request.Stage == "C")
                                {
                                    response.TotalLabour = Db.ToDecimal(resultRow["labour_total_amt"]);
                                    response.FinishDate = Db.ToString(resultRow["job_finish_date"]);
                                    response.FinishTime = Db.ToString(resultRow["job_finish_time"]);
                                    response.NextSrvDate = Db.ToString(resultRow["next_srv_date"]);
                                    response.NextSrvHours = Db.ToString(resultRow["next_srv_hours"]);
                                }
                                else
                                {
                                    // At stage "2" the work has started but the finish,
                                    // labour-total and next-service fields are reset to empty and
                                    // zero.
                                    response.TotalLabour = 0;
                                    response.FinishDate = "";
                                    response.FinishTime = "";
                                    response.NextSrvDate = "";
                                    response.NextSrvHours = "";
                                }                                
                            }
                            else
                            {
                                // Any stage other than "2" or "C" clears every work-progress
                                // field.
                                response.TotalLabour = 0;
                                response.BayNo = "";
                                response.Mechanic = "";
                                response.TimeIn = "";
                                response.StartDate = "";
                                response.StartTime = "";
                                response.FinishDate = "";
                                response.FinishTime = "";
                                response.NextSrvDate = "";
                                response.NextSrvHours = "";
                            }

                            // These two lines run after the stage branches for every stage.
                            // NextSrvDate and NextSrvHours therefore always hold the header row's
                            // values, replacing whatever the branches above assigned.
                            response.NextSrvDate = Db.ToString(resultRow["next_srv_date"]);
                            response.NextSrvHours = Db.ToString(resultRow["next_srv_hours"]);

                            // Labour lines are read only at stage "C". At any other stage table 5
                            // is skipped even if it has rows, and LabourList stays unassigned
                            // here.
                            if (request.Stage == "C")
                            {
                                if (dataset.Tables.Count > 5)
                                {
                                    if (dataset.Tables[5].Rows.Count > 0)
                                    {
                                        response.LabourList = new List<M_Jobcard_Labour>();

                                        foreach (DataRow LabourRow in dataset.Tables[5].Rows)
                                        {
                                            var objRes = new M_Jobcard_Labour();
                                            objRes.Code = Db.ToString(LabourRow["labour_code"]);
                                            objRes.Name = Db.ToString(LabourRow["job_description"]);
                                            // Hours and amount are decimals, so fractional labour
                                            // time such as 1.5 hours is kept as is.
                                            objRes.Time = Db.ToDecimal(LabourRow["hours"]);
                                            objRes.Charge = Db.ToDecimal(LabourRow["amount"]);
                                            objRes.Remarks = Db.ToString(LabourRow["remarks"]);

                                            response.LabourList.Add(objRes);
                                        }
                                    }
                                }
                            }

                            // Only the first previous-jobcard row is used. When table 6 is absent
                            // or empty, every previous field is set to "" or 0 rather than left
                            // unset.
                            if (dataset.Tables.Count > 6 && dataset.Tables[6].Rows.Count > 0)
                            {
                                DataRow PrevRow = dataset.Tables[6].Rows[0];

                                response.PrevJobcardNo = Db.ToString(PrevRow["jc_no"]);
                                response.PrevJobcardDate = Db.ToString(PrevRow["jc_date"]);
                                // The previous jobcard's hours come from that row's meter_reading
                                // column.
                                response.PrevJobcardHours = Db.ToString(PrevRow["meter_reading"]);
                                response.PrevSrvType = Db.ToString(PrevRow["service_type"]);
                                response.PrevSrvSubType = Db.ToString(PrevRow["service_subtype"]);
                                response.PrevAdvisor = Db.ToString(PrevRow["service_advisor"]);
                                response.PrevMechanic = Db.ToString(PrevRow["mechanic"]);
                                response.PrevLabourAmt = Db.ToDecimal(PrevRow["labour_amt"]);
                                response.PrevPartsAmt = Db.ToDecimal(PrevRow["parts_amt"]);
                                response.PrevTotalAmt = Db.ToDecimal(PrevRow["total_amt"]);
                            }
                            else
                            {
                                response.PrevJobcardNo = "";
                                response.PrevJobcardDate = "";
                                response.PrevJobcardHours = "";
                                response.PrevSrvType = "";
                                response.PrevSrvSubType = "";
                                response.PrevAdvisor = "";
                                response.PrevMechanic = "";
                                response.PrevLabourAmt = 0;
                                response.PrevPartsAmt = 0;
                                response.PrevTotalAmt = 0;
                            }

                            if (dataset.Tables.Count > 7)
                            {
                                if (dataset.Tables[7].Rows.Count > 0)
                                {
                                    // Previous complaints carry only a name and are left
                                    // unassigned when table 7 is absent or empty.
                                    response.PrevComplList = new List<M_Jobcard_Prev_Complaint>();

                                    foreach (DataRow PrevCompRow in dataset.Tables[7].Rows)
                                    {
                                        var objRes = new M_Jobcard_Prev_Complaint();
                                        objRes.Name = Db.ToString(PrevCompRow["complaint"]);

                                        response.PrevComplList.Add(objRes);
                                    }
                                }
                            }

                            if (dataset.Tables.Count > 8)
                            {
                                if (dataset.Tables[8].Rows.Count > 0)
                                {
                                    // These accumulators are local to the parts block, so the
                                    // Tot_Part_* fields are assigned only when table 8 has rows
                                    // and otherwise keep the model's defaults.
                                    int tot_qty = 0;
                                    int SrNo = 1;
                                    decimal tot_sellprice = 0;
                                    decimal tot_amt = 0;
                                    decimal tot_disc = 0;
                                    decimal tot_cgst = 0;
                                    decimal tot_sgst = 0;
                                    decimal tot_igst = 0;
                                    decimal tot_taxable = 0;

                                    response.lstJobPart = new List<M_Jobcard_Part>();

                                    foreach (DataRow PartRow in dataset.Tables[8].Rows)
                                    {
                                        var objRes = new M_Jobcard_Part();

                                        // The part serial starts at 1 independently of the
                                        // complaint counter Srno.
                                        objRes.SrNo = SrNo;
                                        objRes.PartNo = Db.ToString(PartRow["part_no"]);
                                        objRes.HSNCode = Db.ToString(PartRow["hsn_code"]);
                                        objRes.PartDesc = Db.ToString(PartRow["part_desc"]);
                                        objRes.Qty = Db.ToInteger(PartRow["qty"]);
                                        objRes.SellPrice = Db.ToDecimal(PartRow["sell_price"]);
                                        objRes.Discount = Db.ToDecimal(PartRow["disc_amount"]);
                                        objRes.Taxable = Db.ToDecimal(PartRow["taxable"]);
                                        objRes.CGSTRate = Db.ToDecimal(PartRow["cgst_rate"]);
                                        objRes.SGSTRate = Db.ToDecimal(PartRow["sgst_rate"]);
                                        objRes.IGSTRate = Db.ToDecimal(PartRow["igst_rate"]);
                                        objRes.CGSTAmount = Db.ToDecimal(PartRow["cgst_amt"]);
                                        objRes.SGSTAmount = Db.ToDecimal(PartRow["sgst_amt"]);
                                        objRes.IGSTAmount = Db.ToDecimal(PartRow["igst_amt"]);
                                        objRes.Total = Db.ToDecimal(PartRow["total_amount"]);

                                        // Each total is a plain sum of the per-row values as
                                        // returned. Example: rows with Qty 2 and 3, SellPrice 100
                                        // and 40, and Total 236 and 94.4 give Tot_Part_Qty 5,
                                        // Tot_Part_SellPrice 140 (unit prices summed without
                                        // multiplying by quantity) and Tot_Part_Total 330.4.
                                        tot_qty = tot_qty + objRes.Qty;
                                        tot_sellprice = tot_sellprice + objRes.SellPrice;
                                        tot_amt = tot_amt + objRes.Total;
                                        tot_disc = tot_disc + objRes.Discount;
                                        tot_taxable = tot_taxable + objRes.Taxable;
                                        tot_cgst = tot_cgst + objRes.CGSTAmount;
                                        tot_sgst = tot_sgst + objRes.SGSTAmount;
                                        tot_igst = tot_igst + objRes.IGSTAmount;

                                        SrNo = SrNo + 1;

                                        response.lstJobPart.Add(objRes);
                                    }

                                    response.Tot_Part_Qty = tot_qty;
                                    response.Tot_Part_SellPrice = tot_sellprice;
                                    response.Tot_Part_Total = tot_amt;
                                    response.Tot_Part_Discount = tot_disc;
                                    response.Tot_Part_Taxable = tot_taxable;
                                    response.Tot_Part_CGST = tot_cgst;
                                    response.Tot_Part_SGST = tot_sgst;
                                    response.Tot_Part_IGST = tot_igst;
                                }
                            }
                        }
                    }
                }
            }

            // The result is null on every path where the dataset, the header table or a positive
            // result code is absent.
            return response;
        }

        #endregion
     
       /// <summary>
       /// Sends the receiving header to the save procedure and returns the result column of the
       /// first returned row. It returns 0 both when no dataset, table or row comes back and when
       /// the procedure itself reports 0.
       /// </summary>
       public Int32 SaveSpareReceiving(M_SaveTractorReceiving request)
        {
            Int32 response = 0;

            DbParam[] dbParams = new DbParam[17];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[4] = new DbParam("@to_branch_id", request.ToBranchId, SqlDbType.Int);
            // The request's transferID is sent as the outward-transfer id, tying this receipt to
            // an existing outward record.
            dbParams[5] = new DbParam("@trn_outward_id", request.transferID, SqlDbType.Int);
            dbParams[6] = new DbParam("@grn_category_id", request.GRNCategoryId, SqlDbType.Int);
            dbParams[7] = new DbParam("@grn_category_code", request.GRNCategoryCode, SqlDbType.VarChar);
            dbParams[8] = new DbParam("@grn_date", request.GRNDate, SqlDbType.DateTime);
            dbParams[9] = new DbParam("@grn_transport_no", request.TransportGRNNo, SqlDbType.VarChar);
            // Parameter names such as @grn_transaport_id must match the procedure's declared names
            // exactly as written, or the call fails to bind.
            dbParams[10] = new DbParam("@grn_transaport_id", request.TransportId, SqlDbType.Int);
            dbParams[11] = new DbParam("@grn_transaport_reg_no", request.TransportRegNo, SqlDbType.VarChar);
            dbParams[12] = new DbParam("@grn_address", request.Address, SqlDbType.VarChar);
            // Purchase, tax and total amounts are passed separately. No arithmetic relationship
            // between them is checked here.
            dbParams[13] = new DbParam("@purchase_amount", request.PurchaseAmount, SqlDbType.Decimal);
            dbParams[14] = new DbParam("@tax_id", request.TaxId, SqlDbType.Int);
            dbParams[15] = new DbParam("@tax_amount", request.TaxAmount, SqlDbType.Decimal);
            dbParams[16] = new DbParam("@total_amount", request.TotalAmount, SqlDbType.Decimal);

            DataSet dataset = Db.GetDataSet("usp_api_save_spare_receiving_get_new", dbParams);

            if (dataset != null)
            {
                if (dataset.Tables.Count > 0)
                {
                    if (dataset.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row's result is read. Any further rows or tables are
                        // ignored.
                        response = Db.ToInteger(dataset.Tables[0].Rows[0]["result"]);
                    }
                }
            }

            return response;
        }

        public M_validate_Appointment_Response ValidateAppointment(M_validate_Appointment request)
        {
            // The response is created up front, so callers always receive an object, never null.
            // Id and Message stay at their defaults unless a row comes back.
            M_validate_Appointment_Response response = new M_validate_Appointment_Response();
            // Any exception from the procedure call or the column reads skips to the final return.
            // The response then holds whatever had been assigned before the throw, for example Id
            // set but Message not yet read.
            try
            {
                DbParam[] dbParams = new DbParam[3];
                // The appointment is checked against the dealer and the jobcard date, so the same
                // appointment number can validate differently on different dates.
                dbParams[0] = new DbParam("@appointment_no", request.Appointment_no, SqlDbType.VarChar);
                dbParams[1] = new DbParam("@adm_dealer_id", request.DealerId, SqlDbType.Int);
                dbParams[2] = new DbParam("@jobcard_date", request.JobcardDate, SqlDbType.DateTime);

                DataSet dataset = Db.GetDataSet("usp_appointment_validate", dbParams);

                if (dataset != null)
                {
                    if (dataset.Tables.Count > 0)
                    {
                        if (dataset.Tables[0].Rows.Count > 0)
                        {
                            // Only the first row is read. The column names "Id" and "Message" use
                            // a different casing style from the other procedures in this class.
                            response.Id = Db.ToInteger(dataset.Tables[0].Rows[0]["Id"]);
                            response.Message = Db.ToString(dataset.Tables[0].Rows[0]["Message"]);
                        }
                    }
                }
                return response;
            }
            catch (Exception)
            {

            }
            return response;

        }

        #region Service Invoice Receipts

        /// <summary>
        /// Lists service invoices in a date range for receipt entry, reporting the procedure's
        /// result code through output.
        /// </summary>
        public List<M_ServiceInvoiceReceipt> GetFMServiceInvoiceReceipts(M_GetServiceInvoices request, ref Int32 output)
        {
            List<M_ServiceInvoiceReceipt> response = null;

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[4] = new DbParam("@from_date", request.FromDate, SqlDbType.DateTime);
            dbParams[5] = new DbParam("@to_date", request.ToDate, SqlDbType.DateTime);

            // Table 0 carries both the result code and the invoice rows themselves.
            var dataset = Db.GetDataSet("usp_api_service_get_invoice_for_receipt_fm", dbParams);

            if (dataset != null)
            {
                if (dataset.Tables.Count > 0)
                {
                    if (dataset.Tables[0].Rows.Count > 0)
                    {
                        // The result code is taken from the first row. The list is built only when
                        // it is positive, so a zero or negative code returns null with output set.
                        output = Db.ToInteger(dataset.Tables[0].Rows[0]["result"]);
                        if (output > 0)
                        {
                            response = new List<M_ServiceInvoiceReceipt>();
                            // Declared outside the loop and reassigned on every row, so no image
                            // name carries over from one invoice to the next.
                            string modelImage = "";

                            // Every row, including the first one that supplied the result code,
                            // becomes an invoice entry.
                            foreach (DataRow result in dataset.Tables[0].Rows)
                            {
                                M_ServiceInvoiceReceipt objResult = new M_ServiceInvoiceReceipt();
                                objResult.InvoiceId = Db.ToInteger(result["invoice_id"]);
                                objResult.InvoiceNo = Db.ToString(result["invoice_no"]);
                                objResult.InvoiceDate = Db.ToString(result["invoice_date"]);

                                objResult.JobCardId = Db.ToInteger(result["jobcard_id"]);
                                objResult.JobCardNo = Db.ToString(result["jobcard_no"]);
                                objResult.JobCardDate = Db.ToString(result["job_date"]);

                                objResult.CustomerName = Db.ToString(result["customer_name"]);
                                objResult.CustomerPhoneNo = Db.ToString(result["mob_number"]);
                                objResult.Village = Db.ToString(result["village"]);
                                objResult.District = Db.ToString(result["district"]);

                                objResult.ModelId = Db.ToInteger(result["model_id"]);
                                objResult.ModelName = Db.ToString(result["model_name"]);
                                objResult.ServiceType = Db.ToString(result["service_type"]);
                                objResult.ServiceSubType = Db.ToString(result["service_subtype"]);
                                objResult.Mechanic = Db.ToString(result["mechanic_name"]);
                                objResult.ChasisNo = Db.ToString(result["chasis_no"]);

                                // PayType is kept as the integer code returned by the procedure.
                                objResult.PayType = Db.ToInteger(result["pay_type"]);
                                objResult.InvoiceAmount = Db.ToDecimal(result["invoice_amount"]);
                                objResult.PaidAmount = Db.ToDecimal(result["paid_amount"]);

                                modelImage = Db.ToString(result["model_image"]);
                                // An empty image name gives the shared default image. Otherwise
                                // the name is appended to the image base path; for example,
                                // "m1.png" becomes ModelImageGetPath + "m1.png".
                                objResult.ModelImage = modelImage != "" ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage;

                                response.Add(objResult);
                            }
                        }
                    }
                }
            }

            // Null means no dataset, no rows or a non-positive result. Callers must check for null
            // before iterating.
            return response;
        }


        #endregion
        #region Readiness Details

        /// <summary>
        /// Returns readiness records for outward transfers in a date range. Unlike the other list
        /// method, the result is never null: when nothing is found, the list is empty.
        /// </summary>
        public List<M_GetReadinessDetailsResponse> GetFMReadinessList(M_GetReadinessDetails request)
        {
            string modelImage = "";

            List<M_GetReadinessDetailsResponse> lstResponse = new List<M_GetReadinessDetailsResponse>();

            DbParam[] dbParams = new DbParam[7];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[4] = new DbParam("@from_date", request.FromDate, SqlDbType.DateTime);
            dbParams[5] = new DbParam("@to_date", request.ToDate, SqlDbType.DateTime);
            // IsDone is passed as a VarChar filter value and is not interpreted in this method.
            dbParams[6] = new DbParam("@is_done", request.IsDone, SqlDbType.VarChar);

            var dataset = Db.GetDataSet("usp_api_service_get_readiness_data_fm", dbParams);

            if (dataset != null)
            {
                if (dataset.Tables.Count > 0)
                {
                    if (dataset.Tables[0].Rows.Count > 0)
                    {
                        // The checklist table is read only when at least three tables came back,
                        // so a two-table result still yields accessories but no checklist entries.
                        bool hasChecklistTable = false;
                        if(dataset.Tables.Count > 2)
                        {
                            hasChecklistTable = true;
                        }

                        // Each header row becomes one record. Its trn_outward_id is the key that
                        // links the child rows in tables 1 and 2.
                        foreach (DataRow result in dataset.Tables[0].Rows)
                        {
                            var objResult = new M_GetReadinessDetailsResponse();
                            objResult.Id = Db.ToInteger(result["trn_outward_id"]);
                            objResult.CustomerName = Db.ToString(result["customer_name"]);
                            objResult.MobileNumber = Db.ToString(result["mob_number"]);
                            objResult.NPCCNo = Db.ToString(result["enquiry_no"]);
                            objResult.ChasisNo = Db.ToString(result["chasis_no"]);
                            objResult.DeliveryDate = Db.ToString(result["date_delivered"]);
                            objResult.AllotmentDate = Db.ToString(result["date_allotment"]);
                            objResult.AllotmentTime = Db.ToString(result["time_allotment"]);
                            objResult.ReadinessDate = Db.ToString(result["readiness_date"]);
                            modelImage = Db.ToString(result["image_name"]);
                            // Uses the same empty-name rule as the invoice receipts, falling back
                            // to the default model image when image_name is empty.
                            objResult.Img = modelImage != "" ? Zalbevan.CDMS.Common.Common.ModelImageGetPath + modelImage : Zalbevan.CDMS.Common.Common.DefaultModelImage;

                            objResult.ModelName = Db.ToString(result["name"]);
                            objResult.Village = Db.ToString(result["village"]);
                            objResult.District = Db.ToString(result["district"]);

                            // DataTable.Select filters table 1 with an expression built from the
                            // integer Id. For Id 42 the filter is "trn_outward_id = 42", which
                            // returns every material row for that transfer, or an empty array when
                            // none match.
                            DataRow[] drMaterials = dataset.Tables[1].Select("trn_outward_id = " + objResult.Id);
                            if (drMaterials != null)
                            {
                                if (drMaterials.Any())
                                {
                                    foreach (DataRow dr in drMaterials)
                                    {
                                        var drRA = new M_ReadinessAccessories();

                                        drRA.Id = Db.ToInteger(dr["mst_material_id"]);
                                        drRA.Code = Db.ToString(dr["code"]);
                                        drRA.Name = Db.ToString(dr["name"]);
                                        // Quantity is the ordered quantity per material, read as
                                        // an integer.
                                        drRA.Quantity = Db.ToInteger(dr["qty_ordered"]);

                                        objResult.ReadinessAccessories.Add(drRA);
                                    }
                                }
                            }
                            if (hasChecklistTable)
                            {
                                // The checklist rows are matched with the same trn_outward_id
                                // filter on table 2. Only checklist_id is copied into each entry.
                                DataRow[] drChecklists = dataset.Tables[2].Select("trn_outward_id = " + objResult.Id);
                                if (drChecklists != null)
                                {
                                    if (drChecklists.Any())
                                    {
                                        foreach (DataRow dr in drChecklists)
                                        {
                                            var drRA = new M_Readiness_Checklist();
                                            drRA.ChecklistId = Db.ToInteger(dr["checklist_id"]);


                                            objResult.ReadinessChecklist.Add(drRA);
                                        }
                                    }
                                }

                            }

                            // Records are added in the order the procedure returns the header
                            // rows.
                            lstResponse.Add(objResult);
                        }
                    }

                }
            }

            // An empty list here means no dataset, no tables or no header rows.
            return lstResponse;

        }

        #endregion
    }
}

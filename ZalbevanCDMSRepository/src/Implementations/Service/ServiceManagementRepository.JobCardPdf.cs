/*
 * Loads job card, service invoice and non-PDI tractor data by calling stored procedures through
 * the shared Db helper, then copies the returned DataSet rows into the service business models.
 * GetJobcardDetails does most of the work. It reads a result code and header row from the first
 * table and picks up up to eight more result sets by position, filling fixed display slots, lists
 * and part totals. The stage string decides which of those parts are filled. GetJobcardDetails
 * also returns a PDF name through a ref parameter, and UpdateJobcardPDF sends a PDF name for the
 * same kind of request back to the database. The two list methods map one row per item, and
 * GetNonPDIList also joins child rows from a second table.
 */
using Zalbevan.CDMS.BusinessModel.Sales;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;
using Zalbevan.CDMS.BusinessModel.Service;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// Calls usp_api_get_jobcard_dtl and builds the whole job card from the DataSet. The first
        /// row of table 0 holds the result code and all header values, and each later table feeds
        /// one section. It returns null unless the procedure reports a result above zero. The ref
        /// parameters let callers read the result code, PDF name and dealer email separately from
        /// the model.
        /// </summary>
        public M_Jobcard_Details GetJobcardDetails(M_GetJobcardPDF request, ref int output, ref string pdf_name, ref string email)
        {
            M_Jobcard_Details items = null;
            DataSet ds = null;
            // Serial number for customer complaints, starting at 1. Only the table 2 loop uses it,
            // and parts keep a separate counter.
            int count = 1;

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[4] = new DbParam("@jobcard_id", request.JobcardId, SqlDbType.Int);
            dbParams[5] = new DbParam("@stage", request.Stage, SqlDbType.VarChar);

            // Tables are read by index, so the order of result sets from the procedure is the
            // contract: 0 header, 1 service history, 2 customer complaints, 3 general checklist, 4
            // checklist readings, 5 labour, 6 previous job card, 7 previous complaints, 8 parts.
            // Each later table is guarded by a Tables.Count check, so a shorter DataSet leaves
            // those sections blank or unassigned instead of throwing.
            ds = Db.GetDataSet("usp_api_get_jobcard_dtl", dbParams);

            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    // output, pdf_name and email are written from the row before the result check,
                    // so the caller gets them even when the result is zero or negative and null is
                    // returned. With no tables or no rows, all three keep the values the caller
                    // passed in.
                    output = Db.ToInteger(dr["result"]);

                    pdf_name = Db.ToString(dr["pdf_name"]);
                    email = Db.ToString(dr["dealer_email"]);

                    if (output > 0)
                    {
                        // The model is only created for a positive result, so every assignment
                        // below runs only in that case.
                        items = new M_Jobcard_Details();
                        items.PDFName = Db.ToString(dr["pdf_name"]);

                        items.DealerName = Db.ToString(dr["dealer_name"]);
                        items.DealerCode = Db.ToString(dr["dealer_code"]);
                        items.DealerGST = Db.ToString(dr["dealer_gst"]);
                        items.DealerAddress = Db.ToString(dr["dealer_address"]);
                        items.DealerLocation = Db.ToString(dr["dealer_location"]);
                        items.DealerPincode = Db.ToString(dr["dealer_pincode"]);
                        items.DealerPhoneNo = Db.ToString(dr["dealer_phone"]);
                        items.DealerEmail = Db.ToString(dr["dealer_email"]);

                        items.JobcardLocation = Db.ToString(dr["jc_location"]);
                        items.JobcardNo = Db.ToString(dr["jc_no"]);
                        items.JobcardDate = Db.ToString(dr["jc_date"]);
                        items.JobcardTime = Db.ToString(dr["jc_time"]);
                        items.StandBy = Db.ToString(dr["stand_by"]);

                        items.ChasisNo = Db.ToString(dr["chasis_no"]);
                        items.EngineNo = Db.ToString(dr["engine_no"]);
                        items.Material = Db.ToString(dr["material"]);
                        items.VehRegNo = Db.ToString(dr["veh_reg_no"]);
                        items.CustomerName = Db.ToString(dr["customer_name"]);
                        items.FatherName = Db.ToString(dr["father_name"]);
                        items.Village = Db.ToString(dr["customer_village"]);
                        items.CustomerPhone = Db.ToString(dr["customer_phone"]);
                        items.AWDDDate = Db.ToString(dr["awdd_date"]);

                        items.MeterReading = Db.ToString(dr["meter_reading"]);
                        // The first slot of each blank group gets "&nbsp;" and the rest get "".
                        // This keeps the first printed cell of the row from being empty in the
                        // HTML. The same pattern is used below for tyres, fuel and gravity.
                        items.Srv_Date_1 = "&nbsp;";
                        items.Srv_Hours_1 = "&nbsp;";
                        items.Srv_Date_2 = "";
                        items.Srv_Hours_2 = "";
                        items.Srv_Date_3 = "";
                        items.Srv_Hours_3 = "";
                        items.Srv_Date_4 = "";
                        items.Srv_Hours_4 = "";
                        items.Srv_Date_5 = "";
                        items.Srv_Hours_5 = "";
                        items.Srv_Date_6 = "";
                        items.Srv_Hours_6 = "";
                        items.Srv_Date_7 = "";
                        items.Srv_Hours_7 = "";
                        items.Srv_Date_8 = "";
                        items.Srv_Hours_8 = "";

                        // Table 1 fills up to eight fixed slots by row position, and rows past the
                        // eighth are ignored. With three rows, slots 1 to 3 take those rows and
                        // slots 4 to 8 stay "". If table 1 is present but empty, slot 1 keeps its
                        // "&nbsp;".
                        if (ds.Tables.Count > 1)
                        {
                            DataRow srvRow;
                            if (ds.Tables[1].Rows.Count > 0)
                            {
                                srvRow = ds.Tables[1].Rows[0];
                                items.Srv_Date_1 = Db.ToString(srvRow["service_date"]);
                                items.Srv_Hours_1 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 1)
                            {
                                srvRow = ds.Tables[1].Rows[1];
                                items.Srv_Date_2 = Db.ToString(srvRow["service_date"]);
                                items.Srv_Hours_2 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 2)
                            {
                                srvRow = ds.Tables[1].Rows[2];
                                items.Srv_Date_3 = Db.ToString(srvRow["service_date"]);
                                items.Srv_Hours_3 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 3)
                            {
                                srvRow = ds.Tables[1].Rows[3];
                                items.Srv_Date_4 = Db.ToString(srvRow["service_date"]);
                                items.Srv_Hours_4 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 4)
                            {
                                srvRow = ds.Tables[1].Rows[4];
                                items.Srv_Date_5 = Db.ToString(srvRow["service_date"]);
                                items.Srv_Hours_5 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 5)
                            {
                                srvRow = ds.Tables[1].Rows[5];
                                items.Srv_Date_6 = Db.ToString(srvRow["service_date"]);
                                items.Srv_Hours_6 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 6)
                            {
                                srvRow = ds.Tables[1].Rows[6];
                                items.Srv_Date_7 = Db.ToString(srvRow["service_date"]);
                                items.Srv_Hours_7 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 7)
                            {
                                srvRow = ds.Tables[1].Rows[7];
                                items.Srv_Date_8 = Db.ToString(srvRow["service_date"]);
                                items.Srv_Hours_8 = Db.ToString(srvRow["service_hours"]);
                            }
                        }

                        // These service flags and failure values come from the header row in table
                        // 0, not from the history table above.
                        items.IsFree = Db.ToString(dr["is_free"]);
                        items.IsPaid = Db.ToString(dr["is_paid"]);
                        items.IsAccident = Db.ToString(dr["is_accident"]);
                        items.IsDoorStep = Db.ToString(dr["is_doorstep"]);
                        items.FailureDate = Db.ToString(dr["failure_date"]);
                        items.FailureHours = Db.ToString(dr["failure_hours"]);

                        if (ds.Tables.Count > 2)
                        {
                            if (ds.Tables[2].Rows.Count > 0)
                            {
                                // The list is created only when table 2 has rows. Otherwise
                                // CustComplList is not assigned here and keeps whatever the model
                                // starts with. SrNo follows row order, so three complaints are
                                // numbered 1, 2, 3.
                                items.CustComplList = new List<M_Jobcard_Cust_Complaint>();

                                foreach (DataRow dr2 in ds.Tables[2].Rows)
                                {
                                    M_Jobcard_Cust_Complaint itm = new M_Jobcard_Cust_Complaint();
                                    itm.SrNo = count;
                                    itm.Name = Db.ToString(dr2["complaint"]);
                                    itm.IsRepeat = Db.ToString(dr2["is_repeat"]);
                                    itm.Remarks = Db.ToString(dr2["remarks"]);
                                    items.CustComplList.Add(itm);
                                    count++;
                                }
                            }
                        }

                        items.Advisor = Db.ToString(dr["service_advisor"]);
                        // EstCost is the only decimal in this group; the estimate date and time
                        // stay as the strings the procedure formats.
                        items.EstCost = Db.ToDecimal(dr["est_cost"]);
                        items.EstDate = Db.ToString(dr["est_date"]);
                        items.EstTime = Db.ToString(dr["est_time"]);

                        if (ds.Tables.Count > 3)
                        {
                            if (ds.Tables[3].Rows.Count > 0)
                            {
                                // Same pattern as the complaints: the list is assigned only when
                                // table 3 has rows, and checklist entries carry no serial number.
                                items.GenChkList = new List<M_Jobcard_Gen_Chklst>();

                                foreach (DataRow dr2 in ds.Tables[3].Rows)
                                {
                                    M_Jobcard_Gen_Chklst itm = new M_Jobcard_Gen_Chklst();
                                    itm.Name = Db.ToString(dr2["checklist_name"]);
                                    itm.Remarks = Db.ToString(dr2["remarks"]);

                                    items.GenChkList.Add(itm);
                                }
                            }
                        }

                        // When the checklist row is present, every field is taken from it as
                        // stored. When it is absent, the fields are blanked, with "&nbsp;" in the
                        // first cell of each group.
                        if (ds.Tables.Count > 4 && ds.Tables[4].Rows.Count > 0)
                        {
                            // Only the first row of table 4 is read. Any further rows are ignored.
                            DataRow chkRow = ds.Tables[4].Rows[0];
                            items.BatryVoltg = Db.ToString(chkRow["battery_voltage"]);
                            items.Fuel_Empty = Db.ToString(chkRow["fuel_empty"]);
                            items.Fuel_Qrtr = Db.ToString(chkRow["fuel_qrtr"]);
                            items.Fuel_Half = Db.ToString(chkRow["fuel_half"]);
                            items.Fuel_34th = Db.ToString(chkRow["fuel_34th"]);
                            items.Fuel_Full = Db.ToString(chkRow["fuel_full"]);
                            items.FrLh = Db.ToString(chkRow["fr_lh"]);
                            items.FrRh = Db.ToString(chkRow["fr_rh"]);
                            items.RrLh = Db.ToString(chkRow["rr_lh"]);
                            items.RrRh = Db.ToString(chkRow["rr_rh"]);
                            items.Gravity1 = Db.ToString(chkRow["gravity_1"]);
                            items.Gravity2 = Db.ToString(chkRow["gravity_2"]);
                            items.Gravity3 = Db.ToString(chkRow["gravity_3"]);
                            items.Gravity4 = Db.ToString(chkRow["gravity_4"]);
                            items.Gravity5 = Db.ToString(chkRow["gravity_5"]);
                            items.Gravity6 = Db.ToString(chkRow["gravity_6"]);
                        }
                        else
                        {
                            items.BatryVoltg = "";
                            items.FrLh = "&nbsp;";
                            items.FrRh = "";
                            items.RrLh = "";
                            items.RrRh = "";
                            items.Fuel_Empty = "&nbsp;";
                            items.Fuel_Qrtr = "";
                            items.Fuel_Half = "";
                            items.Fuel_34th = "";
                            items.Fuel_Full = "";
                            items.Gravity1 = "&nbsp;";
                            items.Gravity2 = "";
                            items.Gravity3 = "";
                            items.Gravity4 = "";
                            items.Gravity5 = "";
                            items.Gravity6 = "";
                        }

                        // The stage check is an ordinal, case-sensitive string comparison. "c", or
                        // a null stage, matches neither test and falls to the final else, which
                        // blanks every stage field.
                        if (request.Stage == "2" || request.Stage == "C")
                        {
                            items.BayNo = Db.ToString(dr["bay_name"]);
                            items.Mechanic = Db.ToString(dr["mechanic"]);
                            items.TimeIn = Db.ToString(dr["in_time"]);
                            items.StartDate = Db.ToString(dr["job_start_date"]);
                            items.StartTime = Db.ToString(dr["job_start_time"]);

                            // Inside this branch stage "2" gets bay, mechanic and start values but
                            // zero labour and blank finish fields. Only "C" reads the labour total
                            // and finish values from the header row.
                            if (request.Stage == "C")
                            {
                                items.TotalLabour = Db.ToDecimal(dr["labour_total_amt"]);
                                items.FinishDate = Db.ToString(dr["job_finish_date"]);
                                items.FinishTime = Db.ToString(dr["job_finish_time"]);
                                items.NextSrvDate = Db.ToString(dr["next_srv_date"]);
                                items.NextSrvHours = Db.ToString(dr["next_srv_hours"]);
                            }
                            else
                            {
                                items.TotalLabour = 0;
                                items.FinishDate = "";
                                items.FinishTime = "";
                                items.NextSrvDate = "";
                                items.NextSrvHours = "";
                            }
                        }
                        else
                        {
                            // For any other stage the labour total is zero and all workshop and
                            // finish fields are empty strings, so these properties are set on
                            // every path that returns a model.
                            items.TotalLabour = 0;
                            items.BayNo = "";
                            items.Mechanic = "";
                            items.TimeIn = "";
                            items.StartDate = "";
                            items.StartTime = "";
                            items.FinishDate = "";
                            items.FinishTime = "";
                            items.NextSrvDate = "";
                            items.NextSrvHours = "";
                        }

                        items.NextSrvDate = Db.ToString(dr["next_srv_date"]);
                        items.NextSrvHours = Db.ToString(dr["next_srv_hours"]);

                        // Labour lines from table 5 are mapped only for stage "C". For other
                        // stages LabourList is not assigned even if table 5 has rows.
                        if (request.Stage == "C")
                        {
                            if (ds.Tables.Count > 5)
                            {
                                if (ds.Tables[5].Rows.Count > 0)
                                {
                                    items.LabourList = new List<M_Jobcard_Labour>();

                                    foreach (DataRow dr2 in ds.Tables[5].Rows)
                                    {
                                        M_Jobcard_Labour itm = new M_Jobcard_Labour();
                                        itm.Code = Db.ToString(dr2["labour_code"]);
                                        itm.Name = Db.ToString(dr2["job_description"]);
                                        itm.Time = Db.ToDecimal(dr2["hours"]);
                                        itm.Charge = Db.ToDecimal(dr2["amount"]);
                                        itm.Remarks = Db.ToString(dr2["remarks"]);
                                        items.LabourList.Add(itm);
                                    }
                                }
                            }
                        }

                        // Only the first row of table 6 is used. When it is missing, the previous
                        // job card fields get empty strings and zero amounts, so each of them is
                        // set whenever a model is returned.
                        if (ds.Tables.Count > 6 && ds.Tables[6].Rows.Count > 0)
                        {
                            DataRow prevRow = ds.Tables[6].Rows[0];
                            items.PrevJobcardNo = Db.ToString(prevRow["jc_no"]);
                            items.PrevJobcardDate = Db.ToString(prevRow["jc_date"]);
                            items.PrevJobcardHours = Db.ToString(prevRow["meter_reading"]);
                            items.PrevSrvType = Db.ToString(prevRow["service_type"]);
                            items.PrevSrvSubType = Db.ToString(prevRow["service_subtype"]);
                            items.PrevAdvisor = Db.ToString(prevRow["service_advisor"]);
                            items.PrevMechanic = Db.ToString(prevRow["mechanic"]);
                            items.PrevLabourAmt = Db.ToDecimal(prevRow["labour_amt"]);
                            items.PrevPartsAmt = Db.ToDecimal(prevRow["parts_amt"]);
                            items.PrevTotalAmt = Db.ToDecimal(prevRow["total_amt"]);
                        }
                        else
                        {
                            items.PrevJobcardNo = "";
                            items.PrevJobcardDate = "";
                            items.PrevJobcardHours = "";
                            items.PrevSrvType = "";
                            items.PrevSrvSubType = "";
                            items.PrevAdvisor = "";
                            items.PrevMechanic = "";
                            items.PrevLabourAmt = 0;
                            items.PrevPartsAmt = 0;
                            items.PrevTotalAmt = 0;
                        }

                        if (ds.Tables.Count > 7)
                        {
                            if (ds.Tables[7].Rows.Count > 0)
                            {
                                items.PrevComplList = new List<M_Jobcard_Prev_Complaint>();

                                // Previous complaints carry only the complaint text, with no
                                // serial number or remarks.
                                foreach (DataRow dr2 in ds.Tables[7].Rows)
                                {
                                    M_Jobcard_Prev_Complaint itm = new M_Jobcard_Prev_Complaint();
                                    itm.Name = Db.ToString(dr2["complaint"]);
                                    items.PrevComplList.Add(itm);
                                }
                            }
                        }

                        if (ds.Tables.Count > 8)
                        {
                            if (ds.Tables[8].Rows.Count > 0)
                            {
                                // count1 numbers parts from 1 on its own, independent of the
                                // complaint counter above.
                                Int32 totalQty = 0, count1 = 1;
                                Decimal totalSellPrice = 0, totalTotal = 0, totalDisc = 0, totalTaxable = 0, totalCGST = 0, totalSGST = 0, totalIGST = 0;

                                items.lstJobPart = new List<M_Jobcard_Part>();

                                // Each part row is added to the list and also added into the
                                // running totals. The totals are plain sums of the values as
                                // returned, and sell_price is added once per row, not multiplied
                                // by quantity. Rows (qty 2, price 100) and (qty 1, price 50) give
                                // Tot_Part_Qty 3 and Tot_Part_SellPrice 150.
                                foreach (DataRow dr2 in ds.Tables[8].Rows)
                                {
                                    M_Jobcard_Part itm = new M_Jobcard_Part();
                                    itm.SrNo = count1;
                                    itm.PartNo = Db.ToString(dr2["part_no"]);
                                    itm.HSNCode = Db.ToString(dr2["hsn_code"]);
                                    itm.PartDesc = Db.ToString(dr2["part_desc"]);
                                    itm.Qty = Db.ToInteger(dr2["qty"]);
                                    itm.SellPrice = Db.ToDecimal(dr2["sell_price"]);
                                    itm.Discount = Db.ToDecimal(dr2["disc_amount"]);
                                    itm.Taxable = Db.ToDecimal(dr2["taxable"]);
                                    itm.CGSTRate = Db.ToDecimal(dr2["cgst_rate"]);
                                    itm.SGSTRate = Db.ToDecimal(dr2["sgst_rate"]);
                                    itm.IGSTRate = Db.ToDecimal(dr2["igst_rate"]);
                                    itm.CGSTAmount = Db.ToDecimal(dr2["cgst_amt"]);
                                    itm.SGSTAmount = Db.ToDecimal(dr2["sgst_amt"]);
                                    itm.IGSTAmount = Db.ToDecimal(dr2["igst_amt"]);
                                    itm.Total = Db.ToDecimal(dr2["total_amount"]);

                                    totalQty += itm.Qty;
                                    totalSellPrice += itm.SellPrice;
                                    totalTotal += itm.Total;
                                    totalDisc += itm.Discount;
                                    totalTaxable += itm.Taxable;
                                    totalCGST += itm.CGSTAmount;
                                    totalSGST += itm.SGSTAmount;
                                    totalIGST += itm.IGSTAmount;

                                    count1++;
                                    items.lstJobPart.Add(itm);
                                }

                                // The totals are assigned only inside the table 8 branch. With no
                                // part rows, lstJobPart and every Tot_Part value keep the model's
                                // initial values.
                                items.Tot_Part_Qty = totalQty;
                                items.Tot_Part_SellPrice = totalSellPrice;
                                items.Tot_Part_Total = totalTotal;
                                items.Tot_Part_Discount = totalDisc;
                                items.Tot_Part_Taxable = totalTaxable;
                                items.Tot_Part_CGST = totalCGST;
                                items.Tot_Part_SGST = totalSGST;
                                items.Tot_Part_IGST = totalIGST;
                            }
                        }
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Sends the job card identity, stage and PDF name to usp_api_upd_jobcard_pdf and returns
        /// whatever integer Db.Insert gives back. Unlike the read, it passes no branch id.
        /// </summary>
        public int UpdateJobcardPDF(M_GetJobcardPDF request, string pdf_name)
        {
            int output = 0;

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@jobcard_id", request.JobcardId, SqlDbType.Int);
            dbParams[4] = new DbParam("@stage", request.Stage, SqlDbType.VarChar);
            dbParams[5] = new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar);

            output = Db.Insert("usp_api_upd_jobcard_pdf", dbParams, true);

            return output;
        }

        /// <summary>
        /// Lists invoices in a date range for receipt entry. The result code is read from the first
        /// row only, and when it is positive every row of table 0, the first included, is mapped,
        /// so each row carries both the result and invoice columns. It returns null for no tables,
        /// no rows or a result of zero or less. output is left unchanged when there are no rows.
        /// </summary>
        public List<M_ServiceInvoiceReceipt> GetServiceInvoiceReceipts(M_GetServiceInvoices request, ref int output)
        {
            List<M_ServiceInvoiceReceipt> items = null;
            DataSet ds = null;

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            // Both ends of the range are sent as DateTime values; how the bounds are applied is
            // decided by the procedure.
            dbParams[4] = new DbParam("@from_date", request.FromDate, SqlDbType.DateTime);
            dbParams[5] = new DbParam("@to_date", request.ToDate, SqlDbType.DateTime);

            ds = Db.GetDataSet("usp_api_service_get_invoice_for_receipt", dbParams);

            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    output = Db.ToInteger(dr["result"]);

                    if (output > 0)
                    {
                        items = new List<M_ServiceInvoiceReceipt>();
                        // strImg is reused across iterations but reassigned for every row, so no
                        // image name carries over to the next invoice.
                        string strImg = "";

                        foreach (DataRow dr2 in ds.Tables[0].Rows)
                        {
                            M_ServiceInvoiceReceipt itm = new M_ServiceInvoiceReceipt();
                            itm.InvoiceId = Db.ToInteger(dr2["invoice_id"]);
                            itm.InvoiceNo = Db.ToString(dr2["invoice_no"]);
                            itm.InvoiceDate = Db.ToString(dr2["invoice_date"]);
                            itm.JobCardId = Db.ToInteger(dr2["jobcard_id"]);
                            itm.JobCardNo = Db.ToString(dr2["jobcard_no"]);
                            itm.JobCardDate = Db.ToString(dr2["job_date"]);
                            itm.CustomerName = Db.ToString(dr2["customer_name"]);
                            itm.CustomerPhoneNo = Db.ToString(dr2["mob_number"]);
                            itm.Village = Db.ToString(dr2["village"]);
                            itm.District = Db.ToString(dr2["district"]);
                            itm.ModelId = Db.ToInteger(dr2["model_id"]);
                            itm.ModelName = Db.ToString(dr2["model_name"]);
                            itm.ServiceType = Db.ToString(dr2["service_type"]);
                            itm.ServiceSubType = Db.ToString(dr2["service_subtype"]);
                            itm.Mechanic = Db.ToString(dr2["mechanic_name"]);
                            itm.ChasisNo = Db.ToString(dr2["chasis_no"]);
                            // PayType stays the raw integer from pay_type and is not mapped to
                            // names here.
                            itm.PayType = Db.ToInteger(dr2["pay_type"]);
                            itm.InvoiceAmount = Db.ToDecimal(dr2["invoice_amount"]);
                            itm.PaidAmount = Db.ToDecimal(dr2["paid_amount"]);

                            strImg = Db.ToString(dr2["model_image"]);
                            // An empty image name selects the default image. Otherwise the name is
                            // joined to the base path by plain concatenation, so "m1.png" becomes
                            // ModelImageGetPath + "m1.png", and the base path must already end
                            // with its separator.
                            itm.ModelImage = strImg != "" ? Common.Common.ModelImageGetPath + strImg : Common.Common.DefaultModelImage;

                            items.Add(itm);
                        }
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Builds the list of tractors without a PDI, each with its OE component details. The list
        /// is created up front, so callers get an empty list rather than null when the procedure
        /// returns nothing. No result code is read.
        /// </summary>
        public List<M_Non_PDI_Tractor> GetNonPDIList(M_Get_Non_PDI_Request request)
        {
            List<M_Non_PDI_Tractor> items = new List<M_Non_PDI_Tractor>();
            DataSet ds = null;

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[4] = new DbParam("@from_date", request.FromDate, SqlDbType.DateTime);
            dbParams[5] = new DbParam("@to_date", request.ToDate, SqlDbType.DateTime);

            ds = Db.GetDataSet("usp_api_service_get_non_pdi_list", dbParams);

            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        M_Non_PDI_Tractor itm = new M_Non_PDI_Tractor();
                        itm.PDIId = Db.ToInteger(dr["pdi_id"]);
                        itm.Model = Db.ToString(dr["model_name"]);
                        itm.ChasisNo = Db.ToString(dr["chasis_no"]);
                        itm.EngineNo = Db.ToString(dr["engine_no"]);
                        itm.Color = Db.ToString(dr["color"]);
                        itm.PDINo = Db.ToString(dr["pdi_no"]);
                        // PDIHours is an integer taken from the service_hours column, unlike the
                        // string hour fields in the job card.
                        itm.PDIHours = Db.ToInteger(dr["service_hours"]);
                        itm.PDIJobcardDate = Db.ToString(dr["pdi_jc_date"]);
                        itm.PDIDate = Db.ToString(dr["pdi_date"]);
                        itm.GRNNo = Db.ToString(dr["grn_no"]);
                        itm.GRNDate = Db.ToString(dr["grn_date"]);
                        itm.Remarks = Db.ToString(dr["remarks"]);

                        // Child rows are matched by a DataTable.Select filter built from the
                        // integer id, for example "pdi_id = 42" for PDIId 42. Each tractor runs
                        // its own Select over table 1, so the work grows with the row counts of
                        // both tables.
                        DataRow[] dataRows = ds.Tables[1].Select("pdi_id = " + itm.PDIId.ToString());

                        if (dataRows != null && dataRows.Any())
                        {
                            foreach (DataRow dr1 in dataRows)
                            {
                                M_OEDetail itm1 = new M_OEDetail();
                                // Column names and properties do not match one to one:
                                // make_group_id feeds OETypeId, size feeds OESpecification and
                                // tyre_type feeds OEType, so keep that mapping when renaming
                                // either side.
                                itm1.OETypeId = Db.ToInteger(dr1["make_group_id"]);
                                itm1.OEMakeId = Db.ToInteger(dr1["make_id"]);
                                itm1.TyreTypeId = Db.ToInteger(dr1["tyre_type_id"]);
                                itm1.OEMake = Db.ToString(dr1["oe_make"]);
                                itm1.OESerialNo = Db.ToString(dr1["serial_no"]);
                                itm1.OESpecification = Db.ToString(dr1["size"]);
                                itm1.OEType = Db.ToString(dr1["tyre_type"]);

                                // OE details are appended in the order Select returns the matching
                                // rows.
                                itm.OEItems.Add(itm1);
                            }
                        }

                        // The tractor is added after its OE details are attached, so the returned
                        // list has one entry per row of table 0, in row order.
                        items.Add(itm);
                    }
                }
            }

            return items;
        }
    }
}

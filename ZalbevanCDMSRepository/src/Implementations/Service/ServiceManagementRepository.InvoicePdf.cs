/*
 * Builds data for service documents and saves service records by calling stored procedures through
 * the shared Db helper, turning DataSet rows into business models in both directions. For
 * invoices, one stored procedure returns a header row followed by further result sets that are
 * read strictly by table position: parts, labour, sublet, misc, HSN/SAC, tax splits, gate pass,
 * slab taxes and complaints. Parts and labour rows feed running totals that become the invoice
 * grand total. Stock transfers are mapped row by row with an image path fallback. Warranty claims
 * are flattened into three DataTables sent as structured parameters, and per-claim results are
 * read back.
 */
using Zalbevan.CDMS.BusinessModel.Base;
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
        /// Returns null unless the first result set has a row and its result column is above zero.
        /// The three ref values are written only when that first row exists, so callers still see
        /// their own values when nothing comes back. Parts and labour are totalled here, and all
        /// other sections are copied from the result sets.
        /// </summary>
        public M_JobcardInvoice_Details GetInvoiceDetails(M_JobcardInvoicePDF_Request request,ref int output, ref string pdf_name, ref string email)
        {
            // Stays null for the early exits, which are no data and a non-positive result. That
            // null is how the caller tells a failed lookup from a built invoice.
            M_JobcardInvoice_Details m_JobcardInvoice_Details = null;
            DbParam[] parameters =
            {
                              new DbParam("@user_id", request.UserId, SqlDbType.Int),
                              new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                              new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                              new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                              new DbParam("@jobcard_id", request.JobcardId, SqlDbType.Int),
                              new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int),
                             };
            // Each later section is looked up by its index in this DataSet. A change to the order
            // of result sets in the procedure would silently fill the wrong section, or skip it
            // through the Tables.Count guards.
            DataSet ds = Db.GetDataSet("usp_api_get_jobcard_invoice_dtl", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow res = ds.Tables[0].Rows[0];
                // The result, PDF name and email are handed back through the ref parameters before
                // the output check. The caller gets them even when output is zero or negative and
                // no model is built.
                output = Db.ToInteger(res["result"]);
                pdf_name = Db.ToString(res["pdf_name"]);
                email = Db.ToString(res["dealer_email"]);
                if (output > 0)
                {
                    // These accumulators are reused by every section below. Each section resets
                    // the ones it uses before its loop. totPartQty is used only by the parts
                    // section.
                    decimal grandtotal = 0;
                    int totPartQty = 0;
                    decimal totPartSellPrice = 0;
                    decimal totPartAmount = 0;
                    decimal totPartDisc = 0;
                    decimal totPartTaxable = 0;
                    decimal totPartCGST = 0;
                    decimal totPartSGST = 0;
                    decimal totPartIGST = 0;

                    // The sections below call Add on Parts, Labours, Sublets and the other lists
                    // without creating them. The model must therefore arrive with those
                    // collections already initialized.
                    m_JobcardInvoice_Details = new M_JobcardInvoice_Details();

                    m_JobcardInvoice_Details.PDFName = Db.ToString(res["pdf_name"]);
                    m_JobcardInvoice_Details.DealerName = Db.ToString(res["dealer_name"]);
                    m_JobcardInvoice_Details.DealerDescription = Db.ToString(res["dealer_description"]);
                    m_JobcardInvoice_Details.DealerCode = Db.ToString(res["dealer_code"]);
                    m_JobcardInvoice_Details.DealerGST = Db.ToString(res["dealer_gst"]);
                    m_JobcardInvoice_Details.DealerAddress = Db.ToString(res["dealer_address"]);
                    m_JobcardInvoice_Details.DealerLocation = Db.ToString(res["dealer_location"]);
                    m_JobcardInvoice_Details.BranchLocation = Db.ToString(res["branch_location"]);
                    m_JobcardInvoice_Details.DealerPincode = Db.ToString(res["dealer_pincode"]);
                    m_JobcardInvoice_Details.DealerPhoneNo = Db.ToString(res["dealer_phone"]);
                    m_JobcardInvoice_Details.DealerEmail = Db.ToString(res["dealer_email"]);
                    m_JobcardInvoice_Details.JobcardNo = Db.ToString(res["jobcard_no"]);
                    m_JobcardInvoice_Details.JobcardDate = Db.ToString(res["jobcard_date"]);
                    m_JobcardInvoice_Details.InvoiceNo = Db.ToString(res["invoice_no"]);
                    m_JobcardInvoice_Details.InvoiceDate = Db.ToString(res["invoice_date"]);
                    m_JobcardInvoice_Details.InvoiceType = Db.ToString(res["invoice_type"]);
                    m_JobcardInvoice_Details.CustomerName = Db.ToString(res["customer_name"]);
                    m_JobcardInvoice_Details.FatherName = Db.ToString(res["father_name"]);
                    m_JobcardInvoice_Details.CustomerAddress1 = Db.ToString(res["customer_address1"]);
                    m_JobcardInvoice_Details.CustomerAddress2 = Db.ToString(res["customer_address2"]);
                    m_JobcardInvoice_Details.CustomerVillage = Db.ToString(res["customer_village"]);
                    m_JobcardInvoice_Details.CustomerTehsil = Db.ToString(res["customer_tehsil"]);
                    m_JobcardInvoice_Details.CustomerDistrict = Db.ToString(res["customer_district"]);
                    m_JobcardInvoice_Details.CustomerPhone = Db.ToString(res["customer_phone"]);
                    m_JobcardInvoice_Details.ChasisNo = Db.ToString(res["chasis_no"]);
                    m_JobcardInvoice_Details.EngineNo = Db.ToString(res["engine_no"]);
                    m_JobcardInvoice_Details.Model = Db.ToString(res["model"]);
                    m_JobcardInvoice_Details.RegNo = Db.ToString(res["reg_no"]);
                    m_JobcardInvoice_Details.DeliveryDate = Db.ToString(res["delivery_date"]);
                    m_JobcardInvoice_Details.HMR = Db.ToInteger(res["hmr"]);
                    m_JobcardInvoice_Details.JobType = Db.ToString(res["job_type"]);
                    m_JobcardInvoice_Details.ServiceType = Db.ToString(res["service_type"]);
                    m_JobcardInvoice_Details.ServiceSubType = Db.ToString(res["service_subtype"]);
                    // This value from the procedure is replaced near the end by the sum computed
                    // from non-free parts and labour totals. Sublet, misc and HSN/SAC amounts do
                    // not enter that replacement.
                    m_JobcardInvoice_Details.GrandTotal = Db.ToDecimal(res["grand_total"]);
                    // Kept as read unless the computed grand total ends up zero or negative, in
                    // which case it is forced to 0 at the end.
                    m_JobcardInvoice_Details.RoundOff = Db.ToDecimal(res["round_off"]);
                    m_JobcardInvoice_Details.Remarks = Db.ToString(res["remarks"]);
                    m_JobcardInvoice_Details.CreatedBy = Db.ToString(res["created_by"]);
                    m_JobcardInvoice_Details.Date = Db.ToString(res["curr_date"]);
                    m_JobcardInvoice_Details.Time = Db.ToString(res["curr_time"]);
                    m_JobcardInvoice_Details.TNC = Db.ToString(res["tnc"]);
                    m_JobcardInvoice_Details.NextDueDate = Db.ToString(res["next_due_date"]);
                    m_JobcardInvoice_Details.NextDueHours = Db.ToString(res["next_due_hours"]);
                    m_JobcardInvoice_Details.CustomerGstIn = Db.ToString(res["CustomerGstIn"]);

                    // Serial number shared by every section. Parts start from this initial 1, and
                    // each later section resets it so that its rows number 1, 2, 3 and so on.
                    int i = 1;
                    // parts
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        // Every row is added to Parts, free or not, but only rows whose is_free is
                        // 0 count toward the totals. Any other value, not just 1, excludes the
                        // row.
                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {
                            M_Jobcard_Invoice_Part m_Jobcard_Invoice_Part = new M_Jobcard_Invoice_Part();
                            // Free rows still take a serial number, so numbering runs through all
                            // rows shown, not just the charged ones.
                            m_Jobcard_Invoice_Part.SrNo = i;
                            m_Jobcard_Invoice_Part.PartNo = Db.ToString(dr["part_no"]);
                            m_Jobcard_Invoice_Part.HSNCode = Db.ToString(dr["hsn_code"]);
                            m_Jobcard_Invoice_Part.PartDesc = Db.ToString(dr["part_desc"]);
                            m_Jobcard_Invoice_Part.Qty = Db.ToInteger(dr["qty"]);
                            m_Jobcard_Invoice_Part.SellPrice = Db.ToDecimal(dr["sell_price"]);
                            m_Jobcard_Invoice_Part.Discount = Db.ToDecimal(dr["disc_amount"]);
                            m_Jobcard_Invoice_Part.Taxable = Db.ToDecimal(dr["taxable"]);
                            m_Jobcard_Invoice_Part.CGSTRate = Db.ToDecimal(dr["cgst_rate"]);
                            m_Jobcard_Invoice_Part.SGSTRate = Db.ToDecimal(dr["sgst_rate"]);
                            m_Jobcard_Invoice_Part.IGSTRate = Db.ToDecimal(dr["igst_rate"]);
                            m_Jobcard_Invoice_Part.CGSTAmount = Db.ToDecimal(dr["cgst_amt"]);
                            m_Jobcard_Invoice_Part.SGSTAmount = Db.ToDecimal(dr["sgst_amt"]);
                            m_Jobcard_Invoice_Part.IGSTAmount = Db.ToDecimal(dr["igst_amt"]);
                            m_Jobcard_Invoice_Part.Total = Db.ToDecimal(dr["total_amount"]);

                            // Example: a charged part with qty 2 and total 500 plus a free part
                            // with total 300 gives Tot_Part_Qty 2 and Tot_Part_Total 500.
                            if (Db.ToInteger(dr["is_free"]) == 0)
                            {
                                totPartQty += m_Jobcard_Invoice_Part.Qty;
                                // Adds the per-row SellPrice as read, with no multiplication by
                                // Qty. Two rows priced 100 and 50 give 150 whatever their
                                // quantities are.
                                totPartSellPrice = totPartSellPrice + m_Jobcard_Invoice_Part.SellPrice;
                                totPartAmount = totPartAmount + m_Jobcard_Invoice_Part.Total;
                                totPartDisc = totPartDisc + m_Jobcard_Invoice_Part.Discount;
                                totPartTaxable = totPartTaxable + m_Jobcard_Invoice_Part.Taxable;
                                totPartCGST = totPartCGST + m_Jobcard_Invoice_Part.CGSTAmount;
                                totPartSGST = totPartSGST + m_Jobcard_Invoice_Part.SGSTAmount;
                                totPartIGST = totPartIGST + m_Jobcard_Invoice_Part.IGSTAmount;
                            }
                            i++;
                            m_JobcardInvoice_Details.Parts.Add(m_Jobcard_Invoice_Part);
                        }
                        m_JobcardInvoice_Details.Tot_Part_Qty = totPartQty;
                        m_JobcardInvoice_Details.Tot_Part_SellPrice = totPartSellPrice;
                        m_JobcardInvoice_Details.Tot_Part_Total = totPartAmount;
                        m_JobcardInvoice_Details.Tot_Part_Discount = totPartDisc;
                        m_JobcardInvoice_Details.Tot_Part_Taxable = totPartTaxable;
                        m_JobcardInvoice_Details.Tot_Part_CGST = totPartCGST;
                        m_JobcardInvoice_Details.Tot_Part_SGST = totPartSGST;
                        m_JobcardInvoice_Details.Tot_Part_IGST = totPartIGST;
                        // Only the parts total feeds the grand total here, and only when the parts
                        // table has rows. With no parts table, grandtotal stays 0 at this point.
                        grandtotal = grandtotal + totPartAmount;
                    }

                    // labour
                    if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                    {
                        // The shared accumulators still hold the parts figures, so they are
                        // cleared before labour is summed. totPartQty is left alone because labour
                        // rows carry no quantity.
                        i = 1;
                        totPartSellPrice = 0;
                        totPartAmount = 0;
                        totPartDisc = 0;
                        totPartCGST = 0;
                        totPartSGST = 0;
                        totPartIGST = 0;
                        totPartTaxable = 0;
                        foreach (DataRow dr in ds.Tables[2].Rows)
                        {
                            M_Jobcard_Invoice_Labour m_Jobcard_Invoice_Labour = new M_Jobcard_Invoice_Labour();
                            m_Jobcard_Invoice_Labour.SrNo = i;
                            m_Jobcard_Invoice_Labour.SACCode = Db.ToString(dr["sac_code"]);
                            m_Jobcard_Invoice_Labour.JobDesc = Db.ToString(dr["job_desc"]);
                            // The labour rate column job_rate is stored as SellPrice, so
                            // Tot_Labour_SellPrice sums rates the same way the parts section sums
                            // unit prices.
                            m_Jobcard_Invoice_Labour.SellPrice = Db.ToDecimal(dr["job_rate"]);
                            m_Jobcard_Invoice_Labour.Discount = Db.ToDecimal(dr["disc_amount"]);
                            m_Jobcard_Invoice_Labour.Taxable = Db.ToDecimal(dr["taxable"]);
                            m_Jobcard_Invoice_Labour.CGSTRate = Db.ToDecimal(dr["cgst_rate"]);
                            m_Jobcard_Invoice_Labour.SGSTRate = Db.ToDecimal(dr["sgst_rate"]);
                            m_Jobcard_Invoice_Labour.IGSTRate = Db.ToDecimal(dr["igst_rate"]);
                            m_Jobcard_Invoice_Labour.CGSTAmount = Db.ToDecimal(dr["cgst_amt"]);
                            m_Jobcard_Invoice_Labour.SGSTAmount = Db.ToDecimal(dr["sgst_amt"]);
                            m_Jobcard_Invoice_Labour.IGSTAmount = Db.ToDecimal(dr["igst_amt"]);
                            m_Jobcard_Invoice_Labour.Total = Db.ToDecimal(dr["total_amount"]);
                            // Same free-row rule as parts: a row with is_free other than 0 is
                            // listed and numbered but adds nothing to the labour totals or the
                            // grand total.
                            if (Db.ToInteger(dr["is_free"]) == 0)
                            {
                                totPartSellPrice = totPartSellPrice + m_Jobcard_Invoice_Labour.SellPrice;
                                totPartAmount = totPartAmount + m_Jobcard_Invoice_Labour.Total;
                                totPartDisc = totPartDisc + m_Jobcard_Invoice_Labour.Discount;
                                totPartTaxable = totPartTaxable + m_Jobcard_Invoice_Labour.Taxable;
                                totPartCGST = totPartCGST + m_Jobcard_Invoice_Labour.CGSTAmount;
                                totPartSGST = totPartSGST + m_Jobcard_Invoice_Labour.SGSTAmount;
                                totPartIGST = totPartIGST + m_Jobcard_Invoice_Labour.IGSTAmount;
                            }
                            i++;
                            m_JobcardInvoice_Details.Labours.Add(m_Jobcard_Invoice_Labour);
                        }
                        m_JobcardInvoice_Details.Tot_Labour_SellPrice = totPartSellPrice;
                        m_JobcardInvoice_Details.Tot_Labour_Total = totPartAmount;
                        m_JobcardInvoice_Details.Tot_Labour_Discount = totPartDisc;
                        m_JobcardInvoice_Details.Tot_Labour_Taxable = totPartTaxable;
                        m_JobcardInvoice_Details.Tot_Labour_CGST = totPartCGST;
                        m_JobcardInvoice_Details.Tot_Labour_SGST = totPartSGST;
                        m_JobcardInvoice_Details.Tot_Labour_IGST = totPartIGST;
                        // Grand total becomes the non-free parts total plus the non-free labour
                        // total. Example: parts 1000 and labour 500 give 1500.
                        grandtotal = grandtotal + totPartAmount;
                    }

                    // sublet
                    if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
                    {
                        // Only the three accumulators used here are reset. The tax and taxable
                        // accumulators keep the labour values, but this section does not read
                        // them.
                        i = 1;
                        totPartAmount = 0;
                        totPartSellPrice = 0;
                        totPartDisc = 0;
                        foreach (DataRow dr in ds.Tables[3].Rows)
                        {
                            M_Jobcard_Invoice_Sublet m_Jobcard_Invoice_Sublet = new M_Jobcard_Invoice_Sublet();
                            m_Jobcard_Invoice_Sublet.SrNo = i;
                            m_Jobcard_Invoice_Sublet.SubletDesc = Db.ToString(dr["sublet_name"]);
                            m_Jobcard_Invoice_Sublet.BillDate = Db.ToString(dr["bill_date"]);
                            m_Jobcard_Invoice_Sublet.BillNo = Db.ToString(dr["bill_no"]);
                            m_Jobcard_Invoice_Sublet.Amount = Db.ToDecimal(dr["bill_amount"]);
                            m_Jobcard_Invoice_Sublet.Charges = Db.ToDecimal(dr["charge_amount"]);
                            m_Jobcard_Invoice_Sublet.Total = Db.ToDecimal(dr["total_amount"]);
                            // Sublet rows have no free flag, so every row counts. The reused
                            // accumulators hold bill amount, charges and total in turn. Example:
                            // bills 200 and 300 with charges 20 and 30 give Sublet_Amount 500 and
                            // Sublet_Charges 50.
                            totPartSellPrice = totPartSellPrice + m_Jobcard_Invoice_Sublet.Amount;
                            totPartDisc = totPartDisc + m_Jobcard_Invoice_Sublet.Charges;
                            totPartAmount = totPartAmount + m_Jobcard_Invoice_Sublet.Total;
                            i++;
                            m_JobcardInvoice_Details.Sublets.Add(m_Jobcard_Invoice_Sublet);
                        }
                        m_JobcardInvoice_Details.Sublet_Amount = totPartSellPrice;
                        m_JobcardInvoice_Details.Sublet_Charges = totPartDisc;
                        // Sublet_Total is stored but not added to grandtotal.
                        m_JobcardInvoice_Details.Sublet_Total = totPartAmount;
                    }

                    // misc
                    if (ds.Tables.Count > 4 && ds.Tables[4].Rows.Count > 0)
                    {
                        i = 1;
                        totPartSellPrice = 0;
                        totPartAmount = 0;
                        totPartDisc = 0;
                        totPartCGST = 0;
                        totPartSGST = 0;
                        totPartIGST = 0;
                        totPartTaxable = 0;
                        foreach (DataRow dr in ds.Tables[4].Rows)
                        {
                            M_Jobcard_Invoice_Misc m_Jobcard_Invoice_Misc = new M_Jobcard_Invoice_Misc();
                            m_Jobcard_Invoice_Misc.SrNo = i;
                            m_Jobcard_Invoice_Misc.MiscDesc = Db.ToString(dr["misc_name"]);
                            m_Jobcard_Invoice_Misc.IsDiscount = Db.ToString(dr["is_discount"]);
                            // The exact, case-sensitive string "Y" sends charge_amount to
                            // Discount; anything else, including an empty value, sends it to Rate.
                            // Only one of the two is assigned per row, so each row feeds only one
                            // of Tot_Misc_Rate and Tot_Misc_Discount.
                            if (m_Jobcard_Invoice_Misc.IsDiscount == "Y")
                            {
                                 m_Jobcard_Invoice_Misc.Discount = Db.ToDecimal(dr["charge_amount"]);
                            }
                            else {
                                m_Jobcard_Invoice_Misc.Rate = Db.ToDecimal(dr["charge_amount"]);
                            }
                            m_Jobcard_Invoice_Misc.Taxable = Db.ToDecimal(dr["taxable"]);
                            m_Jobcard_Invoice_Misc.CGSTRate = Db.ToDecimal(dr["cgst_rate"]);
                            m_Jobcard_Invoice_Misc.SGSTRate = Db.ToDecimal(dr["sgst_rate"]);
                            m_Jobcard_Invoice_Misc.IGSTRate = Db.ToDecimal(dr["igst_rate"]);
                            m_Jobcard_Invoice_Misc.CGSTAmount = Db.ToDecimal(dr["cgst_amt"]);
                            m_Jobcard_Invoice_Misc.SGSTAmount = Db.ToDecimal(dr["sgst_amt"]);
                            m_Jobcard_Invoice_Misc.IGSTAmount = Db.ToDecimal(dr["igst_amt"]);
                            // The misc total comes from net_amount, unlike the other sections,
                            // which read total_amount.
                            m_Jobcard_Invoice_Misc.Total = Db.ToDecimal(dr["net_amount"]);
                            // Every misc row is summed with no free flag. The summed
                            // Tot_Misc_Total is stored but not added to grandtotal.
                            totPartSellPrice = totPartSellPrice + m_Jobcard_Invoice_Misc.Rate;
                            totPartDisc = totPartDisc + m_Jobcard_Invoice_Misc.Discount;
                            totPartTaxable = totPartTaxable + m_Jobcard_Invoice_Misc.Taxable;
                            totPartCGST = totPartCGST + m_Jobcard_Invoice_Misc.CGSTAmount;
                            totPartSGST = totPartSGST + m_Jobcard_Invoice_Misc.SGSTAmount;
                            totPartIGST = totPartIGST + m_Jobcard_Invoice_Misc.IGSTAmount;
                            totPartAmount = totPartAmount + m_Jobcard_Invoice_Misc.Total;
                            i++;
                            m_JobcardInvoice_Details.Miscs.Add(m_Jobcard_Invoice_Misc);
                        }
                        m_JobcardInvoice_Details.Tot_Misc_Rate = totPartSellPrice;
                        m_JobcardInvoice_Details.Tot_Misc_Discount = totPartDisc;
                        m_JobcardInvoice_Details.Tot_Misc_Taxable = totPartTaxable;
                        m_JobcardInvoice_Details.Tot_Misc_CGST = totPartCGST;
                        m_JobcardInvoice_Details.Tot_Misc_SGST = totPartSGST;
                        m_JobcardInvoice_Details.Tot_Misc_IGST = totPartIGST;
                        m_JobcardInvoice_Details.Tot_Misc_Total = totPartAmount;
                    }

                    // hsnsac
                    if (ds.Tables.Count > 5 && ds.Tables[5].Rows.Count > 0)
                    {
                        // HSN/SAC rows are only summed on their Total. Taxable and the tax amounts
                        // are copied per row but not totalled.
                        i = 1;
                        totPartAmount = 0;
                        foreach (DataRow dr in ds.Tables[5].Rows)
                        {
                            M_Jobcard_Invoice_HsnSac m_Jobcard_Invoice_HsnSac = new M_Jobcard_Invoice_HsnSac();
                            m_Jobcard_Invoice_HsnSac.SrNo = i;
                            m_Jobcard_Invoice_HsnSac.HsnSacCode = Db.ToString(dr["hsn_sac"]);
                            m_Jobcard_Invoice_HsnSac.Taxable = Db.ToDecimal(dr["taxable"]);
                            m_Jobcard_Invoice_HsnSac.CGSTRate = Db.ToDecimal(dr["cgst_rate"]);
                            m_Jobcard_Invoice_HsnSac.SGSTRate = Db.ToDecimal(dr["sgst_rate"]);
                            m_Jobcard_Invoice_HsnSac.IGSTRate = Db.ToDecimal(dr["igst_rate"]);
                            m_Jobcard_Invoice_HsnSac.CGSTAmount = Db.ToDecimal(dr["cgst_amt"]);
                            m_Jobcard_Invoice_HsnSac.SGSTAmount = Db.ToDecimal(dr["sgst_amt"]);
                            m_Jobcard_Invoice_HsnSac.IGSTAmount = Db.ToDecimal(dr["igst_amt"]);
                            m_Jobcard_Invoice_HsnSac.Total = Db.ToDecimal(dr["total_amount"]);
                            totPartAmount = totPartAmount + m_Jobcard_Invoice_HsnSac.Total;
                            i++;
                            m_JobcardInvoice_Details.HsnSacs.Add(m_Jobcard_Invoice_HsnSac);
                        }
                        m_JobcardInvoice_Details.Tot_HsnSac_Total = totPartAmount;
                    }

                    // Tax split rows carry no serial number. is_hsn equal to 1 files the row under
                    // PartTaxes, and every other value, including 0 or a missing value that
                    // converts to something else, files it under LabourTaxes.
                    if (ds.Tables.Count > 6 && ds.Tables[6].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[6].Rows)
                        {
                            M_Jobcard_Invoice_Tax m_Jobcard_Invoice_Tax = new M_Jobcard_Invoice_Tax();
                            m_Jobcard_Invoice_Tax.TaxPercent = Db.ToDecimal(dr["tax_percent"]);
                            m_Jobcard_Invoice_Tax.TaxAmount = Db.ToDecimal(dr["tax_amount"]);
                            if (Db.ToInteger(dr["is_hsn"]) == 1)
                            {
                                m_JobcardInvoice_Details.PartTaxes.Add(m_Jobcard_Invoice_Tax);
                            }
                            else
                            {
                                m_JobcardInvoice_Details.LabourTaxes.Add(m_Jobcard_Invoice_Tax);
                            }
                        }
                    }
                    // Only the first row of the gate pass result set is read, and any further rows
                    // are ignored. Without this table the GetPass fields are left as the new model
                    // holds them.
                    if (ds.Tables.Count > 7 && ds.Tables[7].Rows.Count > 0)
                    {
                        DataRow dr = ds.Tables[7].Rows[0];
                        m_JobcardInvoice_Details.GetPass_Mechanic = Db.ToString(dr["Mechanic"]);
                        m_JobcardInvoice_Details.GetPass_CustomeName = Db.ToString(dr["CustomerName"]);
                        m_JobcardInvoice_Details.GetPass_BillNo = Db.ToString(dr["BillNo"]);
                        m_JobcardInvoice_Details.GetPass_BillDate = Db.ToString(dr["BillDate"]);
                        m_JobcardInvoice_Details.GetPass_JobCardNo = Db.ToString(dr["JobCardNo"]);
                        m_JobcardInvoice_Details.GetPass_GpNumber = Db.ToString(dr["GpNumber"]);
                        m_JobcardInvoice_Details.GetPass_GatePassDate = Db.ToString(dr["GatePassDate"]);
                        m_JobcardInvoice_Details.GetPass_Model = Db.ToString(dr["Model"]);
                        m_JobcardInvoice_Details.GetPass_RegNo = Db.ToString(dr["RegNo"]);
                     }

                    // Slab tax rows are added in result-set order to lstLabPartTax, with no part
                    // or labour split and no totals.
                    if (ds.Tables.Count > 8 && ds.Tables[8].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[8].Rows)
                        {
                            M_Jobcard_Slab_Invoice_Tax m_Jobcard_Slab_Invoice_Tax = new M_Jobcard_Slab_Invoice_Tax();
                            m_Jobcard_Slab_Invoice_Tax.TaxPercent = Db.ToDecimal(dr["tax_percent"]);
                            m_Jobcard_Slab_Invoice_Tax.TaxAmount = Db.ToDecimal(dr["tax_amount"]);
                            m_JobcardInvoice_Details.lstLabPartTax.Add(m_Jobcard_Slab_Invoice_Tax);
                        }
                    }

                    // Each complaint row becomes one Job_Card_Complaint carrying only its
                    // description text.
                    if (ds.Tables.Count > 9 && ds.Tables[9].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[9].Rows)
                        {
                            Job_Card_Complaint Job_Card_Compl = new Job_Card_Complaint();
                            Job_Card_Compl.compl_description = Db.ToString(dr["compl_description"]);
                            m_JobcardInvoice_Details.Job_Card_Compl.Add(Job_Card_Compl);
                        }
                    }

                    // Replaces the procedure's grand_total with the computed parts plus labour
                    // figure. If neither table had rows the result is 0.
                    m_JobcardInvoice_Details.GrandTotal = 0;
                    m_JobcardInvoice_Details.GrandTotal = Db.ToDecimal(grandtotal);
                    // A zero or negative computed total also zeroes RoundOff. An invoice with only
                    // free items, or only sublet and misc lines, ends with both GrandTotal and
                    // RoundOff at 0.
                    if (grandtotal <= 0)
                    {
                        m_JobcardInvoice_Details.RoundOff = 0;
                    }

                }

            }
            return m_JobcardInvoice_Details;
        }

        /// <summary>
        /// Sends the invoice and job card ids, the caller's context ids and the given PDF name to
        /// the update procedure. It returns whatever Db.Insert reports, with no checks or mapping
        /// in this method.
        /// </summary>
        public int UpdateInvoicePDF(M_JobcardInvoicePDF_Request request, string pdf_name)
        {

            DbParam[] parameters =
            {
                              new DbParam("@user_id", request.UserId, SqlDbType.Int),
                              new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                              new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                              new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                              new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int),
                              new DbParam("@jobcard_id", request.JobcardId, SqlDbType.Int),
                              new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar)
                              };
            return Db.Insert("usp_api_upd_service_invoice_pdf", parameters, true);
        }

        /// <summary>
        /// Returns null, leaving output untouched, when the first result set is missing or empty.
        /// When output is zero or negative, null is still returned but output is set. Otherwise
        /// every row of that same table becomes one transfer.
        /// </summary>
        public List<M_StockTransfer> GetStockTransfers(M_GetStockTransfer_Request request, ref int output)
        {
            List<M_StockTransfer> lstRets = null;
            DbParam[] parameters =
                          {
                              new DbParam("@user_id", request.UserId, SqlDbType.Int),
                              new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                              new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                              new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                              new DbParam("@grn_category_code", request.GRNCategoryCode, SqlDbType.VarChar),
                                   };
            DataSet ds = Db.GetDataSet("usp_api_service_get_stock_transfers", parameters);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The result code is read from the first row only. The same table also supplies
                // the transfer rows, so the loop below walks the row holding the result as well.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    lstRets = new List<M_StockTransfer>();
                    // Reused per row and overwritten before each use, so no value carries over
                    // between transfers.
                    string img = "";
                    foreach (DataRow res in ds.Tables[0].Rows)
                    {
                        M_StockTransfer lstRet = new M_StockTransfer();
                        lstRet.TransferId = Db.ToInteger(res["transfer_id"]);
                        lstRet.TransferNo = Db.ToString(res["transfer_no"]);
                        lstRet.TransferDate = Db.ToString(res["transfer_date"]);
                        lstRet.ChasisNo = Db.ToString(res["chasis_no"]);
                        lstRet.EngineNo = Db.ToString(res["eng_no"]);
                        lstRet.Color = Db.ToString(res["colour"]);
                        lstRet.ModelCode = Db.ToString(res["model_code"]);
                        lstRet.HSNCode = Db.ToString(res["hsn_code"]);
                        img = Db.ToString(res["model_image"]);
                        // An empty model_image falls back to the default image. Otherwise the file
                        // name is appended to the image path prefix with no separator added, so
                        // the prefix must already end where the name should begin. Example: a
                        // value of "m1.png" becomes ModelImageGetPath + "m1.png".
                        lstRet.ModelImage = (img != "" ? Common.Common.ModelImageGetPath + img : Common.Common.DefaultModelImage);
                        lstRet.SenderName= Db.ToString(res["sender_name"]);
                        lstRet.SenderCode = Db.ToString(res["sender_code"]);
                        lstRet.City = Db.ToString(res["city"]);
                        lstRet.District = Db.ToString(res["district"]);
                        lstRet.Village = Db.ToString(res["village"]);
                        lstRet.ContactNo = Db.ToString(res["contact_no"]);
                        lstRet.GSTNo = Db.ToString(res["gst_no"]);
                        lstRet.PDIHours = Db.ToInteger(res["pdi_hours"]);
                        lstRet.PDIDate = Db.ToString(res["pdi_date"]);
                        lstRets.Add(lstRet);
                    }
                }

            }

            return lstRets;

        }

        /// <summary>
        /// Sends the context and the ids of the files to remove in one call and returns Db.Insert's
        /// result as is.
        /// </summary>
        public int DeleteJocardFile(M_DeleteJobcardFileRequest request)
        {
            // Example: files with ids 4 and 9 are sent as "4,9". An empty Files list sends an
            // empty string. A null Files list makes the Select call throw before the procedure is
            // reached.
            DbParam[] parameters =
             {
                              new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                              new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                              new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                              new DbParam("@user_id", request.UserId, SqlDbType.Int),
                              new DbParam("@context", request.Context, SqlDbType.VarChar),
                              new DbParam("@context_id", request.ContextId, SqlDbType.Int),
                              new DbParam("@context_file_ids",string.Join(",",request.Files.Select(fl=>fl.FileId)), SqlDbType.VarChar),
                              new DbParam("@is_img",request.IsImage, SqlDbType.VarChar)
             };

            return Db.Insert("usp_api_service_delete_files", parameters, true);
        }

        /// <summary>
        /// Builds three DataTables for the claims, their labour lines and their parts, passes them
        /// as structured parameters and maps the per-claim results. Returns null when no result
        /// rows come back, even if output was set from the first table.
        /// </summary>
        public List<M_Save_Warranty_Claim_Response> SaveWarrantyClaim(M_Save_Warranty_Claim_Request request, ref int output)
        {
            List<M_Save_Warranty_Claim_Response> lstResponse = null;
            DataTable tblWarrantyClaim = new DataTable();
            try
            {
                // Rows.Add below fills columns by position, so this column order and the value
                // order in each Rows.Add call must match exactly. The layout must also fit
                // whatever table type the procedure expects for @tbl_warranty_claim.
                tblWarrantyClaim.Columns.AddRange(new DataColumn[]{
                    new DataColumn("sync_id", typeof(long)),
                    new DataColumn("claim_id", typeof(int)),
                    new DataColumn("claim_no", typeof(string)),
                    new DataColumn("jobcard_id", typeof(int)),
                    new DataColumn("claim_date", typeof(DateTime)),
                    new DataColumn("failure_type_id",typeof(int)),
                    new DataColumn("failure_operation_id",typeof(int)),
                    new DataColumn("complaint_date",typeof(DateTime)),
                    new DataColumn("repair_date",typeof(DateTime)),
                    new DataColumn("hours",typeof(int)),
                    new DataColumn("service_subtype_id",typeof(int)),
                    new DataColumn("complaint", typeof(string)),
                    new DataColumn("observation", typeof(string)),
                    new DataColumn("comments", typeof(string)),
                    new DataColumn("gw_reason_id", typeof(int)),
                    new DataColumn("gw_share_id", typeof(int))
                    });

                // Child table for labour lines, flat rather than nested. Each row repeats its
                // claim's SyncId and ClaimId, which are the only values in these tables that tie a
                // line to its claim.
                DataTable tblWarrantyClaimLabours = new DataTable();
                tblWarrantyClaimLabours.Columns.AddRange(new DataColumn[]{
                    new DataColumn("sync_id", typeof(long)),
                    new DataColumn("claim_id", typeof(int)),
                    new DataColumn("jobcard_job_id", typeof(int)),
                    new DataColumn("labour_id", typeof(int)),
                    new DataColumn("labour_amt", typeof(decimal)),
                    new DataColumn("defect_id", typeof(int)),
                    new DataColumn("identification_id", typeof(int)),
                    new DataColumn("charges",typeof(decimal))
                    });

                // Child table for part lines, built on the same positional and parent-key pattern
                // as the labour table. is_foc is passed through as a string.
                DataTable tblWarrantyClaimParts = new DataTable();
                tblWarrantyClaimParts.Columns.AddRange(new DataColumn[]{
                    new DataColumn("sync_id", typeof(long)),
                    new DataColumn("claim_id", typeof(int)),
                    new DataColumn("jobcard_part_id", typeof(int)),
                    new DataColumn("part_id", typeof(int)),
                    new DataColumn("qty", typeof(int)),
                    new DataColumn("defect_id", typeof(int)),
                    new DataColumn("identification_id", typeof(int)),
                    new DataColumn("is_foc",typeof(string))
                    });
                // A null ClaimList throws as soon as the loop starts. An empty list sends an empty
                // claim table to the procedure.
                foreach (M_Save_Warranty_Claim clm in request.ClaimList)
                {
                    // The three dates are converted from DD_MM_YYYY to the database format by
                    // Common.FormatDate before they enter the DateTime columns. WarrantyTypeId
                    // lands in failure_type_id purely by its position.
                    tblWarrantyClaim.Rows.Add(
                        clm.SyncId,
                        clm.ClaimId,
                        clm.ClaimNo,
                        clm.JobcardId,
                        Common.Common.FormatDate(clm.ClaimDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                        clm.WarrantyTypeId,
                        clm.FailureOperationId,
                        Common.Common.FormatDate(clm.ComplaintDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                        Common.Common.FormatDate(clm.RepairtDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                        clm.Hours,
                        clm.ServiceSubTypeId,
                        clm.Complaint,
                        clm.Observation,
                        clm.Comments,
                        clm.GWReasonId,
                        clm.GWShareId
                        );
                    // A null or empty LabourList adds no rows, so such a claim is sent with no
                    // labour lines rather than failing.
                    if (clm.LabourList != null && clm.LabourList.Any())
                    {
                        foreach (M_Save_Warranty_Claim_Labour lbr in clm.LabourList)
                        {
                            // Copies the parent claim's SyncId and ClaimId into each labour row so
                            // it stays attached to its claim in the flat table.
                            tblWarrantyClaimLabours.Rows.Add(
                                clm.SyncId,
                                clm.ClaimId,
                                lbr.JobcardJobId,
                                lbr.LabourId,
                                lbr.LabourAmt,
                                lbr.DefectId,
                                lbr.IdentificationId,
                                lbr.Charges
                                );
                        }
                    }
                    // The same null-or-empty guard as for labour applies to parts.
                    if (clm.PartList != null && clm.PartList.Any())
                    {
                        foreach (M_Save_Warranty_Claim_Part prt in clm.PartList)
                        {
                            tblWarrantyClaimParts.Rows.Add(
                                clm.SyncId,
                                clm.ClaimId,
                                prt.JobcardPartId,
                                prt.PartId,
                                prt.Qty,
                                prt.DefectId,
                                prt.IdentificationId,
                                prt.IsFOC
                                );
                        }
                    }
                }
                DbParam[] parameters = {
                           new DbParam("@user_id", request.UserId, SqlDbType.Int),
                            new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                            new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                            new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                            new DbParam("@tbl_warranty_claim",tblWarrantyClaim,SqlDbType.Structured),
                            new DbParam("@tbl_warranty_claim_labour",tblWarrantyClaimLabours,SqlDbType.Structured),
                             new DbParam("@tbl_warranty_claim_part",tblWarrantyClaimParts,SqlDbType.Structured),
                             new DbParam("@isPDIJobCard",request.isPDIJobCard, SqlDbType.Bit)
                            };
                // All claims and their child lines go to the procedure in this single call.
                System.Data.DataSet ds = Db.GetDataSet("usp_api_service_save_warranty_claim", parameters);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // The overall return code comes from retval in the first row of the first
                    // table. It is set even when no per-claim rows follow.
                    output = Db.ToInteger(ds.Tables[0].Rows[0]["retval"]);
                    // One response is built per row in the second table. SyncId is echoed back so
                    // the caller can match each result to the claim it sent.
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        lstResponse = new List<M_Save_Warranty_Claim_Response>();
                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {
                            M_Save_Warranty_Claim_Response lstRet = new M_Save_Warranty_Claim_Response();
                            lstRet.SyncId = Db.ToLong(dr["sync_id"]);
                            lstRet.ClaimId = Db.ToInteger(dr["claim_id"]);
                            lstRet.JobcardId = Db.ToInteger(dr["jobcard_id"]);
                            lstRet.ClaimNo = Db.ToString(dr["claim_no"]);
                            lstRet.Status = Db.ToInteger(dr["status"]);
                            lstRet.Message = Db.ToString(dr["message"]);
                            lstResponse.Add(lstRet);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows the exception unchanged, keeping its stack trace. Nothing is logged or
                // cleaned up here, and output may already have been set.
                throw;
            }


            return lstResponse;
        }

    }
}

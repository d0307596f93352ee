/*
 * Loads sales invoice and sale certificate data for PDF output, records the generated PDF names,
 * and saves and lists stock transfers and their invoices, each through one stored procedure call
 * on Db. The two detail readers share a pattern: they read a header row, copy its result code, PDF
 * name and dealer email into ref arguments, and fill the model only when that code is positive.
 * The invoice reader also walks up to four more result sets by position, which gives line items,
 * misc charges, HSN/SAC tax rows and insurance. It keeps running totals as it goes. The stock
 * transfer methods pass flat parameters, plus one table-valued parameter when saving.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Builds the invoice model from the result sets of usp_api_get_invoice_dtl, which are read
        /// by index. The ref arguments are set whenever a header row exists, so callers can read
        /// output, pdf_name and email even when the method returns null.
        /// </summary>
        public M_SalesInvoice_Details GeSalesInvoiceDetails(M_GetSalesInvoicePDF request, ref int output, ref string pdf_name, ref string email)
        {
            // Stays null unless the header row reports a positive result, and null is what the
            // caller receives in every failure case.
            M_SalesInvoice_Details data = null;

            // The fetch sends no branch, only user, dealer, company and invoice ids.
            DbParam[] p = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@invoice_id", request.SaleInvoiceId, SqlDbType.Int)
            };

            // Table 0 is the single header row and table 1 holds the line items. Tables 2, 3 and 4
            // hold misc charges, HSN/SAC tax rows and insurance, and each of those three is
            // checked for existence before use. Table 1 has no such check.
            DataSet ds = Db.GetDataSet("usp_api_get_invoice_dtl", p);

            // With no DataSet, no tables or an empty header table, none of the ref arguments are
            // touched and the method returns null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];

                // These three are assigned before output is tested, so a zero or negative result
                // still hands the PDF name and email back to the caller.
                output = Db.ToInteger(row["result"]);
                pdf_name = Db.ToString(row["pdf_name"]);
                email = Db.ToString(row["dealer_email"]);

                // Any result of zero or below leaves data null. Only a positive code causes the
                // rest of the result sets to be read.
                if (output > 0)
                {
                    #region SET PROPERTIES...
                    data = new M_SalesInvoice_Details();
                    // This holds the same column value as the pdf_name ref argument.
                    data.PDFName = Db.ToString(row["pdf_name"]);

                    #region COMPANY...
                    data.DealerName = Db.ToString(row["dealer_name"]);
                    data.DealerDescription = Db.ToString(row["dealer_description"]);
                    data.DealerGST = Db.ToString(row["dealer_gst"]);
                    data.DealerAddress = Db.ToString(row["dealer_address"]);
                    data.DealerLocation = Db.ToString(row["dealer_location"]);
                    data.BranchLocation = Db.ToString(row["branch_location"]);
                    data.DealerPincode = Db.ToString(row["dealer_pincode"]);
                    data.DealerPhoneNo = Db.ToString(row["dealer_phone"]);
                    data.DealerEmail = Db.ToString(row["dealer_email"]);
                    #endregion

                    #region INVOICE...
                    data.InvoiceNo = Db.ToString(row["doc_no"]);
                    data.InvoiceDate = Db.ToString(row["doc_date"]);
                    data.CustomerName = Db.ToString(row["cust_name"]);
                    data.FatherName = Db.ToString(row["father_name"]);
                    data.CustomerPhoneNo = Db.ToString(row["cust_phno"]);
                    data.CustomerAddress = Db.ToString(row["cust_address"]);
                    data.CustomerDistrict = Db.ToString(row["cust_district"]);
                    data.CustomerTehsil = Db.ToString(row["cust_tehsil"]);
                    data.CustomerVillage = Db.ToString(row["cust_village"]);
                    data.MOP = Db.ToString(row["mop"]);
                    data.HypothecatedLocation = Db.ToString(row["finanace_location"]);
                    data.HypothecatedTo = Db.ToString(row["hypothecated_to"]);
                    // GrandTotal starts as the stored grand_total and is later raised by the
                    // insurance total, when insurance rows exist.
                    data.RoundOff = Db.ToDecimal(row["round_off"]);
                    data.GrandTotal = Db.ToDecimal(row["grand_total"]);
                    data.CreatedBy = Db.ToString(row["created_by"]);
                    data.Date = Db.ToString(row["curr_date"]);
                    data.Time = Db.ToString(row["curr_time"]);
                    data.TNC = Db.ToString(row["tnc"]);
                    data.CustomerGstIn = Db.ToString(row["CustomerGstIn"]);
                    #endregion

                    #region TRACTOR...
                    // These are running sums over the tractor rows. They are written to the model
                    // only when at least one such row exists.
                    int tr_qty = 0;
                    decimal tr_price = 0, tr_totalAmt = 0, tr_discount = 0, tr_catx = 0, tr_satx = 0, tr_iatx = 0, tr_taxable=0;

                    // The filter takes only rows of type 'TR'; every other row is handled under
                    // accessories below.
                    DataRow[] trdr = ds.Tables[1].Select("material_type = 'TR'");
                    // DataTable.Select returns an empty array, not null, when nothing matches. In
                    // that case the TR_Total_* properties keep whatever defaults the model gives
                    // them.
                    if (trdr != null && trdr.Any())
                    {
                        foreach (DataRow tr_row in trdr)
                        {
                            // Each matching row becomes one entry in Materials, with chassis,
                            // engine and serial numbers that the accessory entries do not carry.
                            M_Sales_invoice_Material trData = new M_Sales_invoice_Material();
                            trData.ModelCode = Db.ToString(tr_row["model_code"]);
                            trData.MaterialCode = Db.ToString(tr_row["material_code"]);
                            trData.MaterialName = Db.ToString(tr_row["material_name"]);
                            trData.ChasisNo = Db.ToString(tr_row["chasis_no"]);
                            trData.EngineNo = Db.ToString(tr_row["eng_no"]);
                            trData.SerialNo = Db.ToString(tr_row["serial_no"]);
                            trData.HSNCode = Db.ToString(tr_row["hsn_code"]);
                            trData.Qty = Db.ToInteger(tr_row["qty"]);
                            trData.SellPrice = Db.ToDecimal(tr_row["sale_price"]);
                            trData.Total = Db.ToDecimal(tr_row["net_amount"]);
                            trData.Discount = Db.ToDecimal(tr_row["discount"]);
                            trData.Taxable = Db.ToDecimal(tr_row["taxable_amount"]);
                            trData.CGSTRate = Db.ToDecimal(tr_row["cgst_rate"]);
                            trData.SGSTRate = Db.ToDecimal(tr_row["sgst_rate"]);
                            trData.IGSTRate = Db.ToDecimal(tr_row["igst_rate"]);
                            trData.CGSTAmount = Db.ToDecimal(tr_row["cgst_amount"]);
                            trData.SGSTAmount = Db.ToDecimal(tr_row["sgst_amount"]);
                            trData.IGSTAmount = Db.ToDecimal(tr_row["igst_amount"]);

                            // Each column is summed on its own, with no weighting by quantity. Two
                            // rows with qty 2 and sale_price 100 give tr_qty 4 and tr_price 200.
                            tr_qty += trData.Qty;
                            tr_price += trData.SellPrice;
                            tr_totalAmt += trData.Total;
                            tr_discount += trData.Discount;
                            tr_taxable += trData.Taxable;
                            tr_catx += trData.CGSTAmount;
                            tr_satx += trData.SGSTAmount;
                            tr_iatx += trData.IGSTAmount;
                            data.Materials.Add(trData);
                        }

                        // Copying the totals inside this branch means an invoice with no tractor
                        // rows never overwrites the model's totals.
                        data.TR_Total_Qty = tr_qty;
                        data.TR_Total_SellPrice = tr_price;
                        data.TR_Total_Amount = tr_totalAmt;
                        data.TR_Total_Discount = tr_discount;
                        data.TR_Total_Taxable = tr_taxable;
                        data.TR_Total_CGST = tr_catx;
                        data.TR_Total_SGST = tr_satx;
                        data.TR_Total_IGST = tr_iatx;
                    }
                    #endregion

                    #region ACCESSORIES...
                    // These sums mirror the tractor sums but cover the accessory rows.
                    int acc_qty = 0;
                    decimal acc_price = 0, acc_totalAmt = 0, acc_discount = 0, acc_catx = 0, acc_satx = 0, acc_iatx = 0, acc_taxable=0;

                    // Every row that is not 'TR' lands here, so 'AP' and 'ACM' rows are listed
                    // and totalled only in Accessories.
                    DataRow[] accdr = ds.Tables[1].Select("material_type <> 'TR'");
                    // An empty selection leaves Accessories empty and the ACC_Total_* properties
                    // at their defaults.
                    if (accdr != null && accdr.Any())
                    {
                        foreach (DataRow acc_row in accdr)
                        {
                            // The accessory model gets name, HSN code, quantity, prices and tax
                            // columns only, with no model, chassis or engine fields.
                            M_Sales_invoice_Accessory trData = new M_Sales_invoice_Accessory();
                            trData.MaterialName = Db.ToString(acc_row["material_name"]);
                            trData.HSNCode = Db.ToString(acc_row["hsn_code"]);
                            trData.Qty = Db.ToInteger(acc_row["qty"]);
                            trData.SellPrice = Db.ToDecimal(acc_row["sale_price"]);
                            trData.Total = Db.ToDecimal(acc_row["net_amount"]);
                            trData.Discount = Db.ToDecimal(acc_row["discount"]);
                            trData.Taxable = Db.ToDecimal(acc_row["taxable_amount"]);
                            trData.CGSTRate = Db.ToDecimal(acc_row["cgst_rate"]);
                            trData.SGSTRate = Db.ToDecimal(acc_row["sgst_rate"]);
                            trData.IGSTRate = Db.ToDecimal(acc_row["igst_rate"]);
                            trData.CGSTAmount = Db.ToDecimal(acc_row["cgst_amount"]);
                            trData.SGSTAmount = Db.ToDecimal(acc_row["sgst_amount"]);
                            trData.IGSTAmount = Db.ToDecimal(acc_row["igst_amount"]);

                            // Each value is summed per column exactly as for tractors, so
                            // acc_price is the plain sum of sale_price across rows.
                            acc_qty += trData.Qty;
                            acc_price += trData.SellPrice;
                            acc_totalAmt += trData.Total;
                            acc_discount += trData.Discount;
                            acc_taxable += trData.Taxable;
                            acc_catx += trData.CGSTAmount;
                            acc_satx += trData.SGSTAmount;
                            acc_iatx += trData.IGSTAmount;
                            data.Accessories.Add(trData);
                        }

                        data.ACC_Total_Qty = acc_qty;
                        data.ACC_Total_SellPrice = acc_price;
                        data.ACC_Total_Amount = acc_totalAmt;
                        data.ACC_Total_Discount = acc_discount;
                        data.ACC_Total_Taxable = acc_taxable;
                        data.ACC_Total_CGST = acc_catx;
                        data.ACC_Total_SGST = acc_satx;
                        data.ACC_Total_IGST = acc_iatx;
                    }
                    #endregion

                    #region MISC...
                    // Misc charges carry no quantity, so there is no count total here.
                    decimal misc_price = 0, misc_totalAmt = 0, misc_discount = 0, misc_catx = 0, misc_satx = 0, misc_iatx = 0, misc_taxable=0;

                    // The count check means a procedure that returns only two tables still yields
                    // a valid model with no misc entries.
                    if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                    {
                        foreach (DataRow misc_row in ds.Tables[2].Rows)
                        {
                            M_Sales_invoice_Misc miscData = new M_Sales_invoice_Misc();
                            miscData.MiscName = Db.ToString(misc_row["misc_name"]);
                            // Price and Taxable both come from chargable_amount, and Discount
                            // comes from charge_amount. A row with chargable_amount 500 and
                            // charge_amount 50 gives Price 500, Taxable 500 and Discount 50.
                            miscData.Price = Db.ToDecimal(misc_row["chargable_amount"]);
                            miscData.Discount = Db.ToDecimal(misc_row["charge_amount"]);
                            miscData.Taxable = Db.ToDecimal(misc_row["chargable_amount"]);
                            miscData.CGSTRate = Db.ToDecimal(misc_row["cgst_rate"]);
                            miscData.SGSTRate = Db.ToDecimal(misc_row["sgst_rate"]);
                            miscData.IGSTRate = Db.ToDecimal(misc_row["igst_rate"]);
                            miscData.CGSTAmount = Db.ToDecimal(misc_row["cgst_amount"]);
                            miscData.SGSTAmount = Db.ToDecimal(misc_row["sgst_amount"]);
                            miscData.IGSTAmount = Db.ToDecimal(misc_row["igst_amount"]);
                            miscData.Total = Db.ToDecimal(misc_row["net_amount"]);

                            // misc_price and misc_taxable add up the same column, so their totals
                            // are always equal.
                            misc_price += miscData.Price;
                            misc_totalAmt += miscData.Total;
                            misc_discount += miscData.Discount;
                            misc_catx += miscData.CGSTAmount;
                            misc_taxable += miscData.Taxable;
                            misc_satx += miscData.SGSTAmount;
                            misc_iatx += miscData.IGSTAmount;
                            data.Miscs.Add(miscData);
                        }

                        data.MISC_Total_Price = misc_price;
                        data.MISC_Total_Discount = misc_discount;
                        data.MISC_Total_Taxable = misc_taxable;
                        data.MISC_Total_CGST = misc_catx;
                        data.MISC_Total_SGST = misc_satx;
                        data.MISC_Total_IGST = misc_iatx;
                        data.MISC_Total_Amount = misc_totalAmt;
                    }
                    #endregion

                    #region TAX...
                    // Only tax_amount is summed. The CGST and SGST amounts of these rows are
                    // copied onto each entry but are not added into HsnSacTax.
                    decimal taxAmount = 0;
                    if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
                    {
                        // Serial numbers follow the order in which the procedure returns the rows
                        // and start at 1, so three rows get 1, 2 and 3.
                        int srlNo = 1;
                        foreach (DataRow txrow in ds.Tables[3].Rows)
                        {
                            M_Sales_invoice_HsnSac tax = new M_Sales_invoice_HsnSac();
                            tax.SrlNo = srlNo;
                            tax.HsnSac = Db.ToString(txrow["hsn_sac"]);
                            tax.Taxable = Db.ToDecimal(txrow["taxable_amount"]);
                            tax.CGSTRate = Db.ToDecimal(txrow["cgst_rate"]);
                            tax.SGSTRate = Db.ToDecimal(txrow["sgst_rate"]);
                            tax.CGSTAmount = Db.ToDecimal(txrow["cgst_amount"]);
                            tax.SGSTAmount = Db.ToDecimal(txrow["sgst_amount"]);
                            tax.TaxAmount = Db.ToDecimal(txrow["tax_amount"]);
                            taxAmount += tax.TaxAmount;
                            data.HsnSacs.Add(tax);
                            srlNo += 1;
                        }

                        // HsnSacTax is set only when tax rows exist, so with no rows it keeps the
                        // model default.
                        data.HsnSacTax = taxAmount;
                    }
                    #endregion

                    #region INSURANCE...
                    // Insurance rows are optional. When table 4 is missing or empty, InsuranceList
                    // stays empty and GrandTotal stays as read from the header.
                    if (ds.Tables.Count > 4 && ds.Tables[4].Rows.Count > 0)
                    {
                        decimal totalInsuranceAmount = 0;
                        foreach (DataRow insrow in ds.Tables[4].Rows)
                        {
                            Insurance insurance = new Insurance();
                            // The comparison is exact. Convert.ToString turns DBNull into an empty
                            // string, so a null flag, "y" or any other value goes down the
                            // dealer-policy branch.
                            if (Convert.ToString(insrow["is_external_insurance"]) == "Y")
                            {
                                // An external policy keeps only its policy code. Names and
                                // coverage are null, the premium and tax figures are zero, and
                                // PriceWithTax and ServiceTaxAmount are not assigned here.
                                insurance.InsurerName = null;
                                insurance.PolicyCode = Db.ToString(insrow["external_policy_code"]);
                                insurance.ProductName = null;
                                insurance.CoverageType = null;
                                insurance.PremiumFlatFee = 0;
                                insurance.PremiumRatePercent = 0;
                                insurance.ServiceTaxPercent = 0;
                                insurance.IsExternal = 'Y';
                            }
                            else
                            {
                                insurance.InsurerName = Db.ToString(insrow["insurer_name"]);
                                insurance.ProductName = Db.ToString(insrow["product_name"]);
                                insurance.PolicyCode = Db.ToString(insrow["dealer_policy_code"]);
                                insurance.CoverageType = Db.ToString(insrow["coverage_type"]);
                                insurance.PremiumFlatFee = Db.ToDecimal(insrow["premium_flat_fee"]);
                                insurance.PremiumRatePercent = Db.ToDecimal(insrow["premium_rate_percent"]);
                                insurance.ServiceTaxPercent = Db.ToDecimal(insrow["service_tax_percent"]);
                                insurance.PriceWithTax = Db.ToDecimal(insrow["total_price"]);
                                insurance.IsExternal = 'N';
                                // The tax is worked from the flat fee alone, not from the rate
                                // percent. A flat fee of 1000 at 18 percent gives 1000 * 18 / 100
                                // = 180.
                                insurance.ServiceTaxAmount = insurance.PremiumFlatFee * insurance.ServiceTaxPercent / 100;
                            }
                            // total_price is added for external and dealer rows alike, even though
                            // external rows never copy it into PriceWithTax.
                            totalInsuranceAmount += Db.ToDecimal(insrow["total_price"]);
                            data.InsuranceList.Add(insurance);
                        }

                        // Both values are increased rather than replaced. A grand_total of 500000
                        // with insurance rows worth 12000 ends as 512000.
                        data.InsuranceTotalAmount += totalInsuranceAmount;
                        data.GrandTotal += totalInsuranceAmount;
                    }
                    #endregion

                    #endregion
                }
            }

            // The result is null when there is no header row or the result code is not positive.
            // Otherwise it is the filled model.
            return data;
        }

        /// <summary>
        /// Stores the file name of a generated invoice PDF against the invoice and returns what
        /// Db.Insert reports. Unlike the invoice fetch, this call also sends the branch id.
        /// </summary>
        public int UpdateSalesInvoicePDF(M_GetSalesInvoicePDF request, string pdf_name)
        {
            DbParam[] p = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@invoice_id", request.SaleInvoiceId, SqlDbType.Int),
                new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar),
            };

            return Db.Insert("usp_api_upd_sale_invoice_pdf", p, true);
        }

        /// <summary>
        /// Follows the same header-row and ref-argument pattern as the invoice reader, but reads
        /// only table 0. A certificate has no line items, totals or insurance, and every field is
        /// copied as a string.
        /// </summary>
        public M_SalesCertificate_Details GeSalesCertificateDetails(M_GetSalesInvoicePDF request, ref int output, ref string pdf_name, ref string email)
        {
            // Null is returned unless the header row gives a positive result.
            M_SalesCertificate_Details data = null;

            DbParam[] p = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@invoice_id", request.SaleInvoiceId, SqlDbType.Int)
            };

            // Only the first row of the first result set is used. Any further tables or rows the
            // procedure returns are ignored.
            DataSet ds = Db.GetDataSet("usp_api_get_sale_certificate_dtl", p);

            // If there is no header row, output, pdf_name and email keep whatever values the
            // caller passed in.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];

                // As in the invoice reader, these are written before the result is checked, so a
                // failing result still passes the name and email out.
                output = Db.ToInteger(row["result"]);
                pdf_name = Db.ToString(row["pdf_name"]);
                email = Db.ToString(row["dealer_email"]);

                if (output > 0)
                {
                    #region SET PROPERTIES...
                    data = new M_SalesCertificate_Details();
                    data.PDFName = Db.ToString(row["pdf_name"]);

                    #region COMPANY...
                    data.DealerName = Db.ToString(row["dealer_name"]);
                    data.DealerDescription = Db.ToString(row["dealer_description"]);
                    data.DealerGST = Db.ToString(row["dealer_gst"]);
                    data.DealerAddress = Db.ToString(row["dealer_address"]);
                    data.DealerLocation = Db.ToString(row["dealer_location"]);
                    data.DealerPincode = Db.ToString(row["dealer_pincode"]);
                    data.DealerPhoneNo = Db.ToString(row["dealer_phone"]);
                    data.DealerEmail = Db.ToString(row["dealer_email"]);
                    #endregion

                    #region INVOICE...
                    data.InvoiceNo = Db.ToString(row["doc_no"]);
                    data.InvoiceDate = Db.ToString(row["doc_date"]);
                    data.CustomerName = Db.ToString(row["cust_name"]);
                    data.FatherName = Db.ToString(row["father_name"]);
                    data.CustomerPhoneNo = Db.ToString(row["cust_phno"]);
                    data.CustomerAddress = Db.ToString(row["cust_address"]);
                    data.CustomerDistrict = Db.ToString(row["cust_district"]);
                    data.CustomerTehsil = Db.ToString(row["cust_tehsil"]);
                    data.CustomerVillage = Db.ToString(row["cust_village"]);
                    data.CustomerTemp = Db.ToString(row["cust_temp"]);
                    data.HypothecatedTo = Db.ToString(row["hypothecated_to"]);
                    // Location is filled from the finanace_location column, which the invoice
                    // reader stores as HypothecatedLocation.
                    data.Location = Db.ToString(row["finanace_location"]);
                    data.VehicleClass = Db.ToString(row["vehicle_class"]);
                    data.MakeName = Db.ToString(row["make_name"]);
                    data.ChasisNo = Db.ToString(row["chasis_no"]);
                    data.EngineNo = Db.ToString(row["eng_no"]);
                    data.MaterialDescription = Db.ToString(row["description"]);
                    // Capacity, weights, cylinders, year and month are all kept as strings, so
                    // their formatting is whatever the procedure returns.
                    data.HPCubicCapacity = Db.ToString(row["hp_cubic_capacity"]);
                    data.FuelUsed = Db.ToString(row["fuel_used"]);
                    data.Cylinders = Db.ToString(row["cylinders"]);
                    data.Year = Db.ToString(row["mfg_year"]);
                    data.Month = Db.ToString(row["mfg_mon"]);
                    data.SeatCapacity = Db.ToString(row["seat_capacity"]);
                    data.UnladenWeight = Db.ToString(row["unladen_weight"]);
                    data.FrontAxle = Db.ToString(row["front_axle"]);
                    data.RearAxle = Db.ToString(row["rear_axle"]);
                    data.OtherAxle = Db.ToString(row["other_axle"]);
                    data.TandemAxle = Db.ToString(row["tandem_axle"]);
                    data.BodyColor = Db.ToString(row["body_color"]);
                    data.GrossWeight = Db.ToString(row["gross_weight"]);
                    data.BodyType = Db.ToString(row["body_type"]);
                    data.Date = Db.ToString(row["curr_date"]);
                    data.Time = Db.ToString(row["curr_time"]);
                    data.CreatedBy = Db.ToString(row["created_by"]);
                    #endregion

                    #endregion
                }
            }

            // The result is null when there is no header row or the result code is zero or
            // negative.
            return data;
        }

        /// <summary>
        /// Records the certificate PDF name. This call sends no branch id, whereas the invoice
        /// update does.
        /// </summary>
        public int UpdateSalesCertificatePDF(M_GetSalesInvoicePDF request, string pdf_name)
        {
            DbParam[] p = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@invoice_id", request.SaleInvoiceId, SqlDbType.Int),
                new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar),
            };

            return Db.Insert("usp_api_upd_sale_certificate_pdf", p, true);
        }

        /// <summary>
        /// Saves a stock transfer together with its OE items. The items are packed into a
        /// table-valued parameter, and the method returns the result code from the first row, or 0
        /// when no row comes back.
        /// </summary>
        public int SaveStockTransferWithOE(M_SaveStockTransfer request)
        {
            int response = 0;

            // Rows.Add below passes values by position, so its argument order has to follow the
            // order of the columns declared here.
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new[] {
                new DataColumn("make_group_id", typeof(int)),
                new DataColumn("make_id", typeof(int)),
                new DataColumn("tyre_type_id", typeof(int)),
                new DataColumn("serial_no", typeof(string)),
                new DataColumn("specification", typeof(string)),
            });

            // When OEItems is null or empty the table is still sent, just with no rows, so the
            // procedure always receives the @oe_items parameter.
            if (request.OEItems != null && request.OEItems.Any())
            {
                foreach (M_OE_Item a in request.OEItems)
                {
                    // GroupId goes into make_group_id. Each item becomes one row, and duplicate
                    // items are passed through as separate rows.
                    dt.Rows.Add(a.GroupId, a.MakeId, a.TyreTypeId, a.SerialNo, a.Specification);
                }
            }

            DbParam[] params_w = new DbParam[]
            {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@to_dealer_id", request.ToDealerId, SqlDbType.Int),
                    new DbParam("@from_branch_id", request.FromBranchId, SqlDbType.Int),
                    new DbParam("@to_branch_id", request.ToBranchId, SqlDbType.Int),
                    new DbParam("@deliverydate", request.DeliveryDate, SqlDbType.DateTime),
                    new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar),
                    new DbParam("@colour", request.Colour, SqlDbType.VarChar),
                    new DbParam("@engine_no", request.EngineNo, SqlDbType.VarChar),
                    new DbParam("@material_code", request.Material, SqlDbType.VarChar),
                    new DbParam("@oe_items", dt, SqlDbType.Structured)
            };

            // A procedure name ending in _get is called through GetDataSet so the save can return
            // its result row.
            DataSet ds = Db.GetDataSet("usp_api_save_stock_transfer_with_oe_get", params_w);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Convert.ToInt32 throws on DBNull, so a returned row has to carry a non-null
                // result. The value 0 is kept only when no row comes back at all.
                response = Convert.ToInt32(ds.Tables[0].Rows[0]["result"]);
            }

            return response;
        }

        /// <summary>
        /// Lists stock transfers in a date range for a user, branch, dealer and company. The result
        /// is always a list, empty rather than null when the procedure returns nothing.
        /// </summary>
        public List<M_GetStockTransfersResponse> GetStockTransfers(M_Get_StockTransfer_Request request)
        {
            List<M_GetStockTransfersResponse> data = new List<M_GetStockTransfersResponse>();

            DbParam[] p = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", request.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", request.ToDate, SqlDbType.DateTime),
            };

            DataSet ds = Db.GetDataSet("usp_api_get_stock_transfers", p);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // This is declared outside the loop and overwritten on every row before it is
                // used, so no value carries over from one row to the next.
                string modelImage = "";
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    M_GetStockTransfersResponse response = new M_GetStockTransfersResponse();
                    response.StockTransferId = Convert.ToInt32(row["trn_outward_id"]);
                    response.ToDealerName = Convert.ToString(row["owner_name"]);
                    // The village and district are joined with a comma. "A" and "B" give "A, B",
                    // and two nulls still give ", " because Convert.ToString maps DBNull to an
                    // empty string.
                    response.ToDealerLocation = Convert.ToString(row["villagename"]) + ", " + Convert.ToString(row["districtname"]);
                    response.ToDealerCode = Convert.ToString(row["dealer_code"]);
                    response.ToDealerContactNo = Convert.ToString(row["contact_no"]);
                    response.DeliveryNo = Convert.ToString(row["delivery_number"]);
                    response.ToDeliveryDate = Convert.ToString(row["date_delivered"]);
                    response.DeliveryStatus = Convert.ToString(row["delivery_status"]);
                    response.TractorModel = Convert.ToString(row["model_name"]);
                    response.TractorColor = Convert.ToString(row["colour"]);
                    response.TractorChasisNo = Convert.ToString(row["chasis_no"]);
                    response.TractorEngineNo = Convert.ToString(row["eng_no"]);
                    response.TINNo = Convert.ToString(row["tin_no"]);
                    response.GSTNo = Convert.ToString(row["gst_no"]);
                    modelImage = Db.ToString(row["model_image"]);
                    // An empty image name falls back to the default image. Otherwise the stored
                    // name is appended to the image path, so "m1.png" becomes ModelImageGetPath
                    // followed by "m1.png".
                    response.ModelImage = (modelImage != "") ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage;
                    response.InvoiceNo = Convert.ToString(row["invoice_no"]);
                    response.InvoiceIsPerforma = Convert.ToString(row["is_performa"]);
                    response.InvoiceDate = Convert.ToString(row["invoice_date"]);
                    // The Convert.ToInt32 and Convert.ToDecimal calls on this row throw on DBNull.
                    // Each such column has to come back non-null, or the whole call fails for
                    // every row.
                    response.InvoiceTaxId = Convert.ToInt32(row["tax_id"]);
                    response.InvoiceTaxAmount = Convert.ToDecimal(row["tax_amount"]);
                    response.InvoiceDiscountValue = Convert.ToDecimal(row["discount_value"]);
                    response.InvoiceDiscount = Convert.ToDecimal(row["discount"]);
                    response.InvoiceIsFixed = Convert.ToString(row["discount_type"]);
                    response.InvoiceNetAmount = Convert.ToDecimal(row["line_net_amount"]);
                    response.InvoiceAadharNumber = Convert.ToString(row["aadhar_number"]);
                    // The invoice id lets a caller tell whether this transfer already has an
                    // invoice before calling SaveStockTransferInvoice with it.
                    response.InvoiceId = Convert.ToInt32(row["trn_sale_invoice_id"]);
                    data.Add(response);
                }
            }

            return data;
        }

        /// <summary>
        /// Creates or updates the invoice for one stock transfer and returns a DBResponse carrying
        /// the status code and the PrvInvoiceDate column.
        /// </summary>
        public DBResponse SaveStockTransferInvoice(M_GenerateInvoiceStockTransfer request)
        {
            // If no usable row comes back, the caller receives this object with its default
            // values.
            DBResponse ret = new DBResponse();
            DbParam[] p = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@stock_transfer_id", request.StockTransferId, SqlDbType.Int),
                new DbParam("@invoice_date", request.InvoiceDate, SqlDbType.DateTime),
                new DbParam("@is_performa", request.IsPerforma, SqlDbType.VarChar),
                new DbParam("@tax_id", request.TaxId, SqlDbType.Int),
                new DbParam("@tax_amount", request.TaxAmount, SqlDbType.Decimal),
                new DbParam("@discount_value", request.DiscountValue, SqlDbType.Decimal),
                new DbParam("@discount", request.Discount, SqlDbType.Decimal),
                new DbParam("@discount_type", request.IsFixed, SqlDbType.VarChar),
                new DbParam("@net_amount", request.NetAmount, SqlDbType.Decimal),
                new DbParam("@aadhar_number", request.aadhar_number, SqlDbType.VarChar),
                new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int),
            };

            // One result row is expected, holding result and PrvInvoiceDate.
            DataSet ds = Db.GetDataSet("usp_api_save_stock_transfer_invoice_get", p);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                // A null result leaves both StatusId and Date at their defaults instead of
                // throwing in the conversion below.
                if (row != null && !DBNull.Value.Equals(row["result"]))
                {
                    Convert.ToInt32(row["result"]);
                    ret.StatusId = Convert.ToInt32(row["result"]);
                    // This reads the PrvInvoiceDate column as text, and Convert.ToString turns a
                    // DBNull there into an empty string.
                    ret.Date = Convert.ToString(row["PrvInvoiceDate"]);
                }
            }

            // StatusId is exactly the procedure's result code, and the method does no
            // interpretation of its own.
            return ret;
        }
    }
}

/*
 * Loads the data needed to print a sale order and a sales invoice by calling a stored procedure
 * for each, then copies the returned result sets into response models. Both methods send ids as
 * Int parameters through Db.GetDataSet. They treat the first row of the first table as a header
 * carrying a result code, a PDF name and the dealer email, and return these three through ref
 * parameters before checking the code. A response object is built only when the result code is
 * positive. Line tables are then mapped row by row, and their totals are summed here in code
 * rather than read from the procedure. The invoice method splits its second table into 'IM' rows
 * and all other rows, reads misc charges from the third table and an HSN/SAC tax summary from the
 * fourth, and reuses one set of accumulators that it zeroes between sections.
 */
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System.Data;
using System.Linq;
using System.Web;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Returns null when the data set is missing, has no tables, has no header row, or has a
        /// result code of zero or less. If no header row arrives, output, pdf_name and email are
        /// not assigned, so the caller keeps whatever it passed in.
        /// </summary>
        public M_SaleOrder_Details GetSaleOrderDetailsFM(M_GetSaleOrderPDF request, ref int output, ref string pdf_name, ref string email)
        {
            M_SaleOrder_Details response = null;
            // The array length must equal the number of parameters filled below, because every
            // slot is passed to the procedure.
            DbParam[] param = new DbParam[5];

            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            param[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            // The sale order id is sent under the name @sale_term_id, which the procedure expects.
            param[4] = new DbParam("@sale_term_id", request.SaleOrderId, SqlDbType.Int);

            DataSet dataSet = Db.GetDataSet("usp_api_get_sale_term_dtl_fm", param);

            // Only the first table is required; the material table is checked separately further
            // down.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                DataRow row = dataSet.Tables[0].Rows[0];
                // The three ref values are set before the result check, so a caller that gets a
                // null response can still read the result code, PDF name and email.
                output = Db.ToInteger(row["result"]);
                pdf_name = Db.ToString(row["pdf_name"]);
                email = Db.ToString(row["dealer_email"]);
                // A result code of zero or less means no response is built and null is returned.
                if (output > 0)
                {
                    response = new M_SaleOrder_Details();

                    // PDFName is read from the same column as the pdf_name ref value, so both
                    // always match.
                    response.PDFName = Db.ToString(row["pdf_name"]);
                    response.DealerName = Db.ToString(row["dealer_name"]);
                    response.DealerGST = Db.ToString(row["dealer_gst"]);
                    response.DealerAddress = Db.ToString(row["dealer_address"]);
                    response.DealerLocation = Db.ToString(row["dealer_location"]);
                    response.BranchLocation = Db.ToString(row["branch_location"]);
                    response.DealerPincode = Db.ToString(row["dealer_pincode"]);
                    response.DealerPhoneNo = Db.ToString(row["dealer_phone"]);
                    response.DealerEmail = Db.ToString(row["dealer_email"]);
                    response.EnquiryNo = Db.ToString(row["enquiry_no"]);
                    response.EnquiryDate = Db.ToString(row["enquiry_date"]);
                    response.SaleOrderNo = Db.ToString(row["doc_no"]);
                    response.SaleOrderDate = Db.ToString(row["doc_date"]);
                    response.CustomerName = Db.ToString(row["cust_name"]);
                    response.FatherName = Db.ToString(row["father_name"]);
                    response.CustomerPhoneNo = Db.ToString(row["cust_phno"]);
                    response.CustomerAddress = Db.ToString(row["cust_address"]);
                    response.CustomerAddress2 = Db.ToString(row["cust_address_2"]);
                    response.CustomerVillage = Db.ToString(row["cust_village"]);
                    response.CustomerTehsil = Db.ToString(row["cust_tehsil"]);
                    response.CustomerDistrict = Db.ToString(row["cust_district"]);
                    response.PayMode = Db.ToString(row["pay_mode"]);
                    response.SaleMode = Db.ToString(row["sale_mode"]);
                    response.CreatedBy = Db.ToString(row["created_by"]);
                    response.HypothecatedTo = Db.ToString(row["hypothecated_to"]);
                    response.Salesman = Db.ToString(row["sman_name"]);
                    response.Branch = Db.ToString(row["branch"]);
                    response.ExpPayDate = Db.ToString(row["exp_pay_date"]);
                    // Amounts use Db.ToDecimal while most header fields, dates included, are kept
                    // as strings from Db.ToString.
                    response.GrandTotal = Db.ToDecimal(row["grand_total"]);
                    response.MarginAmount = Db.ToDecimal(row["margin_amount"]);
                    // Date and Time come from curr_date and curr_time as the procedure formats
                    // them; they are not computed here.
                    response.Date = Db.ToString(row["curr_date"]);
                    response.Time = Db.ToString(row["curr_time"]);
                    response.TNC = Db.ToString(row["tnc"]);

                    // Line numbers start at 1 and go up for every material row, exchange rows
                    // included, so printed numbering has no gaps.
                    int line = 1;
                    decimal TotalDiscount = 0;
                    decimal TotalAmount = 0;

                    // When the second table is absent or empty, no materials are added and
                    // TotalAmount and TotalDiscount are never assigned on the response.
                    if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow row_material in dataSet.Tables[1].Rows)
                        {
                            M_SaleOrder_Material material = new M_SaleOrder_Material();

                            material.Line = line;
                            material.Code = Db.ToString(row_material["material_code"]);
                            material.Name = Db.ToString(row_material["material_name"]);
                            material.Qty = Db.ToInteger(row_material["qty"]);
                            material.Rate = Db.ToDecimal(row_material["price_entered"]);
                            material.Discount = Db.ToDecimal(row_material["discount"]);
                            material.NetAmount = Db.ToDecimal(row_material["line_net_amount"]);

                            // Any value other than 0 marks the row as an exchange item.
                            int is_exchange = Db.ToInteger(row_material["is_exchange"]);

                            response.Materials.Add(material);
                            if (is_exchange == 0) // not exchange 
                            {
                                TotalAmount += material.NetAmount;
                                TotalDiscount += material.Discount;
                            }

                            line += 1;
                        }

                        // Totals are assigned only after the loop, so they cover all rows of the
                        // second table.
                        response.TotalAmount = TotalAmount;
                        response.TotalDiscount = TotalDiscount;
                    }
                }
            }

            return response;
        }

        #region PDF DATA Sales Invoice
        /// <summary>
        /// Same contract as the sale order method: null unless a header row exists with a positive
        /// result code, and the ref values are set from the header before that check. It sends four
        /// parameters, with no branch id.
        /// </summary>
        public M_SalesInvoice_Details GeSalesInvoiceDetailsFM(M_GetSalesInvoicePDF request, ref int output, ref string pdf_name, ref string email)
        {
            M_SalesInvoice_Details response = null;
            DbParam[] param = new DbParam[4];

            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            param[3] = new DbParam("@invoice_id", request.SaleInvoiceId, SqlDbType.Int);

            // The procedure is expected to return up to four tables: header, lines, misc charges
            // and an HSN/SAC summary.
            DataSet dataSet = Db.GetDataSet("usp_api_get_invoice_dtl_fm", param);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                DataRow row = dataSet.Tables[0].Rows[0];
                // The result code, PDF name and email are returned through the ref parameters even
                // when the result code is not positive.
                output = Db.ToInteger(row["result"]);
                pdf_name = Db.ToString(row["pdf_name"]);
                email = Db.ToString(row["dealer_email"]);
                if (output > 0)
                {
                    response = new M_SalesInvoice_Details();

                    response.PDFName = Db.ToString(row["pdf_name"]);
                    response.DealerName = Db.ToString(row["dealer_name"]);
                    response.DealerDescription = Db.ToString(row["dealer_description"]);
                    response.DealerGST = Db.ToString(row["dealer_gst"]);
                    response.DealerAddress = Db.ToString(row["dealer_address"]);
                    response.DealerLocation = Db.ToString(row["dealer_location"]);
                    response.BranchLocation = Db.ToString(row["branch_location"]);
                    response.DealerPincode = Db.ToString(row["dealer_pincode"]);
                    response.DealerPhoneNo = Db.ToString(row["dealer_phone"]);
                    response.DealerEmail = Db.ToString(row["dealer_email"]);
                    response.InvoiceNo = Db.ToString(row["doc_no"]);
                    response.InvoiceDate = Db.ToString(row["doc_date"]);
                    response.CustomerName = Db.ToString(row["cust_name"]);
                    response.FatherName = Db.ToString(row["father_name"]);
                    response.CustomerPhoneNo = Db.ToString(row["cust_phno"]);
                    response.CustomerAddress = Db.ToString(row["cust_address"]);
                    response.CustomerDistrict = Db.ToString(row["cust_district"]);
                    response.CustomerTehsil = Db.ToString(row["cust_tehsil"]);
                    response.CustomerVillage = Db.ToString(row["cust_village"]);
                    response.MOP = Db.ToString(row["mop"]);
                    // The column name is read exactly as finanace_location, so it must match the
                    // procedure's column name letter for letter.
                    response.HypothecatedLocation = Db.ToString(row["finanace_location"]);
                    response.HypothecatedTo = Db.ToString(row["hypothecated_to"]);
                    // RoundOff and GrandTotal are taken from the header as given; the line totals
                    // below are not checked against them.
                    response.RoundOff = Db.ToDecimal(row["round_off"]);
                    response.GrandTotal = Db.ToDecimal(row["grand_total"]);
                    response.CreatedBy = Db.ToString(row["created_by"]);
                    response.Date = Db.ToString(row["curr_date"]);
                    response.Time = Db.ToString(row["curr_time"]);
                    response.TNC = Db.ToString(row["tnc"]);
                    response.CustomerGstIn = Db.ToString(row["CustomerGstIn"]);

                    // One set of accumulators is shared by the material, accessory, misc and HSN
                    // sections, so each section depends on the reset before it.
                    int MATERIAL_TOT_QTY = 0;
                    decimal MATERIAL_TOT_SELLING_PRICE = 0;
                    decimal MATERIAL_TOT_TOTAL_AMOUNT = 0;
                    decimal MATERIAL_TOT_DISCOUNT = 0;
                    decimal MATERIAL_TOT_TAXABLE_AMOUNT = 0;
                    decimal MATERIAL_TOT_CGST_AMOUNT = 0;
                    decimal MATERIAL_TOT_SGST_AMOUNT = 0;
                    decimal MATERIAL_TOT_IGST_AMOUNT = 0;

                    // DataTable.Select filters the line table to rows whose material_type equals
                    // 'IM'; these become Materials, with chassis, engine and serial numbers.
                    DataRow[] filteredRowsMaterials = dataSet.Tables[1].Select("material_type = 'IM'");

                    // Select returns an empty array when no row matches, so Any() is the real
                    // check; with no 'IM' rows the TR_ totals are not assigned.
                    if (filteredRowsMaterials != null && filteredRowsMaterials.Any())
                    {
                        foreach (DataRow row_material in filteredRowsMaterials)
                        {
                            M_Sales_invoice_Material details = new M_Sales_invoice_Material();

                            details.ModelCode = Db.ToString(row_material["model_code"]);
                            details.MaterialCode = Db.ToString(row_material["material_code"]);
                            details.MaterialName = Db.ToString(row_material["material_name"]);
                            details.ChasisNo = Db.ToString(row_material["chasis_no"]);
                            details.EngineNo = Db.ToString(row_material["eng_no"]);
                            details.SerialNo = Db.ToString(row_material["serial_no"]);
                            details.HSNCode = Db.ToString(row_material["hsn_code"]);
                            details.Qty = Db.ToInteger(row_material["qty"]);
                            details.SellPrice = Db.ToDecimal(row_material["sale_price"]);
                            details.Total = Db.ToDecimal(row_material["net_amount"]);
                            details.Discount = Db.ToDecimal(row_material["discount"]);
                            details.Taxable = Db.ToDecimal(row_material["taxable_amount"]);
                            details.CGSTRate = Db.ToDecimal(row_material["cgst_rate"]);
                            details.SGSTRate = Db.ToDecimal(row_material["sgst_rate"]);
                            details.IGSTRate = Db.ToDecimal(row_material["igst_rate"]);
                            details.CGSTAmount = Db.ToDecimal(row_material["cgst_amount"]);
                            details.SGSTAmount = Db.ToDecimal(row_material["sgst_amount"]);
                            details.IGSTAmount = Db.ToDecimal(row_material["igst_amount"]);

                            // Totals are plain sums of the per-row values; SellPrice is added once
                            // per row, not multiplied by Qty. Example: qty 1 at 500000 and qty 2
                            // at 20000 give TR_Total_Qty 3 and TR_Total_SellPrice 520000.
                            MATERIAL_TOT_QTY += details.Qty;
                            MATERIAL_TOT_SELLING_PRICE += details.SellPrice;
                            MATERIAL_TOT_TOTAL_AMOUNT += details.Total;
                            MATERIAL_TOT_DISCOUNT += details.Discount;
                            MATERIAL_TOT_TAXABLE_AMOUNT += details.Taxable;
                            MATERIAL_TOT_CGST_AMOUNT += details.CGSTAmount;
                            MATERIAL_TOT_SGST_AMOUNT += details.SGSTAmount;
                            MATERIAL_TOT_IGST_AMOUNT += details.IGSTAmount;

                            response.Materials.Add(details);
                        }

                        // The TR_ totals are written after the loop, so they hold the sums over
                        // every 'IM' row.
                        response.TR_Total_Qty = MATERIAL_TOT_QTY;
                        response.TR_Total_SellPrice = MATERIAL_TOT_SELLING_PRICE;
                        response.TR_Total_Amount = MATERIAL_TOT_TOTAL_AMOUNT;
                        response.TR_Total_Discount = MATERIAL_TOT_DISCOUNT;
                        response.TR_Total_Taxable = MATERIAL_TOT_TAXABLE_AMOUNT;
                        response.TR_Total_CGST = MATERIAL_TOT_CGST_AMOUNT;
                        response.TR_Total_SGST = MATERIAL_TOT_SGST_AMOUNT;
                        response.TR_Total_IGST = MATERIAL_TOT_IGST_AMOUNT;
                    }

                    // Resetting here keeps the material sums out of the accessory totals; skipping
                    // it would make each ACC_ total include the matching TR_ total.
                    MATERIAL_TOT_QTY = 0;
                    MATERIAL_TOT_SELLING_PRICE = 0;
                    MATERIAL_TOT_TOTAL_AMOUNT = 0;
                    MATERIAL_TOT_DISCOUNT = 0;
                    MATERIAL_TOT_TAXABLE_AMOUNT = 0;
                    MATERIAL_TOT_CGST_AMOUNT = 0;
                    MATERIAL_TOT_SGST_AMOUNT = 0;
                    MATERIAL_TOT_IGST_AMOUNT = 0;

                    // Every row whose type is not 'IM' is treated as an accessory, and these carry
                    // no chassis, engine or serial fields.
                    DataRow[] filteredRowsAccessories = dataSet.Tables[1].Select("material_type <> 'IM'");

                    if (filteredRowsAccessories != null && filteredRowsAccessories.Any())
                    {
                        foreach (DataRow row_accessory in filteredRowsAccessories)
                        {
                            M_Sales_invoice_Accessory details = new M_Sales_invoice_Accessory();

                            details.MaterialName = Db.ToString(row_accessory["material_name"]);
                            details.HSNCode = Db.ToString(row_accessory["hsn_code"]);
                            details.Qty = Db.ToInteger(row_accessory["qty"]);
                            details.SellPrice = Db.ToDecimal(row_accessory["sale_price"]);
                            details.Total = Db.ToDecimal(row_accessory["net_amount"]);
                            details.Discount = Db.ToDecimal(row_accessory["discount"]);
                            details.Taxable = Db.ToDecimal(row_accessory["taxable_amount"]);
                            details.CGSTRate = Db.ToDecimal(row_accessory["cgst_rate"]);
                            details.SGSTRate = Db.ToDecimal(row_accessory["sgst_rate"]);
                            details.IGSTRate = Db.ToDecimal(row_accessory["igst_rate"]);
                            details.CGSTAmount = Db.ToDecimal(row_accessory["cgst_amount"]);
                            details.SGSTAmount = Db.ToDecimal(row_accessory["sgst_amount"]);
                            details.IGSTAmount = Db.ToDecimal(row_accessory["igst_amount"]);

                            // The same summing rule as for materials applies, row by row, with no
                            // multiplication by quantity.
                            MATERIAL_TOT_QTY += details.Qty;
                            MATERIAL_TOT_SELLING_PRICE += details.SellPrice;
                            MATERIAL_TOT_TOTAL_AMOUNT += details.Total;
                            MATERIAL_TOT_DISCOUNT += details.Discount;
                            MATERIAL_TOT_TAXABLE_AMOUNT += details.Taxable;
                            MATERIAL_TOT_CGST_AMOUNT += details.CGSTAmount;
                            MATERIAL_TOT_SGST_AMOUNT += details.SGSTAmount;
                            MATERIAL_TOT_IGST_AMOUNT += details.IGSTAmount;

                            response.Accessories.Add(details);
                        }

                        // The ACC_ totals are assigned only when at least one accessory row
                        // exists.
                        response.ACC_Total_Qty = MATERIAL_TOT_QTY;
                        response.ACC_Total_SellPrice = MATERIAL_TOT_SELLING_PRICE;
                        response.ACC_Total_Amount = MATERIAL_TOT_TOTAL_AMOUNT;
                        response.ACC_Total_Discount = MATERIAL_TOT_DISCOUNT;
                        response.ACC_Total_Taxable = MATERIAL_TOT_TAXABLE_AMOUNT;
                        response.ACC_Total_CGST = MATERIAL_TOT_CGST_AMOUNT;
                        response.ACC_Total_SGST = MATERIAL_TOT_SGST_AMOUNT;
                        response.ACC_Total_IGST = MATERIAL_TOT_IGST_AMOUNT;
                    }

                    // The quantity accumulator is not reset here, since the misc section does not
                    // sum quantities.
                    MATERIAL_TOT_SELLING_PRICE = 0;
                    MATERIAL_TOT_TOTAL_AMOUNT = 0;
                    MATERIAL_TOT_DISCOUNT = 0;
                    MATERIAL_TOT_TAXABLE_AMOUNT = 0;
                    MATERIAL_TOT_CGST_AMOUNT = 0;
                    MATERIAL_TOT_SGST_AMOUNT = 0;
                    MATERIAL_TOT_IGST_AMOUNT = 0;

                    // The misc charges table is optional; without it the Miscs list stays
                    // unchanged and the MISC_ totals are not assigned.
                    if (dataSet.Tables.Count > 2 && dataSet.Tables[2].Rows.Count > 0)
                    {
                        foreach (DataRow row_misc in dataSet.Tables[2].Rows)
                        {
                            M_Sales_invoice_Misc details_misc = new M_Sales_invoice_Misc();

                            details_misc.MiscName = Db.ToString(row_misc["misc_name"]);
                            // Price and Taxable are both read from chargable_amount, while
                            // Discount is read from charge_amount.
                            details_misc.Price = Db.ToDecimal(row_misc["chargable_amount"]);
                            details_misc.Discount = Db.ToDecimal(row_misc["charge_amount"]);
                            details_misc.Taxable = Db.ToDecimal(row_misc["chargable_amount"]);
                            details_misc.CGSTRate = Db.ToDecimal(row_misc["cgst_rate"]);
                            details_misc.SGSTRate = Db.ToDecimal(row_misc["sgst_rate"]);
                            details_misc.IGSTRate = Db.ToDecimal(row_misc["igst_rate"]);
                            details_misc.CGSTAmount = Db.ToDecimal(row_misc["cgst_amount"]);
                            details_misc.SGSTAmount = Db.ToDecimal(row_misc["sgst_amount"]);
                            details_misc.IGSTAmount = Db.ToDecimal(row_misc["igst_amount"]);
                            // Total comes from net_amount as supplied; it is not derived from the
                            // price and tax columns.
                            details_misc.Total = Db.ToDecimal(row_misc["net_amount"]);

                            // Because Price and Taxable share a column, MISC_Total_Price and
                            // MISC_Total_Taxable end up equal. Example: chargable amounts 1000 and
                            // 500 give 1500 for both.
                            MATERIAL_TOT_SELLING_PRICE += details_misc.Price;
                            MATERIAL_TOT_TOTAL_AMOUNT += details_misc.Total;
                            MATERIAL_TOT_DISCOUNT += details_misc.Discount;
                            MATERIAL_TOT_TAXABLE_AMOUNT += details_misc.Taxable;
                            MATERIAL_TOT_CGST_AMOUNT += details_misc.CGSTAmount;
                            MATERIAL_TOT_SGST_AMOUNT += details_misc.SGSTAmount;
                            MATERIAL_TOT_IGST_AMOUNT += details_misc.IGSTAmount;

                            response.Miscs.Add(details_misc);
                        }

                        response.MISC_Total_Price = MATERIAL_TOT_SELLING_PRICE;
                        response.MISC_Total_Discount = MATERIAL_TOT_DISCOUNT;
                        response.MISC_Total_Taxable = MATERIAL_TOT_TAXABLE_AMOUNT;
                        response.MISC_Total_CGST = MATERIAL_TOT_CGST_AMOUNT;
                        response.MISC_Total_SGST = MATERIAL_TOT_SGST_AMOUNT;
                        response.MISC_Total_IGST = MATERIAL_TOT_IGST_AMOUNT;
                        response.MISC_Total_Amount = MATERIAL_TOT_TOTAL_AMOUNT;
                    }

                    // Only four accumulators are reset, because the HSN section reads just the
                    // total-amount one, and the other values are not used again.
                    MATERIAL_TOT_TOTAL_AMOUNT = 0;
                    MATERIAL_TOT_TAXABLE_AMOUNT = 0;
                    MATERIAL_TOT_CGST_AMOUNT = 0;
                    MATERIAL_TOT_SGST_AMOUNT = 0;

                    // The HSN/SAC summary is the fourth table and is optional; without it
                    // HsnSacTax is not assigned.
                    if (dataSet.Tables.Count > 3 && dataSet.Tables[3].Rows.Count > 0)
                    {
                        // Serial numbers start at 1 and follow the order of rows in the summary
                        // table.
                        int line = 1;

                        foreach (DataRow row_hsn_sac in dataSet.Tables[3].Rows)
                        {
                            M_Sales_invoice_HsnSac details_hsn_sac = new M_Sales_invoice_HsnSac();

                            details_hsn_sac.SrlNo = line;
                            details_hsn_sac.HsnSac = Db.ToString(row_hsn_sac["hsn_sac"]);
                            details_hsn_sac.Taxable = Db.ToDecimal(row_hsn_sac["taxable_amount"]);
                            details_hsn_sac.CGSTRate = Db.ToDecimal(row_hsn_sac["cgst_rate"]);
                            details_hsn_sac.SGSTRate = Db.ToDecimal(row_hsn_sac["sgst_rate"]);
                            details_hsn_sac.CGSTAmount = Db.ToDecimal(row_hsn_sac["cgst_amount"]);
                            details_hsn_sac.SGSTAmount = Db.ToDecimal(row_hsn_sac["sgst_amount"]);
                            details_hsn_sac.TaxAmount = Db.ToDecimal(row_hsn_sac["tax_amount"]);

                            // HsnSacTax adds up tax_amount over all summary rows. Example: tax
                            // amounts 900 and 180 give 1080.
                            MATERIAL_TOT_TOTAL_AMOUNT += details_hsn_sac.TaxAmount;

                            response.HsnSacs.Add(details_hsn_sac);

                            line += 1;
                        }

                        response.HsnSacTax = MATERIAL_TOT_TOTAL_AMOUNT;
                    }
                }
            }

            // The result is null unless the header row held a positive result code, in which case
            // it holds whichever sections the procedure returned.
            return response;
        }
        #endregion
    }
}

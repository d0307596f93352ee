/*
 * Reads and writes dealer sales records (sale orders with their accessories, order attachments,
 * printable sale-order details, tractor lookups and allotments with their OE items) by packing
 * request models into DbParam arrays, including table-valued DataTables, and handing them to Db
 * with a stored procedure name. The int-returning write methods return whatever Db.Insert gives
 * back. The other methods take a result code from the first row of the first table in the DataSet
 * from Db.GetDataSet. They fill response models only when that code is positive. Ref parameters
 * carry the code and side values back to the caller, and they are set whenever that first row
 * exists, even when the code is zero or negative.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using Zalbevan.CDMS.Repository.Implementations.Presales;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        private readonly EnquiryManagementRepository _enquiryManagementRepository;

        public SalesRepository(EnquiryManagementRepository enquiryManagementRepository)
        {
            _enquiryManagementRepository = enquiryManagementRepository;
        }


        /// <summary>
        /// Sends only the VIN from the model; no user, dealer or company context goes with it. The
        /// caller gets Db.Insert's return value unchanged.
        /// </summary>
        public int InsertAllotedVinNumber(CustomerVinDetails model)
        {
            int output = 0;
            DbParam[] para = { new DbParam("@vin_num", model.Vin, SqlDbType.VarChar) };
           return output = Db.Insert("usp_insert_alloted_customer_vin", para, true);
        }

        /// <summary>
        /// Flattens every sale order and its accessories into two table-valued parameters so a
        /// single procedure call covers the whole batch. The caller's output is overwritten only
        /// when a first result row comes back. A null return means there was no DataSet, no table,
        /// no row, or a result code of zero or less.
        /// </summary>
        public List<M_SalesOrder_Result> SaveSalesOrder(M_SalesOrder_Request salesorder, ref int output)
        {
            List<M_SalesOrder_Result> result = null;
            // DataTable.Rows.Add is positional, so the order of these columns must match both the
            // values passed in the loop below and the table type the procedure expects. Reordering
            // one side alone shifts values into the wrong columns or fails type conversion.
            DataTable tbl_sales = new DataTable();
            tbl_sales.Columns.AddRange(new DataColumn[]
                {
                new DataColumn("sale_order_id", typeof(int)),
                new DataColumn("sale_order_date", typeof(DateTime)),
                new DataColumn("prospect_id", typeof(int)),
                new DataColumn("model_id", typeof(int)),
                new DataColumn("amount" , typeof(decimal)),
                new DataColumn("delvery_date", typeof(DateTime)),
                new DataColumn("expected_payment_date", typeof(DateTime)),
                new DataColumn("margin_amount", typeof(decimal)), 
                new DataColumn("payment_mode_id", typeof(int)),
                new DataColumn("finance_scheme_id", typeof(int)),
                new DataColumn("finance_institution_id", typeof(int)), 
                new DataColumn("finance_institution_village", typeof(string)), 
                new DataColumn("exchange_model_id", typeof(int)), 
                new DataColumn("exchange_amount", typeof(decimal)), 
                new DataColumn("exchange_model_year", typeof(int)), 
                new DataColumn("customer_name", typeof(string)), 
                new DataColumn("father_name", typeof(string)), 
                new DataColumn("customer_address", typeof(string)), 
                new DataColumn("district_id", typeof(int)), 
                new DataColumn("tehsil_id", typeof(int)), 
                new DataColumn("village_id" , typeof(int)), 
                new DataColumn("block_id", typeof(int)), 
                new DataColumn("post_id", typeof(int)), 
                new DataColumn("aadhar_number", typeof(string)), 
                new DataColumn("pincode", typeof(string)), 
                new DataColumn("sync_id", typeof(Int64)), 
                new DataColumn("exchangedTractorModelID", typeof(string)), 
                new DataColumn("exchangedTractorModelName", typeof(string)), 
                new DataColumn("exchangedTractorModelOther", typeof(string))
                });

            // Accessory rows carry sale_order_id and prospect_id copied from their parent order,
            // which is the only link between the two tables once they are flattened.
            DataTable tbl_salesaccessory = new DataTable();
            tbl_salesaccessory.Columns.AddRange(new DataColumn[]
                {
                new DataColumn("sale_order_id", typeof(int)),
                new DataColumn("prospect_id", typeof(int)),
                new DataColumn("material_id", typeof(int)),
                new DataColumn("qty", typeof(int)),
                new DataColumn("amount", typeof(decimal)),
                new DataColumn("discount_type", typeof(string)),
                new DataColumn("discount_value", typeof(decimal)),
                new DataColumn("net_amount", typeof(decimal)),
                new DataColumn("tax_id", typeof(int)),
                new DataColumn("tax_amount", typeof(decimal))
                });


            // salesorder.SalesOrders must not be null, and neither may any order's
            // SalesOrderAccessories, because foreach over a null collection throws
            // NullReferenceException. An empty list is fine and simply adds no rows.
            foreach (M_SalesOrder item in salesorder.SalesOrders)
            {
                // A blank or whitespace-only SaleOrderDate is stored as null. Any other value is
                // reformatted from the DD_MM_YYYY layout to the FullDateDB layout before the
                // DateTime column converts it. The order's EnquiryId fills the prospect_id column.
                tbl_sales.Rows.Add(item.SaleOrderId,
                            string.IsNullOrWhiteSpace(item.SaleOrderDate) ? null : Common.Common.FormatDate(item.SaleOrderDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                            item.EnquiryId,
                            item.ModelId,
                            item.Amount,
                            item.DelveryDate,
                            item.ExpectedPaymentDate,
                            item.MarginAmount,
                            item.PaymentModeId,
                            item.FinanceSchemeId,
                            item.FinanceInstitutionId,
                            item.FinanceInstitutionVillageId,
                            item.ExchangeModelId,
                            item.ExchangeAmount,
                            item.ExchangeModelYear,
                            item.CustomerAddress?.Name,
                            item.CustomerAddress?.FatherName,
                            item.CustomerAddress?.Address,
                            item.CustomerAddress?.DistrictId,
                            item.CustomerAddress?.TehsilId,
                            item.CustomerAddress?.VillageId,
                            item.CustomerAddress?.BlockId,
                            item.CustomerAddress?.PostId,
                            item.CustomerAddress?.AadharNumber,
                            item.CustomerAddress?.Pincode,
                            item.SyncId,
                            item.exchangedTractorModelID,
                            item.exchangedTractorModelName,
                            item.exchangedTractorModelOther);

                foreach (M_SalesOrderAccessory accessory in item.SalesOrderAccessories)
                {
                    // Uses the parent order's SaleOrderId and EnquiryId, not values from the
                    // accessory itself, so every accessory row is tied to the order being
                    // iterated.
                    tbl_salesaccessory.Rows.Add(item.SaleOrderId,
                                        item.EnquiryId,
                                        accessory.MaterialId,
                                        accessory.Qty,
                                        accessory.Amount,
                                        accessory.DiscountType,
                                        accessory.DiscountValue,
                                        accessory.NetAmount,
                                        accessory.TaxId,
                                        accessory.TaxAmount);
                }
            }

            // The two table-valued parameters are sent with SqlDbType.Structured. Their row sets
            // are fixed when they are added here.
            DbParam[] para = {
                new DbParam("@user_id", salesorder.UserId, SqlDbType.Int),
                new DbParam("@branch_id", salesorder.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", salesorder.DealerId, SqlDbType.Int),
                new DbParam("@company_id", salesorder.CompanyId, SqlDbType.Int),
                new DbParam("@tbl_order", tbl_sales,SqlDbType.Structured),
                new DbParam("@tbl_order_accessory", tbl_salesaccessory,SqlDbType.Structured)
            };
            DataSet ds = Db.GetDataSet("usp_api_sales_order_ins_upd_get", para);
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // The first table holds a single overall status row. Its result decides
                        // whether the per-order rows in the second table are read at all.
                        output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                        if (output > 0)
                        {
                            result = new List<M_SalesOrder_Result>();
                            // When the overall result is positive, the second table must be
                            // present. It holds one row per processed order, with the
                            // server-assigned sale_order_id, sale_order_no, status and message,
                            // echoed back with the order's sync_id and prospect_id so the caller
                            // can match each row to what it sent.
                            foreach (DataRow row in ds.Tables[1].Rows)
                            {
                                M_SalesOrder_Result r = new M_SalesOrder_Result();
                                r.Result = Db.ToInteger(row["result"]);
                                r.SyncId = Db.ToLong(row["sync_id"]);
                                r.EnquiryId = Db.ToInteger(row["prospect_id"]);
                                r.SaleOrderId = Db.ToInteger(row["sale_order_id"]);
                                r.Status = Db.ToInteger(row["status"]);
                                r.Message = Db.ToString(row["message"]);
                                r.SaleOrderNo = Db.ToString(row["sale_order_no"]);

                                result.Add(r);
                            }
                        }
                    }
                }
            }

            return result;
        }

        public int SaveSalesOrderAttachment(M_SalesOrderAttachment request)
        {
            int output = 0;

            DbParam[] para = {
                new DbParam("@sales_order_id", request.SalesOrderId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@c_by", request.UserId, SqlDbType.Int),
                new DbParam("@file_name", request.FileName, SqlDbType.VarChar),
                new DbParam("@file_no", request.FileNo, SqlDbType.Int),
                new DbParam("@idtype_id", request.IdTypeId, SqlDbType.Int)
            };
            output = Db.Insert("usp_api_sales_order_file_ins", para, true);

            return output;
        }

        /// <summary>
        /// Builds the data for a printable sale order. The ref values output, pdf_name and email
        /// are assigned from the first row even when the result code is not positive, so a caller
        /// can still read them when the method returns null.
        /// </summary>
        public M_SaleOrder_Details GetSaleOrderDetails(M_GetSaleOrderPDF request, ref int output, ref string pdf_name, ref string email)
        {
            M_SaleOrder_Details details = null;

            DbParam[] para = {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@sale_term_id", request.SaleOrderId, SqlDbType.Int)
            };
            // The request's SaleOrderId is sent as @sale_term_id. UpdateSaleOrderPDF keys its call
            // on the same value.
            DataSet ds = Db.GetDataSet("usp_api_get_sale_term_dtl", para);
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow row = ds.Tables[0].Rows[0];
                        output = Db.ToInteger(row["result"]);
                        pdf_name= Db.ToString(row["pdf_name"]);
                        email = Db.ToString(row["dealer_email"]);

                        // Header fields come from the same first row as the result code. The
                        // material and insurance tables are read only once details has been
                        // created.
                        if (output > 0)
                        {
                            details = new M_SaleOrder_Details();
                            details.PDFName = Db.ToString(row["pdf_name"]);
                            details.DealerName = Db.ToString(row["dealer_name"]);
                            details.DealerGST = Db.ToString(row["dealer_gst"]);
                            details.DealerAddress = Db.ToString(row["dealer_address"]);
                            details.DealerLocation = Db.ToString(row["dealer_location"]);
                            details.BranchLocation = Db.ToString(row["branch_location"]);
                            details.DealerPincode = Db.ToString(row["dealer_pincode"]);
                            details.DealerPhoneNo = Db.ToString(row["dealer_phone"]);
                            details.DealerEmail = Db.ToString(row["dealer_email"]);
                            details.EnquiryNo = Db.ToString(row["enquiry_no"]);
                            details.EnquiryDate = Db.ToString(row["enquiry_date"]);
                            details.SaleOrderNo = Db.ToString(row["doc_no"]);
                            details.SaleOrderDate = Db.ToString(row["doc_date"]);
                            details.CustomerName = Db.ToString(row["cust_name"]);
                            details.FatherName = Db.ToString(row["father_name"]);
                            details.CustomerPhoneNo = Db.ToString(row["cust_phno"]);
                            details.CustomerAddress = Db.ToString(row["cust_address"]);
                            details.CustomerAddress2 = Db.ToString(row["cust_address_2"]);
                            details.CustomerVillage = Db.ToString(row["cust_village"]);
                            details.CustomerTehsil = Db.ToString(row["cust_tehsil"]);
                            details.CustomerDistrict = Db.ToString(row["cust_district"]);
                            details.PayMode = Db.ToString(row["pay_mode"]);
                            details.SaleMode = Db.ToString(row["sale_mode"]);
                            details.CreatedBy = Db.ToString(row["created_by"]);
                            details.HypothecatedTo = Db.ToString(row["hypothecated_to"]);
                            details.Salesman = Db.ToString(row["sman_name"]);
                            details.Branch = Db.ToString(row["branch"]);
                            details.ExpPayDate = Db.ToString(row["exp_pay_date"]);
                            // GrandTotal starts from the procedure's grand_total and is adjusted
                            // below: exchange lines are subtracted from it and insurance totals
                            // are added to it.
                            details.GrandTotal = Db.ToDecimal(row["grand_total"]);
                            details.MarginAmount = Db.ToDecimal(row["margin_amount"]);
                            details.Date = Db.ToString(row["curr_date"]);
                            details.Time = Db.ToString(row["curr_time"]);
                            details.TNC = Db.ToString(row["tnc"]);

                            // Line numbers are assigned in row order starting at 1, so they follow
                            // the order in which the procedure returns the material rows.
                            int line = 1;
                            decimal tot_disc =0;
                            decimal tot_snet =0;
                            // TotalAmount and TotalDiscount are assigned only when the material
                            // table has rows. Otherwise they keep whatever value
                            // M_SaleOrder_Details starts with, and the insurance step adds to that
                            // value.
                            if(ds.Tables.Count>1)
                            {
                                if(ds.Tables[1].Rows.Count>0)
                                {
                                    foreach (DataRow srow in ds.Tables[1].Rows)
                                    {
                                        M_SaleOrder_Material item = new M_SaleOrder_Material();
                                        item.Line = line;
                                        item.Code = Db.ToString(srow["material_code"]);
                                        item.Name = Db.ToString(srow["material_name"]);
                                        item.Qty = Db.ToInteger(srow["qty"]);
                                        item.Rate = Db.ToDecimal(srow["price_entered"]);
                                        item.Discount = Db.ToDecimal(srow["discount"]);
                                        item.NetAmount = Db.ToDecimal(srow["line_net_amount"]);
                                        item.IsExchange = Db.ToInteger(srow["is_exchange"]);
                                        details.Materials.Add(item);
                                        // An is_exchange value of 0 marks a sold line: its net
                                        // amount counts toward TotalAmount and its discount toward
                                        // TotalDiscount. Any other value marks a trade-in, which
                                        // is taken off GrandTotal and counted in full as a
                                        // discount. For example, with grand_total 500000, a sold
                                        // line of net 480000 and discount 10000, and an exchange
                                        // line of net 100000, TotalAmount is 480000, TotalDiscount
                                        // is 110000 and GrandTotal is 400000.
                                        if (item.IsExchange == 0)
                                        {
                                            tot_snet += item.NetAmount;
                                            tot_disc += item.Discount;
                                        }
                                        else
                                        {
                                            details.GrandTotal -= item.NetAmount;
                                            tot_disc += item.NetAmount;
                                        }

                                        line++;
                                    }

                                    details.TotalAmount = tot_snet;
                                    details.TotalDiscount = tot_disc;
                                }
                            }

                            line = 1;
                            // Insurance rows form the third table and are optional. Only a value
                            // of exactly "Y" counts as external: Convert.ToString turns DBNull
                            // into an empty string, so a null flag, or a lowercase "y", takes the
                            // dealer-policy branch.
                            if (ds.Tables.Count > 2)
                            {
                                if (ds.Tables[2].Rows.Count > 0)
                                {
                                    decimal insurance_tot = 0;

                                    foreach (DataRow irow in ds.Tables[2].Rows)
                                    {
                                        Insurance ins = new Insurance();
                                        string isext = Convert.ToString(irow["is_external_insurance"]);
                                        // For external policies, only the external policy code is
                                        // kept. Insurer, product and coverage stay null, the rates
                                        // are zeroed and PriceWithTax is not set.
                                        if (isext == "Y")
                                        {
                                            ins.InsurerName = null;
                                            ins.PolicyCode = Db.ToString(irow["external_policy_code"]);
                                            ins.ProductName = null;
                                            ins.CoverageType = null;
                                            ins.PremiumFlatFee = 0;
                                            ins.PremiumRatePercent = 0;
                                            ins.ServiceTaxPercent = 0;
                                            ins.IsExternal = 'Y';
                                        }
                                        else
                                        {
                                            ins.InsurerName = Db.ToString(irow["insurer_name"]);
                                            ins.ProductName = Db.ToString(irow["product_name"]);
                                            ins.PolicyCode = Db.ToString(irow["dealer_policy_code"]);
                                            ins.CoverageType = Db.ToString(irow["coverage_type"]);
                                            ins.PremiumFlatFee = Db.ToDecimal(irow["premium_flat_fee"]);
                                            ins.PremiumRatePercent = Db.ToDecimal(irow["premium_rate_percent"]);
                                            ins.ServiceTaxPercent = Db.ToDecimal(irow["service_tax_percent"]);
                                            ins.PriceWithTax = Db.ToDecimal(irow["total_price"]);
                                            ins.IsExternal = 'N';
                                        }

                                        // total_price is added for every row, external ones
                                        // included. So an external policy raises the totals even
                                        // though its own PriceWithTax stays unset.
                                        insurance_tot += Db.ToDecimal(irow["total_price"]);
                                        details.InsuranceList.Add(ins);
                                    }
                                    // The insurance total is added to both TotalAmount and
                                    // GrandTotal. Continuing the example above, 12000 of insurance
                                    // gives a TotalAmount of 492000 and a GrandTotal of 412000.
                                    details.TotalAmount += insurance_tot;
                                    details.GrandTotal += insurance_tot;
                                }
                            }
                        }
                    }
                }
            }

            return details;
        }

        /// <summary>
        /// Sends the generated PDF file name for the sale term identified by the request's
        /// SaleOrderId, using the same user, branch, dealer and company context as
        /// GetSaleOrderDetails.
        /// </summary>
        public int UpdateSaleOrderPDF(M_GetSaleOrderPDF request, string pdf_name)
        {
            int output = 0;
            DbParam[] para = {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@sale_term_id", request.SaleOrderId, SqlDbType.Int),
                new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar)
            };
            return output = Db.Insert("usp_api_upd_sale_term_pdf", para, true);
        }

        /// <summary>
        /// Looks up a tractor by sales order id and chassis number. Unlike the other readers, it
        /// always returns a response object: when no row comes back or the result code is not
        /// positive, the caller gets an empty M_GetTractorDetailsResponse and must check output.
        /// </summary>
        public M_GetTractorDetailsResponse GetTractorDetails(M_GetTractorDetails request, ref int output,ref string customerName, ref string dealercode)
        {
            M_GetTractorDetailsResponse details =new M_GetTractorDetailsResponse();

            DbParam[] para = {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@salesorder_id", request.SalesOrderId, SqlDbType.Int),
                new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar)
            };
            DataSet ds = Db.GetDataSet("usp_api_tractor_details_get", para);
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow row = ds.Tables[0].Rows[0];
                        // The result column is read with Convert.ToInt32, which throws
                        // InvalidCastException on DBNull, so the procedure must return a value
                        // there. customerName and dealercode use Convert.ToString, which turns
                        // DBNull into an empty string.
                        output = Convert.ToInt32(row["result"]);
                        customerName = Convert.ToString(row["customerName"]);
                        dealercode = Convert.ToString(row["dealercode"]);

                        if (row != null)
                        {
                            if (output > 0)
                            {
                                details.ChasisNo = Db.ToString(row["chasis_no"]);
                                details.EngineNo =  Db.ToString(row["eng_no"]);
                                details.ModelNo = Db.ToString(row["name"]);
                                details.ModelId = Db.ToInteger(row["mst_model_id"]);
                                details.MaterialId = Db.ToInteger(row["mst_material_id"]);
                                details.MaterialCode = Db.ToString(row["material_code"]);
                                details.TractorColor = Db.ToString(row["colour"]);
                                details.PDIDate = Db.ToString(row["pdi_date"]);
                                details.ReceivingDate = Db.ToString(row["ReceivingDate"]);
                                // OEDetails is set to a list whenever the result code is positive,
                                // and that list is empty when there is no second table or it has
                                // no rows. Callers can therefore iterate it without a null check
                                // in that case.
                                var arr = new List<M_OEDetail>();

                                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                                {
                                    foreach (DataRow item in ds.Tables[1].Rows)
                                    {
                                        M_OEDetail oeDetail = new M_OEDetail();
                                        // make_group_id is read into OETypeId. The same three ids
                                        // are later sent back by SaveAllotmentWithOE as
                                        // make_group_id, make_id and tyre_type_id.
                                        oeDetail.OETypeId = Db.ToInteger(item["make_group_id"]);
                                        oeDetail.OEMakeId = Db.ToInteger(item["make_id"]);
                                        oeDetail.TyreTypeId =  Db.ToInteger(item["tyre_type_id"]);
                                        oeDetail.OEMake = Db.ToString(item["OEMake"]);
                                        oeDetail.OESerialNo =  Db.ToString(item["OESerialNo"]);
                                        oeDetail.OESpecification =  Db.ToString(item["OESpecification"]);
                                        oeDetail.OEType = Db.ToString(item["OEType"]);

                                        arr.Add(oeDetail);
                                    }
                                }

                                details.OEDetails = arr;
                            }
                        }
                    }
                }
            }
            return details;
        }

        /// <summary>
        /// Saves an allotment, meaning the chassis, engine, colour and material assigned to a sales
        /// order, together with its OE items, in one procedure call. recieved_date and
        /// salesterm_date are set whenever a first row exists. The notification response is built
        /// only when the result code is positive and is null otherwise.
        /// </summary>
        public M_SaveAllotment_Response SaveAllotmentWithOE(M_SaveAllotment request, ref int output, ref string recieved_date, ref string salesterm_date)
        {
            M_SaveAllotment_Response response = null;
            // The OE table is always sent, even with no rows, so a null or empty OEItems list
            // becomes a zero-row table-valued parameter. Its column order must match the
            // positional Rows.Add call below.
            DataTable tblOE = new DataTable();
            tblOE.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("make_group_id", typeof(int)),
                new DataColumn("make_id", typeof(int)),
                new DataColumn("tyre_type_id", typeof(int)),
                new DataColumn("serial_no", typeof(string)),
                new DataColumn("specification", typeof(string))
            });

            if (request.OEItems != null && request.OEItems.Any())
            {
                foreach (M_OE_Item item in request.OEItems)
                {
                    // GroupId fills make_group_id, matching the field GetTractorDetails reads as
                    // OETypeId.
                    tblOE.Rows.Add(item.GroupId,
                        item.MakeId,
                        item.TyreTypeId,
                        item.SerialNo,
                        item.Specification);
                }
            }

            // AllotmentId and AllotmentDate are passed along with the other fields. The request's
            // Material value is sent as @material_code.
            DbParam[] para = {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@salesorder_id", request.SalesOrderId, SqlDbType.Int),
                new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar),
                new DbParam("@colour", request.Colour, SqlDbType.VarChar),
                new DbParam("@engine_no", request.EngineNo, SqlDbType.VarChar),
                new DbParam("@material_code", request.Material, SqlDbType.VarChar),
                new DbParam("@oe_items", tblOE, SqlDbType.Structured),
                new DbParam("@allotment_id",request.AllotmentId,SqlDbType.Int),
                new DbParam("@allotment_date",request.AllotmentDate,SqlDbType.DateTime)
            };
            DataSet ds = Db.GetDataSet("usp_api_save_allotment_with_oe_get", para);
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow row = ds.Tables[0].Rows[0];
                        output = Db.ToInteger(row["result"]);
                        recieved_date = Db.ToString(row["recieved_date"]);
                        salesterm_date = Db.ToString(row["sales_term_date"]);
                        if (output > 0)
                        {
                            // The response fields come from the same first row as the result code:
                            // a notification id, its content and type, and a device key.
                            response = new M_SaveAllotment_Response();
                            response.NotificationId = Db.ToInteger(row["notify_id"]);
                            response.Message = Db.ToString(row["nc_content"]);
                            response.Type = Db.ToInteger(row["nc_type"]);
                            response.DeviceKey = Db.ToString(row["device_key"]);
                        }
                    }
                }
            }

            return response;
        }

        public int SaveAllotmentAttachment(M_AllotmentAttachment request)
        {
            int output = 0;

            DbParam[] para = {
                new DbParam("@allotment_id", request.AllotmentId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@c_by", request.UserId, SqlDbType.Int),
                new DbParam("@file_name", request.FileName, SqlDbType.VarChar),
                new DbParam("@fileno", request.FileNo, SqlDbType.Int),
            };

            // The caller gets Db.Insert's return value for usp_api_allotment_file_ins unchanged.
            output = Db.Insert("usp_api_allotment_file_ins", para, true);

            return output;
        }
    }
}

/*
 * Passes delivery challan, challan attachment, challan PDF and sales invoice data to SQL Server
 * stored procedures through the shared Db helper, and maps the returned result sets back into
 * business models. The save methods turn request item lists into table-valued parameters whose
 * column order matches the positional values added to each row. The read methods check the table
 * count and row count of the returned DataSet before reading, and report outcomes through a
 * numeric result code plus ref parameters. The methods keep no shared fields here; each call
 * builds its own parameters and reads its own DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Installer;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;


namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {

        /// <summary>
        /// Saves every challan in the request with one stored procedure call and returns one result
        /// per saved challan. The first result row's "result" goes into output. A negative value
        /// fills allotment_date and return_date and returns null. A positive value builds the list.
        /// If the DataSet is null or its first table is empty, output and both dates keep their
        /// incoming values and null is returned.
        /// </summary>
        public List<M_DeliveryChallan_Result> SaveDeliveryChallan(M_SaveDeliveryChallan_Request request, ref int output, ref string allotment_date, ref string return_date)
        {
            List<M_DeliveryChallan_Result> response = null;
            // Column order here must match the value order passed to Rows.Add below, because
            // Rows.Add assigns by position. A structured parameter is also matched to the SQL
            // table type by column ordinal, so adding, removing or reordering a column means
            // changing the loop and the table type together.
            DataTable tbl_tractor = new DataTable();
            tbl_tractor.Columns.AddRange(new DataColumn[] {
                new DataColumn("deliverychallan_id", typeof(int)),
                new DataColumn("allotment_id", typeof(int)),
                new DataColumn("salesorder_id", typeof(int)),
                new DataColumn("deliverytype_id", typeof(int)),
                new DataColumn("commreason_id", typeof(int)),
                new DataColumn("noncommreason_id1", typeof(int)),
                new DataColumn("noncommreason_id2", typeof(int)),
                new DataColumn("chasis_no", typeof(string)),
                new DataColumn("deliverydate", typeof(DateTime)),
                new DataColumn("installer_id", typeof(int)),
                new DataColumn("installdate", typeof(DateTime)),
                new DataColumn("checklist", typeof(string)),
                new DataColumn("customer_name", typeof(string)),
                new DataColumn("customer_address", typeof(string)),
                new DataColumn("district_id", typeof(int)),
                new DataColumn("tehsil_id", typeof(int)),
                new DataColumn("village_id", typeof(int)),
                new DataColumn("block_id", typeof(int)),
                new DataColumn("post_id", typeof(int)),
                new DataColumn("aadhar_number", typeof(string)),
                new DataColumn("is_trade_plate", typeof(string)),
                new DataColumn("pincode", typeof(string)),
                new DataColumn("sync_id", typeof(long)),
            });
            // Each challan becomes one row. When CustomerAddress is null, the ?. operators give
            // null for every customer field instead of throwing. CheckListIds is flattened to one
            // comma-separated string, so ids 3, 7 and 9 become "3,7,9". is_trade_plate sits
            // between aadhar_number and pincode to follow the column order above.
            foreach (M_SaveDeliveryChallan item in request.DeliveryChallans)
            {
                tbl_tractor.Rows.Add(item.DeliveryChallanId,item.AllotmentId,item.SalesOrderId,item.DeliveryTypeId,
                    item.CommReasonId,item.NonCommReasonId1,item.NonCommReasonId2,item.ChasisNo,item.DeliveryDate,
                    item.InstallerId,item.InstallDate,string.Join(",", item.CheckListIds),item.CustomerAddress?.Name,
                    item.CustomerAddress?.Address,item.CustomerAddress?.DistrictId,item.CustomerAddress?.TehsilId,
                    item.CustomerAddress?.VillageId,item.CustomerAddress?.BlockId,item.CustomerAddress?.PostId,
                    item.CustomerAddress?.AadharNumber,item.IsTradePlate,item.CustomerAddress?.Pincode,item.SyncId
                );
            }

            DbParam[] param = new DbParam[5];
            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            param[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            param[4] = new DbParam("@tbl_delivery_challan", tbl_tractor, SqlDbType.Structured);

            // The procedure both saves the rows and returns the data read below. Table 0 holds the
            // overall status row, table 1 the per-challan results, table 2 the accessories and
            // table 3 the installer and notification rows.
            DataSet ds = Db.GetDataSet("usp_api_save_delevery_challan_get", param);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                // A negative result carries the allotment and return dates from the same status
                // row back to the caller. The response list stays null in this case.
                if (output < 0)
                {
                    allotment_date = Db.ToString(ds.Tables[0].Rows[0]["allotment_date"]);
                    return_date = Db.ToString(ds.Tables[0].Rows[0]["return_date"]);
                }

                // Only a positive result builds the list. This branch indexes Tables[1], Tables[2]
                // and Tables[3] without checking Tables.Count, so it relies on the procedure
                // returning all four tables on success.
                if (output > 0)
                {
                    response = new List<M_DeliveryChallan_Result>();
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        M_DeliveryChallan_Result item = new M_DeliveryChallan_Result();
                        item.SyncId = Db.ToLong(dr["sync_id"]);
                        // Result of each row is used below as the key that links this challan to
                        // its accessory rows (outward_id) and its installer row
                        // (delivery_challan_id).
                        item.Result = Db.ToInteger(dr["result"]);
                        item.Status = Db.ToInteger(dr["status"]);
                        item.Message = Db.ToString(dr["message"]);
                        item.DeliveryNo = Db.ToString(dr["delivery_no"]);
                        item.DeliveryDate = Db.ToString(dr["delivery_date"]);
                        item.CustomerName = Db.ToString(dr["customer_name"]);
                        item.CustomerContactNo = Db.ToString(dr["customer_phone"]);
                        item.CustomerAddress = Db.ToString(dr["customer_address"]);
                        item.ModelNumber = Db.ToString(dr["model_no"]);
                        item.TractorColor = Db.ToString(dr["colour"]);
                        item.TractorChasisNo = Db.ToString(dr["chasis_no"]);
                        item.TractorEngineNo = Db.ToString(dr["eng_no"]);
                        item.AadharNumber = Db.ToString(dr["aadhar_number"]);
                        // grand_total is read as a decimal and turned into a display string with
                        // comma grouping and no decimals by the shared Common helper.
                        item.Amount = Common.Common.FormatAmountWithCommaNoDecimal(Db.ToDecimal(dr["grand_total"]));

                        // DataTable.Select filters by an expression string built from the integer
                        // Result. For example, a Result of 42 gives "outward_id = 42", and every
                        // matching accessory row is copied.
                        DataRow[] accessories=ds.Tables[2].Select("outward_id = " + item.Result);
                        if (accessories!=null && accessories.Any())
                        {
                            foreach (DataRow drAccessory in accessories)
                            {
                                M_SalesOrderAccessory accessory = new M_SalesOrderAccessory();
                                accessory.MaterialId = Convert.ToInt32(drAccessory["material_id"]);
                                accessory.MaterialName = Convert.ToString(drAccessory["material_name"]);
                                accessory.Qty = Convert.ToInt32(drAccessory["qty"]);
                                // DiscountType is set to an empty string rather than left unset
                                // for accessories returned on a saved challan.
                                accessory.DiscountType = "";
                                item.Accesories.Add(accessory);
                            }
                        }
                        // Only the first installer row for this challan is used, and any others
                        // are ignored. When there is none, the installer details and PushMessage
                        // fields are not set for this item.
                        DataRow drInstaller=ds.Tables[3].Select("delivery_challan_id = " + item.Result).FirstOrDefault();
                        if (drInstaller!=null)
                        {
                            M_Install_Process installer = new M_Install_Process();
                            installer.InstallId = Db.ToInteger(drInstaller["sal_install_process_id"]);
                            installer.InstallDate = Db.ToString(drInstaller["installation_date"]);
                            installer.DeliveryDate = Db.ToString(drInstaller["delivery_date"]); ;
                            installer.Customer = Db.ToString(drInstaller["customer_name"]);
                            installer.Phone = Db.ToString(drInstaller["phone"]);
                            installer.MaterialId = Db.ToInteger(drInstaller["material_id"]);
                            installer.ModelName = Db.ToString(drInstaller["model_name"]);
                            installer.Village = Db.ToString(drInstaller["village"]);
                            installer.District = Db.ToString(drInstaller["district"]);
                            installer.NPCCId = Db.ToInteger(drInstaller["npcc_id"]);
                            installer.NPCCCode = Db.ToString(drInstaller["npcc_no"]);
                            installer.NPCCStatus = Db.ToString(drInstaller["npcc_status"]);
                            installer.ChasisNo = Db.ToString(drInstaller["chasis_no"]);
                            string model_image = Db.ToString(drInstaller["model_image"]); ;
                            // An empty model_image falls back to the shared default image.
                            // Otherwise the file name is prefixed with the model image path, so
                            // "x.png" becomes ModelImageGetPath followed by "x.png".
                            installer.ModelImage = model_image != "" ? Common.Common.ModelImageGetPath + model_image : Common.Common.DefaultModelImage;
                            installer.Info = Db.ToString(drInstaller["message"]);
                            installer.NotificationId = Db.ToInteger(drInstaller["notify_id"]);

                            // The push payload takes the device key and nc_type from the installer
                            // row and carries the installer object built above as its Details.
                            // This assumes PushMessage is already created on the new result item.
                            item.PushMessage.devicekey = Db.ToString(drInstaller["device_key"]);
                            item.PushMessage.Type = Db.ToInteger(drInstaller["nc_type"]);
                            item.PushMessage.Details = installer;
                        }
                        response.Add(item);
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Records one uploaded file against a delivery challan, together with the dealer, company,
        /// creating user and a file number. It returns whatever Db.Insert yields for the procedure
        /// call.
        /// </summary>
        public int SaveDeliveryChallanAttachment(M_DeliveryChallanAttachment request)
        {
            DbParam[] param = new DbParam[6];
            param[0] = new DbParam("@deliverychallan_id", request.DeliveryChallanId, SqlDbType.Int);
            param[1] = new DbParam("@adm_dealer_id", request.DealerId, SqlDbType.Int);
            param[2] = new DbParam("@adm_company_id", request.CompanyId, SqlDbType.Int);
            param[3] = new DbParam("@c_by", request.UserId, SqlDbType.Int);
            param[4] = new DbParam("@file_name", request.FileName, SqlDbType.VarChar);
            param[5] = new DbParam("@fileno", request.FileNo, SqlDbType.Int);
            return Db.Insert("usp_api_delivery_challan_file_ins", param, true);
        }
        /// <summary>
        /// Loads everything needed to render one delivery challan document. output, pdf_name and
        /// email are set from the first row whether or not the result is positive. The details
        /// object is built only when result &gt; 0 and is otherwise null. The catch discards any
        /// exception, so the caller gets null, or an object filled up to the point of failure, and
        /// the ref values may already be set.
        /// </summary>
        public M_DeliveryChallan_Details GetDeliveryChallanDetails(M_GetDeliveryChallanPDF request, ref int output, ref string pdf_name, ref string email)
        {
            M_DeliveryChallan_Details response = null;
            try
            {
                DbParam[] param = new DbParam[4];
                param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
                param[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
                param[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
                param[3] = new DbParam("@delivery_challan_id", request.DeliveryChallanId, SqlDbType.Int);
                DataSet ds = Db.GetDataSet("usp_api_get_delevery_challan_dtl", param);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    output = Db.ToInteger(dr["result"]);
                    pdf_name = Db.ToString(dr["pdf_name"]);
                    email = Db.ToString(dr["dealer_email"]);
                    // Header fields all come from the single first row of table 0. The PDF name
                    // and dealer email are read again here, so the details object carries the same
                    // values as the ref parameters.
                    if (output > 0)
                    {
                        response = new M_DeliveryChallan_Details();
                        response.PDFName = Db.ToString(dr["pdf_name"]);
                        response.DealerName = Db.ToString(dr["dealer_name"]);
                        response.DealerGST = Db.ToString(dr["dealer_gst"]);
                        response.DealerAddress = Db.ToString(dr["dealer_address"]);
                        response.DealerLocation = Db.ToString(dr["dealer_location"]);
                        response.BranchLocation = Db.ToString(dr["branch_location"]);
                        response.DealerPincode = Db.ToString(dr["dealer_pincode"]);
                        response.DealerPhoneNo = Db.ToString(dr["dealer_phone"]);
                        response.DealerEmail = Db.ToString(dr["dealer_email"]);
                        response.DeliveryNo = Db.ToString(dr["doc_no"]);
                        response.DeliveryDate = Db.ToString(dr["doc_date"]);
                        response.CustomerName = Db.ToString(dr["cust_name"]);
                        response.FatherName = Db.ToString(dr["father_name"]);
                        response.CustomerPhoneNo = Db.ToString(dr["cust_phno"]);
                        response.CustomerAddress = Db.ToString(dr["cust_address"]);
                        response.CustomerVillage = Db.ToString(dr["cust_village"]);
                        response.SaleMode = Db.ToString(dr["sale_mode"]);
                        response.CreatedBy = Db.ToString(dr["created_by"]);
                        response.HypothecatedTo = Db.ToString(dr["hypothecated_to"]);
                        response.Location = Db.ToString(dr["finance_location"]);
                        response.Date = Db.ToString(dr["curr_date"]);
                        response.Time = Db.ToString(dr["curr_time"]);
                        response.TNC = Db.ToString(dr["tnc"]);
                        // Tables 1 to 3 are each optional. Each one is read only if the DataSet
                        // has that many tables and the table has rows, so a missing table leaves
                        // its list as it was. This assumes Materials, OEItems and InsuranceList
                        // are already created on the new object.
                        if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                        {
                            foreach (DataRow mat in ds.Tables[1].Rows)
                            {
                                M_DeliveryChallan_Material m = new M_DeliveryChallan_Material();
                                m.Code = Db.ToString(mat["material_code"]);
                                m.Name = Db.ToString(mat["material_name"]);
                                m.ChasisNo = Db.ToString(mat["chasis_no"]);
                                m.EngineNo = Db.ToString(mat["eng_no"]);
                                m.Color = Db.ToString(mat["colour"]);
                                m.Qty = Db.ToInteger(mat["qty"]);
                                response.Materials.Add(m);
                            }
                        }
                        if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                        {
                            foreach (DataRow oe in ds.Tables[2].Rows)
                            {
                                M_DeliveryChallan_OE m = new M_DeliveryChallan_OE();
                                m.Item = Db.ToString(oe["oe_item"]);
                                m.Make = Db.ToString(oe["oe_make"]);
                                m.TyreType = Db.ToString(oe["tyre_type"]);
                                m.Size = Db.ToString(oe["size"]);
                                m.SerialNo = Db.ToString(oe["serial_no"]);
                                response.OEItems.Add(m);
                            }
                        }
                        if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
                        {
                            decimal totalInsurance = 0.0M;
                            foreach (DataRow insurance in ds.Tables[3].Rows)
                            {
                                Insurance item = new Insurance();
                                // An external policy ("Y") keeps only its external policy code.
                                // Insurer, product and coverage are set to null, the premium and
                                // tax percentages to zero, and PriceWithTax is not assigned. Any
                                // other flag value is treated as a dealer-sold policy with all
                                // pricing fields read from the row.
                                if (Convert.ToString(insurance["is_external_insurance"]) == "Y")
                                {
                                    item.InsurerName = null;
                                    item.PolicyCode = Db.ToString(insurance["external_policy_code"]);
                                    item.ProductName = null;
                                    item.CoverageType = null;
                                    item.PremiumFlatFee = 0.0M;
                                    item.PremiumRatePercent = 0.0M;
                                    item.ServiceTaxPercent = 0.0M;
                                    item.IsExternal = 'Y';
                                }
                                else
                                {
                                    item.InsurerName = Db.ToString(insurance["insurer_name"]);
                                    item.ProductName = Db.ToString(insurance["product_name"]);
                                    item.PolicyCode = Db.ToString(insurance["dealer_policy_code"]);
                                    item.CoverageType = Db.ToString(insurance["coverage_type"]);
                                    item.PremiumFlatFee = Db.ToDecimal(insurance["premium_flat_fee"]);
                                    item.PremiumRatePercent = Db.ToDecimal(insurance["premium_rate_percent"]);
                                    item.ServiceTaxPercent = Db.ToDecimal(insurance["service_tax_percent"]);
                                    item.PriceWithTax = Db.ToDecimal(insurance["total_price"]);
                                    item.IsExternal = 'N';
                                }
                                totalInsurance += Db.ToDecimal(insurance["total_price"]);
                                response.InsuranceList.Add(item);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return response;
        }
        /// <summary>
        /// Stores the given PDF file name against the challan identified by the request's user,
        /// dealer, company and challan ids. It returns the value from Db.Insert.
        /// </summary>
        public int UpdateDeliveryChallanPDF(M_GetDeliveryChallanPDF request, string pdf_name)
        {
            DbParam[] param = new DbParam[5];
            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            param[3] = new DbParam("@delivery_challan_id", request.DeliveryChallanId, SqlDbType.Int);
            param[4] = new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar);
            return Db.Insert("usp_api_upd_delevery_challan_pdf", param, true);
        }
        #region CreateInvoice
        /// <summary>
        /// Creates or saves a sale invoice, with its line items passed as a table-valued parameter.
        /// response is always a new object. If no row comes back, it keeps its default values and
        /// invoice_no keeps its incoming value. Otherwise StatusId takes the procedure's result
        /// code, Date takes PrvInvoiceDate, and invoice_no takes doc_code.
        /// </summary>
        public DBResponse SaveInvoice(M_SaleInvoice request, ref string invoice_no)
        {
            DBResponse response = new DBResponse();
            DataTable tbl_items = new DataTable();
            // As with the challan table, column order must match the positional Rows.Add call
            // below and the ordinal layout of the SQL table type.
            tbl_items.Columns.AddRange(new DataColumn[] {
                new DataColumn("material_id", typeof(int)),
                new DataColumn("qty", typeof(int)),
                new DataColumn("amount", typeof(decimal)),
                new DataColumn("tax_id", typeof(int)),
                new DataColumn("tax_amount", typeof(decimal)),
                new DataColumn("discount_type", typeof(string)),
                new DataColumn("discount_value", typeof(decimal)),
                new DataColumn("net_amount", typeof(decimal))
            });
            foreach (M_SaleInvoice_Item item in request.Items)
            {
                // Items with a MaterialId of zero or less are left out. For example, items with
                // ids 5, 0 and 8 produce two rows, for 5 and 8, so the table can be empty even
                // when Items is not.
                if (item.MaterialId > 0)
                {
                    tbl_items.Rows.Add(item.MaterialId, item.Qty, item.Amount, item.TaxId, item.TaxAmount,
                    item.DiscountType, item.DiscountValue, item.NetAmount);
                }
            }

            DbParam[] param = new DbParam[25];
            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            param[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            param[4] = new DbParam("@allotment_id", request.AllotmentId, SqlDbType.Int);
            param[5] = new DbParam("@deliverychallan_id", request.DeliveryChallanId, SqlDbType.Int);
            param[6] = new DbParam("@enquiry_id", request.EnquiryId, SqlDbType.Int);
            param[7] = new DbParam("@salesorder_id", request.SalesOrderId, SqlDbType.Int);
            param[8] = new DbParam("@modeofpayment_id", request.ModeofPaymentId, SqlDbType.Int);
            param[9] = new DbParam("@tax_id", request.TaxId, SqlDbType.Int);
            param[10] = new DbParam("@taxamount", request.TaxAmount, SqlDbType.Decimal);
            param[11] = new DbParam("@grandtotal", request.GrandTotal, SqlDbType.Decimal);
            // A null or empty IsPerforma is sent as "N", so the procedure always receives a flag
            // value.
            param[12] = new DbParam("@is_performa", string.IsNullOrEmpty(request.IsPerforma) ? "N" : request.IsPerforma, SqlDbType.VarChar);
            param[13] = new DbParam("@tbl_items", tbl_items, SqlDbType.Structured);

            param[14] = new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int);
            param[15] = new DbParam("@invoice_date", request.InvoiceDate, SqlDbType.VarChar);
            param[16] = new DbParam("@customer_name", request.CustomerName, SqlDbType.VarChar);
            param[17] = new DbParam("@father_name", request.FatherName, SqlDbType.VarChar);
            param[18] = new DbParam("@address", request.Address, SqlDbType.VarChar);
            param[19] = new DbParam("@district_id", request.DistrictId, SqlDbType.Int);
            param[20] = new DbParam("@tehsil_id", request.TehsilId, SqlDbType.Int);
            param[21] = new DbParam("@village_id", request.VillageId, SqlDbType.Int);
            param[22] = new DbParam("@pincode", request.Pincode, SqlDbType.VarChar);

            // The finance scheme and location are sent as given, including null when the request
            // has none.
            param[23] = new DbParam("@finance_scheme_id", request.FinanaceSchemeId, SqlDbType.Int);
            param[24] = new DbParam("@finance_location", request.FinanaceLocation, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_api_save_invoice_get", param);
            // Only the first row of table 0 is read. Any further rows or tables from the procedure
            // are ignored.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                int result = Db.ToInteger(dr["result"]);
                invoice_no = Db.ToString(dr["doc_code"]);
                response.Date = Db.ToString(dr["PrvInvoiceDate"]);
                response.StatusId = Db.ToInteger(dr["result"]);
            }
            return response;
        }
        #endregion
    }
}

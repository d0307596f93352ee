/*
 * Reads sales invoices, invoice and enquiry search pages, and sales quotations through stored
 * procedures, and saves new quotations through one. Each method builds a DbParam array, runs a
 * procedure with Db.GetDataSet or Db.Insert, and maps DataRow columns by name onto business
 * models. The invoice and search methods catch every exception and report how the call went
 * through a Message field. Their first result row carries a result key, and a key of zero or less
 * means the message column holds the reason. The quotation methods have no such handling: they
 * return null when no row comes back and let exceptions reach the caller. Paged methods read the
 * page of rows from table 0 and the overall count from table 1.
 */
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository

    {
        /// <summary>
        /// Maps one invoice report row onto an InvoiceReport. Every column except TotalRecords is
        /// read by name, so a result set without any of them makes the indexer throw. TotalRecords
        /// is optional and becomes 0 when the table has no such column, so this mapper works for
        /// result sets with or without a count column. RowNum is read as a long, while the id
        /// columns are read as ints.
        /// </summary>
        private InvoiceReport FillInvoiceReport(DataRow row)
        {
            return new InvoiceReport
            {
                InvoiceId = Db.ToInt(row["InvoiceId"]),
                InvoiceNo = Db.ToString(row["InvoiceNo"]),
                InvoiceDate = Db.ToString(row["InvoiceDate"]),
                ChassisNo = Db.ToString(row["ChassisNo"]),
                CustomerId = Db.ToInt(row["CustomerId"]),
                CustomerName = Db.ToString(row["CustomerName"]),
                FatherName = Db.ToString(row["FatherName"]),
                MobileNo = Db.ToString(row["MobileNo"]),
                WhatsappNumber = Db.ToString(row["WhatsappNumber"]),
                Address1 = Db.ToString(row["Address1"]),
                Pincode = Db.ToString(row["Pincode"]),
                AadhaarNo = Db.ToString(row["AadhaarNo"]),
                City = Db.ToString(row["City"]),
                Village = Db.ToString(row["Village"]),
                SalesmanId = Db.ToInt(row["SalesmanId"]),
                SalesmanName = Db.ToString(row["SalesmanName"]),
                ModelId = Db.ToInt(row["ModelId"]),
                ModelName = Db.ToString(row["ModelName"]),
                VariantName = Db.ToString(row["VariantName"]),
                ModelImage = Db.ToString(row["ModelImage"]),
                InvoiceAmount = Db.ToDecimal(row["InvoiceAmount"]),
                TaxAmount = Db.ToDecimal(row["TaxAmount"]),
                TaxPercent = Db.ToDecimal(row["TaxPercent"]),
                NetAmount = Db.ToDecimal(row["NetAmount"]),
                DealerID = Db.ToInt(row["DealerID"]),
                DealerName = Db.ToString(row["DealerName"]),
                ZoneId = Db.ToInt(row["ZoneId"]),
                ZoneName = Db.ToString(row["ZoneName"]),
                StateName = Db.ToString(row["StateName"]),
                InvoiceType = Db.ToString(row["InvoiceType"]),
                RowNum = Db.ToLong(row["RowNum"]),
                TotalRecords = row.Table.Columns.Contains("TotalRecords") ? Db.ToInt(row["TotalRecords"]) : 0
            };
        }
        /// <summary>
        /// Gets invoice details by invoice_id or enquiry_id
        /// </summary>
        public M_InvoiceDetailsView GetInvoiceDetailsView(int? invoiceId, int? enquiryId, M_InvoiceRequest request)
        {
            // The battery and tyre lists are created up front, so callers get empty lists rather
            // than null when the procedure returns no such rows or the call fails. The placeholder
            // Message is kept on every path that does not overwrite it, including a first table
            // with no rows.
            var result = new M_InvoiceDetailsView
            {
                BatteryDetails = new List<M_InvoiceBatteryDetail>(),
                TyreDetails = new List<M_InvoiceTyreDetail>(),
                Message = "Initializing invoice details"
            };

            // Any exception, whether from the database call or from a column missing in a row, is
            // caught below and turned into Message text, so this method does not throw to its
            // caller.
            try
            {

                // Both ids are nullable, and an id without a value is sent as DBNull rather than
                // 0. The caller can therefore supply either id, or both.
                DbParam[] parameters = new DbParam[]
                {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@invoice_id", invoiceId.HasValue ? (object)invoiceId.Value : DBNull.Value, SqlDbType.Int),
                    new DbParam("@enquiry_id", enquiryId.HasValue ? (object)enquiryId.Value : DBNull.Value, SqlDbType.Int)
                };


                // The result is read as up to three tables. Table 0 is one header row with result,
                // message and the invoice fields, table 1 holds battery rows, and table 2 holds
                // tyre rows.
                DataSet ds = Db.GetDataSet("usp_api_get_invoice_details", parameters);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds.Tables[0].Rows[0];
                    // A result of zero or less means the procedure refused the request. Its
                    // message column is then copied, and the early return leaves all header
                    // fields, batteries and tyres unset.
                    int resultKey = Db.ToInteger(row["result"]);

                    // Check for validation error
                    if (resultKey <= 0)
                    {
                        result.Message = Db.ToString(row["message"]);
                        return result;
                    }

                    // Main invoice details
                    result.InvoiceNo = Db.ToString(row["InvoiceNo"]);
                    // Header fields are copied as text exactly as the procedure formats them.
                    // Dates are not parsed here, so their format is whatever the procedure
                    // returns.
                    result.InvoiceDate = Db.ToString(row["InvoiceDate"]);
                    result.InvoiceStatus = Db.ToString(row["InvoiceStatus"]);
                    result.InvoiceType = Db.ToString(row["InvoiceType"]);
                    result.TaxType = Db.ToString(row["TaxType"]);
                    result.VehicleDeliveryFrom = Db.ToString(row["VehicleDeliveryFrom"]);
                    result.EnquiryNo = Db.ToString(row["EnquiryNo"]);
                    result.EnquiryDate = Db.ToString(row["EnquiryDate"]);
                    result.FinancierBy = Db.ToString(row["FinancierBy"]);
                    result.SalesPerson = Db.ToString(row["SalesPerson"]);

                    // Vehicle details
                    result.ModelDesc = Db.ToString(row["ModelDesc"]);
                    result.Colour = Db.ToString(row["Colour"]);
                    result.ChassisNo = Db.ToString(row["ChassisNo"]);
                    result.EngineNo = Db.ToString(row["EngineNo"]);
                    result.MfgYear = Db.ToString(row["MfgYear"]);
                    result.OmNo = Db.ToString(row["OmNo"]);
                    result.CngLpgCrNo = Db.ToString(row["CngLpgCrNo"]);
                    result.KeyNo = Db.ToString(row["KeyNo"]);

                    // Financial details
                    result.Rate = Db.ToDecimal(row["Rate"]);
                    result.Discount = Db.ToDecimal(row["Discount"]);
                    result.TotalAmount = Db.ToDecimal(row["TotalAmount"]);
                    result.TotalTaxAmount = Db.ToDecimal(row["TotalTaxAmount"]);
                    result.RoundOff = Db.ToDecimal(row["RoundOff"]);
                    result.InvoiceAmount = Db.ToDecimal(row["InvoiceAmount"]);
                    // Amounts are copied as returned, and no arithmetic links them here. NetAmount
                    // is taken from the procedure rather than worked out from InvoiceAmount and
                    // LessPmEDriveSchemeIncentive.
                    result.LessPmEDriveSchemeIncentive = Db.ToDecimal(row["LessPmEDriveSchemeIncentive"]);
                    result.NetAmount = Db.ToDecimal(row["NetAmount"]);

                    // Battery & Customer
                    result.BatteryWWO = Db.ToString(row["BatteryWWO"]);
                    result.BatteryType = Db.ToString(row["BatteryType"]);
                    result.CustomerCode = Db.ToString(row["CustomerCode"]);
                    result.CustomerType = Db.ToString(row["CustomerType"]);

                    // Customer address
                    result.Address1 = Db.ToString(row["Address1"]);
                    result.Address2 = Db.ToString(row["Address2"]);
                    result.Address3 = Db.ToString(row["Address3"]);
                    result.Tehsil = Db.ToString(row["Tehsil"]);
                    result.City = Db.ToString(row["City"]);
                    result.State = Db.ToString(row["State"]);
                    result.PinCode = Db.ToString(row["PinCode"]);
                    result.Locality = Db.ToString(row["Locality"]);
                    result.Country = Db.ToString(row["Country"]);

                    // Personal details
                    result.FirstName = Db.ToString(row["FirstName"]);
                    result.MiddleName = Db.ToString(row["MiddleName"]);
                    result.LastName = Db.ToString(row["LastName"]);
                    result.Mobile = Db.ToString(row["Mobile"]);
                    result.Email = Db.ToString(row["Email"]);
                    result.Telephone = Db.ToString(row["Telephone"]);
                    result.AdharCardNo = Db.ToString(row["AdharCardNo"]);
                    result.PhotoId = Db.ToString(row["PhotoId"]);
                    result.AddressProofId = Db.ToString(row["AddressProofId"]);
                    result.PanCardNo = Db.ToString(row["PanCardNo"]);
                    result.CustomerIdFile = Db.ToString(row["CustomerIdFile"]);
                    result.AddressProofFile = Db.ToString(row["AddressProofFile"]);
                }

                // Battery details (Table 2)
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    // This check sits outside the header block, so batteries are read even when
                    // table 0 had no rows. Each row becomes one list entry, in the order the
                    // procedure returns them.
                    foreach (DataRow row in ds.Tables[1].Rows)
                    {
                        result.BatteryDetails.Add(new M_InvoiceBatteryDetail
                        {
                            RowNum = Db.ToInteger(row["RowNum"]),
                            BatteryMake = Db.ToString(row["BatteryMake"]),
                            BatteryNo = Db.ToString(row["BatteryNo"]),
                            BatteryPower = Db.ToString(row["BatteryPower"])
                        });
                    }
                }

                // Tyre details (Table 3)
                if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                {
                    // Tyres come from table 2 in the same way, and each row becomes one entry in
                    // procedure order.
                    foreach (DataRow row in ds.Tables[2].Rows)
                    {
                        result.TyreDetails.Add(new M_InvoiceTyreDetail
                        {
                            RowNum = Db.ToInteger(row["RowNum"]),
                            TyreMake = Db.ToString(row["TyreMake"]),
                            TyreNumber = Db.ToString(row["TyreNumber"]),
                            Specification = Db.ToString(row["Specification"])
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Fields copied before the failure stay set. A partly filled object can therefore
                // come back together with an error message.
                result.Message = "Error occurred while fetching invoice details: " + ex.Message;
            }

            // On success Message still holds the initial placeholder text, because no success
            // message is set.
            return result;
        }

        /// <summary>
        /// Gets paginated invoice search list
        /// </summary>
        public InvoiceSearchResult GetInvoiceSearchList(M_Lead_Request request, InvoiceSearchFilters filters, string role, int pageNo, int pageSize)
        {
            // The list starts empty and is returned empty on every error or no-data path. The
            // Message text tells those cases apart.
            InvoiceSearchResult result = new InvoiceSearchResult
            {
                InvoiceList = new List<InvoiceSearchItem>(),
                Message = "Initializing invoice search"
            };

            // Exceptions, including a missing column or a count table with no rows, end in the
            // catch below instead of reaching the caller.
            try
            {
                // The role sent to the procedure comes from looking up request.UserId, not from
                // the role argument. A null lookup result is sent as an empty string.
                var currentRole = GetRoleCodeFromUserId(request.UserId);
                // Null or empty filter strings are sent as DBNull, so the procedure sees them as
                // unset. Dates go as text in whatever format the caller gave, without parsing.
                // pageNo is passed unchanged, so whether pages count from zero or one is decided
                // by the procedure.
                DbParam[] parameters = new DbParam[]
                {
            new DbParam("@user_id", request.UserId, SqlDbType.Int),
            new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
            new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
            new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
            new DbParam("@role", currentRole ?? string.Empty, SqlDbType.VarChar),
            new DbParam("@from_date", string.IsNullOrEmpty(filters.FromDate) ? (object)DBNull.Value : filters.FromDate, SqlDbType.VarChar),
            new DbParam("@to_date", string.IsNullOrEmpty(filters.ToDate) ? (object)DBNull.Value : filters.ToDate, SqlDbType.VarChar),
            new DbParam("@customer_name", string.IsNullOrEmpty(filters.CustomerName) ? (object)DBNull.Value : filters.CustomerName, SqlDbType.VarChar),
            new DbParam("@mobile", string.IsNullOrEmpty(filters.Mobile) ? (object)DBNull.Value : filters.Mobile, SqlDbType.VarChar),
            new DbParam("@page_index", pageNo, SqlDbType.Int),
            new DbParam("@page_size", pageSize, SqlDbType.Int)
                };

                // Table 0 holds one page of matches, each row also carrying the result and message
                // columns. Table 1, when present, holds the count across all pages.
                DataSet ds = Db.GetDataSet("usp_api_get_invoice_search_list", parameters);

                if (ds != null && ds.Tables.Count > 0)
                {
                    var dt = ds.Tables[0];

                    if (dt.Rows.Count > 0)
                    {
                        // Only the first row's result key is checked, and it decides for the whole
                        // page.
                        int resultKey = Db.ToInteger(dt.Rows[0]["result"]);

                        // Check result validation
                        if (resultKey <= 0)
                        {
                            result.Message = Db.ToString(dt.Rows[0]["message"]);
                            return result;
                        }

                        // Every row of the page becomes one item in the order returned. Id is read
                        // as a string, not an int.
                        foreach (DataRow row in dt.Rows)
                        {
                            result.InvoiceList.Add(new InvoiceSearchItem
                            {
                                Id = Db.ToString(row["Id"]),
                                InvoiceNumber = Db.ToString(row["InvoiceNumber"]),
                                CustomerName = Db.ToString(row["CustomerName"]),
                                Mobile = Db.ToString(row["Mobile"]),
                                Date = Db.ToString(row["Date"]),
                                ChassisNo = Db.ToString(row["ChassisNo"]),
                                EnquiryNumber = Db.ToString(row["EnquiryNumber"]),
                                ModelName = Db.ToString(row["ModelName"])
                            });
                        }

                        // When there is no second table, TotalRecords stays at its default and the
                        // message below reports that value.
                        if (ds.Tables.Count > 1)
                        {
                            result.TotalRecords = Db.ToInteger(ds.Tables[1].Rows[0]["TotalRecords"]);
                        }

                        // The message gives the total across all pages, not the page size. With 45
                        // matches and pageSize 10, it reads "Found 45 invoice records" while
                        // InvoiceList holds 10 items.
                        result.Message = $"Found {result.TotalRecords} invoice records";
                    }
                    else
                    {
                        // An empty first table is reported apart from the case below, where no
                        // table or no data set came back.
                        result.Message = "No invoice records found";
                    }
                }
                else
                {
                    result.Message = "No data returned from search";
                }
            }
            catch (Exception ex)
            {
                // Items added before the exception remain in InvoiceList alongside the error text.
                result.Message = "Error occurred while searching invoices: " + ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Gets paginated enquiry search list for invoice form
        /// </summary>
        public EnquirySearchResultForInvoice GetEnquirySearchListForInvoice(
            M_Lead_Request request,
            InvoiceSearchFilters filters,
            string role,
            int pageNo,
            int pageSize)
        {
            // Mirrors the invoice search, but calls the enquiry-for-invoice procedure and fills
            // EnquiryList. In each row InvoiceNumber is secondary data and EnquiryNumber is the
            // main key.
            var result = new EnquirySearchResultForInvoice
            {
                EnquiryList = new List<EnquirySearchItemForInvoice>(),
                Message = "Initializing enquiry search for invoice"
            };

            try
            {
                // As in the invoice search, the role comes from looking up the user id, with null
                // sent as an empty string.
                var currentRole = GetRoleCodeFromUserId(request.UserId);

                // The parameters match the invoice search exactly, so the same
                // InvoiceSearchFilters values drive both procedures. Empty strings become DBNull.
                DbParam[] parameters = new DbParam[]
                {
            new DbParam("@user_id", request.UserId, SqlDbType.Int),
            new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
            new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
            new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
            new DbParam("@role", currentRole ?? string.Empty, SqlDbType.VarChar),
            new DbParam("@from_date", string.IsNullOrEmpty(filters.FromDate) ? (object)DBNull.Value : filters.FromDate, SqlDbType.VarChar),
            new DbParam("@to_date", string.IsNullOrEmpty(filters.ToDate) ? (object)DBNull.Value : filters.ToDate, SqlDbType.VarChar),
            new DbParam("@customer_name", string.IsNullOrEmpty(filters.CustomerName) ? (object)DBNull.Value : filters.CustomerName, SqlDbType.VarChar),
            new DbParam("@mobile", string.IsNullOrEmpty(filters.Mobile) ? (object)DBNull.Value : filters.Mobile, SqlDbType.VarChar),
            new DbParam("@page_index", pageNo, SqlDbType.Int),
            new DbParam("@page_size", pageSize, SqlDbType.Int)
                };

                // The same table layout is expected: a page of rows in table 0, each with result
                // and message, and the count in table 1.
                DataSet ds = Db.GetDataSet("usp_api_get_enquiry_search_list_for_invoice", parameters);

                if (ds != null && ds.Tables.Count > 0)
                {
                    var dt = ds.Tables[0];

                    if (dt.Rows.Count > 0)
                    {
                        // The first row's result key decides for the whole page. A key of zero or
                        // less returns only the procedure's message with an empty list.
                        int resultKey = Db.ToInteger(dt.Rows[0]["result"]);

                        // Check result validation
                        if (resultKey <= 0)
                        {
                            result.Message = Db.ToString(dt.Rows[0]["message"]);
                            return result;
                        }

                        foreach (DataRow row in dt.Rows)
                        {
                            result.EnquiryList.Add(new EnquirySearchItemForInvoice
                            {
                                Id = Db.ToString(row["Id"]),
                                EnquiryNumber = Db.ToString(row["EnquiryNumber"]),
                                CustomerName = Db.ToString(row["CustomerName"]),
                                Mobile = Db.ToString(row["Mobile"]),
                                Date = Db.ToString(row["Date"]),
                                ChassisNo = Db.ToString(row["ChassisNo"]),
                                InvoiceNumber = Db.ToString(row["InvoiceNumber"]),
                                ModelName = Db.ToString(row["ModelName"])
                            });
                        }

                        if (ds.Tables.Count > 1)
                        {
                            // When a second table exists, its first row is read for the total. If
                            // the table is missing, TotalRecords stays at its default.
                            result.TotalRecords = Db.ToInteger(ds.Tables[1].Rows[0]["TotalRecords"]);
                        }

                        // The count reported is the total across all pages, not the number of
                        // items in EnquiryList.
                        result.Message = $"Found {result.TotalRecords} enquiry records";
                    }
                    else
                    {
                        result.Message = "No enquiry records found";
                    }
                }
                else
                {
                    result.Message = "No data returned from search";
                }
            }
            catch (Exception ex)
            {
                // Items added before a failure remain in the list alongside the error text.
                result.Message = "Error occurred while searching enquiries: " + ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Loads enquiry, customer, model and price data for one enquiry into an
        /// M_SalesQuotationDetail. Quotation amounts and ids are left at their defaults. Unlike the
        /// invoice methods, there is no try/catch and no result-key check, so database errors reach
        /// the caller.
        /// </summary>
        public M_SalesQuotationDetail GetSalesQuotationDetail(
                    int userId,
                    int branchId,
                    int dealerId,
                    int companyId,
                    int enquiryId)
        {
            DbParam[] parameters =
            {
        new DbParam("@user_id", userId, SqlDbType.Int),
        new DbParam("@branch_id", branchId, SqlDbType.Int),
        new DbParam("@dealer_id", dealerId, SqlDbType.Int),
        new DbParam("@company_id", companyId, SqlDbType.Int),
        new DbParam("@enquiry_id", enquiryId, SqlDbType.Int)
    };

            var ds = Db.GetDataSet(
                "usp_api_get_sales_quotation_details",
                parameters);

            // Only the first row of the first table is used, and any further rows or tables are
            // ignored.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var r = ds.Tables[0].Rows[0];

                return new M_SalesQuotationDetail
                {
                    EnquiryNo = Db.ToString(r["EnquiryNo"]),
                    EnquiryDate = Db.ToString(r["EnquiryDate"]),
                    PreferredFinancer = Db.ToString(r["PreferredFinancer"]),
                    EnquiryStatus = Db.ToString(r["EnquiryStatus"]),
                    SalesPerson = Db.ToString(r["SalesPerson"]),

                    CustomerCode = Db.ToString(r["CustomerCode"]),
                    CustomerName = Db.ToString(r["CustomerName"]),
                    MobileNo = Db.ToString(r["MobileNo"]),
                    Address1 = Db.ToString(r["Address1"]),
                    Address2 = Db.ToString(r["Address2"]),
                    Address3 = Db.ToString(r["Address3"]),
                    Tehsil = Db.ToString(r["Tehsil"]),
                    City = Db.ToString(r["City"]),
                    State = Db.ToString(r["State"]),
                    PinCode = Db.ToString(r["PinCode"]),
                    Locality = Db.ToString(r["Locality"]),
                    Country = Db.ToString(r["Country"]),
                    Email = Db.ToString(r["Email"]),

                    ModelCode = Db.ToString(r["ModelCode"]),
                    ModelName = Db.ToString(r["ModelName"]),
                    ModelDesc = Db.ToString(r["ModelDesc"]),
                    ModelVariant = Db.ToString(r["ModelVariant"]),

                    SaleType = Db.ToString(r["SaleType"]),
                    Quantity = Db.ToInteger(r["Quantity"]),
                    VehicleColor = Db.ToString(r["VehicleColor"]),
                    VehiclePrice = Db.ToDecimal(r["VehiclePrice"]),
                    TaxPercent = Db.ToDecimal(r["TaxPercent"])
                };
            }

            // Null means no data set, no table or no row came back, so callers must check for it
            // before use.
            return null;
        }

        /// <summary>
        /// Saves a quotation through usp_sales_quotation_add and returns the int that Db.Insert
        /// gives when asked with returnId: true. All amounts and totals are passed exactly as the
        /// model holds them; none are worked out or checked here.
        /// </summary>
        public int AddSalesQuotation(M_SalesQuotationDetail model)
        {
            // QuotationDate must match dd-MM-yyyy exactly, with two-digit day and month, dashes
            // and a four-digit year. A single-digit day or month, slashes, or a year-first string
            // all fail, and a null string also fails instead of throwing.
            if (!DateTime.TryParseExact(
                model.QuotationDate,
                "dd-MM-yyyy",
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None,
                out var parsedDate))
            {
                // A date that cannot be parsed falls back to the current local time instead of
                // raising an error, so the caller is not told. Sent as SqlDbType.Date, only the
                // date part is kept.
                parsedDate = DateTime.Now;
            }

            // Parameter names mix several styles, and each must match the procedure's parameter
            // name exactly. The enquiry is identified by EnquiryNo text rather than by an id.
            DbParam[] parameters = new DbParam[]
            {
        new DbParam("@QuotationId", model.QuotationId, SqlDbType.Int),
        new DbParam("@QuotationDate", parsedDate, SqlDbType.Date),
        new DbParam("@EnquiryNo", model.EnquiryNo, SqlDbType.NVarChar),

        new DbParam("@Quantity", model.Quantity, SqlDbType.Int),
        new DbParam("@Rate", model.Rate, SqlDbType.Decimal),
        new DbParam("@Discount", model.Discount, SqlDbType.Decimal),
        new DbParam("@TotalAmount", model.TotalAmount, SqlDbType.Decimal),

        new DbParam("@FabricationCharges", model.FabricationCharges, SqlDbType.Decimal),
        new DbParam("@RtoCharges", model.RtoCharges, SqlDbType.Decimal),
        new DbParam("@InsuranceCharges", model.InsuranceCharges, SqlDbType.Decimal),
        new DbParam("@LocalBodyTaxCharges", model.LocalBodyTaxCharges, SqlDbType.Decimal),
        new DbParam("@Total_Charge", model.Total_Charge, SqlDbType.Decimal),

        new DbParam("@Tax_Amount", model.Tax_Amount, SqlDbType.Decimal),
        new DbParam("@Net_Total", model.Net_Total, SqlDbType.Decimal),
        new DbParam("@Round_Off", model.Round_Off, SqlDbType.Decimal),
        new DbParam("@Grand_Total", model.Grand_Total, SqlDbType.Decimal),

        new DbParam("@adm_dealer_id", model.AdmDealerId, SqlDbType.Int),
        new DbParam("@adm_company_id", model.AdmCompanyId, SqlDbType.Int),
        new DbParam("@branch_id", model.BranchId, SqlDbType.Int),
        new DbParam("@c_by", model.CreatedBy, SqlDbType.Int)
            };

            return Db.Insert(
                "usp_sales_quotation_add",
                parameters,
                returnId: true);
        }

        /// <summary>
        /// Loads one saved quotation with its enquiry, customer, model, branch and dealer data,
        /// using only the quotation id. It has no exception handling, so database errors reach the
        /// caller.
        /// </summary>
        public M_SalesQuotationDetail GetQuotationFullDetail(int quotationId)
        {
            DbParam[] parameters =
            {
        new DbParam("@quotation_id", quotationId, SqlDbType.Int)
    };

            var ds = Db.GetDataSet( "usp_api_get_sales_quotation_full_details", parameters );

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var r = ds.Tables[0].Rows[0];

                // Several properties come from columns with other names. GSTNumber comes from
                // GSTNo, DealerMobNo from CreatedByMobile, and the Adm ids from adm_company_id and
                // adm_dealer_id. QuotationDate is text as the procedure formats it, so it need not
                // match the dd-MM-yyyy format that AddSalesQuotation parses.
                return new M_SalesQuotationDetail
                {
                    QuotationId = Db.ToInt(r["QuotationId"]),
                    QuotationNo = Db.ToString(r["QuotationNo"]),
                    QuotationDate = Db.ToString(r["QuotationDate"]),
                    EnquiryId = Db.ToInt(r["EnquiryId"]),
                    Quantity = Db.ToInt(r["Quantity"]),
                    Rate = Db.ToDecimal(r["Rate"]),
                    Discount = Db.ToDecimal(r["Discount"]),
                    TotalAmount = Db.ToDecimal(r["TotalAmount"]),
                    FabricationCharges = Db.ToDecimal(r["FabricationCharges"]),
                    RtoCharges = Db.ToDecimal(r["RtoCharges"]),
                    InsuranceCharges = Db.ToDecimal(r["InsuranceCharges"]),
                    LocalBodyTaxCharges = Db.ToDecimal(r["LocalBodyTaxCharges"]),
                    Total_Charge = Db.ToDecimal(r["Total_Charge"]),
                    Tax_Amount = Db.ToDecimal(r["Tax_Amount"]),
                    Net_Total = Db.ToDecimal(r["Net_Total"]),
                    Round_Off = Db.ToDecimal(r["Round_Off"]),
                    Grand_Total = Db.ToDecimal(r["Grand_Total"]),

                    EnquiryNo = Db.ToString(r["EnquiryNo"]),
                    EnquiryDate = Db.ToString(r["EnquiryDate"]),
                    PreferredFinancer = Db.ToString(r["PreferredFinancer"]),
                    EnquiryStatus = Db.ToString(r["EnquiryStatus"]),
                    SalesPerson = Db.ToString(r["SalesPerson"]),

                    CustomerCode = Db.ToString(r["CustomerCode"]),
                    CustomerName = Db.ToString(r["CustomerName"]),
                    MobileNo = Db.ToString(r["MobileNo"]),
                    Address1 = Db.ToString(r["Address1"]),
                    Address2 = Db.ToString(r["Address2"]),
                    Address3 = Db.ToString(r["Address3"]),
                    Tehsil = Db.ToString(r["Tehsil"]),
                    City = Db.ToString(r["City"]),
                    State = Db.ToString(r["State"]),
                    PinCode = Db.ToString(r["PinCode"]),
                    Locality = Db.ToString(r["Locality"]),
                    Country = Db.ToString(r["Country"]),
                    Email = Db.ToString(r["Email"]),

                    ModelCode = Db.ToString(r["ModelCode"]),
                    ModelName = Db.ToString(r["ModelName"]),
                    ModelDesc = Db.ToString(r["ModelDesc"]),
                    ModelVariant = Db.ToString(r["ModelVariant"]),

                    SaleType = Db.ToString(r["SaleType"]),
                    VehicleColor = Db.ToString(r["VehicleColor"]),
                    VehiclePrice = Db.ToDecimal(r["VehiclePrice"]),
                    TaxPercent = Db.ToDecimal(r["TaxPercent"]),
                    BranchName= Db.ToString(r["BranchName"]),
                    GSTNumber = Db.ToString(r["GSTNo"]),
                    DealerMobNo = Db.ToString(r["CreatedByMobile"]),
                    AdmCompanyId = Db.ToInteger(r["adm_company_id"]),
                    AdmDealerId = Db.ToInteger(r["adm_dealer_id"])
                };
            }

            // Null when no data set, table or row came back.
            return null;
        }

        /// <summary>
        /// Returns one page of quotation report rows together with the total count across all
        /// pages, list first and count second. Database errors are not caught here.
        /// </summary>
        public (IList<SalesQuotation>, int) GetSalesQuotationList(RequestModel model)
        {
            List<SalesQuotation> salesQuotations = new List<SalesQuotation>();
            // The count stays 0 when the procedure returns no second table or that table has no
            // rows.
            int totalRecords = 0;
            // The user and company sent to the procedure come from the session rather than from
            // the model, and the role is looked up for that session user.
            string currentRole = GetRoleCodeFromUserId(Common.Common.Session_UserId());
            // Each filter is read through ?., so a null Filters sends null for every filter
            // parameter. PageNo is worked out from the row offset with integer division. For
            // example, Start 20 with Length 10 gives 20 / 10 + 1 = 3, and Start 25 also gives page
            // 3.
            var parameters = new List<DbParam>
    {
        new DbParam("@FromDate", model.Filters?.StartDate, SqlDbType.Date),
        new DbParam("@ToDate", model.Filters?.EndDate, SqlDbType.Date),
        new DbParam("@LoginUserId", Common.Common.Session_UserId(), SqlDbType.Int),
        new DbParam("@LoginRole", currentRole, SqlDbType.VarChar),
        new DbParam("@ModelId", model.Filters?.ModelId, SqlDbType.Int),
        new DbParam("@FinancialYear", model.Filters?.FinancialYearId, SqlDbType.Int),
        new DbParam("@DealerId", model.Filters?.DealerId, SqlDbType.Int),
        new DbParam("@BranchId", model.Filters?.BranchId, SqlDbType.Int),
        new DbParam("@CompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
        new DbParam("@PageNo", (model.Start / model.Length) + 1, SqlDbType.Int),
        new DbParam("@PageSize", model.Length, SqlDbType.Int),
        new DbParam("@Search", model.SearchText, SqlDbType.VarChar),
        new DbParam("@RegionId", model.Filters?.ZoneId, SqlDbType.Int),
        new DbParam("@StateId", model.Filters?.StateId, SqlDbType.Int),
        new DbParam("@AreaId", model.Filters?.AreaOfficeId, SqlDbType.Int),
        new DbParam("@VariantId", model.Filters?.VariantId, SqlDbType.Int),
    };

            // Table 0 holds the page rows, and table 1 holds the count in its first row.
            var ds = Db.GetDataSet("usp_api_get_sales_quotation_report", parameters.ToArray());

            if (ds?.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // Each row is mapped by FillSalesQuotation and added in the order the
                        // procedure returns them.
                        salesQuotations.Add(FillSalesQuotation(row));
                    }
                }

                // Total Records
                if (ds.Tables.Count > 1 &&
                    ds.Tables[1].Rows.Count > 0)
                {
                    // Convert.ToInt32 throws on a DBNull value, so the count column must hold a
                    // number whenever the count table has a row.
                    totalRecords =
                        Convert.ToInt32(ds.Tables[1].Rows[0]["TotalRecords"]);
                }
            }

            return (salesQuotations, totalRecords);
        }

    }
}

/*
 * Turns report filters, dealer-owner edits, order decisions and purchase orders into
 * stored-procedure calls, and maps the returned rows into business models. Each method follows one
 * pattern: it builds a DbParam array, runs one or two procedures through Db.GetDataSet or
 * Db.GetDataTable, and copies columns into model objects, most of them through Db conversion
 * helpers. Most results are read only from the first table. GetPurchaseOrderById reads a second
 * table, and GetPurchaseOrderInvoiceData runs a second procedure that depends on the first. Apart
 * from their arguments, the only inputs are the session values that GetBanks and SavePurchaseOrder
 * read through Common.Common.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Report;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        /// <summary>
        /// Sends nine optional filters to the delivery report procedure, maps each row into
        /// DeliveryDetails, filters again by numeric status, and returns the list newest first with
        /// its count. When the procedure returns no rows, the model comes back as it was
        /// constructed: listDeliveryDetails and EnquiryCount are never assigned.
        /// </summary>
        public Delivery_Detailed GetDeliveryReportDetails(DeliveryReportSearch_Criteria obj)
        {
            #region Variable declaration    

            Delivery_Detailed model = new Delivery_Detailed();
            List<DeliveryDetails> obj_list = new List<DeliveryDetails>();

            #endregion 
            DbParam[] parms = new DbParam[9];
            // A missing date and DateTime.MinValue are both sent as SQL NULL, so a date left unset
            // on a form does not become an early bound.
            parms[0] = new DbParam("@StartDate", (obj.StartDate == null || obj.StartDate == DateTime.MinValue) ? (object)System.DBNull.Value : obj.StartDate, SqlDbType.DateTime);
            parms[1] = new DbParam("@EndDate", (obj.EndDate == null || obj.EndDate == DateTime.MinValue) ? (object)System.DBNull.Value : obj.EndDate, SqlDbType.DateTime);
            // A null CodeOrLocation is sent as an empty string, like the other text filters.
            parms[2] = new DbParam("@DealerLocationOrCode",  obj.CodeOrLocation == null ? "" : obj.CodeOrLocation.ToString(), SqlDbType.VarChar);
            // Text filters never reach the procedure as NULL: null and empty both become the empty
            // string.
            parms[3] = new DbParam("@CustomerNameOrPhonenumber", (string.IsNullOrEmpty(obj.NameOrMob)) ? "" : obj.NameOrMob, SqlDbType.VarChar);
            parms[4] = new DbParam("@Role", (string.IsNullOrEmpty(obj.Role) ? "" : obj.Role), SqlDbType.VarChar);
            parms[5] = new DbParam("@Status", (string.IsNullOrEmpty(obj.Status) ? "" : obj.Status), SqlDbType.VarChar);
            // The integer filters use 0 to mean no filter: zero is sent as SQL NULL, and any other
            // value is sent as given.
            parms[6] = new DbParam("@GetstateID", (obj.StateId == 0) ? (object)System.DBNull.Value : obj.StateId, SqlDbType.Int);
            parms[7] = new DbParam("@Emp_Id", (obj.Emp_Id == 0) ? (object)System.DBNull.Value : obj.Emp_Id, SqlDbType.Int);
            parms[8] = new DbParam("@CompanyId", (obj.CompanyId == 0) ? (object)System.DBNull.Value : obj.CompanyId, SqlDbType.Int);


            DataSet dataSet = Db.GetDataSet("[dbo].[usp_mgmt_DeliveryDetailedReport_New]", parms);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {
                    DeliveryDetails details = new DeliveryDetails();
                    details.DealerCode = Db.ToString(dr["DealerCode"]);
                    details.Dealership = Db.ToString(dr["Dealership"]);
                    details.chasis_no = Db.ToString(dr["chasis_no"]);
                    // date_delivered is nullable and drives the final sort, while date_delivered1
                    // is kept as the text the procedure returns.
                    details.date_delivered = Db.ToNullableDate(dr["date_delivered"]);
                    details.date_delivered1 = Db.ToString(dr["date_delivered1"]);
                    details.CustomerName = Db.ToString(dr["CustomerName"]);
                    details.firstname = Db.ToString(dr["firstname"]);
                    details.lastname = Db.ToString(dr["lastname"]);
                    details.mob_number = Db.ToString(dr["mob_number"]);
                    details.DealerLocation = Db.ToString(dr["DealerLocation"]);
                    details.Village = Db.ToString(dr["Village"]);
                    details.District = Db.ToString(dr["District"]);
                    details.Tehsile = Db.ToString(dr["Tehsile"]);
                    details.Status = Db.ToInt(dr["Status"]);
                    details.Model = Db.ToString(dr["Model"]);
                    details.Date_Delivery_Approval = Db.ToString(dr["Date_Delivery_Approval"]);
                    details.Material = Db.ToString(dr["Material"]);
                    details.CustType = Db.ToString(dr["CustType"]);
                    details.Company = Db.ToString(dr["Company"]);
                    details.ModelType = Db.ToString(dr["ModelType"]);
                    details.EmployeeName = Db.ToString(dr["EmployeeName"]);
                    details.ActualBillingDealer = Db.ToString(dr["ActualBillingDealer"]);
                    details.Address1 = Db.ToString(dr["Address1"]);
                    details.Address2 = Db.ToString(dr["Address2"]);
                    obj_list.Add(details);

                }
                int status;
                // Status is passed to the procedure and also applied here to the mapped rows. For
                // example, Status "3" keeps only rows whose Status column converts to 3. A
                // non-numeric Status such as "Open" fails TryParse, so no filtering happens here.
                if (!string.IsNullOrEmpty(obj.Status) &&
                     int.TryParse(obj.Status, out status))
                {
                    obj_list = obj_list.Where(x => x.Status == status).ToList();
                }
                // The list is sorted by date_delivered in descending order. The default comparer
                // ranks a null date below any real date, so rows with no delivery date end up
                // last.
                model.listDeliveryDetails = obj_list.OrderByDescending(z => z.date_delivered).ToList();
                // TOTAL counts the rows left after the status filter, not the raw number of rows
                // the procedure returned.
                model.EnquiryCount = new EnquiryCount() { TOTAL = model.listDeliveryDetails.Count };
            }



            return model;
        }

        /// <summary>
        /// Returns the owner rows linked to a dealer, one Dealer object per row, or an empty list
        /// when the procedure returns nothing.
        /// </summary>
        public List<Dealer> GetDealershipPartners(int dealerId)
        {
            List<Dealer> dealers = new List<Dealer>();

            DbParam[] parms = new DbParam[1];

            parms[0] = new DbParam("@dealerId", dealerId, SqlDbType.Int);

            DataSet dataSet = Db.GetDataSet("[dbo].[usp_get_dealership_owners]", parms);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    Dealer dealer = new Dealer();
                    dealer.AdmDealerOwnerDetailId = Db.ToInt(dataRow["adm_dealer_owner_dtl_id"]);
                    dealer.OwnerName = Db.ToString(dataRow["owner_name"]);
                    dealer.DateofBirth = Db.ToString(dataRow["birth_date"]);
                    dealer.Qualification = Db.ToString(dataRow["qualification"]);
                    dealer.Passport = Db.ToString(dataRow["passport"]);
                    dealer.OtherFranchises = Db.ToString(dataRow["other_franchisee"]);
                    // The owner is added to the list before the Aadhaar fields are read. Because
                    // the list holds a reference, values set afterwards still appear in the
                    // returned object.
                    dealers.Add(dealer);

                    // The Aadhaar columns are read separately. If the result set lacks either
                    // column, the indexer throws, the empty catch swallows the exception, and the
                    // owner is still returned without the remaining Aadhaar values.
                    try
                    {
                        dealer.AadharImage = Db.ToString(dataRow["aadhaar_image"]);
                        dealer.AadhaarNumber = Db.ToString(dataRow["aadhaar_number"]);
                    }
                    catch (Exception)
                    {

                    }

                }
            }

            return dealers;
        }

        /// <summary>
        /// Deletes one owner record and returns the status code the procedure reports. The first
        /// argument is sent as the owner detail id, and userId records who made the deletion.
        /// </summary>
        public int DeleteOwnerOfDealerShip(int dealerId, int userId)
        {
            // Stays 200 if the call succeeds but returns no rows. Any exception during the call or
            // the mapping turns it into 500.
            int statusCode = 200;
            try
            {
                DbParam[] parms = new DbParam[2];

                parms[0] = new DbParam("@adm_dealer_owner_dtl_id", dealerId, SqlDbType.Int);
                parms[1] = new DbParam("@userId", userId, SqlDbType.Int);
                DataSet dataSet = Db.GetDataSet("[dbo].[usp_delete_owner_of_dealership]", parms);

                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    // When several rows come back, each one overwrites statusCode, so the last
                    // row's status_code is returned.
                    foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                    {
                        statusCode = Db.ToInt(dataRow["status_code"]);
                    }
                }
            }
            catch (Exception)
            {
                statusCode = 500;
            }
            return statusCode;
        }

        /// <summary>
        /// Sends a whole list of owners to one insert-or-update procedure as a table-valued
        /// parameter. The procedure's status, message and any conflicting Aadhaar number are packed
        /// into a ResponseVM.
        /// </summary>
        public Zalbevan.CDMS.BusinessModel.Response.ResponseVM<string> SaveDealerOwners(List<Dealer> dealers, int companyId, int dealerId, int userId)
        {
            Zalbevan.CDMS.BusinessModel.Response.ResponseVM<string> response = new Zalbevan.CDMS.BusinessModel.Response.ResponseVM<string>();
            try
            {
                // The columns are added in the order the Rows.Add values follow below. Rows.Add
                // fills columns by position, so reordering either side puts values in the wrong
                // columns.
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("adm_dealer_owner_dtl_id", typeof(int));
                dataTable.Columns.Add("owner_name", typeof(string));
                dataTable.Columns.Add("birth_date", typeof(DateTime));
                dataTable.Columns.Add("qualification", typeof(string));
                dataTable.Columns.Add("passport", typeof(string));
                dataTable.Columns.Add("other_franchisee", typeof(string));
                dataTable.Columns.Add("aadhar_number", typeof(string));
                dataTable.Columns.Add("aadhar_image", typeof(string));

                foreach (Dealer dealer in dealers)
                {
                    object dobValue;
                    // The birth date travels as text on the model and becomes a typed value here.
                    // Null, blank or unparseable text becomes SQL NULL instead of failing the
                    // save.
                    if (dealer.DateofBirth == null || string.IsNullOrWhiteSpace(dealer.DateofBirth.ToString()))
                    {
                        dobValue = DBNull.Value;
                    }
                    else
                    {
                        DateTime parsed;
                        // DateTime.TryParse uses the current culture. A text such as 15/08/1980
                        // parses under a day-first culture but fails under a month-first one, and
                        // it is then saved as NULL.
                        if (DateTime.TryParse(dealer.DateofBirth.ToString(), out parsed))
                        {
                            dobValue = parsed;
                        }
                        else
                        {
                            dobValue = DBNull.Value;
                        }
                    }

                    dataTable.Rows.Add(
                        dealer.AdmDealerOwnerDetailId,
                        dealer.OwnerName,
                        dobValue,
                        dealer.Qualification,
                        dealer.Passport,
                        dealer.OtherFranchises,
                        dealer.AadhaarNumber,
                        dealer.AadharImage
                    );
                }
                DbParam[] parms = new DbParam[4];
                parms[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
                parms[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
                parms[2] = new DbParam("@userId", userId, SqlDbType.Int);
                // Structured marks this as a table-valued parameter, so every owner row reaches
                // the procedure in one call.
                parms[3] = new DbParam("@DealerOwners", dataTable, SqlDbType.Structured);
                DataSet dataSet = Db.GetDataSet("[dbo].[usp_insert_or_update_dealer_owners]", parms);

                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    // Only the first row of the first result set is read. existing_aadhar_no goes
                    // into Data, and the caller can show it next to the message.
                    response.StatusCode = Db.ToInt(dataSet.Tables[0].Rows[0]["StatusCode"]);
                    response.Message = Db.ToString(dataSet.Tables[0].Rows[0]["message"]);
                    response.Data = Db.ToString(dataSet.Tables[0].Rows[0]["existing_aadhar_no"]);
                }
            }
            catch (Exception)
            {
                // Any exception, including a missing column while reading the result, is reported
                // as 500 with a generic message instead of being thrown.
                response.StatusCode = 500;
                response.Message = "internal server error.";
            }
            // Success is true only for status 200. If the procedure returned no row, StatusCode
            // keeps its initial value, so Success is true only if that value is 200.
            response.Success = response.StatusCode == 200 ? true : false;
            return response;
        }

    
         /// <summary>
         /// Records a manager's approval or rejection of an order with remarks, and returns the
         /// status code and message that the procedure selects.
         /// </summary>
         public OrderApprovalResult ApproveOrRejectOrder(int orderId, int managerId, bool isApproved, string remarks)
        {
            var result = new OrderApprovalResult();

            // @StatusCode and @Message are sent as NULL placeholders. The outcome is read from the
            // first row of the first result set, not from these parameters.
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@OrderId", orderId, System.Data.SqlDbType.Int),
                new DbParam("@ManagerId", managerId, System.Data.SqlDbType.Int),
                new DbParam("@IsApproved", isApproved, System.Data.SqlDbType.Bit),
                new DbParam("@Remarks", remarks ?? string.Empty, System.Data.SqlDbType.NVarChar),
                new DbParam("@StatusCode", System.DBNull.Value, System.Data.SqlDbType.Int),
                new DbParam("@Message", System.DBNull.Value, System.Data.SqlDbType.NVarChar)
            };

            var dataSet = Db.GetDataSet("usp_approve_reject_order", dbParams);

            // An empty or missing result is reported as 500 with a fixed message, so callers
            // always receive a filled OrderApprovalResult.
            if (dataSet != null && dataSet.Tables != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                result.StatusCode = Db.ToInt(dataSet.Tables[0].Rows[0]["StatusCode"]);
                result.Message = Db.ToString(dataSet.Tables[0].Rows[0]["Message"]);
            }
            else
            {
                result.StatusCode = 500;
                result.Message = "No response from database.";
            }

            return result;
        }
        /// <summary>
        /// Looks up variants by code within one company and maps id, code, name, description and
        /// model id into Material objects. It returns an empty list when nothing matches.
        /// </summary>
        public List<Material> SearchVariants(string code, int companyId)
        {
            List<Material> variants = new List<Material>();
            DbParam[] parms = new DbParam[] {
                new DbParam("@code", code, SqlDbType.VarChar),
                new DbParam("@company_id", companyId, SqlDbType.Int)
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_search_variants", parms);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    Material variant = new Material();
                    variant.Id = Db.ToInteger(row["id"]);
                    variant.Code = Db.ToString(row["code"]);
                    variant.Name = Db.ToString(row["name"]);
                    variant.Description = Db.ToString(row["description"]);
                    variant.ModelId = Db.ToInteger(row["mst_model_id"]);
                    variants.Add(variant);
                }
            }
            return variants;
        }

        /// <summary>
        /// Loads OEMs for a financial year as id, code and name entries, or returns an empty list.
        /// </summary>
        public List<BaseData> GetOEMs(string financialYear)
        {
            List<BaseData> oems = new List<BaseData>();
            DbParam[] parms = new DbParam[] {
                new DbParam("@financialYear", financialYear, SqlDbType.VarChar)
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_get_oems", parms);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    BaseData oem = new BaseData();
                    oem.Id = Db.ToInteger(row["id"]);
                    oem.Code = Db.ToString(row["code"]);
                    oem.Name = Db.ToString(row["name"]);
                    oems.Add(oem);
                }
            }
            return oems;
        }

        /// <summary>
        /// Loads the bank names for the company and for the dealer taken from the current session
        /// rather than from an argument. financialYear is not sent to the procedure.
        /// </summary>
        public List<BaseData> GetBanks(string financialYear, int companyId)
        {
            List<BaseData> banks = new List<BaseData>();
            DbParam[] parms = new DbParam[] {
                new DbParam("@adm_dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_bank_names_get", parms);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    BaseData bank = new BaseData();
                    bank.Id = Db.ToInteger(row["id"]);
                    bank.Code = Db.ToString(row["code"]);
                    bank.Name = Db.ToString(row["name"]);
                    banks.Add(bank);
                }
            }
            return banks;
        }

        /// <summary>
        /// Loads payment modes for a financial year and company. Only id and name are mapped, so
        /// Code stays unset on each entry.
        /// </summary>
        public List<BaseData> GetPaymentModes(string financialYear, int companyId)
        {
            List<BaseData> paymentModes = new List<BaseData>();
            DbParam[] parms = new DbParam[] {
                new DbParam("@financialYear", financialYear, SqlDbType.VarChar),
                new DbParam("@companyId", companyId, SqlDbType.Int)
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_get_payment_modes", parms);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    BaseData mode = new BaseData();
                    mode.Id = Db.ToInteger(row["id"]);
                    mode.Name = Db.ToString(row["name"]);
                    paymentModes.Add(mode);
                }
            }
            return paymentModes;
        }

        /// <summary>
        /// Loads the colours available for one variant with their prices.
        /// </summary>
        public List<ColorDetails> GetColors(int variantId)
        {
            List<ColorDetails> colors = new List<ColorDetails>();
            DbParam[] parms = new DbParam[] {
                new DbParam("@variantId", variantId, SqlDbType.Int)
            };
            DataSet dataSet = Db.GetDataSet("usp_mst_get_variant_colors", parms);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    ColorDetails color = new ColorDetails();
                    color.Id = Db.ToInteger(row["id"]);
                    color.Name = Db.ToString(row["name"]);
                    color.Price = Db.ToDecimal(row["price"]);
                    // The image column holds only a file name, and it is prefixed with the site's
                    // image folder. An empty name gives just "/Content/images/".
                    color.Image = "/Content/images/" + Db.ToString(row["image"]);
                    colors.Add(color);
                }
            }
            return colors;
        }

        /// <summary>
        /// Saves a purchase order header together with its line items in one procedure call, and
        /// returns the integer Result column from the first row.
        /// </summary>
        public int SavePurchaseOrder(SaveOrderModel model)
        {
            // Line items go to the procedure as a table-valued parameter. The column order here
            // must match the positional values in Rows.Add below and the table type the procedure
            // expects.
            var purchaseModelsDT = new DataTable();
            purchaseModelsDT.Columns.Add("ModelId", typeof(int));
            purchaseModelsDT.Columns.Add("VariantId", typeof(int));
            purchaseModelsDT.Columns.Add("VariantName", typeof(string));
            purchaseModelsDT.Columns.Add("ColorId", typeof(int));
            purchaseModelsDT.Columns.Add("Color", typeof(string));
            purchaseModelsDT.Columns.Add("Quantity", typeof(int));
            purchaseModelsDT.Columns.Add("Price", typeof(decimal));
            purchaseModelsDT.Columns.Add("POValue", typeof(decimal));
            purchaseModelsDT.Columns.Add("TaxAmount", typeof(decimal));
            purchaseModelsDT.Columns.Add("GSTPercentage", typeof(decimal));
            purchaseModelsDT.Columns.Add("FuelMappingId", typeof(int));
            
            // A null PurchaseModels list sends an empty table, so the header is still saved with
            // no lines.
            if (model.PurchaseModels != null)
            {
                foreach (var item in model.PurchaseModels)
                {
                    purchaseModelsDT.Rows.Add(
                        item.ModelId,
                        item.VariantId,
                        item.VariantName,
                        item.ColorId,
                        item.Color,
                        item.Quantity,
                        item.Price,
                        item.POValue,
                        item.TaxAmount,
                        item.GSTPercentage,
                        item.FuelMappingId
                    );
                }
            }
            DbParam[] dbParams = new DbParam[]
              {
                  new DbParam("@PONumber", model.PONumber, System.Data.SqlDbType.Int),
                  new DbParam("@PartyTypeId", model.PartyTypeId, System.Data.SqlDbType.Int),
                  new DbParam("@PartyId", model.PartyId, System.Data.SqlDbType.Int),
                  new DbParam("@PartyName", model.PartyName, System.Data.SqlDbType.VarChar),
                  new DbParam("@PartyCode", model.PartyCode, System.Data.SqlDbType.VarChar),
                  new DbParam("@PurchaseOrderDate",DateTime.UtcNow, System.Data.SqlDbType.DateTime),
                  new DbParam("@BankId", model.BankId, System.Data.SqlDbType.Int),
                  new DbParam("@BankName", model.BankName, System.Data.SqlDbType.VarChar),
                  new DbParam("@PaymentModeId", model.PaymentModeId, System.Data.SqlDbType.Int),
                  new DbParam("@PaymentMode", model.PaymentMode, System.Data.SqlDbType.VarChar),
                  new DbParam("@TotalPOValue", model.TotalPOValue, System.Data.SqlDbType.Decimal),
                  new DbParam("@PurchaseModels", purchaseModelsDT, System.Data.SqlDbType.Structured),
                  new DbParam("@is_active",'Y', System.Data.SqlDbType.VarChar),
                  new DbParam("@c_by",Common.Common.Session_UserId(), System.Data.SqlDbType.Int),
                  new DbParam("@dealer_id", Common.Common.Session_DealerId(), System.Data.SqlDbType.Int),
                  
                  new DbParam("@tax_amount", model.TaxAmount, System.Data.SqlDbType.Decimal),
                  new DbParam("@tax_percentage", model.GSTPercentage, System.Data.SqlDbType.Int),
                  new DbParam("@bill_to", model.BillTo, System.Data.SqlDbType.VarChar),
                  new DbParam("@ship_to", model.ShipTo, System.Data.SqlDbType.VarChar),
                  new DbParam("@PaidAmt",model.PaidAmt, System.Data.SqlDbType.Decimal),
                   new DbParam("@RefNo", model.RefNo, System.Data.SqlDbType.VarChar),
                   new DbParam("@BranchId", Common.Common.Session_BranchId(), System.Data.SqlDbType.Int),
                   new DbParam("@CompanyId", Common.Common.Session_CompanyId(), System.Data.SqlDbType.Int),
              };
            var dataSet = Db.GetDataSet("sp_SavePurchaseOrder", dbParams);
            return Convert.ToInt32(dataSet.Tables[0].Rows[0]["Result"]);
        }

        /// <summary>
        /// Loads one purchase order as a header and a single line item. It returns null unless the
        /// procedure returns at least two tables and the first table has a row.
        /// </summary>
        public SaveOrderModel GetPurchaseOrderById(int id)
        {
            DbParam[] dbParams = new DbParam[]
              {
                  new DbParam("@OrderId", id, System.Data.SqlDbType.Int)      
              };
            var dataTable = Db.GetDataSet("usp_mst_get_purchase_order_by_id", dbParams);
            if (dataTable == null || dataTable.Tables.Count < 2 || dataTable.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            var headerRow = dataTable.Tables[0].Rows[0];
            var order = new SaveOrderModel
            {
                Id = Convert.ToInt32(headerRow["Id"]),
                PONumber = Convert.ToInt32(headerRow["PONumber"]),
                PartyTypeId = Convert.ToInt32(headerRow["PartyTypeId"]),
                PartyId = Convert.ToInt32(headerRow["PartyId"]),
                PartyName = headerRow["PartyName"].ToString(),
                PartyCode = headerRow["PartyCode"].ToString(),
                PODate = Convert.ToDateTime(headerRow["PurchaseOrderDate"]).ToString("dd/MM/yyyy HH:mm"),
                BankId = Convert.ToInt32(headerRow["BankId"]),
                BankName = headerRow["BankName"].ToString(),
                PaymentModeId = Convert.ToInt32(headerRow["PaymentModeId"]),
                PaymentMode = headerRow["PaymentMode"].ToString(),
                TotalPOValue = Convert.ToDecimal(headerRow["TotalPOValue"]),
                TotalQuantity = Convert.ToInt32(headerRow["TotalQuantity"]),
                TotalItems = 1,
                BillTo = headerRow["BillTo"] != DBNull.Value ? headerRow["BillTo"].ToString() : null,
                ShipTo = headerRow["ShipTo"] != DBNull.Value ? headerRow["ShipTo"].ToString() : null,
                RefNo = headerRow["RefNo"] != DBNull.Value ? headerRow["RefNo"].ToString() : null,
                PaidAmt = Convert.ToDecimal(headerRow["PaidAmt"] != DBNull.Value ? headerRow["PaidAmt"] : 0),
            };
            // Only the first row of the second table is mapped, into the single PurchaseModel
            // property, which matches TotalItems being set to 1 above. Any further line rows are
            // ignored.
            if (dataTable.Tables[1].Rows.Count > 0)
            {
                var details = dataTable.Tables[1].Rows[0];
                order.PurchaseModel = new PoModelModel
                {
                    ModelId = Convert.ToInt32(details["ModelId"]),
                    VariantId = Convert.ToInt32(details["VariantId"]),
                    VariantCode = details["VariantCode"].ToString(),
                    VariantName = details["VariantName"].ToString(),
                    Description = details["Description"].ToString(),
                    ColorId = Convert.ToInt32(details["ColorId"]),
                    Color = details["Color"].ToString(),
                    Quantity = Convert.ToInt32(details["Quantity"]),
                    Price = Convert.ToDecimal(details["Price"]),
                    POValue = Convert.ToDecimal(details["POValue"])
                };
            }
            return order;

        }

        /// <summary>
        /// Builds the data for a purchase order invoice from two procedure calls: one reads the
        /// dealer, order and payment header, and the other reads the invoiced model lines. It
        /// returns null when the header query finds no row.
        /// </summary>
        public PurchaseOrderInvoice GetPurchaseOrderInvoiceData(string orderId, int dealerId)
        {
            PurchaseOrderInvoice invoice = null;

            // Fetch Order Info
            DbParam[] params1 = new DbParam[]
            {
                new DbParam("@orderId", orderId, SqlDbType.VarChar),
                new DbParam("@dealerID", dealerId, SqlDbType.Int)
            };

            // The order id is passed as text. The header query is also limited to the given
            // dealer, and only its first row is used.
            var dt = Db.GetDataTable("usp_mst_get_purchase_order_invoice", params1);

            if (dt != null && dt.Rows.Count > 0)
            {
                var row = dt.Rows[0];
                // Models is created empty here so the line loop below can add to it. An invoice
                // with no line rows therefore has an empty list rather than null.
                invoice = new PurchaseOrderInvoice
                {
                    DealerId = Db.ToInt(row["DealerId"]),
                    DealerName = Db.ToString(row["DealerName"]),
                    Address = Db.ToString(row["Address"]),
                    City = Db.ToString(row["City"]),
                    PinCode = Db.ToInteger(row["PinCode"]),
                    GSTNO = Db.ToString(row["GSTNO"]),
                    Mobile = Db.ToString(row["Mobile"]),
                    PAN = Db.ToString(row["PAN"]),
                    Email = Db.ToString(row["Email"]),
                    CIN = Db.ToString(row["CIN"]),
                    Image = Db.ToString(row["Image"]),
                    PartyName = Db.ToString(row["PartyName"]),
                    PONumber = Db.ToString(row["PONumber"]),
                    PODate = Db.ToDateTime(row["PODate"]),
                    POStatus = Db.ToString(row["POStatus"]),
                    ModeOfPayment = Db.ToString(row["ModeOfPayment"]),
                    BankName = Db.ToString(row["BankName"]),
                    BranchName = Db.ToString(row["BranchName"]),
                    InstrumentNumber = Db.ToString(row["InstrumentNumber"]),
                    ReferenceNumber = Db.ToString(row["ReferenceNumber"]),
                    TotalAmount = Db.ToDecimal(row["TotalAmount"]),
                    Models = new List<InvoiceModels>(),
                    BillTo = Db.ToString(row["BillTo"]),
                    ShipTo = Db.ToString(row["ShipTo"]),
                    InvoiceNo = Db.ToString(row["invoice_no"]),
                    TaxPercentage = Db.ToDecimal(row["tax_percentage"]),
                    TaxAmount = Db.ToDecimal(row["tax_amount"]),
                    ProductAmount = Db.ToDecimal(row["product_amount"]),
                    NetAmount = Db.ToDecimal(row["net_amount"]),
                    ReceiverEmail = Db.ToString(row["receiver_email"])
                };

                // Fetch Model Info
                DbParam[] params2 = new DbParam[]
                {
                    new DbParam("@orderId", orderId, SqlDbType.VarChar)
                };

                // The line query runs only after the header is found, and it filters by order id
                // alone, without the dealer.
                var modelTable = Db.GetDataTable("usp_mst_get_invoice_models", params2);

                if (modelTable != null && modelTable.Rows.Count > 0)
                {
                    foreach (DataRow dr in modelTable.Rows)
                    {
                        // Each line carries its own product and tax amounts. These are copied as
                        // returned and are not summed against the header's totals.
                        invoice.Models.Add(new InvoiceModels
                        {
                            VariantCode = Db.ToString(dr["VariantCode"]),
                            VariantName = Db.ToString(dr["VariantName"]),
                            Color = Db.ToString(dr["Color"]),
                            Quantity = Db.ToInteger(dr["Quantity"]),
                            ProductAmount = Db.ToDecimal(dr["product_amount"]),
                            TaxAmount = Db.ToDecimal(dr["tax_amount"])
                        });
                    }
                }
            }

            return invoice;
        }
    }
}

/*
 * Thin data-access methods over stored procedures cover admin stock transfers, subsidy and gram
 * panchayat code checks, customer notification lookups and logging, monthly closure dates, the
 * tractor catalogue, a per-dealer cart with purchase orders, SAP order exchange and event saving.
 * Each method builds a DbParam array, calls one procedure through the shared Db helper and maps
 * the returned rows onto model objects. Some methods take dealer, company or user ids from the
 * session through Common.Common instead of from their arguments. When nothing comes back,
 * GetCustomerDeviceKey and PushTractorOrderToSAP return null, while the other list methods return
 * an empty list.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.UI.Areas.Admin.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Zalbevan.CDMS.BusinessModel.Service.Rcnm;


namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        /// <summary>
        /// Moves one chassis between two dealers through usp_save_stock_transfer and reports the
        /// procedure's message and result code in a Dealer object. The dealer ids arrive as strings
        /// and are parsed here.
        /// </summary>
        public Dealer SaveAdminStockTransfer(int companyId, int userId, string transferdate, string srdlrid, string dtdlrid, string chasisno)
        {
            // A non-empty date is converted from the pattern named dd_MM_yyyy to the one named
            // FullDateDB before it is sent. An empty string skips the conversion and goes to the
            // DateTime parameter unchanged.
            if (transferdate != "")
            {
                transferdate = Common.Common.FormatDate(transferdate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            }

            Dealer objresult = new Dealer();
            // Convert.ToInt32 returns 0 for a null dealer id string. It throws FormatException for
            // non-numeric text and OverflowException for values outside the int range, so bad ids
            // fail before any database call.
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int),
                new DbParam("@from_dealer_id", Convert.ToInt32(srdlrid), SqlDbType.Int),
                new DbParam("@to_dealer_id", Convert.ToInt32(dtdlrid), SqlDbType.Int),
                new DbParam("@transfer_date", transferdate, SqlDbType.DateTime),
                new DbParam("@chasis_no", chasisno, SqlDbType.VarChar)
            };
            DataTable dt = Db.GetDataTable("usp_save_stock_transfer", dbParams);
            // Only the first row is read. With no table or no rows, the caller gets a Dealer whose
            // ErrorMsg and RetValue are still at their defaults.
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                objresult.ErrorMsg = (Db.ToString(row["error_msg"]));
                objresult.RetValue = (Db.ToInteger(row["result"]));
            }
            return objresult;
        }

        /// <summary>
        /// Checks a subsidy code against the given dealer, company and user, and returns whatever
        /// integer Db.Insert yields for the procedure. The code is trimmed first, so surrounding
        /// spaces never reach the database, and a null code throws at Trim.
        /// </summary>
        public int CheckSubsidyDealerCode(string subsidycode, int DealerId, int CompanyId, int UserId)
        {
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@subsidy_code", subsidycode.Trim(), SqlDbType.VarChar),
                new DbParam("@adm_user_id", UserId, SqlDbType.Int),
                new DbParam("@adm_company_id", CompanyId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int)
            };
            int RetValue = Db.Insert("usp_adm_dealer_check_subsidy_code", dbParams, true);
            return RetValue;
        }
        public int CheckGramPanchayatDealerCode(string subsidycode, int DealerId, int CompanyId, int UserId)
        {
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@grampanchayat_code", subsidycode.Trim(), SqlDbType.VarChar),
                new DbParam("@adm_user_id", UserId, SqlDbType.Int),
                new DbParam("@adm_company_id", CompanyId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int)
            };
            int RetValue = Db.Insert("usp_adm_dealer_check_grampanchayat_code", dbParams, true);
            return RetValue;
        }
        /// <summary>
        /// Fetches device keys and event content for the customers listed in CustIds. The ids
        /// travel as one varchar value, so any splitting of that list happens inside
        /// usp_en_get_customer_device_key.
        /// </summary>
        public IList<CustomerDeviceKey> GetCustomerDeviceKey(int DealerId, int CompanyId, int UserId, string CustIds, int eventID)
        {
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@user_id", UserId, SqlDbType.Int),
                new DbParam("@company_id", CompanyId, SqlDbType.Int),
                new DbParam("@dealer_id", DealerId, SqlDbType.Int),
                new DbParam("@cust_ids", CustIds, SqlDbType.VarChar),
                new DbParam("@event_id", eventID, SqlDbType.Int)
            };
            DataTable dtblist = Db.GetDataTable("usp_en_get_customer_device_key", dbParams);
            // The list stays null unless rows come back, so callers must test for null and not
            // just for an empty list.
            IList<CustomerDeviceKey> tlist = null;
            if (dtblist != null && dtblist.Rows.Count > 0)
            {
                tlist = new List<CustomerDeviceKey>();
                foreach (DataRow row in dtblist.Rows)
                {
                    CustomerDeviceKey t = new CustomerDeviceKey();
                    t.device_key = Db.ToString(row["device_key"]);
                    t.device_type = Db.ToInteger(row["device_type"]);
                    t.contents = Db.ToString(row["contents"]);
                    t.contentsId = Db.ToInteger(row["contentsId"]);
                    t.contentsType = Db.ToInteger(row["contentsType"]);
                    t.customer_id = Db.ToInteger(row["customer_id"]);
                    t.CustomerMobile = Db.ToString(row["CustomerMobile"]);
                    t.StartDate = Db.ToString(row["start_date"]);
                    t.EndDate = Db.ToString(row["end_date"]);
                    t.EventType = Db.ToString(row["event_type"]);
                    t.EventName = Db.ToString(row["event_name"]);
                    t.Location = Db.ToString(row["location"]);
                    t.EventContact = Db.ToString(row["event_contact"]);
                    
                        
                    tlist.Add(t);
                }
            }
            return tlist;
        }

        /// <summary>
        /// Logs one sent notification for a customer and device token through
        /// usp_save_customer_notifications.
        /// </summary>
        public int SaveNotificationHistory(NotificationHistory obj)
        {
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@CreatedBy", obj.CreatedBy, SqlDbType.Int),
                new DbParam("@appType", obj.appType, SqlDbType.Int),
                new DbParam("@notificationText", obj.notificationText, SqlDbType.VarChar),
                new DbParam("@notificationType", obj.notificationType, SqlDbType.Int),
                new DbParam("@device_token", obj.device_token, SqlDbType.VarChar),
                new DbParam("@CustomerId", obj.CustomerId, SqlDbType.Int),
                new DbParam("@title", obj.title, SqlDbType.VarChar)
            };
            // The DataSet returned by the procedure is not read. The method returns 1 whenever the
            // call completes without throwing.
            DataSet ds = Db.GetDataSet("usp_save_customer_notifications", dbParams);
            return 1;
        }

        /// <summary>
        /// Stores the closure period for one month and returns the calendar id from the procedure,
        /// or 0. The parameter day holds the month number as text. For example, day "3" with year
        /// "2024" gives start "2024-03-01" and end "2024-03-31". Day "2" with year "2024" gives end
        /// "2024-02-29", and day "11" gives "2024-11-01" to "2024-11-30".
        /// </summary>
        public int SetClosureDate(string day, string year)
        {
            // A "0" is put in front of day to make a two-digit month, so day must come without a
            // leading zero: "03" would give "2024-003-01".
            string startdate = year + "-0" + day + "-01";
            string enddate = year + "-0" + day + "-30";

            // Convert.ToInt32 throws FormatException when day is not numeric, before any string is
            // sent to the database.
            int month = Convert.ToInt32(day);
            // Months 10 to 12 already have two digits, so the padded strings are rebuilt without
            // the extra zero.
            if (month > 9)
            {
                startdate = year + "-" + day + "-01";
                enddate = year + "-" + day + "-30";
            }

            // Sets the end day to 31 for the 31-day months and to the last day of February for
            // month 2. The other months keep day 30.
            switch (month)
            {
                case 2:
                    // DateTime.DaysInMonth handles leap years: 2024 gives 29 and 2023 gives 28. A
                    // non-numeric year throws here.
                    enddate = year + "-02-" + DateTime.DaysInMonth(Convert.ToInt32(year), 2);
                    break;
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    // The end date is first built without padding, such as "2024-10-31" for day
                    // "10".
                    enddate = year + "-" + day + "-31";
                    // For the single-digit 31-day months, the end date is rebuilt with the zero,
                    // so day "7" gives "2024-07-31".
                    if (month <= 9)
                    {
                        enddate = year + "-0" + day + "-31";
                    }
                    break;
            }
            int calenderID_out = 0;
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@ClosureDate", Convert.ToInt32(day), SqlDbType.Int),
                new DbParam("@ClosureYear", Convert.ToInt32(year), SqlDbType.Int),
                new DbParam("@StartDate", startdate, SqlDbType.VarChar),
                new DbParam("@EndDate", enddate, SqlDbType.VarChar)
            };
            DataSet ds = Db.GetDataSet("usp_closure_date_ins", dbParams);
            // The new id is read from the first row's unnamed result column, which ADO.NET exposes
            // as Column1. With no rows the method returns 0.
            if(ds.Tables[0].Rows.Count > 0)
            {
                calenderID_out =  Convert.ToInt32(ds.Tables[0].Rows[0]["Column1"]);
            }
            return calenderID_out;
        }


        /// <summary>
        /// Loads the closure screen data from usp_get_month_list: the month list, the current
        /// closure dates and the selectable years.
        /// </summary>
        public Closure GetMonthsList()
        {
            DbParam[] dbParams = new DbParam[]
            {
                
            };
            DataSet ds = Db.GetDataSet("usp_get_month_list", dbParams);
            Closure monthClosure = new Closure();
            // Both lists are created before the database call, so callers get empty lists rather
            // than null when the procedure returns too few tables.
            monthClosure.GetMonthsList = new List<Months>();
            monthClosure.GetYearsList = new List<Years>();
            // The procedure's tables are read by position: table 0 holds months, table 1 the
            // current closure row and table 2 the years.
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    Months obj = new Months();
                    obj.Id = (Db.ToInteger(row["month_Id"]));
                    obj.Month = (Db.ToString(row["month_name"]));
                    monthClosure.GetMonthsList.Add(obj);
                }
                if (ds.Tables[1].Rows.Count > 0)
                {
                    DataRow row2 = ds.Tables[1].Rows[0];
                    if (row2 != null)
                    {
                        monthClosure.ClosureDate = Db.ToString(row2["closure_date"]);
                        monthClosure.ClosureDate_new = Db.ToString(row2["closure_date_new"]);
                    }
                }
                else
                {
                    // When no closure row exists, ClosureDate holds the text "Not Set Yet" and
                    // ClosureDate_new stays at its default.
                    monthClosure.ClosureDate = "Not Set Yet";
                }
                if (ds.Tables[2].Rows.Count > 0)
                {
                    foreach (DataRow row3 in ds.Tables[2].Rows)
                    {
                        Years obj = new Years();
                        // The single Data column fills both fields: it is parsed as the year's
                        // numeric Id and kept as text for display.
                        obj.Id = Db.ToInteger(row3["Data"]);
                        obj.Year = (Db.ToString(row3["Data"]));
                        monthClosure.GetYearsList.Add(obj);
                    }
                }
                return monthClosure;
            }
            else
            {
                return monthClosure;
            }
        }
        /// <summary>
        /// Returns the months for one closure year from usp_get_month_list_year. Only the month
        /// list is filled, and GetYearsList stays empty. A non-numeric year throws FormatException
        /// from Convert.ToInt32.
        /// </summary>
        public Closure GetMonthsListByYear(string year)
        {
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@ClosureYear", Convert.ToInt32(year), SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_get_month_list_year", dbParams);
            Closure monthClosure = new Closure();
            monthClosure.GetMonthsList = new List<Months>();
            monthClosure.GetYearsList = new List<Years>();
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    Months obj = new Months();
                    obj.Id = (Db.ToInteger(row["month_Id"]));
                    obj.Month = (Db.ToString(row["month_name"]));
                    monthClosure.GetMonthsList.Add(obj);
                }
                return monthClosure;
            }
            else
            {
                return monthClosure;
            }
        }

        /// <summary>
        /// Reads the tractor model master list. ParentId carries mst_parent_id, which links a model
        /// row to its parent row.
        /// </summary>
        public IList<TractorPurchase> GetTractorMasterList()
        {
            IList<TractorPurchase> oTractors = new List<TractorPurchase>();
            DbParam[] dbParams = new DbParam[]
            {
                
            };
            DataTable dt = Db.GetDataTable("usp_GetTractorMasterList", dbParams);
            if(dt != null && dt.Rows.Count > 0)
            {
                foreach(DataRow row in dt.Rows)
                {
                    TractorPurchase t = new TractorPurchase();
                    t.TractorId = Db.ToInteger(row["mst_tractor_model_en_id"]);
                    t.TractorName = Db.ToString(row["mst_model_name"]);
                    t.ParentId = Db.ToInteger(row["mst_parent_id"]);
                    // The image file name is prefixed with the site's image folder to give a
                    // relative URL. An empty name leaves just the folder path.
                    t.ImageName = "/Content/images/" + Db.ToString(row["image_name"]);

                    oTractors.Add(t);
                }
            }
            return oTractors;
        }
        /// <summary>
        /// Lists the variants of one tractor model, with the SAP id and codes used when items are
        /// added to the cart.
        /// </summary>
        public IList<VariantDetails> GetTractorVariants(int modelId)
        {
            IList<VariantDetails> oVariants = new List<VariantDetails>();
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@modelId", modelId, SqlDbType.Int)
            };
            DataTable dt = Db.GetDataTable("usp_GetTractorVariants", dbParams);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    VariantDetails t = new VariantDetails();
                    t.SerialNo = Db.ToInteger(row["SNo"]);
                    t.SapId = Db.ToInteger(row["SapId"]);
                    t.MasterModelName = Db.ToString(row["MstModelName"]);
                    t.ModelCode = Db.ToString(row["ModelCode"]);
                    t.ModelName = Db.ToString(row["ModelName"]);

                    oVariants.Add(t);
                }
            }
            return oVariants;
        }
        /// <summary>
        /// Reads the dealer's cart rows from sp_GetCartItems, including party, payment, address and
        /// amount fields. The company id comes from the current session, not from an argument, so
        /// this only works inside a request with a company in session.
        /// </summary>
        public IList<POCartDetails> GetPOCartDetails(int dealerID)
        {
            IList<POCartDetails> oVariants = new List<POCartDetails>();
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@dealerID", dealerID, SqlDbType.Int),
                new DbParam("@companyId", Common.Common.Session_CompanyId() , SqlDbType.Int)
            };
            DataTable dt = Db.GetDataTable("sp_GetCartItems", dbParams);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    POCartDetails t = new POCartDetails();
                    t.SNo = Db.ToInteger(row["SNo"]);
                    t.Id = Db.ToInteger(row["Id"]);
                    t.PartyName = Db.ToString(row["PartyName"]);
                    t.PartyCode = Db.ToString(row["PartyCode"]);
                    t.Quantity = Db.ToInteger(row["Quantity"]);
                    t.PaymentMode = Db.ToString(row["PaymentMode"]);
                    t.BankName = Db.ToString(row["BankName"]);
                    // Amounts are read as decimal so product, tax and net values keep their exact
                    // fractional parts.
                    t.ProductAmount = Db.ToDecimal(row["ProductAmount"]);
                    t.TaxAmount = Db.ToDecimal(row["TaxAmount"]);
                    t.NetAmount = Db.ToDecimal(row["NetAmount"]);
                    t.ReferenceNo = Db.ToString(row["ReferenceNo"]);
                    t.BillingAddress = Db.ToString(row["BillingAddress"]);
                    t.ShippingAddress = Db.ToString(row["ShippingAddress"]);
                    oVariants.Add(t);
                }
            }
            return oVariants;
        }
        /// <summary>
        /// Returns the tractor cart lines for one dealer, with model codes, quantity and SAP id.
        /// Unlike GetPOCartDetails, this needs no session value.
        /// </summary>
        public IList<TractorCartDetails> GetCartDetails(int dealerID)
        {
            IList<TractorCartDetails> oVariants = new List<TractorCartDetails>();
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@dealerID", dealerID, SqlDbType.Int)
            };
            DataTable dt = Db.GetDataTable("usp_GetCartDetails", dbParams);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    TractorCartDetails t = new TractorCartDetails();
                    t.SerialNo = Db.ToInteger(row["SNo"]);
                    t.ModelCode = Db.ToString(row["ModelCode"]);
                    t.ModelName = Db.ToString(row["ModelName"]);
                    t.Quantity = Db.ToInteger(row["Quantity"]);
                    t.ModelMstCode = Db.ToString(row["ModelMstCode"]);
                    t.SapId = Db.ToInteger(row["SapId"]);
                    oVariants.Add(t);
                }
            }
            return oVariants;
        }
        public int AddProductToCart(TractorCartDetails product, int dealerId)
        {
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@dealerID", dealerId, SqlDbType.Int),
                new DbParam("@SapId", product.SapId, SqlDbType.Int),
                new DbParam("@quantity", product.Quantity, SqlDbType.Int),
                new DbParam("@modelCode", product.ModelName, SqlDbType.VarChar),
                new DbParam("@mstModelCode", product.ModelCode, SqlDbType.VarChar)
            };
            return Db.Insert("usp_AddToCartItems", dbParams, true);
        }
        /// <summary>
        /// Submits the dealer's cart as a purchase order. The product details travel as one varchar
        /// string, and the company and user ids come from the session. A Result of 1 gives the
        /// success message, and any other value gives the failure message.
        /// </summary>
        public string SubmitOrder(int dealerId, int branchCode, string products)
        {
            DataTable dt = new DataTable();
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@dealerID", dealerId, SqlDbType.Int),
                new DbParam("@branchId", branchCode, SqlDbType.Int),
                new DbParam("@companyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
                new DbParam("@userId", Common.Common.Session_UserId(), SqlDbType.Int),
                new DbParam("@productDetails", products, SqlDbType.VarChar)
            };
            dt = Db.GetDataTable("sp_SubmitPurchaseOrder", dbParams);
            // Only the first row's Result column decides the outcome. An empty table throws
            // IndexOutOfRangeException here rather than returning the failure text.
            int returnVal = Convert.ToInt32(dt.Rows[0]["Result"]);
            return returnVal == 1 ? "Order Submitted Successfully" : "Faild to Submit Order";
        }

        /// <summary>
        /// Returns the dealer's cart item count from the first row of sp_GetCartItemsCount. An
        /// empty result throws rather than returning 0.
        /// </summary>
        public int GetCartCount(int dealerId)
        {
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@dealerID", dealerId, SqlDbType.Int)
            };
            DataTable dt = Db.GetDataTable("sp_GetCartItemsCount", dbParams);
            return Convert.ToInt32(dt.Rows[0]["itemCount"]);
        }
        public int DeleteItem(int dealerId, string products)
        {
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@dealerID", dealerId, SqlDbType.Int),
                new DbParam("@sapId", products, SqlDbType.VarChar)
            };
            return Db.Insert("sp_DeleteCartItem", dbParams, true);
        }
        /// <summary>
        /// Searches one dealer's purchase orders. Each filter, including both dates, is passed as
        /// text, so parsing and date format are left to usp_get_my_purchase_orders. RoleCode and
        /// the optional columName are passed through to the procedure as well.
        /// </summary>
        public IList<OrderDetails> GetPastOrderdetails(int dealerId,string orderId,string product, string startdate, string endDate, string status, string RoleCode,string columName = "")
        {
            IList<OrderDetails> oDetails = new List<OrderDetails>();
            List<OrderVariantDetails> oVariants = new List<OrderVariantDetails>();
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@dealerID", dealerId, SqlDbType.Int),
                new DbParam("@orderNo", orderId, SqlDbType.VarChar),
                new DbParam("@modelName", product, SqlDbType.VarChar),
                new DbParam("@fromDate", startdate, SqlDbType.VarChar),
                new DbParam("@toDate", endDate, SqlDbType.VarChar),
                new DbParam("@status", status, SqlDbType.VarChar),
                new DbParam("@LoginRole", RoleCode, SqlDbType.VarChar),
                new DbParam("@ColumName", columName, SqlDbType.VarChar)
            };
            DataTable dtblist = Db.GetDataTable("usp_get_my_purchase_orders", dbParams);
            if (dtblist != null && dtblist.Rows.Count > 0)
            {
                foreach (DataRow row in dtblist.Rows)
                {
                    OrderDetails order = new OrderDetails();
                    // Each returned row becomes one OrderDetails entry. Header fields such as the
                    // order id repeat for every model line the procedure returns.
                    order.orderId = Db.ToString(row["orderId"]);
                    order.orderDate = Db.ToString(row["OrderDate"]);
                    order.Status = Db.ToString(row["OrderStatus"]);
                    order.DispatchDate = Db.ToString(row["DispatchDate"]);
                    order.VariantDetails = Db.ToString(row["Model"]);
                    order.Quantity = Db.ToInteger(row["quantity"]);
                    // The image path gets the same folder prefix as the tractor master list.
                    order.ImageName = "/Content/images/" + Db.ToString(row["Image"]);
                    order.UpdateDate = Db.ToString(row["UpdateDate"]);
                    order.DealerCode = Db.ToString(row["DealerCode"]);
                    order.Dealerid = Db.ToInteger(row["DealerId"]);
                    order.SapOrderNo = Db.ToString(row["SapId"]);
                    order.Reason = Db.ToString(row["Reason"]);

                    order.InvoiceNumber = Db.ToString(row["InvoiceNumber"]);
                    order.VariantCode = Db.ToString(row["VariantCode"]);
                    order.ChassisNumber = Db.ToString(row["ChassisNumber"]);
                    order.InvoiceDate = Db.ToString(row["InvoiceDate"]);
                    order.Color = Db.ToString(row["Color"]);
                    oDetails.Add(order);
                }
            }
            return oDetails;
        }
        /// <summary>
        /// Searches purchase orders through sp_GetMyPurchaseOrders, typing the dates as SQL Date
        /// values. The dealer id comes from the session, not from an argument, so results are
        /// limited to the logged-in dealer. The variant text is read from the VariantName column.
        /// </summary>
        public IList<OrderDetails> GetPastOrderdetailsNew(string orderId, string variantName, DateTime startdate, DateTime endDate, string status, string RoleCode, string columName="")
        {
            IList<OrderDetails> oDetails = new List<OrderDetails>();
            List<OrderVariantDetails> oVariants = new List<OrderVariantDetails>();
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@dealerID", Common.Common.Session_DealerId(), SqlDbType.Int),
                new DbParam("@orderNo", orderId, SqlDbType.VarChar),
                new DbParam("@variantName", variantName, SqlDbType.VarChar),
                new DbParam("@fromDate", startdate, SqlDbType.Date),
                new DbParam("@toDate", endDate, SqlDbType.Date),
                new DbParam("@status", status, SqlDbType.VarChar),
                new DbParam("@LoginRole", RoleCode, SqlDbType.VarChar),
                new DbParam("@ColumName", columName, SqlDbType.VarChar)
            };
            DataTable dtblist = Db.GetDataTable("sp_GetMyPurchaseOrders", dbParams);
            if (dtblist != null && dtblist.Rows.Count > 0)
            {
                foreach (DataRow row in dtblist.Rows)
                {
                    OrderDetails order = new OrderDetails();
                    order.orderId = Db.ToString(row["orderId"]);
                    order.orderDate = Db.ToString(row["OrderDate"]);
                    order.Status = Db.ToString(row["OrderStatus"]);
                    order.DispatchDate = Db.ToString(row["DispatchDate"]);
                    order.VariantDetails = Db.ToString(row["VariantName"]);
                    order.Quantity = Db.ToInteger(row["quantity"]);
                    order.ImageName = "/Content/images/" + Db.ToString(row["Image"]);
                    order.UpdateDate = Db.ToString(row["UpdateDate"]);
                    order.DealerCode = Db.ToString(row["DealerCode"]);
                    order.Dealerid = Db.ToInteger(row["DealerId"]);
                    order.SapOrderNo = Db.ToString(row["SapId"]);
                    order.Reason = Db.ToString(row["Reason"]);

                    order.InvoiceNumber = Db.ToString(row["InvoiceNumber"]);
                    order.VariantCode = Db.ToString(row["VariantCode"]);
                    order.ChassisNumber = Db.ToString(row["ChassisNumber"]);
                    order.InvoiceDate = Db.ToString(row["InvoiceDate"]);
                    order.Color = Db.ToString(row["Color"]);
                    oDetails.Add(order);
                }
            }
            return oDetails;
        }
        /// <summary>
        /// Collects tractor order lines waiting to go to SAP from
        /// usp_spr_get_tractor_orders_for_sap, which takes no parameters. It uses the longer web
        /// service timeout from Common.Common and returns null, not an empty list, when there are
        /// no rows.
        /// </summary>
        public List<SAP_TractorOrder_Push_Record> PushTractorOrderToSAP()
        {
            List<SAP_TractorOrder_Push_Record> oList = null;
            DataSet ds = Db.GetDataSet("usp_spr_get_tractor_orders_for_sap", null, Common.Common.WebServiceTimeout);
            if(ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                oList = new List<SAP_TractorOrder_Push_Record>();
                foreach(DataRow row in ds.Tables[0].Rows)
                {
                    SAP_TractorOrder_Push_Record t = new SAP_TractorOrder_Push_Record();
                    // POId and POLId keep the order header id and the detail line id, so each
                    // pushed record can be traced back to a single order line.
                    t.POId = Db.ToInteger(row["trn_Purchase_order_tractor_id"]);
                    t.POLId = Db.ToInteger(row["trn_Purchase_order_tractor_details_id"]);
                    t.DealerCode = Db.ToString(row["dealer_code"]);
                    t.DealerType = Db.ToString(row["dealer_type"]);
                    t.OrderDate = Db.ToString(row["order_date"]);
                    t.OrderType = Db.ToString(row["order_type"]);
                    t.OrderNo = Db.ToString(row["order_no"]);
                    t.PartNo = Db.ToString(row["part_no"]);
                    t.PlantCode = Db.ToString(row["plant_code"]);
                    t.ProductType = Db.ToString(row["product_type"]);
                    // The quantity stays as text, like the other fields, and is not parsed here.
                    t.Quantity = Db.ToString(row["qty"]);
                    t.SalesOrg = Db.ToString(row["sales_org"]);
                    t.Field1 = Db.ToString(row["field_1"]);
                    t.Field2 = Db.ToString(row["field_2"]);
                    t.Field3 = Db.ToString(row["field_3"]);
                    t.distriburtion_ch = Db.ToString(row["distriburtion_ch"]);
                    t.division = Db.ToString(row["division"]);
                    oList.Add(t);
                }
            }
            return oList;
        }
        /// <summary>
        /// Sends SAP's per-order replies to the database in one call, as a table-valued parameter
        /// built from the array. An empty array sends an empty table, and a null array throws in
        /// the loop.
        /// </summary>
        public int SaveTractorOrderUpload(TractorOrderUpload[] list)
        {
            int res = 0;
            DataTable dt = new DataTable();
            // The column names and their order must match the user-defined table type that
            // usp_Purchase_order_tractor_push_upd expects.
            dt.Columns.AddRange(new DataColumn[]
                    {
                        new DataColumn("MessageID", typeof(string)),
                        new DataColumn("DealerCode", typeof(string)),
                        new DataColumn("OrderNo", typeof(string)),
                        new DataColumn("SAP_Sales_Order_No", typeof(string)),
                        new DataColumn("Message", typeof(string)),
                        new DataColumn("Status", typeof(string))
                    });
            foreach (TractorOrderUpload t in list)
            {
                // Rows.Add fills columns by position, so these arguments must stay in the same
                // order as the columns above.
                dt.Rows.Add(t.MessageID, t.DealerCode, t.OrderNo, t.SAP_Sales_Order_No, t.Message, t.Status);
            }
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@tbl_tractor_order", dt, SqlDbType.Structured)
            };
            DataSet ds = Db.GetDataSet("usp_Purchase_order_tractor_push_upd", dbParams);
            // The procedure's result value is returned as is. A missing table or row leaves 0.
            if(ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                res = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            }
            return res;
        }
        public ResultResponse SaveSatkarEvent(SatkarEventsModel obj)
        {
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@EventID", obj.Id, SqlDbType.Int),
                new DbParam("@EventName", obj.EventName, SqlDbType.VarChar),
                new DbParam("@EventDate", obj.EventDate, SqlDbType.DateTime),
                new DbParam("@EventType", obj.EventType, SqlDbType.VarChar),
                new DbParam("@EventLevel", obj.EventLevel, SqlDbType.VarChar),
                new DbParam("@Description", obj.EventDescription, SqlDbType.VarChar),
                new DbParam("@C_By", obj.C_By, SqlDbType.Int),
                new DbParam("@Address", obj.EventAddress, SqlDbType.VarChar),
                new DbParam("@attachment_name", obj.AttachmentName, SqlDbType.VarChar)
            };
            DataRow dr = Db.GetDataRow("usp_adm_save_satkar_events", dbParams);
            if(dr != null)
            {
                return new ResultResponse(Db.ToString(dr["ResultStatus"]), Db.ToString(dr["ResultMessage"]));
            }
            return null;
        }
    }
}

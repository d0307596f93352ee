/*
 * Wraps stored procedures behind the admin repository for purchase orders, the tractor and variant
 * catalogue, area offices, countries and zones, new branches, sidebar menu permissions, the
 * dealer-wise enquiry summary, dealer addresses and a login check. Each method builds a DbParam
 * array, passes it to a Db helper (GetDataSet, GetDataTable, GetDataRow, Insert or Update), and
 * maps the returned DataRow columns onto business models through Db conversion helpers. Paged
 * lists read their rows from the first result table and a TotalCount from the second, and set the
 * out count to 0 first so it has a value on every early exit. Several methods take company,
 * dealer, user or role from the Common.Common session helpers rather than from their arguments, so
 * their results depend on who is logged in. Failure handling varies: some methods let exceptions
 * propagate, while others catch them and return an empty list, null, an empty string or a sentinel
 * code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Report;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.BusinessModel.New_Branches;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        /// <summary>
        /// Returns one page of tractor purchase orders and reports the total matching count through
        /// recordsCount, which is 0 whenever the procedure does not return at least two tables.
        /// </summary>
        public IList<PurchaseOrderTractorDto> GetPurchaseOrderTractorList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, out int recordsCount, DateTime? fromDate = null, DateTime? toDate = null, string status = null)
        {
            IList<PurchaseOrderTractorDto> list = new List<PurchaseOrderTractorDto>();
            // The role code comes from the session user, not from a parameter, so two callers
            // passing the same filters can get different rows depending on who is logged in.
            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());
            DbParam[] sqlParam = new DbParam[]
            {
                new DbParam("@page_index", -1, System.Data.SqlDbType.Int),
                new DbParam("@page_size", pageSize, System.Data.SqlDbType.Int),
                new DbParam("@search_string", filter, System.Data.SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int),
                new DbParam("@company_id", companyId, System.Data.SqlDbType.Int),
                new DbParam("@from_date", fromDate, System.Data.SqlDbType.DateTime),
                new DbParam("@to_date", toDate, System.Data.SqlDbType.DateTime),
                new DbParam("@status", status, System.Data.SqlDbType.VarChar),
                new DbParam("@role", roleCode, System.Data.SqlDbType.VarChar)
            };
            // The procedure is expected to return the order rows in table 0 and a single
            // TotalCount row in table 1.
            DataSet ds = Db.GetDataSet("usp_purchase_order_tractor_list_paging", sqlParam);
            recordsCount = 0;
            // If fewer than two tables come back, nothing is mapped: the caller gets an empty list
            // and a count of 0.
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Each row is turned into a display-ready DTO by FillOrder, so formatting is
                    // fixed here rather than in the view.
                    list.Add(FillOrder(row));
                }

                DataRow totalRecordCountRow = ds.Tables[1].Rows[0];

                if (totalRecordCountRow != null)
                {
                    // The count is the procedure's total across all pages, not the number of rows
                    // in this list, which drives the pager.
                    recordsCount = Db.ToInteger(totalRecordCountRow["TotalCount"]);
                }
            }

            return list;
        }

        /// <summary>
        /// Maps one order row into a DTO whose amount and order date are already formatted as
        /// display strings. Amount gets a rupee sign and a space in front, so a stored "1500.00"
        /// becomes "₹ 1500.00". OrderDate is parsed and rewritten as two-digit day, two-digit month
        /// and four-digit year separated by slashes. DispatchDate is copied as whatever text the
        /// column holds, so the two dates may not share a format. Po_number is read from the doc_no
        /// column, which CancelOrder later accepts as its document number.
        /// </summary>
        private PurchaseOrderTractorDto FillOrder(DataRow row)
        {
            return new PurchaseOrderTractorDto()
            {
                TrnPurchaseOrderTractorId = Db.ToInteger(row["trn_Purchase_order_tractor_id"]),
                Amount = "₹ " + Db.ToString(row["amount"]),
                OrderDate = Db.ToDateTime(row["order_Date"]).ToString("dd/MM/yyyy"),
                DispatchDate = Db.ToString(row["dispatch_date"]),
                ModelCode = Db.ToString(row["model_Code"]),
                Quantity = Db.ToInteger(row["quantity"]),
                StatusName = Db.ToString(row["status_name"]),
                DealerName = Db.ToString(row["dealer_name"]),
                VariantName = Db.ToString(row["variant_name"]),
                VariantDescription = Db.ToString(row["variant_description"]),
                ModelName = Db.ToString(row["model_name"]),
                ModelShortName = Db.ToString(row["model_short_name"]),
                Color = Db.ToString(row["color"]),
                PartyName = Db.ToString(row["party_name"]),
                PartyCode = Db.ToString(row["party_code"]),
                BankName = Db.ToString(row["bank_name"]),
                PaymentMode = Db.ToString(row["payment_mode"]),
                Po_number = Db.ToString(row["doc_no"]),
                BillTo = Db.ToString(row["bill_to"]),
                ShipTo = Db.ToString(row["ship_to"]),
                Remark = Db.ToString(row["Remark"]),
            };
        }

        /// <summary>
        /// Returns one page of the tractor model catalogue with the total model count in
        /// totalCount, which stays 0 unless the procedure returns exactly two tables.
        /// </summary>
        public IList<TractorPurchase> GetTractorMasterList(int pageNumber, int pageSize, out int totalCount)
        {
            IList<TractorPurchase> lstTractorCatlog = new List<TractorPurchase>();
            DbParam[] sqlParam = {
                new DbParam("@PageNumber", pageNumber, SqlDbType.Int),
                new DbParam("@PageSize", pageSize, SqlDbType.Int)
            };

            // The procedure name is used exactly as spelled; renaming it here without changing the
            // database breaks the call.
            DataSet ds = Db.GetDataSet("usp_GetTractorMastePaginatedrList", sqlParam);
            totalCount = 0;
            // This checks for exactly two tables, unlike the other paged lists, which accept more;
            // a third result table would leave the list empty.
            if (ds != null && ds.Tables.Count == 2)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    TractorPurchase tractor = new TractorPurchase();
                    tractor.TractorId = Db.ToInteger(row["mst_model_id"]);
                    tractor.TractorName = Db.ToString(row["name"]);
                    // Image names are stored bare and turned into site-relative paths here, so
                    // "x.png" becomes "/Content/images/x.png".
                    tractor.ImageName = "/Content/images/" + Db.ToString(row["image_name"]);
                    lstTractorCatlog.Add(tractor);
                }

                DataTable tabletc = ds.Tables[1];
                // An empty count table leaves totalCount at 0 instead of throwing.
                if (tabletc.Rows.Count > 0)
                {
                    totalCount = Db.ToInteger(tabletc.Rows[0]["TotalCount"]);
                }
            }
            return lstTractorCatlog;
        }

        /// <summary>
        /// Lists the variants of one model; an empty or missing table yields an empty list, never
        /// null.
        /// </summary>
        public IList<VariantDetails> GetModelVariants(int modelId)
        {
            IList<VariantDetails> lstVariantCatlog = new List<VariantDetails>();
            DbParam[] sqlParam = {
                new DbParam("@ModelId", modelId, SqlDbType.Int)
            };

            DataTable dt = Db.GetDataTable("usp_GetModelVariants", sqlParam);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    // Every column read in this initializer must exist in the result set, because
                    // the DataRow indexer throws on an unknown column name and nothing here
                    // catches it.
                    VariantDetails variant = new VariantDetails
                    {
                        SerialNo = Db.ToInteger(row["SNo"]),
                        SapId = Db.ToInteger(row["SapId"]),
                        ModelCode = Db.ToString(row["ModelCode"]),
                        ModelName = Db.ToString(row["ModelName"]),
                        MasterModelName = Db.ToString(row["MstModelName"]),
                        Description = Db.ToString(row["description"]),
                        MaterialImage = "/Content/images/" + Db.ToString(row["MaterialImage"]),
                        FuelId = Db.ToInteger(row["fuel_id"]),
                        ColorMappingId = Db.ToInt(row["ColorMappingId"]),
                    };

                    // The checkout page does not return the ColorName column
                    try
                    {
                        // Reading a column that is not in the table throws, so the catch turns a
                        // missing ColorName into an empty string and lets the rest of the variant
                        // through.
                        variant.ColorName = Db.ToString(row["ColorName"]);
                    }
                    catch
                    {
                        variant.ColorName = string.Empty;
                    }
                    lstVariantCatlog.Add(variant);
                }
            }
            return lstVariantCatlog;
        }

        /// <summary>
        /// Returns the details of a single variant, or null when the procedure returns no row, so
        /// callers must check for null.
        /// </summary>
        public VariantDetails GetVariantDetailsById(int variantId)
        {
            VariantDetails variant = null;
            DbParam[] sqlParam = {
            new DbParam("@VariantId", variantId, SqlDbType.Int)
            };

            DataTable dt = Db.GetDataTable("usp_GetVariantDetailsById", sqlParam);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first row is read; any further rows are ignored.
                DataRow row = dt.Rows[0];
                variant = new VariantDetails
                {
                    VariantId = Db.ToInteger(row["VariantId"]),
                    VariantCode = Db.ToString(row["VariantCode"]),
                    VariantName = Db.ToString(row["VariantName"]),
                    VariantDescription = Db.ToString(row["VariantDescription"]),
                    ModelCode = Db.ToString(row["ModelCode"]),
                    ModelName = Db.ToString(row["ModelName"]),
                    FuelType = Db.ToString(row["FuelType"]),
                    BsLevel = Db.ToString(row["BsLevel"])
                };
            }
            return variant;
        }

        /// <summary>
        /// Runs the dealer deactivation procedure for one dealer and reports 200 on success or 500
        /// if it throws, in the style of HTTP status codes. The result set is not inspected, so
        /// success only means the call did not raise an exception.
        /// </summary>
        public int SetDealerInactive(int DealerId, int UserId, int companyId)
        {
            int statusCode = 200;
            try
            {
                DbParam[] sqlParam = new DbParam[]
                {
                    new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                    new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int),
                    new DbParam("@user_id", UserId, SqlDbType.Int)
                };
                // The returned DataSet is discarded; the procedure is called only for its side
                // effect.
                Db.GetDataSet("sp_save_update_dealer_deactivation_days", sqlParam);

                return statusCode;
            }
            catch (Exception)
            {
                statusCode = 500;
            }
            return statusCode;
        }

        /// <summary>
        /// Returns one page of area offices for the dealer, company and user, with the total count
        /// from the second result table.
        /// </summary>
        public IList<AreaOffice> GetAreaOfficeList(int page, int pageSize, string filter, int dealerId, int companyId, int userId, out int totalRecords)
        {
            IList<AreaOffice> list = new List<AreaOffice>();
            totalRecords = 0;
            DbParam[] sqlParam = new DbParam[]
            {
                new DbParam("@page_index", page, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter ?? "", SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            // The procedure must return exactly two tables, or the list stays empty and
            // totalRecords stays 0.
            DataSet ds = Db.GetDataSet("usp_mst_areaoffice_list_paging", sqlParam);
            // The rows table is read first; totalRecords is taken from the second table when it
            // has a row.
            if (ds != null && ds.Tables.Count == 2)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    AreaOffice areaOffice = new AreaOffice()
                    {
                        Id = Db.ToInteger(row["mst_areaoffice_id"]),
                        Code = Db.ToString(row["code"]),
                        Name = Db.ToString(row["name"]),
                        ShortName = Db.ToString(row["short_name"]),
                        CountryId = Db.ToInt(row["mst_country_id"]),
                        ZoneId = Db.ToInt(row["mst_zone_id"]),
                        CountryName = Db.ToString(row["mst_country_name"])
                    };
                    list.Add(areaOffice);
                }

                DataTable totalTable = ds.Tables[1];
                if (totalTable.Rows.Count > 0)
                {
                    totalRecords = Db.ToInteger(totalTable.Rows[0]["TotalCount"]);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the countries available to a dealer and company as id, code and name entries,
        /// for populating pick lists.
        /// </summary>
        public IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> GetCountryList(int dealerId, int companyId)
        {
            IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> list = new List<Zalbevan.CDMS.BusinessModel.Master.BaseData>();
            DbParam[] sqlParam = new DbParam[]
            {
                new DbParam("@adm_dealer_id", dealerId, System.Data.SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, System.Data.SqlDbType.Int)
            };
            // Exceptions are swallowed, so a database failure looks the same to the caller as
            // having no countries.
            try
            {
                DataSet ds = Db.GetDataSet("usp_adm_get_country_list", sqlParam);
                if (ds != null)
                {
                    // Table 0 is read without checking the table count; if no table comes back,
                    // the exception is caught and the empty list is returned.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        Zalbevan.CDMS.BusinessModel.Master.BaseData model = new Zalbevan.CDMS.BusinessModel.Master.BaseData()
                        {
                            Id = Db.ToInteger(row["mst_country_id"]),
                            Code = Db.ToString(row["code"]),
                            Name = Db.ToString(row["name"])
                        };
                        list.Add(model);
                    }
                }
            }
            catch (Exception)
            {
                // If mapping fails partway through, the rows already added are returned, so the
                // list can be partial.
                return list;
            }
            return list;
        }

        /// <summary>
        /// Returns the zones within one country for a dealer and company, with the same
        /// swallow-and-return handling as GetCountryList.
        /// </summary>
        public IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> GetZoneList(int dealerId, int companyId, int countryId)
        {
            IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> list = new List<Zalbevan.CDMS.BusinessModel.Master.BaseData>();
            DbParam[] sqlParam = new DbParam[]
            {
                new DbParam("@adm_dealer_id", dealerId, System.Data.SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, System.Data.SqlDbType.Int),
                new DbParam("@country_id", countryId, System.Data.SqlDbType.Int)
            };
            try
            {
                // Zones are filtered by countryId on the database side, which lets a zone pick
                // list be reloaded when the selected country changes.
                DataSet ds = Db.GetDataSet("usp_adm_get_zone_list", sqlParam);
                if (ds != null)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        Zalbevan.CDMS.BusinessModel.Master.BaseData model = new Zalbevan.CDMS.BusinessModel.Master.BaseData()
                        {
                            Id = Db.ToInteger(row["mst_zone_id"]),
                            Code = Db.ToString(row["code"]),
                            Name = Db.ToString(row["name"])
                        };
                        list.Add(model);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception returns whatever zones were mapped before the failure, possibly
                // none.
                return list;
            }
            return list;
        }

        /// <summary>
        /// Inserts or updates an area office through one procedure, passing the office id together
        /// with its fields and the acting dealer, company and user.
        /// </summary>
        public int SaveAreaOffice(AreaOffice obj)
        {
            DbParam[] sqlParam = new DbParam[]
            {
                new DbParam("@mst_areaoffice_id", obj.Id, SqlDbType.Int),
                new DbParam("@name", obj.Name, SqlDbType.VarChar),
                new DbParam("@short_name", obj.ShortName, SqlDbType.VarChar),
                new DbParam("@mst_country_id", obj.CountryId, SqlDbType.Int),
                new DbParam("@mst_zone_id", obj.ZoneId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", obj.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", obj.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@c_by", obj.Dealer.UserId, SqlDbType.Int),
                new DbParam("@is_active", obj.IsActive, SqlDbType.Char)
            };
            // The value returned by Db.Insert is passed straight to the caller.
            return Db.Insert("usp_mst_area_office_ins_upd", sqlParam, true);
        }

        /// <summary>
        /// Loads one area office by id within a company, returning null when no row is found or
        /// when any exception occurs.
        /// </summary>
        public AreaOffice GetAreaOfficeById(int id, int dealerId, int companyId)
        {
            AreaOffice obj = null;
            try
            {
                DbParam[] sqlParam = new DbParam[]
                {
                    new DbParam("@mst_areaoffice_id", id, System.Data.SqlDbType.Int),
                    new DbParam("@adm_company_id", companyId, System.Data.SqlDbType.Int)
                };
                // GetDataRow returns a single row, and a null row is treated as not found.
                DataRow row = Db.GetDataRow("usp_mst_areaoffice_get_by_id", sqlParam);
                if (row != null)
                {
                    obj = new AreaOffice()
                    {
                        Id = Db.ToInteger(row["mst_areaoffice_id"]),
                        Code = Db.ToString(row["code"]),
                        Name = Db.ToString(row["name"]),
                        ShortName = Db.ToString(row["short_name"]),
                        CountryId = Db.ToInteger(row["mst_country_id"]),
                        ZoneId = Db.ToInteger(row["mst_zone_id"]),
                        IsActive = Db.ToChar(row["is_active"]),
                        CountryName = Db.ToString(row["country_name"]),
                        ZoneName = Db.ToString(row["zone_name"])
                    };
                }
            }
            catch (Exception)
            {
                // An exception returns null, so a missing office and a failed query look the same
                // to the caller.
                return obj;
            }
            return obj;
        }

        /// <summary>
        /// Returns newly registered branches awaiting review, with a total count, in the same
        /// two-table shape as GetPurchaseOrderTractorList.
        /// </summary>
        public IList<NewBranchesModel> GetNewBranchesList(int pageIndex, int pageSize, string filter, int companyId, out int totalRecords)
        {
            IList<NewBranchesModel> list = new List<NewBranchesModel>();
            totalRecords = 0;
            DbParam[] sqlParam = new DbParam[]
            {
                new DbParam("@page_index", -1, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@company_id", companyId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_mst_new_branches_list_paging", sqlParam);
            // Fewer than two tables gives an empty list and a count of 0.
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(FillNewBranches(row));
                }
                DataRow totalRecordCountRow = ds.Tables[1].Rows[0];
                if (totalRecordCountRow != null)
                {
                    // TotalCount is read from the first row of the second table.
                    totalRecords = Db.ToInteger(totalRecordCountRow["TotalCount"]);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns every menu entry for a dealer type together with its current is_checked flag, so
        /// a permissions screen can show checked and unchecked items.
        /// </summary>
        public IList<SideBarPermitions> GetMenuListByDealerTypeAndRole(int companyId, int dealerTypeId)
        {
            IList<SideBarPermitions> list = new List<SideBarPermitions>();
            DbParam[] sqlParam = new DbParam[]
            {
                new DbParam("@adm_company_id", Common.Common.Session_CompanyId(), System.Data.SqlDbType.Int),
                new DbParam("@dealer_type_id", dealerTypeId, System.Data.SqlDbType.Int),
            };
            DataTable table = Db.GetDataTable("[dbo].[usp_mst_get_menu_list]", sqlParam);
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    SideBarPermitions sideBarPermitions = new SideBarPermitions()
                    {
                        MenuId = Db.ToInteger(row["id"]),
                        MenuName = Db.ToString(row["menu_name"]),
                        ParentMenuName = Db.ToString(row["parent_menu_name"]),
                        CanView = Db.ToString(row["is_checked"]),
                        DealerTypeId = dealerTypeId
                    };
                    list.Add(sideBarPermitions);
                }
            }
            return list;
        }
        /// <summary>
        /// Maps a branch row, together with its dealer's contact details, into a NewBranchesModel.
        /// </summary>
        private NewBranchesModel FillNewBranches(DataRow row)
        {
            return new NewBranchesModel()
            {
                BranchId = Db.ToInteger(row["mst_vendor_id"]),
                BranchCode = Db.ToString(row["branch_code"]),
                BranchName = Db.ToString(row["branch_name"]),
                BranchMobile = Db.ToString(row["branch_mobile"]),
                BranchEmail = Db.ToString(row["branch_email"]),
                BranchPerson = Db.ToString(row["branch_person"]),
                Designation = Db.ToString(row["branch_designation"]),
                BranchGstNo = Db.ToString(row["branch_gst_no"]),
                BranchCity = Db.ToString(row["branch_city"]),
                BranchPinCode = Db.ToString(row["branch_pincode"]),
                DealerCode = Db.ToString(row["dealer_code"]),
                DealerName = Db.ToString(row["dealer_name"]),
                DealerEmail = Db.ToString(row["dealer_email"]),
                DealerMobile = Db.ToString(row["dealer_mobile"]),
                DealerCity = Db.ToString(row["dealer_city"]),
                Status = Db.ToInt(row["Status"])
            };
        }
        /// <summary>
        /// Marks a pending branch as accepted within a company and returns the result of Db.Update.
        /// </summary>
        public int AcceptBranch(int branchId, int companyId)
        {
            DbParam[] sqlParam = new DbParam[]
            {
                new DbParam("@branch_id", branchId, System.Data.SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, System.Data.SqlDbType.Int)
            };
            return Db.Update("usp_adm_branch_accept", sqlParam, true);
        }

        /// <summary>
        /// Marks a pending branch as rejected; it matches AcceptBranch except for the procedure it
        /// calls.
        /// </summary>
        public int RejectBranch(int branchId, int companyId)
        {
            DbParam[] sqlParam = new DbParam[]
            {
                new DbParam("@branch_id", branchId, System.Data.SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, System.Data.SqlDbType.Int)
            };
            return Db.Update("usp_adm_branch_reject", sqlParam, true);
        }

        /// <summary>
        /// Cancels a purchase order by its document number and returns the integer Result from the
        /// first row, or 0 when no row comes back.
        /// </summary>
        public int CancelOrder(string poNumber)
        {
            DbParam[] sqlParam = new DbParam[1];
            sqlParam[0] = new DbParam("@doc_number", poNumber, SqlDbType.VarChar);

            // There is no try block, so database errors propagate to the caller.
            DataSet ds = Db.GetDataSet("usp_adm_cancel_po_order", sqlParam);

            //  Check for result ---- 
            int result = 0;
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Convert.ToInt32 throws on a DBNull Result, so the procedure must return a
                // non-null value in that column.
                result = Convert.ToInt32(ds.Tables[0].Rows[0]["Result"]);
            }
            return result;
        }
        /// <summary>
        /// Runs the bulk dealer deactivation procedure with no parameters, such as from a scheduled
        /// job.
        /// </summary>
        public void DeactivateDealers()
        {
            try
            {
                DataTable dataTable = Db.GetDataTable("sp_mark_deactivate_dealers", null);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    // The status value is converted but not stored, so a missing column is the
                    // only way this line can affect the outcome, and that exception is swallowed
                    // below.
                    Db.ToInt(dataTable.Rows[0]["satus_code"]);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Saves one menu permission for a dealer type and returns the value from Db.Insert, or
        /// -999 if an exception is thrown.
        /// </summary>
        public int UpdateDealerTypeMenuPermissions(SideBarPermitions sidebarPermissions)
        {
            try
            {
                DbParam[] sqlParam = new DbParam[]
                {
                    new DbParam("@dealer_type_id",sidebarPermissions.DealerTypeId,System.Data.SqlDbType.Int),
                    new DbParam("@menu_id",sidebarPermissions.MenuId,System.Data.SqlDbType.Int),
                    new DbParam("@is_checked",sidebarPermissions.CanView =="Y"? 1:0,System.Data.SqlDbType.Bit),
                    new DbParam("@adm_company_id",Common.Common.Session_CompanyId(),System.Data.SqlDbType.Int),
                    new DbParam("@adm_dealer_id",Common.Common.Session_DealerId(),System.Data.SqlDbType.Int),
                    new DbParam("@c_by",Common.Common.Session_UserId(),System.Data.SqlDbType.Int)
                };
                return Db.Insert("[dbo].[usp_mst_dealer_type_menu_ins_upd]", sqlParam, true);
            }
            catch (System.Exception)
            {
            }
            // -999 is reached only through the catch, because a successful insert returns from
            // inside the try.
            return -999;
        }

        /// <summary>
        /// Builds the dealer-wise enquiry summary for the employee linked to request.EmpId and
        /// reports how many rows there are.
        /// </summary>
        public IList<DealerWiseEnquirySummaryViewModel> GetDealerWiseEnquirySummaryList(DealerWiseEnquirySummaryRequest request, out int recordsCount)
        {
            IList<DealerWiseEnquirySummaryViewModel> list = new List<DealerWiseEnquirySummaryViewModel>();
            recordsCount = 0;

            try
            {
                // Get employee details from user ID
                var (empId, empName, roleCode) = GetEmployeeDetailsFromUserId(request.EmpId);

                // An empty role also covers the lookup's fallback of ("", ""), so an unknown user
                // gets an empty list and a count of 0 without running the report.
                if (string.IsNullOrEmpty(roleCode))
                {
                    // User not found or no role, return empty
                    return list;
                }

                DbParam[] sqlParam = new DbParam[]
                {
                    new DbParam("@StateId", request.StateId ?? (object)DBNull.Value, System.Data.SqlDbType.Int),
                    new DbParam("@EmpName", !string.IsNullOrEmpty(empName) ? empName : (!string.IsNullOrEmpty(request.SearchText) ? request.SearchText : ""), System.Data.SqlDbType.VarChar),
                    new DbParam("@DealerCode", "", System.Data.SqlDbType.VarChar),
                    new DbParam("@DealerText", request.DealerText ?? "", System.Data.SqlDbType.VarChar),
                    new DbParam("@Emp_Id", empId, System.Data.SqlDbType.Int),
                    new DbParam("@Role", roleCode ?? "", System.Data.SqlDbType.NVarChar),
                    new DbParam("@ZoneId", request.ZoneId ?? (object)DBNull.Value, System.Data.SqlDbType.Int),
                    new DbParam("@CompanyId", request.CompanyId, System.Data.SqlDbType.Int)
                };

                DataSet ds = Db.GetDataSet("[dbo].[usp_mgmt_EnquirySummaryReport_DealerWise]", sqlParam);

                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        list.Add(FillDealerWiseEnquirySummary(row));
                    }

                    // Second table contains total count
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        DataRow totalRow = ds.Tables[1].Rows[0];
                        if (totalRow != null)
                        {
                            // When the procedure supplies a total, it is read from a column named
                            // "count", not TotalCount as in the other lists.
                            recordsCount = Db.ToInteger(totalRow["count"]);
                        }
                    }
                    else
                    {
                        // Without a second table the count is the number of mapped rows, so three
                        // rows and no count table give recordsCount 3.
                        recordsCount = list.Count;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception returns the rows mapped so far, and recordsCount keeps whatever
                // value it had reached.
                return list;
            }

            return list;
        }

        /// <summary>
        /// Gets employee ID, name, and role code from user ID
        /// </summary>
        private (int empId, string empName, string roleCode) GetEmployeeDetailsFromUserId(int userId)
        {
            // The user id is resolved to (employee id, name, role code) from the first row
            // returned by the lookup procedure.
            try
            {
                DbParam[] sqlParam = new DbParam[]
                {
                    new DbParam("@UserId", userId, System.Data.SqlDbType.Int)
                };

                DataSet ds = Db.GetDataSet("[dbo].[usp_GetEmployeeDetailsByUserIdReports]", sqlParam);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds.Tables[0].Rows[0];
                    return (
                       Db.ToInteger(row["mst_employee_id"]),
                       Db.ToString(row["name"]),
                       Db.ToString(row["role_code"])
                   );
                }

                // With no matching row, the user id itself stands in for the employee id and name
                // and role are empty. For user 42 the result is (42, "", ""), and the empty role
                // makes the caller return no rows.
                return (userId, "", "");
            }
            catch (Exception)
            {
                // A failed lookup returns the same fallback as a missing row, so the caller
                // handles both alike.
                return (userId, "", "");
            }
        }

        /// <summary>
        /// Maps one report row onto four groups of figures. Opening figures come from Hot, Warm,
        /// Cold and Total. Current figures come from the _Current columns. YTD delivery, lost and
        /// closed counts come from their _YTD columns, and the Balance figures come from Hot_YTD,
        /// Warm_YTD, Cold_YTD and Total_YTD. The ZH, SH, AM and TM columns fill ZonalHead,
        /// StateHead, AreaManager and TerritoryManager as written.
        /// </summary>
        private DealerWiseEnquirySummaryViewModel FillDealerWiseEnquirySummary(DataRow row)
        {
            return new DealerWiseEnquirySummaryViewModel
            {
                State = Db.ToString(row["STATE"]),
                ZonalHead = Db.ToString(row["ZH"]),
                StateHead = Db.ToString(row["SH"]),
                AreaManager = Db.ToString(row["AM"]),
                TerritoryManager = Db.ToString(row["TM"]),
                DealerCode = Db.ToString(row["DealerCode"]),
                DealerLocation = Db.ToString(row["DealerLocation"]),
                DealerId= Db.ToInteger(row["adm_dealer_id"]),
                OpeningHot = Db.ToInteger(row["Hot"]),
                OpeningWarm = Db.ToInteger(row["Warm"]),
                OpeningCold = Db.ToInteger(row["Cold"]),
                OpeningTotal = Db.ToInteger(row["Total"]),
                CurrentHot = Db.ToInteger(row["Hot_Current"]),
                CurrentWarm = Db.ToInteger(row["Warm_Current"]),
                CurrentCold = Db.ToInteger(row["Cold_Current"]),
                CurrentEnquiryTotal = Db.ToInteger(row["Enquiry_Total_Current"]),
                CurrentDelivery = Db.ToInteger(row["Delivery_Current"]),
                CurrentLostCases = Db.ToInteger(row["LostCases_Current"]),
                CurrentClosedLeads = Db.ToInteger(row["Closed_Leads_Current"]),
                YTDDelivery = Db.ToInteger(row["Delivery_YTD"]),
                YTDLostEnquiries = Db.ToInteger(row["Lost_Enquiries_YTD"]),
                YTDClosedEnquiries = Db.ToInteger(row["Closed_Enquiries_YTD"]),
                BalanceHot = Db.ToInteger(row["Hot_YTD"]),
                BalanceWarm = Db.ToInteger(row["Warm_YTD"]),
                BalanceCold = Db.ToInteger(row["Cold_YTD"]),
                BalanceTotal = Db.ToInteger(row["Total_YTD"])
            };
        }

        /// <summary>
        /// Runs the Aadhaar image deletion procedure for an owner and returns the image_name from
        /// its first row. It returns an empty string when no row comes back or when any exception
        /// is thrown.
        /// </summary>
        public string DeleteOwnerAadhaarImage(int ownerId, int userId)
        {
            string errorMessage = "";
            try
            {
                DbParam[] sqlParam = new DbParam[]
                {
                    new DbParam("@ownerId", ownerId, SqlDbType.Int),
                    new DbParam("@userId", userId, SqlDbType.Int)
                };
                DataSet ds = Db.GetDataSet("[dbo].[delete_owner_aadhaar_image]", sqlParam);
                //Get aadhaar image
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0] != null)
                {
                    // Despite the variable's name, the value returned is the image file name taken
                    // from the result, not an error text.
                    errorMessage = Db.ToString(ds.Tables[0].Rows[0]["image_name"]);
                }
            }
            catch (Exception)
            {
            }
            return errorMessage;
        }
        
        /// <summary>
        /// Returns the address and contact details of one dealer, or null when the procedure
        /// returns no row.
        /// </summary>
        public Dealer GetDealerAddress(int dealerId)
        {
            Dealer dealerModel = null;
            DbParam[] sqlParam = new DbParam[]
            {
                new DbParam("@dealerId", dealerId, SqlDbType.Int)
            };
            DataTable table = Db.GetDataTable("sp_GetDealerAddress", sqlParam);
            if (table != null && table.Rows.Count > 0)
            {
                DataRow row = table.Rows[0];
                dealerModel = new Dealer

                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    DealerName = Db.ToString(row["name"]),
                    Address1 = Db.ToString(row["address1"]),
                    Address2 = Db.ToString(row["address2"]),
                    Address3 = Db.ToString(row["address3"]),
                    Village = Db.ToString(row["village"]),
                    City = Db.ToString(row["city"]),
                    Block = Db.ToString(row["block"]),
                    PostOffice = Db.ToString(row["PostOffice"]),
                    District = Db.ToString(row["district"]),
                    StateName = Db.ToString(row["state"]),
                    Tehsil = Db.ToString(row["tehsil"]),
                    Pincode = Db.ToString(row["pincode"]),
                    Phone = Db.ToString(row["phone"]),
                    Mobile = Db.ToString(row["mobile"]),
                    Email = Db.ToString(row["email"]),
                    CityName = Db.ToString(row["city_name"])
                };
            }
            return dealerModel;
        }
        /// <summary>
        /// Checks CCM credentials through a procedure and returns null if nothing comes back.
        /// Otherwise it returns a LoggedInUser whose result_id and result_desc hold the procedure's
        /// verdict.
        /// </summary>
        public LoggedInUser CheckCCMLogin(string email, string password)
        {
            DbParam[] dbParam = new DbParam[]
            {
                new DbParam("@Email",email,SqlDbType.VarChar),
                new DbParam("@Password",password,SqlDbType.VarChar)
            };
            LoggedInUser Employee = null;
            DataSet ds = Db.GetDataSet("usp_spd_check_login", dbParam);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                Employee = new LoggedInUser();
                DataRow row = ds.Tables[0].Rows[0];
                // result_id and result_desc are always filled when a row exists, so callers decide
                // success from result_id rather than from whether the object is null.
                Employee.result_id = Db.ToInteger(row["result_id"]);
                Employee.result_desc = Db.ToString(row["result_desc"]);
                if(Employee.result_id == 1)
                {
                    // The role, user, name and last-login fields are read only when result_id is
                    // 1; for any other result they keep their default values.
                    Employee.RoleId = Db.ToInteger(row["RoleId"]);
                    Employee.RoleName = Db.ToString(row["RoleName"]);
                    Employee.UserId = Db.ToInteger(row["UserId"]);
                    Employee.UserName = Db.ToString(row["UserName"]);
                    Employee.first_name = Db.ToString(row["first_name"]);
                    Employee.last_name = Db.ToString(row["last_name"]);
                    Employee.last_login = Db.ToDateTime(row["last_login"]);
                }
                
            }
            return Employee;
        }

    }
}

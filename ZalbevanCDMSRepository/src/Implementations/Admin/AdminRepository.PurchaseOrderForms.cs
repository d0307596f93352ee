/*
 * Reads purchase-order, stock, party, variant, goods-receipt and dealer data through stored
 * procedures and maps the result rows to business models for the admin repository. Each public
 * method builds a DbParam array, either from session values in Common.Common (company, dealer,
 * branch, user) or from its own arguments. It then calls Db.GetDataTable or Db.GetDataSet and
 * reads result sets by position and columns by name. The paged methods with an out count expect
 * rows in the first set and the total in the second, and they set the count to zero before reading
 * any table. Private Fill helpers turn one DataRow into one object. SerializeColumnFilters
 * flattens grid column filters into the single string parameter that both server-side
 * purchase-order list methods send.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using System.Data;
using static Zalbevan.CDMS.Repository.Implementations.Admin.AdminRepository;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        /// <summary>
        /// Maps one row to a SAPTractorMSTDto, with identifiers, manufacturing year and month going
        /// through Db.ToInteger while MaterialId stays a string, unlike FillStockReport where
        /// material_id is read as an integer. Every column named here must exist in the row,
        /// because the DataRow indexer throws an ArgumentException for an unknown column name.
        /// </summary>
        private SAPTractorMSTDto FillSAPTractor(DataRow row)
        {
            return new SAPTractorMSTDto
            {
                SapTractorMstId = Db.ToInteger(row["sap_tractor_mst_id"]),
                TractorSrNo = Db.ToString(row["tractor_sr_no"]),
                VehPartNo = Db.ToString(row["veh_part_no"]),
                EngNo = Db.ToString(row["eng_no"]),
                PlantCode = Db.ToString(row["plant_code"]),
                MfgYear = Db.ToInteger(row["mfg_year"]),
                MfgMon = Db.ToInteger(row["mfg_mon"]),
                DealerCode = Db.ToString(row["dealer_code"]),
                BilledToParty = Db.ToString(row["billed_to_party"]),
                Colour = Db.ToString(row["colour"]),
                DealerId = Db.ToInteger(row["dealer_id"]),
                MaterialId = Db.ToString(row["material_id"])
            };
        }

        /// <summary>
        /// Returns the lines of one submitted purchase order. The caller passes only the order
        /// number, and the session supplies dealer, branch and company as the other three
        /// parameters.
        /// </summary>
        public IList<OrderData> GetVehiclePOData(string order)
        {
            DataTable VehiclePO = new DataTable();
            DbParam[] dbParam = new DbParam[] {
            new DbParam("@dealerId", Common.Common.Session_DealerId(),SqlDbType.Int),
            new DbParam("@branchId",  Common.Common.Session_BranchId(),SqlDbType.Int),
            new DbParam("@companyId",  Common.Common.Session_CompanyId(),SqlDbType.Int),
             new DbParam("@orderNo", order,SqlDbType.VarChar),
            };

            VehiclePO = Db.GetDataTable("usp_get_submitted_purchase_orders", dbParam);
            var list = new List<OrderData>();
            foreach (DataRow row in VehiclePO.Rows)
            {

                // Text columns use object.ToString, so a DBNull value becomes an empty string.
                // Quantity and Amount go through Convert, which throws InvalidCastException on
                // DBNull, so those two columns must be non-null in every row.
                list.Add(new OrderData
                {
                    orderId = row["doc_no"].ToString(),
                    Model = row["Model"].ToString(),
                    VariantCode = row["VariantCode"].ToString(),
                    VariantName = row["VariantName"].ToString(),
                    Quantity = Convert.ToInt32(row["Quantity"]),
                    Color = row["Color"].ToString(),
                    Amount = Convert.ToDecimal(row["Amount"])
                });
            }

            return list;
        }


        /// <summary>
        /// Expects two result sets read by position, party types first and then the dealer
        /// category. With fewer than two sets the result is returned as constructed, with no types
        /// added and no category set.
        /// </summary>
        public PartyTypeData GetPartyTypes()
        {
            PartyTypeData result = new PartyTypeData();

            DbParam[] sqlparam = new DbParam[] {
            new DbParam("@companyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
            new DbParam("@dealerId", Common.Common.Session_DealerId(), SqlDbType.Int)
        };

            DataSet ds = Db.GetDataSet("usp_GetPartyTypes", sqlparam);
            if (ds != null && ds.Tables.Count >= 2)
            {
                DataTable dtTypes = ds.Tables[0];
                DataTable dtCategory = ds.Tables[1];

                foreach (DataRow row in dtTypes.Rows)
                {
                    IdName party = new IdName
                    {
                        Id = Db.ToInteger(row["party_type_id"]),
                        Name = Db.ToString(row["party_name"])
                    };
                    result.PartyTypes.Add(party);
                }

                // Only the first category row is used. Extra rows are ignored, and an empty table
                // leaves DealerCategory as constructed.
                if (dtCategory.Rows.Count > 0)
                {
                    result.DealerCategory = Db.ToString(dtCategory.Rows[0]["dealer_cat"]);
                }
            }

            return result;
        }


        /// <summary>
        /// Uses only the first row of usp_GetPartyDetails for the session company and dealer. When
        /// nothing comes back it returns an empty PartyDetails rather than null, so a caller cannot
        /// detect a missing party with a null test, unlike GetUserDisplayDetails below.
        /// </summary>
        public PartyDetails GetPartyData()
        {
            PartyDetails result = new PartyDetails();

            DbParam[] sqlparam = new DbParam[] {
            new DbParam("@companyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
            new DbParam("@dealerId", Common.Common.Session_DealerId(), SqlDbType.Int)
        };
            DataTable dtPartyData = Db.GetDataTable("usp_GetPartyDetails", sqlparam);

            if (dtPartyData != null && dtPartyData.Rows.Count > 0)
            {
                DataRow row = dtPartyData.Rows[0];
                result = new PartyDetails
                {
                    Id = Db.ToInteger(row["party_id"]),           // map party_id to Id
                    PartyName = Db.ToString(row["party_name"]),
                    PartyCode = Db.ToString(row["party_code"])
                };
            }

            return result;
        }


        /// <summary>
        /// companyId and dealerId are nullable and passed as given, so how a null value scopes the
        /// report, together with loginRole, is decided by usp_stock_report_paging. Rows from the
        /// first set are returned even when the second set is missing or empty; in that case
        /// totalRecords stays 0.
        /// </summary>
        public IList<StockReport> GetStockReport(
            int pageIndex,
            int pageSize,
            string searchString,
            int? companyId,
            int? dealerId,
            string loginRole,
            out int totalRecords)
        {
            var list = new List<StockReport>();

            DbParam[] sqlparam = new DbParam[]
            {
        new DbParam("@page_index", pageIndex, SqlDbType.Int),
        new DbParam("@page_size", pageSize, SqlDbType.Int),
        new DbParam("@search_string", searchString, SqlDbType.VarChar),
        new DbParam("@company_id", companyId, SqlDbType.Int),
        new DbParam("@dealer_id", dealerId, SqlDbType.Int),
        new DbParam("@loginrole", loginRole, SqlDbType.VarChar)
            };

            DataSet ds = Db.GetDataSet("usp_stock_report_paging", sqlparam);

            totalRecords = 0;

            if (ds != null && ds.Tables.Count >= 1)
            {
                // First table: report data
                if (ds.Tables[0].Rows.Count > 0)
                {
                    Console.WriteLine("First table rows: " + ds.Tables[0].Rows.Count.ToString());
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        list.Add(FillStockReport(row));
                    }
                }

                // Second table: total count
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    totalRecords = Db.ToInteger(ds.Tables[1].Rows[0]["TotalRecords"]);
                }
            }

            return list;
        }

        /// <summary>
        /// The column names mix styles, such as ChassisNo beside adm_company_id, and each must
        /// match the procedure output exactly. VariantName is filled from MaterialName and Color
        /// from Colour.
        /// </summary>
        private StockReport FillStockReport(DataRow row)
        {
            return new StockReport
            {
                ChassisNo = Db.ToString(row["ChassisNo"]),
                EngineNo = Db.ToString(row["EngineNo"]),
                DealerName = Db.ToString(row["DealerName"]),
                BranchName = Db.ToString(row["BranchName"]),
                BranchID = Db.ToInteger(row["BranchID"]),
                CompanyId = Db.ToInteger(row["adm_company_id"]),
                DealerId = Db.ToInteger(row["adm_dealer_id"]),
                ModelId = Db.ToInteger(row["model_id"]),
                ModelName = Db.ToString(row["ModelName"]),
                MaterialId = Db.ToInteger(row["material_id"]),
                VariantName = Db.ToString(row["MaterialName"]),
                Color = Db.ToString(row["Colour"]),
                Status = Db.ToString(row["Status"])
            };
        }


        /// <summary>
        /// Takes company and user as arguments instead of reading them from the session. Each row
        /// becomes a BaseData whose Id comes from adm_dealer_id, and a null or empty table gives an
        /// empty list.
        /// </summary>
        public IList<BaseData> GetParentDealerList(int companyId, int userId)
        {
            DbParam[] parameters = new DbParam[]
            {
        new DbParam("@adm_company_id", companyId, SqlDbType.Int),
        new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };

            DataTable dt = Db.GetDataTable("usp_adm_get_parent_dealer_list", parameters);

            IList<BaseData> parentDealers = new List<BaseData>();

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    BaseData dealer = new BaseData();
                    dealer.Id = Db.ToInteger(row["adm_dealer_id"]);
                    dealer.Name = Db.ToString(row["name"]);
                    parentDealers.Add(dealer);
                }
            }

            return parentDealers;
        }

        /// <summary>
        /// Returns null when the procedure gives no row, so callers must check for null before
        /// reading UserName. Only the first row is used.
        /// </summary>
        public UserDisplayDetails GetUserDisplayDetails(int userId)
        {
            UserDisplayDetails userDisplayDetails = null;

            // Define the parameter list
            DbParam[] parameters = new DbParam[]
            {
        new DbParam("@user_id", userId, SqlDbType.Int)
            };

            DataTable dtUserDisplayDetails = Db.GetDataTable("usp_get_user_display_details", parameters);

            if (dtUserDisplayDetails != null && dtUserDisplayDetails.Rows.Count > 0)
            {
                DataRow row = dtUserDisplayDetails.Rows[0];

                userDisplayDetails = new UserDisplayDetails
                {
                    UserName = Db.ToString(row["user_name"])
                };
            }

            return userDisplayDetails;
        }


        /// <summary>
        /// Reads up to five result sets by position: party type, party details, payment modes, bank
        /// names and billing address. Each set is checked on its own, so a missing or empty set
        /// leaves only its property as the POFormData constructor set it while the others still
        /// load. For party type and party details only the first row is read.
        /// </summary>
        public POFormData GetPOInitialData()
        {
            var result = new POFormData();

            DbParam[] sqlparam = new DbParam[] {
        new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),
        new DbParam("@dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int)
    };

            DataSet ds = Db.GetDataSet("usp_get_po_form_data", sqlparam);

            if (ds != null)
            {
                // First table: PartyType
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds.Tables[0].Rows[0];
                    result.PartyType = new IdName
                    {
                        Id = Db.ToInt(row["Id"]),
                        Name = Db.ToString(row["Name"])
                    };
                }

                // Second table: PartyDetails
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    DataRow row = ds.Tables[1].Rows[0];
                    result.PartyDetails = new PartyDetails
                    {
                        Id = Db.ToInt(row["Id"]),
                        PartyName = Db.ToString(row["PartyName"]),
                        PartyCode = Db.ToString(row["PartyCode"])
                    };
                }

                // Third table: PaymentModes
                if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                {
                    // The list built here replaces whatever PaymentModes held. An empty third
                    // table skips this step, so the property keeps its constructed value rather
                    // than becoming an empty list; bank names behave the same way.
                    result.PaymentModes = ds.Tables[2].AsEnumerable().Select(row => new IdName
                    {
                        Id = Db.ToInt(row["Id"]),
                        Name = Db.ToString(row["Name"])
                    }).ToList();
                }

                // Fourth table: BankNames
                if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
                {
                    result.BankNames = ds.Tables[3].AsEnumerable().Select(row => new IdName
                    {
                        Id = Db.ToInt(row["Id"]),
                        Name = Db.ToString(row["Name"])
                    }).ToList();
                }

                // Fifth table: BillingAddress
                if (ds.Tables.Count > 4 && ds.Tables[4].Rows.Count > 0)
                {
                    result.BillingAddress = Db.ToString(ds.Tables[4].Rows[0]["BillingAddress"]);
                }
            }

            return result;
        }



        /// <summary>
        /// Pages variants for the session company, filtered by code, and sends an empty code when
        /// filters is null. Variants come from the first set, and matching rows from the colour and
        /// fuel sets are attached to them by VariantId. Any failure inside the try, including a
        /// missing column, is rethrown as a new Exception with the original as InnerException.
        /// </summary>
        public VariantsSearchResult GetVariants(VariantSearchFilters filters, int pageIndex, int pageSize)
        {
            var result = new VariantsSearchResult();

            try
            {
                DbParam[] dbParam = new DbParam[]
                {
            new DbParam("@company_id", Common.Common.Session_CompanyId() ,SqlDbType.Int),
            new DbParam("@code", filters?.Code ?? string.Empty,SqlDbType.VarChar),
            new DbParam("@page_index", pageIndex,SqlDbType.Int),
            new DbParam("@page_size", pageSize,SqlDbType.Int)
                };

                DataSet ds = Db.GetDataSet("sp_GetVariants", dbParam);

                // Tables 1 and 2 are read only after this check, and table 3 (fuels) is read below
                // only when it is returned, so the procedure has to return at least three result
                // sets on this path: variants, total count, colours, and optionally fuels.
                if (ds != null && ds.Tables.Count >= 3)
                {
                    var variants = new List<VariantSearchItem>();

                    //  1. Variants
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // The image path is built by prefixing the stored file name, so
                        // material_image "a.png" becomes "/Content/images/a.png", and an empty
                        // name yields just "/Content/images/". Colour images below are built the
                        // same way.
                        var variant = new VariantSearchItem
                        {
                            Id = Db.ToInt(row["Id"]),
                            Code = Db.ToString(row["code"]),
                            Name = Db.ToString(row["name"]),
                            ModelId = Db.ToInt(row["ModelId"]),
                            ModelCode = Db.ToString(row["ModelCode"]),
                            ModelName = Db.ToString(row["ModelName"]),
                            Description = Db.ToString(row["description"]),
                            Image = "/Content/images/" + Db.ToString(row["material_image"]),
                            TaxPercent = Db.ToDecimal(row["TaxPercent"]),
                            ColorPrices = new List<ColorPrices>()
                        };

                        variants.Add(variant);
                    }

                    //  Total records
                    result.TotalRecords = ds.Tables[1].Rows.Count > 0
                        ? Db.ToInt(ds.Tables[1].Rows[0]["TotalRecords"])
                        : 0;

                    //  2. Variant - Color mapping
                    foreach (DataRow row in ds.Tables[2].Rows)
                    {
                        // Each colour row is matched to a variant on the current page by a linear
                        // FirstOrDefault search, and rows whose VariantId is not on the page are
                        // dropped. With 10 variants and 30 colour rows that is at most 300
                        // comparisons.
                        int variantId = Db.ToInt(row["VariantId"]);
                        var variant = variants.FirstOrDefault(v => v.Id == variantId);

                        if (variant != null)
                        {
                            variant.ColorPrices.Add(new ColorPrices
                            {
                                Id = Db.ToInt(row["ColorMappingId"]),
                                Colour = Db.ToString(row["Colour"]),
                                Price = Db.ToDecimal(row["Price"]),
                                VariantImage = "/Content/images/" + Db.ToString(row["VariantImage"])
                            });
                        }
                    }

                    //  3. FuelMapping data
                    if (ds.Tables.Count > 3)
                    foreach (DataRow row in ds.Tables[3].Rows)
                    {
                        // Fuel rows are matched exactly like colour rows, and the row's VariantId
                        // is copied onto each fuel entry.
                        int variantId = Db.ToInt(row["VariantId"]);
                        var variant = variants.FirstOrDefault(v => v.Id == variantId);

                        if (variant != null)
                        {
                            variant.Fuels.Add(new VariantFuels
                            {
                                VariantId = variantId,
                                FuelMappingId = Db.ToInt(row["FuelMappingId"]),
                                Name = Db.ToString(row["Name"]),
                            });
                        }
                    }



                    result.Variants = variants;
                    // This message is also set when the first set is empty, in which case Variants
                    // is an empty list.
                    result.Message = "Variants retrieved successfully.";
                }
                else
                {
                    // This branch covers both a null DataSet and one with fewer than three sets.
                    // "No variants found." can therefore mean the procedure returned a different
                    // shape as well as an empty search, and Variants is not assigned here.
                    result.Message = "No variants found.";
                    result.TotalRecords = 0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error retrieving variant list from database", ex);
            }

            return result;
        }

        /// <summary>
        /// Loads one purchase order for editing, building the header from the first row of the
        /// first set. Each row of the second set becomes one PurchaseModelDto, and each line then
        /// gets the colour prices and fuels of its own variant.
        /// </summary>
        public PurchaseOrderDto GetPOEditData(int id)
        {
            DbParam[] dbParam = new DbParam[] {
        new DbParam("@OrderId", id, SqlDbType.Int)
    };

            DataSet ds = Db.GetDataSet("sp_GetPOById", dbParam);
            // The guard asks for three tables: header, lines and colour prices. Table 3 (fuels) is
            // read for every line only when the procedure returns it.
            if (ds == null || ds.Tables.Count < 3 || ds.Tables[0].Rows.Count == 0)
                return null;

            var dr = ds.Tables[0].Rows[0];
            var entity = new PurchaseOrderDto
            {
                Id = Db.ToInt(dr["Id"]),
                PartyTypeId = Db.ToInt(dr["PartyTypeId"]),
                PartyId = Db.ToInt(dr["PartyId"]),
                PartyName = Db.ToString(dr["PartyName"]),
                PartyCode = Db.ToString(dr["PartyCode"]),
                PODate = Db.ToDateTime(dr["PurchaseOrderDate"]),
                PaymentModeId = Db.ToInt(dr["PaymentModeId"]),
                PaymentMode = Db.ToString(dr["PaymentMode"]),
                BankId = Db.ToInt(dr["BankId"]),
                PaidAmt = Db.ToDecimal(dr["PaidAmt"]),
                RefNo = Db.ToString(dr["RefNo"]),
                BillTo = Db.ToString(dr["BillTo"]),
                ShipTo = Db.ToString(dr["ShipTo"]),
                TotalPOValue = Db.ToDecimal(dr["TotalPOValue"]),
                TaxAmount = Db.ToDecimal(dr["TaxAmount"]),
                PurchaseModels = new List<PurchaseModelDto>()
            };

            foreach (DataRow row in ds.Tables[1].Rows)
            {
                // Each line holds its chosen ColorId, FuelMappingId and FuelTypeId next to the
                // full option lists filled below. AvailableChassis is read from the
                // AvailableChassisCount column.
                var model = new PurchaseModelDto
                {
                    Id = Db.ToInt(row["Id"]),
                    ModelId = Db.ToInt(row["ModelId"]),
                    VariantId = Db.ToInt(row["VariantId"]),
                    VariantCode = Db.ToString(row["VariantCode"]),
                    VariantName = Db.ToString(row["VariantName"]),
                    Description = Db.ToString(row["Description"]),
                    Price = Db.ToDecimal(row["Price"]),
                    Quantity = Db.ToInt(row["Quantity"]),
                    POValue = Db.ToDecimal(row["POValue"]),
                    TaxAmount = Db.ToDecimal(row["TaxAmount"]),
                    TaxPercent = Db.ToDecimal(row["TaxPercent"]),
                    ColorId = Db.ToInt(row["ColorId"]),
                    ImageUrl = Db.ToString(row["ImageUrl"]),
                    ColorPrices = new List<ColorPriceDto>(),
                    VariantFuels = new List<VariantFuels>(),
                    AvailableChassis = Db.ToInt(row["AvailableChassisCount"]),
                    FuelMappingId = Db.ToInt(row["FuelMappingId"]),
                    FuelTypeId = Db.ToInt(row["FuelTypeId"]),
                    FuelTypeName = Db.ToString(row["FuelTypeName"]),
                    ColorName = Db.ToString(row["Color"]),
                    DispatchedQty=Db.ToInt(row["DispatchedQty"])

                };

                // Add color prices for this variant
                var filteredRows = ds.Tables[2].Select($"VariantId = {model.VariantId}");
                // DataTable.Select takes a filter expression, so for VariantId 12 it runs
                // "VariantId = 12" against the third set. Two lines with the same variant each get
                // their own newly built entries. The Id here is read from ColorId, whereas
                // GetVariants reads ColorMappingId.
                foreach (DataRow colorRow in filteredRows)
                {
                    model.ColorPrices.Add(new ColorPriceDto
                    {
                        Id = Db.ToInt(colorRow["ColorId"]),
                        Colour = Db.ToString(colorRow["Colour"]),
                        Price = Db.ToDecimal(colorRow["Price"]),
                        VariantImage = "/Content/images/" + Db.ToString(colorRow["VariantImage"])
                    });
                }

                //   Add fuels for this variant
                var filteredFuels = ds.Tables.Count > 3 ? ds.Tables[3].Select($"VariantId = {model.VariantId}") : new DataRow[0];
                // With no fourth set the empty array makes this loop do nothing, so each line
                // keeps an empty VariantFuels list.
                foreach (DataRow fuelRow in filteredFuels)
                {
                    model.VariantFuels.Add(new VariantFuels
                    {
                        VariantId = Db.ToInt(fuelRow["VariantId"]),
                        FuelMappingId = Db.ToInt(fuelRow["FuelMappingId"]),
                        Name = Db.ToString(fuelRow["Name"])
                    });
                }

                entity.PurchaseModels.Add(model);
            }

            return entity;
        }




        public List<GrnGridInformation> GetGRN(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            var lstGrn = new List<GrnGridInformation>();
            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());
            DbParam[] dbParam = new[] {
                new DbParam ("@page_index", pageIndex,SqlDbType.Int),
                new DbParam ("@page_size", pageSize,SqlDbType.Int),
                new DbParam("@search_string", filter,SqlDbType.VarChar),
                new DbParam("@company_id",Common.Common.Session_CompanyId(),SqlDbType.Int),
                new DbParam("@branch_id",Common.Common.Session_BranchId(),SqlDbType.Int),
                new DbParam("@role", roleCode,SqlDbType.VarChar)
            };


            DataSet ds = Db.GetDataSet("usp_vehicle_grn_list_paging", dbParam);
            recordsCount = 0;

            if (ds != null && ds.Tables.Count > 1)
            {
                DataTable dtGrn = ds.Tables[0];
                foreach (DataRow row in dtGrn.Rows)
                {
                    lstGrn.Add(FillGRN(row));
                }

                DataRow counts = ds.Tables[1].Rows[0];
                if (counts != null)
                {
                    recordsCount = Db.ToInteger(counts["count"]);
                }
            }
            return lstGrn;
        }

        /// <summary>
        /// Serves a server-side grid, taking paging, search text, dealer, company and date range
        /// from criteria. The sort column and direction are passed through as text, and per-column
        /// filters travel as one string from SerializeColumnFilters. The total is read from
        /// TotalCount, not TotalRecords as in GetStockReport.
        /// </summary>
        public IList<PurchaseOrderDtoNew> GetPurchaseOrderTractorListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            var lstPurchaseOrder = new List<PurchaseOrderDtoNew>();
            // The role is taken from the session user here, as in the report method below.
            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // Ensure ColumnFilters is not null
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            // Prepare DbParam array using criteria properties
            DbParam[] dbParam = new[] {
                new DbParam ("@page_index", criteria.PageIndex,SqlDbType.Int),
                new DbParam ("@page_size", criteria.PageSize,SqlDbType.Int),
                new DbParam("@search_string", criteria.SearchText,SqlDbType.VarChar),
                new DbParam("@dealer_id", criteria.DealerId,SqlDbType.Int),
                new DbParam("@company_id", criteria.CompanyId,SqlDbType.Int),
                new DbParam("@from_date", criteria.FromDate,SqlDbType.DateTime),
                new DbParam("@to_date", criteria.ToDate,SqlDbType.DateTime),
                new DbParam("@role", roleCode,SqlDbType.VarChar),
                // Server-side processing parameters
                new DbParam("@sort_column", criteria.SortColumn,SqlDbType.VarChar),
                new DbParam("@sort_direction", criteria.SortDirection,SqlDbType.VarChar),
                new DbParam("@column_filters", SerializeColumnFilters(columnFilters),SqlDbType.VarChar)
            };

            DataSet ds = Db.GetDataSet("usp_purchase_order_tractor_list_paging_new", dbParam);
            totalRecords = 0;

            if (ds != null && ds.Tables.Count > 0)
            {
                // First table contains the data
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    lstPurchaseOrder.Add(FillOrderNew(row));
                }

                // Second table contains the total count
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    var countRow = ds.Tables[1].Rows[0];
                    totalRecords = Db.ToInteger(countRow["TotalCount"]);
                }
            }

            return lstPurchaseOrder;
        }

        private string SerializeColumnFilters(Dictionary<string, string> columnFilters)
        {
            if (columnFilters == null || !columnFilters.Any())
                return null;

            return string.Join("|", columnFilters.Select(kvp => $"{kvp.Key}:{kvp.Value}"));
        }

        /// <summary>
        /// OrderDate becomes text here with the custom format "dd/MM/yyyy", so the 5th day of the
        /// 3rd month renders as 05/03 followed by the four-digit year. In a custom format "/"
        /// stands for the current culture's date separator. Amount, TaxAmount and TotalAmount are
        /// read with Db.ToInteger.
        /// </summary>
        private PurchaseOrderDtoNew FillOrderNew(DataRow row)
        {
            return new PurchaseOrderDtoNew
            {
                Id = Db.ToInteger(row["trn_Purchase_order_tractor_id"]),
                PONo = Db.ToString(row["doc_no"]),
                DealerCode = Db.ToString(row["dealer_code"]),
                OrderDate = Db.ToDateTime(row["order_Date"]).ToString("dd/MM/yyyy"),
                DealerName = Db.ToString(row["dealer_name"]),
                PartyName = Db.ToString(row["party_name"]),
                PartyCode = Db.ToString(row["party_Code"]),
                PaymentMode = Db.ToString(row["payment_mode"]),
                BankName = Db.ToString(row["bank_name"]),
                Amount = Db.ToInteger(row["amount_numeric"]),
                TaxAmount = Db.ToInteger(row["tax_amount"]),
                TotalAmount = Db.ToInteger(row["total_amount"]),
                BillingAddress = Db.ToString(row["bill_to"]),
                ShippingAddress = Db.ToString(row["ship_to"]),
                Status = Db.ToString(row["status_name"]),
                Remarks = Db.ToString(row["Remark"])
            };
        }

        /// <summary>
        /// Collects RTO ids from the first result set and skips DBNull values, because
        /// Convert.ToInt32 throws on DBNull. Duplicates from the procedure are kept, and no rows
        /// give an empty list.
        /// </summary>
        public List<int> GetSelectedRtosForDealer(int dealerId, int companyId)
        {
            var selectedRtos = new List<int>();
            var parameters = new List<DbParam>
            {
                new DbParam("@DealerId", dealerId, System.Data.SqlDbType.Int),
                new DbParam("@CompanyId", companyId, System.Data.SqlDbType.Int)
            };

            try
            {
                var dataSet = Db.GetDataSet("sp_GetSelectedRtoIdsForDealer", parameters.ToArray());
                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        if (row["mst_rto_id"] != DBNull.Value)
                        {
                            selectedRtos.Add(Convert.ToInt32(row["mst_rto_id"]));
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return selectedRtos;
        }

        /// <summary>
        /// Same shape as the tractor list; the role is taken from the session user, not from
        /// criteria.RoleCode.
        /// </summary>
        public IList<PurchaseOrderDtoNew> GetVehiclePOReportServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            // Follows the tractor list method but calls a different procedure and maps rows with
            // FillOrderReportNew. The role code is resolved while the parameter array is built, so
            // GetRoleCodeFromUserId runs before the procedure call. The count is handled the same
            // way: TotalCount from the second set, otherwise 0.
            var result = new List<PurchaseOrderDtoNew>();

            // Ensure ColumnFilters is not null
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            // Prepare DbParam array using criteria properties
            var parameters = new[]
            {
        new DbParam("@page_index", criteria.PageIndex, SqlDbType.Int),
        new DbParam("@page_size", criteria.PageSize, SqlDbType.Int),
        new DbParam("@search_string", criteria.SearchText, SqlDbType.VarChar),
        new DbParam("@dealer_id", criteria.DealerId, SqlDbType.Int),
        new DbParam("@company_id", criteria.CompanyId, SqlDbType.Int),
        new DbParam("@from_date", criteria.FromDate, SqlDbType.DateTime),
        new DbParam("@to_date", criteria.ToDate, SqlDbType.DateTime),
        // Server-side processing parameters
        new DbParam("@sort_column", criteria.SortColumn, SqlDbType.VarChar),
        new DbParam("@sort_direction", criteria.SortDirection, SqlDbType.VarChar),
        new DbParam("@column_filters", SerializeColumnFilters(columnFilters), SqlDbType.VarChar),
        new DbParam("@role", GetRoleCodeFromUserId(Common.Common.Session_UserId()), SqlDbType.VarChar)
    };

            DataSet ds = Db.GetDataSet("usp_mst_get_vehicle_purchase_order_report_list_paging", parameters);
            totalRecords = 0;

            if (ds != null && ds.Tables.Count > 0)
            {
                // First table contains the data
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    result.Add(FillOrderReportNew(row));
                }

                // Second table contains the total count
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    DataRow countRow = ds.Tables[1].Rows[0];
                    totalRecords = Db.ToInteger(countRow["TotalCount"]);
                }
            }

            return result;
        }
    }
}

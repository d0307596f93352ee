/*
 * Builds one M_MasterResponse holding every master list a client syncs, such as product models,
 * geography, finance, service, spares and dealer data, from a single call that passes the name
 * usp_api_sync_master_list with five parameters. SyncMasters packs the request's user, branch,
 * dealer, company and last sync time into typed parameters and receives a DataSet. It then walks
 * that DataSet's tables strictly by position, turning each row of a given table into one business
 * object appended to the matching list on the response. Table 11 is read only inside the decision
 * block, as child reasons of each decision, and tables 44 and 68 supply single-row scalar values
 * instead of lists. Every block after table 0 first checks the table count, so a shorter result
 * only leaves the later parts of the response as they were constructed.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Repository.Contracts.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalbevan.CDMS.Common;
using System.Data;
using M_PDI_Checklist = Zalbevan.CDMS.BusinessModel.Service.M_PDI_Checklist;
using M_Readiness_Checklist = Zalbevan.CDMS.BusinessModel.Service.M_Readiness_Checklist;

namespace Zalbevan.CDMS.Repository.Implementations.Sync
{
    public partial class SyncRepository : ISyncRepository
    {
        #region public functions    
        /// <summary>
        /// Gets its result in three stages: parameter packing, one data call, then a long sequence
        /// of independent position-guarded mapping blocks that fill the shared model. The request
        /// is read for its five id and time fields, and CompanyId and DealerId are read again later
        /// to build employee and mechanic image paths. The returned reference is always the model
        /// created at the start, so callers get a non-null response even when the DataSet is null
        /// or has no tables.
        /// </summary>
        public M_MasterResponse SyncMasters(M_SyncRequest request)
        {
            // Single accumulator shared by every block below; each block only appends to one of
            // its lists or assigns its scalar fields and never replaces a list, so the order of
            // the blocks does not affect what ends up in the response.
            M_MasterResponse model = new M_MasterResponse();
            // The four ids are passed as SqlDbType.Int and LastSyncTime as SqlDbType.DateTime
            // under the names shown. A separate last_sync_time value comes back from the data in
            // table 44 and is what lands in model.Date; the request's value is not copied onto the
            // response.
            DbParam[] dbParams = new DbParam[5]
            {
                new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, System.Data.SqlDbType.Int),
                new DbParam("@last_sync_time", request.LastSyncTime, System.Data.SqlDbType.DateTime)
            };
            // Every master list arrives in one DataSet. All later code finds its data only by the
            // index of a table in resultSet.Tables, never by table name, so inserting, removing or
            // reordering a result set at the data source shifts the meaning of every index after
            // it.
            DataSet resultSet = Db.GetDataSet("usp_api_sync_master_list", dbParams);
            // A null DataSet or one with zero tables skips all mapping and returns the freshly
            // constructed model. Table 0 is read under this guard alone, because Count > 0 already
            // proves index 0 exists; every later table index has its own count check.
            if (resultSet != null && resultSet.Tables.Count > 0)
            {
                // Scratch holder for image file names, shared by the model, employee and mechanic
                // blocks. Each of those blocks assigns it from the current row before testing it,
                // so a name left over from an earlier row or block never leaks into the next
                // object's image path.
                string image = string.Empty;
                // Table 0 holds product models. The DataRow indexer used throughout throws
                // ArgumentException when a named column is absent from the table, so the column
                // names in every block must stay in step with the columns the data source returns
                // for that position.
                if (resultSet.Tables[0].Rows.Count > 0) //Model
                {
                    foreach (DataRow row in resultSet.Tables[0].Rows)
                    {
                        // A new object is created per row and appended in row order, so each list
                        // on the response keeps the row order of its table; the same pattern
                        // repeats in every list block below.
                        M_Model obj = new M_Model();
                        obj.Id = Db.ToInteger(row["mst_model_id"]);
                        // Models carry mst_material_id while material rows in table 20 carry
                        // mst_model_id, so the two lists reference each other by these ids.
                        obj.MaterialId = Db.ToInteger(row["mst_material_id"]);
                        obj.Code = Db.ToString(row["code"]);
                        obj.Name = Db.ToString(row["name"]);
                        image = Db.ToString(row["model_image"]);
                        obj.ManfacturerId = Db.ToString(row["mst_manufacturer_id"]);
                        obj.IsCompetitor = Db.ToString(row["is_competitor"]);
                        // A non-empty file name is appended to the ModelImageGetPath prefix, so a
                        // row with model_image "m12.png" gets ModelImageGetPath followed by
                        // "m12.png". An empty name falls back to DefaultModelImage, so every model
                        // gets some image value, unlike employees and mechanics, which get an
                        // empty string.
                        obj.Image = image != "" ? Common.Common.ModelImageGetPath + image : Common.Common.DefaultModelImage;
                        obj.IsActive = Db.ToString(row["is_active"]);
                        model.Models.Add(obj);
                    }
                }
                // From here on, each block first checks Tables.Count greater than its own index,
                // so a result with fewer tables still yields a response; lists for the tables that
                // are not present are left untouched. Table 1 maps languages with only an id, a
                // name and an active flag.
                if (resultSet.Tables.Count > 1) //Languages
                {
                    // An empty table adds nothing to its list; the row check and the loop both
                    // leave the collection as constructed.
                    if (resultSet.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[1].Rows)
                        {
                            M_Language obj = new M_Language();
                            obj.Id = Db.ToInteger(row["mst_language_id"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Languages.Add(obj);
                        }
                    }
                }
                // Table 2 holds roles keyed by adm_role_id, with a code alongside the name.
                if (resultSet.Tables.Count > 2) //Roles
                {
                    if (resultSet.Tables[2].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[2].Rows)
                        {
                            M_Role obj = new M_Role();
                            obj.Id = Db.ToInteger(row["adm_role_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Roles.Add(obj);
                        }
                    }
                }
                // Table 3 maps cities with id, code, name and active flag only; no parent id is
                // read for a city here.
                if (resultSet.Tables.Count > 3) //Cities
                {
                    if (resultSet.Tables[3].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[3].Rows)
                        {
                            M_City obj = new M_City();
                            obj.Id = Db.ToInteger(row["mst_city_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Cities.Add(obj);
                        }
                    }
                }
                // Table 4 villages carry both the ids of their district, tehsil, block and post
                // and the matching display names, so one village row already has the full
                // hierarchy without looking up tables 5 to 8.
                if (resultSet.Tables.Count > 4) //Villages
                {
                    if (resultSet.Tables[4].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[4].Rows)
                        {
                            M_Village obj = new M_Village();
                            obj.Id = Db.ToInteger(row["mst_village_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.DistrictId = Db.ToInteger(row["mst_district_id"]);
                            obj.TehsilId = Db.ToInteger(row["mst_tehsil_id"]);
                            obj.BlockId = Db.ToInteger(row["mst_block_id"]);
                            obj.PostId = Db.ToInteger(row["mst_post_id"]);
                            obj.DistrictName = Db.ToString(row["district_name"]);
                            obj.TehsilName = Db.ToString(row["tehsil_name"]);
                            obj.BlockName = Db.ToString(row["block_name"]);
                            obj.PostName = Db.ToString(row["post_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Villages.Add(obj);
                        }
                    }
                }
                // Table 5 districts link upward through mst_state_id; no state list is read
                // anywhere in this method, so StateId stays a bare id in the response.
                if (resultSet.Tables.Count > 5) //Districts
                {
                    if (resultSet.Tables[5].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[5].Rows)
                        {
                            M_District obj = new M_District();
                            obj.Id = Db.ToInteger(row["mst_district_id"]);
                            obj.StateId = Db.ToInteger(row["mst_state_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Districts.Add(obj);
                        }
                    }
                }
                // Table 6 tehsils point to their district through mst_district_id, the same column
                // name used for Id in table 5 and DistrictId in table 4.
                if (resultSet.Tables.Count > 6) //Tehsils
                {
                    if (resultSet.Tables[6].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[6].Rows)
                        {
                            M_Tehsil obj = new M_Tehsil();
                            obj.Id = Db.ToInteger(row["mst_tehsil_id"]);
                            obj.DistrictId = Db.ToInteger(row["mst_district_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Tehsils.Add(obj);
                        }
                    }
                }
                // Table 7 blocks are mapped without any parent id; their link into the hierarchy
                // exists only through BlockId on the village rows of table 4.
                if (resultSet.Tables.Count > 7) //Blocks
                {
                    if (resultSet.Tables[7].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[7].Rows)
                        {
                            M_Block obj = new M_Block();
                            obj.Id = Db.ToInteger(row["mst_block_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Blocks.Add(obj);
                        }
                    }
                }
                // Table 8 posts, like blocks, carry no parent id here and are reached through
                // PostId on village rows.
                if (resultSet.Tables.Count > 8) //Posts
                {
                    if (resultSet.Tables[8].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[8].Rows)
                        {
                            M_Post obj = new M_Post();
                            obj.Id = Db.ToInteger(row["mst_post_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Posts.Add(obj);
                        }
                    }
                }
                // Table 9 follow-up types pair a purchase day window, purchase_from_day to
                // purchase_to_day, with first and next follow-up values. All four are copied as
                // they come, with no check in this code that FromDay is below ToDay.
                if (resultSet.Tables.Count > 9) //Follow up
                {
                    if (resultSet.Tables[9].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[9].Rows)
                        {
                            M_FollowUp obj = new M_FollowUp();
                            obj.Id = Db.ToInteger(row["mst_followup_type_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.FromDay = Db.ToInteger(row["purchase_from_day"]);
                            obj.ToDay = Db.ToInteger(row["purchase_to_day"]);
                            obj.FirstFollowUp = Db.ToInteger(row["followup_first"]);
                            obj.NextFollowUp = Db.ToInteger(row["followup_next"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.FollowUps.Add(obj);
                        }
                    }
                }
                // Table 10 decisions own their reasons: for each decision row, table 11 is
                // filtered by that decision's id and the matching rows become M_Decision_Reason
                // children. Because table 11 is consumed here, the next standalone block starts at
                // index 12, and table 11 is only ever reached through this block.
                if (resultSet.Tables.Count > 10) //Decisions
                {
                    if (resultSet.Tables[10].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[10].Rows)
                        {
                            M_Decision obj = new M_Decision();
                            obj.Id = Db.ToInteger(row["mst_decision_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            // The filter text is built by concatenating the integer id, so a
                            // decision with Id 7 gives the expression "mst_decision_id = 7".
                            // DataTable.Select evaluates it against all rows of table 11 once per
                            // decision, so this step's work grows with decisions times reasons.
                            DataRow[] rows = resultSet.Tables[11].Select("mst_decision_id = " + obj.Id);
                            // A decision with no matching reason rows is still added below, just
                            // with nothing added to its Reasons.
                            if (rows != null && rows.Any())
                            {
                                foreach (DataRow reason_row in rows)
                                {
                                    M_Decision_Reason reason = new M_Decision_Reason();
                                    reason.Id = Db.ToInteger(reason_row["mst_decision_reason_id"]);
                                    reason.Code = Db.ToString(reason_row["code"]);
                                    reason.Name = Db.ToString(reason_row["name"]);
                                    // reason_type is the one reason field beyond id, code, name
                                    // and active flag, kept so a client can tell kinds of reasons
                                    // apart within one decision.
                                    reason.Type = Db.ToString(reason_row["reason_type"]);
                                    reason.IsActive = Db.ToString(reason_row["is_active"]);
                                    obj.Reasons.Add(reason);
                                }
                            }
                            // The decision is appended to ERDecisions only after all its reasons
                            // are attached.
                            model.ERDecisions.Add(obj);
                        }
                    }
                }
                // Table 12 manufacturers use a column named manufacturer_id for the id and carry
                // is_competitor, the same flag that model rows in table 0 carry.
                if (resultSet.Tables.Count > 12) //Manufacturers
                {
                    if (resultSet.Tables[12].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[12].Rows)
                        {
                            M_Manufacturer obj = new M_Manufacturer();
                            obj.Id = Db.ToInteger(row["manufacturer_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsCompetitor = Db.ToString(row["is_competitor"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Manufacturers.Add(obj);
                        }
                    }
                }
                // Table 13 employees carry two ids: adm_user_id goes to UserId and employee_id to
                // Id, so an employee record can be matched both to a user and to employee-keyed
                // rows such as installers and mechanics.
                if (resultSet.Tables.Count > 13) //Employees
                {
                    if (resultSet.Tables[13].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[13].Rows)
                        {
                            M_Employee obj = new M_Employee();
                            obj.UserId = Db.ToInteger(row["adm_user_id"]);
                            obj.Id = Db.ToInteger(row["employee_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.Phone = Db.ToString(row["phone"]);
                            obj.DesignationId = Db.ToInteger(row["designation_id"]);
                            image = Db.ToString(row["image_name"]);
                            // Employee image paths come from a format template: string.Format puts
                            // CompanyId into any {0} and DealerId into any {1} of
                            // EmployeeImageGetPath, then the file name is appended. With company 3
                            // and dealer 17, {0} becomes 3 and {1} becomes 17. An empty name gives
                            // an empty string, not a default image.
                            obj.Image = image != "" ? string.Format(Common.Common.EmployeeImageGetPath, request.CompanyId, request.DealerId) + image : "";
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Employees.Add(obj);
                        }
                    }
                }
                // Table 14 finance modes head a chain of three lists: institutions point to a
                // mode, schemes point to an institution, and scheme-village rows point to a scheme
                // and a village.
                if (resultSet.Tables.Count > 14) //Finance Modes
                {
                    if (resultSet.Tables[14].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[14].Rows)
                        {
                            M_FinanceMode obj = new M_FinanceMode();
                            obj.Id = Db.ToInteger(row["mst_finance_mode_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.FinanceModes.Add(obj);
                        }
                    }
                }
                // Table 15 institutions link to their mode through mst_finance_mode_id, the same
                // column name that gives the mode its Id in table 14.
                if (resultSet.Tables.Count > 15) //Finance Institution
                {
                    if (resultSet.Tables[15].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[15].Rows)
                        {
                            M_FinanceInstitution obj = new M_FinanceInstitution();
                            obj.Id = Db.ToInteger(row["mst_finance_institution_id"]);
                            obj.FinanceModeId = Db.ToInteger(row["mst_finance_mode_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.Description = Db.ToString(row["description"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.FinanceInstitutions.Add(obj);
                        }
                    }
                }
                // Table 16 schemes use the column mst_financial_scheme_id, spelled with
                // "financial", and link upward through mst_finance_institution_id.
                if (resultSet.Tables.Count > 16) //Finance Scheme
                {
                    if (resultSet.Tables[16].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[16].Rows)
                        {
                            M_FinanceScheme obj = new M_FinanceScheme();
                            obj.Id = Db.ToInteger(row["mst_financial_scheme_id"]);
                            obj.FinanceInstitutionId = Db.ToInteger(row["mst_finance_institution_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.FinanceSchemes.Add(obj);
                        }
                    }
                }
                // Table 17 is a pure link table: each row ties one village id from table 4 to one
                // scheme id from table 16, with no name of its own.
                if (resultSet.Tables.Count > 17) //Finance Scheme Villages
                {
                    if (resultSet.Tables[17].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[17].Rows)
                        {
                            M_FinanceSchemeVillage obj = new M_FinanceSchemeVillage();
                            obj.Id = Db.ToInteger(row["mst_financial_scheme_village_id"]);
                            obj.VillageId = Db.ToInteger(row["mst_village_id"]);
                            obj.FinanceSchemeId = Db.ToInteger(row["mst_financial_scheme_id"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.FinanceSchemeVillages.Add(obj);
                        }
                    }
                }
                // Table 18 id types add a free-text description beside code and name.
                if (resultSet.Tables.Count > 18) //ID Type
                {
                    if (resultSet.Tables[18].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[18].Rows)
                        {
                            M_IDType obj = new M_IDType();
                            obj.Id = Db.ToInteger(row["mst_id_type_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.Description = Db.ToString(row["description"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.IDTypes.Add(obj);
                        }
                    }
                }
                // Table 19 item classifications are plain code and name rows; material rows in
                // table 20 fill their ClassificationId from a column named group_id.
                if (resultSet.Tables.Count > 19) //Item classifications
                {
                    if (resultSet.Tables[19].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[19].Rows)
                        {
                            M_ItemClassification obj = new M_ItemClassification();
                            obj.Id = Db.ToInteger(row["mst_item_classification_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.ItemClassifications.Add(obj);
                        }
                    }
                }
                // Table 20 materials are the widest rows in the method. Their ids line up by
                // column name with table 21 (mst_materialtype_id), table 0 (mst_model_id) and the
                // supply line list of table 52, and they carry pricing, stock and order
                // thresholds.
                if (resultSet.Tables.Count > 20) //Material
                {
                    if (resultSet.Tables[20].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[20].Rows)
                        {
                            M_Material obj = new M_Material();
                            obj.Id = Db.ToInteger(row["mst_material_id"]);
                            obj.Materialtype_Id = Db.ToInteger(row["mst_materialtype_id"]);
                            obj.ModelId = Db.ToInteger(row["mst_model_id"]);
                            obj.ClassificationId = Db.ToInteger(row["group_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.Description = Db.ToString(row["description"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            obj.SupplyLineId = Db.ToInteger(row["supply_line_id"]);
                            // NDP, SellPrice, MRP and TaxPercent are taken as decimals while
                            // Stock, MinOrderQty and MinStockQty are taken as integers, so
                            // quantities are whole numbers in the response.
                            obj.NDP = Db.ToDecimal(row["ndp"]);
                            obj.SellPrice = Db.ToDecimal(row["sellprice"]);
                            obj.MRP = Db.ToDecimal(row["mrp"]);
                            obj.Stock = Db.ToInteger(row["stock"]);
                            obj.SupplierName = Db.ToString(row["supplier_name"]);
                            obj.HSNCode = Db.ToString(row["hsn_code"]);
                            obj.TaxPercent = Db.ToDecimal(row["tax_percent"]);
                            obj.MinOrderQty = Db.ToInteger(row["min_order_qty"]);
                            obj.MinStockQty = Db.ToInteger(row["min_stock_qty"]);
                            model.Materials.Add(obj);
                        }
                    }
                }
                // Table 21 item types fill MaterialTypes, the target of Materialtype_Id on
                // material rows.
                if (resultSet.Tables.Count > 21) //Item Types
                {
                    if (resultSet.Tables[21].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[21].Rows)
                        {
                            M_MaterialType obj = new M_MaterialType();
                            obj.Id = Db.ToInteger(row["mst_materialtype_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.Description = Db.ToString(row["description"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.MaterialTypes.Add(obj);
                        }
                    }
                }
                // Table 22 documents use doc_code and doc_name columns, which are mapped into the
                // usual Code and Name properties.
                if (resultSet.Tables.Count > 22) //Documents
                {
                    if (resultSet.Tables[22].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[22].Rows)
                        {
                            M_Document obj = new M_Document();
                            obj.Id = Db.ToInteger(row["adm_document_id"]);
                            obj.Code = Db.ToString(row["doc_code"]);
                            obj.Name = Db.ToString(row["doc_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Documents.Add(obj);
                        }
                    }
                }
                // Table 23 installers are keyed by employee_id like employees, but carry no user
                // id, phone or image.
                if (resultSet.Tables.Count > 23) //Installers
                {
                    if (resultSet.Tables[23].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[23].Rows)
                        {
                            M_Installer obj = new M_Installer();
                            obj.Id = Db.ToInteger(row["employee_id"]);
                            obj.DesignationId = Db.ToInteger(row["designation_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Installers.Add(obj);
                        }
                    }
                }
                // Table 24 checklist rows come from mst_delivery_checklist_id and fill Checklists;
                // the PDI, readiness and general checklists further down are separate lists with
                // their own types.
                if (resultSet.Tables.Count > 24) //Checklist
                {
                    if (resultSet.Tables[24].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[24].Rows)
                        {
                            M_Checklist obj = new M_Checklist();
                            obj.Id = Db.ToInteger(row["mst_delivery_checklist_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Checklists.Add(obj);
                        }
                    }
                }
                // Table 25 taxes have no code column; Name is filled from description, and pa_type
                // with the decimal pa_value is copied as is, with no calculation here.
                if (resultSet.Tables.Count > 25) //Taxes
                {
                    if (resultSet.Tables[25].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[25].Rows)
                        {
                            M_Tax obj = new M_Tax();
                            obj.Id = Db.ToInteger(row["tax_id"]);
                            obj.pa_type = Db.ToString(row["pa_type"]);
                            obj.pa_value = Db.ToDecimal(row["pa_value"]);
                            obj.Name = Db.ToString(row["description"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Taxes.Add(obj);
                        }
                    }
                }
                // Table 26 dealers take Name from owner_name and add location, contact and tax
                // registration numbers as strings.
                if (resultSet.Tables.Count > 26) //Dealers
                {
                    if (resultSet.Tables[26].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[26].Rows)
                        {
                            M_DealerMst obj = new M_DealerMst();
                            obj.Id = Db.ToInteger(row["adm_dealer_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["owner_name"]);
                            obj.VillageName = Db.ToString(row["villagename"]);
                            obj.DistrictName = Db.ToString(row["districtname"]);
                            obj.ContactNumber = Db.ToString(row["contact_no"]);
                            obj.TINNumber = Db.ToString(row["tinnumber"]);
                            obj.GSTNumber = Db.ToString(row["gstnumber"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Dealers.Add(obj);
                        }
                    }
                }
                // Table 27 starts a recurring shape: ref_list_id, ref_list_code and ref_list_name
                // mapped to Id, Code and Name. Tables 28, 29, 31, 32, 38, 39, 43, 50, 53, 55, 63,
                // 67 and 73 to 77 use the same column names, each into its own type and list.
                if (resultSet.Tables.Count > 27) //Sales Reference Types
                {
                    if (resultSet.Tables[27].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[27].Rows)
                        {
                            M_Sales_Reference_Type obj = new M_Sales_Reference_Type();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.SalesReferenceTypes.Add(obj);
                        }
                    }
                }
                // Table 28 receipt types use the reference-list shape and fill SalesReceiptTypes.
                if (resultSet.Tables.Count > 28) //Sales Receipt Types
                {
                    if (resultSet.Tables[28].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[28].Rows)
                        {
                            M_Sales_Receipt_Type obj = new M_Sales_Receipt_Type();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.SalesReceiptTypes.Add(obj);
                        }
                    }
                }
                // Table 29 fills PaymentModes with M_Payment_Mode objects; table 43 builds the
                // same type from the same columns into a different list.
                if (resultSet.Tables.Count > 29) //Sales Payment Modes
                {
                    if (resultSet.Tables[29].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[29].Rows)
                        {
                            M_Payment_Mode obj = new M_Payment_Mode();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.PaymentModes.Add(obj);
                        }
                    }
                }
                // Table 30 modules are keyed by adm_module_id with code and name.
                if (resultSet.Tables.Count > 30) //Modules
                {
                    if (resultSet.Tables[30].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[30].Rows)
                        {
                            M_Module obj = new M_Module();
                            obj.Id = Db.ToInteger(row["adm_module_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Modules.Add(obj);
                        }
                    }
                }
                // Table 31 spare invoice categories use the reference-list shape.
                if (resultSet.Tables.Count > 31) //Spare Invoice Category
                {
                    if (resultSet.Tables[31].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[31].Rows)
                        {
                            M_Spares_Invoice_Category obj = new M_Spares_Invoice_Category();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.SparesInvoiceCategories.Add(obj);
                        }
                    }
                }
                // Table 32 spare invoice types use the same shape into SparesInvoiceTypes.
                if (resultSet.Tables.Count > 32) //Spare Invoice Type
                {
                    if (resultSet.Tables[32].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[32].Rows)
                        {
                            M_Spares_Invoice_Type obj = new M_Spares_Invoice_Type();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.SparesInvoiceTypes.Add(obj);
                        }
                    }
                }
                // Table 33 job types carry both a name and a description; service types in table
                // 35 refer to them through job_type_id.
                if (resultSet.Tables.Count > 33) //Job Type
                {
                    if (resultSet.Tables[33].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[33].Rows)
                        {
                            M_Job_Type obj = new M_Job_Type();
                            obj.Id = Db.ToInteger(row["mst_job_type_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Description = Db.ToString(row["description"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.JobTypes.Add(obj);
                        }
                    }
                }
                // Table 34 job descriptions link to a complaint group through
                // mst_complaint_group_id and carry a time in minutes as an integer plus a decimal
                // schedule amount.
                if (resultSet.Tables.Count > 34) //Job Description
                {
                    if (resultSet.Tables[34].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[34].Rows)
                        {
                            M_Job_Description obj = new M_Job_Description();
                            obj.Id = Db.ToInteger(row["mst_job_description_id"]);
                            obj.ComplaintGroupId = Db.ToInteger(row["mst_complaint_group_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Description = Db.ToString(row["description"]);
                            obj.Minutes = Db.ToInteger(row["minutes"]);
                            obj.ScheduleAmount = Db.ToDecimal(row["scheduleamount"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.JobDescriptions.Add(obj);
                        }
                    }
                }
                // Table 35 service types link to a job type; service sub types in table 36 point
                // back to them through mst_service_type_id.
                if (resultSet.Tables.Count > 35) //Service Type List
                {
                    if (resultSet.Tables[35].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[35].Rows)
                        {
                            M_Service_Type obj = new M_Service_Type();
                            obj.Id = Db.ToInteger(row["mst_service_type_id"]);
                            obj.JobTypeId = Db.ToInteger(row["job_type_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.ServiceTypes.Add(obj);
                        }
                    }
                }
                // Table 36 sub types tie a service type to a model id and an hour band, from_hours
                // to to_hours, both taken as integers; the warranty column is the only one read
                // with the capitalised name WarrantyType.
                if (resultSet.Tables.Count > 36) //Service Sub Type List
                {
                    if (resultSet.Tables[36].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[36].Rows)
                        {
                            M_Service_Sub_Type obj = new M_Service_Sub_Type();
                            obj.Id = Db.ToInteger(row["mst_service_subtype_id"]);
                            obj.ServiceTypeId = Db.ToInteger(row["mst_service_type_id"]);
                            obj.ModelId = Db.ToInteger(row["model_id"]);
                            obj.FromHours = Db.ToInteger(row["from_hours"]);
                            obj.ToHours = Db.ToInteger(row["to_hours"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Description = Db.ToString(row["description"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            obj.WarrantyType = Db.ToString(row["WarrantyType"]);
                            model.ServiceSubTypes.Add(obj);
                        }
                    }
                }
                // Table 37 dealer branches carry a branch type id and name plus district and city
                // as plain text, not as ids into the geography lists.
                if (resultSet.Tables.Count > 37) //Dealer Branches
                {
                    if (resultSet.Tables[37].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[37].Rows)
                        {
                            M_Branch obj = new M_Branch();
                            obj.Id = Db.ToInteger(row["adm_dealer_branch_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.TypeId = Db.ToInteger(row["branch_type_id"]);
                            obj.TypeName = Db.ToString(row["branch_type_name"]);
                            obj.District = Db.ToString(row["district"]);
                            obj.City = Db.ToString(row["city"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Branches.Add(obj);
                        }
                    }
                }
                // Table 38 fuel tank levels use the reference-list shape.
                if (resultSet.Tables.Count > 38) //Fuel Tank Level
                {
                    if (resultSet.Tables[38].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[38].Rows)
                        {
                            M_FuelTankLevel obj = new M_FuelTankLevel();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.FuelTankLevels.Add(obj);
                        }
                    }
                }
                // Table 39 fills OperationAtTimeFailure, again with reference-list columns.
                if (resultSet.Tables.Count > 39) //Operation Time Failure
                {
                    if (resultSet.Tables[39].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[39].Rows)
                        {
                            M_OperationAtTimeFailure obj = new M_OperationAtTimeFailure();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.OperationAtTimeFailure.Add(obj);
                        }
                    }
                }
                // Table 40 complaint groups use the column mst_cust_complaint_group_id and have no
                // code; complaints and actual complaints link to them through
                // cust_complaint_group_id.
                if (resultSet.Tables.Count > 40) //Complaint Group
                {
                    if (resultSet.Tables[40].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[40].Rows)
                        {
                            M_Complaint_Group obj = new M_Complaint_Group();
                            obj.Id = Db.ToInteger(row["mst_cust_complaint_group_id"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.ComplaintGroups.Add(obj);
                        }
                    }
                }
                // Table 41 complaints take Name from compl_description and link to their group.
                if (resultSet.Tables.Count > 41) //Complaint
                {
                    if (resultSet.Tables[41].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[41].Rows)
                        {
                            M_Complaint obj = new M_Complaint();
                            obj.Id = Db.ToInteger(row["mst_cust_complaint_id"]);
                            obj.ComplaintGroupId = Db.ToInteger(row["cust_complaint_group_id"]);
                            obj.Name = Db.ToString(row["compl_description"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Complaints.Add(obj);
                        }
                    }
                }
                // Table 42 job statuses are read from mst_general_id columns, as are spare order
                // types in table 51, each into its own list.
                if (resultSet.Tables.Count > 42) //Job Status
                {
                    if (resultSet.Tables[42].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[42].Rows)
                        {
                            M_JobStatus obj = new M_JobStatus();
                            obj.Id = Db.ToInteger(row["mst_general_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.JobStatus.Add(obj);
                        }
                    }
                }
                // Table 43 builds the same M_Payment_Mode objects from the same columns as table
                // 29 but adds them to SalesTermPaymentModes, so the two lists are filled
                // independently and can differ.
                if (resultSet.Tables.Count > 43) //Sales Payment Modes
                {
                    if (resultSet.Tables[43].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[43].Rows)
                        {
                            M_Payment_Mode obj = new M_Payment_Mode();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.SalesTermPaymentModes.Add(obj);
                        }
                    }
                }
                // Table 44 is a single-row table of scalars, not a list: only Rows[0] is read and
                // any further rows are ignored. An empty table leaves Enquiry, Delivery and Date
                // as they were constructed.
                if (resultSet.Tables.Count > 44) //Dynamic Count
                {
                    if (resultSet.Tables[44].Rows.Count > 0)
                    {
                        var counts = resultSet.Tables[44].Rows[0];
                        model.Enquiry = Db.ToInteger(counts["enquiry_count"]);
                        model.Delivery = Db.ToInteger(counts["delivery_count"]);
                        // last_sync_time is stored as a string in Date, so its text format is
                        // whatever the value's string form is, with no DateTime parsing here.
                        model.Date = Db.ToString(counts["last_sync_time"]);
                    }
                }
                // Table 45 OE groups are the parents of the OE makes in table 46, which link to
                // them through group_id.
                if (resultSet.Tables.Count > 45) //Oe Group
                {
                    if (resultSet.Tables[45].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[45].Rows)
                        {
                            M_OE_Group obj = new M_OE_Group();
                            obj.Id = Db.ToInteger(row["mst_oe_make_group_id"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.OEGroups.Add(obj);
                        }
                    }
                }
                // Table 46 OE makes carry their group id beside the name.
                if (resultSet.Tables.Count > 46) //Oe Make
                {
                    if (resultSet.Tables[46].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[46].Rows)
                        {
                            M_OE_Make obj = new M_OE_Make();
                            obj.Id = Db.ToInteger(row["mst_oe_make_id"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.GroupId = Db.ToInteger(row["group_id"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.OEMakes.Add(obj);
                        }
                    }
                }
                // Table 47 tyre types take Name from tyre_type and keep tyre_position; tyre sizes
                // in table 48 carry the same position column.
                if (resultSet.Tables.Count > 47) //Tyre Type
                {
                    if (resultSet.Tables[47].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[47].Rows)
                        {
                            M_Tyre_Type obj = new M_Tyre_Type();
                            obj.Id = Db.ToInteger(row["mst_tyre_type_id"]);
                            obj.Name = Db.ToString(row["tyre_type"]);
                            obj.Position = Db.ToString(row["tyre_position"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.TyreTypes.Add(obj);
                        }
                    }
                }
                // Table 48 tyre sizes store the size text in Size rather than Name.
                if (resultSet.Tables.Count > 48) //Tyre Size
                {
                    if (resultSet.Tables[48].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[48].Rows)
                        {
                            M_Tyre_Size obj = new M_Tyre_Size();
                            obj.Id = Db.ToInteger(row["mst_tyre_size_id"]);
                            obj.Size = Db.ToString(row["tyre_size"]);
                            obj.Position = Db.ToString(row["tyre_position"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.TyreSizes.Add(obj);
                        }
                    }
                }
                // Table 49 transport rows are keyed by mst_transport_id and fill Transports.
                if (resultSet.Tables.Count > 49) //Transport Recieving
                {
                    if (resultSet.Tables[49].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[49].Rows)
                        {
                            M_Transport_Tractor_Recieving obj = new M_Transport_Tractor_Recieving();
                            obj.Id = Db.ToInteger(row["mst_transport_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Transports.Add(obj);
                        }
                    }
                }
                // Table 50 GRN categories use the reference-list shape.
                if (resultSet.Tables.Count > 50) //GRN Category Recieving
                {
                    if (resultSet.Tables[50].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[50].Rows)
                        {
                            M_GRNCategory_Tractor_Recieving obj = new M_GRNCategory_Tractor_Recieving();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.GRNCategories.Add(obj);
                        }
                    }
                }
                // Table 51 spare order types come from mst_general_id columns, like job statuses
                // in table 42.
                if (resultSet.Tables.Count > 51) //Spare Order Type
                {
                    if (resultSet.Tables[51].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[51].Rows)
                        {
                            M_Spare_Order_Type obj = new M_Spare_Order_Type();
                            obj.Id = Db.ToInteger(row["mst_general_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.SpareOrderTypes.Add(obj);
                        }
                    }
                }
                // Table 52 supply lines are keyed by mst_supply_line_id; materials carry a
                // matching supply_line_id.
                if (resultSet.Tables.Count > 52) //Spare Supply Line
                {
                    if (resultSet.Tables[52].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[52].Rows)
                        {
                            M_Spare_Supply_Line obj = new M_Spare_Supply_Line();
                            obj.Id = Db.ToInteger(row["mst_supply_line_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.SpareSupplyLines.Add(obj);
                        }
                    }
                }
                // Table 53 spare transport options use the reference-list shape.
                if (resultSet.Tables.Count > 53) //Spare Transport Options
                {
                    if (resultSet.Tables[53].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[53].Rows)
                        {
                            M_Spare_Transport_Option obj = new M_Spare_Transport_Option();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.SpareTransportOptions.Add(obj);
                        }
                    }
                }
                // Table 54 PDI checklist rows become M_PDI_Checklist, which the using alias at the
                // top of the file binds to the type in the Service business model namespace.
                if (resultSet.Tables.Count > 54) //Service Pdi CheckList
                {
                    if (resultSet.Tables[54].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[54].Rows)
                        {
                            M_PDI_Checklist obj = new M_PDI_Checklist();
                            obj.Id = Db.ToInteger(row["mst_pdi_checklist_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.ServicePDICheckList.Add(obj);
                        }
                    }
                }
                // Table 55 service classifications add is_outside to the reference-list columns.
                if (resultSet.Tables.Count > 55) //Service Classification
                {
                    if (resultSet.Tables[55].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[55].Rows)
                        {
                            M_Service_Classification obj = new M_Service_Classification();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            obj.IsOutside = Db.ToString(row["is_outside"]);
                            model.ServiceClassifications.Add(obj);
                        }
                    }
                }
                // Table 56 spare suppliers are keyed by mst_vendor_id.
                if (resultSet.Tables.Count > 56) //Spare Supplier  
                {
                    if (resultSet.Tables[56].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[56].Rows)
                        {
                            M_Spare_Supplier obj = new M_Spare_Supplier();
                            obj.Id = Db.ToInteger(row["mst_vendor_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.SpareSuppliers.Add(obj);
                        }
                    }
                }
                // Table 57 readiness checklist rows use M_Readiness_Checklist, bound by alias to
                // the Service namespace type like the PDI checklist.
                if (resultSet.Tables.Count > 57) //Service Readiness Check List
                {
                    if (resultSet.Tables[57].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[57].Rows)
                        {
                            M_Readiness_Checklist obj = new M_Readiness_Checklist();
                            obj.Id = Db.ToInteger(row["mst_readiness_checklist_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.ServiceReadinessCheckList.Add(obj);
                        }
                    }
                }
                // Table 58 bays add a short name beside code and name.
                if (resultSet.Tables.Count > 58) //Service Bay Number
                {
                    if (resultSet.Tables[58].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[58].Rows)
                        {
                            M_Bay_Number obj = new M_Bay_Number();
                            obj.Id = Db.ToInteger(row["mst_bay_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.ShortName = Db.ToString(row["short_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.BayNumbers.Add(obj);
                        }
                    }
                }
                // Table 59 mechanics are employee-keyed rows built the same way as table 13,
                // including the same image path template with company and dealer ids, but without
                // a user id.
                if (resultSet.Tables.Count > 59) //Service Mechanic
                {
                    if (resultSet.Tables[59].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[59].Rows)
                        {
                            M_Mechanic obj = new M_Mechanic();
                            obj.Id = Db.ToInteger(row["employee_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.DesignationId = Db.ToInteger(row["designation_id"]);
                            obj.Phone = Db.ToString(row["phone"]);
                            image = Db.ToString(row["image_name"]);
                            obj.Image = image != "" ? string.Format(Common.Common.EmployeeImageGetPath, request.CompanyId, request.DealerId) + image : "";
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Mechanics.Add(obj);
                        }
                    }
                }
                // Table 60 general checklist rows keep their sequence value as a field; the list
                // itself is in row order, and nothing here sorts by Sequence.
                if (resultSet.Tables.Count > 60) //General Checklist
                {
                    if (resultSet.Tables[60].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[60].Rows)
                        {
                            M_General_Checklist obj = new M_General_Checklist();
                            obj.Id = Db.ToInteger(row["mst_general_checklist_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.Sequence = Db.ToInteger(row["sequence"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.GeneralChecklist.Add(obj);
                        }
                    }
                }
                // Table 61 sublet entries carry an is_oe flag, a type, an address line, a village
                // id into table 4, pincode and phone.
                if (resultSet.Tables.Count > 61) //Service Sublet
                {
                    if (resultSet.Tables[61].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[61].Rows)
                        {
                            M_Sublet obj = new M_Sublet();
                            obj.Id = Db.ToInteger(row["mst_sublet_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IS_OE = Db.ToString(row["is_oe"]);
                            obj.Type = Db.ToString(row["type"]);
                            obj.Address1 = Db.ToString(row["address1"]);
                            obj.VillageId = Db.ToInteger(row["mst_village_id"]);
                            obj.Pincode = Db.ToString(row["pincode"]);
                            obj.Phone = Db.ToString(row["phone"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Sublet.Add(obj);
                        }
                    }
                }
                // Table 62 labour rows carry hours as an integer, a SAC code, a decimal tax
                // percent, local_flag copied into IsLocal, and is_fixed.
                if (resultSet.Tables.Count > 62) //Labour
                {
                    if (resultSet.Tables[62].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[62].Rows)
                        {
                            M_Labour obj = new M_Labour();
                            obj.Id = Db.ToInteger(row["mst_labour_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.Hours = Db.ToInteger(row["hours"]);
                            obj.SACCode = Db.ToString(row["sac_code"]);
                            obj.TaxPercent = Db.ToDecimal(row["tax_percent"]);
                            obj.IsLocal = Db.ToString(row["local_flag"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            obj.IsFixed = Db.ToString(row["is_fixed"]);
                            model.Labour.Add(obj);
                        }
                    }
                }
                // Table 63 delay reasons use the reference-list shape.
                if (resultSet.Tables.Count > 63) //Delay Reason
                {
                    if (resultSet.Tables[63].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[63].Rows)
                        {
                            M_Delay_Reason obj = new M_Delay_Reason();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.DelayReason.Add(obj);
                        }
                    }
                }
                // Table 64 bill types have no Id, Code or Name; the bill-to id, code and name and
                // the bill type name go into their own BillTo and BillType properties.
                if (resultSet.Tables.Count > 64) //Service Bill Type
                {
                    if (resultSet.Tables[64].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[64].Rows)
                        {
                            M_Bill_Type obj = new M_Bill_Type();
                            obj.BillToId = Db.ToInteger(row["mst_bill_to_id"]);
                            obj.BillToCode = Db.ToString(row["code"]);
                            obj.BillToName = Db.ToString(row["name"]);
                            obj.BillTypeName = Db.ToString(row["bill_type_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.BillTypes.Add(obj);
                        }
                    }
                }
                // Table 65 charge categories use ref_id, ref_code and ref_name, not the ref_list_
                // column names of the other reference lists.
                if (resultSet.Tables.Count > 65) //Service Invoice Charge Category
                {
                    if (resultSet.Tables[65].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[65].Rows)
                        {
                            M_Service_Invoice_Charge_Category obj = new M_Service_Invoice_Charge_Category();
                            obj.Id = Db.ToInteger(row["ref_id"]);
                            obj.Code = Db.ToString(row["ref_code"]);
                            obj.Name = Db.ToString(row["ref_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.ServiceChargeCategories.Add(obj);
                        }
                    }
                }
                // Table 66 charge sub categories link to a category through ref_id, stored as
                // CatId, and add a subcategory id and an is_negative flag.
                if (resultSet.Tables.Count > 66) //Service Invoice Charge Sub Category
                {
                    if (resultSet.Tables[66].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[66].Rows)
                        {
                            M_Service_Invoice_Charge_Sub_Category obj = new M_Service_Invoice_Charge_Sub_Category();
                            obj.Id = Db.ToInteger(row["mst_other_charges_id"]);
                            obj.CatId = Db.ToInteger(row["ref_id"]);
                            obj.SubCatId = Db.ToInteger(row["subcategory_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            obj.IsNegative = Db.ToString(row["is_negative"]);
                            model.ServiceChargeSubCategories.Add(obj);
                        }
                    }
                }
                // Table 67 service invoice types use the reference-list shape.
                if (resultSet.Tables.Count > 67) //Service Invoice Type
                {
                    if (resultSet.Tables[67].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[67].Rows)
                        {
                            M_Service_Invoice_Type obj = new M_Service_Invoice_Type();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.ServiceInvoiceTypes.Add(obj);
                        }
                    }
                }
                // Table 68, like table 44, is a single-row settings table, read from Rows[0] only.
                // Both the count and row checks sit in one condition, so the else branch runs both
                // when the table is missing and when it is empty.
                if (resultSet.Tables.Count > 68 && resultSet.Tables[68].Rows.Count > 0) //Spare MRP Password
                {
                    var pwd = resultSet.Tables[68].Rows[0];
                    model.SpareMRPPwd = Db.ToString(pwd["spare_mrp_pwd"]);
                    model.ServiceDueDays = Db.ToInteger(pwd["service_due_days"]);
                    model.ServiceDueHours = Db.ToInteger(pwd["service_due_hours"]);
                }
                else
                {
                    // Only SpareMRPPwd gets a value on this path; ServiceDueDays and
                    // ServiceDueHours keep whatever the model was constructed with.
                    model.SpareMRPPwd = "";
                }
                // Table 69 actual complaints link to a complaint group through
                // cust_complaint_group_id and keep their text in ActualComplaint rather than Name.
                if (resultSet.Tables.Count > 69) //Actual Complaint
                {
                    if (resultSet.Tables[69].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[69].Rows)
                        {
                            M_Actual_Complaint obj = new M_Actual_Complaint();
                            obj.Id = Db.ToInteger(row["mst_actual_complaint_id"]);
                            obj.ComplaintGroupId = Db.ToInteger(row["cust_complaint_group_id"]);
                            obj.ActualComplaint = Db.ToString(row["actual_complaint"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.ActualComplaints.Add(obj);
                        }
                    }
                }
                // Table 70 observations link to an actual complaint from table 69 through
                // actual_complaint_id.
                if (resultSet.Tables.Count > 70) //Observation
                {
                    if (resultSet.Tables[70].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[70].Rows)
                        {
                            M_Observation obj = new M_Observation();
                            obj.Id = Db.ToInteger(row["mst_observation_id"]);
                            obj.ActualComplaintId = Db.ToInteger(row["actual_complaint_id"]);
                            obj.Observation = Db.ToString(row["observation"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.Observations.Add(obj);
                        }
                    }
                }
                // Table 71 customer types assign Code through Db.ToInteger, unlike the string
                // codes of most other blocks.
                if (resultSet.Tables.Count > 71) //Customer Type
                {
                    if (resultSet.Tables[71].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[71].Rows)
                        {
                            M_Customer_Type obj = new M_Customer_Type();
                            obj.Id = Db.ToInteger(row["mst_customer_type_id"]);
                            obj.Code = Db.ToInteger(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.CustomerTypes.Add(obj);
                        }
                    }
                }
                // Table 72 dealer loyalty levels also take Code as an integer, and describe a
                // value band, min_value to max_value, with a discount type and a decimal discount
                // value; the band is copied without checks.
                if (resultSet.Tables.Count > 72) //Dealer Loyalty 
                {
                    if (resultSet.Tables[72].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[72].Rows)
                        {
                            M_Dealer_Loyalty obj = new M_Dealer_Loyalty();
                            obj.Id = Db.ToInteger(row["mst_dealer_loyalty_id"]);
                            obj.Code = Db.ToInteger(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.MinValue = Db.ToDecimal(row["min_value"]);
                            obj.MaxValue = Db.ToDecimal(row["max_value"]);
                            obj.DiscountType = Db.ToString(row["discount_type"]);
                            obj.DiscountValue = Db.ToDecimal(row["discount_value"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.LoyaltyList.Add(obj);
                        }
                    }
                }
                // Table 73 defect types use the reference-list shape.
                if (resultSet.Tables.Count > 73) //Defect Type
                {
                    if (resultSet.Tables[73].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[73].Rows)
                        {
                            M_Defect_Type obj = new M_Defect_Type();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.DefectTypes.Add(obj);
                        }
                    }
                }
                // Table 74 spare purchase return types use the reference-list shape.
                if (resultSet.Tables.Count > 74) //Spare Purchase Return Type
                {
                    if (resultSet.Tables[74].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[74].Rows)
                        {
                            M_Spare_PurchaseReturn_Type obj = new M_Spare_PurchaseReturn_Type();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.SparePurchaseReturnTypes.Add(obj);
                        }
                    }
                }
                // Table 75 spare sale return types use the same shape into their own list.
                if (resultSet.Tables.Count > 75) //Spare Sale Return Type
                {
                    if (resultSet.Tables[75].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[75].Rows)
                        {
                            M_Spare_SaleReturn_Type obj = new M_Spare_SaleReturn_Type();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.SpareSaleReturnTypes.Add(obj);
                        }
                    }
                }
                // Table 76 warranty types use the reference-list shape.
                if (resultSet.Tables.Count > 76) //Warranty Type
                {
                    if (resultSet.Tables[76].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[76].Rows)
                        {
                            M_Warranty_Type obj = new M_Warranty_Type();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.WarrantyTypes.Add(obj);
                        }
                    }
                }
                // Table 77 goodwill reasons use the reference-list shape.
                if (resultSet.Tables.Count > 77) //Goodwill Reason
                {
                    if (resultSet.Tables[77].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[77].Rows)
                        {
                            M_Goodwill_Reason obj = new M_Goodwill_Reason();
                            obj.Id = Db.ToInteger(row["ref_list_id"]);
                            obj.Code = Db.ToString(row["ref_list_code"]);
                            obj.Name = Db.ToString(row["ref_list_name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.GoodwillReasons.Add(obj);
                        }
                    }
                }
                // Table 78 rows become M_Warranty_Mapping objects in GoodwillMappings, linking a
                // failure type id to a goodwill type, a decimal goodwill percent and a claim code.
                if (resultSet.Tables.Count > 78) //Goodwill Mapping
                {
                    if (resultSet.Tables[78].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[78].Rows)
                        {
                            M_Warranty_Mapping obj = new M_Warranty_Mapping();
                            obj.Id = Db.ToInteger(row["mst_warranty_mapping_id"]);
                            obj.FailureTypeId = Db.ToInteger(row["failure_type_id"]);
                            obj.GoodwillType = Db.ToString(row["good_will_type"]);
                            obj.GoodwillPercent = Db.ToDecimal(row["good_will_percent"]);
                            obj.ClaimCode = Db.ToString(row["claim_code"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.GoodwillMappings.Add(obj);
                        }
                    }
                }
                // Table 79 fills DefectCodes from cause code columns: cause_code to Code,
                // cause_description to Name and group_code to Group.
                if (resultSet.Tables.Count > 79) //Defect Codes
                {
                    if (resultSet.Tables[79].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[79].Rows)
                        {
                            M_Cause_Code obj = new M_Cause_Code();
                            obj.Id = Db.ToInteger(row["mst_cause_code_id"]);
                            obj.Code = Db.ToString(row["cause_code"]);
                            obj.Name = Db.ToString(row["cause_description"]);
                            obj.Group = Db.ToString(row["group_code"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.DefectCodes.Add(obj);
                        }
                    }
                }
                // Table 80 fills IdentificationCodes from make code rows, with Name taken from
                // description.
                if (resultSet.Tables.Count > 80) //Identification Codes
                {
                    if (resultSet.Tables[80].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[80].Rows)
                        {
                            M_Make_Code obj = new M_Make_Code();
                            obj.Id = Db.ToInteger(row["mst_make_code_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["description"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.IdentificationCodes.Add(obj);
                        }
                    }
                }
                // Table 81 packing types are keyed by mst_packingslip_id.
                if (resultSet.Tables.Count > 81) //Packing Type
                {
                    if (resultSet.Tables[81].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[81].Rows)
                        {
                            M_Packing_Type obj = new M_Packing_Type();
                            obj.Id = Db.ToInteger(row["mst_packingslip_id"]);
                            obj.Code = Db.ToString(row["code"]);
                            obj.Name = Db.ToString(row["name"]);
                            obj.IsActive = Db.ToString(row["is_active"]);
                            model.PackingTypes.Add(obj);
                        }
                    }
                }
                //Subsidy Dealers List
                if (resultSet.Tables.Count > 82)
                {
                    // Table 82 subsidy dealers use PascalCase column names, unlike every other
                    // table in this method, so renaming either side must keep them matched
                    // exactly.
                    if (resultSet.Tables[82].Rows.Count > 0)
                    {
                        foreach (DataRow row in resultSet.Tables[82].Rows)
                        {
                            SubsidyDealerDetails obj = new SubsidyDealerDetails();
                            obj.DealerId = Db.ToInteger(row["DealerId"]);
                            obj.DealerName = Db.ToString(row["DealerName"]);
                            obj.DealerCode = Db.ToString(row["DealerCode"]);
                            obj.Location = Db.ToString(row["Location"]);
                            // isSubsidy is the only column in this method assigned through
                            // Db.ToBoolean.
                            obj.isSubsidy = Db.ToBoolean(row["isSubsidy"]);
                            obj.EmployeeId = Db.ToInteger(row["EmployeeId"]);
                            obj.BranchId = Db.ToInteger(row["BranchId"]);
                            obj.ContextID = Db.ToInteger(row["ContextID"]);
                            // Each subsidy row also carries an employee, branch and context id.
                            model.subsidyDealers.Add(obj);
                        }
                    }
                }
            }
            // Reached on every path that does not throw, including the null or empty DataSet case,
            // so the caller always receives the same model object that the blocks above filled.
            return model;
        }
        #endregion
    }
}

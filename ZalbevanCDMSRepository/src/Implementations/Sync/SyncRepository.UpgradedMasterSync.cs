/*
 * Builds the master-data payload for a sync request by running one stored procedure and turning
 * each of its result tables into typed lists on an M_MasterResponse. The request's user, branch,
 * dealer, company, last sync time and update flag become six typed parameters. The returned
 * DataSet is read purely by table position: table 0 feeds Models, table 1 Languages, and so on up
 * to table 113. Each block first checks that its table exists and has rows, so a shorter result
 * set leaves later collections empty instead of failing. Tables 44 and 68 are single-row
 * summaries, and table 11 is only read as the child reason list of the decisions in table 10.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sync;
using System.Data;
using M_PDI_Checklist = Zalbevan.CDMS.BusinessModel.Service.M_PDI_Checklist;
using M_Readiness_Checklist = Zalbevan.CDMS.BusinessModel.Service.M_Readiness_Checklist;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Sync
{
    public partial class SyncRepository : ISyncRepository
    {
        /// <summary>
        /// Makes one database call and maps its result sets into a new response object, holding no
        /// state between calls. Whatever is absent from the result set stays at the response's
        /// initial values, so a caller cannot tell a table the procedure left out from one it
        /// returned empty. The work is strictly sequential: every block writes only to its own
        /// list, except that table 11 is read from inside the table 10 loop.
        /// </summary>
        public M_MasterResponse SyncMastersNew(M_SyncRequest_New request)
        {
            // Created before the query so the method can return it untouched when the procedure
            // yields nothing. The loops below call Add on its collections without ever creating
            // them, so the M_MasterResponse constructor must already have created every list used
            // here. Otherwise the first Add on a missing list throws a NullReferenceException, and
            // everything mapped so far is lost because the method never reaches its return.
            M_MasterResponse response_data = new M_MasterResponse();

            // fetch master data                                           
            var dbParams = new DbParam[6]
            {
                new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, System.Data.SqlDbType.Int),
                new DbParam("@last_sync_time", request.LastSyncTime, System.Data.SqlDbType.DateTime),
                new DbParam("@GetUpdates", request.GetUpdates, System.Data.SqlDbType.Bit),
            };

            // The procedure returns many result sets in a fixed order, and every block below reads
            // a table by index, never by name. Inserting or removing a result set in the procedure
            // shifts every later index. The rows would then be read by the wrong block and fail on
            // a column name that table does not have, because the DataRow indexer throws for
            // unknown columns. The order here and in the procedure must change together.
            DataSet ds = Db.GetDataSet("usp_api_sync_master_list_Upgrade", dbParams);
            // A null DataSet, or one with no tables, skips every mapping block and the empty
            // response is returned as is. In that case SpareMRPPwd is not assigned at all, because
            // its empty-string fallback sits inside this branch, next to the table 68 check.
            if (ds != null && ds.Tables.Count > 0)
            {
                // One scratch variable is reused for image names from tables 0, 13, 59, 83 and 84.
                // Each block assigns it from the current row before reading it, so no value
                // carries over from one row or table to the next as long as that assign-then-use
                // order is kept.
                string img = string.Empty;

                // Only the row count is checked for table 0, because the enclosing condition
                // already guarantees at least one table. Every later block also tests Tables.Count
                // > n, which lets the procedure return fewer result sets without an index error.
                // For example, with 45 tables (indexes 0 to 44), the blocks for index 45 and above
                // are all skipped and their lists stay empty.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Each row becomes a new M_Model added in row order. Columns go through
                        // the Db helpers rather than direct casts. ManfacturerId and IsCompetitor
                        // are kept as text, unlike the service models in table 84, where the
                        // manufacturer id passes through an integer conversion first.
                        M_Model model = new M_Model();
                        model.Id = Db.ToInteger(dr["mst_model_id"]);
                        model.MaterialId = Db.ToInteger(dr["mst_material_id"]);
                        model.Code = Db.ToString(dr["code"]);
                        model.Name = Db.ToString(dr["name"]);
                        img = Db.ToString(dr["model_image"]);
                        model.ManfacturerId = Db.ToString(dr["mst_manufacturer_id"]);
                        model.IsCompetitor = Db.ToString(dr["is_competitor"]);
                        // An empty image name falls back to Common.DefaultModelImage. Otherwise
                        // the name is appended to Common.ModelImageGetPath by plain concatenation,
                        // so any separator must already be part of that prefix. For a row whose
                        // model_image is tractor.png, Image becomes ModelImageGetPath immediately
                        // followed by tractor.png. Tables 83 and 84 apply the same rule, so all
                        // three model lists build their paths identically.
                        model.Image = img != "" ? Common.Common.ModelImageGetPath + img : Common.Common.DefaultModelImage;
                        model.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Models.Add(model);
                    }
                }

                // From here on every block uses the same two-part guard: the table index must
                // exist and the table must have rows. The Count test comes first so that the &&
                // short-circuits before ds.Tables[1] is evaluated on a set that has only one
                // table. Languages carry just an id, a name and the activity flag.
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        M_Language language = new M_Language();
                        language.Id = Db.ToInteger(dr["mst_language_id"]);
                        language.Name = Db.ToString(dr["name"]);
                        language.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Languages.Add(language);
                    }
                }

                if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[2].Rows)
                    {
                        // Role ids come from adm_role_id, while most other masters use an mst_
                        // prefixed id column. Code and name are copied as text, and this method
                        // applies no filter of its own to which roles are sent; the procedure's
                        // parameters decide that.
                        M_Role role = new M_Role();
                        role.Id = Db.ToInteger(dr["adm_role_id"]);
                        role.Code = Db.ToString(dr["code"]);
                        role.Name = Db.ToString(dr["name"]);
                        role.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Roles.Add(role);
                    }
                }

                if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[3].Rows)
                    {
                        // City rows carry no parent id in this mapping, unlike districts and
                        // tehsils below. A city can therefore only be matched by its own id from
                        // other data, not placed in the district chain from this table alone.
                        M_City city = new M_City();
                        city.Id = Db.ToInteger(dr["mst_city_id"]);
                        city.Code = Db.ToString(dr["code"]);
                        city.Name = Db.ToString(dr["name"]);
                        city.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Cities.Add(city);
                    }
                }

                if (ds.Tables.Count > 4 && ds.Tables[4].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[4].Rows)
                    {
                        // Village rows arrive already joined: along with the four parent ids
                        // (district, tehsil, block, post) they carry each parent's name. The
                        // client can therefore show a full address without looking up tables 5 to
                        // 8. Ids and names are copied independently, so a name that disagrees with
                        // its id in the procedure's output is passed through unchanged.
                        M_Village village = new M_Village();
                        village.Id = Db.ToInteger(dr["mst_village_id"]);
                        village.Code = Db.ToString(dr["code"]);
                        village.Name = Db.ToString(dr["name"]);
                        village.DistrictId = Db.ToInteger(dr["mst_district_id"]);
                        village.TehsilId = Db.ToInteger(dr["mst_tehsil_id"]);
                        village.BlockId = Db.ToInteger(dr["mst_block_id"]);
                        village.PostId = Db.ToInteger(dr["mst_post_id"]);
                        village.DistrictName = Db.ToString(dr["district_name"]);
                        village.TehsilName = Db.ToString(dr["tehsil_name"]);
                        village.BlockName = Db.ToString(dr["block_name"]);
                        village.PostName = Db.ToString(dr["post_name"]);
                        village.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Villages.Add(village);
                    }
                }

                if (ds.Tables.Count > 5 && ds.Tables[5].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[5].Rows)
                    {
                        // Districts link upward through StateId. Tehsils in table 6 link to
                        // districts through DistrictId, so the two tables form a parent chain the
                        // client can follow by id. No state list is built in this method, so
                        // StateId is only a reference value here.
                        M_District district = new M_District();
                        district.Id = Db.ToInteger(dr["mst_district_id"]);
                        district.StateId = Db.ToInteger(dr["mst_state_id"]);
                        district.Code = Db.ToString(dr["code"]);
                        district.Name = Db.ToString(dr["name"]);
                        district.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Districts.Add(district);
                    }
                }

                if (ds.Tables.Count > 6 && ds.Tables[6].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[6].Rows)
                    {
                        M_Tehsil tehsil = new M_Tehsil();
                        tehsil.Id = Db.ToInteger(dr["mst_tehsil_id"]);
                        tehsil.DistrictId = Db.ToInteger(dr["mst_district_id"]);
                        tehsil.Code = Db.ToString(dr["code"]);
                        tehsil.Name = Db.ToString(dr["name"]);
                        tehsil.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Tehsils.Add(tehsil);
                    }
                }

                if (ds.Tables.Count > 7 && ds.Tables[7].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[7].Rows)
                    {
                        // Blocks carry no parent id in this mapping, and posts in table 8 neither.
                        // Their only link into the address data is through the BlockId and PostId
                        // held on each village in table 4.
                        M_Block block = new M_Block();
                        block.Id = Db.ToInteger(dr["mst_block_id"]);
                        block.Code = Db.ToString(dr["code"]);
                        block.Name = Db.ToString(dr["name"]);
                        block.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Blocks.Add(block);
                    }
                }

                if (ds.Tables.Count > 8 && ds.Tables[8].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[8].Rows)
                    {
                        M_Post post = new M_Post();
                        post.Id = Db.ToInteger(dr["mst_post_id"]);
                        post.Code = Db.ToString(dr["code"]);
                        post.Name = Db.ToString(dr["name"]);
                        post.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Posts.Add(post);
                    }
                }

                if (ds.Tables.Count > 9 && ds.Tables[9].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[9].Rows)
                    {
                        // Follow-up types carry a purchase day window and two intervals, all read
                        // as integers. purchase_from_day and purchase_to_day become FromDay and
                        // ToDay, and followup_first and followup_next become FirstFollowUp and
                        // NextFollowUp. No ordering between FromDay and ToDay is enforced here;
                        // the values are forwarded exactly as the procedure returns them.
                        M_FollowUp followup = new M_FollowUp();
                        followup.Id = Db.ToInteger(dr["mst_followup_type_id"]);
                        followup.Code = Db.ToString(dr["code"]);
                        followup.Name = Db.ToString(dr["name"]);
                        followup.FromDay = Db.ToInteger(dr["purchase_from_day"]);
                        followup.ToDay = Db.ToInteger(dr["purchase_to_day"]);
                        followup.FirstFollowUp = Db.ToInteger(dr["followup_first"]);
                        followup.NextFollowUp = Db.ToInteger(dr["followup_next"]);
                        followup.IsActive = Db.ToString(dr["is_active"]);
                        response_data.FollowUps.Add(followup);
                    }
                }

                if (ds.Tables.Count > 10 && ds.Tables[10].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[10].Rows)
                    {
                        // Decisions are the one nested structure in this method. Each decision is
                        // filled with its reasons before it is added to ERDecisions, and those
                        // reasons come from table 11, not from table 10 itself.
                        M_Decision decision = new M_Decision();
                        decision.Id = Db.ToInteger(dr["mst_decision_id"]);
                        decision.Code = Db.ToString(dr["code"]);
                        decision.Name = Db.ToString(dr["name"]);
                        decision.IsActive = Db.ToString(dr["is_active"]);

                        // DataTable.Select filters table 11 with an expression built from the
                        // decision id; a decision whose id is 7 produces the filter
                        // mst_decision_id = 7. The id is an int, so the text is a plain number
                        // that needs no quoting. Table 11 is scanned once per decision, so the
                        // cost grows with decisions times reasons. Table 11 is never read on its
                        // own, which is why the next block jumps straight to index 12.
                        DataRow[] drReason = ds.Tables[11].Select("mst_decision_id = " + decision.Id.ToString());
                        // Select returns an empty array, not null, when nothing matches. A
                        // decision with no reasons is therefore still added, with whatever Reasons
                        // list it was constructed with; the Any test only skips the inner loop.
                        if (drReason != null && drReason.Any())
                        {
                            foreach (DataRow drr in drReason)
                            {
                                // Each reason keeps its own id, code, name, reason_type and
                                // activity flag. Reasons are attached in the order Select returns
                                // them. The decision id is not copied onto the reason, so the
                                // parent link exists only through nesting.
                                M_Decision_Reason reasonOption = new M_Decision_Reason();
                                reasonOption.Id = Db.ToInteger(drr["mst_decision_reason_id"]);
                                reasonOption.Code = Db.ToString(drr["code"]);
                                reasonOption.Name = Db.ToString(drr["name"]);
                                reasonOption.Type = Db.ToString(drr["reason_type"]);
                                reasonOption.IsActive = Db.ToString(drr["is_active"]);

                                decision.Reasons.Add(reasonOption);
                            }
                        }

                        response_data.ERDecisions.Add(decision);
                    }
                }

                // Manufacturers use the bare manufacturer_id column rather than an mst_ prefixed
                // one. Model rows in tables 0, 83 and 84 refer to them through
                // mst_manufacturer_id, which those blocks store on the model as text, so the
                // client has to compare the text form against this integer Id.
                if (ds.Tables.Count > 12 && ds.Tables[12].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[12].Rows)
                    {
                        var manufacturer = new M_Manufacturer();
                        manufacturer.Id = Db.ToInteger(dr["manufacturer_id"]);
                        manufacturer.Code = Db.ToString(dr["code"]);
                        manufacturer.Name = Db.ToString(dr["name"]);
                        manufacturer.IsCompetitor = Db.ToString(dr["is_competitor"]);
                        manufacturer.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Manufacturers.Add(manufacturer);
                    }
                }

                if (ds.Tables.Count > 13 && ds.Tables[13].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[13].Rows)
                    {
                        // Employees keep two ids: UserId from adm_user_id and Id from employee_id,
                        // which are separate columns and need not match. Installers in table 23
                        // and mechanics in table 59 also take their Id from employee_id. One
                        // person can therefore show up under the same id in three lists.
                        var employee = new M_Employee();
                        employee.UserId = Db.ToInteger(dr["adm_user_id"]);
                        employee.Id = Db.ToInteger(dr["employee_id"]);
                        employee.Code = Db.ToString(dr["code"]);
                        employee.Name = Db.ToString(dr["name"]);
                        employee.Phone = Db.ToString(dr["phone"]);
                        employee.DesignationId = Db.ToInteger(dr["designation_id"]);
                        img = Db.ToString(dr["image_name"]);
                        // Unlike model images, employee images have no default: an empty image
                        // name gives an empty Image. Otherwise EmployeeImageGetPath is used as a
                        // format string, with the request's CompanyId as argument 0 and DealerId
                        // as argument 1, and the file name is appended after formatting. With
                        // CompanyId 4 and DealerId 17, every {0} in the template becomes 4 and
                        // every {1} becomes 17. The path parts come from the request, not from the
                        // row.
                        employee.Image = img != "" ? string.Format(Common.Common.EmployeeImageGetPath, request.CompanyId, request.DealerId) + img : "";
                        employee.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Employees.Add(employee);
                    }
                }

                if (ds.Tables.Count > 14 && ds.Tables[14].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[14].Rows)
                    {
                        var finance_mode = new M_FinanceMode();
                        finance_mode.Id = Db.ToInteger(dr["mst_finance_mode_id"]);
                        finance_mode.Code = Db.ToString(dr["code"]);
                        // The finance mode's Name is read from the description column; this
                        // mapping reads no name column. Code still comes from code, so the client
                        // sees the description text where other masters show a name.
                        finance_mode.Name = Db.ToString(dr["description"]);
                        finance_mode.IsActive = Db.ToString(dr["is_active"]);
                        response_data.FinanceModes.Add(finance_mode);
                    }
                }

                if (ds.Tables.Count > 15 && ds.Tables[15].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[15].Rows)
                    {
                        // Finance institutions point to a finance mode through FinanceModeId, and
                        // schemes in table 16 point to an institution through
                        // FinanceInstitutionId. Table 17 then links schemes to villages. Together
                        // they form the chain mode, institution, scheme, village, which the client
                        // can walk by id.
                        var finance_institution = new M_FinanceInstitution();
                        finance_institution.Id = Db.ToInteger(dr["mst_finance_institution_id"]);
                        finance_institution.FinanceModeId = Db.ToInteger(dr["mst_finance_mode_id"]);
                        finance_institution.Code = Db.ToString(dr["code"]);
                        finance_institution.Name = Db.ToString(dr["name"]);
                        finance_institution.Description = Db.ToString(dr["description"]);
                        finance_institution.IsActive = Db.ToString(dr["is_active"]);
                        response_data.FinanceInstitutions.Add(finance_institution);
                    }
                }

                if (ds.Tables.Count > 16 && ds.Tables[16].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[16].Rows)
                    {
                        var scheme = new M_FinanceScheme();
                        scheme.Id = Db.ToInteger(dr["mst_financial_scheme_id"]);
                        scheme.FinanceInstitutionId = Db.ToInteger(dr["mst_finance_institution_id"]);
                        scheme.Code = Db.ToString(dr["code"]);
                        scheme.Name = Db.ToString(dr["name"]);
                        scheme.IsActive = Db.ToString(dr["is_active"]);
                        response_data.FinanceSchemes.Add(scheme);
                    }
                }

                if (ds.Tables.Count > 17 && ds.Tables[17].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[17].Rows)
                    {
                        // The variable name scheme is reused, but this block builds
                        // M_FinanceSchemeVillage link rows. Each holds its own id plus a village
                        // id and a scheme id, with no code or name. A scheme offered in several
                        // villages therefore appears once in table 16 and once per village here.
                        var scheme = new M_FinanceSchemeVillage();
                        scheme.Id = Db.ToInteger(dr["mst_financial_scheme_village_id"]);
                        scheme.VillageId = Db.ToInteger(dr["mst_village_id"]);
                        scheme.FinanceSchemeId = Db.ToInteger(dr["mst_financial_scheme_id"]);
                        scheme.IsActive = Db.ToString(dr["is_active"]);
                        response_data.FinanceSchemeVillages.Add(scheme);
                    }
                }

                if (ds.Tables.Count > 18 && ds.Tables[18].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[18].Rows)
                    {
                        // ID types carry both a name and a separate description, each copied as
                        // text, plus the usual id, code and activity flag.
                        var id_type = new M_IDType();
                        id_type.Id = Db.ToInteger(dr["mst_id_type_id"]);
                        id_type.Code = Db.ToString(dr["code"]);
                        id_type.Name = Db.ToString(dr["name"]);
                        id_type.Description = Db.ToString(dr["description"]);
                        id_type.IsActive = Db.ToString(dr["is_active"]);
                        response_data.IDTypes.Add(id_type);
                    }
                }

                if (ds.Tables.Count > 19 && ds.Tables[19].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[19].Rows)
                    {
                        var item_classification = new M_ItemClassification();
                        item_classification.Id = Db.ToInteger(dr["mst_item_classification_id"]);
                        item_classification.Code = Db.ToString(dr["code"]);
                        item_classification.Name = Db.ToString(dr["name"]);
                        item_classification.IsActive = Db.ToString(dr["is_active"]);
                        response_data.ItemClassifications.Add(item_classification);
                    }
                }

                if (ds.Tables.Count > 20 && ds.Tables[20].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[20].Rows)
                    {
                        // Material rows are the widest mapping in this method. ndp, sellprice, mrp
                        // and tax_percent go through Db.ToDecimal, while stock, min_order_qty and
                        // min_stock_qty go through Db.ToInteger. ModelId and Materialtype_Id use
                        // the same column names as the ids of table 0 and table 21. SupplyLineId
                        // uses supply_line_id, while table 52 keys supply lines by
                        // mst_supply_line_id. ClassificationId is taken from the group_id column.
                        var material = new M_Material();
                        material.Id = Db.ToInteger(dr["mst_material_id"]);
                        material.Materialtype_Id = Db.ToInteger(dr["mst_materialtype_id"]);
                        material.ModelId = Db.ToInteger(dr["mst_model_id"]);
                        material.ClassificationId = Db.ToInteger(dr["group_id"]);
                        material.Code = Db.ToString(dr["code"]);
                        material.Name = Db.ToString(dr["name"]);
                        material.Description = Db.ToString(dr["description"]);
                        material.IsActive = Db.ToString(dr["is_active"]);
                        material.SupplyLineId = Db.ToInteger(dr["supply_line_id"]);
                        material.NDP = Db.ToDecimal(dr["ndp"]);
                        material.SellPrice = Db.ToDecimal(dr["sellprice"]);
                        material.MRP = Db.ToDecimal(dr["mrp"]);
                        material.Stock = Db.ToInteger(dr["stock"]);
                        material.SupplierName = Db.ToString(dr["supplier_name"]);
                        material.HSNCode = Db.ToString(dr["hsn_code"]);
                        material.TaxPercent = Db.ToDecimal(dr["tax_percent"]);
                        material.MinOrderQty = Db.ToInteger(dr["min_order_qty"]);
                        material.MinStockQty = Db.ToInteger(dr["min_stock_qty"]);
                        response_data.Materials.Add(material);
                    }
                }

                if (ds.Tables.Count > 21 && ds.Tables[21].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[21].Rows)
                    {
                        // Material types give the Materialtype_Id values on materials a code, name
                        // and description to resolve to.
                        var mtype = new M_MaterialType();
                        mtype.Id = Db.ToInteger(dr["mst_materialtype_id"]);
                        mtype.Code = Db.ToString(dr["code"]);
                        mtype.Name = Db.ToString(dr["name"]);
                        mtype.Description = Db.ToString(dr["description"]);
                        mtype.IsActive = Db.ToString(dr["is_active"]);
                        response_data.MaterialTypes.Add(mtype);
                    }
                }

                if (ds.Tables.Count > 22 && ds.Tables[22].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[22].Rows)
                    {
                        // Documents read their code and name from doc_code and doc_name instead of
                        // the plain code and name columns used by most masters. A column rename in
                        // the procedure therefore has to be matched here specifically.
                        var repo = new M_Document();
                        repo.Id = Db.ToInteger(dr["adm_document_id"]);
                        repo.Code = Db.ToString(dr["doc_code"]);
                        repo.Name = Db.ToString(dr["doc_name"]);
                        repo.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Documents.Add(repo);
                    }
                }

                if (ds.Tables.Count > 23 && ds.Tables[23].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[23].Rows)
                    {
                        // Installers take their Id from employee_id, the same column employees and
                        // mechanics use. An installer and the matching employee row from table 13
                        // therefore share one id value while sitting in different lists.
                        var installer = new M_Installer();
                        installer.Id = Db.ToInteger(dr["employee_id"]);
                        installer.DesignationId = Db.ToInteger(dr["designation_id"]);
                        installer.Code = Db.ToString(dr["code"]);
                        installer.Name = Db.ToString(dr["name"]);
                        installer.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Installers.Add(installer);
                    }
                }

                if (ds.Tables.Count > 24 && ds.Tables[24].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[24].Rows)
                    {
                        // Delivery checklist items are keyed by mst_delivery_checklist_id and
                        // carry no sequence field, so the client receives them in whatever row
                        // order the procedure returns.
                        var checklist = new M_Checklist();
                        checklist.Id = Db.ToInteger(dr["mst_delivery_checklist_id"]);
                        checklist.Code = Db.ToString(dr["code"]);
                        checklist.Name = Db.ToString(dr["name"]);
                        checklist.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Checklists.Add(checklist);
                    }
                }

                if (ds.Tables.Count > 25 && ds.Tables[25].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[25].Rows)
                    {
                        // Tax rows keep pa_type as text and pa_value as a decimal, with Name taken
                        // from the description column. This method does not interpret pa_type; how
                        // pa_value is applied is left to whatever reads the Taxes list.
                        var tax = new M_Tax();
                        tax.Id = Db.ToInteger(dr["tax_id"]);
                        tax.pa_type = Db.ToString(dr["pa_type"]);
                        tax.pa_value = Db.ToDecimal(dr["pa_value"]);
                        tax.Name = Db.ToString(dr["description"]);
                        tax.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Taxes.Add(tax);
                    }
                }

                if (ds.Tables.Count > 26 && ds.Tables[26].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[26].Rows)
                    {
                        // Dealer Name is filled from owner_name, and village and district arrive
                        // as names, not ids. Dealer rows therefore cannot be joined to the village
                        // and district tables by id from this data alone. Contact, TIN and GST
                        // numbers are all kept as text.
                        var dealer = new M_DealerMst();
                        dealer.Id = Db.ToInteger(dr["adm_dealer_id"]);
                        dealer.Code = Db.ToString(dr["code"]);
                        dealer.Name = Db.ToString(dr["owner_name"]);
                        dealer.VillageName = Db.ToString(dr["villagename"]);
                        dealer.DistrictName = Db.ToString(dr["districtname"]);
                        dealer.ContactNumber = Db.ToString(dr["contact_no"]);
                        dealer.TINNumber = Db.ToString(dr["tinnumber"]);
                        dealer.GSTNumber = Db.ToString(dr["gstnumber"]);
                        dealer.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Dealers.Add(dealer);
                    }
                }

                if (ds.Tables.Count > 27 && ds.Tables[27].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[27].Rows)
                    {
                        // Tables 27 to 29 and several later ones share the ref_list_id,
                        // ref_list_code and ref_list_name shape. The list a row lands in depends
                        // only on its table's position, not on any type column in the row, so the
                        // procedure alone decides which reference list goes where.
                        var sltp = new M_Sales_Reference_Type();
                        sltp.Id = Db.ToInteger(dr["ref_list_id"]);
                        sltp.Code = Db.ToString(dr["ref_list_code"]);
                        sltp.Name = Db.ToString(dr["ref_list_name"]);
                        sltp.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SalesReferenceTypes.Add(sltp);
                    }
                }

                if (ds.Tables.Count > 28 && ds.Tables[28].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[28].Rows)
                    {
                        // Receipt types use the same three ref_list columns as the reference types
                        // just above, with a different model class. Swapping these two result sets
                        // in the procedure would pass silently and fill each list with the other's
                        // rows.
                        var sltp = new M_Sales_Receipt_Type();
                        sltp.Id = Db.ToInteger(dr["ref_list_id"]);
                        sltp.Code = Db.ToString(dr["ref_list_code"]);
                        sltp.Name = Db.ToString(dr["ref_list_name"]);
                        sltp.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SalesReceiptTypes.Add(sltp);
                    }
                }

                if (ds.Tables.Count > 29 && ds.Tables[29].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[29].Rows)
                    {
                        // M_Payment_Mode is used here and again for table 43, which fills
                        // SalesTermPaymentModes. The two lists share a type but come from separate
                        // result sets, so an id can mean different things in each.
                        var pmtp = new M_Payment_Mode();
                        pmtp.Id = Db.ToInteger(dr["ref_list_id"]);
                        pmtp.Code = Db.ToString(dr["ref_list_code"]);
                        pmtp.Name = Db.ToString(dr["ref_list_name"]);
                        pmtp.IsActive = Db.ToString(dr["is_active"]);
                        response_data.PaymentModes.Add(pmtp);
                    }
                }

                if (ds.Tables.Count > 30 && ds.Tables[30].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[30].Rows)
                    {
                        // Modules use adm_module_id, the admin-prefixed id, and otherwise map like
                        // the other code and name masters.
                        var md = new M_Module();
                        md.Id = Db.ToInteger(dr["adm_module_id"]);
                        md.Code = Db.ToString(dr["code"]);
                        md.Name = Db.ToString(dr["name"]);
                        md.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Modules.Add(md);
                    }
                }

                if (ds.Tables.Count > 31 && ds.Tables[31].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[31].Rows)
                    {
                        // Spares invoice categories and the invoice types in table 32 are both
                        // ref_list shaped; only their position separates them.
                        var sic = new M_Spares_Invoice_Category();
                        sic.Id = Db.ToInteger(dr["ref_list_id"]);
                        sic.Code = Db.ToString(dr["ref_list_code"]);
                        sic.Name = Db.ToString(dr["ref_list_name"]);
                        sic.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SparesInvoiceCategories.Add(sic);
                    }
                }

                if (ds.Tables.Count > 32 && ds.Tables[32].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[32].Rows)
                    {
                        var sit = new M_Spares_Invoice_Type();
                        sit.Id = Db.ToInteger(dr["ref_list_id"]);
                        sit.Code = Db.ToString(dr["ref_list_code"]);
                        sit.Name = Db.ToString(dr["ref_list_name"]);
                        sit.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SparesInvoiceTypes.Add(sit);
                    }
                }

                if (ds.Tables.Count > 33 && ds.Tables[33].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[33].Rows)
                    {
                        // Job types carry both a name and a description. Service types in table 35
                        // point back to them through JobTypeId, and the machinery job types in
                        // table 85 use the same mapping into a separate list.
                        var js = new M_Job_Type();
                        js.Id = Db.ToInteger(dr["mst_job_type_id"]);
                        js.Code = Db.ToString(dr["code"]);
                        js.Description = Db.ToString(dr["description"]);
                        js.Name = Db.ToString(dr["name"]);
                        js.IsActive = Db.ToString(dr["is_active"]);
                        response_data.JobTypes.Add(js);
                    }
                }

                if (ds.Tables.Count > 34 && ds.Tables[34].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[34].Rows)
                    {
                        var jd = new M_Job_Description();
                        // Job descriptions link to a complaint group through
                        // mst_complaint_group_id and carry Minutes as an integer and
                        // ScheduleAmount as a decimal. Rows from table 95 are later added to this
                        // same JobDescriptions list, while table 100 feeds
                        // MachineryJobDescriptions.
                        jd.Id = Db.ToInteger(dr["mst_job_description_id"]);
                        jd.ComplaintGroupId = Db.ToInteger(dr["mst_complaint_group_id"]);
                        jd.Code = Db.ToString(dr["code"]);
                        jd.Description = Db.ToString(dr["description"]);
                        jd.Minutes = Db.ToInteger(dr["minutes"]);
                        jd.ScheduleAmount = Db.ToDecimal(dr["scheduleamount"]);
                        jd.IsActive = Db.ToString(dr["is_active"]);
                        response_data.JobDescriptions.Add(jd);
                    }
                }

                if (ds.Tables.Count > 35 && ds.Tables[35].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[35].Rows)
                    {
                        var st = new M_Service_Type();
                        // Service types link to job types through the job_type_id column, not an
                        // mst_ prefixed name, and sub-types in table 36 link back to them through
                        // mst_service_type_id.
                        st.Id = Db.ToInteger(dr["mst_service_type_id"]);
                        st.JobTypeId = Db.ToInteger(dr["job_type_id"]);
                        st.Code = Db.ToString(dr["code"]);
                        st.Name = Db.ToString(dr["name"]);
                        st.IsActive = Db.ToString(dr["is_active"]);
                        response_data.ServiceTypes.Add(st);
                    }
                }

                if (ds.Tables.Count > 36 && ds.Tables[36].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[36].Rows)
                    {
                        var sst = new M_Service_Sub_Type();
                        // Service sub-types tie a service type to a model and an hour band from
                        // from_hours to to_hours, both integers. WarrantyType is read in this
                        // block only; the machinery copy in table 87 maps the other columns but
                        // not WarrantyType, so machinery sub-types keep their initial value for
                        // it.
                        sst.Id = Db.ToInteger(dr["mst_service_subtype_id"]);
                        sst.ServiceTypeId = Db.ToInteger(dr["mst_service_type_id"]);
                        sst.ModelId = Db.ToInteger(dr["model_id"]);
                        sst.FromHours = Db.ToInteger(dr["from_hours"]);
                        sst.ToHours = Db.ToInteger(dr["to_hours"]);
                        sst.Code = Db.ToString(dr["code"]);
                        sst.Description = Db.ToString(dr["description"]);
                        sst.IsActive = Db.ToString(dr["is_active"]);
                        sst.WarrantyType = Db.ToString(dr["WarrantyType"]);
                        response_data.ServiceSubTypes.Add(sst);
                    }
                }

                if (ds.Tables.Count > 37 && ds.Tables[37].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[37].Rows)
                    {
                        var sb = new M_Branch();
                        // Branches carry both a type id and a type name, and district and city as
                        // text names rather than ids.
                        sb.Id = Db.ToInteger(dr["adm_dealer_branch_id"]);
                        sb.Code = Db.ToString(dr["code"]);
                        sb.Name = Db.ToString(dr["name"]);
                        sb.TypeId = Db.ToInteger(dr["branch_type_id"]);
                        sb.TypeName = Db.ToString(dr["branch_type_name"]);
                        sb.District = Db.ToString(dr["district"]);
                        sb.City = Db.ToString(dr["city"]);
                        sb.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Branches.Add(sb);
                    }
                }

                if (ds.Tables.Count > 38 && ds.Tables[38].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[38].Rows)
                    {
                        // Fuel tank levels are a plain ref_list reference; the values are only
                        // labels, and no numeric level is parsed from them.
                        var sf = new M_FuelTankLevel();
                        sf.Id = Db.ToInteger(dr["ref_list_id"]);
                        sf.Code = Db.ToString(dr["ref_list_code"]);
                        sf.Name = Db.ToString(dr["ref_list_name"]);
                        sf.IsActive = Db.ToString(dr["is_active"]);
                        response_data.FuelTankLevels.Add(sf);
                    }
                }

                if (ds.Tables.Count > 39 && ds.Tables[39].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[39].Rows)
                    {
                        // Operation-at-failure options use the ref_list shape. Table 88 fills a
                        // separate machinery list with the same type and columns.
                        var oaf = new M_OperationAtTimeFailure();
                        oaf.Id = Db.ToInteger(dr["ref_list_id"]);
                        oaf.Code = Db.ToString(dr["ref_list_code"]);
                        oaf.Name = Db.ToString(dr["ref_list_name"]);
                        oaf.IsActive = Db.ToString(dr["is_active"]);
                        response_data.OperationAtTimeFailure.Add(oaf);
                    }
                }

                if (ds.Tables.Count > 40 && ds.Tables[40].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[40].Rows)
                    {
                        // Complaint groups carry only an id, a name and a flag here. The
                        // complaints in table 41 point to them through ComplaintGroupId taken from
                        // cust_complaint_group_id, and their Name comes from compl_description.
                        var cgroup = new M_Complaint_Group();
                        cgroup.Id = Db.ToInteger(dr["mst_cust_complaint_group_id"]);
                        cgroup.Name = Db.ToString(dr["name"]);
                        cgroup.IsActive = Db.ToString(dr["is_active"]);
                        response_data.ComplaintGroups.Add(cgroup);
                    }
                }

                if (ds.Tables.Count > 41 && ds.Tables[41].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[41].Rows)
                    {
                        var comp = new M_Complaint();
                        comp.Id = Db.ToInteger(dr["mst_cust_complaint_id"]);
                        comp.ComplaintGroupId = Db.ToInteger(dr["cust_complaint_group_id"]);
                        comp.Name = Db.ToString(dr["compl_description"]);
                        comp.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Complaints.Add(comp);
                    }
                }

                if (ds.Tables.Count > 42 && ds.Tables[42].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[42].Rows)
                    {
                        // Job statuses and the spare order types in table 51 both key on
                        // mst_general_id. Their ids come from one shared id column name, but they
                        // sit in separate lists, so each list must be read on its own.
                        var status = new M_JobStatus();
                        status.Id = Db.ToInteger(dr["mst_general_id"]);
                        status.Code = Db.ToString(dr["code"]);
                        status.Name = Db.ToString(dr["name"]);
                        status.IsActive = Db.ToString(dr["is_active"]);
                        response_data.JobStatus.Add(status);
                    }
                }

                if (ds.Tables.Count > 43 && ds.Tables[43].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[43].Rows)
                    {
                        var pmtp = new M_Payment_Mode();
                        pmtp.Id = Db.ToInteger(dr["ref_list_id"]);
                        pmtp.Code = Db.ToString(dr["ref_list_code"]);
                        pmtp.Name = Db.ToString(dr["ref_list_name"]);
                        pmtp.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SalesTermPaymentModes.Add(pmtp);
                    }
                }

                // fetch pending sync count
                if (ds.Tables.Count > 44 && ds.Tables[44].Rows.Count > 0)
                {
                    // Table 44 is a single summary row: only Rows[0] is read, and any further rows
                    // are ignored. The last_sync_time column goes through Db.ToString, so Date
                    // holds text in whatever form that conversion produces, not a DateTime value.
                    DataRow dr = ds.Tables[44].Rows[0];
                    response_data.Enquiry = Db.ToInteger(dr["enquiry_count"]);
                    response_data.Delivery = Db.ToInteger(dr["delivery_count"]);
                    response_data.Date = Db.ToString(dr["last_sync_time"]);
                }

                if (ds.Tables.Count > 45 && ds.Tables[45].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[45].Rows)
                    {
                        // OE groups come first, and the makes in table 46 point to them through
                        // GroupId read from group_id, so a make can be grouped on the client by
                        // matching that id.
                        M_OE_Group group = new M_OE_Group();
                        group.Id = Db.ToInteger(dr["mst_oe_make_group_id"]);
                        group.Name = Db.ToString(dr["name"]);
                        group.IsActive = Db.ToString(dr["is_active"]);
                        response_data.OEGroups.Add(group);
                    }
                }

                if (ds.Tables.Count > 46 && ds.Tables[46].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[46].Rows)
                    {
                        M_OE_Make make = new M_OE_Make();
                        make.Id = Db.ToInteger(dr["mst_oe_make_id"]);
                        make.Name = Db.ToString(dr["name"]);
                        make.GroupId = Db.ToInteger(dr["group_id"]);
                        make.IsActive = Db.ToString(dr["is_active"]);
                        response_data.OEMakes.Add(make);
                    }
                }

                if (ds.Tables.Count > 47 && ds.Tables[47].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[47].Rows)
                    {
                        // Tyre types and the sizes in table 48 each carry a tyre_position text.
                        // That shared text is the only field linking a size to a type in this
                        // data.
                        M_Tyre_Type tyreType = new M_Tyre_Type();
                        tyreType.Id = Db.ToInteger(dr["mst_tyre_type_id"]);
                        tyreType.Name = Db.ToString(dr["tyre_type"]);
                        tyreType.Position = Db.ToString(dr["tyre_position"]);
                        tyreType.IsActive = Db.ToString(dr["is_active"]);
                        response_data.TyreTypes.Add(tyreType);
                    }
                }

                if (ds.Tables.Count > 48 && ds.Tables[48].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[48].Rows)
                    {
                        M_Tyre_Size tyreSize = new M_Tyre_Size();
                        tyreSize.Id = Db.ToInteger(dr["mst_tyre_size_id"]);
                        tyreSize.Size = Db.ToString(dr["tyre_size"]);
                        tyreSize.Position = Db.ToString(dr["tyre_position"]);
                        tyreSize.IsActive = Db.ToString(dr["is_active"]);
                        response_data.TyreSizes.Add(tyreSize);
                    }
                }

                if (ds.Tables.Count > 49 && ds.Tables[49].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[49].Rows)
                    {
                        // Transports here use code and name with an mst_ id, while the GRN
                        // categories in table 50 use the ref_list shape; both feed tractor
                        // receiving lists.
                        var transport = new M_Transport_Tractor_Recieving();
                        transport.Id = Db.ToInteger(dr["mst_transport_id"]);
                        transport.Code = Db.ToString(dr["code"]);
                        transport.Name = Db.ToString(dr["name"]);
                        transport.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Transports.Add(transport);
                    }
                }

                if (ds.Tables.Count > 50 && ds.Tables[50].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[50].Rows)
                    {
                        var grnCategory = new M_GRNCategory_Tractor_Recieving();
                        grnCategory.Id = Db.ToInteger(dr["ref_list_id"]);
                        grnCategory.Code = Db.ToString(dr["ref_list_code"]);
                        grnCategory.Name = Db.ToString(dr["ref_list_name"]);
                        grnCategory.IsActive = Db.ToString(dr["is_active"]);
                        response_data.GRNCategories.Add(grnCategory);
                    }
                }

                if (ds.Tables.Count > 51 && ds.Tables[51].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[51].Rows)
                    {
                        var orderType = new M_Spare_Order_Type();
                        orderType.Id = Db.ToInteger(dr["mst_general_id"]);
                        orderType.Code = Db.ToString(dr["code"]);
                        orderType.Name = Db.ToString(dr["name"]);
                        orderType.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SpareOrderTypes.Add(orderType);
                    }
                }

                if (ds.Tables.Count > 52 && ds.Tables[52].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[52].Rows)
                    {
                        // Supply lines are keyed by mst_supply_line_id; materials in table 20
                        // carry a SupplyLineId read from a supply_line_id column.
                        var supplyLine = new M_Spare_Supply_Line();
                        supplyLine.Id = Db.ToInteger(dr["mst_supply_line_id"]);
                        supplyLine.Code = Db.ToString(dr["code"]);
                        supplyLine.Name = Db.ToString(dr["name"]);
                        supplyLine.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SpareSupplyLines.Add(supplyLine);
                    }
                }

                if (ds.Tables.Count > 53 && ds.Tables[53].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[53].Rows)
                    {
                        var transportOption = new M_Spare_Transport_Option();
                        transportOption.Id = Db.ToInteger(dr["ref_list_id"]);
                        transportOption.Code = Db.ToString(dr["ref_list_code"]);
                        transportOption.Name = Db.ToString(dr["ref_list_name"]);
                        transportOption.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SpareTransportOptions.Add(transportOption);
                    }
                }

                if (ds.Tables.Count > 54 && ds.Tables[54].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[54].Rows)
                    {
                        // M_PDI_Checklist here resolves to the Service namespace type through the
                        // using alias at the top. An alias takes precedence over any same-named
                        // type brought in by the other using directives. The same applies to
                        // M_Readiness_Checklist in table 57.
                        var pdiChecklist = new M_PDI_Checklist();
                        pdiChecklist.Id = Db.ToInteger(dr["mst_pdi_checklist_id"]);
                        pdiChecklist.Code = Db.ToString(dr["code"]);
                        pdiChecklist.Name = Db.ToString(dr["name"]);
                        pdiChecklist.IsActive = Db.ToString(dr["is_active"]);
                        response_data.ServicePDICheckList.Add(pdiChecklist);
                    }
                }

                if (ds.Tables.Count > 55 && ds.Tables[55].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[55].Rows)
                    {
                        // Service classifications add an IsOutside flag, kept as text from
                        // is_outside. Table 99 fills a machinery list with the same mapping.
                        var classification = new M_Service_Classification();
                        classification.Id = Db.ToInteger(dr["ref_list_id"]);
                        classification.Code = Db.ToString(dr["ref_list_code"]);
                        classification.Name = Db.ToString(dr["ref_list_name"]);
                        classification.IsActive = Db.ToString(dr["is_active"]);
                        classification.IsOutside = Db.ToString(dr["is_outside"]);
                        response_data.ServiceClassifications.Add(classification);
                    }
                }

                if (ds.Tables.Count > 56 && ds.Tables[56].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[56].Rows)
                    {
                        // Spare suppliers are keyed by mst_vendor_id. The FM copy in table 104
                        // maps the same columns into SpareSuppliersFM.
                        var supplier = new M_Spare_Supplier();
                        supplier.Id = Db.ToInteger(dr["mst_vendor_id"]);
                        supplier.Code = Db.ToString(dr["code"]);
                        supplier.Name = Db.ToString(dr["name"]);
                        supplier.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SpareSuppliers.Add(supplier);
                    }
                }

                if (ds.Tables.Count > 57 && ds.Tables[57].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[57].Rows)
                    {
                        var readinessChecklist = new M_Readiness_Checklist();
                        readinessChecklist.Id = Db.ToInteger(dr["mst_readiness_checklist_id"]);
                        readinessChecklist.Code = Db.ToString(dr["code"]);
                        readinessChecklist.Name = Db.ToString(dr["name"]);
                        readinessChecklist.IsActive = Db.ToString(dr["is_active"]);
                        response_data.ServiceReadinessCheckList.Add(readinessChecklist);
                    }
                }

                if (ds.Tables.Count > 58 && ds.Tables[58].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[58].Rows)
                    {
                        // Bays carry a short name next to the full name, each copied as text.
                        var bay = new M_Bay_Number();
                        bay.Id = Db.ToInteger(dr["mst_bay_id"]);
                        bay.Code = Db.ToString(dr["code"]);
                        bay.Name = Db.ToString(dr["name"]);
                        bay.ShortName = Db.ToString(dr["short_name"]);
                        bay.IsActive = Db.ToString(dr["is_active"]);
                        response_data.BayNumbers.Add(bay);
                    }
                }

                if (ds.Tables.Count > 59 && ds.Tables[59].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[59].Rows)
                    {
                        // Mechanics take their Id from employee_id like employees and installers,
                        // and carry code, name, designation and phone.
                        var mechanic = new M_Mechanic();
                        mechanic.Id = Db.ToInteger(dr["employee_id"]);
                        mechanic.Code = Db.ToString(dr["code"]);
                        mechanic.Name = Db.ToString(dr["name"]);
                        mechanic.DesignationId = Db.ToInteger(dr["designation_id"]);
                        mechanic.Phone = Db.ToString(dr["phone"]);
                        img = Db.ToString(dr["image_name"]);
                        mechanic.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Mechanics.Add(mechanic);
                    }
                }

                if (ds.Tables.Count > 60 && ds.Tables[60].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[60].Rows)
                    {
                        // Each general checklist item keeps its Sequence as an integer. The list
                        // is filled in row order and not sorted by Sequence here, so ordering by
                        // Sequence is up to the client.
                        var generalChecklist = new M_General_Checklist();
                        generalChecklist.Id = Db.ToInteger(dr["mst_general_checklist_id"]);
                        generalChecklist.Code = Db.ToString(dr["code"]);
                        generalChecklist.Name = Db.ToString(dr["name"]);
                        generalChecklist.Sequence = Db.ToInteger(dr["sequence"]);
                        generalChecklist.IsActive = Db.ToString(dr["is_active"]);
                        response_data.GeneralChecklist.Add(generalChecklist);
                    }
                }

                if (ds.Tables.Count > 61 && ds.Tables[61].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[61].Rows)
                    {
                        // Sublet rows carry an address, pincode and phone as text plus a
                        // VillageId, and keep IS_OE and Type as text flags. Table 96 fills
                        // SubletMachinery with the identical mapping.
                        var sublet = new M_Sublet();
                        sublet.Id = Db.ToInteger(dr["mst_sublet_id"]);
                        sublet.Code = Db.ToString(dr["code"]);
                        sublet.Name = Db.ToString(dr["name"]);
                        sublet.IS_OE = Db.ToString(dr["is_oe"]);
                        sublet.Type = Db.ToString(dr["type"]);
                        sublet.Address1 = Db.ToString(dr["address1"]);
                        sublet.VillageId = Db.ToInteger(dr["mst_village_id"]);
                        sublet.Pincode = Db.ToString(dr["pincode"]);
                        sublet.Phone = Db.ToString(dr["phone"]);
                        sublet.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Sublet.Add(sublet);
                    }
                }

                if (ds.Tables.Count > 62 && ds.Tables[62].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[62].Rows)
                    {
                        // Labour rows carry Hours as an integer, TaxPercent as a decimal and a SAC
                        // code. IsLocal comes from the local_flag column and IsFixed from
                        // is_fixed, both as text. Tables 94 and 107 repeat this exact mapping into
                        // LabourMachinery and LabourFM.
                        var labour = new M_Labour();
                        labour.Id = Db.ToInteger(dr["mst_labour_id"]);
                        labour.Code = Db.ToString(dr["code"]);
                        labour.Name = Db.ToString(dr["name"]);
                        labour.Hours = Db.ToInteger(dr["hours"]);
                        labour.SACCode = Db.ToString(dr["sac_code"]);
                        labour.TaxPercent = Db.ToDecimal(dr["tax_percent"]);
                        labour.IsLocal = Db.ToString(dr["local_flag"]);
                        labour.IsActive = Db.ToString(dr["is_active"]);
                        labour.IsFixed = Db.ToString(dr["is_fixed"]);
                        response_data.Labour.Add(labour);
                    }
                }

                if (ds.Tables.Count > 63 && ds.Tables[63].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[63].Rows)
                    {
                        var delayReason = new M_Delay_Reason();
                        delayReason.Id = Db.ToInteger(dr["ref_list_id"]);
                        delayReason.Code = Db.ToString(dr["ref_list_code"]);
                        delayReason.Name = Db.ToString(dr["ref_list_name"]);
                        delayReason.IsActive = Db.ToString(dr["is_active"]);
                        response_data.DelayReason.Add(delayReason);
                    }
                }

                if (ds.Tables.Count > 64 && ds.Tables[64].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[64].Rows)
                    {
                        // Bill types fill BillToId, BillToCode and BillToName rather than the Id,
                        // Code and Name used by most masters, plus a separate BillTypeName.
                        var billType = new M_Bill_Type();
                        billType.BillToId = Db.ToInteger(dr["mst_bill_to_id"]);
                        billType.BillToCode = Db.ToString(dr["code"]);
                        billType.BillToName = Db.ToString(dr["name"]);
                        billType.BillTypeName = Db.ToString(dr["bill_type_name"]);
                        billType.IsActive = Db.ToString(dr["is_active"]);
                        response_data.BillTypes.Add(billType);
                    }
                }

                if (ds.Tables.Count > 65 && ds.Tables[65].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[65].Rows)
                    {
                        // Charge categories read ref_id, ref_code and ref_name, a shorter column
                        // set than the ref_list tables. The sub-categories in table 66 point back
                        // to them through CatId.
                        var chargeCategory = new M_Service_Invoice_Charge_Category();
                        chargeCategory.Id = Db.ToInteger(dr["ref_id"]);
                        chargeCategory.Code = Db.ToString(dr["ref_code"]);
                        chargeCategory.Name = Db.ToString(dr["ref_name"]);
                        chargeCategory.IsActive = Db.ToString(dr["is_active"]);
                        response_data.ServiceChargeCategories.Add(chargeCategory);
                    }
                }

                if (ds.Tables.Count > 66 && ds.Tables[66].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[66].Rows)
                    {
                        // Each sub-category has its own id from mst_other_charges_id, a parent
                        // category id CatId matching the ref_id of table 65, and a separate
                        // SubCatId. IsNegative is kept as the text form of is_negative, so the
                        // reader of the list decides how to interpret it.
                        var chargeSubCategory = new M_Service_Invoice_Charge_Sub_Category();
                        chargeSubCategory.Id = Db.ToInteger(dr["mst_other_charges_id"]);
                        chargeSubCategory.CatId = Db.ToInteger(dr["ref_id"]);
                        chargeSubCategory.SubCatId = Db.ToInteger(dr["subcategory_id"]);
                        chargeSubCategory.Code = Db.ToString(dr["code"]);
                        chargeSubCategory.Name = Db.ToString(dr["name"]);
                        chargeSubCategory.IsActive = Db.ToString(dr["is_active"]);
                        chargeSubCategory.IsNegative = Db.ToString(dr["is_negative"]);
                        response_data.ServiceChargeSubCategories.Add(chargeSubCategory);
                    }
                }

                if (ds.Tables.Count > 67 && ds.Tables[67].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[67].Rows)
                    {
                        var invoiceType = new M_Service_Invoice_Type();
                        invoiceType.Id = Db.ToInteger(dr["ref_list_id"]);
                        invoiceType.Code = Db.ToString(dr["ref_list_code"]);
                        invoiceType.Name = Db.ToString(dr["ref_list_name"]);
                        invoiceType.IsActive = Db.ToString(dr["is_active"]);
                        response_data.ServiceInvoiceTypes.Add(invoiceType);
                    }
                }

                if (ds.Tables.Count > 68 && ds.Tables[68].Rows.Count > 0)
                {
                    // Table 68 is another single-row settings table, and only its first row is
                    // read. When it is missing or empty, only SpareMRPPwd gets a value, the empty
                    // string. ServiceDueDays and ServiceDueHours keep the response's initial
                    // values.
                    DataRow dr = ds.Tables[68].Rows[0];
                    response_data.SpareMRPPwd = Db.ToString(dr["spare_mrp_pwd"]);
                    response_data.ServiceDueDays = Db.ToInteger(dr["service_due_days"]);
                    response_data.ServiceDueHours = Db.ToInteger(dr["service_due_hours"]);
                }
                else
                {
                    response_data.SpareMRPPwd = "";
                }

                if (ds.Tables.Count > 69 && ds.Tables[69].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[69].Rows)
                    {
                        var ac = new M_Actual_Complaint();
                        // Actual complaints link to complaint groups through
                        // cust_complaint_group_id. The observations in table 70 link to them
                        // through ActualComplaintId, giving the chain group, actual complaint,
                        // observation.
                        ac.Id = Db.ToInteger(dr["mst_actual_complaint_id"]);
                        ac.ComplaintGroupId = Db.ToInteger(dr["cust_complaint_group_id"]);
                        ac.ActualComplaint = Db.ToString(dr["actual_complaint"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.ActualComplaints.Add(ac);
                    }
                }

                if (ds.Tables.Count > 70 && ds.Tables[70].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[70].Rows)
                    {
                        var ac = new M_Observation();
                        ac.Id = Db.ToInteger(dr["mst_observation_id"]);
                        ac.ActualComplaintId = Db.ToInteger(dr["actual_complaint_id"]);
                        ac.Observation = Db.ToString(dr["observation"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.Observations.Add(ac);
                    }
                }

                if (ds.Tables.Count > 71 && ds.Tables[71].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[71].Rows)
                    {
                        var ac = new M_Customer_Type();
                        ac.Id = Db.ToInteger(dr["mst_customer_type_id"]);
                        // Customer type Code is read with Db.ToInteger, unlike most Code fields in
                        // this method, which are text. Dealer loyalty in table 72 reads its Code
                        // the same way, so these two lists expose numeric codes.
                        ac.Code = Db.ToInteger(dr["code"]);
                        ac.Name = Db.ToString(dr["name"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.CustomerTypes.Add(ac);
                    }
                }

                if (ds.Tables.Count > 72 && ds.Tables[72].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[72].Rows)
                    {
                        // Each loyalty row defines a band from MinValue to MaxValue, both
                        // decimals, with a discount type kept as text and a decimal discount
                        // value. This method does not check that bands are ordered or
                        // non-overlapping.
                        var ac = new M_Dealer_Loyalty();
                        ac.Id = Db.ToInteger(dr["mst_dealer_loyalty_id"]);
                        ac.Code = Db.ToInteger(dr["code"]);
                        ac.Name = Db.ToString(dr["name"]);
                        ac.MinValue = Db.ToDecimal(dr["min_value"]);
                        ac.MaxValue = Db.ToDecimal(dr["max_value"]);
                        ac.DiscountType = Db.ToString(dr["discount_type"]);
                        ac.DiscountValue = Db.ToDecimal(dr["discount_value"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.LoyaltyList.Add(ac);
                    }
                }

                if (ds.Tables.Count > 73 && ds.Tables[73].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[73].Rows)
                    {
                        var ac = new M_Defect_Type();
                        ac.Id = Db.ToInteger(dr["ref_list_id"]);
                        ac.Code = Db.ToString(dr["ref_list_code"]);
                        ac.Name = Db.ToString(dr["ref_list_name"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.DefectTypes.Add(ac);
                    }
                }

                if (ds.Tables.Count > 74 && ds.Tables[74].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[74].Rows)
                    {
                        // Purchase-return types and the sale-return types in table 75 share the
                        // ref_list shape and differ only by position.
                        var ac = new M_Spare_PurchaseReturn_Type();
                        ac.Id = Db.ToInteger(dr["ref_list_id"]);
                        ac.Code = Db.ToString(dr["ref_list_code"]);
                        ac.Name = Db.ToString(dr["ref_list_name"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SparePurchaseReturnTypes.Add(ac);
                    }
                }

                if (ds.Tables.Count > 75 && ds.Tables[75].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[75].Rows)
                    {
                        var ac = new M_Spare_SaleReturn_Type();
                        ac.Id = Db.ToInteger(dr["ref_list_id"]);
                        ac.Code = Db.ToString(dr["ref_list_code"]);
                        ac.Name = Db.ToString(dr["ref_list_name"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SpareSaleReturnTypes.Add(ac);
                    }
                }

                if (ds.Tables.Count > 76 && ds.Tables[76].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[76].Rows)
                    {
                        // Warranty types, and the goodwill reasons in table 77, are plain ref_list
                        // lookups.
                        var ac = new M_Warranty_Type();
                        ac.Id = Db.ToInteger(dr["ref_list_id"]);
                        ac.Code = Db.ToString(dr["ref_list_code"]);
                        ac.Name = Db.ToString(dr["ref_list_name"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.WarrantyTypes.Add(ac);
                    }
                }

                if (ds.Tables.Count > 77 && ds.Tables[77].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[77].Rows)
                    {
                        var ac = new M_Goodwill_Reason();
                        ac.Id = Db.ToInteger(dr["ref_list_id"]);
                        ac.Code = Db.ToString(dr["ref_list_code"]);
                        ac.Name = Db.ToString(dr["ref_list_name"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.GoodwillReasons.Add(ac);
                    }
                }

                if (ds.Tables.Count > 78 && ds.Tables[78].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[78].Rows)
                    {
                        // Warranty mappings tie a failure type id to a goodwill type, a decimal
                        // goodwill percent and a claim code; the rows land in GoodwillMappings.
                        var ac = new M_Warranty_Mapping();
                        ac.Id = Db.ToInteger(dr["mst_warranty_mapping_id"]);
                        ac.FailureTypeId = Db.ToInteger(dr["failure_type_id"]);
                        ac.GoodwillType = Db.ToString(dr["good_will_type"]);
                        ac.GoodwillPercent = Db.ToDecimal(dr["good_will_percent"]);
                        ac.ClaimCode = Db.ToString(dr["claim_code"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.GoodwillMappings.Add(ac);
                    }
                }

                if (ds.Tables.Count > 79 && ds.Tables[79].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[79].Rows)
                    {
                        // Cause codes go into DefectCodes, with Name from cause_description and
                        // Group kept as the text of group_code rather than an id.
                        var ac = new M_Cause_Code();
                        ac.Id = Db.ToInteger(dr["mst_cause_code_id"]);
                        ac.Code = Db.ToString(dr["cause_code"]);
                        ac.Name = Db.ToString(dr["cause_description"]);
                        ac.Group = Db.ToString(dr["group_code"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.DefectCodes.Add(ac);
                    }
                }

                if (ds.Tables.Count > 80 && ds.Tables[80].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[80].Rows)
                    {
                        // Make codes go into IdentificationCodes, with Name read from the
                        // description column.
                        var ac = new M_Make_Code();
                        ac.Id = Db.ToInteger(dr["mst_make_code_id"]);
                        ac.Code = Db.ToString(dr["code"]);
                        ac.Name = Db.ToString(dr["description"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.IdentificationCodes.Add(ac);
                    }
                }

                if (ds.Tables.Count > 81 && ds.Tables[81].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[81].Rows)
                    {
                        // Packing types are keyed by mst_packingslip_id.
                        var ac = new M_Packing_Type();
                        ac.Id = Db.ToInteger(dr["mst_packingslip_id"]);
                        ac.Code = Db.ToString(dr["code"]);
                        ac.Name = Db.ToString(dr["name"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.PackingTypes.Add(ac);
                    }
                }

                if (ds.Tables.Count > 82 && ds.Tables[82].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[82].Rows)
                    {
                        // Subsidy dealer rows use PascalCase column names, unlike the snake_case
                        // tables above, so a renamed column must be matched exactly as spelled
                        // here. EmployeeId, BranchId and ContextID are read as integers.
                        SubsidyDealerDetails subsidy_dealer = new SubsidyDealerDetails();
                        subsidy_dealer.DealerId = Db.ToInteger(dr["DealerId"]);
                        subsidy_dealer.DealerName = Db.ToString(dr["DealerName"]);
                        subsidy_dealer.DealerCode = Db.ToString(dr["DealerCode"]);
                        subsidy_dealer.Location = Db.ToString(dr["Location"]);
                        // isSubsidy is true only when the column's boxed value equals the int 1 or
                        // the bool true. object.Equals checks the type as well as the value. A bit
                        // column read as bool true passes, and an int column holding 1 passes. A
                        // byte, short or long 1, a decimal 1, the string 1 and DBNull all give
                        // false.
                        subsidy_dealer.isSubsidy = dr["isSubsidy"].Equals(1) || dr["isSubsidy"].Equals(true) ? true : false;
                        // Uses the same test as isSubsidy: the gram panchayat flag needs a boxed
                        // Int32 1 or Boolean true, and every other value, including DBNull, counts
                        // as false.
                        subsidy_dealer.isGramPanchayat = dr["isGramPanchayat"].Equals(1) || dr["isGramPanchayat"].Equals(true) ? true : false;
                        subsidy_dealer.EmployeeId = Db.ToInteger(dr["EmployeeId"]);
                        subsidy_dealer.BranchId = Db.ToInteger(dr["BranchId"]);
                        subsidy_dealer.ContextID = Db.ToInteger(dr["ContextID"]);
                        response_data.subsidyDealers.Add(subsidy_dealer);
                    }
                }

                #region FM

                // From table 83 on, the result sets form a second, machinery-side copy of several
                // earlier masters. They reuse the same model classes but fill separate lists,
                // mostly named with a Machinery or FM suffix, so the two groups stay apart in the
                // response.
                if (ds.Tables.Count > 83 && ds.Tables[83].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[83].Rows)
                    {
                        M_Model model = new M_Model();
                        model.Id = Db.ToInteger(dr["mst_model_id"]);
                        model.MaterialId = Db.ToInteger(dr["mst_material_id"]);
                        model.Code = Db.ToString(dr["code"]);
                        model.Name = Db.ToString(dr["name"]);
                        img = Db.ToString(dr["model_image"]);
                        model.ManfacturerId = Db.ToString(dr["mst_manufacturer_id"]);
                        model.IsCompetitor = Db.ToString(dr["is_competitor"]);
                        model.Image = img != "" ? Common.Common.ModelImageGetPath + img : Common.Common.DefaultModelImage;
                        model.IsActive = Db.ToString(dr["is_active"]);
                        // Machinery models add ProductId and ProductName on top of the table 0
                        // mapping. The machinery complaint groups in table 89 carry the same
                        // product pair, so the client can relate models and complaint groups by
                        // product id.
                        model.ProductId = Db.ToInteger(dr["fm_cust_complaint_product_id"]);
                        model.ProductName = Db.ToString(dr["complaint_product"]);
                        response_data.MachineryModels.Add(model);
                    }
                }

                if (ds.Tables.Count > 84 && ds.Tables[84].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[84].Rows)
                    {
                        M_Model model = new M_Model();
                        model.Id = Db.ToInteger(dr["mst_model_id"]);
                        model.Code = Db.ToString(dr["code"]);
                        model.Name = Db.ToString(dr["name"]);
                        model.ShortName = Db.ToString(dr["short_name"]);
                        img = Db.ToString(dr["model_image"]);
                        model.Image = img != "" ? Common.Common.ModelImageGetPath + img : Common.Common.DefaultModelImage;
                        model.IsCompetitor = Db.ToString(dr["is_competitor"]);
                        // Here the manufacturer id passes through Db.ToInteger and then
                        // int.ToString, while table 0 converts the raw column straight to text.
                        // The stored string is therefore the plain decimal form of whatever
                        // integer that helper yields.
                        model.ManfacturerId = Db.ToInteger(dr["mst_manufacturer_id"]).ToString();
                        model.MaterialId = Db.ToInteger(dr["mst_material_id"]);
                        model.IsActive = Db.ToString(dr["is_active"]);
                        model.IsService = Db.ToString(dr["is_service"]);
                        // Service models add ShortName and the IsService and IsMachinery flags as
                        // text. The flag column is read under the name Is_Machinery, so the
                        // spelling must match the procedure's output.
                        model.IsMachinery = Db.ToString(dr["Is_Machinery"]);
                        response_data.ServiceModels.Add(model);
                    }
                }

                if (ds.Tables.Count > 85 && ds.Tables[85].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[85].Rows)
                    {
                        var js = new M_Job_Type();
                        js.Id = Db.ToInteger(dr["mst_job_type_id"]);
                        js.Code = Db.ToString(dr["code"]);
                        js.Description = Db.ToString(dr["description"]);
                        js.Name = Db.ToString(dr["name"]);
                        js.IsActive = Db.ToString(dr["is_active"]);
                        response_data.MachineryJobTypes.Add(js);
                    }
                }

                if (ds.Tables.Count > 86 && ds.Tables[86].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[86].Rows)
                    {
                        var st = new M_Service_Type();
                        st.Id = Db.ToInteger(dr["mst_service_type_id"]);
                        st.JobTypeId = Db.ToInteger(dr["job_type_id"]);
                        st.Code = Db.ToString(dr["code"]);
                        st.Name = Db.ToString(dr["name"]);
                        st.IsActive = Db.ToString(dr["is_active"]);
                        response_data.MachineryServiceTypes.Add(st);
                    }
                }

                if (ds.Tables.Count > 87 && ds.Tables[87].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[87].Rows)
                    {
                        // Same columns as the table 36 sub-types except WarrantyType, and the rows
                        // go into MachineryServiceSubTypes.
                        var sst = new M_Service_Sub_Type();
                        sst.Id = Db.ToInteger(dr["mst_service_subtype_id"]);
                        sst.ServiceTypeId = Db.ToInteger(dr["mst_service_type_id"]);
                        sst.ModelId = Db.ToInteger(dr["model_id"]);
                        sst.FromHours = Db.ToInteger(dr["from_hours"]);
                        sst.ToHours = Db.ToInteger(dr["to_hours"]);
                        sst.Code = Db.ToString(dr["code"]);
                        sst.Description = Db.ToString(dr["description"]);
                        sst.IsActive = Db.ToString(dr["is_active"]);
                        response_data.MachineryServiceSubTypes.Add(sst);
                    }
                }

                if (ds.Tables.Count > 88 && ds.Tables[88].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[88].Rows)
                    {
                        var oaf = new M_OperationAtTimeFailure();
                        oaf.Id = Db.ToInteger(dr["ref_list_id"]);
                        oaf.Code = Db.ToString(dr["ref_list_code"]);
                        oaf.Name = Db.ToString(dr["ref_list_name"]);
                        oaf.IsActive = Db.ToString(dr["is_active"]);
                        response_data.OperationAtTimeFailureMachinery.Add(oaf);
                    }
                }

                if (ds.Tables.Count > 89 && ds.Tables[89].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[89].Rows)
                    {
                        // Machinery complaint groups extend the table 40 mapping with ProductId
                        // and ProductName taken from fm_cust_complaint_product_id and
                        // complaint_product.
                        var cgroup = new M_Complaint_Group();
                        cgroup.Id = Db.ToInteger(dr["mst_cust_complaint_group_id"]);
                        cgroup.Name = Db.ToString(dr["name"]);
                        cgroup.IsActive = Db.ToString(dr["is_active"]);
                        cgroup.ProductId = Db.ToInteger(dr["fm_cust_complaint_product_id"]);
                        cgroup.ProductName = Db.ToString(dr["complaint_product"]);
                        response_data.ComplaintGroupsMachinery.Add(cgroup);
                    }
                }

                if (ds.Tables.Count > 90 && ds.Tables[90].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[90].Rows)
                    {
                        var comp = new M_Complaint();
                        comp.Id = Db.ToInteger(dr["mst_cust_complaint_id"]);
                        comp.ComplaintGroupId = Db.ToInteger(dr["cust_complaint_group_id"]);
                        comp.Name = Db.ToString(dr["compl_description"]);
                        comp.IsActive = Db.ToString(dr["is_active"]);
                        response_data.ComplaintsMachinery.Add(comp);
                    }
                }

                if (ds.Tables.Count > 91 && ds.Tables[91].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[91].Rows)
                    {
                        var ac = new M_Actual_Complaint();
                        ac.Id = Db.ToInteger(dr["mst_actual_complaint_id"]);
                        ac.ComplaintGroupId = Db.ToInteger(dr["cust_complaint_group_id"]);
                        ac.ActualComplaint = Db.ToString(dr["actual_complaint"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.ActualComplaintMachinery.Add(ac);
                    }
                }

                if (ds.Tables.Count > 92 && ds.Tables[92].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[92].Rows)
                    {
                        // Machinery observations point to machinery actual complaints from table
                        // 91 through ActualComplaintId, mirroring tables 69 and 70.
                        var ac = new M_Observation();
                        ac.Id = Db.ToInteger(dr["mst_observation_id"]);
                        ac.ActualComplaintId = Db.ToInteger(dr["actual_complaint_id"]);
                        ac.Observation = Db.ToString(dr["observation"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.ObservationsMachinery.Add(ac);
                    }
                }

                if (ds.Tables.Count > 93 && ds.Tables[93].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[93].Rows)
                    {
                        var checksheetGeneral = new M_General_Checklist();
                        checksheetGeneral.Id = Db.ToInteger(dr["mst_general_checklist_id"]);
                        checksheetGeneral.Code = Db.ToString(dr["code"]);
                        checksheetGeneral.Name = Db.ToString(dr["name"]);
                        checksheetGeneral.Sequence = Db.ToInteger(dr["sequence"]);
                        checksheetGeneral.IsActive = Db.ToString(dr["is_active"]);
                        response_data.GeneralChecklistMachinery.Add(checksheetGeneral);
                    }
                }

                if (ds.Tables.Count > 94 && ds.Tables[94].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[94].Rows)
                    {
                        var labour = new M_Labour();
                        labour.Id = Db.ToInteger(dr["mst_labour_id"]);
                        labour.Code = Db.ToString(dr["code"]);
                        labour.Name = Db.ToString(dr["name"]);
                        labour.Hours = Db.ToInteger(dr["hours"]);
                        labour.SACCode = Db.ToString(dr["sac_code"]);
                        labour.TaxPercent = Db.ToDecimal(dr["tax_percent"]);
                        labour.IsLocal = Db.ToString(dr["local_flag"]);
                        labour.IsActive = Db.ToString(dr["is_active"]);
                        labour.IsFixed = Db.ToString(dr["is_fixed"]);
                        response_data.LabourMachinery.Add(labour);
                    }
                }

                if (ds.Tables.Count > 95 && ds.Tables[95].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[95].Rows)
                    {
                        // This block reads job descriptions from table 95 and appends them to
                        // JobDescriptions, the list table 34 also fills. That list therefore holds
                        // both sets, table 34 rows first. Table 100 is the one that feeds
                        // MachineryJobDescriptions.
                        var jd = new M_Job_Description();
                        jd.Id = Db.ToInteger(dr["mst_job_description_id"]);
                        jd.ComplaintGroupId = Db.ToInteger(dr["mst_complaint_group_id"]);
                        jd.Code = Db.ToString(dr["code"]);
                        jd.Description = Db.ToString(dr["description"]);
                        jd.Minutes = Db.ToInteger(dr["minutes"]);
                        jd.ScheduleAmount = Db.ToDecimal(dr["scheduleamount"]);
                        jd.IsActive = Db.ToString(dr["is_active"]);
                        response_data.JobDescriptions.Add(jd);
                    }
                }

                if (ds.Tables.Count > 96 && ds.Tables[96].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[96].Rows)
                    {
                        var sublet = new M_Sublet();
                        sublet.Id = Db.ToInteger(dr["mst_sublet_id"]);
                        sublet.Code = Db.ToString(dr["code"]);
                        sublet.Name = Db.ToString(dr["name"]);
                        sublet.IS_OE = Db.ToString(dr["is_oe"]);
                        sublet.Type = Db.ToString(dr["type"]);
                        sublet.Address1 = Db.ToString(dr["address1"]);
                        sublet.VillageId = Db.ToInteger(dr["mst_village_id"]);
                        sublet.Pincode = Db.ToString(dr["pincode"]);
                        sublet.Phone = Db.ToString(dr["phone"]);
                        sublet.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SubletMachinery.Add(sublet);
                    }
                }

                if (ds.Tables.Count > 97 && ds.Tables[97].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[97].Rows)
                    {
                        // Machinery OE groups and the makes in table 98 repeat the group and make
                        // link of tables 45 and 46 in separate lists.
                        M_OE_Group group = new M_OE_Group();
                        group.Id = Db.ToInteger(dr["mst_oe_make_group_id"]);
                        group.Name = Db.ToString(dr["name"]);
                        group.IsActive = Db.ToString(dr["is_active"]);
                        response_data.OEGroupsMachinery.Add(group);
                    }
                }

                if (ds.Tables.Count > 98 && ds.Tables[98].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[98].Rows)
                    {
                        M_OE_Make make = new M_OE_Make();
                        make.Id = Db.ToInteger(dr["mst_oe_make_id"]);
                        make.Name = Db.ToString(dr["name"]);
                        make.GroupId = Db.ToInteger(dr["group_id"]);
                        make.IsActive = Db.ToString(dr["is_active"]);
                        response_data.OEMakesMachinery.Add(make);
                    }
                }

                if (ds.Tables.Count > 99 && ds.Tables[99].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[99].Rows)
                    {
                        var classification = new M_Service_Classification();
                        classification.Id = Db.ToInteger(dr["ref_list_id"]);
                        classification.Code = Db.ToString(dr["ref_list_code"]);
                        classification.Name = Db.ToString(dr["ref_list_name"]);
                        classification.IsActive = Db.ToString(dr["is_active"]);
                        classification.IsOutside = Db.ToString(dr["is_outside"]);
                        response_data.ServiceClassificationsMachinery.Add(classification);
                    }
                }

                if (ds.Tables.Count > 100 && ds.Tables[100].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[100].Rows)
                    {
                        var jd = new M_Job_Description();
                        jd.Id = Db.ToInteger(dr["mst_job_description_id"]);
                        jd.ComplaintGroupId = Db.ToInteger(dr["mst_complaint_group_id"]);
                        jd.Code = Db.ToString(dr["code"]);
                        jd.Description = Db.ToString(dr["description"]);
                        jd.Minutes = Db.ToInteger(dr["minutes"]);
                        jd.ScheduleAmount = Db.ToDecimal(dr["scheduleamount"]);
                        jd.IsActive = Db.ToString(dr["is_active"]);
                        response_data.MachineryJobDescriptions.Add(jd);
                    }
                }

                if (ds.Tables.Count > 101 && ds.Tables[101].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[101].Rows)
                    {
                        var ac = new M_Complaints_Type();
                        // Complaint types read columns named Id and Name with capital letters.
                        // Table 105 maps the same way into ComplaintTypesFM.
                        ac.Id = Db.ToInteger(dr["Id"]);
                        ac.Name = Db.ToString(dr["Name"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.ComplaintTypes.Add(ac);
                    }
                }

                if (ds.Tables.Count > 102 && ds.Tables[102].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[102].Rows)
                    {
                        // FM spare order types, transport options and suppliers in tables 102 to
                        // 104 repeat the mappings of tables 51, 53 and 56 into lists suffixed FM.
                        var sltp = new M_Spare_Order_Type();
                        sltp.Id = Db.ToInteger(dr["mst_general_id"]);
                        sltp.Code = Db.ToString(dr["code"]);
                        sltp.Name = Db.ToString(dr["name"]);
                        sltp.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SpareOrderTypesFM.Add(sltp);
                    }
                }

                if (ds.Tables.Count > 103 && ds.Tables[103].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[103].Rows)
                    {
                        var sit = new M_Spare_Transport_Option();
                        sit.Id = Db.ToInteger(dr["ref_list_id"]);
                        sit.Code = Db.ToString(dr["ref_list_code"]);
                        sit.Name = Db.ToString(dr["ref_list_name"]);
                        sit.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SpareTransportOptionsFM.Add(sit);
                    }
                }

                if (ds.Tables.Count > 104 && ds.Tables[104].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[104].Rows)
                    {
                        var supplier = new M_Spare_Supplier();
                        supplier.Id = Db.ToInteger(dr["mst_vendor_id"]);
                        supplier.Code = Db.ToString(dr["code"]);
                        supplier.Name = Db.ToString(dr["name"]);
                        supplier.IsActive = Db.ToString(dr["is_active"]);
                        response_data.SpareSuppliersFM.Add(supplier);
                    }
                }

                if (ds.Tables.Count > 105 && ds.Tables[105].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[105].Rows)
                    {
                        var ac = new M_Complaints_Type();
                        ac.Id = Db.ToInteger(dr["Id"]);
                        ac.Name = Db.ToString(dr["Name"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.ComplaintTypesFM.Add(ac);
                    }
                }

                if (ds.Tables.Count > 106 && ds.Tables[106].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[106].Rows)
                    {
                        // Competitor brands carry an IsCompetitor flag as text alongside the id
                        // and name.
                        var ac = new M_Customer_Connect_Competitor_Brand();
                        ac.Id = Db.ToInteger(dr["Id"]);
                        ac.Name = Db.ToString(dr["Name"]);
                        ac.IsCompetitor = Db.ToString(dr["is_competitor"]);
                        ac.IsActive = Db.ToString(dr["is_active"]);
                        response_data.CustomerConnectCompetitorBrand.Add(ac);
                    }
                }

                if (ds.Tables.Count > 107 && ds.Tables[107].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[107].Rows)
                    {
                        var labour = new M_Labour();
                        labour.Id = Db.ToInteger(dr["mst_labour_id"]);
                        labour.Code = Db.ToString(dr["code"]);
                        labour.Name = Db.ToString(dr["name"]);
                        labour.Hours = Db.ToInteger(dr["hours"]);
                        labour.SACCode = Db.ToString(dr["sac_code"]);
                        labour.TaxPercent = Db.ToDecimal(dr["tax_percent"]);
                        labour.IsLocal = Db.ToString(dr["local_flag"]);
                        labour.IsActive = Db.ToString(dr["is_active"]);
                        labour.IsFixed = Db.ToString(dr["is_fixed"]);
                        response_data.LabourFM.Add(labour);
                    }
                }

                if (ds.Tables.Count > 108 && ds.Tables[108].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[108].Rows)
                    {
                        var mstsp = new OEMSupplier();
                        // OEM suppliers use PascalCase columns, including IsActive instead of
                        // is_active, as do the OEM tables up to 112.
                        mstsp.SupplierId = Db.ToInteger(dr["SupplierId"]);
                        mstsp.SupplierName = Db.ToString(dr["SupplierName"]);
                        mstsp.IsActive = Db.ToString(dr["IsActive"]);
                        response_data.OemSupplier.Add(mstsp);
                    }
                }

                if (ds.Tables.Count > 109 && ds.Tables[109].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[109].Rows)
                    {
                        var mstcp = new OEMComplaintPart();
                        mstcp.ComplaintPartId = Db.ToInteger(dr["ComplaintPartId"]);
                        mstcp.ComplaintPartName = Db.ToString(dr["ComplaintPartName"]);
                        mstcp.IsActive = Db.ToString(dr["IsActive"]);
                        response_data.OemComplaintPart.Add(mstcp);
                    }
                }

                if (ds.Tables.Count > 110 && ds.Tables[110].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[110].Rows)
                    {
                        var mstcp = new OEMSupplierPartsMapping();
                        mstcp.SupplierPartsMappingId = Db.ToInteger(dr["SupplierPartsMappingId"]);
                        // Mapping rows store SupplierId and ComplaintPartId as text through
                        // Db.ToString, while tables 108 and 109 hold those ids as integers.
                        // Matching a mapping to a supplier or part therefore means comparing a
                        // string with an int, and the mapping carries no activity flag.
                        mstcp.SupplierId = Db.ToString(dr["SupplierId"]);
                        mstcp.ComplaintPartId = Db.ToString(dr["ComplaintPartId"]);
                        response_data.OemSupplierPartsMapping.Add(mstcp);
                    }
                }

                if (ds.Tables.Count > 111 && ds.Tables[111].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[111].Rows)
                    {
                        var mstcc = new OEMCustomerComplaint();
                        // The customer complaint's group id is likewise kept as text. The dealer
                        // observations in table 112 point to complaints through an integer
                        // CustomerComplaintId.
                        mstcc.CustomerComplaintId = Db.ToInteger(dr["CustomerComplaintId"]);
                        mstcc.CustomerComplaintName = Db.ToString(dr["CustomerComplaintName"]);
                        mstcc.IsActive = Db.ToString(dr["IsActive"]);
                        mstcc.CustomerComplaintGroupId = Db.ToString(dr["CustomerComplaintGroupId"]);
                        response_data.OemCustomerComplaint.Add(mstcc);
                    }
                }

                if (ds.Tables.Count > 112 && ds.Tables[112].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[112].Rows)
                    {
                        var mstdo = new OEMDealerObservation();
                        mstdo.DealerObservationId = Db.ToInteger(dr["DealerObservationId"]);
                        mstdo.DealerObservationName = Db.ToString(dr["DealerObservationName"]);
                        mstdo.CustomerComplaintId = Db.ToInteger(dr["CustomerComplaintId"]);
                        mstdo.ObservationCode = Db.ToString(dr["ObservationCode"]);
                        mstdo.IsActive = Db.ToString(dr["IsActive"]);
                        response_data.OemDealerObservation.Add(mstdo);
                    }
                }

                if (ds.Tables.Count > 113 && ds.Tables[113].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[113].Rows)
                    {
                        var mst_oemtyretubespecs = new OEMTyreTubeSpecs();
                        // Tyre and tube specifications carry only an id, a specification and a
                        // type, all without an activity flag, so inactive rows cannot be told
                        // apart from this data.
                        mst_oemtyretubespecs.Id = Db.ToInteger(dr["Id"]);
                        mst_oemtyretubespecs.Specification = Db.ToString(dr["Specification"]);
                        mst_oemtyretubespecs.Type = Db.ToString(dr["Type"]);
                        response_data.OEMTyreTubeSpecs.Add(mst_oemtyretubespecs);
                    }
                }

                #endregion
            }

            // The same object is returned whether the DataSet was null, partly filled or complete;
            // any table that was missing shows up only as an empty list.
            return response_data;
        }
    }
}

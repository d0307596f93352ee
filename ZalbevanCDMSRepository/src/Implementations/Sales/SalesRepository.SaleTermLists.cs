/*
 * Loads sales lookup lists and paged sales-stage lists from stored procedures and maps each
 * returned DataRow into business-model objects. Each method builds a DbParam array, makes one
 * Db.GetDataSet call with a procedure name, and then reads the returned tables by position. The
 * loops therefore depend on the table order and column names that each procedure returns. The
 * paged list methods take the rows of one page from the first table and the grand total from the
 * first row of the second table, which they pass back through an out parameter. The methods share
 * no state beyond the class's Db member.
 */
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {

        /// <summary>
        /// Builds one M_MasterResponse from usp_api_SaleOrder_List by reading up to 24 result
        /// tables in a fixed order, each into its own list: table 0 villages, 5 models, 7 taxes, 13
        /// and 19 states, 18 lead sources, 22 variants and 23 competitor models. When a table is
        /// absent or has no rows, its block is skipped and that list stays as the response
        /// constructor left it. Adding or reordering a result set in the procedure shifts every
        /// later index here.
        /// </summary>
        public M_MasterResponse SaleTermDropdownData(int DealerId, int CompanyId,int UserId, int BranchId)
        {

            string errorMessage = string.Empty;
            var Response = new M_MasterResponse();

            // The four ids scope the lookup to the calling user, branch, dealer and company. Each
            // is sent as an Int parameter under the name the procedure expects.
            DbParam[] parameters = new DbParam[]
          {
                    new DbParam("@user_id", UserId , SqlDbType.Int),
                    new DbParam("@branch_id", BranchId , SqlDbType.Int),
                    new DbParam("@dealer_id", DealerId , SqlDbType.Int),
                    new DbParam("@company_id", CompanyId, SqlDbType.Int)
          };

            // The whole response comes from this single round trip. Every block below only indexes
            // into the tables of this one DataSet.
            var dataSet = Db.GetDataSet("usp_api_SaleOrder_List", parameters);


            // Each guard checks both the table count and the row count before indexing Tables[n],
            // so a shorter result skips the block instead of failing on a missing index. This
            // guard needs at least two tables before table 0 is read.
            if (dataSet.Tables.Count > 1 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[0].Rows)
                {
                    // Each village row adds one new M_Village with no column copied into it. The
                    // list length therefore matches the row count, but the entries carry default
                    // values.
                    var Village = new M_Village();

                    Response.Villages.Add(Village);
                }
            }


            // Districts, tehsils, blocks and posts in tables 1 to 4 follow the same pattern as
            // villages. Each row adds one default-valued object to its list.
            if (dataSet.Tables.Count > 2 && dataSet.Tables[1].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[1].Rows)
                {
                    var Districts = new M_District();

                    Response.Districts.Add(Districts);
                }
            }

            if (dataSet.Tables.Count > 3 && dataSet.Tables[2].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[2].Rows)
                {
                    var Teh = new M_Tehsil();

                    Response.Tehsils.Add(Teh);
                }
            }
            if (dataSet.Tables.Count > 4 && dataSet.Tables[3].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[3].Rows)
                {
                    var block = new M_Block();

                    Response.Blocks.Add(block);
                }
            }
            if (dataSet.Tables.Count > 5 && dataSet.Tables[4].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[4].Rows)
                {
                    var pstOfc = new M_Post();

                    Response.Posts.Add(pstOfc);
                }
            }
            if (dataSet.Tables.Count > 6 && dataSet.Tables[5].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[5].Rows)
                {
                    var Model = new M_Model();
                    // Model rows carry the manufacturer id and competitor flag as strings through
                    // Db.ToString. Only the id is converted to an integer.
                    Model.Id = Db.ToInteger(sqlResponse["model_id"]);
                    Model.Code = Db.ToString(sqlResponse["code"]);
                    Model.Name = Db.ToString(sqlResponse["name"]);
                    Model.ManfacturerId = Db.ToString(sqlResponse["mst_manufacturer_id"]);
                    Model.IsCompetitor = Db.ToString(sqlResponse["is_competitor"]);

                    Response.Models.Add(Model);
                }
            }

            if (dataSet.Tables.Count > 7 && dataSet.Tables[6].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[6].Rows)
                {
                    // Table 6 fills CustomerConnectCompetitorBrand. Its competitor flag comes from
                    // the column named "competitor", not "is_competitor" as in the model tables.
                    var Manufactured = new M_Customer_Connect_Competitor_Brand();
                    Manufactured.Id = Db.ToInteger(sqlResponse["manufacturer_id"]);
                    Manufactured.Name = Db.ToString(sqlResponse["name"]);
                    Manufactured.IsCompetitor = Db.ToString(sqlResponse["competitor"]);
                    Manufactured.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.CustomerConnectCompetitorBrand.Add(Manufactured);
                }
            }

            if (dataSet.Tables.Count > 8 && dataSet.Tables[7].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[7].Rows)
                {
                    // Tax rows put the "description" column into Name. pa_value is read as an
                    // integer, so any fractional part the column may hold depends on how
                    // Db.ToInteger converts it.
                    var Taxlst = new M_Tax();
                    Taxlst.Id = Db.ToInteger(sqlResponse["tax_id"]);
                    Taxlst.Name = Db.ToString(sqlResponse["description"]);
                    Taxlst.pa_value =Db.ToInteger(sqlResponse["pa_value"]);
                    Taxlst.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.Taxes.Add(Taxlst);
                }
            }

            if (dataSet.Tables.Count > 9 && dataSet.Tables[8].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[8].Rows)
                {
                    // Tables 8 and 9 share the ref_list_id, ref_list_name and ref_list_code column
                    // layout. They are told apart only by their position in the result.
                    var OperationAtTimeFailure = new M_OperationAtTimeFailure();
                    OperationAtTimeFailure.Id = Db.ToInteger(sqlResponse["ref_list_id"]);
                    OperationAtTimeFailure.Name = Db.ToString(sqlResponse["ref_list_name"]);
                    OperationAtTimeFailure.Code = Db.ToString(sqlResponse["ref_list_code"]);
                    OperationAtTimeFailure.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.OperationAtTimeFailure.Add(OperationAtTimeFailure);
                }
            }

            if (dataSet.Tables.Count > 10 && dataSet.Tables[9].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[9].Rows)
                {
                    var PaymentMode = new M_Payment_Mode();
                    PaymentMode.Id = Db.ToInteger(sqlResponse["ref_list_id"]);
                    PaymentMode.Name = Db.ToString(sqlResponse["ref_list_name"]);
                    PaymentMode.Code = Db.ToString(sqlResponse["ref_list_code"]);
                    PaymentMode.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.SalesTermPaymentModes.Add(PaymentMode);
                }
            }

            if (dataSet.Tables.Count > 11 && dataSet.Tables[10].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[10].Rows)
                {
                    // A finance scheme keeps FinanceInstitutionId, which callers can match against
                    // the Id of the institutions read from table 12.
                    var FinanceScheme = new M_FinanceScheme();
                    FinanceScheme.Id = Db.ToInteger(sqlResponse["finance_scheme_Id"]);
                    FinanceScheme.Name = Db.ToString(sqlResponse["name"]);
                    FinanceScheme.Code = Db.ToString(sqlResponse["code"]);
                    FinanceScheme.FinanceInstitutionId = Db.ToInteger(sqlResponse["finance_institution_id"]);
                    FinanceScheme.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.FinanceSchemes.Add(FinanceScheme);
                }
            }

            if (dataSet.Tables.Count > 12 && dataSet.Tables[11].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[11].Rows)
                {
                    // For accessories, Id is taken from the "saleorderid" column and the material
                    // id from "materialid". These column names differ in style from the other
                    // tables, so they must match the procedure exactly.
                    var SalesTermAccessories = new M_Sale_Term_Accessories();
                    SalesTermAccessories.Id = Db.ToInteger(sqlResponse["saleorderid"]);
                    SalesTermAccessories.Name = Db.ToString(sqlResponse["name"]);
                    SalesTermAccessories.MaterailId = Db.ToInteger(sqlResponse["materialid"]);
                    SalesTermAccessories.IsActive = Db.ToString(sqlResponse["isactive"]);
                    Response.SaleTermAccessories.Add(SalesTermAccessories);
                }
            }

            if (dataSet.Tables.Count > 13 && dataSet.Tables[12].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[12].Rows)
                {
                    // An institution keeps FinanceModeId, which links it to the finance modes read
                    // later from table 17. The id column is spelled "finanance_institute_id",
                    // which FinanceIntitutename below also reads.
                    var finInstitution = new M_FinanceInstitution();
                    finInstitution.Id = Db.ToInteger(sqlResponse["finanance_institute_id"]);
                    finInstitution.Name = Db.ToString(sqlResponse["name"]);
                    finInstitution.Code = Db.ToString(sqlResponse["code"]);
                    finInstitution.FinanceModeId = Db.ToInteger(sqlResponse["finance_mode_id"]);
                    finInstitution.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.FinanceInstitutions.Add(finInstitution);
                }
            }

            if (dataSet.Tables.Count > 14 && dataSet.Tables[13].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[13].Rows)
                {
                    // Table 13 is the first of two sources for Response.State. Here the id comes
                    // from mst_state_id.
                    M_State state = new M_State();
                    state.Id = Db.ToInteger(sqlResponse["mst_state_id"]);
                    state.Code = Db.ToString(sqlResponse["code"]);
                    state.Name = Db.ToString(sqlResponse["name"]);
                    state.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.State.Add(state);
                }
            }

            if (dataSet.Tables.Count > 15 && dataSet.Tables[14].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[14].Rows)
                {
                    // ID types are the only lookup here that also copies a Description column.
                    M_IDType iDType = new M_IDType();
                    iDType.Id = Db.ToInteger(sqlResponse["mst_id_type_id"]);
                    iDType.Code = Db.ToString(sqlResponse["code"]);
                    iDType.Name = Db.ToString(sqlResponse["name"]);
                    iDType.Description = Db.ToString(sqlResponse["description"]);
                    iDType.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.IDTypes.Add(iDType);
                }
            }

            if (dataSet.Tables.Count > 16 && dataSet.Tables[15].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[15].Rows)
                {
                    M_Language Language = new M_Language();
                    Language.Id = Db.ToInteger(sqlResponse["mst_language_id"]);
                    Language.Name = Db.ToString(sqlResponse["name"]);
                    Language.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.Languages.Add(Language);
                }
            }

            if (dataSet.Tables.Count > 17 && dataSet.Tables[16].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[16].Rows)
                {
                    // An employee row sets both UserId (adm_user_id) and Id (employee_id), so a
                    // caller can match either the login user or the employee record.
                    M_Employee Employee = new M_Employee();
                    Employee.UserId = Db.ToInteger(sqlResponse["adm_user_id"]);
                    Employee.Id = Db.ToInteger(sqlResponse["employee_id"]);
                    Employee.Code = Db.ToString(sqlResponse["code"]);
                    Employee.Name = Db.ToString(sqlResponse["name"]);
                    Employee.Phone = Db.ToString(sqlResponse["phone"]);
                    Employee.DesignationId = Db.ToInteger(sqlResponse["designation_id"]);
                    Employee.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.Employees.Add(Employee);
                }
            }

            if (dataSet.Tables.Count > 18 && dataSet.Tables[17].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[17].Rows)
                {
                    M_FinanceMode FinanceMode = new M_FinanceMode();
                    FinanceMode.Id = Db.ToInteger(sqlResponse["mst_finance_mode_id"]);
                    FinanceMode.Code = Db.ToString(sqlResponse["code"]);
                    FinanceMode.Name = Db.ToString(sqlResponse["name"]);
                    FinanceMode.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.FinanceModes.Add(FinanceMode);
                }
            }

            #region Prospect Refrence

            // The tables from 18 onward feed the prospect reference lists. Lead source rows read
            // their id from a column named "Id" rather than a prefixed name.
            if (dataSet.Tables.Count > 19 && dataSet.Tables[18].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[18].Rows)
                {
                    M_Lead_Source Source = new M_Lead_Source();
                    Source.Id = Db.ToInteger(sqlResponse["Id"]);
                    Source.Code = Db.ToString(sqlResponse["code"]);
                    Source.Name = Db.ToString(sqlResponse["name"]);
                    Source.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.LeadSource.Add(Source);
                }
            }

            if (dataSet.Tables.Count > 20 && dataSet.Tables[19].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[19].Rows)
                {
                    // Rows from table 19 are appended to the same State list that table 13 filled,
                    // with the id read from state_id. If both tables return the same state, the
                    // list holds it twice.
                    M_State state = new M_State();
                    state.Id = Db.ToInteger(sqlResponse["state_id"]);
                    state.Code = Db.ToString(sqlResponse["code"]);
                    state.Name = Db.ToString(sqlResponse["name"]);
                    state.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.State.Add(state);
                }
            }

            if (dataSet.Tables.Count > 21 && dataSet.Tables[20].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[20].Rows)
                {
                    // Table 20 fills ERDecisions, and table 21 holds the reasons that go with
                    // these decisions.
                    M_Decision eRDecision = new M_Decision();
                    eRDecision.Id = Db.ToInteger(sqlResponse["mst_decision_id"]);
                    eRDecision.Code = Db.ToString(sqlResponse["code"]);
                    eRDecision.Name = Db.ToString(sqlResponse["name"]);
                    eRDecision.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Response.ERDecisions.Add(eRDecision);
                }
            }

            // From this block on, the guard compares the count with the index it reads. Table 21
            // is read once 22 tables are present.
            if (dataSet.Tables.Count > 21 && dataSet.Tables[21].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[21].Rows)
                {
                    // Reasons also carry reason_type in Type, which lets one list hold reasons of
                    // several kinds.
                    var Reasons = new M_Decision_Reason();
                    Reasons.Id = Db.ToInteger(sqlResponse["mst_decision_reason_id"]);
                    Reasons.Name = Db.ToString(sqlResponse["name"]);
                    Reasons.Code = Db.ToString(sqlResponse["code"]);
                    Reasons.IsActive = Db.ToString(sqlResponse["is_active"]);
                    Reasons.Type = Db.ToString(sqlResponse["reason_type"]);
                    Response.Reasons.Add(Reasons);
                }
            }

            if (dataSet.Tables.Count > 22 && dataSet.Tables[22].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[22].Rows)
                {
                    // Table 22 has the same columns as the models in table 5 and is mapped to
                    // M_Model as well, but it goes into Response.Variants.
                    var Models = new M_Model();
                    Models.Id = Db.ToInteger(sqlResponse["model_id"]);
                    Models.Code = Db.ToString(sqlResponse["code"]);
                    Models.Name = Db.ToString(sqlResponse["name"]);
                    Models.ManfacturerId = Db.ToString(sqlResponse["mst_manufacturer_id"]);
                    Models.IsCompetitor = Db.ToString(sqlResponse["is_competitor"]);

                    Response.Variants.Add(Models);
                }
            }

            if (dataSet.Tables.Count > 23 && dataSet.Tables[23].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[23].Rows)
                {
                    // Competitor models use COM_Model with the same five columns as M_Model and go
                    // into ComPititorModels.
                    var COMModel = new COM_Model();
                    COMModel.Id = Db.ToInteger(sqlResponse["model_id"]);
                    COMModel.Code = Db.ToString(sqlResponse["code"]);
                    COMModel.Name = Db.ToString(sqlResponse["name"]);
                    COMModel.ManfacturerId = Db.ToString(sqlResponse["mst_manufacturer_id"]);
                    COMModel.IsCompetitor = Db.ToString(sqlResponse["is_competitor"]);

                    Response.ComPititorModels.Add(COMModel);
                }
            }


            #endregion

            // The response is returned even when no block ran. In that case every list is left as
            // M_MasterResponse built it.
            return Response;

        }

        /// <summary>
        /// Looks up one finance institution's name and id by its id through
        /// usp_Get_FinanceInstitute. If no row comes back, it returns a FinanceInstitute with
        /// default values.
        /// </summary>
        public FinanceInstitute FinanceIntitutename(int FinanceInstituteId)
        {
            var Response = new FinanceInstitute();

            // The id is sent as a VarChar parameter, so the procedure receives its text form.
            DbParam[] parameters = new DbParam[]
          {
                  new DbParam("@FinanceInstitueId", FinanceInstituteId, SqlDbType.VarChar)
          };
            var dataSet = Db.GetDataSet("usp_Get_FinanceInstitute", parameters);

            // The null and table-count checks protect the indexing of Tables[0]. An empty table
            // simply leaves the loop with nothing to do.
            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                // Each row overwrites the same two properties, so with several rows the last row's
                // values are the ones returned.
                foreach (DataRow sqlResponse in dataSet.Tables[0].Rows)
                {
                    Response.FinanceInstitutename = Db.ToString(sqlResponse["name"]);
                    Response.FinanceInstitutenameId = Db.ToInteger(sqlResponse["finanance_institute_id"]);
                }
            }
            return Response;
        }

        /// <summary>
        /// Returns one page of leads from usp_slst_get_lead_list, filtered by date range, status,
        /// search text and salesman, with req.Sort passed as the lead-score sort option.
        /// recordsCount receives the grand total across all pages, not the number of rows in this
        /// page.
        /// </summary>
        public Sales_Term_List GetLeads(M_Lead_Request req, string search, string status, int salesmanId, out int recordsCount)
        {
            var lst = new Sales_Term_List();
            var reg = new List<M_Prospect_lead>();
            // PageIndex and PageSize go to the procedure unchanged, so the procedure does the
            // paging, along with the date, status and search filtering. This method only maps what
            // comes back.
            DbParam[] parameters = new DbParam[]
           {
                new DbParam("@page_index", req.PageIndex, SqlDbType.Int),
                new DbParam("@page_size", req.PageSize, SqlDbType.Int),
                new DbParam("@user_id", req.UserId, SqlDbType.Int),
                new DbParam("@company_id", req.CompanyId, SqlDbType.Int),
                new DbParam("@dealer_id", req.DealerId, SqlDbType.Int),
                new DbParam("@from_date", req.from_date, SqlDbType.Date),
                new DbParam("@to_date", req.to_date, SqlDbType.Date),
                new DbParam("@status", status, SqlDbType.VarChar),
                new DbParam("@search", search, SqlDbType.VarChar),
                new DbParam("@seles_man_id", salesmanId, SqlDbType.Int),
                new DbParam("@sort_by_lead_score", req.Sort, SqlDbType.VarChar)
           };

            var dataSet = Db.GetDataSet("usp_slst_get_lead_list", parameters);

            // An out parameter must be assigned before the method returns. The count is set to 0
            // first so it has a value even when the result is null or empty.
            recordsCount = 0;

            // Table 0 holds the page of lead rows. If it is missing or empty, the method returns
            // an empty list and recordsCount stays 0, even if table 1 reports a total.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[0].Rows)
                {
                    var sales = new M_Prospect_lead();
                    sales.ProspectId = Db.ToInteger(sqlResponse["pre_enquiry_id"]);
                    sales.CustomerName = Db.ToString(sqlResponse["customer_name"]);
                    sales.Village = Db.ToString(sqlResponse["village"]);
                    sales.City = Db.ToString(sqlResponse["city"]);
                    sales.ProspectCode = Db.ToString(sqlResponse["enquiry_no"]);
                    sales.FollowupDate = Db.ToString(sqlResponse["enquiry_date"]);
                    sales.ExpDeliveryDate = Db.ToString(sqlResponse["exp_delivery_date"]);
                    sales.ModelName = Db.ToString(sqlResponse["model_name"]);
                    sales.Status = Db.ToString(sqlResponse["current_status"]);
                    sales.SalesmanName = Db.ToString(sqlResponse["salesman_name"]);
                    sales.Title = Db.ToString(sqlResponse["title_name"]);
                    // LeadScore is read as a decimal, and LeadStatus is kept separately from the
                    // current_status text held in Status.
                    sales.LeadScore = Db.ToDecimal(sqlResponse["lead_score"]);
                    sales.LeadStatus = Db.ToString(sqlResponse["lead_status"]);
                    lst.SalesTermList.Add(sales);

                    // The total sits in the first row of table 1 and is read again on every lead
                    // row with the same result. For example, a 10-row page with TotalRecords 57
                    // sets recordsCount to 57 ten times.
                    if (dataSet != null && dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                    {
                        // Convert.ToInt32 throws InvalidCastException if TotalRecords is DBNull,
                        // so the procedure must always return a value in this column.
                        recordsCount = Convert.ToInt32(dataSet.Tables[1].Rows[0]["TotalRecords"]);
                    }                    
                }
            }
            return lst;
        }

        /// <summary>
        /// Returns the salesmen for a user, company and dealer as M_Prospect_lead objects in which
        /// only SalesmanId and SalesmanName are set. These pairs can feed the salesmanId filter of
        /// GetLeads.
        /// </summary>
        public List<M_Prospect_lead> GetSalesManList(M_Lead_Request req)
        {
            var reg = new List<M_Prospect_lead>();
            DbParam[] parameters = new DbParam[]
           {
                new DbParam("@user_id", req.UserId, SqlDbType.Int),
                new DbParam("@company_id", req.CompanyId, SqlDbType.Int),
                new DbParam("@dealer_id", req.DealerId, SqlDbType.Int),          
           };

            // The procedure takes no paging parameters, so every salesman it returns is mapped in
            // one list.
            var dataSet = Db.GetDataSet("usp_get_salesman_list", parameters);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[0].Rows)
                {
                    var sales = new M_Prospect_lead();
                    sales.SalesmanId = Db.ToInteger(sqlResponse["employee_id"]);
                    sales.SalesmanName = Db.ToString(sqlResponse["name"]);
                    reg.Add(sales);
                }
            }
            // On a null or empty result, the method returns an empty list rather than null.
            return reg;
        }

        /// <summary>
        /// Returns one page of sale-term records from usp_get_sales_term_list. Unlike the other
        /// list methods, the search text comes from req.Search instead of a separate argument. The
        /// total is read from table 1 in the same way as in GetLeads.
        /// </summary>
        public Sales_Term_List GetSalesterm(M_Lead_Request req, out int recordsCount)
        {
            var lst = new Sales_Term_List();
            var reg = new List<M_Prospect_lead>();
            DbParam[] parameters = new DbParam[]
           {
                new DbParam("@page_index", req.PageIndex, SqlDbType.Int),
                new DbParam("@page_size", req.PageSize, SqlDbType.Int),
                new DbParam("@user_id", req.UserId, SqlDbType.Int),
                new DbParam("@company_id", req.CompanyId, SqlDbType.Int),
                new DbParam("@dealer_id", req.DealerId, SqlDbType.Int),
                new DbParam("@from_date", req.from_date, SqlDbType.Date),
                new DbParam("@to_date", req.to_date, SqlDbType.Date),
                new DbParam("@search", req.Search, SqlDbType.VarChar)
           };

            var dataSet = Db.GetDataSet("usp_get_sales_term_list", parameters);

            // recordsCount is set to 0 before anything else so that an empty result still leaves
            // it assigned.
            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[0].Rows)
                {
                    var sales = new M_Prospect_lead();
                    // Each record carries both the sale order id and the prospect id it came from.
                    sales.SalesOrderId = Db.ToInteger(sqlResponse["trn_sale_order_id"]);
                    sales.ProspectId = Db.ToInteger(sqlResponse["pre_enquiry_id"]);
                    sales.CustomerName = Db.ToString(sqlResponse["customer_name"]);
                    sales.Village = Db.ToString(sqlResponse["village"]);
                    sales.City = Db.ToString(sqlResponse["city"]);
                    sales.ProspectCode = Db.ToString(sqlResponse["enquiry_no"]);
                    // Here ExpDeliveryDate holds the enquiry date and FollowupDate holds the sale
                    // term date. Callers must read these properties with that meaning for this
                    // list.
                    sales.ExpDeliveryDate = Db.ToString(sqlResponse["enquiry_date"]);
                    sales.FollowupDate = Db.ToString(sqlResponse["sale_term_date"]);
                    sales.ModelName = Db.ToString(sqlResponse["model_name"]);
                    sales.Status = Db.ToString(sqlResponse["current_status"]);
                    sales.SalesmanName = Db.ToString(sqlResponse["salesman_name"]);
                    lst.SalesTermList.Add(sales);

                    // The total is read once per row from the first row of table 1, so every pass
                    // sets the same value.
                    if (dataSet != null && dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                    {
                        recordsCount = Convert.ToInt32(dataSet.Tables[1].Rows[0]["TotalRecords"]);
                    }
                }
            }
            return lst;
        }

        /// <summary>
        /// Returns one page of allotments from usp_slst_get_allotment_list, filtered by date range
        /// and the given search text. The total comes back through recordsCount, read from table 1
        /// in the same way as in the other paged methods.
        /// </summary>
        public Sales_Term_List GetAllotmentList(M_Lead_Request req, string search, out int recordsCount)
        {
            var lst = new Sales_Term_List();
            var reg = new List<M_Prospect_lead>();
            DbParam[] parameters = new DbParam[]
           {
                new DbParam("@page_index", req.PageIndex, SqlDbType.Int),
                new DbParam("@page_size", req.PageSize, SqlDbType.Int),
                new DbParam("@user_id", req.UserId, SqlDbType.Int),
                new DbParam("@dealer_id", req.DealerId, SqlDbType.Int),
                new DbParam("@company_id", req.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", req.from_date, SqlDbType.Date),
                new DbParam("@to_date", req.to_date, SqlDbType.Date),
                new DbParam("@search", search, SqlDbType.VarChar)
           };

            // The procedure receives PageIndex and PageSize unchanged and does the paging itself.
            // This method only maps the rows of the page it returns.
            var dataSet = Db.GetDataSet("usp_slst_get_allotment_list", parameters);

            recordsCount = 0;

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[0].Rows)
                {
                    var sales = new M_Prospect_lead();
                    // AllotmentId comes from the trn_outward_id column. The row also links back to
                    // its sale order and prospect.
                    sales.AllotmentId = Db.ToInteger(sqlResponse["trn_outward_id"]);
                    sales.SalesOrderId = Db.ToInteger(sqlResponse["sale_order_id"]);
                    sales.ProspectId = Db.ToInteger(sqlResponse["pre_enquiry_id"]);
                    sales.CustomerName = Db.ToString(sqlResponse["customer_name"]);
                    sales.Village = Db.ToString(sqlResponse["village"]);
                    sales.City = Db.ToString(sqlResponse["city"]);
                    sales.ProspectCode = Db.ToString(sqlResponse["enquiry_no"]);
                    // FollowupDate holds npcc_date here, while the allotment date goes into
                    // AllotmentTime. The chassis number of the allotted unit goes into
                    // AllotmentTractorChasisNo.
                    sales.FollowupDate = Db.ToString(sqlResponse["npcc_date"]);
                    sales.AllotmentTime = Db.ToString(sqlResponse["allotment_date"]);
                    sales.ModelName = Db.ToString(sqlResponse["model_name"]);
                    sales.Status = Db.ToString(sqlResponse["current_status"]);
                    sales.AllotmentTractorChasisNo = Db.ToString(sqlResponse["chasis_no"]);
                    lst.SalesTermList.Add(sales);

                    if (dataSet != null && dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                    {
                        recordsCount = Convert.ToInt32(dataSet.Tables[1].Rows[0]["TotalRecords"]);
                    }
                }
            }
            return lst;
        }

        /// <summary>
        /// Returns one page of deliveries from usp_slst_get_delivery_list with the same paging,
        /// date and search parameters as GetAllotmentList. Each row also gets an M_GetWRCPDF
        /// holding its coupon number.
        /// </summary>
        public Sales_Term_List GetDeliveryList(M_Lead_Request req, string search, out int recordsCount)
        {
            var lst = new Sales_Term_List();
            var reg = new List<M_Prospect_lead>();
            DbParam[] parameters = new DbParam[]
           {
                new DbParam("@page_index", req.PageIndex, SqlDbType.Int),
                new DbParam("@page_size", req.PageSize, SqlDbType.Int),
                new DbParam("@user_id", req.UserId, SqlDbType.Int),
                new DbParam("@company_id", req.CompanyId, SqlDbType.Int),
                new DbParam("@dealer_id", req.DealerId, SqlDbType.Int),
                new DbParam("@from_date", req.from_date, SqlDbType.Date),
                new DbParam("@to_date", req.to_date, SqlDbType.Date),
                new DbParam("@search", search, SqlDbType.VarChar)
           };

            // As with allotments, paging and filtering happen in the procedure, and this method
            // maps the returned rows.
            var dataSet = Db.GetDataSet("usp_slst_get_delivery_list", parameters);

            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow sqlResponse in dataSet.Tables[0].Rows)
                {
                    var sales = new M_Prospect_lead();
                    // A new M_GetWRCPDF is created for each row, so no two deliveries share a
                    // coupon object.
                    var getWRCPDF = new M_GetWRCPDF();
                    // DeliveryChallanId reads trn_outward_id, the same column that
                    // GetAllotmentList maps to AllotmentId. DeliveryChallanCode comes from doc_no.
                    sales.DeliveryChallanId = Db.ToInteger(sqlResponse["trn_outward_id"]);
                    sales.SalesOrderId = Db.ToInteger(sqlResponse["sale_order_id"]);
                    sales.ProspectId = Db.ToInteger(sqlResponse["pre_enquiry_id"]);
                    sales.CustomerName = Db.ToString(sqlResponse["customer_name"]);
                    sales.Village = Db.ToString(sqlResponse["village"]);
                    sales.City = Db.ToString(sqlResponse["city"]);
                    sales.ProspectCode = Db.ToString(sqlResponse["enquiry_no"]);
                    sales.ProspectDate = Db.ToString(sqlResponse["enquiry_date"]);
                    sales.DeliveredDate = Db.ToString(sqlResponse["date_delivered"]);
                    sales.DeliveryChallanCode = Db.ToString(sqlResponse["doc_no"]);
                    sales.ModelName = Db.ToString(sqlResponse["model_name"]);
                    sales.Status = Db.ToString(sqlResponse["current_status"]);
                    sales.AllotmentTractorChasisNo = Db.ToString(sqlResponse["chasis_no"]);

                    // The total count is taken before the coupon is attached. The order does not
                    // matter, because neither step depends on the other.
                    if (dataSet != null && dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                    {
                        recordsCount = Convert.ToInt32(dataSet.Tables[1].Rows[0]["TotalRecords"]);
                    }

                    // Only CouponNumber is set on the attached object. Its other members keep
                    // their default values.
                    getWRCPDF.CouponNumber = Db.ToString(sqlResponse["coupon_no"]);
                    sales.GetWRCPDF = getWRCPDF;

                    // The row is added after GetWRCPDF is assigned, so every delivery in the list
                    // carries its coupon object.
                    lst.SalesTermList.Add(sales);
                }
            }
            // The list is returned even when empty, and recordsCount is then 0.
            return lst;
        }

    }
}

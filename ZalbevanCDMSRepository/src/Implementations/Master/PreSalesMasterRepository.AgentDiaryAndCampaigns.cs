/*
 * Maps rows returned through the Db helper into salesman agent diary groups, salesman agent
 * diaries, alternate enquiry customers, campaign categories and campaign types, and turns those
 * objects back into DbParam arrays for saving. Each read builds DbParam values, passes them with a
 * procedure name to Db.GetDataRow, Db.GetDataTable or Db.GetDataSet, and copies columns into a new
 * object. The paged reads expect two result tables: the page rows first and a row holding "count"
 * second. Three private fill helpers keep column-to-property mapping in one place for the types
 * that share it, so every result they read must carry the columns they index.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Master;
using System;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    public partial class PreSalesMasterRepository : IPreSalesMasterRepository
    {
        #region Salesman group

        /// <summary>
        /// Reads one group by id, scoped by dealer and company, and returns null when no row comes
        /// back rather than an empty object.
        /// </summary>
        SalesmanAgentDiaryGroup IPreSalesMasterRepository.GetSalesmanAgentDiaryGroupById(int dealerId, int companyId, int salesmanAgentDiaryGroupId)
        {
            DbParam[] parameters = new DbParam[3];
            SalesmanAgentDiaryGroup salesmanAgentDiaryGroup = null;
            // The parameter names, not their array positions, must match what the named procedure
            // declares; the array size of three must equal the number of slots filled or a null
            // entry is passed on.
            parameters[0] = new DbParam("@mst_salesman_agent_diary_group_id", salesmanAgentDiaryGroupId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            DataRow row = Db.GetDataRow("usp_mst_salesmanagentdiary_group_get", parameters);
            // With no row the method returns the null set above, so callers must check the result
            // before use.
            if (row != null)
            {
                salesmanAgentDiaryGroup = new SalesmanAgentDiaryGroup();
                salesmanAgentDiaryGroup.Id = Db.ToInteger(row["mst_salesman_agent_diary_group_id"]);
                salesmanAgentDiaryGroup.Code = Db.ToString(row["Code"]);
                salesmanAgentDiaryGroup.Description = Db.ToString(row["description"]);
                salesmanAgentDiaryGroup.Name = Db.ToString(row["name"]);
                salesmanAgentDiaryGroup.ShortName = Db.ToString(row["short_name"]);
                salesmanAgentDiaryGroup.RefCode = Db.ToString(row["ref_code"]);
                salesmanAgentDiaryGroup.CBy = Db.ToInteger(row["c_by"]);
                salesmanAgentDiaryGroup.CTime = Db.ToDateTime(row["c_time"]);
                // The active flag is read as a single char, while the save methods send it as
                // VarChar.
                salesmanAgentDiaryGroup.IsActive = Db.ToChar(row["is_active"]);
                salesmanAgentDiaryGroup.UBy = Db.ToInteger(row["u_by"]);
                salesmanAgentDiaryGroup.UTime = Db.ToDateTime(row["u_time"]);
            }
            return salesmanAgentDiaryGroup;
        }

        /// <summary>
        /// Sends the group's fields together with its Id and returns the status from Db.Insert
        /// unchanged; the nine slots here must stay in step with the array size.
        /// </summary>
        int IPreSalesMasterRepository.SaveSalesmanAgentDiaryGroup(SalesmanAgentDiaryGroup salesmanAgentDiaryGroup)
        {
            DbParam[] parameters = new DbParam[9];

            parameters[0] = new DbParam("@mst_salesman_agent_diary_group_id", salesmanAgentDiaryGroup.Id, SqlDbType.Int);
            parameters[1] = new DbParam("@code", salesmanAgentDiaryGroup.Code, SqlDbType.VarChar);
            parameters[2] = new DbParam("@description", salesmanAgentDiaryGroup.Description, SqlDbType.VarChar);
            parameters[3] = new DbParam("@name", salesmanAgentDiaryGroup.Name, SqlDbType.VarChar);
            parameters[4] = new DbParam("@short_name", salesmanAgentDiaryGroup.ShortName, SqlDbType.VarChar);
            parameters[5] = new DbParam("@ref_code", salesmanAgentDiaryGroup.RefCode, SqlDbType.VarChar);
            parameters[6] = new DbParam("@c_by", salesmanAgentDiaryGroup.CBy, SqlDbType.Int);
            parameters[7] = new DbParam("@c_time", salesmanAgentDiaryGroup.CTime, SqlDbType.DateTime);
            parameters[8] = new DbParam("@u_by", salesmanAgentDiaryGroup.UBy, SqlDbType.Int);

            // The status value's meaning comes from Db.Insert and the procedure; this method does
            // not inspect it.
            int status = Db.Insert("usp_mst_salesman_agent_diary_group_ins_upd", parameters, true);

            return status;
        }

        #endregion Salesman group

        #region

        /// <summary>
        /// Returns a list in every case: empty when the table is null or has no rows, never null,
        /// unlike the two-argument enquiry and campaign list methods in this class.
        /// </summary>
        IList<SalesmanAgentDiary> IPreSalesMasterRepository.GetSalesmanAgentDiaryList(int dealerId, int companyId, bool flag)
        {
            IList<SalesmanAgentDiary> salesmanAgentDiaryList = new List<SalesmanAgentDiary>();

            DbParam[] parameters = new DbParam[3];
            parameters[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            // The bool is sent as a Bit, so true and false reach the procedure as 1 and 0.
            parameters[2] = new DbParam("@flag", flag, SqlDbType.Bit);
            DataTable table = Db.GetDataTable("usp_mst_salesman_agent_diary_list", parameters);

            // Both checks are needed: a null table would throw on Rows, and a zero-row table
            // simply leaves the list empty.
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    SalesmanAgentDiary salesmanAgentDiary = new SalesmanAgentDiary();
                    salesmanAgentDiary.Id = Db.ToInteger(row["mst_salesman_agent_diary_id"]);
                    // Dealer and company ids are not copied here, so objects from this list carry
                    // only what the list columns give; use the by-id read for those ids.
                    salesmanAgentDiary.SalesmanAgentDiaryGroupId = Db.ToInteger(row["mst_salesman_agent_diary_group_id"]);
                    salesmanAgentDiary.Code = Db.ToString(row["Code"]);
                    salesmanAgentDiary.Description = Db.ToString(row["description"]);
                    salesmanAgentDiary.Name = Db.ToString(row["name"]);
                    salesmanAgentDiary.ShortName = Db.ToString(row["short_name"]);
                    salesmanAgentDiary.RefCode = Db.ToString(row["ref_code"]);
                    salesmanAgentDiary.CBy = Db.ToInteger(row["c_by"]);
                    salesmanAgentDiary.CTime = Db.ToDateTime(row["c_time"]);
                    salesmanAgentDiary.IsActive = Db.ToChar(row["is_active"]);
                    salesmanAgentDiary.UBy = Db.ToInteger(row["u_by"]);
                    salesmanAgentDiary.UTime = Db.ToDateTime(row["u_time"]);
                    salesmanAgentDiaryList.Add(salesmanAgentDiary);
                }
            }
            return salesmanAgentDiaryList;
        }

        /// <summary>
        /// Reads Dealer.DealerId and Dealer.Company.CompanyId, so the caller must supply a diary
        /// whose Dealer and Dealer.Company are both set, or the method throws
        /// NullReferenceException before any data is sent.
        /// </summary>
        int IPreSalesMasterRepository.SaveSalesmanAgentDiary(SalesmanAgentDiary salesmanAgentDiary)
        {
            DbParam[] parameters = new DbParam[12];
            parameters[0] = new DbParam("@mst_salesman_agent_diary_id", salesmanAgentDiary.Id, SqlDbType.Int);
            parameters[1] = new DbParam("@mst_salesman_agent_diary_group_id", salesmanAgentDiary.SalesmanAgentDiaryGroupId, SqlDbType.Int);
            parameters[2] = new DbParam("@code", salesmanAgentDiary.Code, SqlDbType.VarChar);
            parameters[3] = new DbParam("@description", salesmanAgentDiary.Description, SqlDbType.VarChar);
            parameters[4] = new DbParam("@name", salesmanAgentDiary.Name, SqlDbType.VarChar);
            parameters[5] = new DbParam("@short_name", salesmanAgentDiary.ShortName, SqlDbType.VarChar);
            parameters[6] = new DbParam("@ref_code", salesmanAgentDiary.RefCode, SqlDbType.VarChar);
            parameters[7] = new DbParam("@adm_dealer_id", salesmanAgentDiary.Dealer.DealerId, SqlDbType.Int);
            parameters[8] = new DbParam("@adm_company_id", salesmanAgentDiary.Dealer.Company.CompanyId, SqlDbType.Int);
            parameters[9] = new DbParam("@c_by", salesmanAgentDiary.CBy, SqlDbType.Int);
            // IsActive is passed with SqlDbType.VarChar even though reads fill it from a char
            // column.
            parameters[10] = new DbParam("@is_active", salesmanAgentDiary.IsActive, SqlDbType.VarChar);
            parameters[11] = new DbParam("@u_by", salesmanAgentDiary.UBy, SqlDbType.Int);

            int status = Db.Insert("usp_mst_salesman_agent_diary_ins_upd", parameters, true);

            return status;
        }



        /// <summary>
        /// Reads one diary by id within a dealer and company; unlike the list read it also copies
        /// the dealer and company ids back onto the object.
        /// </summary>
        SalesmanAgentDiary IPreSalesMasterRepository.GetSalesmanAgentDiaryById(int dealerId, int companyId, int salesmanAgentDiaryId)
        {
            DbParam[] parameters = new DbParam[3];
            SalesmanAgentDiary salesmanAgentDiary = null;
            parameters[0] = new DbParam("@mst_salesman_agent_diary_id", salesmanAgentDiaryId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            DataRow row = Db.GetDataRow("usp_mst_salesman_agent_diary_get", parameters);
            if (row != null)
            {
                salesmanAgentDiary = new SalesmanAgentDiary();
                salesmanAgentDiary.Id = Db.ToInteger(row["mst_salesman_agent_diary_id"]);
                salesmanAgentDiary.SalesmanAgentDiaryGroupId = Db.ToInteger(row["mst_salesman_agent_diary_group_id"]);
                salesmanAgentDiary.Code = Db.ToString(row["Code"]);
                salesmanAgentDiary.Description = Db.ToString(row["description"]);
                salesmanAgentDiary.Name = Db.ToString(row["name"]);
                salesmanAgentDiary.ShortName = Db.ToString(row["short_name"]);
                salesmanAgentDiary.RefCode = Db.ToString(row["ref_code"]);
                // Writes through Dealer and Dealer.Company, so this relies on a new
                // SalesmanAgentDiary already holding both objects; if either is null this line
                // throws NullReferenceException.
                salesmanAgentDiary.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                salesmanAgentDiary.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                salesmanAgentDiary.CBy = Db.ToInteger(row["c_by"]);
                salesmanAgentDiary.CTime = Db.ToDateTime(row["c_time"]);
                salesmanAgentDiary.IsActive = Db.ToChar(row["is_active"]);
                salesmanAgentDiary.UBy = Db.ToInteger(row["u_by"]);
                salesmanAgentDiary.UTime = Db.ToDateTime(row["u_time"]);
            }
            return salesmanAgentDiary;
        }

        #endregion

        #region EnquiryAlternateCustomer

        /// <summary>
        /// Public paged read: the first table supplies the page of rows and the second supplies the
        /// total count for the caller's pager, returned through recordsCount.
        /// </summary>
        public IList<EnquiryAlternateCustomer> GetEnquiryAlternateCustomerList(int pageIndex, int pageSize, int enquiry, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<EnquiryAlternateCustomer> enquiryAlternateCustomerList = new List<EnquiryAlternateCustomer>();
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            parameters[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            parameters[2] = new DbParam("@enquiry", enquiry, SqlDbType.Int);
            parameters[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            parameters[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            DataSet dataSet = Db.GetDataSet("usp_pre_enquiry_alternate_customer_list_paging", parameters);
            // Setting zero first gives recordsCount a defined value on every path, including a
            // null data set or one with a single table.
            recordsCount = 0;
            // Needs at least two tables; with only one, even if it has rows, the list stays empty
            // and recordsCount stays 0.
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    enquiryAlternateCustomerList.Add(FillEnquiryAlternateCustomer(row));
                }
                // Rows[0] is read directly, so the second table must hold at least one row, with a
                // "count" column.
                DataRow countRow = dataSet.Tables[1].Rows[0];
                if (countRow != null)
                {
                    recordsCount = Db.ToInteger(countRow["count"]);
                }
            }
            return enquiryAlternateCustomerList;
        }

        /// <summary>
        /// Returns null, not an empty list, when the table is null or empty, so callers must check
        /// for null before iterating.
        /// </summary>
        IList<EnquiryAlternateCustomer> IPreSalesMasterRepository.GetEnquiryAlternateCustomerList(int dealerId, int companyId)
        {
            IList<EnquiryAlternateCustomer> enquiryAlternateCustomerList = null;
            DbParam[] parameters = new DbParam[2];
            parameters[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            DataTable table = Db.GetDataTable("usp_pre_enquiry_alternate_customer_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                enquiryAlternateCustomerList = new List<EnquiryAlternateCustomer>();
                foreach (DataRow row in table.Rows)
                {
                    enquiryAlternateCustomerList.Add(FillEnquiryAlternateCustomer(row));
                }
            }
            return enquiryAlternateCustomerList;
        }

        /// <summary>
        /// Reuses FillEnquiryAlternateCustomer, so the single-row result must carry the same
        /// columns as the list results, enquiry_no and enquiry_date included.
        /// </summary>
        EnquiryAlternateCustomer IPreSalesMasterRepository.GetEnquiryAlternateCustomerById(int dealerId, int companyId, int enquiryAlternateCustomerId)
        {
            DbParam[] parameters = new DbParam[3];
            EnquiryAlternateCustomer enquiryAlternateCustomer = null;
            parameters[0] = new DbParam("@pre_enquiry_alternate_customer_id", enquiryAlternateCustomerId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            DataRow row = Db.GetDataRow("usp_pre_enquiry_alternate_customer_get", parameters);
            if (row != null)
            {
                enquiryAlternateCustomer = FillEnquiryAlternateCustomer(row);
            }
            return enquiryAlternateCustomer;
        }

        /// <summary>
        /// Sends the alternate customer name with its enquiry id, dealer, company and audit users;
        /// the returned status is passed through as is.
        /// </summary>
        int IPreSalesMasterRepository.SaveEnquiryAlternateCustomer(EnquiryAlternateCustomer enquiryAlternateCustomer)
        {
            DbParam[] parameters = new DbParam[8];
            parameters[0] = new DbParam("@pre_enquiry_alternate_customer_id", enquiryAlternateCustomer.Id, SqlDbType.Int);
            parameters[1] = new DbParam("@pre_enquiry_id", enquiryAlternateCustomer.EnquiryId, SqlDbType.Int);
            parameters[2] = new DbParam("@alt_customer_name", enquiryAlternateCustomer.AlternateCustomerName, SqlDbType.VarChar);
            // Dealer and Dealer.Company must both be set on the argument or this throws
            // NullReferenceException.
            parameters[3] = new DbParam("@adm_dealer_id", enquiryAlternateCustomer.Dealer.DealerId, SqlDbType.Int);
            parameters[4] = new DbParam("@adm_company_id", enquiryAlternateCustomer.Dealer.Company.CompanyId, SqlDbType.Int);
            parameters[5] = new DbParam("@c_by", enquiryAlternateCustomer.CBy, SqlDbType.Int);
            // The active value sent here is read from is_Active, while
            // FillEnquiryAlternateCustomer writes the IsActive property.
            parameters[6] = new DbParam("@is_active", enquiryAlternateCustomer.is_Active, SqlDbType.VarChar);
            parameters[7] = new DbParam("@u_by", enquiryAlternateCustomer.UBy, SqlDbType.Int);
            
            int status = Db.Insert("usp_pre_enquiry_alternate_customer_ins_upd", parameters, true);
            
            return status;
        }
                        
        /// <summary>
        /// Shared by the paged, full-list and by-id reads; indexing a DataRow by a column name it
        /// lacks throws ArgumentException, so each result feeding this method must include all ten
        /// columns.
        /// </summary>
        private EnquiryAlternateCustomer FillEnquiryAlternateCustomer(DataRow row)
        {
            return new EnquiryAlternateCustomer
            {
                Id = Db.ToInteger(row["pre_enquiry_alternate_customer_id"]),
                EnquiryId = Db.ToInteger(row["pre_enquiry_id"]),
                EnquiryNo = Db.ToString(row["enquiry_no"]),
                EnquiryDate = Db.ToDateTime(row["enquiry_date"]),
                AlternateCustomerName = Db.ToString(row["alt_customer_name"]),
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        #endregion EnquiryAlternateCustomer

        #region Campaign Category

        public IList<CampaignCategory> GetCampaignCategoryList(int adminDealerId, int adminCompanyId)
        {
            DbParam[] parameters = new DbParam[2];
            IList<CampaignCategory> campaignCategories = null;
            parameters[0] = new DbParam("@DealerId", adminDealerId, SqlDbType.Int);
            parameters[1] = new DbParam("@CompanyId", adminCompanyId, SqlDbType.Int);
            DataTable table = Db.GetDataTable("usp_mst_campaign_category_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                campaignCategories = new List<CampaignCategory>();
                foreach (DataRow row in table.Rows)
                {
                    campaignCategories.Add(FillCampaignCategory(row));
                }
            }
            return campaignCategories;
        }

        public int SaveCampaignCategory(CampaignCategory request)
        {
            DbParam[] parameters = new DbParam[11];

            parameters[0] = new DbParam("@Id", request.Id, SqlDbType.Int);
            parameters[1] = new DbParam("@CampaignTypeId", request.CampaignTypeId, SqlDbType.Int);
            parameters[2] = new DbParam("@Code", request.Code, SqlDbType.VarChar);
            parameters[3] = new DbParam("@Description", request.Description, SqlDbType.VarChar);
            parameters[4] = new DbParam("@Name", request.Name, SqlDbType.VarChar);
            parameters[5] = new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar);
            parameters[6] = new DbParam("@RefCode", request.RefCode, SqlDbType.VarChar);
            // Dealer and Dealer.Company must both be non-null on the request or this throws
            // NullReferenceException.
            parameters[7] = new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int);
            parameters[8] = new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int);
            parameters[9] = new DbParam("@CByorUBy", request.CBy, SqlDbType.Int);
            parameters[10] = new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar);

            // The procedure name here is schema-qualified and bracketed, unlike the others; the
            // string is passed to Db.Insert exactly as written.
            int status = Db.Insert("[dbo].[usp_mst_campaign_category_ins_upd]", parameters, true);
            return status;
        }

        /// <summary>
        /// Reads one category by id within a dealer and company and also sends the user id; returns
        /// null when no row comes back.
        /// </summary>
        public CampaignCategory GetCampaignCategoryById(int campaignCategoryId, int dealerId, int companyId, int userId)
        {
            DbParam[] parameters = new DbParam[4];
            CampaignCategory campaignCategory = null;
            parameters[0] = new DbParam("@mst_campaign_category_id", campaignCategoryId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            DataRow row = Db.GetDataRow("usp_mst_campaign_category_get", parameters);
            if (row != null)
            {
                // FillCampaignCategory tolerates a missing group_name column, so this single-row
                // result need not include it.
                campaignCategory = FillCampaignCategory(row);
            }
            return campaignCategory;
        }

        /// <summary>
        /// Paged read filtered by an int group value; works like the enquiry paged read, needing
        /// two tables and reading the total from the second table's first row.
        /// </summary>
        public IList<CampaignCategory> GetCampaignCategoryList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<CampaignCategory> campaignCategoryList = new List<CampaignCategory>();
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            parameters[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            parameters[2] = new DbParam("@group", group, SqlDbType.Int);
            parameters[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            parameters[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            DataSet dataSet = Db.GetDataSet("usp_mst_campaign_category_list_paging", parameters);
            // Zero is the reported total whenever the data set is null or has fewer than two
            // tables.
            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    campaignCategoryList.Add(FillCampaignCategory(row));
                }
                DataRow countRow = dataSet.Tables[1].Rows[0];
                if (countRow != null)
                {
                    recordsCount = Db.ToInteger(countRow["count"]);
                }
            }
            return campaignCategoryList;
        }

        /// <summary>
        /// Fills a category from any of the three category reads; apart from group_name, every
        /// column indexed here must exist in the row, or the indexer throws.
        /// </summary>
        private CampaignCategory FillCampaignCategory(DataRow row)
        {
            CampaignCategory enquiryCampaignCategory = new CampaignCategory();
            enquiryCampaignCategory.Id = Db.ToInteger(row["mst_campaign_category_id"]);            
            enquiryCampaignCategory.CampaignTypeId = Db.ToInteger(row["mst_campaign_type_id"]);
            enquiryCampaignCategory.Code = Db.ToString(row["Code"]);
            enquiryCampaignCategory.Description = Db.ToString(row["description"]);
            enquiryCampaignCategory.Name = Db.ToString(row["name"]);
            enquiryCampaignCategory.ShortName = Db.ToString(row["short_name"]);
            enquiryCampaignCategory.RefCode = Db.ToString(row["ref_code"]);
            // Assumes a new CampaignCategory already holds Dealer and Dealer.Company objects; a
            // null in either throws NullReferenceException here.
            enquiryCampaignCategory.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
            enquiryCampaignCategory.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
            enquiryCampaignCategory.CBy = Db.ToInteger(row["c_by"]);
            enquiryCampaignCategory.CTime = Db.ToDateTime(row["c_time"]);
            enquiryCampaignCategory.IsActive = Db.ToChar(row["is_active"]);
            enquiryCampaignCategory.UBy = Db.ToInteger(row["u_by"]);
            enquiryCampaignCategory.UTime = Db.ToDateTime(row["u_time"]);
            // group_name is optional: a row without that column makes the indexer throw, and the
            // catch then sets GroupName to an empty string so the remaining fields are still
            // returned.
            try
            {
                enquiryCampaignCategory.GroupName = Db.ToString(row["group_name"]);
            }
            catch (Exception)
            {
                // Any exception from the read above, not only a missing column, ends with an empty
                // GroupName rather than failing the whole row.
                enquiryCampaignCategory.GroupName = "";                
            }
            return enquiryCampaignCategory;
        }

        #endregion

        #region Campaign Type

        /// <summary>
        /// Reads one campaign type by id within a dealer and company, sending the user id too, and
        /// returns null when no row is found.
        /// </summary>
        public CampaignType GetCampaignTypeById(int campaignTypeId, int dealerId, int companyId, int userId)
        {
            DbParam[] parameters = new DbParam[4];
            CampaignType campaignType = null;
            parameters[0] = new DbParam("@mst_campaign_type_id", campaignTypeId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            DataRow row = Db.GetDataRow("usp_mst_campaign_type_get", parameters);
            if (row != null)
            {
                campaignType = FillCampaignType(row);
            }
            return campaignType;
        }

        /// <summary>
        /// Returns null rather than an empty list when the table is null or has no rows.
        /// </summary>
        public IList<CampaignType> GetCampaignTypeList(int adminDealerId, int adminCompanyId)
        {
            DbParam[] parameters = new DbParam[2];
            IList<CampaignType> campaignTypes = null;
            parameters[0] = new DbParam("@adm_dealer_id", adminDealerId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_company_id", adminCompanyId, SqlDbType.Int);
            DataTable table = Db.GetDataTable("usp_mst_campaign_type_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                campaignTypes = new List<CampaignType>();
                foreach (DataRow row in table.Rows)
                {
                    campaignTypes.Add(FillCampaignType(row));
                }
            }
            return campaignTypes;
        }

        /// <summary>
        /// Paged read where the filter text is sent as a search string; the result shape matches
        /// the other paged reads, two tables with the count in the second.
        /// </summary>
        public IList<CampaignType> GetCampaignTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<CampaignType> campaignTypeList = new List<CampaignType>();
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            parameters[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            // A null filter is handed on as is; how an empty or null search string narrows the
            // rows is decided by the procedure.
            parameters[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            parameters[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            parameters[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            DataSet dataSet = Db.GetDataSet("usp_mst_campaign_type_list_paging", parameters);
            recordsCount = 0;
            // Fewer than two tables leaves both the list empty and recordsCount at 0.
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    campaignTypeList.Add(FillCampaignType(row));
                }
                // The count table must have at least one row; Rows[0] is indexed without a
                // row-count check.
                DataRow countRow = dataSet.Tables[1].Rows[0];
                if (countRow != null)
                {
                    recordsCount = Db.ToInteger(countRow["count"]);
                }
            }
            return campaignTypeList;
        }

        #endregion Campaign Type
    }
}

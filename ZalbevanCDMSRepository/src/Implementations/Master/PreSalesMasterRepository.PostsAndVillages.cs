/*
 * Reads and saves post and village master records, and reads lists of tractor usages, questions,
 * customers and sale modes, each through a named stored procedure on Db. Every method fills a
 * DbParam array, calls Db.GetDataSet, GetDataTable, GetDataRow or Insert, then copies row columns
 * into business objects with Db.ToInteger, ToString, ToChar and ToDateTime. Posts share the
 * FillPost mapper; villages use FillVillage for the plain list and inline mapping elsewhere. Paged
 * lists take rows from the first result table and the total count from the second. No state is
 * held between calls apart from Db itself.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Master;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    public partial class PreSalesMasterRepository : IPreSalesMasterRepository
    {
        #region GET POST LIST
        /// <summary>
        /// get post list
        /// </summary>
        public IList<Post> GetPostList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Created up front so the caller gets an empty list, never null, when the procedure
            // returns nothing usable.
            IList<Post> postList = new List<Post>();

            // The array length must equal the number of entries filled below; adding a parameter
            // without enlarging it throws IndexOutOfRangeException. The filter text is passed
            // through unchanged as @search_string, including when it is null.
            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            // The paging procedure is read as two result sets: the rows of the requested page
            // first, then a table whose first row holds the total under the column "count".
            DataSet dataSet = Db.GetDataSet("usp_mst_post_list_paging", dbParams);

            // recordsCount is an out parameter, so it is assigned before any branch; it stays 0
            // whenever the data set is null or has fewer than two tables.
            recordsCount = 0;
            // Both tables are required: a result holding only the row table yields an empty list
            // and a count of 0, not a partial page.
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    // Because FillPost is shared with the other post readers, this procedure's
                    // first table must supply every column FillPost reads.
                    postList.Add(FillPost(row));
                }

                // Only the first row of the second table is read. The count comes from the
                // procedure rather than from the rows mapped here, so a page of 10 rows can report
                // a total of 45.
                DataRow pagingData = dataSet.Tables[1].Rows[0];
                if (pagingData != null)
                {
                    recordsCount = Db.ToInteger(pagingData["count"]);
                }
            }
            return postList;
        }
        #endregion

        #region GET POST LIST
        /// <summary>
        /// Explicit interface implementation: this overload is reachable only through an
        /// IPreSalesMasterRepository reference, unlike the public paged overload above. It sends
        /// the adm_ prefixed parameter names and passes flag as a bit.
        /// </summary>
        IList<Post> IPreSalesMasterRepository.GetPostList(int dealerId, int companyId, bool flag)
        {
            IList<Post> postList = new List<Post>();
            DbParam[] dbParams = new DbParam[3];
            dbParams[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            dbParams[2] = new DbParam("@flag", flag, SqlDbType.Bit);

            DataTable dataTable = Db.GetDataTable("usp_mst_post_list", dbParams);

            // A null table or one with no rows leaves the list empty.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    postList.Add(FillPost(row));
                }
            }
            return postList;
        }
        #endregion

        #region GET POST BY ID
        /// <summary>
        /// Also an explicit interface member. The result is null when the procedure returns no row,
        /// so callers must check before using it.
        /// </summary>
        Post IPreSalesMasterRepository.GetPostById(int PostId, int dealerId, int companyId, int userId)
        {
            DbParam[] dbParams = new DbParam[4];
            Post Post = null;

            dbParams[0] = new DbParam("@mst_post_id", PostId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            // GetDataRow yields a single row, so only one Post can come back even if the procedure
            // selects more.
            DataRow dataRow = Db.GetDataRow("usp_mst_post_get", dbParams);

            if (dataRow != null)
            {
                Post = FillPost(dataRow);
            }
            return Post;
        }
        #endregion

        #region SAVE POST
        int IPreSalesMasterRepository.SavePost(Post post)
        {
            DbParam[] dbParams = new DbParam[10];

            dbParams[0] = new DbParam("@mst_post_id", post.Id, SqlDbType.Int);
            dbParams[1] = new DbParam("@code", post.Code, SqlDbType.VarChar);
            dbParams[2] = new DbParam("@description", post.Description, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@name", post.Name, SqlDbType.VarChar);
            dbParams[4] = new DbParam("@short_name", post.ShortName, SqlDbType.VarChar);
            dbParams[5] = new DbParam("@ref_code", post.RefCode, SqlDbType.VarChar);
            // post.Dealer and post.Dealer.Company must both be non-null, or a
            // NullReferenceException is thrown before the procedure runs.
            dbParams[6] = new DbParam("@adm_dealer_id", post.Dealer.DealerId, SqlDbType.Int);
            dbParams[7] = new DbParam("@adm_company_id", post.Dealer.Company.CompanyId, SqlDbType.Int);
            dbParams[8] = new DbParam("@c_by", post.CBy, SqlDbType.Int);
            // IsActive, which FillPost reads back with Db.ToChar, is sent here typed as VarChar.
            dbParams[9] = new DbParam("@is_active", post.IsActive, SqlDbType.VarChar);

            // This name is schema-qualified and bracketed, unlike the names used for reads.
            return Db.Insert("[dbo].[usp_mst_post_ins_upd]", dbParams, true);
        }
        #endregion

        #region FILL POST
        /// <summary>
        /// Maps one row to a Post. Every column named here must exist in the row, or the DataRow
        /// indexer throws ArgumentException. The nested Dealer and Company initializers have no
        /// new, so they assign into objects the new Post already holds; Post's constructor must
        /// create Dealer and its Company.
        /// </summary>
        private Post FillPost(DataRow row)
        {
            return new Post()
            {
                Id = Db.ToInteger(row["mst_post_id"]),
                Code = Db.ToString(row["code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company =
                    {
                        CompanyId = Db.ToInteger(row["adm_company_id"])
                    }
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
            };
        }
        #endregion

        #region GET VILLAGE LIST
        /// <summary>
        /// get Village list
        /// </summary>
        public IList<Village> GetVillageList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Same two-table paging pattern as GetPostList, with the rows mapped inline instead of
            // through FillVillage.
            IList<Village> villageList = new List<Village>();

            // Parameter names match the post paging call, so both paging procedures take the same
            // six inputs.
            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            // Besides the village columns, this procedure's first table must also provide
            // tehsil_name, district_name and state_name.
            DataSet dataSet = Db.GetDataSet("usp_mst_village_list_paging", dbParams);

            // Assigned before the check so the out parameter always has a value, 0 on any
            // incomplete result.
            recordsCount = 0;
            if (dataSet != null && dataSet.Tables.Count > 1)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    var village = new Village();
                    village.Id = Db.ToInteger(row["mst_village_id"]);
                    village.Code = Db.ToString(row["code"]);
                    village.Description = Db.ToString(row["description"]);
                    village.Name = Db.ToString(row["name"]);
                    village.ShortName = Db.ToString(row["short_name"]);
                    village.RefCode = Db.ToString(row["ref_code"]);
                    village.TehsilId = Db.ToInteger(row["mst_tehsil_id"]);
                    village.IsTerritory2 = Db.ToString(row["is_territory"]);
                    village.Classification1 = Db.ToString(row["classification1"]);
                    village.Classification2 = Db.ToString(row["classification2"]);
                    village.DistrictId = Db.ToInteger(row["mst_district_id"]);
                    village.BlockId = Db.ToInteger(row["mst_block_id"]);
                    village.PostId = Db.ToInteger(row["mst_post_id"]);
                    // Dealer and Dealer.Company are written through, so Village must already hold
                    // both objects.
                    village.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    village.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    village.CBy = Db.ToInteger(row["c_by"]);
                    village.CTime = Db.ToDateTime(row["c_time"]);
                    village.IsActive = Db.ToChar(row["is_active"]);
                    village.UBy = Db.ToInteger(row["u_by"]);
                    village.UTime = Db.ToDateTime(row["u_time"]);
                    // These three name columns are read only in the paged list; FillVillage and
                    // GetVillageById do not set them.
                    village.TehsilName = Db.ToString(row["tehsil_name"]);
                    village.DistrictName = Db.ToString(row["district_name"]);
                    village.StateName = Db.ToString(row["state_name"]);
                    villageList.Add(village);
                }

                // Only the first row of the second table is read, and its count becomes
                // recordsCount.
                DataRow pagingData = dataSet.Tables[1].Rows[0];
                if (pagingData != null)
                {
                    recordsCount = Db.ToInteger(pagingData["count"]);
                }
            }
            return villageList;
        }
        #endregion

        #region GET VILLAGE LIST
        /// <summary>
        /// Public overload with optional arguments: tehsilId defaults to 0 and flag to false, and
        /// both are sent to the procedure as given, with no filtering here.
        /// </summary>
        public IList<Village> GetVillageList(int dealerId, int companyId, int tehsilId = 0, bool flag = false)
        {
            IList<Village> villageList = new List<Village>();
            DbParam[] dbParams = new DbParam[4];
            dbParams[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            dbParams[2] = new DbParam("@flag", flag, SqlDbType.Bit);
            dbParams[3] = new DbParam("@tehsil_id", tehsilId, SqlDbType.Int);

            DataTable dataTable = Db.GetDataTable("usp_mst_village_list", dbParams);

            // A null or empty table gives an empty list.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    // FillVillage leaves StateId and the tehsil, district and state names unset.
                    villageList.Add(FillVillage(row));
                }
            }
            return villageList;
        }
        #endregion

        #region GET VILLAGE BY ID
        /// <summary>
        /// Explicit interface member. The row is mapped inline because it also reads mst_state_id,
        /// which FillVillage does not, so the procedure's row must include that column.
        /// </summary>
        Village IPreSalesMasterRepository.GetVillageById(int villageId, int dealerId, int companyId, int userId)
        {
            DbParam[] dbParams = new DbParam[4];
            Village village = null;

            dbParams[0] = new DbParam("@mst_village_id", villageId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            // Returns null when no row comes back; village is created only inside the check below.
            DataRow dataRow = Db.GetDataRow("usp_mst_Village_get", dbParams);

            if (dataRow != null)
            {
                village = new Village();

                village.Id = Db.ToInteger(dataRow["mst_village_id"]);
                village.Code = Db.ToString(dataRow["code"]);
                village.Description = Db.ToString(dataRow["description"]);
                village.Name = Db.ToString(dataRow["name"]);
                village.ShortName = Db.ToString(dataRow["short_name"]);
                village.RefCode = Db.ToString(dataRow["ref_code"]);
                village.TehsilId = Db.ToInteger(dataRow["mst_tehsil_id"]);
                village.IsTerritory2 = Db.ToString(dataRow["is_territory"]);
                village.Classification1 = Db.ToString(dataRow["classification1"]);
                village.Classification2 = Db.ToString(dataRow["classification2"]);
                // StateId is filled only by this reader, while SaveVillage does not send it.
                village.StateId = Db.ToInteger(dataRow["mst_state_id"]);
                village.DistrictId = Db.ToInteger(dataRow["mst_district_id"]);
                village.BlockId = Db.ToInteger(dataRow["mst_block_id"]);
                village.PostId = Db.ToInteger(dataRow["mst_post_id"]);
                // Relies on Village creating Dealer and its Company, as in the other village
                // mappings.
                village.Dealer.DealerId = Db.ToInteger(dataRow["adm_dealer_id"]);
                village.Dealer.Company.CompanyId = Db.ToInteger(dataRow["adm_company_id"]);
                village.CBy = Db.ToInteger(dataRow["c_by"]);
                village.CTime = Db.ToDateTime(dataRow["c_time"]);
                village.IsActive = Db.ToChar(dataRow["is_active"]);
                village.UBy = Db.ToInteger(dataRow["u_by"]);
                village.UTime = Db.ToDateTime(dataRow["u_time"]);
            }
            return village;
        }
        #endregion

        #region SAVE VILLAGE
        /// <summary>
        /// Seventeen parameters go to a single insert-or-update procedure keyed by the village Id.
        /// StateId and the name fields are not sent. As with posts, IsActive travels as VarChar.
        /// </summary>
        int IPreSalesMasterRepository.SaveVillage(Village village)
        {
            // The array length must stay equal to the number of filled slots, here 0 to 16.
            DbParam[] dbParams = new DbParam[17];

            dbParams[0] = new DbParam("@mst_village_id", village.Id, SqlDbType.Int);
            dbParams[1] = new DbParam("@code", village.Code, SqlDbType.VarChar);
            dbParams[2] = new DbParam("@description", village.Description, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@name", village.Name, SqlDbType.VarChar);
            dbParams[4] = new DbParam("@short_name", village.ShortName, SqlDbType.VarChar);
            dbParams[5] = new DbParam("@ref_code", village.RefCode, SqlDbType.VarChar);
            // village.Dealer and its Company must be non-null, or this throws before the database
            // is reached.
            dbParams[6] = new DbParam("@adm_dealer_id", village.Dealer.DealerId, SqlDbType.Int);
            dbParams[7] = new DbParam("@adm_company_id", village.Dealer.Company.CompanyId, SqlDbType.Int);
            dbParams[8] = new DbParam("@c_by", village.CBy, SqlDbType.Int);
            dbParams[9] = new DbParam("@is_active", village.IsActive, SqlDbType.VarChar);
            dbParams[10] = new DbParam("@is_territory", village.IsTerritory2, SqlDbType.VarChar);
            dbParams[11] = new DbParam("@classification1", village.Classification1, SqlDbType.VarChar);
            dbParams[12] = new DbParam("@classification2", village.Classification2, SqlDbType.VarChar);
            dbParams[13] = new DbParam("@mst_district_id", village.DistrictId, SqlDbType.Int);
            dbParams[14] = new DbParam("@mst_block_id", village.BlockId, SqlDbType.Int);
            dbParams[15] = new DbParam("@mst_post_id", village.PostId, SqlDbType.Int);
            dbParams[16] = new DbParam("@mst_tehsil_id", village.TehsilId, SqlDbType.Int);

            // Returns whatever Db.Insert returns, with no further check here.
            return Db.Insert("[dbo].[usp_mst_village_ins_upd]", dbParams, true);
        }
        #endregion

        #region FILL VILLAGE
        /// <summary>
        /// Maps one row to a Village for the non-paged list. Every column listed must be present in
        /// the row. Dealer and Company are filled through nested initializers without new, so the
        /// Village constructor must create them.
        /// </summary>
        private Village FillVillage(DataRow row)
        {
            return new Village()
            {
                Id = Db.ToInteger(row["mst_village_id"]),
                Code = Db.ToString(row["code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                TehsilId = Db.ToInteger(row["mst_tehsil_id"]),
                IsTerritory2 = Db.ToString(row["is_territory"]),
                Classification1 = Db.ToString(row["classification1"]),
                Classification2 = Db.ToString(row["classification2"]),
                DistrictId = Db.ToInteger(row["mst_district_id"]),
                BlockId = Db.ToInteger(row["mst_block_id"]),
                PostId = Db.ToInteger(row["mst_post_id"]),

                Dealer =
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company =
                    {
                        CompanyId = Db.ToInteger(row["adm_company_id"])
                    }
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
            };
        }
        #endregion

        #region GET TRACTOR USAGE LIST
        public IList<TractorUsage> GetTractorUsageList(int dealerId, int companyId, bool flag = false)
        {
            IList<TractorUsage> tractorUsageList = new List<TractorUsage>();
            DbParam[] dbParams = new DbParam[3];
            dbParams[0] = new DbParam("@flag", flag, System.Data.SqlDbType.Bit);
            dbParams[1] = new DbParam("@DealerId", dealerId, System.Data.SqlDbType.Int);
            dbParams[2] = new DbParam("@CompanyId", companyId, System.Data.SqlDbType.Int);

            DataTable dataTable = Db.GetDataTable("usp_mst_tractor_usage_list", dbParams);

            // A null or empty table gives an empty list.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var tractorUsage = new TractorUsage();
                    tractorUsage.Id = Db.ToInteger(row["mst_tractor_usage_id"]);
                    // The group id is read as a plain integer; the group itself is not loaded.
                    tractorUsage.TractorUsageGroupId = Db.ToInteger(row["mst_tractor_usage_group_id"]);
                    tractorUsage.Code = Db.ToString(row["code"]);
                    // Written through Dealer and Dealer.Company, which TractorUsage must already
                    // create.
                    tractorUsage.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    tractorUsage.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    tractorUsage.CBy = Db.ToInteger(row["c_by"]);
                    tractorUsage.CTime = Db.ToDateTime(row["c_time"]);
                    tractorUsage.Description = Db.ToString(row["description"]);
                    tractorUsage.IsActive = Db.ToChar(row["is_active"]);
                    tractorUsage.Name = Db.ToString(row["name"]);
                    tractorUsage.RefCode = Db.ToString(row["ref_code"]);
                    tractorUsage.ShortName = Db.ToString(row["short_name"]);
                    tractorUsage.UBy = Db.ToInteger(row["u_by"]);
                    tractorUsage.UTime = Db.ToDateTime(row["u_time"]);
                    tractorUsageList.Add(tractorUsage);
                }
            }
            return tractorUsageList;
        }
        #endregion

        #region GET QUESTION LIST
        public IList<Question> GetQuestionList(int dealerId, int companyId, bool flag = false)
        {
            IList<Question> questionList = new List<Question>();
            DbParam[] dbParams = new DbParam[3];
            dbParams[0] = new DbParam("@flag", flag, System.Data.SqlDbType.Bit);
            dbParams[1] = new DbParam("@DealerId", dealerId, System.Data.SqlDbType.Int);
            dbParams[2] = new DbParam("@CompanyId", companyId, System.Data.SqlDbType.Int);

            DataTable dataTable = Db.GetDataTable("usp_mst_question_list", dbParams);

            // An empty or null table gives an empty list.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var question = new Question();
                    question.Id = Db.ToInteger(row["mst_question_id"]);
                    question.QuestionName = Db.ToString(row["question"]);
                    // Dealer and Company must exist on a new Question for these writes to work.
                    question.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    question.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    question.CBy = Db.ToInteger(row["c_by"]);
                    question.CTime = Db.ToDateTime(row["c_time"]);
                    question.IsActive = Db.ToChar(row["is_active"]);

                    question.UBy = Db.ToInteger(row["u_by"]);
                    question.UTime = Db.ToDateTime(row["u_time"]);
                    questionList.Add(question);
                }
            }
            return questionList;
        }
        #endregion

        #region GET CUSTOMER LIST
        /// <summary>
        /// Unlike the two methods above, this procedure takes the adm_ prefixed names. Each row is
        /// mapped inline into a Customer.
        /// </summary>
        public IList<Customer> GetCustomerList(int dealerId, int companyId, bool flag = false)
        {
            IList<Customer> customerList = new List<Customer>();
            DbParam[] dbParams = new DbParam[3];
            dbParams[0] = new DbParam("@flag", flag, System.Data.SqlDbType.Bit);
            dbParams[1] = new DbParam("@adm_dealer_id", dealerId, System.Data.SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_company_id", companyId, System.Data.SqlDbType.Int);

            DataTable dataTable = Db.GetDataTable("usp_mst_customer_list", dbParams);

            // An empty or null table gives an empty list.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var customer = new Customer();
                    customer.Id = Db.ToInteger(row["mst_customer_id"]);
                    customer.CustomerTypeId = Db.ToInteger(row["mst_customer_type_id"]);
                    customer.Code = Db.ToString(row["code"]);
                    customer.RefCode = Db.ToString(row["ref_code"]);
                    customer.FirstName = Db.ToString(row["firstname"]);
                    customer.LastName = Db.ToString(row["lastname"]);
                    customer.FatherName = Db.ToString(row["fathername"]);
                    customer.MobNumber = Db.ToString(row["mob_number"]);
                    customer.AltNumber = Db.ToString(row["alt_number"]);
                    // BirthDate and Age are both read as stored columns; nothing here derives one
                    // from the other.
                    customer.BirthDate = Db.ToDateTime(row["birthdate"]);
                    customer.Age = Db.ToInteger(row["age"]);
                    // IsVerified is read with Db.ToChar, like IsActive.
                    customer.IsVerified = Db.ToChar(row["is_verified"]);
                    customer.WhatsappNumber = Db.ToString(row["whatsapp_number"]);
                    customer.LanguageId = Db.ToInteger(row["mst_language_id"]);
                    // UserId comes from adm_user_id in the row, not from any argument, since this
                    // method takes no user id.
                    customer.UserId = Db.ToInteger(row["adm_user_id"]);
                    // Customer must already hold Dealer and its Company.
                    customer.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    customer.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    customer.CBy = Db.ToInteger(row["c_by"]);
                    customer.CTime = Db.ToDateTime(row["c_time"]);
                    customer.IsActive = Db.ToChar(row["is_active"]);
                    customer.UBy = Db.ToInteger(row["u_by"]);
                    customer.UTime = Db.ToDateTime(row["u_time"]);
                    customerList.Add(customer);
                }
            }
            return customerList;
        }
        #endregion

        #region GET SALE MODE LIST
        /// <summary>
        /// Uses the adm_ prefixed parameter names and maps rows inline. It reads no ref_code
        /// column, so RefCode stays at its default.
        /// </summary>
        public IList<SaleMode> GetSaleModeList(int dealerId, int companyId, bool flag = false)
        {
            IList<SaleMode> saleModeList = new List<SaleMode>();
            DbParam[] dbParams = new DbParam[3];
            dbParams[0] = new DbParam("@flag", flag, System.Data.SqlDbType.Bit);
            dbParams[1] = new DbParam("@adm_dealer_id", dealerId, System.Data.SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_company_id", companyId, System.Data.SqlDbType.Int);

            DataTable dataTable = Db.GetDataTable("usp_mst_sale_mode_list", dbParams);

            // A null table or one with no rows leaves the list empty.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var saleMode = new SaleMode();
                    saleMode.Id = Db.ToInteger(row["mst_sale_mode_id"]);
                    saleMode.Code = Db.ToString(row["code"]);
                    saleMode.Description = Db.ToString(row["description"]);
                    saleMode.Name = Db.ToString(row["name"]);
                    saleMode.ShortName = Db.ToString(row["short_name"]);
                    // SaleMode must already hold Dealer and Dealer.Company for these writes.
                    saleMode.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    saleMode.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    saleMode.CBy = Db.ToInteger(row["c_by"]);
                    saleMode.CTime = Db.ToDateTime(row["c_time"]);
                    saleMode.IsActive = Db.ToChar(row["is_active"]);
                    saleMode.UBy = Db.ToInteger(row["u_by"]);
                    saleMode.UTime = Db.ToDateTime(row["u_time"]);
                    saleModeList.Add(saleMode);
                }
            }
            return saleModeList;
        }
        #endregion

    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Master;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.Admin;
using DealerType = Zalbevan.CDMS.BusinessModel.Master.DealerType;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    /// <summary>
    /// Repository for the master-data screens. Every method calls one stored procedure through Db
    /// and maps the returned columns by name onto business-model objects. Column names here must
    /// match the procedure output exactly, since a renamed or missing column fails at the row
    /// indexer.
    /// </summary>
    public class OtherMasterRepository : IOtherMasterRepository
    {
        /// <summary>
        /// Paged bank-manager list. The procedure must return two tables: the page rows first and
        /// then a single row with a "count" column. The count is the total number of matches, not
        /// the size of this page.
        /// </summary>
        public IList<BankManager> GetBankManagerList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<BankManager> bankManagerList = new List<BankManager>();
            var dbparams = new[]
            {
                        new DbParam("@page_index", pageIndex, SqlDbType.Int),
                        new DbParam("@page_size", pageSize, SqlDbType.Int),
                        new DbParam("@search_string", filter, SqlDbType.VarChar),
                        new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                        new DbParam("@company_id", companyId, SqlDbType.Int),
                        new DbParam("@user_id", userId, SqlDbType.Int)
                    };
            // Any result with fewer than two tables is treated as empty. In that case an empty
            // list comes back and recordsCount stays 0.
            var resultList = Db.GetDataSet("usp_mst_bank_manager_list_paging", dbparams);
            recordsCount = 0;
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    // Passes 0 so the "vname" and "tname" columns are not read. Only the
                    // single-record get procedure supplies those columns.
                    bankManagerList.Add(FillBankManager(row, 0));
                }
                // The second table holds the total row count for the pager. It is kept apart from
                // the page rows so the pager can show the full total.
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }
            return bankManagerList;
        }
        /// <summary>
        /// Paged village list. It uses the bank-manager village procedure and follows the same
        /// two-table shape: rows first, then "count".
        /// </summary>
        public IList<Village> GetVillageList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Village> villageList = new List<Village>();
            var dbparams = new[]
            {
                        new DbParam("@page_index", pageIndex, SqlDbType.Int),
                        new DbParam("@page_size", pageSize, SqlDbType.Int),
                        new DbParam("@search_string", filter, SqlDbType.VarChar),
                        new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                        new DbParam("@company_id", companyId, SqlDbType.Int),
                        new DbParam("@user_id", userId, SqlDbType.Int)
                    };
            var resultList = Db.GetDataSet("usp_mst_bank_manager_village_list_paging", dbparams);
            recordsCount = 0;
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    villageList.Add(FillVillageType(row));
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }
            return villageList;
        }
        public IList<Village> GetVillageListByTehsilId(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId,string search, out int recordsCount)
        {
            IList<Village> villageList = new List<Village>();
            var dbparams = new[]
            {
                        new DbParam("@page_index", pageIndex, SqlDbType.Int),
                        new DbParam("@page_size", pageSize, SqlDbType.Int),
                        new DbParam("@search_string", filter, SqlDbType.VarChar),
                        new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                        new DbParam("@company_id", companyId, SqlDbType.Int),
                        new DbParam("@user_id", userId, SqlDbType.Int),
                        new DbParam("@search", search, SqlDbType.VarChar)
                    };
            var resultList = Db.GetDataSet("usp_mst_village_list_paging_by_tehsil_id", dbparams);
            recordsCount = 0;
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    villageList.Add(FillVillageType(row));
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }
            return villageList;
        }
        /// <summary>
        /// Bank names for a dropdown. This returns an empty list, never null, when the procedure
        /// yields no table or no rows.
        /// </summary>
        public IList<Bank> GetBankList(int dealerId, int companyId)
        {
            IList<Bank> banks = new List<Bank>();
            var dbparams = new[]
                {
                    new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@adm_company_id", companyId, SqlDbType.Int)
                };
            var result = Db.GetDataSet("usp_mst_bank_names_get", dbparams);

            if (result != null && result.Tables.Count > 0)
            {
                foreach (DataRow row in result.Tables[0].Rows)
                {
                    banks.Add(FillBankType(row));
                }
            }
            return banks;
        }

        /// <summary>
        /// Insert or update in one procedure. The caller's Id decides which one happens. The
        /// procedure is handed both the village and tehsil ids and their names, so new place names
        /// can be passed along with the ids.
        /// </summary>
        public int SaveBankManager(BankManager request)
        {
            var dbparams = new[]
            {
                        new DbParam("@mst_bank_manager_id", request.Id, SqlDbType.Int),
                        new DbParam("@mst_bank_id", request.BankId, SqlDbType.Int),
                        new DbParam("@name", request.ManagerName, SqlDbType.VarChar),
                        new DbParam("@address1", request.Address1,SqlDbType.VarChar),
                        new DbParam("@address2", request.Address2,SqlDbType.VarChar),
                        new DbParam("@address3", request.Address3,SqlDbType.VarChar),
                        new DbParam("@city_name", request.City, SqlDbType.VarChar),
                        new DbParam("@mst_village_id", request.Village, SqlDbType.Int),
                        new DbParam("@mst_tehsil_id", request.Tehsil, SqlDbType.Int),
                        new DbParam("@pincode", request.Pincode, SqlDbType.VarChar),
                        new DbParam("@phone_no", request.PhNo, SqlDbType.VarChar),
                        new DbParam("@remarks", request.Remarks, SqlDbType.VarChar),
                        new DbParam("@adm_dealer_id", request.Dealer.DealerId, SqlDbType.Int),
                        new DbParam("@adm_company_id", request.Dealer.Company.CompanyId, SqlDbType.Int),
                        new DbParam("@c_by", request.CBy, SqlDbType.Int),
                        new DbParam("@is_active", request.IsActive_1, SqlDbType.VarChar),
                        new DbParam("@village_name", request.VName, SqlDbType.VarChar),
                        new DbParam("@tehsil_name", request.TName, SqlDbType.VarChar),
                        new DbParam("@state_name", request.StateName, SqlDbType.VarChar),
                        new DbParam("@district_name", request.DistrictName, SqlDbType.VarChar)
                    };
            // The integer returned by Db.Insert is what the caller receives as the save outcome.
            return Db.Insert("usp_mst_bank_manager_ins_upd", dbparams, true);
        }
        /// <summary>
        /// Returns null when the procedure yields no row. Callers must handle that before reading
        /// fields.
        /// </summary>
        public BankManager GetBankManagerId(int BankmanagerId, int DealerId, int CompanyId, int UserId)
        {
            var collection = new[]
            {
                new DbParam("@mst_bank_manager_id", BankmanagerId,SqlDbType.Int),
                new DbParam("@adm_dealer_id", DealerId,SqlDbType.Int),
                new DbParam("@adm_company_id", CompanyId,SqlDbType.Int),
                new DbParam("@adm_user_id", UserId,SqlDbType.Int)
            };
            BankManager bankManagerList = null;
            DataRow data = Db.GetDataRow("usp_mst_bank_manager_get", collection);
            if (data != null)
            {
                // Passes 1 because this procedure also returns the "vname" and "tname" display
                // columns.
                bankManagerList = FillBankManager(data, 1);
            }
            return bankManagerList;
        }
        /// <summary>
        /// Shared mapper for bank-manager rows. When val is 1, the row must also carry "vname" and
        /// "tname". Any other value skips them, so list rows without those columns still map.
        /// </summary>
        private BankManager FillBankManager(DataRow row, int val)
        {
            var bankManager = new BankManager
            {
                Id = Db.ToInteger(row["mst_bank_manager_id"]),
                BankId = Db.ToInteger(row["mst_bank_id"]),
                ManagerName = Db.ToString(row["name"]),
                Address1 = Db.ToString(row["address1"]),
                Address2 = Db.ToString(row["address2"]),
                Address3 = Db.ToString(row["address3"]),
                Pincode = Db.ToString(row["pincode"]),
                Village = Db.ToInteger(row["mst_village_id"]),
                Tehsil = Db.ToInteger(row["mst_tehsil_id"]),
            };
            if (val == 1)
            {
                bankManager.VName = Db.ToString(row["vname"]);
                bankManager.TName = Db.ToString(row["tname"]);
            }
            bankManager.PhNo = Db.ToString(row["phone_no"]);
            bankManager.Remarks = Db.ToString(row["remarks"]);
            bankManager.City = Db.ToString(row["city_name"]);
            // Dealer and Company are assigned through, not replaced. This relies on the model
            // creating those nested objects itself.
            bankManager.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
            bankManager.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
            bankManager.CBy = Db.ToInteger(row["c_by"]);
            bankManager.CTime = Db.ToDateTime(row["c_time"]);
            bankManager.IsActive = Db.ToChar(row["is_active"]);
            bankManager.UBy = Db.ToInteger(row["u_by"]);
            bankManager.UTime = Db.ToDateTime(row["u_time"]);
            return bankManager;
        }

        /// <summary>
        /// Maps a bank row. The nested object initializer fills the existing Dealer and Company
        /// instances rather than creating new ones.
        /// </summary>
        private Bank FillBankType(DataRow row)
        {
            Bank bank = new Bank()
            {
                Id = Db.ToInteger(row["id"]),
                Name = Db.ToString(row["name"]),
                Dealer = { Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) }, DealerId = Db.ToInteger(row["adm_dealer_id"]) },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
            return bank;
        }
        /// <summary>
        /// Maps a village row. Both paged village procedures must supply "tname" and
        /// "mst_tehsil_id" in addition to the village columns.
        /// </summary>
        private Village FillVillageType(DataRow row)
        {
            Village village = new Village()
            {
                Id = Db.ToInteger(row["mst_village_id"]),
                Name = Db.ToString(row["name"]),
                TehsilName = Db.ToString(row["tname"]),
                Dealer = { Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) }, DealerId = Db.ToInteger(row["adm_dealer_id"]) },
                TehsilId=Db.ToInteger(row["mst_tehsil_id"])
            };
            return village;
        }
        /* Reference Implementation */

        public IList<Reference> GetReferenceList(int dealerId, int companyId, int userId, bool flag = false)
        {
            IList<Reference> referenceList = null;

            var dbparams = new[]
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };
            var resultList = Db.GetDataTable("[dbo].[usp_adm_reference_list]", dbparams);

            if (resultList != null && resultList.Rows.Count > 0)
            {
                DataTable dt = resultList;
                // Only reference ids 33, 34, 254 and 255 are kept from the full procedure result.
                // Changing this list changes which reference categories this caller sees.
                dt.DefaultView.RowFilter = "adm_reference_id IN(33,34,254,255)";
                // ToTable copies just the rows visible through the filter into a new table.
                // Because of this, the loop below never sees the other ids.
                resultList = dt.DefaultView.ToTable();
                referenceList = new List<Reference>();
                foreach (DataRow dr in resultList.Rows)
                {
                    var reference = new Reference();
                    reference.Id = Db.ToInteger(dr["adm_reference_id"]);
                    reference.Code = Db.ToString(dr["code"]);
                    reference.Name = Db.ToString(dr["name"]);
                    reference.ShortName = Db.ToString(dr["short_name"]);
                    reference.Description = Db.ToString(dr["description"]);
                    reference.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    reference.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    reference.CBy = Db.ToInteger(dr["c_by"]);
                    reference.CTime = Db.ToDateTime(dr["c_time"]);
                    reference.IsActive = Db.ToChar(dr["is_active"]);
                    reference.UBy = Db.ToInteger(dr["u_by"]);
                    reference.UTime = Db.ToDateTime(dr["u_time"]);
                    referenceList.Add(reference);
                }

            }
            return referenceList;
        }

        /// <summary>
        /// Paged reference categories. The Name property is filled from the "description" column,
        /// not from "name".
        /// </summary>
        public IList<Reference> GetReferenceList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Reference> ReferenceList;
            ReferenceList = new List<Reference>();
            var DbParams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            const string ProcName = "usp_adm_reference_paging";
            var resultList = Db.GetDataSet(ProcName, DbParams);
            recordsCount = 0;
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    ReferenceList.Add(FillReferenceDescription(row));
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }

            return ReferenceList;
        }

        /// <summary>
        /// Maps a reference row for the paged grid. Name takes the "description" column, and
        /// "addable" is carried as a string flag.
        /// </summary>
        private Reference FillReferenceDescription(DataRow row)
        {
            var reference = new Reference
            {
                Id = Db.ToInteger(row["adm_reference_id"]),
                Name = Db.ToString(row["description"]),
                Addable = Db.ToString(row["addable"]),
                Dealer = { Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) }, DealerId = Db.ToInteger(row["adm_dealer_id"]) }
            };
            return reference;
        }

        /* Reference List Implementation */
        public IList<ReferenceList> GetReferenceList_List(int referenceId,int dealerId, int companyId, int userId, bool flag = false)
        {
            IList<ReferenceList> referenceList = null;

            var dbparams = new[]
            {
                new DbParam("@reference_id", referenceId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };
            var resultList = Db.GetDataTable("[dbo].[usp_adm_reference_list_list]", dbparams);

            if (resultList != null && resultList.Rows.Count > 0)
            {
                referenceList = new List<ReferenceList>();
                foreach (DataRow dr in resultList.Rows)
                {
                    var referenceList_List = new ReferenceList();
                    referenceList_List.Id = Db.ToInteger(dr["adm_reference_list_id"]);
                    referenceList_List.CategoryId = Db.ToInteger(dr["reference_id"]);
                    referenceList_List.Code = Db.ToString(dr["code"]);
                    referenceList_List.Name = Db.ToString(dr["name"]);
                    referenceList_List.ShortName = Db.ToString(dr["short_name"]);
                    referenceList_List.Description = Db.ToString(dr["description"]);
                    referenceList_List.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    referenceList_List.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    referenceList_List.CBy = Db.ToInteger(dr["c_by"]);
                    referenceList_List.CTime = Db.ToDateTime(dr["c_time"]);
                    referenceList_List.IsActive = Db.ToChar(dr["is_active"]);
                    referenceList_List.UBy = Db.ToInteger(dr["u_by"]);
                    referenceList_List.UTime = Db.ToDateTime(dr["u_time"]);
                    referenceList.Add(referenceList_List);
                }

            }
            return referenceList;
        }

        /// <summary>
        /// Reference items looked up by code string. Like the other unpaged lookups, it returns
        /// null on no rows.
        /// </summary>
        public IList<ReferenceList> GetReferenceList_ByCode(int dealerId, int companyId, int userId,string Code)
        {
            IList<ReferenceList> referenceList = null;

            var dbparams = new[]
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int),
                new DbParam("@code", Code, SqlDbType.VarChar)
            };
            var resultList = Db.GetDataTable("[dbo].[usp_adm_reference_list_bycode]", dbparams);

            if (resultList != null && resultList.Rows.Count > 0)
            {
                referenceList = new List<ReferenceList>();
                foreach (DataRow dr in resultList.Rows)
                {
                    var referenceList_List = new ReferenceList();
                    referenceList_List.Id = Db.ToInteger(dr["adm_reference_list_id"]);
                    referenceList_List.CategoryId = Db.ToInteger(dr["reference_id"]);
                    referenceList_List.Code = Db.ToString(dr["code"]);
                    referenceList_List.Name = Db.ToString(dr["name"]);
                    referenceList_List.ShortName = Db.ToString(dr["short_name"]);
                    referenceList_List.Description = Db.ToString(dr["description"]);
                    referenceList_List.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    referenceList_List.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    referenceList_List.CBy = Db.ToInteger(dr["c_by"]);
                    referenceList_List.CTime = Db.ToDateTime(dr["c_time"]);
                    referenceList_List.IsActive = Db.ToChar(dr["is_active"]);
                    referenceList_List.UBy = Db.ToInteger(dr["u_by"]);
                    referenceList_List.UTime = Db.ToDateTime(dr["u_time"]);
                    referenceList.Add(referenceList_List);
                }

            }
            return referenceList;
        }

        /// <summary>
        /// Paged items of the reference category given by refID. It uses the usual two-table
        /// result: rows first, then "count".
        /// </summary>
        public IList<ReferenceList> GetReferenceList_List(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int refID, out int recordsCount)
        {
            IList<ReferenceList> ReferenceList = new List<ReferenceList>();
            var DbParams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int),
                new DbParam("@reference_id", refID, SqlDbType.Int),
            };
            const string ProcName = "[dbo].[usp_adm_reference_list_paging]";
            var resultList = Db.GetDataSet(ProcName, DbParams);
            recordsCount = 0;
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    ReferenceList.Add(FillReferenceListData(row));
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }

            return ReferenceList;
        }

        /// <summary>
        /// ReferenceID is read as a string here, while SaveReferenceList sends it as an Int
        /// parameter. A value that round-trips must therefore be numeric text.
        /// </summary>
        private ReferenceList FillReferenceListData(DataRow row)
        {
            var referenceList = new ReferenceList
            {
                Id = Db.ToInteger(row["adm_reference_list_id"]),
                ReferenceID = Db.ToString(row["adm_reference_id"]),
                Name = Db.ToString(row["description"]),
                Editable = Db.ToString(row["editable"]),
                Addable = Db.ToString(row["addable"]),
                HName = Db.ToString(row["Gtile"]),
                IsActive = Db.ToChar(row["is_active"]),
                ShortName = Db.ToString(row["short_name"]),
                Dealer = { Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) }, DealerId = Db.ToInteger(row["adm_dealer_id"]) },

            };
            return referenceList;
        }

        /// <summary>
        /// Insert or update of one reference item. Active and Editable are sent as strings because
        /// they are flag text, not booleans.
        /// </summary>
        public int SaveReferenceList(ReferenceList request)
        {
            var dbparams = new[]
            {
                new DbParam("@Id", request.Id , SqlDbType.Int),
                new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar),
                new DbParam("@Name", request.Name, SqlDbType.VarChar),
                new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@IsActive", request.Active, SqlDbType.VarChar),
                new DbParam("@IsEdit", request.Editable, SqlDbType.VarChar),
                new DbParam("@ReferenceID", request.ReferenceID, SqlDbType.Int),
            };
            return Db.Insert("usp_adm_reference_list_ins_upd", dbparams, true);
        }

        /// <summary>
        /// Returns null when no row comes back. Name is filled from the "description" column,
        /// matching FillReferenceListData.
        /// </summary>
        public ReferenceList GetReferenceListById(int id, int dealerId, int companyId, int userId)
        {
            var collection = new[]
            {
                new DbParam("@Reference_list_id", id,SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id", companyId,SqlDbType.Int),
                new DbParam("@adm_user_id", userId,SqlDbType.Int)
            };
            ReferenceList ReferenceList = null;
            DataRow data = Db.GetDataRow("usp_adm_reference_list_get", collection);
            if (data != null)
            {
                ReferenceList = new ReferenceList
                {
                    Id = Db.ToInteger(data["adm_reference_list_id"]),
                    Name = Db.ToString(data["description"]),
                    ShortName = Db.ToString(data["short_name"]),
                    Dealer = { DealerId = Db.ToInteger(data["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(data["adm_company_id"]) } },
                    Active = Db.ToString(data["is_active"]),
                    Editable = Db.ToString(data["editable"]),
                };
            }
            return ReferenceList;
        }
        /* Os charges implementation */
        public IList<OtherCharges> GetOtherChargesList(int dealerId, int companyId, int userId, bool flag = false)
        {
            IList<OtherCharges> otherChargesList = null;

            var dbparams = new[]
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };
            var resultList = Db.GetDataTable("[dbo].[usp_mst_other_charges_list]", dbparams);

            if (resultList != null && resultList.Rows.Count > 0)
            {
                otherChargesList = new List<OtherCharges>();
                foreach (DataRow dr in resultList.Rows)
                {
                    var otherCharge = new OtherCharges();
                    otherCharge.Id = Db.ToInteger(dr["mst_other_charges_id"]);
                    otherCharge.SubCategoryId = Db.ToInteger(dr["subcategory_id"]);
                    otherCharge.Code = Db.ToString(dr["code"]);
                    otherCharge.Name = Db.ToString(dr["name"]);
                    otherCharge.ShortName = Db.ToString(dr["short_name"]);
                    otherCharge.Calculation = Db.ToInteger(dr["calculation"]);
                    otherCharge.IsNegetive = Db.ToString(dr["is_negative"]);
                    otherCharge.Percentage = Db.ToDecimal(dr["percentage"]);
                    otherCharge.Price = Db.ToDecimal(dr["price"]);
                    otherCharge.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    otherCharge.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    otherCharge.CBy = Db.ToInteger(dr["c_by"]);
                    otherCharge.CTime = Db.ToDateTime(dr["c_time"]);
                    otherCharge.IsActive = Db.ToChar(dr["is_active"]);
                    otherCharge.UBy = Db.ToInteger(dr["u_by"]);
                    otherCharge.UTime = Db.ToDateTime(dr["u_time"]);
                    otherChargesList.Add(otherCharge);
                }

            }
            return otherChargesList;
        }

        /// <summary>
        /// Paged other-charges list. Unlike the unpaged one, its rows also carry the category name
        /// "ctg_name".
        /// </summary>
        public IList<OtherCharges> GetOtherChargesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<OtherCharges> otherChargesList;
            otherChargesList = new List<OtherCharges>();
            var DbParams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            const string ProcName = "usp_mst_other_charges_list_paging";
            var resultList = Db.GetDataSet(ProcName, DbParams);
            recordsCount = 0;
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    otherChargesList.Add(FillOtherCharges(row));
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }

            return otherChargesList;
        }
        private OtherCharges FillOtherCharges(DataRow row)
        {
            OtherCharges otherCharge = new OtherCharges
            {
                Id = Db.ToInteger(row["mst_other_charges_id"]),
                SubCategoryId = Db.ToInteger(row["subcategory_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                CtgName = Db.ToString(row["ctg_name"]),
                ShortName = Db.ToString(row["short_name"]),
                Calculation = Db.ToInteger(row["calculation"]),
                IsNegetive = Db.ToString(row["is_negative"]),
                Percentage = Db.ToDecimal(row["percentage"]),
                Price = Db.ToDecimal(row["price"]),
                Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
            return otherCharge;
        }

        /// <summary>
        /// Returns null when no row comes back. The "effective_from" date is formatted as
        /// dd/MM/yyyy text. For example, 5 March 2024 becomes "05/03/2024", which is the format
        /// SaveOtherCharges expects back in EFrom.
        /// </summary>
        public OtherCharges GetOtherChargesById(int id, int dealerId, int companyId, int userId)
        {
            var collection = new[]
            {
                new DbParam("@mst_other_charges_id", id,SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id", companyId,SqlDbType.Int),
                new DbParam("@adm_user_id", userId,SqlDbType.Int)
            };
            OtherCharges otherCharges = null;
            DataRow data = Db.GetDataRow("usp_mst_other_charges_get", collection);
            if (data != null)
            {
                otherCharges = new OtherCharges
                {
                    Id = Db.ToInteger(data["mst_other_charges_id"]),
                    SubCategoryId = Db.ToInteger(data["subcategory_id"]),
                    CategoryId = Db.ToInteger(data["category_id"]),
                    Code = Db.ToString(data["code"]),
                    Name = Db.ToString(data["name"]),
                    ShortName = Db.ToString(data["short_name"]),
                    Calculation = Db.ToInteger(data["calculation"]),
                    IsNegetive = Db.ToString(data["is_negative"]),
                    Percentage = Db.ToDecimal(data["percentage"]),
                    Price = Db.ToDecimal(data["price"]),
                    Dealer = { DealerId = Db.ToInteger(data["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(data["adm_company_id"]) } },
                    CBy = Db.ToInteger(data["c_by"]),
                    CTime = Db.ToDateTime(data["c_time"]),
                    IsActive = Db.ToChar(data["is_active"]),
                    UBy = Db.ToInteger(data["u_by"]),
                    UTime = Db.ToDateTime(data["u_time"]),
                    EFrom = Db.ToDateTime(data["effective_from"]).ToString("dd/MM/yyyy")
                };
            }
            return otherCharges;
        }

        /// <summary>
        /// Percentage and price are both sent as Money. EFrom must be dd/MM/yyyy text, because it
        /// is reparsed into the database date format.
        /// </summary>
        public int SaveOtherCharges(OtherCharges charge)
        {
            var dbparams = new[]
            {
                new DbParam("@mst_other_charges_id", charge.Id, SqlDbType.Int),
                new DbParam("@subcategory_id", charge.SubCategoryId, SqlDbType.Int),
                new DbParam("@code", charge.Code, SqlDbType.VarChar),
                new DbParam("@name", charge.Name, SqlDbType.VarChar),
                new DbParam("@short_name", charge.ShortName,SqlDbType.VarChar),
                new DbParam("@calculation", charge.Calculation,SqlDbType.Int),
                new DbParam("@is_negative", charge.IsNegetive,SqlDbType.VarChar),
                new DbParam("@percentage", charge.Percentage,SqlDbType.Money),
                new DbParam("@price", charge.Price,SqlDbType.Money),
                new DbParam("@adm_dealer_id", charge.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", charge.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@c_by", charge.CBy, SqlDbType.Int),
                new DbParam("@is_active", charge.IsActive_1, SqlDbType.VarChar),
                new DbParam("@effective_from",Common.Common.FormatDate(charge.EFrom,Common.Common.dd_MM_yyyy,Common.Common.FullDateDB), SqlDbType.VarChar)
            };
            return Db.Insert("usp_mst_other_charges_ins_upd", dbparams, true);
        }
        /* Report Header Footer Implementation */
        public IList<ReportHeaderFooter> GetReportHeaderFooterList(int dealerId, int companyId, int userId, bool flag = false)
        {
            var dbparams = new[]
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int),
                 new DbParam("@flag", flag, SqlDbType.Bit)
            };
            var resultList = Db.GetDataTable("usp_mst_report_header_footer_list", dbparams);
            IList<ReportHeaderFooter> reportHeaderFooter = null;
            if (resultList != null && resultList.Rows.Count > 0)
            {
                reportHeaderFooter = new List<ReportHeaderFooter>();
                foreach (DataRow dr in resultList.Rows)
                {
                    var rptHFDetails = new ReportHeaderFooter();
                    rptHFDetails.Id = Db.ToInteger(dr["mst_report_header_footer_id"]);
                    rptHFDetails.ReportId = Db.ToInteger(dr["report_id"]);
                    rptHFDetails.HeaderText = Db.ToString(dr["header_text"]);
                    rptHFDetails.FooterText = Db.ToString(dr["footer_text"]);
                    // A record counts as a footer ('f') when its header text is null or empty, and
                    // as a header ('h') otherwise. For example, header "" with footer "Thanks"
                    // gives 'f'. Header "Invoice" gives 'h' whatever the footer holds.
                    rptHFDetails.Type = (string.IsNullOrEmpty(rptHFDetails.HeaderText) ? 'f' : 'h');
                    rptHFDetails.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    rptHFDetails.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    rptHFDetails.CBy = Db.ToInteger(dr["c_by"]);
                    rptHFDetails.CTime = Db.ToDateTime(dr["c_time"]);
                    rptHFDetails.IsActive = Db.ToChar(dr["is_active"]);
                    rptHFDetails.UBy = Db.ToInteger(dr["u_by"]);
                    rptHFDetails.UTime = Db.ToDateTime(dr["u_time"]);
                    reportHeaderFooter.Add(rptHFDetails);
                }
            }
            return reportHeaderFooter;
        }


        /// <summary>
        /// Paged header/footer list. Type is derived from the header text in the same way as in the
        /// unpaged list.
        /// </summary>
        public IList<ReportHeaderFooter> GetReportHeaderFooterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<ReportHeaderFooter> reportHeaderFooterList;
            reportHeaderFooterList = new List<ReportHeaderFooter>();
            var dbparams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            const string ProcName = "usp_mst_report_header_footer_list_paging";
            var resultList = Db.GetDataSet(ProcName, dbparams);
            recordsCount = 0;
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    reportHeaderFooterList.Add(FillReportHeaderFooter(row));
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }

            return reportHeaderFooterList;
        }

        /// <summary>
        /// Same mapping as the unpaged list plus "report_name". Type is derived, not read from the
        /// row.
        /// </summary>
        private ReportHeaderFooter FillReportHeaderFooter(DataRow row)
        {
            var rptHFDetails = new ReportHeaderFooter();
            rptHFDetails.Id = Db.ToInteger(row["mst_report_header_footer_id"]);
            rptHFDetails.ReportId = Db.ToInteger(row["report_id"]);
            rptHFDetails.ReportName = Db.ToString(row["report_name"]);
            rptHFDetails.HeaderText = Db.ToString(row["header_text"]);
            rptHFDetails.FooterText = Db.ToString(row["footer_text"]);
            rptHFDetails.Type = (string.IsNullOrEmpty(rptHFDetails.HeaderText) ? 'f' : 'h');
            rptHFDetails.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
            rptHFDetails.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
            rptHFDetails.CBy = Db.ToInteger(row["c_by"]);
            rptHFDetails.CTime = Db.ToDateTime(row["c_time"]);
            rptHFDetails.IsActive = Db.ToChar(row["is_active"]);
            rptHFDetails.UBy = Db.ToInteger(row["u_by"]);
            rptHFDetails.UTime = Db.ToDateTime(row["u_time"]);
            return rptHFDetails;
        }

        /// <summary>
        /// Single record. Here Type is read from the stored "flag" column rather than derived from
        /// the header text.
        /// </summary>
        public ReportHeaderFooter GetReportHeaderFooterById(int id, int dealerId, int companyId, int userId)
        {
            var collection = new[]
            {
                new DbParam("@mst_report_header_footer_id", id,SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id", companyId,SqlDbType.Int),
                new DbParam("@adm_user_id", userId,SqlDbType.Int)
            };
            ReportHeaderFooter ReportHeaderFooterDetails = null;
            DataRow data = Db.GetDataRow("usp_mst_report_header_footer_get", collection);
            if (data != null)
            {
                ReportHeaderFooterDetails = new ReportHeaderFooter
                {
                    Id = Db.ToInteger(data["mst_report_header_footer_id"]),
                    ReportId = Db.ToInteger(data["report_id"]),
                    HeaderText = Db.ToString(data["header_text"]),
                    FooterText = Db.ToString(data["footer_text"]),
                    Type = Db.ToChar(data["flag"]),
                    Dealer = { DealerId = Db.ToInteger(data["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(data["adm_company_id"]) } },
                    CBy = Db.ToInteger(data["c_by"]),
                    CTime = Db.ToDateTime(data["c_time"]),
                    IsActive = Db.ToChar(data["is_active"]),
                    UBy = Db.ToInteger(data["u_by"]),
                    UTime = Db.ToDateTime(data["u_time"])
                };
            }
            return ReportHeaderFooterDetails;
        }
        /* Document report implementation */
        public ReportHeaderFooter GetDocumentDetails(string type, int reportid, int dealerId, int companyId, int userId)
        {
            var collection = new[]
            {
                new DbParam("@mst_report_id", reportid,SqlDbType.Int),
                 new DbParam("@type", type,SqlDbType.VarChar),
                new DbParam("@adm_dealer_id", dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id", companyId,SqlDbType.Int),
                new DbParam("@adm_user_id", userId,SqlDbType.Int)
            };
            ReportHeaderFooter ReportHeaderFooterDetails = null;
            DataRow data = Db.GetDataRow("usp_mst_report_header_footer_document_details_get", collection);
            if (data != null)
            {
                ReportHeaderFooterDetails = new ReportHeaderFooter
                {
                    Id = Db.ToInteger(data["mst_report_header_footer_id"]),
                    ReportId = Db.ToInteger(data["report_id"]),
                    HeaderText = Db.ToString(data["text"]),
                    Dealer = { DealerId = Db.ToInteger(data["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(data["adm_company_id"]) } },
                    CBy = Db.ToInteger(data["c_by"]),
                    CTime = Db.ToDateTime(data["c_time"]),
                    IsActive = Db.ToChar(data["is_active"]),
                    UBy = Db.ToInteger(data["u_by"]),
                    UTime = Db.ToDateTime(data["u_time"])
                };
            }
            return ReportHeaderFooterDetails;
        }
        public int SaveReportHeaderFooter(ReportHeaderFooter reportHeaderFooter)
        {
            var dbparams = new[]
            {
                new DbParam("@mst_report_header_footer_id", reportHeaderFooter.Id, SqlDbType.Int),
                new DbParam("@report_id", reportHeaderFooter.ReportId, SqlDbType.Int),
                new DbParam("@header_text", reportHeaderFooter.HeaderText, SqlDbType.VarChar),
                new DbParam("@footer_text", reportHeaderFooter.FooterText, SqlDbType.VarChar),
                new DbParam("@adm_dealer_id", reportHeaderFooter.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", reportHeaderFooter.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@c_by", reportHeaderFooter.CBy, SqlDbType.Int),
                new DbParam("@is_active", reportHeaderFooter.IsActive, SqlDbType.Char),
                new DbParam("@flag", reportHeaderFooter.Type, SqlDbType.Char)
            };
            return Db.Insert("usp_mst_report_header_footer_ins_upd", dbparams, true);
        }
        /// <summary>
        /// Report names for the header/footer screen. It returns null when there are no rows.
        /// </summary>
        public IList<Report> GetReportList(int dealerId, int companyId, int userId, bool flag = false)
        {
            var dbparams = new[]
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int),
                 new DbParam("@flag", flag, SqlDbType.Bit)
            };
            var resultList = Db.GetDataTable("usp_mst_report_list", dbparams);
            IList<Report> reportList = null;
            if (resultList != null && resultList.Rows.Count > 0)
            {
                reportList = new List<Report>();
                foreach (DataRow dr in resultList.Rows)
                {
                    var report = new Report();
                    report.Id = Db.ToInteger(dr["mst_report_id"]);
                    report.Name = Db.ToString(dr["name"]);
                    report.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    report.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    report.CBy = Db.ToInteger(dr["c_by"]);
                    report.CTime = Db.ToDateTime(dr["c_time"]);
                    report.IsActive = Db.ToChar(dr["is_active"]);
                    report.UBy = Db.ToInteger(dr["u_by"]);
                    report.UTime = Db.ToDateTime(dr["u_time"]);
                    reportList.Add(report);
                }
            }
            return reportList;
        }

        /// <summary>
        /// General-master entries for one group id passed as text. It returns null when there are
        /// no rows.
        /// </summary>
        public IList<GeneralMaster> GetListByGenId(int dealerId, int companyId, int userId, string genId)
        {
            var dbparams = new[]
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int),
                 new DbParam("@gen_id", genId, SqlDbType.VarChar)
            };
            var resultList = Db.GetDataTable("usp_mst_general_lis_bygenid", dbparams);
            IList<GeneralMaster> GeneralListArray = null;
            if (resultList != null && resultList.Rows.Count > 0)
            {
                GeneralListArray = new List<GeneralMaster>();
                foreach (DataRow dr in resultList.Rows)
                {
                    GeneralMaster generalListDetails = new GeneralMaster();
                    generalListDetails.Id = Db.ToInteger(dr["mst_general_id"]);
                    generalListDetails.GenId = Db.ToString(dr["gen_id"]);
                    generalListDetails.Code = Db.ToString(dr["code"]);
                    generalListDetails.Name = Db.ToString(dr["name"]);
                    generalListDetails.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    generalListDetails.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    generalListDetails.CBy = Db.ToInteger(dr["c_by"]);
                    generalListDetails.CTime = Db.ToDateTime(dr["c_time"]);
                    generalListDetails.IsActive = Db.ToChar(dr["is_active"]);
                    generalListDetails.UBy = Db.ToInteger(dr["u_by"]);
                    generalListDetails.UTime = Db.ToDateTime(dr["u_time"]);
                    GeneralListArray.Add(generalListDetails);
                }
            }
            return GeneralListArray;
        }
        /// <summary>
        /// Unpaged vendor list. It returns null when there are no rows. Mobile, fax and email live
        /// on AddressInfo, not on the vendor itself.
        /// </summary>
        public IList<Vendor> GetVendorList(int dealerId, int companyId, int userId, bool flag = false)
        {
            IList<Vendor> vendorList = null;

            var dbparams = new[]
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };
            var resultList = Db.GetDataTable("[dbo].[usp_mst_vendor_list]", dbparams);

            if (resultList != null && resultList.Rows.Count > 0)
            {
                vendorList = new List<Vendor>();
                foreach (DataRow dr in resultList.Rows)
                {
                    var vendor = new Vendor();
                    vendor.Id = Db.ToInteger(dr["mst_vendor_id"]);
                    vendor.GLCode = Db.ToString(dr["gl_code"]);
                    vendor.Code = Db.ToString(dr["code"]);
                    vendor.Name = Db.ToString(dr["name"]);
                    vendor.Title = Db.ToString(dr["title"]);
                    vendor.Lst_no = Db.ToString(dr["lst_no"]);
                    vendor.Cst_no = Db.ToString(dr["cst_no"]);
                    vendor.Phone1 = Db.ToString(dr["phone_1"]);
                    vendor.Phone2 = Db.ToString(dr["phone_2"]);
                    vendor.AddressInfo.Mobile = Db.ToString(dr["mobile"]);
                    vendor.AddressInfo.Fax = Db.ToString(dr["fax"]);
                    vendor.AddressInfo.Email = Db.ToString(dr["email"]);
                    vendor.Person = Db.ToString(dr["person"]);
                    vendor.Designation = Db.ToString(dr["designation"]);
                    vendor.VendorType = Db.ToString(dr["vendor_type"]);
                    vendor.OtherDealerCode = Db.ToString(dr["oth_dealer_code"]);
                    vendor.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    vendor.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    vendor.CBy = Db.ToInteger(dr["c_by"]);
                    vendor.CTime = Db.ToDateTime(dr["c_time"]);
                    vendor.IsActive = Db.ToChar(dr["is_active"]);
                    vendor.UBy = Db.ToInteger(dr["u_by"]);
                    vendor.UTime = Db.ToDateTime(dr["u_time"]);
                    vendorList.Add(vendor);
                }

            }
            return vendorList;
        }

        /// <summary>
        /// Paged vendor list. It maps through FillVendor, so its rows must carry "supplier_type",
        /// "sub_type" and "Status" too.
        /// </summary>
        public IList<Vendor> GetVendorList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Vendor> vendorList;
            vendorList = new List<Vendor>();
            var dbparams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)

            };
            const string ProcName = "usp_mst_vendor_list_paging";
            var resultList = Db.GetDataSet(ProcName, dbparams);
            recordsCount = 0;
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    vendorList.Add(FillVendor(row));
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }

            return vendorList;
        }
        /// <summary>
        /// Paged list of other-dealer suppliers. It takes no search text, and only id, code and
        /// name are mapped.
        /// </summary>
        public IList<Vendor> GetSupplierList(int pageIndex, int pageSize, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Vendor> vendorList;
            vendorList = new List<Vendor>();
            var dbparams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            const string ProcName = "usp_mst_supplier_other_dealer_list_paging";
            var resultList = Db.GetDataSet(ProcName, dbparams);
            recordsCount = 0;
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    var Supplier = new Vendor();
                    Supplier.Id = Db.ToInteger(row["id"]);
                    Supplier.Code = Db.ToString(row["code"]);
                    Supplier.Name = Db.ToString(row["name"]);
                    vendorList.Add(Supplier);
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }

            return vendorList;
        }
        /// <summary>
        /// Maps a paged vendor row, including supplier type, sub type and status. These three
        /// columns are not needed by the unpaged list.
        /// </summary>
        private Vendor FillVendor(DataRow row)
        {
            Vendor vendor = new Vendor
            {
                Id = Db.ToInteger(row["mst_vendor_id"]),
                GLCode = Db.ToString(row["gl_code"]),
                SupplierType = Db.ToString(row["supplier_type"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                Title = Db.ToString(row["title"]),
                Lst_no = Db.ToString(row["lst_no"]),
                Cst_no = Db.ToString(row["cst_no"]),
                Phone1 = Db.ToString(row["phone_1"]),
                Phone2 = Db.ToString(row["phone_2"]),
                AddressInfo = 
                {
                    Mobile = Db.ToString(row["mobile"]),
                    Fax = Db.ToString(row["fax"]),
                    Email = Db.ToString(row["email"]),
                    CityName = Db.ToString(row["city_name"])
                },
                Person = Db.ToString(row["person"]),
                Designation = Db.ToString(row["designation"]),
                VendorType = Db.ToString(row["vendor_type"]),
                OtherDealerCode = Db.ToString(row["oth_dealer_code"]),
                Dealer =
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) }
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                SubType = Db.ToString(row["sub_type"]),
                Status = Db.ToInt(row["Status"]),
            };
            return vendor;
        }

       
        /// <summary>
        /// Full vendor record including every address id and the GST number. It returns null when
        /// no row comes back.
        /// </summary>
        public Vendor GetVendorById(int id, int dealerId, int companyId, int userId)
        {
            var collection = new[]
            {
                new DbParam("@mst_vendor_id", id,SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id", companyId,SqlDbType.Int),
                new DbParam("@adm_user_id", userId,SqlDbType.Int)
            };
            Vendor vendor = null;
            DataRow data = Db.GetDataRow("usp_mst_vendor_get", collection);
            if (data != null)
            {
                vendor = new Vendor();
                vendor.Id = Db.ToInteger(data["mst_vendor_id"]);
                vendor.GLCode = Db.ToString(data["gl_code"]);
                vendor.Code = Db.ToString(data["code"]);
                vendor.Name = Db.ToString(data["name"]);
                vendor.Title = Db.ToString(data["title"]);
                vendor.Lst_no = Db.ToString(data["lst_no"]);
                vendor.Cst_no = Db.ToString(data["cst_no"]);
                vendor.Phone1 = Db.ToString(data["phone_1"]);
                vendor.Phone2 = Db.ToString(data["phone_2"]);
                vendor.AddressInfo.Mobile = Db.ToString(data["mobile"]);
                vendor.AddressInfo.Fax = Db.ToString(data["fax"]);
                vendor.AddressInfo.Email = Db.ToString(data["email"]);
                vendor.AddressInfo.Address1 = Db.ToString(data["address1"]);
                vendor.AddressInfo.Address2 = Db.ToString(data["address2"]);
                vendor.AddressInfo.Address3 = Db.ToString(data["address3"]);
                vendor.AddressInfo.Pincode = Db.ToString(data["pincode"]);
                vendor.AddressInfo.VillageId = Db.ToInteger(data["mst_village_id"]);
                vendor.AddressInfo.CityId = Db.ToInteger(data["mst_city_id"]);
                vendor.AddressInfo.BlockId = Db.ToInteger(data["mst_block_id"]);
                vendor.AddressInfo.PostId = Db.ToInteger(data["mst_post_id"]);
                vendor.AddressInfo.DistrictId = Db.ToInteger(data["mst_district_id"]);
                vendor.AddressInfo.StateId = Db.ToInteger(data["mst_state_id"]);
                vendor.AddressInfo.TehsilId = Db.ToInteger(data["mst_tehsil_id"]);
                vendor.AddressInfo.CityName = Db.ToString(data["city_name"]);
                vendor.Person = Db.ToString(data["person"]);
                vendor.Designation = Db.ToString(data["designation"]);
                vendor.VendorType = Db.ToString(data["vendor_type"]);
                vendor.OtherDealerCode = Db.ToString(data["oth_dealer_code"]);
                vendor.Dealer.DealerId = Db.ToInteger(data["adm_dealer_id"]);
                vendor.Dealer.Company.CompanyId = Db.ToInteger(data["adm_company_id"]);
                vendor.CBy = Db.ToInteger(data["c_by"]);
                vendor.CTime = Db.ToDateTime(data["c_time"]);
                vendor.IsActive = Db.ToChar(data["is_active"]);
                vendor.UBy = Db.ToInteger(data["u_by"]);
                vendor.UTime = Db.ToDateTime(data["u_time"]);
                vendor.GSTNNo = Db.ToString(data["gst_no"]);
            }
            return vendor;
        }

        /// <summary>
        /// Insert or update of a vendor. Tehsil, block and post ids are read by GetVendorById but
        /// are not sent here; SaveVendorV1 adds the tehsil id.
        /// </summary>
        public int SaveVendor(Vendor vendor)
        {
            var dbparams = new[]
            {
                new DbParam("@mst_vendor_id", vendor.Id, SqlDbType.Int),
                new DbParam("@gl_code", vendor.GLCode, SqlDbType.VarChar),
                new DbParam("@code", vendor.Code, SqlDbType.VarChar),
                new DbParam("@title", vendor.Title, SqlDbType.VarChar),
                new DbParam("@name", vendor.Name, SqlDbType.VarChar),
                new DbParam("@address1", vendor.AddressInfo.Address1, SqlDbType.VarChar),
                new DbParam("@address2", vendor.AddressInfo.Address2, SqlDbType.VarChar),
                new DbParam("@address3", vendor.AddressInfo.Address3, SqlDbType.VarChar),
                new DbParam("@pincode", vendor.AddressInfo.Pincode, SqlDbType.VarChar),
                new DbParam("@lst_no", vendor.Lst_no, SqlDbType.VarChar),
                new DbParam("@cst_no", vendor.Cst_no, SqlDbType.VarChar),
                new DbParam("@phone_1", vendor.Phone1, SqlDbType.VarChar),
                new DbParam("@phone_2", vendor.Phone2, SqlDbType.VarChar),
                new DbParam("@mobile", vendor.AddressInfo.Mobile, SqlDbType.VarChar),
                new DbParam("@fax", vendor.AddressInfo.Fax, SqlDbType.VarChar),
                new DbParam("@email", vendor.AddressInfo.Email, SqlDbType.VarChar),
                new DbParam("@person", vendor.Person, SqlDbType.VarChar),
                new DbParam("@designation", vendor.Designation, SqlDbType.VarChar),
                new DbParam("@vendor_type", vendor.VendorType, SqlDbType.VarChar),
                new DbParam("@oth_dealer_code", vendor.OtherDealerCode, SqlDbType.VarChar),
                new DbParam("@mst_village_id", vendor.AddressInfo.VillageId, SqlDbType.Int),
                new DbParam("@mst_city_id", vendor.AddressInfo.CityId, SqlDbType.Int),
                new DbParam("@mst_district_id", vendor.AddressInfo.DistrictId, SqlDbType.Int),
                new DbParam("@mst_state_id", vendor.AddressInfo.StateId, SqlDbType.Int),
                new DbParam("@city_name", vendor.AddressInfo.CityName, SqlDbType.VarChar),
                new DbParam("@adm_dealer_id", vendor.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", vendor.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@c_by", vendor.CBy, SqlDbType.Int),
                new DbParam("@is_active", vendor.IsActive, SqlDbType.Char),
                new DbParam("@gst_no", vendor.GSTNNo, SqlDbType.VarChar)
            };
            return Db.Insert("usp_mst_vendor_ins_upd", dbparams, true);
        }

        /// <summary>
        /// Paged spares-group suppliers. The "ref_list_name" column fills VendorType, and the
        /// dealer id is set both on Dealer and directly on the supplier.
        /// </summary>
        public IList<SparesGroupSupplier> GetSuppliersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {

            IList<SparesGroupSupplier> supplierList;
            supplierList = new List<SparesGroupSupplier>();
            var dbparams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            const string ProcName = "usp_mst_supplier_list_paging";
            var resultList = Db.GetDataSet(ProcName, dbparams);
            recordsCount = 0;
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    var supplier = new SparesGroupSupplier();
                    supplier.Id = Db.ToInteger(row["mst_vendor_id"]);
                    supplier.Name = Db.ToString(row["name"]);
                    supplier.Address = Db.ToString(row["address1"]);
                    supplier.Place = Db.ToString(row["city_name"]);
                    supplier.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    supplier.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    supplier.CBy = Db.ToInteger(row["c_by"]);
                    supplier.CTime = Db.ToDateTime(row["c_time"]);
                    supplier.IsActive = Db.ToChar(row["is_active"]);
                    supplier.UBy = Db.ToInteger(row["u_by"]);
                    supplier.UTime = Db.ToDateTime(row["u_time"]);
                    supplier.VendorType = Db.ToString(row["ref_list_name"]);
                    supplier.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    supplierList.Add(supplier);
                }

                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }

            return supplierList;
        }
        /// <summary>
        /// Explicit interface implementation, so this is callable only through
        /// IOtherMasterRepository. It returns an empty list, not null, when there are no rows.
        /// </summary>
        IList<SupplierBranchList> IOtherMasterRepository.GetSupplierBranchList(string filter, int dealerId, int companyId, int userId)
        {
            IList<SupplierBranchList> supplierbranchList = new List<SupplierBranchList>();
            var dbparams = new[]
            {
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            const string ProcName = "usp_mst_supplier_branch_list";
            var resultList = Db.GetDataTable(ProcName, dbparams);
            if (resultList != null && resultList.Rows.Count > 0)
            {
                foreach (DataRow row in resultList.Rows)
                {
                    SupplierBranchList supplier = new SupplierBranchList();
                    supplier.vendorId = Db.ToInteger(row["mst_vendor_id"]);
                    supplier.vendorName = Db.ToString(row["name"]);
                    supplierbranchList.Add(supplier);
                }

            }
            return supplierbranchList;
        }

        /// <summary>
        /// Returns "" when no row comes back. Convert.ToString also turns a DBNull "gstnumber" into
        /// "".
        /// </summary>
        public string GetDealerGSTNNo(int dealerId, int companyId, int userId)
        {
            var collection = new[]
            {
                new DbParam("@adm_dealer_id", dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id", companyId,SqlDbType.Int),
                new DbParam("@adm_user_id", userId,SqlDbType.Int)
            };
            string GSTNNo = "";
            DataRow data = Db.GetDataRow("usp_mst_vendor_gstn_no_get", collection);
            if (data != null)
            {
                GSTNNo = Convert.ToString(data["gstnumber"]);
            }
            return GSTNNo;
        }
        /* Tax master implementation */
        public IList<TaxMaster> GetTaxMasterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<TaxMaster> taxList;
            taxList = new List<TaxMaster>();
            var DbParams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            const string ProcName = "usp_mst_tax_master_list_paging";
            var resultList = Db.GetDataSet(ProcName, DbParams);
            recordsCount = 0;
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    taxList.Add(FillTaxMaster(row));
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }
            return taxList;
        }
        /// <summary>
        /// Tax modules for a dropdown. It returns an empty list when nothing comes back.
        /// </summary>
        public IList<TaxModule> GetTaxModulesList(int dealerId, int companyId)
        {
            IList<TaxModule> taxModuleList = new List<TaxModule>();
            var dbparams = new[]
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };
            var resultList = Db.GetDataSet("usp_mst_tax_modules_get", dbparams);
            if (resultList != null && resultList.Tables.Count > 0)
            {
                foreach (DataRow dr in resultList.Tables[0].Rows)
                {
                    var taxModule = new TaxModule();
                    taxModule.Id = Db.ToInteger(dr["mst_tax_module_id"]);
                    taxModule.Name = Db.ToString(dr["name"]);
                    taxModule.Code = Db.ToString(dr["code"]);
                    taxModuleList.Add(taxModule);
                }
            }
            return taxModuleList;
        }
        /// <summary>
        /// All tax elements with their module id, so the caller can group them by module.
        /// </summary>
        public IList<TaxElement> GetTaxElementsList(int dealerId, int companyId)
        {
            IList<TaxElement> taxElementList = new List<TaxElement>();
            var dbparams = new[]
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };
            var resultList = Db.GetDataSet("usp_mst_tax_element_get", dbparams);
            if (resultList != null && resultList.Tables.Count > 0)
            {
                foreach (DataRow dr in resultList.Tables[0].Rows)
                {
                    var taxElement = new TaxElement();
                    taxElement.Id = Db.ToInteger(dr["mst_tax_element_id"]);
                    taxElement.ModuleId = Db.ToInteger(dr["tax_module_id"]);
                    taxElement.Name = Db.ToString(dr["name"]);
                    taxElement.Code = Db.ToString(dr["code"]);
                    taxElementList.Add(taxElement);
                }
            }
            return taxElementList;
        }
        /// <summary>
        /// The four group strings are parallel comma-separated lists, one entry per tax detail
        /// line, each ending with a trailing comma. For example, PayTypeGroup "P,A," splits into
        /// ["P","A",""], which gives two detail rows. The other three groups must have at least as
        /// many entries as PayTypeGroup.
        /// </summary>
        public int SaveTaxMaster(int Id, int ModuleId, string EFrom, string Code, string Name, string IsActive, int RetInvoice, int TaxInvoice, string TaxModuleGroup,
            string TaxModuleDepGroup, string PayTypeGroup, string PayValueGroup, int DealerId, int CompanyId, int UserId, string ShortName, string Description)
        {
            var ModuleSplit = TaxModuleGroup.Split(',');
            var DepModuleSplit = TaxModuleDepGroup.Split(',');
            var TypeSplit = PayTypeGroup.Split(',');
            var ValueSplit = PayValueGroup.Split(',');

            // Detail rows for the table-valued parameter. The column order and types must match
            // "tbl_mst_tax_dtl".
            DataTable dtProducts = new DataTable();

            dtProducts.Columns.AddRange(new DataColumn[] {
                            new DataColumn("pa_type", typeof(string)),
                            new DataColumn("pa_value", typeof(decimal)),
                            new DataColumn("effect_on_id", typeof(int)),
                            new DataColumn("tax_element_id", typeof(int))}
            );
            // A lone "," means no detail lines. Splitting it would give ["",""] and add one blank
            // row.
            if (PayTypeGroup != ",")
            {
                // Stops at Length - 1 so the empty entry after the trailing comma is skipped.
                for (int i = 0; i < TypeSplit.Length - 1; i++)
                {
                    // An empty value or dependent-module entry becomes null, so the column stays
                    // NULL instead of failing the decimal or int conversion.
                    dtProducts.Rows.Add(TypeSplit[i],
                        ValueSplit[i] == "" ? null : ValueSplit[i],
                        DepModuleSplit[i] == "" ? null : DepModuleSplit[i],
                        ModuleSplit[i]);
                }
            }
            // EFrom arrives as dd/MM/yyyy and is rewritten to the database date format before it
            // is sent.
            EFrom = Common.Common.FormatDate(EFrom, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            var dbparams = new[]
            {
                new DbParam("@tax_id", Id,SqlDbType.Int),
                new DbParam("@ModuleId",ModuleId,SqlDbType.Int),
                new DbParam("@EFrom",EFrom,SqlDbType.VarChar),
                new DbParam("@Code",Code,SqlDbType.VarChar),
                new DbParam("@Name",Name,SqlDbType.VarChar),
                new DbParam("@IsActive",IsActive,SqlDbType.VarChar),
                 new DbParam("@RetInvoice",RetInvoice==0?"N":"Y",SqlDbType.VarChar),
                 new DbParam("@TaxInvoice",TaxInvoice==0?"N":"Y",SqlDbType.VarChar),
                new DbParam("@DealerId",DealerId,SqlDbType.Int),
                new DbParam("@CompanyId",CompanyId,SqlDbType.Int),
                new DbParam("@CByorUBy",UserId,SqlDbType.Int),
                new DbParam("@ShortName",ShortName, SqlDbType.NVarChar),
                new DbParam("@Desc",Description, SqlDbType.NVarChar)
            };
            // Header values travel as parameters and the detail lines as the "tbl_mst_tax_dtl"
            // table, in a single call.
            return Db.BulkInstertWithParams("usp_mst_tax_master_ins_upd", dtProducts, "tbl_mst_tax_dtl", dbparams);
        }
        /// <summary>
        /// Table 0 holds the tax header and table 1 its detail lines. The result is null when table
        /// 0 has no row, even if table 1 has details.
        /// </summary>
        public TaxMaster GetTaxMasterById(int TaxId, int DealerId, int CompanyId, int UserId)
        {
            var collection = new[]
            {
                new DbParam("@mst_tax_id", TaxId,SqlDbType.Int),
                new DbParam("@adm_dealer_id", DealerId,SqlDbType.Int),
                new DbParam("@adm_company_id", CompanyId,SqlDbType.Int),
                new DbParam("@adm_user_id", UserId,SqlDbType.Int)
            };
            TaxMaster taxMaster = null;
            List<TaxElement> elements = new List<TaxElement>();
            var data = Db.GetDataSet("usp_mst_tax_master_get", collection);
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                taxMaster = new TaxMaster();
                taxMaster.Module = Db.ToString(data.Tables[0].Rows[0]["tax_module_id"]);
                // The effective date comes back as dd/MM/yyyy text, the same format SaveTaxMaster
                // expects.
                taxMaster.EFrom = Db.ToDateTime(data.Tables[0].Rows[0]["effect_from"]).ToString("dd/MM/yyyy");
                taxMaster.Code = Db.ToString(data.Tables[0].Rows[0]["code"]);
                taxMaster.Name = Db.ToString(data.Tables[0].Rows[0]["name"]);
                taxMaster.TaxActive = Db.ToString(data.Tables[0].Rows[0]["is_active"]);
                taxMaster.RetInvoice = Db.ToString(data.Tables[0].Rows[0]["is_default_retail_inv"]) == "N" ? "0" : "1";
                taxMaster.taxInvoice = Db.ToString(data.Tables[0].Rows[0]["is_default_tax_inv"]) == "N" ? "0" : "1";
                taxMaster.ShortName = Db.ToString(data.Tables[0].Rows[0]["short_name"]);
                taxMaster.Description = Db.ToString(data.Tables[0].Rows[0]["description"]);
            }
            if (data != null && data.Tables.Count > 1 && data.Tables[1].Rows.Count > 0)
            {
                foreach (DataRow row in data.Tables[1].Rows)
                {
                    TaxElement tax = new TaxElement();
                    tax.TaxTerm = Db.ToString(row["Tname"]);
                    tax.DepTaxTerm = Db.ToString(row["ETName"]);
                    tax.Type = Db.ToString(row["pa_type"]);
                    tax.Value = Db.ToString(row["pa_value"]);
                    elements.Add(tax);
                }
            }
            // Detail lines are attached only when a header was found. Otherwise null is returned.
            if (taxMaster != null)
            {
                taxMaster.TaxElementList = elements;
            }
            return taxMaster;
        }
        /// <summary>
        /// Maps a paged tax row. Module holds the module name from "mname".
        /// </summary>
        private TaxMaster FillTaxMaster(DataRow row)
        {
            TaxMaster taxMaster = new TaxMaster
            {
                Id = Db.ToInteger(row["mst_tax_id"]),
                Module = Db.ToString(row["mname"]),
                Code = Db.ToString(row["code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                Dealer =
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) }
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
            return taxMaster;
        }
        /* Hour meter parts implementation */
        public IList<HourMeterPart> GetHoursMetersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<HourMeterPart> hourMeterPartList = new List<HourMeterPart>();
            var dbParams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            const string procName = "[dbo].[usp_mst_hourmeter_list_paging]";
            var resultList = Db.GetDataSet(procName, dbParams);
            recordsCount = 0;
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    hourMeterPartList.Add(FillHourMeterPartList(row));
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }

            return hourMeterPartList;
        }
        /// <summary>
        /// Maps an hour-meter part row. HMaterialID is kept as a string.
        /// </summary>
        private HourMeterPart FillHourMeterPartList(DataRow row)
        {
            var hourPart = new HourMeterPart
            {
                Id = Db.ToInteger(row["mst_material_id"]),
                Name = Db.ToString(row["PartNo"]),
                Description = Db.ToString(row["description"]),
                HourMaterialId = Db.ToString(row["HMaterialID"]),
                Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"])
            };
            return hourPart;
        }
        /* Language implementation*/
        public IList<Language> GetLanguageList(int dealerId, int companyId, int userId, bool flag = false)
        {
            IList<Language> languageList = null;

            var dbparams = new[]
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };
            var resultList = Db.GetDataTable("[dbo].[usp_mst_language_list]", dbparams);

            if (resultList != null && resultList.Rows.Count > 0)
            {
                languageList = new List<Language>();
                foreach (DataRow dr in resultList.Rows)
                {
                    var language = new Language();
                    language.Id = Db.ToInteger(dr["mst_language_id"]);
                    language.Code = Db.ToString(dr["code"]);
                    language.Name = Db.ToString(dr["name"]);
                    language.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    language.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    language.CBy = Db.ToInteger(dr["c_by"]);
                    language.CTime = Db.ToDateTime(dr["c_time"]);
                    language.IsActive = Db.ToChar(dr["is_active"]);
                    language.UBy = Db.ToInteger(dr["u_by"]);
                    language.UTime = Db.ToDateTime(dr["u_time"]);
                    languageList.Add(language);
                }

            }
            return languageList;
        }
        /* State implementation*/
        public IList<BaseData> GetStateList(int dealerId, int companyId, int userId, bool flag = false)
        {
            IList<BaseData> stateList = null;

            var dbparams = new[]
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };
            var resultList = Db.GetDataTable("[dbo].[usp_mst_state_list]", dbparams);

            if (resultList != null && resultList.Rows.Count > 0)
            {
                stateList = new List<BaseData>();
                foreach (DataRow dr in resultList.Rows)
                {
                    BaseData state = new BaseData();
                    state.Id = Db.ToInteger(dr["mst_state_id"]);
                    state.Code = Db.ToString(dr["code"]);
                    state.Name = Db.ToString(dr["name"]);
                    state.Dealer.DealerId = Db.ToInteger(dr["adm_dealer_id"]);
                    state.Dealer.Company.CompanyId = Db.ToInteger(dr["adm_company_id"]);
                    state.CBy = Db.ToInteger(dr["c_by"]);
                    state.CTime = Db.ToDateTime(dr["c_time"]);
                    state.IsActive = Db.ToChar(dr["is_active"]);
                    state.UBy = Db.ToInteger(dr["u_by"]);
                    state.UTime = Db.ToDateTime(dr["u_time"]);
                    stateList.Add(state);
                }

            }
            return stateList;
        }
        /* Tehsil implementation */
        public IList<TehsilList> GetTehsilList(List<int> distictId, int dealerId)
        {
            IList<TehsilList> ListarrayList = null;
            // The ids are sent as one comma-separated string. For example, [3, 7] becomes "3,7",
            // and an empty list becomes "".
            string idList = string.Join(",", distictId);
            var DbParams = new[]
            {
                new DbParam("@district_id", idList,SqlDbType.VarChar),
                new DbParam("@dealer_id",dealerId,SqlDbType.Int)
            };
            var resultList = Db.GetDataTable("[dbo].[usp_cc_mst_tehsil_list_multiple_district]", DbParams);

            if (resultList != null && resultList.Rows.Count > 0)
            {
                ListarrayList = new List<TehsilList>();
                foreach (DataRow dr in resultList.Rows)
                {
                    TehsilList TehsilListDetails = new TehsilList
                    {
                        Id = Db.ToInteger(dr["mst_tehsil_id"]),
                        Name = Db.ToString(dr["name"]),
                        Code = Db.ToString(dr["code"]),
                        IsSelected = Db.ToInteger(dr["isselected"])
                    };
                    ListarrayList.Add(TehsilListDetails);
                }
            }
            return ListarrayList;

        }
        /* Generalized delete*/
        public int Delete(int Id, string context, int dealerid, int companyId, int userid)
        {
            var dbparams = new[]
            {
                new DbParam("@context", context, SqlDbType.VarChar),
                new DbParam("@context_id", Id, SqlDbType.Int),
                new DbParam("@dealer_id", dealerid, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userid, SqlDbType.Int)
            };
            int result = Db.Insert("usp_adm_context_delete", dbparams, true);
            return result;
        }
        /// <summary>
        /// Same fields as SaveVendor plus the tehsil id. It reads back a result row with the new
        /// id, dealer code and mobile instead of a bare integer.
        /// </summary>
        public VendorModel SaveVendorV1(Vendor vendor)
        {
            var dbparams = new[]
            {
                new DbParam("@mst_vendor_id", vendor.Id, SqlDbType.Int),
                new DbParam("@gl_code", vendor.GLCode, SqlDbType.VarChar),
                new DbParam("@code", vendor.Code, SqlDbType.VarChar),
                new DbParam("@title", vendor.Title, SqlDbType.VarChar),
                new DbParam("@name", vendor.Name, SqlDbType.VarChar),
                new DbParam("@address1", vendor.AddressInfo.Address1, SqlDbType.VarChar),
                new DbParam("@address2", vendor.AddressInfo.Address2, SqlDbType.VarChar),
                new DbParam("@address3", vendor.AddressInfo.Address3, SqlDbType.VarChar),
                new DbParam("@pincode", vendor.AddressInfo.Pincode, SqlDbType.VarChar),
                new DbParam("@lst_no", vendor.Lst_no, SqlDbType.VarChar),
                new DbParam("@cst_no", vendor.Cst_no, SqlDbType.VarChar),
                new DbParam("@phone_1", vendor.Phone1, SqlDbType.VarChar),
                new DbParam("@phone_2", vendor.Phone2, SqlDbType.VarChar),
                new DbParam("@mobile", vendor.AddressInfo.Mobile, SqlDbType.VarChar),
                new DbParam("@fax", vendor.AddressInfo.Fax, SqlDbType.VarChar),
                new DbParam("@email", vendor.AddressInfo.Email, SqlDbType.VarChar),
                new DbParam("@person", vendor.Person, SqlDbType.VarChar),
                new DbParam("@designation", vendor.Designation, SqlDbType.VarChar),
                new DbParam("@vendor_type", vendor.VendorType, SqlDbType.VarChar),
                new DbParam("@oth_dealer_code", vendor.OtherDealerCode, SqlDbType.VarChar),
                new DbParam("@mst_village_id", vendor.AddressInfo.VillageId, SqlDbType.Int),
                new DbParam("@mst_city_id", vendor.AddressInfo.CityId, SqlDbType.Int),
                new DbParam("@mst_district_id", vendor.AddressInfo.DistrictId, SqlDbType.Int),
                new DbParam("@mst_state_id", vendor.AddressInfo.StateId, SqlDbType.Int),
                new DbParam("@city_name", vendor.AddressInfo.CityName, SqlDbType.VarChar),
                new DbParam("@adm_dealer_id", vendor.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", vendor.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@c_by", vendor.CBy, SqlDbType.Int),
                new DbParam("@is_active", vendor.IsActive, SqlDbType.Char),
                new DbParam("@gst_no", vendor.GSTNNo, SqlDbType.VarChar),
                new DbParam("@mst_tehsil_id", vendor.AddressInfo.TehsilId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_mst_vendor_ins_upd_v1", dbparams);
            VendorModel vm = new VendorModel();
            // Returns an empty VendorModel, with default fields, when the procedure yields no
            // table.
            if (ds !=null && ds.Tables.Count > 0)
            {
                DataRow data = ds.Tables[0].Rows[0];
                if (data != null)
                {
                    vm.resultId = Db.ToInteger(data["result"]);
                    vm.dealer_code = Db.ToString(data["dealer_code"]);
                    vm.mobile = Db.ToString(data["mobile"]);
                }
            }
            return vm;
        }
        /// <summary>
        /// Districts of one state. Only state id and flag are sent, so the result is not scoped to
        /// a dealer or company.
        /// </summary>
        public IList<BaseData> GetDistrictlistByStateId(int stateId, int dealerId, int companyId, int userId, bool flag = false)
        {
            var dbparams = new[]
             {
                 new DbParam("@state_id" ,  stateId, SqlDbType.Int),
                 new DbParam("@flag" ,  flag, SqlDbType.Bit)
             };
            IList<BaseData> itemList = new List<BaseData>();
            DataSet resultList = Db.GetDataSet("usp_cc_mst_district_list", dbparams);
            if (resultList != null && resultList.Tables.Count > 0)
            {
                foreach (DataRow dr in resultList.Tables[0].Rows)
                {
                    var item = new BaseData();
                    item.Id = Db.ToInteger(dr["mst_district_id"]);
                    item.Code = Db.ToString(dr["code"]);
                    item.Name = Db.ToString(dr["name"]);
                    item.Description = Db.ToString(dr["description"]);
                    item.ShortName = Db.ToString(dr["short_name"]);
                    item.RefCode = Db.ToString(dr["ref_code"]);
                    itemList.Add(item);
                }
            }
            return itemList;

        }

        //Dealer Type
        public int SaveDealerType(DealerType dealerType, int dealerId, int companyId, int userId)
        {
            var dbparams = new[]
            {
                new DbParam("@mst_dealer_type_id", dealerType.Id, SqlDbType.Int),
                new DbParam("@name", dealerType.Name, SqlDbType.VarChar),
                new DbParam("@description", dealerType.Description, SqlDbType.VarChar),
                new DbParam("@is_active", dealerType.IsActive, SqlDbType.Char),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@c_by", userId, SqlDbType.Int)
            };

            return Db.Insert("usp_mst_dealer_type_ins_upd", dbparams, true);
        }
        /// <summary>
        /// Paged dealer types with the two-table result: rows first, then "count".
        /// </summary>
        public IList<DealerType> GetDealerTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<DealerType> dealerTypes = new List<DealerType>();

            recordsCount = 0;
            var dbparams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            var resultList = Db.GetDataSet("usp_mst_dealer_type_list_paging", dbparams);
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    DealerType dealerType = new DealerType()
                    {
                        Id = Db.ToInteger(row["mst_dealer_type_id"]),
                        Name = Db.ToString(row["name"]),
                        Description= Db.ToString(row["description"]),
                        IsActive = Db.ToChar(row["is_active"]),
                        RefCode = Db.ToString(row["ref_code"])
                    };

                    dealerTypes.Add(dealerType);
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }
            return dealerTypes;
        }

        /// <summary>
        /// Returns null when no row comes back.
        /// </summary>
        public DealerType GetDealerTypeById(int id, int dealerId, int companyId, int userId)
        {
            var dbParams = new[]
            {
                new DbParam("@mst_dealer_type_id", id,SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };
            DealerType dealerTypes = null;
            DataRow data = Db.GetDataRow("usp_mst_dealer_type_get", dbParams);
            if (data != null)
            {
                dealerTypes = new DealerType();
                dealerTypes.Id = Db.ToInteger(data["mst_dealer_type_id"]);
                dealerTypes.Name = Db.ToString(data["name"]);
                dealerTypes.Description= Db.ToString(data["description"]);
                dealerTypes.IsActive = Db.ToChar(data["is_active"]);
                dealerTypes.Dealer.DealerId = Db.ToInteger(data["adm_dealer_id"]);
                dealerTypes.Dealer.Company.CompanyId = Db.ToInteger(data["adm_company_id"]);
                dealerTypes.CBy = Db.ToInteger(data["c_by"]);
                dealerTypes.CTime = Db.ToDateTime(data["c_time"]);
                dealerTypes.UBy = Db.ToInteger(data["u_by"]);
                dealerTypes.UTime = Db.ToDateTime(data["u_time"]);
                dealerTypes.RefCode = Db.ToString(data["ref_code"]);
            }
            return dealerTypes;
        }
        /// <summary>
        /// Paged insurance products. A null filter is sent as "". totalRecords stays 0 unless the
        /// count table has a row.
        /// </summary>
        public IList<Insurance> GetInsuranceList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int totalRecords)
        {
            IList<Insurance> insuranceList = new List<Insurance>();
            totalRecords = 0;

            try
            {
                var dbparams = new[]
                {
            new DbParam("@page_index", pageIndex, SqlDbType.Int),
            new DbParam("@page_size", pageSize, SqlDbType.Int),
            new DbParam("@search_string", filter ?? "", SqlDbType.VarChar),
            new DbParam("@dealer_id", dealerId, SqlDbType.Int),
            new DbParam("@company_id", companyId, SqlDbType.Int),
            new DbParam("@user_id", userId, SqlDbType.Int)
        };

                var resultList = Db.GetDataSet("usp_mst_insurance_list_paging", dbparams);

                if (resultList != null && resultList.Tables.Count > 1)
                {
                    foreach (DataRow row in resultList.Tables[0].Rows)
                    {
                        var insuranceItem = new Insurance
                        {
                            Id = Db.ToInteger(row["mst_insurance_id"]),
                            PolicyCode = Db.ToString(row["policy_code"]),
                            InsurerName = Db.ToString(row["insurer_name"]),
                            ProductName = Db.ToString(row["product_name"]),
                            CoverageType = Db.ToString(row["coverage_type_name"]),
                            PremiumRatePercent = Db.ToDecimal(row["premium_rate_percent"]),
                            PremiumFlatFee = Db.ToDecimal(row["premium_flat_fee"]),
                            ServiceTaxPercent = Db.ToDecimal(row["service_tax_percent"]),
                            PolicyTermMonths = Db.ToInteger(row["policy_term_months"]),
                            DeductibleAmount = Db.ToDecimal(row["deductible_amount"]),
                            CommissionPercent = Db.ToDecimal(row["commission_percent"]),
                            RenewalAllowed = Db.ToBoolean(row["renewal_allowed"]),
                            EffectiveDate = Db.ToDateTime(row["effective_date"]).ToString("dd/MM/yyyy"),
                            ExpiryDate = Db.ToDateTime(row["expiry_date"]).ToString("dd/MM/yyyy"),
                            IsActive = Db.ToChar(row["is_active"]),
                            CoverageTypeId = Db.ToInteger(row["mst_insurance_coverage_type_id"])
                        };

                        insuranceList.Add(insuranceItem);
                    }

                    // The count is read only when the second table has at least one row.
                    if (resultList.Tables[1].Rows.Count > 0)
                    {
                        DataRow dataRow = resultList.Tables[1].Rows[0];
                        totalRecords = Db.ToInteger(dataRow["count"]);
                    }
                }
            }
            catch (Exception ex)
            {

            }

            return insuranceList;
        }
        /// <summary>
        /// Insert or update of an insurance product. The dealer, company and creating user come
        /// from the session, not from the insurance object. Any exception turns into a return value
        /// of -99.
        /// </summary>
        public int SaveInsurance(Insurance insurance)
        {
            try
            {
                var dbparams = new[]
                {
            new DbParam("@mst_insurance_id", insurance.Id, SqlDbType.Int),
            new DbParam("@policy_code", insurance.PolicyCode, SqlDbType.VarChar),
            new DbParam("@insurer_name", insurance.InsurerName, SqlDbType.VarChar),
            new DbParam("@product_name", insurance.ProductName, SqlDbType.VarChar),
            new DbParam("@coverage_type", insurance.CoverageType, SqlDbType.VarChar),
            new DbParam("@policy_term_months", insurance.PolicyTermMonths, SqlDbType.Int),
            new DbParam("@premium_rate_percent", insurance.PremiumRatePercent, SqlDbType.Decimal),
            new DbParam("@premium_flat_fee", insurance.PremiumFlatFee, SqlDbType.Decimal),
            new DbParam("@service_tax_percent", insurance.ServiceTaxPercent, SqlDbType.Decimal),
            new DbParam("@commission_percent", insurance.CommissionPercent, SqlDbType.Decimal),
            new DbParam("@renewal_allowed",   insurance.RenewalAllowed ? 1 : 0,SqlDbType.Bit),
            new DbParam("@is_active", insurance.IsActive=='Y' ? "Y" : "N", SqlDbType.VarChar),
            new DbParam("@adm_dealer_id", Common.Common.Session_DealerId(),SqlDbType.Int),
            new DbParam("@adm_company_id", Common.Common.Session_CompanyId(),SqlDbType.Int),
            new DbParam("@c_by", Common.Common.Session_UserId(),SqlDbType.Int),
            new DbParam("@mst_insurance_coverage_type_id", insurance.CoverageTypeId , SqlDbType.Int)
        };

                return Db.Insert("usp_mst_insurance_ins_upd", dbparams, true);
            }
            catch (Exception ex)
            {
                return -99;
            }
        }
        /// <summary>
        /// Scoped by the session's dealer, company and user. It returns null when no row comes
        /// back.
        /// </summary>
        public Insurance GetInsuranceById(int Id)
        {
            int dealerId = Common.Common.Session_DealerId();
            int companyId = Common.Common.Session_CompanyId();
            int userId = Common.Common.Session_UserId();

            var collection = new[]
            {
                new DbParam("@mst_insurance_id", Id,SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId,SqlDbType.Int),
                new DbParam("@adm_company_id", companyId,SqlDbType.Int),
                new DbParam("@adm_user_id", userId,SqlDbType.Int)
            };
            Insurance insurance = null;
            DataRow data = Db.GetDataRow("usp_mst_insurance_get", collection);
            if (data != null)
            {
                insurance = new Insurance();
                insurance.Id = Db.ToInteger(data["mst_insurance_id"]);
                insurance.PolicyCode = Db.ToString(data["policy_code"]);
                insurance.InsurerName = Db.ToString(data["insurer_name"]);
                insurance.ProductName = Db.ToString(data["product_name"]);
                insurance.CoverageType = Db.ToString(data["insurance_coverage_type_name"]);
                insurance.PremiumRatePercent = Db.ToDecimal(data["premium_rate_percent"]);
                insurance.PremiumFlatFee = Db.ToDecimal(data["premium_flat_fee"]);
                insurance.ServiceTaxPercent = Db.ToDecimal(data["service_tax_percent"]);
                insurance.PolicyTermMonths = Db.ToInteger(data["policy_term_months"]);
                insurance.DeductibleAmount = Db.ToDecimal(data["deductible_amount"]);
                insurance.CommissionPercent = Db.ToDecimal(data["commission_percent"]);
                insurance.RenewalAllowed = Db.ToBoolean(data["renewal_allowed"]);
                insurance.EffectiveDate = Db.ToDateTime(data["effective_date"]).ToString("dd/MM/yyyy");
                insurance.ExpiryDate = Db.ToDateTime(data["expiry_date"]).ToString("dd/MM/yyyy");
                insurance.IsActive = Db.ToChar(data["is_active"]);
                insurance.CoverageTypeId = Db.ToInteger(data["mst_insurance_coverage_type_id"]);
            }
            return insurance;
        }
        /// <summary>
        /// Lead sources are paged by index, size and search only, with no dealer or company scope.
        /// An empty list is returned when the call fails.
        /// </summary>
        public IList<LeadSource> GetLeadSourceList(int pageIndex, int pageSize, string filter)
        {
            IList<LeadSource> leadSourceList = new List<LeadSource>();

            try
            {
                var dbparams = new[]
                {
            new DbParam("@page_index", pageIndex, SqlDbType.Int),
            new DbParam("@page_size", pageSize, SqlDbType.Int),
            new DbParam("@search_string", filter ?? "", SqlDbType.VarChar)
        };

                var resultList = Db.GetDataSet("usp_mst_lead_source_list_paging", dbparams);

                if (resultList != null)
                {
                    foreach (DataRow row in resultList.Tables[0].Rows)
                    {
                        var leadSource = new LeadSource
                        {
                            Id = Db.ToInteger(row["id"]),
                            Code = Db.ToString(row["code"]),
                            Name = Db.ToString(row["name"]),
                            IsActive = Db.ToChar(row["is_active"])
                        };
                        leadSourceList.Add(leadSource);
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return leadSourceList;
        }
        /// <summary>
        /// Trims the name before saving. Only 'Y' is stored as active, and anything else as "N".
        /// Any exception returns -99.
        /// </summary>
        public int SaveLeadSource(LeadSource leadSource)
        {
            try
            {
                var dbparams = new[]
                {
            new DbParam("@id", leadSource.Id, SqlDbType.Int),
            new DbParam("@name", leadSource.Name?.Trim(), SqlDbType.VarChar),
            new DbParam("@is_active", leadSource.IsActive == 'Y' ? "Y" : "N", SqlDbType.VarChar),
            new DbParam("@c_by", Common.Common.Session_UserId(), SqlDbType.Int)
        };

                return Db.Insert("usp_mst_lead_source_ins_upd", dbparams, true);
            }
            catch (Exception ex)
            {
                return -99;
            }
        }
        /// <summary>
        /// Returns null when no row comes back.
        /// </summary>
        public LeadSource GetLeadSourceById(int id)
        {
            var dbparams = new[]
            {
                new DbParam("@mst_lead_source_id", id, SqlDbType.Int)
            };

            LeadSource leadSource = null;
            DataRow data = Db.GetDataRow("usp_mst_lead_source_get", dbparams);

            if (data != null)
            {
                leadSource = new LeadSource
                {
                    Id = Db.ToInteger(data["id"]),
                    Code = Db.ToString(data["code"]),
                    Name = Db.ToString(data["name"]),
                    IsActive = Db.ToChar(data["is_active"])
                };
            }

            return leadSource;
        }
        /* Delivery Checklist master implementation */
        public IList<DeliveryChecklist> GetDeliveryChecklistList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<DeliveryChecklist> deliveryChecklists = new List<DeliveryChecklist>();
            var DbParams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            const string ProcName = "usp_mst_delivery_checklist_list_paging";
            var resultList = Db.GetDataSet(ProcName, DbParams);
            recordsCount = 0;
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    DeliveryChecklist deliveryChecklist = new DeliveryChecklist
                    {
                        Id = Db.ToInteger(row["mst_delivery_checklist_id"]),
                        Code= Db.ToString(row["code"]),
                        Name = Db.ToString(row["name"]),
                        IsActive = Db.ToChar(row["is_active"])
                    };

                    deliveryChecklists.Add(deliveryChecklist);
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }

            return deliveryChecklists;
        }

        /// <summary>
        /// Returns null when no row comes back.
        /// </summary>
        public DeliveryChecklist GetDeliveryChecklistById(int id, int dealerId, int companyId, int userId)
        {
            var collection = new[]
            {
                new DbParam("@mst_delivery_checklist_id", id,SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };
            DeliveryChecklist deliveryChecklist = null;
            DataRow data = Db.GetDataRow("usp_mst_delivery_checklist_get", collection);
            if (data != null)
            {
                deliveryChecklist = new DeliveryChecklist();
                deliveryChecklist.Id = Db.ToInteger(data["mst_delivery_checklist_id"]);
                deliveryChecklist.Code= Db.ToString(data["code"]);
                deliveryChecklist.Name = Db.ToString(data["name"]);
                deliveryChecklist.IsActive = Db.ToChar(data["is_active"]);
                deliveryChecklist.Dealer.DealerId = Db.ToInteger(data["adm_dealer_id"]);
                deliveryChecklist.Dealer.Company.CompanyId = Db.ToInteger(data["adm_company_id"]);
                deliveryChecklist.CBy = Db.ToInteger(data["c_by"]);
                deliveryChecklist.CTime = Db.ToDateTime(data["c_time"]);
                deliveryChecklist.UBy = Db.ToInteger(data["u_by"]);
                deliveryChecklist.UTime = Db.ToDateTime(data["u_time"]);
            }
            return deliveryChecklist;
        }

        /// <summary>
        /// Only id, name and active flag are saved. The code is not sent.
        /// </summary>
        public int SaveDeliveryChecklist(DeliveryChecklist deliveryChecklists, int dealerId, int companyId, int userId)
        {
            var dbparams = new[]
            {
                new DbParam("@mst_delivery_checklist_id", deliveryChecklists.Id, SqlDbType.Int),
                new DbParam("@name", deliveryChecklists.Name, SqlDbType.VarChar),
                new DbParam("@is_active", deliveryChecklists.IsActive, SqlDbType.Char),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@c_by", userId, SqlDbType.Int)
            };

            return Db.Insert("usp_mst_delivery_checklist_ins_upd", dbparams, true);
        }
        /* Id Type master implementation */
        public IList<IdType> GetIdTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<IdType> idTypeList = new List<IdType>();
            recordsCount = 0;
            var dbparams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            var resultList = Db.GetDataSet("usp_mst_id_type_list_paging", dbparams);
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    IdType idType = new IdType()
                    {
                        Id = Db.ToInteger(row["mst_id_type_id"]),
                        Code = Db.ToString(row["code"]),
                        Name= Db.ToString(row["name"]),
                        Description = Db.ToString(row["description"]),
                        ShortName = Db.ToString(row["short_name"]),
                        IsActive = Db.ToChar(row["is_active"])
                    };

                    idTypeList.Add(idType);
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }
            return idTypeList;
        }

        /// <summary>
        /// Returns null when no row comes back.
        /// </summary>
        public IdType GetIdTypeById(int id, int dealerId, int companyId, int userId)
        {
            var dbParams = new[]
            {
                new DbParam("@mst_id_type_id", id,SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };
            IdType idType = null;
            DataRow data = Db.GetDataRow("usp_mst_id_type_get", dbParams);
            if (data != null)
            {
                idType = new IdType();
                idType.Id = Db.ToInteger(data["mst_id_type_id"]);
                idType.Code = Db.ToString(data["code"]);
                idType.Name= Db.ToString(data["name"]);
                idType.Description = Db.ToString(data["description"]);
                idType.ShortName = Db.ToString(data["short_name"]);
                idType.IsActive = Db.ToChar(data["is_active"]);
                idType.Dealer.DealerId = Db.ToInteger(data["adm_dealer_id"]);
                idType.Dealer.Company.CompanyId = Db.ToInteger(data["adm_company_id"]);
                idType.CBy = Db.ToInteger(data["c_by"]);
                idType.CTime = Db.ToDateTime(data["c_time"]);
                idType.UBy = Db.ToInteger(data["u_by"]);
                idType.UTime = Db.ToDateTime(data["u_time"]);
            }
            return idType;
        }

        /// <summary>
        /// Insert or update of an ID type, scoped by the dealer, company and user passed in.
        /// </summary>
        public int SaveIdType(IdType idType, int dealerId, int companyId, int userId)
        {
            var dbparams = new[]
            {
                new DbParam("@mst_id_type_id", idType.Id, SqlDbType.Int),
                new DbParam("@name", idType.Name, SqlDbType.VarChar),
                new DbParam("@description", idType.Description, SqlDbType.VarChar),
                new DbParam("@short_name", idType.ShortName, SqlDbType.VarChar),
                new DbParam("@is_active", idType.IsActive, SqlDbType.Char),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@c_by", userId, SqlDbType.Int)
            };

            return Db.Insert("usp_mst_id_type_ins_upd", dbparams, true);
        }
        /// <summary>
        /// Coverage types for the session's company and dealer. An empty list is returned when
        /// nothing comes back or the call throws.
        /// </summary>
        public IList<BaseData> GetInsuranceCoverageType()
        {
            var coverageTypes = new List<BaseData>
            {

            };
            try
            {
                var dbparams = new[]
                {
                    new DbParam("@adm_company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),
                    new DbParam("@adm_dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int)
                };
                var resultList = Db.GetDataSet("usp_mst_insurance_coverage_type_get", dbparams);

                if (resultList != null && resultList.Tables.Count > 0)
                {
                    foreach (DataRow dr in resultList.Tables[0].Rows)
                    {
                        var item = new BaseData()
                        {
                            Id = Db.ToInteger(dr["mst_insurance_coverage_type_id"]),
                            Name = Db.ToString(dr["name"])
                        };
                        coverageTypes.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return coverageTypes;
        }
        /* Language master implementation */
        public IList<Language> GetLanguageListNew(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Language> languageList = new List<Language>();
            recordsCount = 0;
            var dbparams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            var resultList = Db.GetDataSet("usp_mst_language_list_paging", dbparams);
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    Language language = new Language()
                    {
                        Id = Db.ToInteger(row["mst_language_id"]),
                        Code = Db.ToString(row["code"]),
                        Name= Db.ToString(row["name"]),
                        Description = Db.ToString(row["description"]),
                        ShortName = Db.ToString(row["short_name"]),
                        IsActive = Db.ToChar(row["is_active"])
                    };

                    languageList.Add(language);
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }
            return languageList;
        }

        /// <summary>
        /// Returns null when no row comes back.
        /// </summary>
        public Language GetLanguageById(int id, int dealerId, int companyId, int userId)
        {
            var dbParams = new[]
            {
                new DbParam("@mst_language_id", id,SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };
            Language language = null;
            DataRow data = Db.GetDataRow("usp_mst_language_get", dbParams);
            if (data != null)
            {
                language = new Language();
                language.Id = Db.ToInteger(data["mst_language_id"]);
                language.Code = Db.ToString(data["code"]);
                language.Name= Db.ToString(data["name"]);
                language.Description = Db.ToString(data["description"]);
                language.ShortName = Db.ToString(data["short_name"]);
                language.IsActive = Db.ToChar(data["is_active"]);
                language.Dealer.DealerId = Db.ToInteger(data["adm_dealer_id"]);
                language.Dealer.Company.CompanyId = Db.ToInteger(data["adm_company_id"]);
                language.CBy = Db.ToInteger(data["c_by"]);
                language.CTime = Db.ToDateTime(data["c_time"]);
                language.UBy = Db.ToInteger(data["u_by"]);
                language.UTime = Db.ToDateTime(data["u_time"]);
            }
            return language;
        }

        public int SaveLanguage(Language language, int dealerId, int companyId, int userId)
        {
            var dbparams = new[]
            {
                new DbParam("@mst_language_id", language.Id, SqlDbType.Int),
                new DbParam("@name", language.Name, SqlDbType.VarChar),
                new DbParam("@description", language.Description, SqlDbType.VarChar),
                new DbParam("@short_name", language.ShortName, SqlDbType.VarChar),
                new DbParam("@is_active", language.IsActive, SqlDbType.Char),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@c_by", userId, SqlDbType.Int)
            };

            return Db.Insert("usp_mst_language_ins_upd", dbparams, true);
        }
        /// <summary>
        /// Villages looked up by the state and district names carried on pinInfo, scoped to the
        /// session company. An empty list is returned on failure.
        /// </summary>
        public IList<Village> GetVillageListByPincode(Pincode pinInfo)
        {
            IList<Village> VillageList = new List<Village>();
            var collection = new[]
            {
                new DbParam("@adm_company_id", Common.Common.Session_CompanyId(),SqlDbType.Int),
                new DbParam("@state_name", pinInfo.StateName,SqlDbType.VarChar),
                new DbParam("@district_name", pinInfo.DistrictName,SqlDbType.VarChar)
            };
            try
            {
                DataSet data = Db.GetDataSet("usp_mst_get_villagelist_by_pincode",collection);
                if(data!=null && data.Tables.Count > 0)
                {
                    foreach(DataRow dr in data.Tables[0].Rows)
                    {
                        Village Villages = new Village
                        {
                            Id = Db.ToInteger(dr["mst_village_id"]),
                            Name = Db.ToString(dr["village_name"]),
                            TehsilName = Db.ToString(dr["tehsil_name"]),
                            TehsilId = Db.ToInteger(dr["mst_tehsil_id"]),

                        };
                        VillageList.Add(Villages);
                    }
                }
            }
            catch (Exception ex)
            {
            }


            return VillageList;

        }
        #region Department
        /// <summary>
        /// Paged departments with the two-table result: rows first, then "count".
        /// </summary>
        public IList<Department> GetDepartmentList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Department> departmentList = new List<Department>();
            recordsCount = 0;
            var dbparams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            var resultList = Db.GetDataSet("usp_mst_department_list_paging", dbparams);
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    Department department = new Department()
                    {
                        Id = Db.ToInteger(row["mst_department_id"]),
                        Code = Db.ToString(row["code"]),
                        Name= Db.ToString(row["name"]),
                        Description = Db.ToString(row["description"]),
                        ShortName = Db.ToString(row["short_name"]),
                        IsActive = Db.ToChar(row["is_active"])
                    };

                    departmentList.Add(department);
                }
                DataRow data = resultList.Tables[1].Rows[0];
                if (data != null)
                {
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }
            return departmentList;
        }

        /// <summary>
        /// Returns null when no row comes back.
        /// </summary>
        public Department GetDepartmentById(int id, int dealerId, int companyId, int userId)
        {
            var dbParams = new[]
            {
                new DbParam("@mst_department_id", id,SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };
            Department department = null;
            DataRow data = Db.GetDataRow("usp_mst_department_get", dbParams);
            if (data != null)
            {
                department = new Department();
                department.Id = Db.ToInteger(data["mst_department_id"]);
                department.Code = Db.ToString(data["code"]);
                department.Name= Db.ToString(data["name"]);
                department.Description = Db.ToString(data["description"]);
                department.ShortName = Db.ToString(data["short_name"]);
                department.IsActive = Db.ToChar(data["is_active"]);
                department.Dealer.DealerId = Db.ToInteger(data["adm_dealer_id"]);
                department.Dealer.Company.CompanyId = Db.ToInteger(data["adm_company_id"]);
                department.CBy = Db.ToInteger(data["c_by"]);
                department.CTime = Db.ToDateTime(data["c_time"]);
                department.UBy = Db.ToInteger(data["u_by"]);
                department.UTime = Db.ToDateTime(data["u_time"]);
            }
            return department;
        }

        public int SaveDepartment(Department department, int dealerId, int companyId, int userId)
        {
            var dbparams = new[]
            {
                new DbParam("@mst_department_id", department.Id, SqlDbType.Int),
                new DbParam("@name", department.Name, SqlDbType.VarChar),
                new DbParam("@description", department.Description, SqlDbType.VarChar),
                new DbParam("@short_name", department.ShortName, SqlDbType.VarChar),
                new DbParam("@is_active", department.IsActive, SqlDbType.Char),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@c_by", userId, SqlDbType.Int)
            };

            return Db.Insert("usp_mst_department_ins_upd", dbparams, true);
        }
        #endregion
        #region Designation
        /// <summary>
        /// Paged designations. Dealer and Company are built as new objects here, not filled in
        /// place. The count is read only when the count table has a row.
        /// </summary>
        public IList<Designation> GetDesignationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Designation> designations = new List<Designation>();
            recordsCount = 0;
            var dbparams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            var resultList = Db.GetDataSet("usp_mst_designation_list_paging", dbparams);
            if (resultList != null && resultList.Tables.Count > 1)
            {
                foreach (DataRow row in resultList.Tables[0].Rows)
                {
                    Designation designation = new Designation()
                    {
                       Id = Db.ToInteger(row["mst_designation_id"]),
                       AdmReferenceListId = Db.ToInteger(row["adm_reference_list_id"]),
                       Code = Db.ToString(row["code"]),
                       Name = Db.ToString(row["name"]),
                       Description = Db.ToString(row["description"]),
                       DepartmentId = Db.ToInteger(row["mst_department_id"]),
                       DepartmentName = Db.ToString(row["department_name"]),
                       IsActive = Db.ToChar(row["is_active"]),
                       Dealer = new BusinessModel.Admin.Dealer
                       {
                            DealerId = Db.ToInteger(row["adm_dealer_id"]),
                            Company = new BusinessModel.Admin.Company
                            {
                                CompanyId = Db.ToInteger(row["adm_company_id"])
                            }
                       },
                        CBy = Db.ToInteger(row["c_by"]),
                        CTime = Db.ToDateTime(row["c_time"]),
                        UBy = Db.ToInteger(row["u_by"]),
                        UTime = Db.ToDateTime(row["u_time"])
                    };

                    designations.Add(designation);
                }
                if (resultList.Tables[1].Rows.Count > 0)
                {
                    DataRow data = resultList.Tables[1].Rows[0];
                    recordsCount = Db.ToInteger(data["count"]);
                }
            }
            return designations;
        }

        /// <summary>
        /// Looked up by the reference-list id, not by mst_designation_id. It returns null when no
        /// row comes back.
        /// </summary>
        public Designation GetDesignationById(int admReferenceListId, int dealerId, int companyId, int userId)
        {
            var dbParams = new[]
            {
                new DbParam("@adm_reference_list_id", admReferenceListId,SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };
            Designation designation = null;
            DataRow data = Db.GetDataRow("usp_mst_designation_get", dbParams);
            if (data != null)
            {
                designation = new Designation();
                designation.Id = Db.ToInteger(data["mst_designation_id"]);
                designation.AdmReferenceListId = Db.ToInteger(data["adm_reference_list_id"]);
                designation.Code = Db.ToString(data["code"]);
                designation.Name = Db.ToString(data["name"]);
                designation.Description = Db.ToString(data["description"]);
                designation.DepartmentId = Db.ToInteger(data["mst_department_id"]);
                designation.DepartmentName = Db.ToString(data["department_name"]);
                designation.IsActive = Db.ToChar(data["is_active"]);
                designation.Dealer = new BusinessModel.Admin.Dealer
                {
                    DealerId = Db.ToInteger(data["adm_dealer_id"]),
                    Company = new BusinessModel.Admin.Company
                    {
                        CompanyId = Db.ToInteger(data["adm_company_id"])
                    }
                };
                designation.CBy = Db.ToInteger(data["c_by"]);
                designation.CTime = Db.ToDateTime(data["c_time"]);
                designation.UBy = Db.ToInteger(data["u_by"]);
                designation.UTime = Db.ToDateTime(data["u_time"]);
            }
            return designation;
        }

        public int SaveDesignation(Designation designation, int dealerId, int companyId, int userId)
        {
            var dbparams = new[]
            {
                new DbParam("@adm_reference_list_id", designation.AdmReferenceListId, SqlDbType.Int),
                new DbParam("@name", designation.Name, SqlDbType.VarChar),
                new DbParam("@description", designation.Description, SqlDbType.VarChar),
                new DbParam("@mst_department_id", designation.DepartmentId, SqlDbType.Int),
                new DbParam("@is_active", designation.IsActive, SqlDbType.Char),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@c_by", userId, SqlDbType.Int)
            };

            return Db.Insert("usp_mst_designation_ins_upd", dbparams, true);
        }
        #endregion
        #region Emplotyee Target
        /// <summary>
        /// Employees of the session dealer, company and branch, with a HasTarget flag string. An
        /// empty list is returned on failure.
        /// </summary>
        public IList<Employee> GetDealerEmployeeList()
        {
            var dbparams = new[]
                   {
                        new DbParam("@adm_dealer_id", Common.Common.Session_DealerId(),SqlDbType.Int),
                        new DbParam("@adm_company_id", Common.Common.Session_CompanyId(),SqlDbType.Int),
                        new DbParam("@adm_branch_id", Common.Common.Session_BranchId(),SqlDbType.Int)
                    };
            IList<Employee> responselist = new List<Employee>();

            try
            {
                  DataSet resultList = Db.GetDataSet("usp_get_dealer_employees", dbparams);
                if (resultList != null && resultList.Tables.Count > 0)
                {
                    foreach (DataRow dr in resultList.Tables[0].Rows)
                    {
                        var item = new Employee();
                        item.Id = Db.ToInteger(dr["mst_employee_id"]);
                        item.Name = Db.ToString(dr["employee_name"]);
                        item.RoleName = Db.ToString(dr["role_name"]);
                        item.RefCode = Db.ToString(dr["ref_code"]);
                        item.HasTarget = Db.ToString(dr["HasTarget"]);
                        responselist.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return responselist;
        }

        /// <summary>
        /// Fetches one page of ten targets for the session scope. It then keeps only rows whose
        /// PeriodCode equals period, so the result can hold fewer than ten rows.
        /// </summary>
        public IList<EmployeeSalesTarget> SalesTargetGridView(string filter, int pageIndex, string period)
        {
            IList<EmployeeSalesTarget> salesTarget = new List<EmployeeSalesTarget>();
            int pageSize = 10;
            string search = filter;

            var dbparams = new[]
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", search ?? "", SqlDbType.VarChar),
                new DbParam("@dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int),
                new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),
                new DbParam("@user_id", Common.Common.Session_UserId(), SqlDbType.Int)
            };

            try
            {
                var resultList = Db.GetDataSet("usp_employee_target_list_paging", dbparams);

                if (resultList != null && resultList.Tables.Count > 0)
                {
                    foreach (DataRow dr in resultList.Tables[0].Rows)
                    {
                        salesTarget.Add(new EmployeeSalesTarget()
                        {
                            Id = Db.ToInteger(dr["employee_target_id"]),
                            EmployeeTargetId = Db.ToInteger(dr["employee_target_id"]),
                            EmployeeId = Db.ToInteger(dr["employee_id"]),
                            EmployeeName = Db.ToString(dr["EmployeeName"]),
                            PeriodCode = Db.ToString(dr["period_code"]),
                            PeriodName = Db.ToString(dr["PeriodName"]),
                            Apr = Db.ToDecimal(dr["Apr"]),
                            May = Db.ToDecimal(dr["May"]),
                            Jun = Db.ToDecimal(dr["Jun"]),
                            Jul = Db.ToDecimal(dr["Jul"]),
                            Aug = Db.ToDecimal(dr["Aug"]),
                            Sep = Db.ToDecimal(dr["Sep"]),
                            Oct = Db.ToDecimal(dr["Oct"]),
                            Nov = Db.ToDecimal(dr["Nov"]),
                            Dec = Db.ToDecimal(dr["Dec"]),
                            Jan = Db.ToDecimal(dr["Jan"]),
                            Feb = Db.ToDecimal(dr["Feb"]),
                            Mar = Db.ToDecimal(dr["Mar"]),
                            Q1 = Db.ToDecimal(dr["Q1"]),
                            Q2 = Db.ToDecimal(dr["Q2"]),
                            Q3 = Db.ToDecimal(dr["Q3"]),
                            Q4 = Db.ToDecimal(dr["Q4"]),
                            H1 = Db.ToDecimal(dr["H1"]),
                            H2 = Db.ToDecimal(dr["H2"]),
                            YearTarget = Db.ToDecimal(dr["Year_Target"]),
                            MeasuringUnitId = Db.ToInteger(dr["measuring_unit_id"]),
                            MeasuringUnitName = Db.ToString(dr["MeasuringUnitName"]),
                            MaterialTypeId = Db.ToInteger(dr["materialtype_id"])

                        });
                    }
                }
            }
            catch (Exception ex)
            {
            }

            // Safe default
            if (string.IsNullOrEmpty(period))
            {
                // An empty or null period is treated as "MON".
                period = "MON";
            }
            // Filtering happens in memory after paging. For example, if the page holds 10 rows and
            // 3 have period "MON", 3 are returned.
            salesTarget = salesTarget.Where(x => x.PeriodCode == period).ToList();
            return salesTarget;
        }

        /// <summary>
        /// Saves all targets in one call as the "targets" table parameter. The dealer, company,
        /// branch and creating user come from the session. It returns 0 when the call throws.
        /// </summary>
        public int SaveSalesTarget(List<EmployeeSalesTarget> targets)
        {
            DataTable dt = new DataTable();
            int result = 0;
            try
            {
                // The column order and types must match both the table type the procedure expects
                // and the argument order in Rows.Add below.
                dt.Columns.Add("employee_target_id", typeof(int));
                dt.Columns.Add("employee_id", typeof(int));
                dt.Columns.Add("period_code", typeof(string));
                dt.Columns.Add("apr", typeof(decimal));
                dt.Columns.Add("may", typeof(decimal));
                dt.Columns.Add("jun", typeof(decimal));
                dt.Columns.Add("jul", typeof(decimal));
                dt.Columns.Add("aug", typeof(decimal));
                dt.Columns.Add("sep", typeof(decimal));
                dt.Columns.Add("oct", typeof(decimal));
                dt.Columns.Add("nov", typeof(decimal));
                dt.Columns.Add("dec", typeof(decimal));
                dt.Columns.Add("jan", typeof(decimal));
                dt.Columns.Add("feb", typeof(decimal));
                dt.Columns.Add("mar", typeof(decimal));
                dt.Columns.Add("q1", typeof(decimal));
                dt.Columns.Add("q2", typeof(decimal));
                dt.Columns.Add("q3", typeof(decimal));
                dt.Columns.Add("q4", typeof(decimal));
                dt.Columns.Add("h1", typeof(decimal));
                dt.Columns.Add("h2", typeof(decimal));
                dt.Columns.Add("year_target", typeof(decimal));
                dt.Columns.Add("measuring_unit_id", typeof(int));
                dt.Columns.Add("materialtype_id", typeof(int));

                foreach (var target in targets)
                {
                    dt.Rows.Add(
                        target.EmployeeTargetId,
                        target.EmployeeId,
                        target.PeriodCode,
                        target.Apr,
                        target.May,
                        target.Jun,
                        target.Jul,
                        target.Aug,
                        target.Sep,
                        target.Oct,
                        target.Nov,
                        target.Dec,
                        target.Jan,
                        target.Feb,
                        target.Mar,
                        target.Q1,
                        target.Q2,
                        target.Q3,
                        target.Q4,
                        target.H1,
                        target.H2,
                        target.YearTarget,
                        target.MeasuringUnitId,
                        target.MaterialTypeId
                    );

                }
                var dbparams = new[]
                {
                    new DbParam("@adm_dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int),
                    new DbParam("@adm_company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),
                    new DbParam("@adm_branch_id", Common.Common.Session_BranchId(), SqlDbType.Int),
                    new DbParam("@c_by", Common.Common.Session_UserId(), SqlDbType.Int),
                };

                result = Db.BulkInstertWithParams("usp_save_employee_targets", dt, "targets", dbparams);


            }
            catch (Exception ex)
            {
            }
            return result;

        }

        /// <summary>
        /// Returns a list holding at most one target, or an empty list when there is no row.
        /// </summary>
        public List<EmployeeSalesTarget> GetSalesTargetById(int Id)
        {
            List<EmployeeSalesTarget> targets = new List<EmployeeSalesTarget>();

            var dbparams = new[]
                    {
                        new DbParam("@employee_target_id",Id, SqlDbType.Int),
                        new DbParam("@adm_dealer_id", Common.Common.Session_DealerId(),SqlDbType.Int),
                        new DbParam("@adm_company_id", Common.Common.Session_CompanyId(),SqlDbType.Int),
                        new DbParam("@adm_user_id", Common.Common.Session_UserId(),SqlDbType.Int)
                    };
            var resultList = Db.GetDataSet("usp_employee_sales_target_get", dbparams);

            // Only the first row of table 0 is used. Any further rows are ignored.
            if (resultList != null && resultList.Tables[0].Rows.Count > 0)
            {
                DataRow dr = resultList.Tables[0].Rows[0];

                var target = new EmployeeSalesTarget()
                        {
                            EmployeeTargetId = Db.ToInteger(dr["employee_target_id"]),
                            EmployeeId = Db.ToInteger(dr["employee_id"]),
                            EmployeeName = Db.ToString(dr["EmployeeName"]),
                            PeriodCode = Db.ToString(dr["period_code"]),
                            Apr = Db.ToDecimal(dr["Apr"]),
                            May = Db.ToDecimal(dr["May"]),
                            Jun = Db.ToDecimal(dr["Jun"]),
                            Jul = Db.ToDecimal(dr["Jul"]),
                            Aug = Db.ToDecimal(dr["Aug"]),
                            Sep = Db.ToDecimal(dr["Sep"]),
                            Oct = Db.ToDecimal(dr["Oct"]),
                            Nov = Db.ToDecimal(dr["Nov"]),
                            Dec = Db.ToDecimal(dr["Dec"]),
                            Jan = Db.ToDecimal(dr["Jan"]),
                            Feb = Db.ToDecimal(dr["Feb"]),
                            Mar = Db.ToDecimal(dr["Mar"]),
                            Q1 = Db.ToDecimal(dr["Q1"]),
                            Q2 = Db.ToDecimal(dr["Q2"]),
                            Q3 = Db.ToDecimal(dr["Q3"]),
                            Q4 = Db.ToDecimal(dr["Q4"]),
                            H1 = Db.ToDecimal(dr["H1"]),
                            H2 = Db.ToDecimal(dr["H2"]),
                            YearTarget = Db.ToDecimal(dr["Year_Target"]),
                            MeasuringUnitId = Db.ToInteger(dr["measuring_unit_id"]),
                            MeasuringUnitName = Db.ToString(dr["MeasuringUnitName"]),
                            MaterialTypeId = Db.ToInteger(dr["materialtype_id"]),
                            RoleName = Db.ToString(dr["role_name"])
                        };
                targets.Add(target);
            }
            return targets;
        }
        #endregion
    }
}

/*
 * Reads and writes service master records by calling stored procedures through Db, each time with
 * a fixed-size array of DbParam. Reads build the parameters, call Db.GetDataRow, GetDataTable or
 * GetDataSet, and map result columns by name into business objects; paged lists share a private
 * Fill helper with their mapping. Paged reads expect two result tables: the page rows first, then
 * a row whose count column goes out through recordsCount. Single saves and deletes pass an
 * object's fields to an ins_upd or delete procedure through Db.Insert and return its integer
 * result. The Upsert methods pack a whole list into a DataTable, send it with Db.GetDataSetBulk
 * and read back one summary row of counts. The class has no fields, so each call stands alone.
 */
using Zalbevan.CDMS.Repository.Contracts.Master;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using log4net;
using log4net.Config;
using Zalbevan.CDMS.BusinessModel.Master;
using static Zalbevan.CDMS.Common.Common;
using Newtonsoft.Json;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    /// <summary>
    /// ServiceMasterRepository
    /// </summary>
    public class ServiceMasterRepository : IServiceMasterRepository
    {
        #region PDI_Type
        /// <summary>
        /// Get PDIType by Id
        /// </summary>
        /// <returns>returns PDIType</returns>
        public PDIType GetPDITypeById(int id)
        {
            // Two slots, indexes 0 and 1, are filled below; adding a parameter means raising this
            // size too, or the new index assignment throws IndexOutOfRangeException.
            var paramList = new DbParam[2];
            // pdiType stays null unless a row comes back, so callers must handle null for an id
            // the procedure does not return.
            PDIType pdiType = null;

            paramList[0] = new DbParam("@mst_pdi_type_id", id, SqlDbType.Int);
            // The company is taken from Session_CompanyId() rather than from an argument, so the
            // same id can resolve differently for callers whose Session_CompanyId() differs.
            paramList[1] = new DbParam("@adm_company_id", Session_CompanyId(), SqlDbType.Int);

            // The null check below is the only guard on this result. A non-null row is mapped
            // column by column, so the procedure must return every column named in the
            // initializer; a missing name makes the DataRow indexer throw ArgumentException.
            var row = Db.GetDataRow("usp_mst_pdi_type_get", paramList);

            if (row != null)
            {
                // Here the key is read from mst_pdi_type_id, whereas FillPDIType reads a column
                // named id, so the get and list procedures name the key differently. is_active is
                // read only on this path, as a char through Db.ToChar.
                pdiType = new PDIType()
                {
                    Id = Db.ToInteger(row["mst_pdi_type_id"]),
                    Code = Db.ToString(row["code"]),
                    Name = Db.ToString(row["name"]),
                    ShortName = Db.ToString(row["short_name"]),
                    RefCode = Db.ToString(row["ref_code"]),
                    Description = Db.ToString(row["description"]),
                    IsActive = Db.ToChar(row["is_active"])
                };
            }
            return pdiType;
        }

        /// <summary>
        /// Get PDIType List
        /// </summary>
        /// <param name="dealerId">dealer Id</param>
        /// <param name="companyId">Company Id</param>
        /// <param name="userId">User Id</param>
        /// <param name="flag">flag</param>
        /// <returns>PDIType</returns>
        public IList<PDIType> GetPDITypeList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // Four fixed slots, 0 to 3, one for each value sent to the list procedure.
            var paramList = new DbParam[4];
            IList<PDIType> pdiTypeList = new List<PDIType>();

            // Dealer, company and user all come from the caller here, unlike GetPDITypeById, which
            // takes the company from Session_CompanyId().
            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            // flag is sent as Bit and defaults to false, so a three-argument call sends false;
            // what the flag selects is decided inside the procedure.
            paramList[3] = new DbParam("@flag", flag, SqlDbType.Bit);

            var table = Db.GetDataTable("usp_mst_pdi_type_list", paramList);

            // A null table and a table with zero rows both leave the list empty, so this overload
            // returns an empty list, never null. Several other list readers in this class return
            // null in the same case.
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Each row goes through FillPDIType, so this procedure must return the id
                    // column and the other columns that helper reads.
                    pdiTypeList.Add(FillPDIType(row));
                }
            }
            return pdiTypeList;
        }

        /// <summary>
        /// Get PDIType List pagination
        /// </summary>
        /// <param name="pageIndex">page Index</param>
        /// <param name="pageSize">page size</param>
        /// <param name="filter">filter</param>
        /// <param name="recordsCount">records count</param>
        /// <returns>PDIType</returns>
        public IList<PDIType> GetPDITypeList(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            // The list is created before the call, so an empty list comes back when the dataset is
            // missing or has fewer than two tables.
            IList<PDIType> pDITypeList = new List<PDIType>();

            var paramList = new DbParam[4];

            // pageIndex and pageSize pass through unchecked; which rows form the page, and how the
            // index is counted, is decided by the procedure.
            paramList[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramList[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            // filter is passed unchanged as @search_string, with no trimming or emptiness check
            // here.
            paramList[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            // This paged overload sends the company from Session_CompanyId() and sends no dealer
            // or user, unlike the paged service-type and bay readers, which take all three as
            // arguments.
            paramList[3] = new DbParam("@company_id", Session_CompanyId(), SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_mst_pdi_type_list_paging", paramList);

            // recordsCount is an out parameter and must be assigned on every path. Setting it to 0
            // first means a missing or short dataset reports zero records.
            recordsCount = 0;

            // Requiring more than one table is what makes Tables[1] below safe to index. A dataset
            // with exactly one table skips the block, so the list and the count both stay empty.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                // Table 0 holds the page rows, mapped in result order through FillPDIType.
                foreach (DataRow row in dataset.Tables[0].Rows)
                {
                    pDITypeList.Add(FillPDIType(row));
                }

                // The total comes from the count column of table 1, not from the number of rows
                // mapped above, so the two can differ: a page of 10 items can come with a count of
                // 37.
                var pagingCountRow = dataset.Tables[1].Rows[0];

                if (pagingCountRow != null)
                {
                    recordsCount = Db.ToInteger(pagingCountRow["count"]);
                }
            }

            return pDITypeList;
        }

        /// <summary>
        /// Fill PDIType
        /// </summary>
        /// <param name="row">data row</param>
        /// <returns>returns PDIType</returns>
        private PDIType FillPDIType(DataRow row)
        {
            // This mapping reads the key from a column named id and reads no is_active, so list
            // procedures must return the key under that name but need not return is_active.
            return new PDIType()
            {
                Id = Db.ToInteger(row["id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Description = Db.ToString(row["description"])
            };
        }

        /// <summary>
        /// Save PDIType
        /// </summary>
        /// <param name="pdiType">PDIType</param>
        /// <returns>returns save result</returns>
        public int SavePDIType(PDIType pdiType)
        {
            // Nine fixed slots, 0 to 8; the slot order has no meaning to the call beyond each
            // parameter's name.
            var paramList = new DbParam[9];

            // Inserting and updating both go through the one ins_upd procedure below, with the Id
            // passed as @id for the procedure to act on.
            paramList[0] = new DbParam("@id", pdiType.Id, SqlDbType.Int);
            paramList[1] = new DbParam("@code", pdiType.Code, SqlDbType.VarChar);
            paramList[2] = new DbParam("@name", pdiType.Name, SqlDbType.VarChar);
            paramList[3] = new DbParam("@short_name", pdiType.ShortName, SqlDbType.VarChar);
            paramList[4] = new DbParam("@ref_code", pdiType.RefCode, SqlDbType.VarChar);
            paramList[5] = new DbParam("@description", pdiType.Description, SqlDbType.VarChar);
            // The saved company is taken from Session_CompanyId(), not from pdiType.
            paramList[6] = new DbParam("@adm_company_id", Session_CompanyId(), SqlDbType.Int);
            // c_by comes from pdiType.CBy, so the caller must set it before saving; the delete
            // method instead takes Session_UserId().
            paramList[7] = new DbParam("@c_by", pdiType.CBy, SqlDbType.Int);
            paramList[8] = new DbParam("@is_active", pdiType.IsActive, SqlDbType.Char);

            // The integer from Db.Insert is returned unchanged; this method does not interpret it.
            return Db.Insert("usp_mst_pdi_type_ins_upd", paramList, true);
        }

        /// <summary>
        /// Delete PDIType
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="companyId">company Id</param>
        /// <returns>returns delete result</returns>
        public int DeletePDIType(int id, int companyId)
        {
            // Three slots: the id, the caller's company and the current user.
            var paramList = new DbParam[3];

            paramList[0] = new DbParam("@id", id, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            // The company comes from the argument, but c_by comes from Session_UserId(), so no
            // caller-supplied user reaches the delete procedure.
            paramList[2] = new DbParam("@c_by", Session_UserId(), SqlDbType.Int);

            // Deletion also goes through Db.Insert, the same call the saves use, with the delete
            // procedure's name and the same third argument.
            return Db.Insert("usp_mst_pdi_type_delete", paramList, true);
        }
        #endregion

        #region Warranty_Type
        /// <summary>
        /// Get WarrantyType By Id
        /// </summary>
        /// <param name="id">Id </param>
        /// <returns>returns WarrantyType </returns>
        public WarrantyType GetWarrantyTypeById(int id)
        {
            // Two slots: the warranty type id and the company.
            var paramList = new DbParam[2];
            WarrantyType warrantyType = null;

            // The parameter name @mst_warranty_type_id differs from the @id used by
            // SaveWarrantyType and DeleteWarrantyType, so the get and write procedures expect
            // different names.
            paramList[0] = new DbParam("@mst_warranty_type_id", id, SqlDbType.Int);
            // As in the PDI section, the lookup company is Session_CompanyId() and not an
            // argument.
            paramList[1] = new DbParam("@adm_company_id", Session_CompanyId(), SqlDbType.Int);

            // The procedure must return every column mapped below, or the DataRow indexer throws
            // ArgumentException.
            var row = Db.GetDataRow("usp_mst_warranty_type_get", paramList);

            if (row != null)
            {
                // The key comes from mst_warranty_type_id and is_active is read as a char;
                // FillWarrantyType instead reads id and skips is_active.
                warrantyType = new WarrantyType()
                {
                    Id = Db.ToInteger(row["mst_warranty_type_id"]),
                    Code = Db.ToString(row["code"]),
                    Name = Db.ToString(row["name"]),
                    ShortName = Db.ToString(row["short_name"]),
                    RefCode = Db.ToString(row["ref_code"]),
                    Description = Db.ToString(row["description"]),
                    IsActive = Db.ToChar(row["is_active"])
                };
            }
            return warrantyType;
        }

        /// <summary>
        /// Get Warranty List
        /// </summary>
        /// <param name="dealerId">dealer id</param>
        /// <param name="companyId">company id</param>
        /// <param name="userId">user id</param>
        /// <param name="flag">flag</param>
        /// <returns>returns Warranty List</returns>
        public IList<WarrantyType> GetWarrantyTypeList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // Four fixed slots, matching the four values sent to the list procedure.
            var paramList = new DbParam[4];
            IList<WarrantyType> warrantyTypeList = new List<WarrantyType>();

            // Dealer, company and user come from the caller; the paged overload uses
            // Session_CompanyId() instead.
            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            paramList[3] = new DbParam("@flag", flag, SqlDbType.Bit);

            var table = Db.GetDataTable("usp_mst_warranty_type_list", paramList);

            // With a null or empty table the loop is skipped and the empty list created above is
            // returned, so this overload never returns null.
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    // FillWarrantyType maps each row, so this procedure must return a column named
                    // id as the key.
                    warrantyTypeList.Add(FillWarrantyType(row));
                }
            }
            return warrantyTypeList;
        }

        /// <summary>
        /// Get Warranty List with pagination
        /// </summary>
        /// <param name="pageIndex">page index</param>
        /// <param name="pageSize">page size</param>
        /// <param name="filter">filter</param>
        /// <param name="recordsCount">records Count</param>
        /// <returns>returns Warranty List</returns>
        public IList<WarrantyType> GetWarrantyTypeList(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            // The list is created up front, so a short or missing dataset still yields an empty
            // list.
            IList<WarrantyType> WarrantyTypeList = new List<WarrantyType>();

            var paramList = new DbParam[4];

            // Page index and size are passed through without range checks.
            paramList[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramList[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramList[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            // No dealer or user is sent; the company comes from Session_CompanyId().
            paramList[3] = new DbParam("@company_id", Session_CompanyId(), SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_mst_warranty_type_list_paging", paramList);

            // The out value starts at 0, and only a usable second table changes it.
            recordsCount = 0;

            // More than one table is required before Tables[1] is touched; anything less skips
            // mapping and leaves the count at 0.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow row in dataset.Tables[0].Rows)
                {
                    // Rows from the first table are mapped in the order the procedure returns
                    // them.
                    WarrantyTypeList.Add(FillWarrantyType(row));
                }

                // The first row of the second table carries the total as count, separate from the
                // number of rows mapped above.
                var pagingCountRow = dataset.Tables[1].Rows[0];

                if (pagingCountRow != null)
                {
                    // The count cell is converted with Db.ToInteger before being assigned to the
                    // out parameter.
                    recordsCount = Db.ToInteger(pagingCountRow["count"]);
                }
            }

            return WarrantyTypeList;
        }

        /// <summary>
        /// Fill Warranty
        /// </summary>
        /// <param name="row">row of data</param>
        /// <returns>returns Warranty</returns>
        private WarrantyType FillWarrantyType(DataRow row)
        {
            // The key column here is id, not mst_warranty_type_id, and is_active is not mapped,
            // matching FillPDIType.
            return new WarrantyType()
            {
                Id = Db.ToInteger(row["id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Description = Db.ToString(row["description"])
            };
        }

        /// <summary>
        /// Save warranty Type
        /// </summary>
        /// <param name="warrantyType">warrantyType</param>
        /// <returns>returns save result</returns>
        public int SaveWarrantyType(WarrantyType warrantyType)
        {
            // Nine fixed slots, 0 to 8, in the same layout as SavePDIType.
            var paramList = new DbParam[9];

            paramList[0] = new DbParam("@id", warrantyType.Id, SqlDbType.Int);
            paramList[1] = new DbParam("@code", warrantyType.Code, SqlDbType.VarChar);
            paramList[2] = new DbParam("@name", warrantyType.Name, SqlDbType.VarChar);
            paramList[3] = new DbParam("@short_name", warrantyType.ShortName, SqlDbType.VarChar);
            paramList[4] = new DbParam("@ref_code", warrantyType.RefCode, SqlDbType.VarChar);
            paramList[5] = new DbParam("@description", warrantyType.Description, SqlDbType.VarChar);
            // The company comes from Session_CompanyId(), so warrantyType carries none into the
            // save.
            paramList[6] = new DbParam("@adm_company_id", Session_CompanyId(), SqlDbType.Int);
            // CBy must be set on warrantyType by the caller; it is passed as given.
            paramList[7] = new DbParam("@c_by", warrantyType.CBy, SqlDbType.Int);
            paramList[8] = new DbParam("@is_active", warrantyType.IsActive, SqlDbType.Char);

            // Db.Insert's integer result is returned unchanged to the caller.
            return Db.Insert("usp_mst_warranty_type_ins_upd", paramList, true);
        }

        /// <summary>
        /// Delete WarrantyType
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="companyId">company Id</param>
        /// <returns>returns delete result</returns>
        public int DeleteWarrantyType(int id, int companyId)
        {
            // Three slots: id, the caller's company and the session user.
            var paramList = new DbParam[3];

            paramList[0] = new DbParam("@id", id, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            // c_by is Session_UserId(), not a caller argument.
            paramList[2] = new DbParam("@c_by", Session_UserId(), SqlDbType.Int);

            // The delete procedure is called through Db.Insert, like the saves.
            return Db.Insert("usp_mst_warranty_type_delete", paramList, true);
        }
        #endregion

        #region ServiceType
        /// <summary>
        /// Get Service Type by Id
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <returns>Service Type</returns>
        public ServiceType GetServiceTypeById(int id, int dealerId, int companyId, int userId)
        {
            // All four values, including the company, come from arguments here; the PDI and
            // warranty by-id reads use Session_CompanyId() instead.
            var paramList = new DbParam[4];
            ServiceType serviceType = null;

            paramList[0] = new DbParam("@mst_service_type_id", id, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            // Every column named in the initializer below must be present in the returned row, or
            // the DataRow indexer throws ArgumentException.
            var row = Db.GetDataRow("usp_mst_service_type_get", paramList);

            if (row != null)
            {
                // The nested Dealer and Company initializers set properties on objects the
                // ServiceType constructor already holds; they create nothing, so a null Dealer or
                // Company there would throw NullReferenceException. Only this read fills
                // JobTypeId, from job_type_id.
                serviceType = new ServiceType
                {
                    Id = Db.ToInteger(row["mst_service_type_id"]),
                    Code = Db.ToString(row["code"]),
                    Name = Db.ToString(row["name"]),
                    JobTypeId = Db.ToInteger(row["job_type_id"]),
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
                    UTime = Db.ToDateTime(row["u_time"])
                };
            }
            return serviceType;
        }

        /// <summary>
        /// Get Service Type list
        /// </summary>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <param name="flag">flag</param>
        /// <returns>Service Type</returns>
        public IList<ServiceType> GetServiceTypeList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // Four slots are filled in order: dealer, company, user and flag.
            var paramList = new DbParam[4];
            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            paramList[3] = new DbParam("@flag", flag, SqlDbType.Bit);

            // The procedure's rows are mapped inline below rather than through FillServiceType, so
            // this read and the paged read expect different column sets.
            var table = Db.GetDataTable("usp_mst_service_type_list", paramList);
            // The list stays null unless rows exist, so callers get null, not an empty list, when
            // the procedure returns nothing.
            IList<ServiceType> serviceTypeList = null;
            if (table != null && table.Rows.Count > 0)
            {
                serviceTypeList = new List<ServiceType>();

                foreach (DataRow row in table.Rows)
                {
                    // This inline mapping reads jobcode into JobCode but sets neither JobTypeId
                    // nor JobName. The paged read does the reverse for JobName, through
                    // job_type_name.
                    ServiceType serviceType = new ServiceType
                    {
                        Id = Db.ToInteger(row["mst_service_type_id"]),
                        Code = Db.ToString(row["code"]),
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
                        JobCode = Db.ToString(row["jobcode"])
                    };

                    serviceTypeList.Add(serviceType);
                }
            }
            
            return serviceTypeList;
        }

        /// <summary>
        /// Get Service Type List
        /// </summary>
        /// <param name="pageIndex">pageIndex</param>
        /// <param name="pageSize">pageSize</param>
        /// <param name="filter">filter</param>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <param name="recordsCount">recordsCount</param>
        /// <returns>Service Type</returns>
        public IList<ServiceType> GetServiceTypeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // The paged list is created up front, so it is returned empty, not null, when the
            // dataset is unusable.
            IList<ServiceType> serviceTypeList = new List<ServiceType>();
            // Six slots: paging, search and the three scope ids.
            var paramList = new DbParam[6];

            paramList[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramList[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramList[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            // The paged procedures name their scope parameters @dealer_id, @company_id and
            // @user_id, without the adm_ prefix the other procedures in this class use.
            paramList[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramList[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramList[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            // A DataSet is fetched because the page and its total come back as two separate
            // tables.
            var dataset = Db.GetDataSet("usp_mst_service_type_list_paging", paramList);

            // The out count defaults to 0 for the cases the check below rejects.
            recordsCount = 0;

            // Both null and single-table results skip mapping and return an empty list with a
            // count of 0.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow row in dataset.Tables[0].Rows)
                {
                    // FillServiceType maps each row, so this procedure must also return
                    // job_type_name.
                    serviceTypeList.Add(FillServiceType(row));
                }

                // The total is read from the first row of the second table, independently of how
                // many page rows were mapped.
                var pagingCountRow = dataset.Tables[1].Rows[0];

                if (pagingCountRow != null)
                {
                    // Db.ToInteger converts the count cell.
                    recordsCount = Db.ToInteger(pagingCountRow["count"]);
                }
            }
            return serviceTypeList;
        }

        /// <summary>
        /// Fill Service Type
        /// </summary>
        /// <param name="row">row</param>
        /// <returns>Service Type</returns>
        private ServiceType FillServiceType(DataRow row)
        {
            // The nested initializer sets Company.CompanyId before Dealer.DealerId. The two
            // assignments touch separate properties, so the order changes nothing. JobName is read
            // from job_type_name, which the other service-type reads do not use.
            return new ServiceType()
            {
                Id = Db.ToInteger(row["mst_service_type_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    Company =
                        {
                            CompanyId = Db.ToInteger(row["adm_company_id"])
                        },
                        DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                JobName = Db.ToString(row["job_type_name"])
            };
        }

        /// <summary>
        /// Save Service Type
        /// </summary>
        /// <param name="serviceType">serviceType</param>
        /// <returns>save result</returns>
        public int SaveServiceType(ServiceType serviceType)
        {
            // Ten slots, 0 to 9; the last carries the job type id.
            var paramList = new DbParam[10];

            // The key is sent as @mst_service_type_id, not @id as in the PDI and warranty saves.
            paramList[0] = new DbParam("@mst_service_type_id", serviceType.Id, SqlDbType.Int);
            paramList[1] = new DbParam("@code", serviceType.Code, SqlDbType.VarChar);
            paramList[2] = new DbParam("@name", serviceType.Name, SqlDbType.VarChar);
            paramList[3] = new DbParam("@short_name", serviceType.ShortName, SqlDbType.VarChar);
            paramList[4] = new DbParam("@ref_code", serviceType.RefCode, SqlDbType.VarChar);
            // Dealer and company are read through serviceType.Dealer and Dealer.Company, so both
            // must be non-null or this throws NullReferenceException.
            paramList[5] = new DbParam("@adm_dealer_id", serviceType.Dealer.DealerId, SqlDbType.Int);
            paramList[6] = new DbParam("@adm_company_id", serviceType.Dealer.Company.CompanyId, SqlDbType.Int);
            paramList[7] = new DbParam("@c_by", serviceType.CBy, SqlDbType.Int);
            paramList[8] = new DbParam("@is_active", serviceType.IsActive, SqlDbType.Char);
            // JobTypeId is filled only by GetServiceTypeById, so an object built from either list
            // read carries whatever JobTypeId its type starts with.
            paramList[9] = new DbParam("@jobtypeid", serviceType.JobTypeId, SqlDbType.Int);
            // Db.Insert's integer result is returned as is.
            return Db.Insert("usp_mst_service_type_ins_upd", paramList, true);
        }

        /// <summary>
        /// Get JobType List
        /// </summary>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <returns>JobType List</returns>
        public IList<JobType> GetJobTypeList(int dealerId, int companyId, int userId)
        {
            // Three slots only; this list takes no flag.
            var paramList = new DbParam[3];

            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            // The rows are mapped inline, not through FillJobType, which builds BaseData instead.
            var table = Db.GetDataTable("usp_mst_job_type_list", paramList);
            // null is returned when there are no rows, as with the other inline list reads in this
            // section.
            IList<JobType> jobTypeList = null;
            if (table != null && table.Rows.Count > 0)
            {
                jobTypeList = new List<JobType>();

                foreach (DataRow row in table.Rows)
                {
                    // This mapping reads no ref_code or description, and the Dealer initializer
                    // fills the existing Dealer object of each new JobType.
                    JobType jobType = new JobType
                    {
                        Id = Db.ToInteger(row["mst_job_type_id"]),
                        Code = Db.ToString(row["code"]),
                        Name = Db.ToString(row["name"]),
                        ShortName = Db.ToString(row["short_name"]),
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
                        UTime = Db.ToDateTime(row["u_time"])
                    };

                    jobTypeList.Add(jobType);
                }
            }
            return jobTypeList;
        }


        #endregion
        #region Bay
        /// <summary>
        /// Get Bay by Id
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <returns>Bay</returns>
        public Bay GetBayById(int id, int dealerId, int companyId, int userId)
        {
            // Four slots: bay id, dealer, company and user, all taken from arguments.
            var paramList = new DbParam[4];
            Bay bay = null;

            paramList[0] = new DbParam("@mst_bay_id", id, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            // The returned row must carry every column read below, or the DataRow indexer throws
            // ArgumentException.
            var row = Db.GetDataRow("usp_mst_bay_get", paramList);

            if (row != null)
            {
                // The mapping matches FillBay column for column, apart from the order of the
                // Dealer assignments.
                bay = new Bay
                {
                    Id = Db.ToInteger(row["mst_bay_id"]),
                    Code = Db.ToString(row["code"]),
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
                    UTime = Db.ToDateTime(row["u_time"])
                };
            }
            return bay;
        }

        /// <summary>
        /// Get Bay list
        /// </summary>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <param name="flag">flag</param>
        /// <returns>Bay list</returns>
        public IList<Bay> GetBayList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // Four slots, ending with the flag sent as Bit.
            var paramList = new DbParam[4];

            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            paramList[3] = new DbParam("@flag", flag, SqlDbType.Bit);

            var table = Db.GetDataTable("usp_mst_bay_list", paramList);
            // bayList stays null unless the table has rows, so an empty result reaches callers as
            // null.
            IList<Bay> bayList = null;
            if (table != null && table.Rows.Count > 0)
            {
                bayList = new List<Bay>();

                foreach (DataRow row in table.Rows)
                {
                    // Each bay gets its dealer and company through the nested initializer, which
                    // writes into the Dealer object the Bay constructor created.
                    Bay bay = new Bay
                    {
                        Id = Db.ToInteger(row["mst_bay_id"]),
                        Code = Db.ToString(row["code"]),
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
                        UTime = Db.ToDateTime(row["u_time"])
                    };

                    bayList.Add(bay);
                }
            }
            return bayList;
        }

        /// <summary>
        /// Get Bay List
        /// </summary>
        /// <param name="pageIndex">pageIndex</param>
        /// <param name="pageSize">pageSize</param>
        /// <param name="filter">filter</param>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <param name="recordsCount">recordsCount</param>
        /// <returns>Bay list</returns>
        public IList<Bay> GetBayList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // The list is created before the call, so this overload returns an empty list, never
            // null.
            IList<Bay> BayList = new List<Bay>();

            var paramList = new DbParam[6];

            // Paging values pass through unchecked to the procedure.
            paramList[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramList[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramList[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramList[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramList[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramList[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            // The dataset must hold the page rows in table 0 and the count in table 1.
            var dataset = Db.GetDataSet("usp_mst_bay_list_paging", paramList);

            // recordsCount is 0 unless a usable second table supplies a value.
            recordsCount = 0;

            // The dataset must have at least two tables before Tables[1] is indexed.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow row in dataset.Tables[0].Rows)
                {
                    // FillBay maps each row, keyed on mst_bay_id.
                    BayList.Add(FillBay(row));
                }

                // The first row of table 1 gives the total through its count column.
                var pagingCountRow = dataset.Tables[1].Rows[0];

                if (pagingCountRow != null)
                {
                    recordsCount = Db.ToInteger(pagingCountRow["count"]);
                }
            }

            return BayList;
        }

        /// <summary>
        /// Fill Bay
        /// </summary>
        /// <param name="row">row</param>
        /// <returns>Bay</returns>
        private Bay FillBay(DataRow row)
        {
            // The key is read from mst_bay_id, unlike the PDI and warranty helpers, which read id.
            return new Bay()
            {
                Id = Db.ToInteger(row["mst_bay_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer =
                {
                    Company =
                        {
                            CompanyId = Db.ToInteger(row["adm_company_id"])
                        },
                        DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Save Bay
        /// </summary>
        /// <param name="bay">bay</param>
        /// <returns>save result</returns>
        public int SaveBay(Bay bay)
        {
            // Nine fixed slots, 0 to 8.
            var paramList = new DbParam[9];

            paramList[0] = new DbParam("@mst_bay_id", bay.Id, SqlDbType.Int);
            paramList[1] = new DbParam("@code", bay.Code, SqlDbType.VarChar);
            paramList[2] = new DbParam("@name", bay.Name, SqlDbType.VarChar);
            paramList[3] = new DbParam("@short_name", bay.ShortName, SqlDbType.VarChar);
            paramList[4] = new DbParam("@ref_code", bay.RefCode, SqlDbType.VarChar);
            // Dealer and Company must be non-null on bay, or these reads throw
            // NullReferenceException.
            paramList[5] = new DbParam("@adm_dealer_id", bay.Dealer.DealerId, SqlDbType.Int);
            paramList[6] = new DbParam("@adm_company_id", bay.Dealer.Company.CompanyId, SqlDbType.Int);
            paramList[7] = new DbParam("@c_by", bay.CBy, SqlDbType.Int);
            paramList[8] = new DbParam("@is_active", bay.IsActive, SqlDbType.Char);

            // Insert and update share this one procedure, with the Id sent as @mst_bay_id.
            return Db.Insert("usp_mst_bay_ins_upd", paramList, true);
        }

        /// <summary>
        /// Get Complaint Group list
        /// </summary>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <param name="flag">flag</param>
        /// <returns>Complaint Group list</returns>
        public IList<ComplaintGroup> GetComplaintGroupList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // Four slots: dealer, company, user and the flag as Bit.
            var paramList = new DbParam[4];

            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            paramList[3] = new DbParam("@flag", flag, SqlDbType.Bit);

            var table = Db.GetDataTable("usp_mst_complaint_group_list", paramList);
            // null is returned when no rows come back; callers must check for it.
            IList<ComplaintGroup> complaintGroupList = null;
            if (table != null && table.Rows.Count > 0)
            {
                complaintGroupList = new List<ComplaintGroup>();

                foreach (DataRow row in table.Rows)
                {
                    // Complaint groups carry no ref_code; the key comes from
                    // mst_complaint_group_id.
                    ComplaintGroup complaintGroup = new ComplaintGroup
                    {
                        Id = Db.ToInteger(row["mst_complaint_group_id"]),
                        Code = Db.ToString(row["code"]),
                        Name = Db.ToString(row["name"]),
                        ShortName = Db.ToString(row["short_name"]),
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
                        UTime = Db.ToDateTime(row["u_time"])
                    };

                    complaintGroupList.Add(complaintGroup);
                }
            }
            return complaintGroupList;
        }
        #endregion

        #region Job Description

        /// <summary>
        /// Get Job Description by Id
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <returns>Job Description</returns>
        public JobDescription GetJobDescriptionById(int id, int dealerId, int companyId, int userId)
        {
            // Four slots, keyed by @mst_job_description_id.
            var paramList = new DbParam[4];
            JobDescription job = null;

            paramList[0] = new DbParam("@mst_job_description_id", id, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            // A single row is expected; the null check below handles the no-row case.
            var row = Db.GetDataRow("usp_mst_job_description_get", paramList);

            if (row != null)
            {
                job = new JobDescription
                {
                    Id = Db.ToInteger(row["mst_job_description_id"]),
                    Code = Db.ToString(row["code"]),
                    ComplaintGroupId = Db.ToInteger(row["mst_complaint_group_id"]),
                    Description = Db.ToString(row["description"]),
                    Minutes = Db.ToInteger(row["minutes"]),
                    ScheduleAmount =  Db.ToDouble(row["scheduleamount"]),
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
                    UTime = Db.ToDateTime(row["u_time"])
                };
            }
            return job;
        }

        /// <summary>
        /// Get Job Description list
        /// </summary>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <param name="flag">flag</param>
        /// <returns>Job Description list</returns>
        public IList<JobDescription> GetJobDescriptionList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // Four slots, the flag going as Bit.
            var paramList = new DbParam[4];

            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            paramList[3] = new DbParam("@flag", flag, SqlDbType.Bit);

            var table = Db.GetDataTable("usp_mst_job_description_list", paramList);
            // jobList stays null when the table is null or empty.
            IList<JobDescription> jobList = null;
            if (table != null && table.Rows.Count > 0)
            {
                jobList = new List<JobDescription>();

                foreach (DataRow row in table.Rows)
                {
                    // The inline mapping reads the same columns as FillJobDescription.
                    JobDescription job = new JobDescription
                    {
                        Id = Db.ToInteger(row["mst_job_description_id"]),
                        ComplaintGroupId = Db.ToInteger(row["mst_complaint_group_id"]),
                        Code = Db.ToString(row["code"]),
                        Description = Db.ToString(row["description"]),
                        Minutes = Db.ToInteger(row["minutes"]),
                        ScheduleAmount = Db.ToDouble(row["scheduleamount"]),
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
                        UTime = Db.ToDateTime(row["u_time"])
                    };

                    jobList.Add(job);
                }
            }
            return jobList;
        }

        /// <summary>
        /// Get Job Description List
        /// </summary>
        /// <param name="pageIndex">pageIndex</param>
        /// <param name="pageSize">pageSize</param>
        /// <param name="filter">filter</param>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <param name="recordsCount">recordsCount</param>
        /// <returns>Job Description list</returns>
        public IList<JobDescription> GetJobDescriptionList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // The list is created up front, so an unusable dataset returns it empty.
            IList<JobDescription> jobList = new List<JobDescription>();

            var paramList = new DbParam[6];

            paramList[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramList[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramList[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramList[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramList[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramList[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            
            // The page rows and the total come back as two tables of one DataSet.
            var dataset = Db.GetDataSet("usp_mst_job_description_list_paging", paramList);

            // The out count starts at 0.
            recordsCount = 0;

            // At least two tables are needed before the count table is read.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow row in dataset.Tables[0].Rows)
                {
                    // FillJobDescription maps each row of table 0.
                    jobList.Add(FillJobDescription(row));
                }

                // Table 1's first row gives the total through its count column.
                var pagingCountRow = dataset.Tables[1].Rows[0];

                if (pagingCountRow != null)
                {
                    recordsCount = Db.ToInteger(pagingCountRow["count"]);
                }
            }

            return jobList;
        }

        /// <summary>
        /// Fill Job Description
        /// </summary>
        /// <param name="row">row</param>
        /// <returns>Job Description</returns>
        private JobDescription FillJobDescription(DataRow row)
        {
            // This mapping reads the same columns as GetJobDescriptionById, so the get, list and
            // paged procedures must all return these names.
            return new JobDescription()
            {
                Id = Db.ToInteger(row["mst_job_description_id"]),
                Code = Db.ToString(row["code"]),
                Description = Db.ToString(row["description"]),
                ComplaintGroupId = Db.ToInteger(row["mst_complaint_group_id"]),
                Minutes = Db.ToInteger(row["minutes"]),
                ScheduleAmount = Db.ToDouble(row["scheduleamount"]),
                Dealer =
                {
                    Company =
                        {
                            CompanyId = Db.ToInteger(row["adm_company_id"])
                        },
                        DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        #endregion

        #region Grid View

        /// <summary>
        /// Get Job Type
        /// </summary>
        /// <param name="pageIndex">page Index</param>
        /// <param name="pageSize">page Size</param>
        /// <param name="filter">filter</param>
        /// <param name="dealerId">dealer Id</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">user Id</param>
        /// <returns>job Type </returns>
        public IList<BaseData> JobTypeGridView1(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId)
        {
            // The result is a list of BaseData built by FillJobType, not of JobType objects.
            IList<BaseData> jobTypeList = new List<BaseData>();
            
            // Six slots, in the same layout as the other paged readers.
            var paramList = new DbParam[6];

            paramList[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramList[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramList[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramList[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramList[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramList[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            // The same paged job-type procedure is used, but only its first table is read.
            var dataset = Db.GetDataSet("usp_mst_job_type_list_paging", paramList);
            
            // Two tables are still required even though the count table is never read, so a
            // single-table result gives an empty list. No total is returned.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow row in dataset.Tables[0].Rows)
                {
                    // FillJobType maps each row of table 0.
                    jobTypeList.Add(FillJobType(row));
                }
            }

            return jobTypeList;
        }

        /// <summary>
        /// Fill Job Type
        /// </summary>
        /// <param name="row">row</param>
        /// <returns>JobType</returns>
        private BaseData FillJobType(DataRow row)
        {
            // BaseData is filled with description and creation fields but no u_by or u_time. Its
            // Dealer initializer writes into the object's existing Dealer.
            return new BaseData()
            {
                Id = Db.ToInteger(row["mst_job_type_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                Description = Db.ToString(row["description"]),
                Dealer =
                {
                    Company =
                    {
                        CompanyId = Db.ToInteger(row["adm_company_id"])
                    },
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"])
            };
        }

        /// <summary>
        /// To Save job Description
        /// </summary>
        /// <param name="job">job</param>
        /// <returns>save result</returns>
        public int SaveJobDescription(JobDescription job)
        {
            // Ten fixed slots, 0 to 9.
            var paramList = new DbParam[10];

            paramList[0] = new DbParam("@mst_job_description_id", job.Id, SqlDbType.Int);
            // The complaint group is sent as its id here, while UpsertJobDescriptions sends a
            // complaint_group text column.
            paramList[1] = new DbParam("@mst_complaint_group_id", job.ComplaintGroupId, SqlDbType.Int);
            paramList[2] = new DbParam("@code", job.Code, SqlDbType.VarChar);
            paramList[3] = new DbParam("@description", job.Description, SqlDbType.VarChar);
            paramList[4] = new DbParam("@minutes", job.Minutes, SqlDbType.Int);
            paramList[5] = new DbParam("@scheduleamount", job.ScheduleAmount, SqlDbType.Decimal);
            paramList[6] = new DbParam("@adm_dealer_id", job.Dealer.DealerId, SqlDbType.Int);
            paramList[7] = new DbParam("@adm_company_id", job.Dealer.Company.CompanyId, SqlDbType.Int);
            paramList[8] = new DbParam("@c_by", job.CBy, SqlDbType.Int);
            paramList[9] = new DbParam("@is_active", job.IsActive, SqlDbType.Char);
           
            // The integer from Db.Insert is returned unchanged.
            return Db.Insert("usp_mst_job_description_ins_upd", paramList, true);
        }

        #endregion

        #region ServiceSubType
        /// <summary>
        /// Get Service SubType by Id
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <returns>Service SubType</returns>
        public ServiceSubType GetServiceSubTypeById(int id, int dealerId, int companyId, int userId)
        {
            // Four slots, keyed by @mst_service_subtype_id.
            var paramList = new DbParam[4];
            ServiceSubType serviceSubType = null;

            paramList[0] = new DbParam("@mst_service_subtype_id", id, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            // Every column read below must exist in the returned row, including from_hours,
            // to_hours, model_id and jobcode.
            var row = Db.GetDataRow("usp_mst_service_subtype_get", paramList);

            if (row != null)
            {
                // Only this read fills FromHours, ToHours, ModelId and JobCode. The list readers
                // leave them unset, so load by id before editing and saving.
                serviceSubType = new ServiceSubType
                {
                    Id = Db.ToInteger(row["mst_service_subtype_id"]),
                    ServiceTypeId = Db.ToInteger(row["mst_service_type_id"]),
                    Code = Db.ToString(row["code"]),
                    Description = Db.ToString(row["description"]),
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
                    FromHours = Db.ToInteger(row["from_hours"]),
                    ToHours = Db.ToInteger(row["to_hours"]),
                    ModelId = Db.ToInteger(row["model_id"]),
                    JobCode = Db.ToString(row["jobcode"])
                };
            }
            return serviceSubType;
        }

        /// <summary>
        /// Get Service SubType list
        /// </summary>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <param name="flag">flag</param>
        /// <returns>Service SubType list</returns>
        public IList<ServiceSubType> GetServiceSubTypeList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // Four slots, including the flag as Bit.
            var paramList = new DbParam[4];

            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            paramList[3] = new DbParam("@flag", flag, SqlDbType.Bit);

            var table = Db.GetDataTable("usp_mst_service_subtype_list", paramList);
            // serviceSubTypeList stays null when no rows come back.
            IList<ServiceSubType> serviceSubTypeList = null;
            if (table != null && table.Rows.Count > 0)
            {
                serviceSubTypeList = new List<ServiceSubType>();

                foreach (DataRow row in table.Rows)
                {
                    // This inline mapping sets no hours, model, job code or names.
                    ServiceSubType serviceSubType = new ServiceSubType
                    {
                        Id = Db.ToInteger(row["mst_service_subtype_id"]),
                        ServiceTypeId = Db.ToInteger(row["mst_service_type_id"]),
                        Code = Db.ToString(row["code"]),
                        Description = Db.ToString(row["description"]),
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
                        UTime = Db.ToDateTime(row["u_time"])
                    };

                    serviceSubTypeList.Add(serviceSubType);
                } 
            }
            return serviceSubTypeList;
        }

        /// <summary>
        /// Get Service SubType List
        /// </summary>
        /// <param name="pageIndex">pageIndex</param>
        /// <param name="pageSize">pageSize</param>
        /// <param name="group">ServiceType Id</param>
        /// <param name="filter">filter</param>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <param name="recordsCount">recordsCount</param>
        /// <returns>Service SubType list</returns>
        public IList<ServiceSubType> GetServiceSubTypeList(int pageIndex, int pageSize, int group, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // The list is created before the call and returned empty on an unusable dataset.
            IList<ServiceSubType> serviceSubTypeList = new List<ServiceSubType>();

            // Seven slots: this paged read adds @group to the usual six.
            var paramList = new DbParam[7];

            paramList[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramList[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            // @group sits between the paging values and the search string and is sent as Int.
            paramList[2] = new DbParam("@group", group, SqlDbType.Int);
            paramList[3] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramList[4] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramList[5] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramList[6] = new DbParam("@user_id", userId, SqlDbType.Int);

            // Page rows arrive in table 0 and the total in table 1.
            var dataset = Db.GetDataSet("usp_mst_service_subtype_list_paging", paramList);

            // The out count defaults to 0.
            recordsCount = 0;

            // Tables[1] is read only when more than one table exists.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow row in dataset.Tables[0].Rows)
                {
                    // FillServiceSubType maps each row, picking up names only where the procedure
                    // returns them.
                    serviceSubTypeList.Add(FillServiceSubType(row));
                }

                // The total comes from the count column of table 1's first row.
                var pagingCountRow = dataset.Tables[1].Rows[0];

                if (pagingCountRow != null)
                {
                    // Db.ToInteger converts that cell for the out parameter.
                    recordsCount = Db.ToInteger(pagingCountRow["count"]);
                }
            }

            return serviceSubTypeList;
        }

        /// <summary>
        /// Fill Service SubType
        /// </summary>
        /// <param name="row">row</param>
        /// <returns>Service SubType</returns>
        private ServiceSubType FillServiceSubType(DataRow row)
        {
           // The required columns are mapped first, so a row missing any of them throws before the
           // optional part below is reached.
           ServiceSubType result = new ServiceSubType
            {
                Id = Db.ToInteger(row["mst_service_subtype_id"]),
                ServiceTypeId = Db.ToInteger(row["mst_service_type_id"]),
                Code = Db.ToString(row["code"]),
                Description = Db.ToString(row["description"]),
                Dealer =
                {
                    Company =
                        {
                            CompanyId = Db.ToInteger(row["adm_company_id"])
                        },
                        DealerId = Db.ToInteger(row["adm_dealer_id"])
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
            // job_type_name and service_type_name are optional. If either is absent, the DataRow
            // indexer throws and the empty catch swallows the exception, so the result is still
            // returned.
            try
            {
                // The assignments run in order. If job_type_name exists but service_type_name does
                // not, JobTypeName is set and ServiceTypeName is left unset.
                result.JobTypeName = Db.ToString(row["job_type_name"]);
                result.ServiceTypeName = Db.ToString(row["service_type_name"]);
            }
            catch (Exception)
            {
            }

            // The object is returned whether or not the optional names were found.
            return result;
        }

        /// <summary>
        /// Save Service SubType
        /// </summary>
        /// <param name="serviceSubType">serviceSubType</param>
        /// <returns>save result</returns>
        public int SaveServiceSubType(ServiceSubType serviceSubType)
        {
            // Twelve slots, 0 to 11, the last three carrying model and hours.
            var paramList = new DbParam[12];

            paramList[0] = new DbParam("@mst_service_subtype_id", serviceSubType.Id, SqlDbType.Int);
            paramList[1] = new DbParam("@mst_service_type_id", serviceSubType.ServiceTypeId, SqlDbType.Int);
            paramList[2] = new DbParam("@code", serviceSubType.Code, SqlDbType.VarChar);
            paramList[3] = new DbParam("@description", serviceSubType.Description, SqlDbType.VarChar);
            paramList[4] = new DbParam("@adm_dealer_id", serviceSubType.Dealer.DealerId, SqlDbType.Int);
            paramList[5] = new DbParam("@adm_company_id", serviceSubType.Dealer.Company.CompanyId, SqlDbType.Int);
            paramList[6] = new DbParam("@c_by", serviceSubType.CBy, SqlDbType.Int);
            paramList[7] = new DbParam("@is_active", serviceSubType.IsActive, SqlDbType.Char);
            // JobCode is sent as @job_code, with an underscore, while reads take it from jobcode.
            paramList[8] = new DbParam("@job_code", serviceSubType.JobCode, SqlDbType.VarChar);
            // A ModelId of 0 is sent as null, so the procedure receives no model instead of model
            // 0; any other id is sent as is.
            paramList[9] = new DbParam("@model_id", serviceSubType.ModelId == 0 ? null : serviceSubType.ModelId, SqlDbType.Int);
            // A null FromHours is sent as 0; for example, null from-hours with to-hours of 500
            // sends 0 and 500.
            paramList[10] = new DbParam("@from_hours", serviceSubType.FromHours == null ? 0 : serviceSubType.FromHours, SqlDbType.Int);
            // ToHours gets the same treatment, so null becomes 0 rather than a database null.
            paramList[11] = new DbParam("@to_hours", serviceSubType.ToHours == null ? 0 : serviceSubType.ToHours, SqlDbType.Int);

            // Insert and update share this procedure; its integer result is returned.
            return Db.Insert("usp_mst_service_subtype_ins_upd", paramList, true);
        }

        #endregion

        #region Sublet
        /// <summary>
        /// Get sublet by Id
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <returns>sublet</returns>
        public Sublet GetSubletById(int id, int dealerId, int companyId, int userId)
        {
            // Four slots, keyed by @mst_sublet_id.
            var paramList = new DbParam[4];
            Sublet sublet = null;

            paramList[0] = new DbParam("@mst_sublet_id", id, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            // A single row is expected, with address, contact and flag columns.
            var row = Db.GetDataRow("usp_mst_sublet_get", paramList);

            if (row != null)
            {
                // Only this read fills VillageName, from a column spelled Village. IsOE and
                // IsActive are both read as chars.
                sublet = new Sublet
                {
                    Id = Db.ToInteger(row["mst_sublet_id"]),
                    Code = Db.ToString(row["code"]),
                    Name = Db.ToString(row["name"]),
                    Type = Db.ToString(row["type"]),
                    Address1 = Db.ToString(row["address1"]),
                    Address2 = Db.ToString(row["address2"]),
                    Address3 = Db.ToString(row["address3"]),
                    VillageId = Db.ToInteger(row["mst_village_id"]),
                    VillageName = Db.ToString(row["Village"]),
                    Pincode = Db.ToString(row["pincode"]),
                    ContactPerson = Db.ToString(row["contactperson"]),
                    Phone = Db.ToString(row["phone"]),
                    Fax = Db.ToString(row["fax"]),
                    Email = Db.ToString(row["email"]),
                    TotalWorkers = Db.ToInteger(row["totalworkers"]),
                    IsOE = Db.ToChar(row["is_oe"]),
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
                    UTime = Db.ToDateTime(row["u_time"])
                };
            }
            return sublet;
        }

        /// <summary>
        /// Get sublet list
        /// </summary>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <param name="flag">flag</param>
        /// <returns>sublet list</returns>
        public IList<Sublet> GetSubletList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // Four slots, the flag sent as Bit.
            var paramList = new DbParam[4];

            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            paramList[3] = new DbParam("@flag", flag, SqlDbType.Bit);

            var table = Db.GetDataTable("usp_mst_sublet_list", paramList);
            // subletList stays null when nothing is returned.
            IList<Sublet> subletList = null;
            if (table != null && table.Rows.Count > 0)
            {
                subletList = new List<Sublet>();

                foreach (DataRow row in table.Rows)
                {
                    // The inline mapping matches FillSublet and leaves VillageName unset.
                    Sublet sublet = new Sublet
                    {
                        Id = Db.ToInteger(row["mst_sublet_id"]),
                        Code = Db.ToString(row["code"]),
                        Name = Db.ToString(row["name"]),
                        Type = Db.ToString(row["type"]),
                        Address1 = Db.ToString(row["address1"]),
                        Address2 = Db.ToString(row["address2"]),
                        Address3 = Db.ToString(row["address3"]),
                        VillageId = Db.ToInteger(row["mst_village_id"]),
                        Pincode = Db.ToString(row["pincode"]),
                        ContactPerson = Db.ToString(row["contactperson"]),
                        Phone = Db.ToString(row["phone"]),
                        Fax = Db.ToString(row["fax"]),
                        Email = Db.ToString(row["email"]),
                        TotalWorkers = Db.ToInteger(row["totalworkers"]),
                        IsOE = Db.ToChar(row["is_oe"]),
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
                        UTime = Db.ToDateTime(row["u_time"])
                    };

                    subletList.Add(sublet);
                }
            }
            return subletList;
        }

        /// <summary>
        /// Get sublet List
        /// </summary>
        /// <param name="pageIndex">pageIndex</param>
        /// <param name="pageSize">pageSize</param>
        /// <param name="filter">filter</param>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <param name="recordsCount">recordsCount</param>
        /// <returns>sublet list</returns>
        public IList<Sublet> GetSubletList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // An empty list is returned, not null, when the dataset is unusable.
            IList<Sublet> subletList = new List<Sublet>();

            var paramList = new DbParam[6];

            paramList[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramList[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramList[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramList[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramList[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramList[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            // The page rows and the total come back in two tables.
            var dataset = Db.GetDataSet("usp_mst_sublet_list_paging", paramList);

            // The out count starts at 0.
            recordsCount = 0;

            // More than one table must exist before Tables[1] is read.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow row in dataset.Tables[0].Rows)
                {
                    // FillSublet maps each row of table 0.
                    subletList.Add(FillSublet(row));
                }

                // The total is the count column of table 1's first row.
                var pagingCountRow = dataset.Tables[1].Rows[0];

                if (pagingCountRow != null)
                {
                    recordsCount = Db.ToInteger(pagingCountRow["count"]);
                }
            }

            return subletList;
        }

        /// <summary>
        /// Fill sublet
        /// </summary>
        /// <param name="row">row</param>
        /// <returns>sublet</returns>
        private Sublet FillSublet(DataRow row)
        {
            // This mapping reads mst_village_id but not the Village name column, so paged results
            // carry no VillageName.
            return new Sublet
            {
                Id = Db.ToInteger(row["mst_sublet_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                Type = Db.ToString(row["type"]),
                Address1 = Db.ToString(row["address1"]),
                Address2 = Db.ToString(row["address2"]),
                Address3 = Db.ToString(row["address3"]),
                VillageId = Db.ToInteger(row["mst_village_id"]),
                Pincode = Db.ToString(row["pincode"]),
                ContactPerson = Db.ToString(row["contactperson"]),
                Phone = Db.ToString(row["phone"]),
                Fax = Db.ToString(row["fax"]),
                Email = Db.ToString(row["email"]),
                TotalWorkers = Db.ToInteger(row["totalworkers"]),
                IsOE = Db.ToChar(row["is_oe"]),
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
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Save sublet
        /// </summary>
        /// <param name="sublet">sublet</param>
        /// <returns>save result</returns>
        public int SaveSublet(Sublet sublet)
        {
            // Nineteen slots, 0 to 18, one for each column the save sends.
            var paramList = new DbParam[19];

            paramList[0] = new DbParam("@mst_sublet_id", sublet.Id, SqlDbType.Int);
            paramList[1] = new DbParam("@code", sublet.Code, SqlDbType.VarChar);
            paramList[2] = new DbParam("@name", sublet.Name, SqlDbType.VarChar);
            paramList[3] = new DbParam("@type", sublet.Type, SqlDbType.VarChar);
            paramList[4] = new DbParam("@address1", sublet.Address1, SqlDbType.VarChar);
            paramList[5] = new DbParam("@address2", sublet.Address2, SqlDbType.VarChar);
            paramList[6] = new DbParam("@address3", sublet.Address3, SqlDbType.VarChar);
            // The village is sent by id only; VillageName is not saved.
            paramList[7] = new DbParam("@mst_village_id", sublet.VillageId, SqlDbType.Int);
            paramList[8] = new DbParam("@pincode", sublet.Pincode, SqlDbType.VarChar);
            paramList[9] = new DbParam("@contactperson", sublet.ContactPerson, SqlDbType.VarChar);
            paramList[10] = new DbParam("@phone", sublet.Phone, SqlDbType.VarChar);
            paramList[11] = new DbParam("@fax", sublet.Fax, SqlDbType.VarChar);
            paramList[12] = new DbParam("@email", sublet.Email, SqlDbType.VarChar);
            paramList[13] = new DbParam("@totalworkers", sublet.TotalWorkers, SqlDbType.Int);
            // IsOE is sent as VarChar, while IsActive below goes as Char.
            paramList[14] = new DbParam("@is_oe", sublet.IsOE, SqlDbType.VarChar);
            paramList[15] = new DbParam("@adm_dealer_id", sublet.Dealer.DealerId, SqlDbType.Int);
            paramList[16] = new DbParam("@adm_company_id", sublet.Dealer.Company.CompanyId, SqlDbType.Int);
            paramList[17] = new DbParam("@c_by", sublet.CBy, SqlDbType.Int);
            paramList[18] = new DbParam("@is_active", sublet.IsActive, SqlDbType.Char);

            // The sublet ins_upd procedure handles both insert and update through Db.Insert.
            return Db.Insert("usp_mst_sublet_ins_upd", paramList, true);
        }
        #endregion

        #region Hours_Preventive
        /// <summary>
        /// Get Hours Preventive List
        /// </summary>
        /// <param name="dealerId">Dealer Id</param>
        /// <param name="companyId">Company Id</param>
        /// <param name="userId">User Id</param>
        /// <param name="flag">flag</param>
        /// <returns>Hours preventive list</returns>
        public IList<HoursPreventive> GetHoursPreventiveList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // Four slots, the flag sent as Bit.
            var paramList = new DbParam[4];

            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            paramList[3] = new DbParam("@flag", flag, SqlDbType.Bit);

            // The rows are mapped inline, with the same columns as FillHoursPreventive.
            DataTable dataTable = Db.GetDataTable("usp_mst_hours_prevent_list", paramList);

            // Unlike most inline lists in this class, this one is created before the check, so
            // callers get an empty list, not null.
            IList<HoursPreventive> complaintHoursList = new List<HoursPreventive>();

            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    // FromDate and ToDate are read as strings through Db.ToString, not as
                    // DateTime, so their text form depends on that conversion.
                    HoursPreventive hoursPreventive = new HoursPreventive
                    {
                        Id = Db.ToInteger(row["mst_hours_prevent_id"]),
                        Code = Db.ToString(row["code"]),
                        Name = Db.ToString(row["name"]),
                        FromDate = Db.ToString(row["from_date"]),
                        ToDate = Db.ToString(row["to_date"]),
                        FromHours = Db.ToInteger(row["from_hours"]),
                        ToHours = Db.ToInteger(row["to_hours"]),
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
                        UTime = Db.ToDateTime(row["u_time"])
                    };

                    complaintHoursList.Add(hoursPreventive);
                }
            }

            return complaintHoursList;
        }

        /// <summary>
        /// Get Hours Preventive List Paging
        /// </summary>
        /// <param name="pageIndex">index of page</param>
        /// <param name="pageSize">size of page</param>
        /// <param name="filter">filter</param>
        /// <param name="dealerId">Dealer Id</param>
        /// <param name="companyId">Company Id</param>
        /// <param name="userId">User Id</param>
        /// <param name="recordsCount">total records</param>
        /// <returns>Hours preventive list</returns>
        public IList<HoursPreventive> GetHoursPreventiveList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)

        {
            // The list is created up front and returned empty on an unusable dataset.
            IList<HoursPreventive> hoursPreventiveList = new List<HoursPreventive>();

            var paramList = new DbParam[6];

            paramList[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramList[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramList[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramList[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramList[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramList[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            // The page rows sit in table 0 and the total in table 1.
            var dataset = Db.GetDataSet("usp_mst_hours_prevent_list_paging", paramList);

            // The out count defaults to 0.
            recordsCount = 0;

            // Two or more tables are required before the count table is indexed.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow row in dataset.Tables[0].Rows)
                {
                    // FillHoursPreventive maps each page row.
                    hoursPreventiveList.Add(FillHoursPreventive(row));
                }

                // The total comes from the first row of table 1.
                var pagingCountRow = dataset.Tables[1].Rows[0];

                if (pagingCountRow != null)
                {
                    recordsCount = Db.ToInteger(pagingCountRow["count"]);
                }
            }

            return hoursPreventiveList;
        }

        /// <summary>
        /// Fill Hours Preventive
        /// </summary>
        /// <param name="row">row</param>
        /// <returns>Hours Preventive</returns>
        private HoursPreventive FillHoursPreventive(DataRow row)
        {
            // The dates are kept as strings here, like the list read, so they pass back through
            // SaveHoursPreventive's date reformatting.
            return new HoursPreventive()
            {
                Id = Db.ToInteger(row["mst_hours_prevent_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                FromDate = Db.ToString(row["from_date"]),
                ToDate = Db.ToString(row["to_date"]),
                FromHours = Db.ToInteger(row["from_hours"]),
                ToHours = Db.ToInteger(row["to_hours"]),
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
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Get Hours Preventive by Id
        /// </summary>
        /// <param name="id">Hours Preventive Id</param>
        /// <param name="dealerId">Dealer Id</param>
        /// <param name="companyId">Company Id</param>
        /// <param name="userId">User Id</param>
        /// <returns>Hours Preventive</returns>
        public HoursPreventive GetHoursPreventiveById(int id, int dealerId, int companyId, int userId)
        {
            // Four slots, keyed by @mst_hours_prevent_id.
            var paramList = new DbParam[4];
            HoursPreventive hoursPreventive = null;

            paramList[0] = new DbParam("@mst_hours_prevent_id", id, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            // This procedure must also return a PartsId column.
            var row = Db.GetDataRow("usp_mst_hours_prevent_get", paramList);

            if (row != null)
            {
                // This read puts is_active into the string property Isactive, not the char
                // IsActive the list readers fill, and reads PartsId into PartsIds as one string.
                hoursPreventive = new HoursPreventive()
                {
                    Id = Db.ToInteger(row["mst_hours_prevent_id"]),
                    Code = Db.ToString(row["code"]),
                    Name = Db.ToString(row["name"]),
                    FromDate = Db.ToString(row["from_date"]),
                    ToDate = Db.ToString(row["to_date"]),
                    FromHours = Db.ToInteger(row["from_hours"]),
                    ToHours = Db.ToInteger(row["to_hours"]),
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
                    Isactive = Db.ToString(row["is_active"]),
                    UBy = Db.ToInteger(row["u_by"]),
                    UTime = Db.ToDateTime(row["u_time"]),
                    PartsIds = Db.ToString(row["PartsId"])
                };
            }
            return hoursPreventive;
        }
        /// <summary>
        /// Save Hours Preventive
        /// </summary>
        /// <param name="hoursPreventive">Hours Preventive</param>
        /// <returns>save result</returns>
        public int SaveHoursPreventive(HoursPreventive hoursPreventive)
        {
            // Ten slots; the two dates are reformatted before being placed.
            var paramList = new DbParam[10];

            // The dates are copied into locals so that reformatting never changes hoursPreventive
            // itself.
            string fromDate = hoursPreventive.FromDate;
            string toDate = hoursPreventive.ToDate;

            // Only non-empty text is reformatted; FormatDate is never called on null or an empty
            // string.
            if (!string.IsNullOrEmpty(fromDate))
            {
                // The text is converted from the MM_dd_yyyy layout to the FullDateDB layout, so
                // the input must follow MM_dd_yyyy.
                fromDate = FormatDate(fromDate, MM_dd_yyyy, FullDateDB);
            }
            else
            {
                // Empty text becomes null, so a blank date reaches the procedure as null, not as
                // an empty string.
                fromDate = null;
            }

            // The end date gets the same blank check.
            if (!string.IsNullOrEmpty(toDate))
            {
                // The same conversion, from MM_dd_yyyy to FullDateDB, applies here.
                toDate = FormatDate(toDate, MM_dd_yyyy, FullDateDB);
            }
            else
            {
                // A blank end date is also sent as null.
                toDate = null;
            }

            paramList[0] = new DbParam("@mst_hours_prevent_id", hoursPreventive.Id, SqlDbType.Int);
            paramList[1] = new DbParam("@name", hoursPreventive.Name, SqlDbType.VarChar);
            // The reformatted text goes into a DateTime-typed parameter, so its layout must be one
            // the database side can read as a date.
            paramList[2] = new DbParam("@from_date", fromDate, SqlDbType.DateTime);
            paramList[3] = new DbParam("@to_date", toDate, SqlDbType.DateTime);
            // Hours are sent as given, with no null-to-zero mapping like SaveServiceSubType's.
            paramList[4] = new DbParam("@from_hours", hoursPreventive.FromHours, SqlDbType.Int);
            paramList[5] = new DbParam("@to_hours", hoursPreventive.ToHours, SqlDbType.Int);
            paramList[6] = new DbParam("@adm_dealer_id", hoursPreventive.Dealer.DealerId, SqlDbType.Int);
            paramList[7] = new DbParam("@adm_company_id", hoursPreventive.Dealer.Company.CompanyId, SqlDbType.Int);
            paramList[8] = new DbParam("@c_by", hoursPreventive.CBy, SqlDbType.Int);
            // IsActive is sent as Char, not the Isactive string that GetHoursPreventiveById fills.
            paramList[9] = new DbParam("@is_active", hoursPreventive.IsActive, SqlDbType.Char);

            // Insert and update share the hours-preventive procedure; its integer result is
            // returned.
            return Db.Insert("usp_mst_hours_prevent_ins_upd", paramList, true);
        }

        /// <summary>
        /// Get Hours Preventive Part List
        /// </summary>
        /// <param name="dealerId">Dealer Id</param>
        /// <param name="companyId">Company Id</param>
        /// <param name="hoursPreventiveId">Hours Preventive Id</param>
        /// <returns>list of parts</returns>
        IList<HoursPreventivePart> IServiceMasterRepository.GetHoursPreventivePartList(int dealerId, int companyId, int hoursPreventiveId)
        {
            // This is an explicit interface implementation, so it can only be called through an
            // IServiceMasterRepository reference, not through the class type.
            var paramList = new DbParam[3];

            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@mst_hours_prevent_id", hoursPreventiveId, SqlDbType.Int);

            // The rows are the parts of one hours-preventive record, selected by
            // @mst_hours_prevent_id.
            DataTable dataTable = Db.GetDataTable("usp_mst_hours_prevent_part_list", paramList);
            // The list stays null when the record has no part rows.
            IList<HoursPreventivePart> complaintHoursPartList = null;

            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                complaintHoursPartList = new List<HoursPreventivePart>();
                foreach (DataRow row in dataTable.Rows)
                {
                    // Each part carries its parent id, the part number text and the part id.
                    HoursPreventivePart hoursPreventivePart = new HoursPreventivePart
                    {
                        Id = Db.ToInteger(row["mst_hours_prevent_part_id"]),
                        HoursPreventiveId = Db.ToInteger(row["mst_hours_prevent_id"]),
                        PartNo = Db.ToString(row["part_no"]),
                        PartId = Db.ToInteger(row["mst_part_id"]),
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
                        UTime = Db.ToDateTime(row["u_time"])
                    };

                    complaintHoursPartList.Add(hoursPreventivePart);
                }
            }

            return complaintHoursPartList;
        }

        /// <summary>
        /// Save Hours Preventive Parts
        /// </summary>
        /// <param name="Id">Hours Preventive Id</param>
        /// <param name="parts">Parts list</param>
        /// <returns>Save Result</returns>
        int IServiceMasterRepository.SaveHoursPreventivePart(int Id, string parts, int dealerId, int companyId, int userId, char isActive)
        {
            // Five slots; this is also an explicit interface implementation, reachable only
            // through the interface.
            var paramList = new DbParam[5];

            paramList[0] = new DbParam("@mst_hours_prevent_id", Id, SqlDbType.Int);
            // All the parts travel as one VarChar string in @mst_part_id, in whatever form the
            // caller built it.
            paramList[1] = new DbParam("@mst_part_id", parts, SqlDbType.VarChar);
            paramList[2] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[3] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[4] = new DbParam("@c_by", userId, SqlDbType.Int);
            // The result of the parts procedure is returned as Db.Insert gives it.
            return Db.Insert("usp_mst_hours_prevent_part_ins_upd", paramList, true);
        }
        #endregion

        #region PackingSlip
        /// <summary>
        /// Get Packing Slip by Id
        /// </summary>
        /// <param name="id">Id </param>
        /// <returns>returns Packing </returns>
        public PackingSlip GetPackingSlipById(int id, int dealerId, int companyId, int userId)
        {
            // Four slots, keyed by @mst_packingslip_id.
            var paramList = new DbParam[4];
            PackingSlip packingslip = null;

            paramList[0] = new DbParam("@mst_packingslip_id", id, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            // One row is expected, with code, name and audit columns.
            var row = Db.GetDataRow("usp_mst_packingslip_get", paramList);

            if (row != null)
            {
                // The nested initializer writes the dealer and company into the PackingSlip's
                // existing Dealer object.
                packingslip = new PackingSlip
                {
                    Id = Db.ToInteger(row["mst_packingslip_id"]),
                    Code = Db.ToString(row["code"]),
                    Name = Db.ToString(row["name"]),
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
                    UTime = Db.ToDateTime(row["u_time"])
                };
            }
            return packingslip;
        }

        /// <summary>
        /// Get Packing Slip List
        /// </summary>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <returns>returns Packing Slip List</returns>
        public IList<PackingSlip> GetPackingSlipList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // Four slots: dealer, company, user and flag.
            var paramList = new DbParam[4];

            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            paramList[3] = new DbParam("@flag", flag, SqlDbType.Int);

            var table = Db.GetDataTable("usp_mst_packingslip_list", paramList);
            // packingList stays null when no rows come back.
            IList<PackingSlip> packingList = null;
            if (table != null && table.Rows.Count > 0)
            {
                packingList = new List<PackingSlip>();

                foreach (DataRow row in table.Rows)
                {
                    // The inline mapping reads the same columns as FillPackingSlip.
                    PackingSlip packingslip = new PackingSlip
                    {
                        Id = Db.ToInteger(row["mst_packingslip_id"]),
                        Code = Db.ToString(row["code"]),
                        Name = Db.ToString(row["name"]),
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
                        UTime = Db.ToDateTime(row["u_time"])
                    };

                    packingList.Add(packingslip);
                }
            }
            return packingList;
        }

        /// <summary>
        /// Get Packing slip List pagination
        /// </summary>
        /// <param name="companyId">company Id</param>
        /// <param name="pageIndex">page Index</param>
        /// <param name="pageSize">page Size</param>
        /// <param name="filter">filter</param>
        /// <param name="recordsCount">records Count</param>
        /// <returns>returns Packing Slip List</returns>
        public IList<PackingSlip> GetPackingSlipList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // The list is created first, so an unusable dataset gives an empty list.
            IList<PackingSlip> packingSlipList = new List<PackingSlip>();

            var paramList = new DbParam[6];

            paramList[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramList[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramList[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramList[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramList[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramList[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            // Page rows come back in table 0 and the total in table 1.
            var dataset = Db.GetDataSet("usp_mst_packingslip_list_paging", paramList);

            // The out count starts at 0.
            recordsCount = 0;

            // More than one table is required before the count table is read.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow row in dataset.Tables[0].Rows)
                {
                    // FillPackingSlip maps each row of table 0.
                    packingSlipList.Add(FillPackingSlip(row));
                }

                // The total is the count column of table 1's first row.
                var pagingCountRow = dataset.Tables[1].Rows[0];

                if (pagingCountRow != null)
                {
                    recordsCount = Db.ToInteger(pagingCountRow["count"]);
                }
            }

            return packingSlipList;
        }

        /// <summary>
        /// Fill Packing Slip
        /// </summary>
        /// <param name="row">row of data</param>
        /// <returns>returns Packing Slip</returns>
        private PackingSlip FillPackingSlip(DataRow row)
        {
            // Only code, name, scope and audit fields exist for packing slips.
            return new PackingSlip()
            {
                Id = Db.ToInteger(row["mst_packingslip_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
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
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Save Packing Slip
        /// </summary>
        /// <param name="soilType">PackingSlip </param>
        /// <returns>returns save result</returns>
        public int SavePackingSlip(PackingSlip soilType)
        {
            // Seven slots; the parameter named soilType is the PackingSlip being saved.
            var paramList = new DbParam[7];

            paramList[0] = new DbParam("@mst_packingslip_id", soilType.Id, SqlDbType.Int);
            paramList[1] = new DbParam("@code", soilType.Code, SqlDbType.VarChar);
            paramList[2] = new DbParam("@name", soilType.Name, SqlDbType.VarChar);
            // Dealer and Company must be non-null on the object, or these reads throw
            // NullReferenceException.
            paramList[3] = new DbParam("@adm_dealer_id", soilType.Dealer.DealerId, SqlDbType.Int);
            paramList[4] = new DbParam("@adm_company_id", soilType.Dealer.Company.CompanyId, SqlDbType.Int);
            paramList[5] = new DbParam("@c_by", soilType.CBy, SqlDbType.Int);
            paramList[6] = new DbParam("@is_active", soilType.IsActive, SqlDbType.Char);

            // Insert and update share this procedure.
            return Db.Insert("usp_mst_packingslip_ins_upd", paramList, true);
        }

        #endregion

        #region HourMeterPart
        /// <summary>
        /// Get hour meter part by Id
        /// </summary>
        /// <param name="id">Id</param>
        /// <returns>return hour meter</returns>
        public HourMeterPart GetHourMeterPartById(int id, int dealerId, int companyId)
        {
            // Three slots; this lookup sends no user id.
            var paramList = new DbParam[3];
            HourMeterPart hourmeter = null;

            paramList[0] = new DbParam("@mst_hourmeter_id", id, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);

            // The returned row must include partnumber and mst_part_id.
            var row = Db.GetDataRow("usp_mst_hourmeter_get", paramList);

            if (row != null)
            {
                // PartMasterId comes from mst_part_id and PartNumber from partnumber.
                hourmeter = new HourMeterPart()
                {
                    Id = Db.ToInteger(row["mst_hourmeter_id"]),
                    Code = Db.ToString(row["code"]),
                    PartNumber = Db.ToString(row["partnumber"]),
                    PartMasterId = Db.ToInteger(row["mst_part_id"]),
                    Description = Db.ToString(row["description"]),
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
                    UTime = Db.ToDateTime(row["u_time"])
                };
            }
            return hourmeter;
        }

        /// <summary>
        /// Get HourMeter List
        /// </summary>
        /// <param name="dealerId">dealer id</param>
        /// <param name="companyId">company id</param>
        /// <param name="flag">flag</param>
        /// <returns> HourMeter List</returns>
        public IList<HourMeterPart> GetHourMeterPartList(int dealerId, int companyId, bool flag = false)
        {
            // Three slots: dealer, company and the flag as Bit.
            var paramList = new DbParam[3];
            
            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@flag", flag, SqlDbType.Bit);

            var dataTable = Db.GetDataTable("usp_mst_hourmeter_list", paramList);
            // hourmeterList stays null on an empty result.
            IList<HourMeterPart> hourmeterList = null;

            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                hourmeterList = new List<HourMeterPart>();

                foreach (DataRow row in dataTable.Rows)
                {
                    // Each item gets the same fields as the by-id read.
                    HourMeterPart hourmeter = new HourMeterPart
                    {
                        Id = Db.ToInteger(row["mst_hourmeter_id"]),
                        Code = Db.ToString(row["code"]),
                        PartNumber = Db.ToString(row["partnumber"]),
                        Description = Db.ToString(row["description"]),
                        PartMasterId= Db.ToInteger(row["mst_part_id"]),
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
                        UTime = Db.ToDateTime(row["u_time"])
                    };

                    hourmeterList.Add(hourmeter);
                }
            }
            return hourmeterList;
        }

        /// <summary>
        /// Save HourMeter Type
        /// </summary>
        /// <param name="hourMeter">hourMeter</param>
        /// <returns>returns save result</returns>
        public int SaveHourMeterPart(HourMeterPart hourMeter)
        {
            // Nine slots; the part is sent by id in @mst_part_id.
            var paramList = new DbParam[9];

            paramList[0] = new DbParam("@mst_hourmeter_id", hourMeter.Id, SqlDbType.Int);
            paramList[1] = new DbParam("@code", hourMeter.Code, SqlDbType.VarChar);
            paramList[2] = new DbParam("@partnumber", hourMeter.PartNumber, SqlDbType.VarChar);
            paramList[3] = new DbParam("@description", hourMeter.Description, SqlDbType.VarChar);
            // PartMasterId goes as the part id, while UpsertHourMeterParts sends the part number
            // text instead.
            paramList[4] = new DbParam("@mst_part_id", hourMeter.PartMasterId, SqlDbType.Int);
            paramList[5] = new DbParam("@adm_dealer_id", hourMeter.Dealer.DealerId, SqlDbType.Int);
            paramList[6] = new DbParam("@adm_company_id", hourMeter.Dealer.Company.CompanyId, SqlDbType.Int);
            paramList[7] = new DbParam("@c_by", hourMeter.CBy, SqlDbType.Int);
            paramList[8] = new DbParam("@is_active", hourMeter.IsActive, SqlDbType.Char);

            // The integer result of the hour-meter procedure is returned.
            return Db.Insert("usp_mst_hourmeter_ins_upd", paramList, true);
        }

        #endregion

        #region Financial_Year_Master
        /// <summary>
        /// Get Financial Year by Code
        /// </summary>
        /// <param name="code">code</param>
        /// <returns>returns Financial Year</returns>
        public FinancialYear GetFinancialYearByCode(string code, int dealerId, int companyId)
        {
            // Three slots; the lookup key is a code string, not an id.
            var paramList = new DbParam[3];
            FinancialYear financialYear = null;

            // code is sent as VarChar as given, with no trimming.
            paramList[0] = new DbParam("@code", code, SqlDbType.VarChar);
            paramList[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);

            // One row is expected for the code within the dealer and company.
            var row = Db.GetDataRow("usp_mst_financial_year_get", paramList);

            if (row != null)
            {
                // StartDate and EndDate are read as DateTime through Db.ToDateTime.
                financialYear = new FinancialYear()
                {
                    Id = Db.ToInteger(row["mst_financial_year_id"]),
                    Code = Db.ToString(row["code"]),
                    StartDate = Db.ToDateTime(row["start_date"]),
                    EndDate = Db.ToDateTime(row["end_date"]),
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
                    UTime = Db.ToDateTime(row["u_time"])
                };
            }
            return financialYear;
        }
        #endregion


        #region Supply_Line_Master
        /// <summary>
        /// Get Supply Line List
        /// </summary>
        /// <param name="dealerId">dealer id</param>
        /// <param name="companyId">company id</param>
        /// <param name="flag">flag</param>
        /// <returns>returns Supply Line List</returns>
        public IList<SupplyLine> GetSupplyLineList(int dealerId, int companyId, bool flag = false)
        {
            // Three slots: dealer, company and the flag as Bit.
            var paramList = new DbParam[3];

            paramList[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[2] = new DbParam("@flag", flag, SqlDbType.Bit);

            // The supply lines are mapped inline.
            var table = Db.GetDataTable("usp_mst_supply_line_list", paramList);
            // The list is created before the check, so an empty result returns an empty list, not
            // null.
            IList<SupplyLine> supplyLineList = new List<SupplyLine>();
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Target and MarginPercentage are read as doubles, along with a tax_code
                    // string.
                    SupplyLine supplyLine = new SupplyLine
                    {
                        Id = Db.ToInteger(row["mst_supply_line_id"]),
                        Code = Db.ToString(row["code"]),
                        Name = Db.ToString(row["name"]),
                        TaxCode = Db.ToString(row["tax_code"]),
                        Target = Db.ToDouble(row["target"]),
                        MarginPercentage = Db.ToDouble(row["margin_percentage"]),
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
                        UTime = Db.ToDateTime(row["u_time"])
                    };

                    supplyLineList.Add(supplyLine);
                }
            }
            return supplyLineList;
        }
        #endregion

        #region Job Type

        /// <summary>
        /// Get Job Type by Id
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="dealerId">dealerId</param>
        /// <param name="companyId">companyId</param>
        /// <param name="userId">userId</param>
        /// <returns>Job Type</returns>
        public JobType GetJobTypeById(int id, int dealerId, int companyId, int userId)
        {
            // Four slots, keyed by @mst_job_type_id.
            var paramList = new DbParam[4];
            JobType jobType = null;

            paramList[0] = new DbParam("@mst_job_type_id", id, SqlDbType.Int);
            paramList[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            paramList[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            paramList[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            // The returned row must include year_id besides the usual columns.
            var row = Db.GetDataRow("usp_mst_job_type_get", paramList);

            if (row != null)
            {
                // Code and SystemCode are both read from the same code column, and YearId from
                // year_id.
                jobType = new JobType
                {
                    Id = Db.ToInteger(row["mst_job_type_id"]),
                    Code = Db.ToString(row["code"]),
                    SystemCode = Db.ToString(row["code"]),
                    Description = Db.ToString(row["description"]),
                    Name = Db.ToString(row["name"]),
                    ShortName = Db.ToString(row["short_name"]),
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
                    YearId = Db.ToInteger(row["year_id"])
                };
            }
            return jobType;
        }

        /// <summary>
        /// Save job type
        /// </summary>
        /// <param name="job">job </param>
        /// <returns>save result</returns>
        public int SaveJobType(JobType job)
        {
            // Ten slots, the last carrying the year id.
            var paramList = new DbParam[10];


            paramList[0] = new DbParam("@mst_job_type_id", job.Id, SqlDbType.Int);
            // The saved code is SystemCode, not Code, so editing only Code has no effect on what
            // is saved.
            paramList[1] = new DbParam("@code", job.SystemCode, SqlDbType.VarChar);
            paramList[2] = new DbParam("@name", job.Name, SqlDbType.VarChar);
            paramList[3] = new DbParam("@short_name", job.ShortName, SqlDbType.VarChar);
            paramList[4] = new DbParam("@description", job.Description, SqlDbType.VarChar);
            paramList[5] = new DbParam("@adm_dealer_id", job.Dealer.DealerId, SqlDbType.Int);
            paramList[6] = new DbParam("@adm_company_id", job.Dealer.Company.CompanyId, SqlDbType.Int);
            paramList[7] = new DbParam("@c_by", job.CBy, SqlDbType.Int);
            paramList[8] = new DbParam("@is_active", job.IsActive, SqlDbType.Char);
            // YearId is sent as @year_id; only GetJobTypeById fills it.
            paramList[9] = new DbParam("@year_id", job.YearId, SqlDbType.Int);

            // Insert and update share the job-type procedure.
            return Db.Insert("usp_mst_job_type_ins_upd", paramList, true);
        }

        /// <summary>
        /// Sends a list of job types in one call and returns the counts the procedure reports.
        /// </summary>
        public JobTypeResult UpsertJobTypes(List<JobType> jobTypes)
        {
            // The result is created up front, so if no summary row comes back its fields keep
            // whatever a new JobTypeResult starts with.
            JobTypeResult jobTypeResult = new JobTypeResult();
            // Failures inside the block are written to the console and rethrown, so callers still
            // see the exception.
            try
            {
                // The columns are added in a fixed order, and Rows.Add below fills them by
                // position, so their order, names and types are what the procedure receives.
                DataTable dt = new DataTable();
                dt.Columns.Add("mst_job_type_id", typeof(int));
                dt.Columns.Add("code", typeof(string));
                dt.Columns.Add("name", typeof(string));
                dt.Columns.Add("short_name", typeof(string));
                dt.Columns.Add("description", typeof(string));
                dt.Columns.Add("adm_dealer_id", typeof(int));
                dt.Columns.Add("adm_company_id", typeof(int));
                dt.Columns.Add("c_by", typeof(int));
                // is_active is a string column while IsActive is passed as given; Rows.Add must be
                // able to convert it, or it throws.
                dt.Columns.Add("is_active", typeof(string));

                // An empty list still makes the call, with a table of zero rows.
                foreach (var jobType in jobTypes)
                {
                    // The values follow the column order exactly. SystemCode goes into code, as in
                    // SaveJobType, and no year id is sent.
                    dt.Rows.Add(jobType.Id,
                                jobType.SystemCode,
                                jobType.Name,
                                jobType.ShortName,
                                jobType.Description,
                                jobType.Dealer.DealerId,
                                jobType.Dealer.Company.CompanyId,
                                jobType.CBy,
                                jobType.IsActive);
                }

                // The table goes to the procedure under the parameter name @JobTypes.
                DataSet result = Db.GetDataSetBulk("usp_mst_job_typecsv_ins_upd", dt, "@JobTypes");

                // Counts are read only when the first table has a row.
                if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
                {
                    // Only the first row of the first table is read, as one summary for the whole
                    // batch.
                    DataRow row = result.Tables[0].Rows[0];
                    jobTypeResult.Inserted = Db.ToInteger(row["Inserted"]);
                    jobTypeResult.Updated = Db.ToInteger(row["Updated"]);
                    jobTypeResult.Skipped = Db.ToInteger(row["Skipped"]);
                    // DuplicateName comes from its own column, separate from Skipped.
                    jobTypeResult.DuplicateName = Db.ToInteger(row["DuplicateName"]);
                }
            }
            catch (Exception ex)
            {
                // The message and the time go to standard output, not to log4net.
                Console.WriteLine($"Error in UpsertJobTypes at {DateTime.Now}: {ex.Message}");
                if (ex.InnerException != null)
                {
                    Console.WriteLine($"Inner Exception: {ex.InnerException.Message}");
                }
                // throw; rethrows the same exception with its original stack trace, so no result
                // is returned on failure.
                throw;
            }

            // On success the result holds the counts from the summary row.
            return jobTypeResult;
        }

        /// <summary>
        /// Sends a list of job descriptions in one call and returns the procedure's counts and
        /// message.
        /// </summary>
        public JobDescriptionResult UpsertJobDescriptions(List<JobDescription> jobDescriptions)
        {
            // A new result is returned unchanged if no summary row arrives.
            JobDescriptionResult jobDescriptionResult = new JobDescriptionResult();
            try
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("mst_job_description_id", typeof(int));
                // The complaint group travels as text in complaint_group, not as the
                // ComplaintGroupId that SaveJobDescription sends.
                dt.Columns.Add("complaint_group", typeof(string));
                dt.Columns.Add("description", typeof(string));
                dt.Columns.Add("minutes", typeof(int));
                // scheduleamount is a decimal column; ScheduleAmount must convert to it when the
                // row is added.
                dt.Columns.Add("scheduleamount", typeof(decimal));
                dt.Columns.Add("adm_dealer_id", typeof(int));
                dt.Columns.Add("adm_company_id", typeof(int));
                dt.Columns.Add("c_by", typeof(int));
                dt.Columns.Add("is_active", typeof(string));

                foreach (var jobDescription in jobDescriptions)
                {
                    // The values line up by position with the nine columns above, with
                    // ComplaintGroup in the second place.
                    dt.Rows.Add(jobDescription.Id,
                                jobDescription.ComplaintGroup,
                                jobDescription.Description,
                                jobDescription.Minutes,
                                jobDescription.ScheduleAmount,
                                jobDescription.Dealer.DealerId,
                                jobDescription.Dealer.Company.CompanyId,
                                jobDescription.CBy,
                                jobDescription.IsActive);
                }

                // The table is passed under @JobDescriptions.
                DataSet result = Db.GetDataSetBulk("usp_mst_job_descriptioncsv_ins_upd", dt, "@JobDescriptions");

                // The summary is read from the first row of the first table only.
                if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
                {
                    DataRow row = result.Tables[0].Rows[0];
                    jobDescriptionResult.Inserted = Db.ToInteger(row["Inserted"]);
                    jobDescriptionResult.Updated = Db.ToInteger(row["Updated"]);
                    jobDescriptionResult.Skipped = Db.ToInteger(row["Skipped"]);
                    jobDescriptionResult.DuplicateName = Db.ToInteger(row["DuplicateName"]);
                    jobDescriptionResult.InvalidRecordNumber = Db.ToInteger(row["InvalidRecordNumber"]);
                    // InvalidRecordNumber and InvalidComplaintGroupFlag are read as integers like
                    // the other counts.
                    jobDescriptionResult.InvalidComplaintGroupFlag = Db.ToInteger(row["InvalidComplaintGroupFlag"]);
                    // ErrorMessage is read through Db.ToString, unlike UpsertServiceTypes, which
                    // uses ToString with a fallback.
                    jobDescriptionResult.ErrorMessage = Db.ToString(row["ErrorMessage"]);
                }
            }
            catch (Exception ex)
            {
                // The failure is written to the console with the time, and the inner message is
                // added when one exists.
                Console.WriteLine($"Error in UpsertJobDescriptions at {DateTime.Now}: {ex.Message}");
                if (ex.InnerException != null)
                {
                    Console.WriteLine($"Inner Exception: {ex.InnerException.Message}");
                }
                // The rethrow keeps the original stack trace.
                throw;
            }

            return jobDescriptionResult;
        }

        /// <summary>
        /// Sends a list of service types in one call and returns the procedure's counts and
        /// message.
        /// </summary>
        public ServiceTypeResult UpsertServiceTypes(List<ServiceType> serviceTypes)
        {
            ServiceTypeResult serviceTypeResult = new ServiceTypeResult();
            try
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("mst_service_type_id", typeof(int));
                dt.Columns.Add("name", typeof(string));
                dt.Columns.Add("short_name", typeof(string));
                dt.Columns.Add("ref_code", typeof(string));
                dt.Columns.Add("adm_dealer_id", typeof(int));
                dt.Columns.Add("adm_company_id", typeof(int));
                dt.Columns.Add("c_by", typeof(int));
                dt.Columns.Add("is_active", typeof(string));
                // job_name is the last column and carries JobName, so the job type is named in
                // text rather than by id.
                dt.Columns.Add("job_name", typeof(string));

                foreach (var serviceType in serviceTypes)
                {
                    // The nine values follow the column order; no code or job type id is sent.
                    dt.Rows.Add(serviceType.Id,
                                serviceType.Name,
                                serviceType.ShortName,
                                serviceType.RefCode,
                                serviceType.Dealer.DealerId,
                                serviceType.Dealer.Company.CompanyId,
                                serviceType.CBy,
                                serviceType.IsActive,
                                serviceType.JobName);
                }

                // The table is passed under @ServiceTypes.
                DataSet result = Db.GetDataSetBulk("usp_mst_service_typecsv_ins_upd", dt, "@ServiceTypes");

                if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
                {
                    DataRow row = result.Tables[0].Rows[0];
                    serviceTypeResult.Inserted = Db.ToInteger(row["Inserted"]);
                    serviceTypeResult.Updated = Db.ToInteger(row["Updated"]);
                    serviceTypeResult.Skipped = Db.ToInteger(row["Skipped"]);
                    serviceTypeResult.DuplicateName = Db.ToInteger(row["DuplicateName"]);
                    serviceTypeResult.InvalidRecordNumber = Db.ToInteger(row["InvalidRecordNumber"]);
                    serviceTypeResult.InvalidJobNameFlag = Db.ToInteger(row["InvalidJobNameFlag"]);
                    // A DBNull cell yields an empty string through ToString, and the ?? only
                    // covers a null reference.
                    serviceTypeResult.ErrorMessage = row["ErrorMessage"]?.ToString() ?? "";
                }
            }
            catch (Exception ex)
            {
                // The error is written to the console with the time, then rethrown below.
                Console.WriteLine($"Error in UpsertServiceTypes at {DateTime.Now}: {ex.Message}");
                if (ex.InnerException != null)
                {
                    Console.WriteLine($"Inner Exception: {ex.InnerException.Message}");
                }
                throw;
            }

            return serviceTypeResult;
        }

        /// <summary>
        /// Sends a list of service sub-types in one call and returns the procedure's counts and
        /// message.
        /// </summary>
        public ServiceSubTypeResult UpsertServiceSubTypes(List<ServiceSubType> serviceSubTypes)
        {
            ServiceSubTypeResult serviceSubTypeResult = new ServiceSubTypeResult();
            try
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("mst_service_subtype_id", typeof(int));
                // mst_service_type is a string column filled with ServiceTypeName, so each
                // sub-type names its service type in text.
                dt.Columns.Add("mst_service_type", typeof(string));
                dt.Columns.Add("description", typeof(string));
                dt.Columns.Add("adm_dealer_id", typeof(int));
                dt.Columns.Add("adm_company_id", typeof(int));
                dt.Columns.Add("c_by", typeof(int));
                dt.Columns.Add("is_active", typeof(string));
                // model is a text column filled from Model, not from ModelId.
                dt.Columns.Add("model", typeof(string));
                // from_hours and to_hours are int columns, and the hours go in as given, with no
                // null-to-zero mapping like SaveServiceSubType's.
                dt.Columns.Add("from_hours", typeof(int));
                dt.Columns.Add("to_hours", typeof(int));

                foreach (var serviceSubType in serviceSubTypes)
                {
                    // The ten values follow the column order; Id, JobCode and ModelId are not all
                    // part of this set, and JobCode is not sent.
                    dt.Rows.Add(serviceSubType.Id,
                                serviceSubType.ServiceTypeName,
                                serviceSubType.Description,
                                serviceSubType.Dealer.DealerId,
                                serviceSubType.Dealer.Company.CompanyId,
                                serviceSubType.CBy,
                                serviceSubType.IsActive,
                                serviceSubType.Model,
                                serviceSubType.FromHours,
                                serviceSubType.ToHours);
                }

                // The table is passed under @ServiceSubTypes.
                DataSet result = Db.GetDataSetBulk("usp_mst_service_subtypecsv_ins_upd", dt, "@ServiceSubTypes");

                if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
                {
                    DataRow row = result.Tables[0].Rows[0];
                    serviceSubTypeResult.Inserted = Db.ToInteger(row["Inserted"]);
                    serviceSubTypeResult.Updated = Db.ToInteger(row["Updated"]);
                    serviceSubTypeResult.Skipped = Db.ToInteger(row["Skipped"]);
                    serviceSubTypeResult.DuplicateName = Db.ToInteger(row["DuplicateName"]);
                    // OverlappingHours is specific to sub-types and is read like the other counts.
                    serviceSubTypeResult.OverlappingHours = Db.ToInteger(row["OverlappingHours"]); 
                    serviceSubTypeResult.InvalidRecordNumber = Db.ToInteger(row["InvalidRecordNumber"]);
                    serviceSubTypeResult.InvalidServiceTypeFlag = Db.ToInteger(row["InvalidServiceTypeFlag"]);
                    // InvalidServiceTypeFlag and InvalidModelFlag are the counts for the
                    // text-named lookups sent above.
                    serviceSubTypeResult.InvalidModelFlag = Db.ToInteger(row["InvalidModelFlag"]);
                    serviceSubTypeResult.ErrorMessage = Db.ToString(row["ErrorMessage"]);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error in UpsertServiceSubTypes at {DateTime.Now}: {ex.Message}");
                if (ex.InnerException != null)
                {
                    Console.WriteLine($"Inner Exception: {ex.InnerException.Message}");
                }
                throw;
            }

            return serviceSubTypeResult;
        }

        /// <summary>
        /// Sends a list of bays in one call and returns the procedure's counts and message.
        /// </summary>
        public BayResult UpsertBays(List<Bay> bays)
        {
            BayResult bayResult = new BayResult();
            try
            {
                // The bay table has no code column, only name, short name and ref code besides
                // scope and audit fields.
                DataTable dt = new DataTable();
                dt.Columns.Add("mst_bay_id", typeof(int));
                dt.Columns.Add("name", typeof(string));
                dt.Columns.Add("short_name", typeof(string));
                dt.Columns.Add("ref_code", typeof(string));
                dt.Columns.Add("adm_dealer_id", typeof(int));
                dt.Columns.Add("adm_company_id", typeof(int));
                dt.Columns.Add("c_by", typeof(int));
                dt.Columns.Add("is_active", typeof(string));

                foreach (var bay in bays)
                {
                    // The eight values follow the column order exactly.
                    dt.Rows.Add(bay.Id,
                                bay.Name,
                                bay.ShortName,
                                bay.RefCode,
                                bay.Dealer.DealerId,
                                bay.Dealer.Company.CompanyId,
                                bay.CBy,
                                bay.IsActive);
                }

                // The table is passed under @Bays.
                DataSet result = Db.GetDataSetBulk("usp_mst_baycsv_ins_upd", dt, "@Bays");

                if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
                {
                    DataRow row = result.Tables[0].Rows[0];
                    bayResult.Inserted = Db.ToInteger(row["Inserted"]);
                    bayResult.Updated = Db.ToInteger(row["Updated"]);
                    bayResult.Skipped = Db.ToInteger(row["Skipped"]);
                    // A bay result has no lookup flags, only duplicate and invalid-record counts.
                    bayResult.DuplicateName = Db.ToInteger(row["DuplicateName"]);
                    bayResult.InvalidRecordNumber = Db.ToInteger(row["InvalidRecordNumber"]);
                    bayResult.ErrorMessage = Db.ToString(row["ErrorMessage"]);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error in UpsertBays at {DateTime.Now}: {ex.Message}");
                if (ex.InnerException != null)
                {
                    Console.WriteLine($"Inner Exception: {ex.InnerException.Message}");
                }
                throw;
            }

            return bayResult;
        }

        /// <summary>
        /// Sends a list of hour-meter parts in one call and returns the procedure's counts and
        /// message.
        /// </summary>
        public HourMeterResult UpsertHourMeterParts(List<HourMeterPart> hourMeterParts)
        {
            HourMeterResult hourMeterResult = new HourMeterResult();
            try
            {
                DataTable dt = new DataTable();
                // No mst_part_id column is added, so the part is identified only by partnumber
                // text.
                dt.Columns.Add("mst_hourmeter_id", typeof(int));
                dt.Columns.Add("code", typeof(string));
                // partnumber carries PartNumber, and the result's InvalidPartNumberFlag reports on
                // these values.
                dt.Columns.Add("partnumber", typeof(string));
                dt.Columns.Add("description", typeof(string));
                dt.Columns.Add("adm_dealer_id", typeof(int));
                dt.Columns.Add("adm_company_id", typeof(int));
                dt.Columns.Add("c_by", typeof(int));
                dt.Columns.Add("is_active", typeof(string));

                foreach (var hourMeterPart in hourMeterParts)
                {
                    // The eight values follow the column order; PartMasterId is not sent.
                    dt.Rows.Add(hourMeterPart.Id,
                                hourMeterPart.Code,
                                hourMeterPart.PartNumber,
                                hourMeterPart.Description,
                                hourMeterPart.Dealer.DealerId,
                                hourMeterPart.Dealer.Company.CompanyId,
                                hourMeterPart.CBy,
                                hourMeterPart.IsActive);
                }

                // The table is passed under @HourMeterParts.
                DataSet result = Db.GetDataSetBulk("usp_mst_hourmetercsv_ins_upd", dt, "@HourMeterParts");

                if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
                {
                    DataRow row = result.Tables[0].Rows[0];
                    hourMeterResult.Inserted = Db.ToInteger(row["Inserted"]);
                    hourMeterResult.Updated = Db.ToInteger(row["Updated"]);
                    hourMeterResult.Skipped = Db.ToInteger(row["Skipped"]);
                    // Duplicates are counted separately by code and by description.
                    hourMeterResult.DuplicateCode = Db.ToInteger(row["DuplicateCode"]);
                    hourMeterResult.DuplicateDescription = Db.ToInteger(row["DuplicateDescription"]);
                    hourMeterResult.InvalidRecordNumber = Db.ToInteger(row["InvalidRecordNumber"]);
                    hourMeterResult.InvalidPartNumberFlag = Db.ToInteger(row["InvalidPartNumberFlag"]);
                    hourMeterResult.ErrorMessage = Db.ToString(row["ErrorMessage"]);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error in UpsertHourMeterParts at {DateTime.Now}: {ex.Message}");
                if (ex.InnerException != null)
                {
                    Console.WriteLine($"Inner Exception: {ex.InnerException.Message}");
                }
                throw;
            }

            return hourMeterResult;
        }

        /// <summary>
        /// Sends a list of packing slips in one call and returns the procedure's counts and
        /// message.
        /// </summary>
        public PackingSlipResult UpsertPackingSlips(List<PackingSlip> packingSlips)
        {
            PackingSlipResult packingSlipResult = new PackingSlipResult();
            try
            {
                // Only the id, name, scope, creator and active flag are sent; code is not.
                DataTable dt = new DataTable();
                dt.Columns.Add("mst_packingslip_id", typeof(int));
                dt.Columns.Add("name", typeof(string));
                dt.Columns.Add("adm_dealer_id", typeof(int));
                dt.Columns.Add("adm_company_id", typeof(int));
                dt.Columns.Add("c_by", typeof(int));
                dt.Columns.Add("is_active", typeof(string));

                foreach (var packingSlip in packingSlips)
                {
                    // The six values follow the column order.
                    dt.Rows.Add(packingSlip.Id,
                                packingSlip.Name,
                                packingSlip.Dealer.DealerId,
                                packingSlip.Dealer.Company.CompanyId,
                                packingSlip.CBy,
                                packingSlip.IsActive);
                }

                // The table is passed under @PackingSlips.
                DataSet result = Db.GetDataSetBulk("usp_mst_packingslipcsv_ins_upd", dt, "@PackingSlips");

                if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
                {
                    DataRow row = result.Tables[0].Rows[0];
                    packingSlipResult.Inserted = Db.ToInteger(row["Inserted"]);
                    packingSlipResult.Updated = Db.ToInteger(row["Updated"]);
                    packingSlipResult.Skipped = Db.ToInteger(row["Skipped"]);
                    packingSlipResult.DuplicateName = Db.ToInteger(row["DuplicateName"]);
                    packingSlipResult.InvalidRecordNumber = Db.ToInteger(row["InvalidRecordNumber"]);
                    // ErrorMessage is read through Db.ToString.
                    packingSlipResult.ErrorMessage = Db.ToString(row["ErrorMessage"]);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error in UpsertPackingSlips at {DateTime.Now}: {ex.Message}");
                if (ex.InnerException != null)
                {
                    Console.WriteLine($"Inner Exception: {ex.InnerException.Message}");
                }
                // throw; rethrows with the original stack trace after the console output.
                throw;
            }

            return packingSlipResult;
        }




        #endregion
    }
}

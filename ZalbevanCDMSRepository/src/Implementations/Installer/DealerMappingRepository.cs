/*
 * Reads and writes the mapping between dealers and their chain of managers through calls on Db,
 * and turns each returned DataSet or DataRow into business-model objects. A bulk upload sends file
 * content as one Xml parameter and gets back one validation row per dealer. A single-dealer save
 * sends every hierarchy level as VarChar parameters and reads back an integer ReturnStatus. The
 * paged listing takes its total from a second result table, and all the role lookups go through
 * one private helper keyed by a role code. Each method builds its own parameters and result list,
 * so calls need no particular order.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.DealerMapping;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Installer;
using System.Collections.Generic;
using System;
using System.Data;
using log4net;

namespace Zalbevan.CDMS.Repository.Implementations.Installer
{
    public class DealerMappingRepository : IDealerMappingRepository
    {
        /// <summary>
        /// Inside this class the name Common binds to this object-typed property, so the methods
        /// reach CmdTimeout through the fully qualified Zalbevan.CDMS.Common.Common; a bare
        /// Common.CmdTimeout would look the member up on object and fail to compile.
        /// </summary>
        public object Common { get; private set; }

        public List<DealerMapping_Validation> SaveDealerMapping(string FileContent, int ID, int UserId)
        {
            List<DealerMapping_Validation> schedulingInstaller = new List<DealerMapping_Validation>();
            DataSet ds = new DataSet();
            DbParam[] dbParam = {
                new DbParam("@xmolObj",FileContent,SqlDbType.Xml),
                new DbParam("@userId",UserId,SqlDbType.Int)
            };
            // Only ID 1 selects the sales procedure; any other value, such as 0, 2 or -1, falls to
            // the service procedure, so a wrong ID silently targets service mappings.
            if(ID == 1)
            {
                ds = Db.GetDataSet("usp_DM_Dealermapping_Sales", dbParam, Zalbevan.CDMS.Common.Common.CmdTimeout);
            }
            else
            {
                ds = Db.GetDataSet("usp_DM_Dealermapping_Service", dbParam, Zalbevan.CDMS.Common.Common.CmdTimeout);
            }
            

            // Tables.Count is checked first because indexing Tables[0] on an empty DataSet would
            // throw; the same guard pattern recurs in every reader below.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    DealerMapping_Validation planning = new DealerMapping_Validation();
                    planning.DealerCode = Db.ToString(row["DealerCode"]);
                    planning.ErrorMessage = Db.ToString(row["ErrorMessage"]);
                    schedulingInstaller.Add(planning);
                }
            }
            return schedulingInstaller;
        }


        public List<DealerMappingList> GetDealerMappingList(int pageIndex, int pageSize, out int recordsCount, string filter)
        {
            List<DealerMappingList> DealerMapping = new List<DealerMappingList>();
            DataSet ds = new DataSet();
            // An out parameter must be assigned on every path, and this also leaves the total at 0
            // whenever the first table is missing or empty, even if a later table holds a count.
            recordsCount = 0;
            DbParam[] dbParams = new DbParam[3];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@filter", filter, SqlDbType.Char);
            ds = Db.GetDataSet("usp_Get_DealerMapping", dbParams, Zalbevan.CDMS.Common.Common.CmdTimeout);

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    DealerMappingList dealer = new DealerMappingList();
                    // Each column name below must exist in the first table exactly as spelled,
                    // because the DataRow string indexer throws ArgumentException for a column the
                    // table lacks.
                    dealer.DealerCode = Db.ToString(row["DealerCode"]);
                    dealer.Dealer = Db.ToString(row["Dealer"]);
                    dealer.TerritoryManager = Db.ToString(row["TerritoryManager"]);
                    dealer.AreaManager = Db.ToString(row["AreaManager"]);
                    dealer.DealerCode = Db.ToString(row["DealerCode"]);
                    dealer.StateHead = Db.ToString(row["StateHead"]);
                    dealer.ZonalHead = Db.ToString(row["ZonalHead"]);
                    dealer.CCM = Db.ToString(row["CCM"]);
                    dealer.SCCM = Db.ToString(row["SCCM"]);
                    dealer.ZSM = Db.ToString(row["ZSM"]);
                    dealer.ServiceHead = Db.ToString(row["ServiceHead"]);
                    dealer.CCHead = Db.ToString(row["CCHead"]);
                    dealer.VP = Db.ToString(row["VP"]);
                    dealer.COO = Db.ToString(row["COO"]);
                    dealer.TerritoryManagerMobile = Db.ToString(row["TerritoryManagerMobile"]);
                    dealer.TerritoryManagerId = Db.ToString(row["TerritoryManagerId"]);
                    dealer.AreaManagerMobile = Db.ToString(row["AreaManagerMobile"]);
                    dealer.AreaManagerId = Db.ToString(row["AreaManagerId"]);
                    dealer.StateHeadMobile = Db.ToString(row["StateHeadMobile"]);
                    dealer.StateHeadId = Db.ToString(row["StateHeadId"]);
                    dealer.ZonalHeadMobile = Db.ToString(row["ZonalHeadMobile"]);
                    dealer.ZonalHeadId = Db.ToString(row["ZonalHeadId"]);
                    dealer.CCMMobile = Db.ToString(row["CCMMobile"]);
                    dealer.CCMId = Db.ToString(row["CCMId"]);
                    dealer.SCCMMobile = Db.ToString(row["SCCMMobile"]);
                    dealer.SCCMId = Db.ToString(row["SCCMId"]);
                    dealer.ZSMMobile = Db.ToString(row["ZSMMobile"]);
                    dealer.ZSMId = Db.ToString(row["ZSMId"]);
                    dealer.ServiceHeadMobile = Db.ToString(row["ServiceHeadMobile"]);
                    dealer.ServiceHeadId = Db.ToString(row["ServiceHeadId"]);
                    dealer.CCHeadMobile = Db.ToString(row["CCHeadMobile"]);
                    dealer.CCHeadId =Db.ToString( row["CCHeadId"]);
                    dealer.VPMobile = Db.ToString(row["VPMobile"]);
                    dealer.VPId = Db.ToString(row["VPId"]);
                    dealer.COOMobile = Db.ToString(row["COOMobile"]);
                    dealer.COOId = Db.ToString(row["COOId"]);
                    dealer.StateName = Db.ToString(row["StateName"]);
                    dealer.LastUpdateDate = Db.ToString(row["LastUpdateDate"]);
                    dealer.Zone = Db.ToString(row["Zone"]);
                    DealerMapping.Add(dealer);
                }

                // Tables[1] and its Rows[0] are indexed directly, so whenever the first table has
                // rows, the result must also include a second table with at least one row, or this
                // line throws.
                DataRow dr = ds.Tables[1].Rows[0];
                if (dr != null)
                {
                    // The total is read from the column named count. For example, a count of 42
                    // with pageSize 10 lets a caller show 5 pages.
                    recordsCount = Db.ToInteger(dr["count"]);
                }

            }
            return DealerMapping;
        }

        /// <summary>
        /// This and the following GetAll methods differ only in the fixed role code they hand to
        /// GetEmployeesByRole; for instance, territory managers use TMGR, zonal heads ZADM and
        /// service heads SHS.
        /// </summary>
        public List<EmployeeDto> GetAllTerritoryManagers()
        {
            return GetEmployeesByRole("TMGR");
        }

        public List<EmployeeDto> GetAllAreaManagers()
        {
            return GetEmployeesByRole("AMGR");
        }

        public List<EmployeeDto> GetAllStateHeads()
        {
            return GetEmployeesByRole("SH");
        }

        public List<EmployeeDto> GetAllZonalHeads()
        {
            return GetEmployeesByRole("ZADM");
        }

        public List<EmployeeDto> GetAllVPs()
        {
            return GetEmployeesByRole("VP");
        }

        /// <summary>
        /// Uses the role code COO, the same role whose columns are named COO, COOId and COOMobile
        /// in the listing and the save methods.
        /// </summary>
        public List<EmployeeDto> GetAllCEOs()
        {
            return GetEmployeesByRole("COO");
        }

        public List<EmployeeDto> GetAllCCMs()
        {
            return GetEmployeesByRole("CCM");
        }

        public List<EmployeeDto> GetAllSCCMs()
        {
            return GetEmployeesByRole("SCCM");
        }

        public List<EmployeeDto> GetAllZSMs()
        {
            return GetEmployeesByRole("ZSM");
        }

        public List<EmployeeDto> GetAllServiceHeads()
        {
            return GetEmployeesByRole("SHS");
        }

        public List<EmployeeDto> GetAllCCHs()
        {
            return GetEmployeesByRole("CCH");
        }

        private List<EmployeeDto> GetEmployeesByRole(string roleCode)
        {
            List<EmployeeDto> employees = new List<EmployeeDto>();
            DbParam[] dbParams =
            {
            new DbParam("@Role", roleCode, SqlDbType.VarChar)
        };
            DataSet ds = Db.GetDataSet("usp_GetEmployeesByRole", dbParams, Zalbevan.CDMS.Common.Common.CmdTimeout);

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    EmployeeDto employee = new EmployeeDto
                    {
                        Id = Db.ToInteger(row["MstEmployeeId"]),
                        Name = Db.ToString(row["Name"]),
                        Mobile = Db.ToString(row["Mobile"]),
                        Code = Db.ToString(row["EmployeeCode"])
                    };
                    employees.Add(employee);
                }
            }

            return employees;
        }

        /// <summary>
        /// Builds dropdown items for the employees returned for a role and parent id. Value takes
        /// the Id column as a string and Text takes the Name column, so a caller gets the id back
        /// as text on selection.
        /// </summary>
        public List<SelectListItem> GetSubordinates(string role, int parentId)
        {
            List<SelectListItem> employees = new List<SelectListItem>();
            DbParam[] dbParams =
            {
                new DbParam("@Role", role, SqlDbType.VarChar),
                new DbParam("@ParentId", parentId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_GetSubordinates", dbParams, Zalbevan.CDMS.Common.Common.CmdTimeout);

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    employees.Add(new SelectListItem
                    {
                        Value = Db.ToString(row["Id"]),
                        Text = Db.ToString(row["Name"])
                    });
                }
            }
            return employees;
        }

        /// <summary>
        /// Same parameters and row mapping as GetSubordinates; only the procedure name passed to
        /// Db.GetDataSet differs, so any difference in results comes from that procedure alone.
        /// </summary>
        public List<SelectListItem> GetSubordinatess(string role, int parentId)
        {
            List<SelectListItem> employees = new List<SelectListItem>();
            DbParam[] dbParams =
            {
                new DbParam("@Role", role, SqlDbType.VarChar),
                new DbParam("@ParentId", parentId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_GetSubordinatess", dbParams, Zalbevan.CDMS.Common.Common.CmdTimeout);

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    employees.Add(new SelectListItem
                    {
                        Value = Db.ToString(row["Id"]),
                        Text = Db.ToString(row["Name"])
                    });
                }
            }
            return employees;
        }


  

        /// <summary>
        /// Single-dealer sales save, chosen over the bulk overload by its parameter type. It sends
        /// 28 VarChar parameters: four dealer fields, plus Id, Name, Code and Mobile for each of
        /// COO, VP, ZonalHead, StateHead, AreaManager and TerritoryManager. The Ids are sent as
        /// VarChar too.
        /// </summary>
        public int SaveDealerMapping(DealerMappingSaveViewModel model)
        {
            DbParam[] dbParam = new DbParam[]
            {
        new DbParam("@DealerCode", model.DealerCode, SqlDbType.VarChar),
        new DbParam("@DealerName", model.Dealer, SqlDbType.VarChar),
        new DbParam("@StateName", model.StateName, SqlDbType.VarChar),
        new DbParam("@Zone", model.Zone, SqlDbType.VarChar),

        new DbParam("@COOId", model.COOId, SqlDbType.VarChar),
        new DbParam("@COOName", model.COOName, SqlDbType.VarChar),
        new DbParam("@COOCode", model.COOCode, SqlDbType.VarChar),
        new DbParam("@COOMobile", model.COOMobile, SqlDbType.VarChar),

        new DbParam("@VPId", model.VPId, SqlDbType.VarChar),
        new DbParam("@VPName", model.VPName, SqlDbType.VarChar),
        new DbParam("@VPCode", model.VPCode, SqlDbType.VarChar),
        new DbParam("@VPMobile", model.VPMobile, SqlDbType.VarChar),

        new DbParam("@ZonalHeadId", model.ZonalHeadId, SqlDbType.VarChar),
        new DbParam("@ZonalHeadName", model.ZonalHeadName, SqlDbType.VarChar),
        new DbParam("@ZonalHeadCode", model.ZonalHeadCode, SqlDbType.VarChar),
        new DbParam("@ZonalHeadMobile", model.ZonalHeadMobile, SqlDbType.VarChar),

        new DbParam("@StateHeadId", model.StateHeadId, SqlDbType.VarChar),
        new DbParam("@StateHeadName", model.StateHeadName, SqlDbType.VarChar),
        new DbParam("@StateHeadCode", model.StateHeadCode, SqlDbType.VarChar),
        new DbParam("@StateHeadMobile", model.StateHeadMobile, SqlDbType.VarChar),

        new DbParam("@AreaManagerId", model.AreaManagerId, SqlDbType.VarChar),
        new DbParam("@AreaManagerName", model.AreaManagerName, SqlDbType.VarChar),
        new DbParam("@AreaManagerCode", model.AreaManagerCode, SqlDbType.VarChar),
        new DbParam("@AreaManagerMobile", model.AreaManagerMobile, SqlDbType.VarChar),

        new DbParam("@TerritoryManagerId", model.TerritoryManagerId, SqlDbType.VarChar),
        new DbParam("@TerritoryManagerName", model.TerritoryManagerName, SqlDbType.VarChar),
        new DbParam("@TerritoryManagerCode", model.TerritoryManagerCode, SqlDbType.VarChar),
        new DbParam("@TerritoryManagerMobile", model.TerritoryManagerMobile, SqlDbType.VarChar),
            };

            // Unlike the DataSet calls, this one passes no timeout argument. The status is read
            // only when a row comes back and it has a ReturnStatus column.
            var result = Db.GetDataRow("usp_SaveDealerMapping", dbParam);
            if (result != null && result.Table.Columns.Contains("ReturnStatus"))
            {
                // Convert.ToInt32 turns a status such as "1" or 1 into 1, but throws
                // InvalidCastException if the column holds DBNull.
                return Convert.ToInt32(result["ReturnStatus"]);
            }

            // A missing row and a missing column both give 0, so a caller cannot tell either case
            // from a procedure that returned 0 itself.
            return 0;
        }



        /// <summary>
        /// Single-dealer service save. It keeps the dealer fields and the COO and VP levels of the
        /// sales save, but replaces the zonal, state, area and territory levels with CCHead,
        /// ServiceHead, ZSM, SCCM and CCM. That makes 32 VarChar parameters, and the roles match
        /// the service columns read in GetDealerMappingList.
        /// </summary>
        public int SaveServiceDealerMapping(ServiceDealerMappingSaveViewModel model)
        {
            DbParam[] dbParam = new DbParam[]
            {
        new DbParam("@DealerCode", model.DealerCode, SqlDbType.VarChar),
        new DbParam("@DealerName", model.Dealer, SqlDbType.VarChar),
        new DbParam("@StateName", model.StateName, SqlDbType.VarChar),
        new DbParam("@Zone", model.Zone, SqlDbType.VarChar),

        new DbParam("@COOId", model.COOId, SqlDbType.VarChar),
        new DbParam("@COOName", model.COOName, SqlDbType.VarChar),
        new DbParam("@COOCode", model.COOCode, SqlDbType.VarChar),
        new DbParam("@COOMobile", model.COOMobile, SqlDbType.VarChar),

        new DbParam("@VPId", model.VPId, SqlDbType.VarChar),
        new DbParam("@VPName", model.VPName, SqlDbType.VarChar),
        new DbParam("@VPCode", model.VPCode, SqlDbType.VarChar),
        new DbParam("@VPMobile", model.VPMobile, SqlDbType.VarChar),

      new DbParam("@CCHeadId", model.CCHeadId, SqlDbType.VarChar),
        new DbParam("@CCHeadName", model.CCHeadName, SqlDbType.VarChar),
        new DbParam("@CCHeadCode", model.CCHeadCode, SqlDbType.VarChar),
        new DbParam("@CCHeadMobile", model.CCHeadMobile, SqlDbType.VarChar),

        new DbParam("@ServiceHeadId", model.ServiceHeadId, SqlDbType.VarChar),
        new DbParam("@ServiceHeadName", model.ServiceHeadName, SqlDbType.VarChar),
        new DbParam("@ServiceHeadCode", model.ServiceHeadCode, SqlDbType.VarChar),
        new DbParam("@ServiceHeadMobile", model.ServiceHeadMobile, SqlDbType.VarChar),

        new DbParam("@ZSMId", model.ZSMId, SqlDbType.VarChar),
        new DbParam("@ZSMName", model.ZSMName, SqlDbType.VarChar),
        new DbParam("@ZSMCode", model.ZSMCode, SqlDbType.VarChar),
        new DbParam("@ZSMMobile", model.ZSMMobile, SqlDbType.VarChar),

        new DbParam("@SCCMId", model.SCCMId, SqlDbType.VarChar),
        new DbParam("@SCCMName", model.SCCMName, SqlDbType.VarChar),
        new DbParam("@SCCMCode", model.SCCMCode, SqlDbType.VarChar),
        new DbParam("@SCCMMobile", model.SCCMMobile, SqlDbType.VarChar),

        new DbParam("@CCMId", model.CCMId, SqlDbType.VarChar),
        new DbParam("@CCMName", model.CCMName, SqlDbType.VarChar),
        new DbParam("@CCMCode", model.CCMCode, SqlDbType.VarChar),
        new DbParam("@CCMMobile", model.CCMMobile, SqlDbType.VarChar),
            };

            // The ReturnStatus handling is the same as in the sales save: a row without that
            // column, or no row at all, yields 0.
            var result = Db.GetDataRow("usp_SaveServiceDealerMapping", dbParam);
            if (result != null && result.Table.Columns.Contains("ReturnStatus"))
            {
                return Convert.ToInt32(result["ReturnStatus"]);
            }

            return 0;
        }
    }
}

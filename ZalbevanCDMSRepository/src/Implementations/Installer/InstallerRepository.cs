/*
 * Reads and saves installation records for an installer by passing the caller's user, branch,
 * dealer and company ids, plus method-specific values, to named stored procedures through Db and
 * mapping the returned rows onto business models. The list readers expect two result tables:
 * pending installs first, then the master checklist. They read a status from the first row's
 * "result" column and fill the response only when it is positive. The save methods pack the whole
 * batch into one seven-column table sent as a structured parameter, and map per-install status
 * rows back. The file and date methods return the Db.Insert result unchanged. The consent save
 * also hands the first row's pre-enquiry id to the injected enquiry repository. The methods do not
 * call one another, so no call order is needed between them.
 */
namespace Zalbevan.CDMS.Repository.Implementations.Installer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using BusinessModel.Base;
    using BusinessModel.Installer;
    using Contracts.Installer;
    using Presales;
    using Zalbevan.CDMS.Common;
    using AppCommon = global::Zalbevan.CDMS.Common.Common;

    /// <summary>
    /// Plain, machinery, "New" and FM_ variants of the same operations differ only in the procedure
    /// they name and, for the newer list readers, in reading one extra column; a change to the
    /// mapping of one variant usually needs the same change in its siblings.
    /// </summary>
    public class InstallerRepository : IInstallerRepository
    {
        /// <summary>
        /// Only SaveInstallationwithConsent uses this repository, and only after a successful save.
        /// </summary>
        private readonly EnquiryManagementRepository _enquiryManagementRepository;

        public object Common { get; private set; }

        /// <summary>
        /// The injected repository is stored as given; no other method touches it.
        /// </summary>
        public InstallerRepository(EnquiryManagementRepository enquiryManagementRepository)
        {
            _enquiryManagementRepository = enquiryManagementRepository;
        }

        //Get Install Check List by Material Id
        public List<M_Install_Check> GetCheckListByMaterial(M_Install_Check_Request request, ref int output)
        {
            // This list is returned even when the procedure reports failure, so callers must check
            // output rather than rely on null to tell success from an empty result.
            var checkList = new List<M_Install_Check>();

            DbParam[] objDbParams =
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@material_id", request.MaterialId, SqlDbType.Int)
            };

            // The five scope ids are sent as Int parameters; the material id narrows the checklist
            // to one material.
            var dataSet = Db.GetDataSet("usp_api_install_checklist_by_material", objDbParams);

            // When no table or no row comes back, output is never assigned and keeps whatever
            // value the caller passed in, while an empty list is returned.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // The status is read from the first row only, but that row is also the first data
                // row, so the procedure must put the "result" column on the same rows as the
                // checklist entries.
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);

                // A status of 0 or below, for example 0 or -1, skips the loop and returns the
                // empty list with that status in output.
                if (output > 0)
                {
                    foreach (DataRow chkRow in dataSet.Tables[0].Rows)
                    {
                        var item = new M_Install_Check();

                        // Each row becomes one checklist entry with id, name and sequence; the
                        // rows are added in the order the procedure returns them, and no sorting
                        // by sequence is done here.
                        item.Id = Db.ToInteger(chkRow["mst_install_checklist_id"]);
                        item.Name = Db.ToString(chkRow["checklist_name"]);
                        item.Sequence = Db.ToInteger(chkRow["sequence"]);

                        checkList.Add(item);
                    }
                }
            }

            // On success the list holds one entry per row of the first table.
            return checkList;
        }

        //Get Install List
        public M_Install_Response GetInstallList(M_BaseData request, ref int output)
        {
            // A fresh response is built so that both lists can be filled below; on failure it is
            // returned with whatever those lists hold from construction.
            var response = new M_Install_Response();

            DbParam[] objDbParams =
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int)
            };

            // This procedure takes only the four scope ids and returns pending installs for the
            // calling installer.
            var dataSet = Db.GetDataSet("usp_api_get_pending_install_list_by_installer", objDbParams);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // As with the checklist reader, output is set from the first install row and stays
                // unchanged when the first table is missing or empty.
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);

                if (output > 0)
                {
                    // Declared once outside the loop and overwritten for every row.
                    string modelImage;

                    //Install Data
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        var item = new M_Install_Process();

                        // Dates are copied as strings, as Db.ToString gives them, with no parsing
                        // or formatting here.
                        item.InstallId = Db.ToInteger(dr["sal_install_process_id"]);
                        item.InstallDate = Db.ToString(dr["installation_date"]);
                        item.DeliveryDate = Db.ToString(dr["delivery_date"]);
                        item.Customer = Db.ToString(dr["customer_name"]);
                        item.Phone = Db.ToString(dr["phone"]);
                        item.MaterialId = Db.ToInteger(dr["material_id"]);
                        item.ModelName = Db.ToString(dr["model_name"]);
                        item.Village = Db.ToString(dr["village"]);
                        item.District = Db.ToString(dr["district"]);

                        item.NPCCId = Db.ToInteger(dr["npcc_id"]);
                        item.NPCCCode = Db.ToString(dr["npcc_no"]);
                        item.NPCCStatus = Db.ToString(dr["npcc_status"]);
                        item.ChasisNo = Db.ToString(dr["chasis_no"]);
                        item.PDIHours = Db.ToInteger(dr["pdi_hours"]);
                        // Info is always set to an empty string and never read from the row.
                        item.Info = "";

                        modelImage = Db.ToString(dr["model_image"]);
                        // An empty model_image gives the default image; otherwise the path prefix
                        // is joined directly, so "m1.png" becomes ModelImageGetPath + "m1.png"
                        // with no separator added here.
                        item.ModelImage = modelImage != "" ? AppCommon.ModelImageGetPath + modelImage : AppCommon.DefaultModelImage;

                        response.InstallList.Add(item);
                    }

                    //Checklist
                    foreach (DataRow drCheck in dataSet.Tables[1].Rows)
                    {
                        // The second table is indexed without a count check, so whenever the
                        // status is positive the procedure must return the checklist as a second
                        // result set or this indexing throws.
                        var itemCheckList = new M_Install_Check();

                        itemCheckList.Id = Db.ToInteger(drCheck["mst_install_checklist_id"]);
                        itemCheckList.Name = Db.ToString(drCheck["checklist_name"]);
                        itemCheckList.Sequence = Db.ToInteger(drCheck["sequence"]);

                        response.CheckList.Add(itemCheckList);
                    }
                }
            }

            return response;
        }

        //Save Install
        public List<M_Install_Process_Response> SaveInstallation(M_Install_Process_List_Request request, ref int output)
        {
            // Stays null unless the save reports a positive status, so callers get null, not an
            // empty list, on failure or when no rows come back.
            List<M_Install_Process_Response> obj = null;

            // The column names, their order and their types must line up with the table type
            // behind the structured parameter, because the rows are added by position.
            var dt = new DataTable();
            {
                dt.Columns.AddRange(new[]
                {
                    new DataColumn("install_id", typeof (int)),
                    new DataColumn("install_date", typeof (DateTime)),
                    new DataColumn("hours_reading", typeof (string)),
                    new DataColumn("next_service_due_date", typeof (DateTime)),
                    new DataColumn("e_install", typeof (char)),
                    new DataColumn("farmer_kit", typeof (char)),

                    new DataColumn("check_list", typeof (string))
                });
            }

            //Checklist
            foreach (var itm in request.InstallList)
            {
                // One row per install in the batch; the object array fills the seven columns in
                // order, and a null InstallList throws here before any database call.
                dt.Rows.Add(new object[]
                {
                    itm.InstallId,
                    AppCommon.FormatDateNull(itm.InstallDate, AppCommon.DD_MM_YYYY, AppCommon.FullDateDB),
                    itm.HoursReading,
                    AppCommon.FormatDateNull(itm.NextServiceDate, AppCommon.DD_MM_YYYY, AppCommon.FullDateDB),
                    itm.EInstall,
                    itm.FarmerKit,
                    itm.CheckList != null && itm.CheckList.Any() ? string.Join(",", itm.CheckList.ToArray()) : ""
                });
            }

            // Any exception from the database call or the row mapping is passed on to the caller.
            try
            {
                DbParam[] objDbParams =
                {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@install_list", dt, SqlDbType.Structured)
                };

                var dataSet = Db.GetDataSet("usp_api_save_install_checklist_new", objDbParams);


                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    // The first row's "result" column decides success for the whole batch, even
                    // though each row also carries its own status.
                    output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);

                    if (output > 0)
                    {
                        obj = new List<M_Install_Process_Response>();

                        // Every returned row is mapped, so the response list follows the
                        // procedure's row order and count rather than the order of the request.
                        foreach (DataRow row in dataSet.Tables[0].Rows)
                        {
                            var response = new M_Install_Process_Response();

                            response.InstallId = Db.ToInteger(row["install_id"]);
                            response.Status = Db.ToInteger(row["status"]);
                            // Status and message are copied per install so that callers can report
                            // a partial outcome within one batch.
                            response.Message = Db.ToString(row["message"]);

                            obj.Add(response);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return obj;
        }

        /// <summary>
        /// Sends one file name for one install record; unlike the other methods it passes no branch
        /// id, and the dealer and company parameter names carry the adm_ prefix.
        /// </summary>
        public int SaveInstallationFile(M_Install_Process_File_Request request)
        {
            DbParam[] objDbParams =
            {
                new DbParam("@install_process_id", request.InstallId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@file_name", request.FileName, SqlDbType.VarChar)
            };

            // The value from Db.Insert is returned without inspection, so its meaning is left to
            // the caller.
            return Db.Insert("usp_api_install_process_file_ins", objDbParams, true);
        }

        /// <summary>
        /// Changes the install date and the next service due date of one install record within the
        /// caller's scope.
        /// </summary>
        public int UpdateInstallDate(M_Update_Install_Date_Request request)
        {
            DbParam[] objDbParams =
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@install_id", request.InstallId, SqlDbType.Int),
                new DbParam("@install_date", request.InstallDate, SqlDbType.DateTime),
                new DbParam("@service_due_date", request.ServiceDueDate, SqlDbType.DateTime),
            };

            // Again, the Db.Insert result is returned unchanged.
            return Db.Insert("usp_api_upd_install_date", objDbParams, true);
        }

        /// <summary>
        /// Same mapping as GetInstallList, but it names the machinery procedure, so only the rows
        /// returned differ.
        /// </summary>
        public M_Install_Response GetMachineryInstallList(M_BaseData request, ref int output)
        {
            var response = new M_Install_Response();

            DbParam[] objDbParams =
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int)
            };

            var dataSet = Db.GetDataSet("usp_api_get_pending_install_list_by_installer_machinery", objDbParams);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Output is set only when the first table has rows, as in the other list readers.
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);

                if (output > 0)
                {
                    string modelImage;

                    //Install Data
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        var item = new M_Install_Process();

                        item.InstallId = Db.ToInteger(dr["sal_install_process_id"]);
                        item.InstallDate = Db.ToString(dr["installation_date"]);
                        item.DeliveryDate = Db.ToString(dr["delivery_date"]);
                        item.Customer = Db.ToString(dr["customer_name"]);
                        item.Phone = Db.ToString(dr["phone"]);
                        item.MaterialId = Db.ToInteger(dr["material_id"]);
                        item.ModelName = Db.ToString(dr["model_name"]);
                        item.Village = Db.ToString(dr["village"]);
                        item.District = Db.ToString(dr["district"]);

                        item.NPCCId = Db.ToInteger(dr["npcc_id"]);
                        item.NPCCCode = Db.ToString(dr["npcc_no"]);
                        item.NPCCStatus = Db.ToString(dr["npcc_status"]);
                        item.ChasisNo = Db.ToString(dr["chasis_no"]);
                        item.PDIHours = Db.ToInteger(dr["pdi_hours"]);
                        item.Info = "";

                        modelImage = Db.ToString(dr["model_image"]);
                        // The same empty-name rule picks the default image here.
                        item.ModelImage = modelImage != "" ? AppCommon.ModelImageGetPath + modelImage : AppCommon.DefaultModelImage;

                        response.InstallList.Add(item);
                    }

                    //Checklist
                    foreach (DataRow drCheck in dataSet.Tables[1].Rows)
                    {
                        var itemCheckList = new M_Install_Check();

                        itemCheckList.Id = Db.ToInteger(drCheck["mst_install_checklist_id"]);
                        itemCheckList.Name = Db.ToString(drCheck["checklist_name"]);
                        itemCheckList.Sequence = Db.ToInteger(drCheck["sequence"]);

                        response.CheckList.Add(itemCheckList);
                    }
                }
            }

            return response;
        }

        //Get Install List New For mAppFSM
        public M_Install_Response GetInstallListNew(M_BaseData request, ref int output)
        {
            // Variant for the newer app; apart from its procedure name it differs from
            // GetInstallList only by reading IsMachinery.
            var response = new M_Install_Response();

            DbParam[] objDbParams =
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int)
            };
            // This procedure has the same four scope parameters as the older list reader.
            var dataSet = Db.GetDataSet("usp_api_get_pending_install_list_by_installer_new", objDbParams);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);

                if (output > 0)
                {
                    string modelImage;

                    //Install Data
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        var item = new M_Install_Process();

                        item.InstallId = Db.ToInteger(dr["sal_install_process_id"]);
                        item.InstallDate = Db.ToString(dr["installation_date"]);
                        item.DeliveryDate = Db.ToString(dr["delivery_date"]);
                        item.Customer = Db.ToString(dr["customer_name"]);
                        item.Phone = Db.ToString(dr["phone"]);
                        item.MaterialId = Db.ToInteger(dr["material_id"]);
                        item.ModelName = Db.ToString(dr["model_name"]);
                        item.Village = Db.ToString(dr["village"]);
                        item.District = Db.ToString(dr["district"]);

                        item.NPCCId = Db.ToInteger(dr["npcc_id"]);
                        item.NPCCCode = Db.ToString(dr["npcc_no"]);
                        item.NPCCStatus = Db.ToString(dr["npcc_status"]);
                        item.ChasisNo = Db.ToString(dr["chasis_no"]);
                        item.PDIHours = Db.ToInteger(dr["pdi_hours"]);
                        item.Info = "";

                        modelImage = Db.ToString(dr["model_image"]);
                        item.ModelImage = modelImage != "" ? AppCommon.ModelImageGetPath + modelImage : AppCommon.DefaultModelImage;

                        // IsMachinery is copied as a string, so the procedure must return that
                        // column; the older readers never read it.
                        item.IsMachinery = Db.ToString(dr["IsMachinery"]);

                        response.InstallList.Add(item);
                    }

                    //Checklist
                    foreach (DataRow drCheck in dataSet.Tables[1].Rows)
                    {
                        // Checklist entries come from the second table, as in the other readers.
                        var itemCheckList = new M_Install_Check();

                        itemCheckList.Id = Db.ToInteger(drCheck["mst_install_checklist_id"]);
                        itemCheckList.Name = Db.ToString(drCheck["checklist_name"]);
                        itemCheckList.Sequence = Db.ToInteger(drCheck["sequence"]);

                        response.CheckList.Add(itemCheckList);
                    }
                }
            }

            return response;
        }

        //Save Install
        public List<M_Install_Process_Response> SaveInstallationNew(M_Install_Process_List_Request request, ref int output)
        {
            // Same table and the same procedure as SaveInstallation, but with no try. Database and
            // mapping errors propagate to the caller.
            List<M_Install_Process_Response> obj = null;

            // This table has the same seven columns, in the same order, as the one in
            // SaveInstallation, so a change to the table type must be made in both.
            var dt = new DataTable();
            {
                dt.Columns.AddRange(new[]
                {
                    new DataColumn("install_id", typeof (int)),
                    new DataColumn("install_date", typeof (DateTime)),
                    new DataColumn("hours_reading", typeof (string)),
                    new DataColumn("next_service_due_date", typeof (DateTime)),
                    new DataColumn("e_install", typeof (char)),
                    new DataColumn("farmer_kit", typeof (char)),

                    new DataColumn("check_list", typeof (string))
                });
            }

            //Checklist
            foreach (var itm in request.InstallList)
            {
                // Each install in the batch adds one row, with dates formatted and checklist ids
                // joined exactly as in SaveInstallation.
                dt.Rows.Add(new object[]
                {
                    itm.InstallId,
                    AppCommon.FormatDateNull(itm.InstallDate, AppCommon.DD_MM_YYYY, AppCommon.FullDateDB),
                    itm.HoursReading,
                    AppCommon.FormatDateNull(itm.NextServiceDate, AppCommon.DD_MM_YYYY, AppCommon.FullDateDB),
                    itm.EInstall,
                    itm.FarmerKit,
                    itm.CheckList != null && itm.CheckList.Any() ? string.Join(",", itm.CheckList.ToArray()) : ""
                });
            }

            // The scope ids plus the structured batch make up the full parameter set.
            DbParam[] objDbParams =
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@install_list", dt, SqlDbType.Structured)
            };
            var dataSet = Db.GetDataSet("usp_api_save_install_checklist_new", objDbParams);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Success again depends on the "result" column of the first row alone.
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);

                if (output > 0)
                {
                    // The list is created only on success, so null still signals failure or an
                    // empty result.
                    obj = new List<M_Install_Process_Response>();

                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        var response = new M_Install_Process_Response();

                        response.InstallId = Db.ToInteger(row["install_id"]);
                        response.Status = Db.ToInteger(row["status"]);
                        response.Message = Db.ToString(row["message"]);

                        obj.Add(response);
                    }
                }
            }

            // Null is returned when the status is 0 or below, or when no rows came back.
            return obj;
        }

        //Save Installation File For New mAppFSM
        public int SaveInstallationFileNew(M_Install_Process_File_Request request)
        {
            // Same parameters as SaveInstallationFile, sent to the procedure for the newer app.
            DbParam[] objDbParams =
            {
                new DbParam("@install_process_id", request.InstallId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@file_name", request.FileName, SqlDbType.VarChar)
            };
            // The Db.Insert result is returned as is.
            return Db.Insert("usp_api_install_process_file_ins_new", objDbParams, true);
        }

        //update Install Date For mAppFSM
        public int UpdateInstallDateNew(M_Update_Install_Date_Request request)
        {
            // Same parameters as UpdateInstallDate; only the procedure name differs.
            DbParam[] objDbParams =
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@install_id", request.InstallId, SqlDbType.Int),
                new DbParam("@install_date", request.InstallDate, SqlDbType.DateTime),
                new DbParam("@service_due_date", request.ServiceDueDate, SqlDbType.DateTime),
            };
            // The caller receives the Db.Insert result directly.
            return Db.Insert("usp_api_upd_install_date_new", objDbParams, true);
        }
        /// <summary>
        /// FM_ variant of GetInstallListNew: the mapping, including IsMachinery, is the same, and
        /// only the procedure name changes.
        /// </summary>
        public M_Install_Response FM_GetInstallListNew(M_BaseData request, ref int output)
        {
            var response = new M_Install_Response();

            DbParam[] objDbParams =
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int)
            };

            // The _fm procedure must return the same columns as the non-FM one, because the
            // mapping below reads identical names.
            var dataSet = Db.GetDataSet("usp_api_get_pending_install_list_by_installer_new_fm", objDbParams);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Output keeps the caller's value when no rows are returned.
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);

                if (output > 0)
                {
                    string modelImage;

                    //Install Data
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        var item = new M_Install_Process();

                        item.InstallId = Db.ToInteger(dr["sal_install_process_id"]);
                        item.InstallDate = Db.ToString(dr["installation_date"]);
                        item.DeliveryDate = Db.ToString(dr["delivery_date"]);
                        item.Customer = Db.ToString(dr["customer_name"]);
                        item.Phone = Db.ToString(dr["phone"]);
                        item.MaterialId = Db.ToInteger(dr["material_id"]);
                        item.ModelName = Db.ToString(dr["model_name"]);
                        item.Village = Db.ToString(dr["village"]);
                        item.District = Db.ToString(dr["district"]);

                        item.NPCCId = Db.ToInteger(dr["npcc_id"]);
                        item.NPCCCode = Db.ToString(dr["npcc_no"]);
                        item.NPCCStatus = Db.ToString(dr["npcc_status"]);
                        item.ChasisNo = Db.ToString(dr["chasis_no"]);
                        item.PDIHours = Db.ToInteger(dr["pdi_hours"]);
                        item.Info = "";

                        modelImage = Db.ToString(dr["model_image"]);
                        item.ModelImage = modelImage != "" ? AppCommon.ModelImageGetPath + modelImage : AppCommon.DefaultModelImage;

                        // IsMachinery is read here as in GetInstallListNew, so the _fm procedure
                        // must supply it too.
                        item.IsMachinery = Db.ToString(dr["IsMachinery"]);

                        response.InstallList.Add(item);
                    }

                    //Checklist
                    foreach (DataRow drCheck in dataSet.Tables[1].Rows)
                    {
                        // As in the other readers, a positive status means a second table must be
                        // present.
                        var itemCheckList = new M_Install_Check();

                        itemCheckList.Id = Db.ToInteger(drCheck["mst_install_checklist_id"]);
                        itemCheckList.Name = Db.ToString(drCheck["checklist_name"]);
                        itemCheckList.Sequence = Db.ToInteger(drCheck["sequence"]);

                        response.CheckList.Add(itemCheckList);
                    }
                }
            }

            return response;
        }

        //Save Install
        public List<M_Install_Process_Response> FM_SaveInstallationNew(M_Install_Process_List_Request request, ref int output)
        {
            // Null until a positive status is read; this FM variant has no try block around the
            // call.
            List<M_Install_Process_Response> obj = null;

            // The column layout is repeated, column for column, from the other save methods, so
            // the _fm procedure's table type must match it.
            var dt = new DataTable();
            {
                dt.Columns.AddRange(new[]
                {
                    new DataColumn("install_id", typeof (int)),
                    new DataColumn("install_date", typeof (DateTime)),
                    new DataColumn("hours_reading", typeof (string)),
                    new DataColumn("next_service_due_date", typeof (DateTime)),
                    new DataColumn("e_install", typeof (char)),
                    new DataColumn("farmer_kit", typeof (char)),

                    new DataColumn("check_list", typeof (string))
                });
            }

            //Checklist
            foreach (var itm in request.InstallList)
            {
                // Row values follow the column order above: id, install date, hours, next service
                // date, e-install, farmer kit, checklist.
                dt.Rows.Add(new object[]
                {
                    itm.InstallId,
                    AppCommon.FormatDateNull(itm.InstallDate, AppCommon.DD_MM_YYYY, AppCommon.FullDateDB),
                    itm.HoursReading,
                    AppCommon.FormatDateNull(itm.NextServiceDate, AppCommon.DD_MM_YYYY, AppCommon.FullDateDB),
                    itm.EInstall,
                    itm.FarmerKit,
                    itm.CheckList != null && itm.CheckList.Any() ? string.Join(",", itm.CheckList.ToArray()) : ""
                });
            }

            // The structured parameter carries the whole batch in one call.
            DbParam[] objDbParams =
            {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@install_list", dt, SqlDbType.Structured)
                };

            // Only the procedure name sets this method apart from SaveInstallationNew.
            var dataSet = Db.GetDataSet("usp_api_save_install_checklist_new_fm", objDbParams);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // The first row's status gates the mapping of every row.
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);

                if (output > 0)
                {
                    obj = new List<M_Install_Process_Response>();

                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        var response = new M_Install_Process_Response();

                        response.InstallId = Db.ToInteger(row["install_id"]);
                        response.Status = Db.ToInteger(row["status"]);
                        // Per-install messages are kept so that the caller can show each outcome.
                        response.Message = Db.ToString(row["message"]);

                        obj.Add(response);
                    }
                }
            }

            // Null means failure or no rows; otherwise the list holds one entry per returned row.
            return obj;
        }

        //Save Installation File For New mAppFSM
        public int FM_SaveInstallationFileNew(M_Install_Process_File_Request request)
        {
            // Same file parameters as the other file savers, including the adm_ prefixed dealer
            // and company names.
            DbParam[] objDbParams =
            {
                new DbParam("@install_process_id", request.InstallId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@file_name", request.FileName, SqlDbType.VarChar)
            };

            // The Db.Insert result is returned unchanged.
            return Db.Insert("usp_api_install_process_file_ins_new_fm", objDbParams, true);
        }

        public int FM_UpdateInstallDateNew(M_Update_Install_Date_Request request)
        {
            // Same date parameters as the other date updaters, sent to the _fm procedure.
            DbParam[] objDbParams =
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@install_id", request.InstallId, SqlDbType.Int),
                new DbParam("@install_date", request.InstallDate, SqlDbType.DateTime),
                new DbParam("@service_due_date", request.ServiceDueDate, SqlDbType.DateTime),
            };

            // The caller receives the Db.Insert result directly.
            return Db.Insert("usp_api_upd_install_date_new_fm", objDbParams, true);
        }
        //Save Install New With Consent
        public List<M_Install_Process_Response> SaveInstallationwithConsent(M_Install_Process_List_Request request, ref int output)
        {
            // Saves the batch like SaveInstallation and then, on success, passes one pre-enquiry
            // id to the enquiry repository.
            List<M_Install_Process_Response> obj = null;

            // The table layout must match the table type used by the consent procedure, in the
            // same column order.
            var dt = new DataTable();
            {
                dt.Columns.AddRange(new[]
                {
                    new DataColumn("install_id", typeof (int)),
                    new DataColumn("install_date", typeof (DateTime)),
                    new DataColumn("hours_reading", typeof (string)),
                    new DataColumn("next_service_due_date", typeof (DateTime)),
                    new DataColumn("e_install", typeof (char)),
                    new DataColumn("farmer_kit", typeof (char)),

                    new DataColumn("check_list", typeof (string))
                });
            }

            //Checklist
            foreach (var itm in request.InstallList)
            {
                // Each install contributes one row, with the same date formatting and checklist
                // joining as the other save methods.
                dt.Rows.Add(new object[]
                {
                    itm.InstallId,
                    AppCommon.FormatDateNull(itm.InstallDate, AppCommon.DD_MM_YYYY, AppCommon.FullDateDB),
                    itm.HoursReading,
                    AppCommon.FormatDateNull(itm.NextServiceDate, AppCommon.DD_MM_YYYY, AppCommon.FullDateDB),
                    itm.EInstall,
                    itm.FarmerKit,
                    itm.CheckList != null && itm.CheckList.Any() ? string.Join(",", itm.CheckList.ToArray()) : ""
                });
            }

            // The outer catch covers the save call and the mapping. If either fails, the exception
            // is passed on to the caller.
            try
            {
                // The parameters are the same as in the other save methods; only the procedure
                // name differs.
                DbParam[] objDbParams =
                {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@install_list", dt, SqlDbType.Structured)
                };

                // The consent procedure must return a pre_enquiry_id column on its first row, next
                // to result, install_id, status and message.
                var dataSet = Db.GetDataSet("usp_api_save_install_checklist_new_with_consent", objDbParams);
                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    // Output is set before any consent work, so a consent failure never changes
                    // the status seen by the caller.
                    output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);

                    if (output > 0)
                    {
                        // The response list is fully built before consent is attempted, so a
                        // consent failure cannot leave it partly filled.
                        obj = new List<M_Install_Process_Response>();

                        foreach (DataRow row in dataSet.Tables[0].Rows)
                        {
                            var response = new M_Install_Process_Response();

                            response.InstallId = Db.ToInteger(row["install_id"]);
                            response.Status = Db.ToInteger(row["status"]);
                            response.Message = Db.ToString(row["message"]);

                            obj.Add(response);
                        }
                        // Any exception in the consent step is caught and discarded here, so the
                        // saved result is returned whether or not consent succeeds.
                        try
                        {
                            // Only one id is sent, taken from the first row, even when the batch
                            // held several installs.
                            List<string> customerIds = new List<string>();
                            // A DBNull value gives an empty string through ToString, and a missing
                            // column throws inside this try.
                            customerIds.Add(dataSet.Tables[0].Rows[0]["pre_enquiry_id"].ToString());
                            // The enquiry repository receives the single-item list together with
                            // the label "Installation API".
                            _enquiryManagementRepository.SendConsent(customerIds, "Installation API");
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            // Null is returned on failure; otherwise the mapped list, whatever the outcome of the
            // consent step.
            return obj;
        }

    }
}

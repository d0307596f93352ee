/*
 * Reads and writes pre-sales master data (lookups, lookup details, sales certificates and finance
 * schemes) by calling stored procedures through Db with arrays of DbParam. Each read builds a
 * parameter array, fetches a DataTable, DataRow or DataSet, and maps columns by name into business
 * models. SalesCertificate and FinanceScheme rows go through the private Fill helpers, so every
 * reader of those entities shares one column mapping. Each save flattens a model, including its
 * Dealer and that Dealer's Company, into parameters for one ins_upd procedure and returns what
 * Db.Insert returns. Paged reads take the total count from a second result table, a finance scheme
 * read by id takes three tables (the scheme, its checklist rows, its village rows), and village
 * links are saved separately as one table-valued parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.Repository.Contracts.Master;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Admin;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    public partial class PreSalesMasterRepository: IPreSalesMasterRepository
    {
        #region Lookup
        /// <summary>
        /// Fetches lookup rows for the given id, dealer and company from usp_mst_lookup_list and
        /// maps each row to a Lookup. The list stays null unless at least one row comes back, so
        /// callers must treat null as "nothing found" rather than expect an empty list.
        /// </summary>
        IList<Lookup> IPreSalesMasterRepository.GetLookupList(int id, int dealerId, int companyId)
        {
            IList<Lookup> modelList = null;
            DataTable table;
            // The array length is fixed at three and each slot is filled below. Adding a parameter
            // means growing the array too, or the new assignment throws IndexOutOfRangeException.
            DbParam[] parameters = new DbParam[3];
            parameters[0] = new DbParam("@Id",id,SqlDbType.Int);
            parameters[1] = new DbParam("@DealerId",dealerId,SqlDbType.Int);
            parameters[2] = new DbParam("@CompanyId",companyId,SqlDbType.Int);
            table = Db.GetDataTable("[dbo].[usp_mst_lookup_list]",parameters);
            // A null table and a table with zero rows both leave modelList null.
            if (table != null && table.Rows.Count > 0)
            {
                modelList = new List<Lookup>();
                foreach (DataRow row in table.Rows)
                {
                    // Dealer and Company are created fresh here with only their ids set, so their
                    // other properties keep their defaults. Column names must match what the
                    // procedure returns; a missing column makes the DataRow indexer throw.
                    Lookup model = new Lookup(){
                        Id = Db.ToInteger(row["Id"]),
                        Dealer = new Dealer(){DealerId = Db.ToInteger(row["DealerId"]),Company = new Company(){CompanyId = Db.ToInteger(row["CompanyId"])}},
                        CBy = Db.ToInteger(row["CreatedBy"]),
                        CTime = Db.ToDateTime(row["CreatedTime"]),
                        IsActive = Db.ToChar(row["IsActive"]),
                        Name = Db.ToString(row["Name"]),
                        ControlType = Db.ToString(row["ControlType"]),
                        IsAddable = Db.ToString(row["IsAddable"]),
                        IsDisplay = Db.ToString(row["IsDisplay"]),
                        UBy = Db.ToInteger(row["UpdatedBy"]),
                        UTime = Db.ToDateTime(row["UpdatedTime"]),
                        DocStatusId = Db.ToInteger(row["DocStatusId"])
                    };
                    modelList.Add(model);
                }
            }
            return modelList;
        }
        /// <summary>
        /// Sends a Lookup to usp_mst_lookup_ins_upd and returns Db.Insert's result unchanged.
        /// request.Dealer and request.Dealer.Company are dereferenced for their ids, so both must
        /// be non-null. Only CBy is sent as the acting user; UBy and the time stamps are not
        /// passed.
        /// </summary>
        int IPreSalesMasterRepository.SaveLookup(Lookup request)
        {
            int status;
            DbParam[] parameters = new DbParam[10];
            parameters[0] = new DbParam("@Id",request.Id,SqlDbType.Int);
            parameters[1] = new DbParam("@Name",request.Name,SqlDbType.VarChar);
            parameters[2] = new DbParam("@ControlType",request.ControlType,SqlDbType.VarChar);
            parameters[3] = new DbParam("@isAddable",request.IsAddable,SqlDbType.VarChar);
            parameters[4] = new DbParam("@IsDisplay",request.IsDisplay,SqlDbType.VarChar);
            parameters[5] = new DbParam("@DocStatusId",request.DocStatusId,SqlDbType.Int);
            parameters[6] = new DbParam("@DealerId",request.Dealer.DealerId,SqlDbType.Int);
            parameters[7] = new DbParam("@CompanyId",request.Dealer.Company.CompanyId,SqlDbType.Int);
            parameters[8] = new DbParam("@CreatedBy",request.CBy,SqlDbType.Int);
            // IsActive goes out typed as VarChar, while the readers in this class take it back
            // through Db.ToChar.
            parameters[9] = new DbParam("@IsActive",request.IsActive,SqlDbType.VarChar);
            status = Db.Insert("[dbo].[usp_mst_lookup_ins_upd]",parameters,true);
            return status;
        }
        #endregion

        #region LookupDetails
        /// <summary>
        /// Same flow as GetLookupList, with lookupId added as a filter, and each row is mapped to
        /// LookupDetails. The result is null when no rows come back.
        /// </summary>
        IList<LookupDetails> IPreSalesMasterRepository.GetLookupDetailsList(int id, int lookupId, int dealerId, int companyId)
        {
            IList<LookupDetails> modelList = null;
            DataTable table;
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@Id",id,SqlDbType.Int);
            parameters[1] = new DbParam("@LookupId",lookupId,SqlDbType.Int);
            parameters[2] = new DbParam("@DealerId",dealerId,SqlDbType.Int);
            parameters[3] = new DbParam("@CompanyId",companyId,SqlDbType.Int);
            table = Db.GetDataTable("[dbo].[usp_mst_lookup_details_list]",parameters);
            if (table != null && table.Rows.Count > 0)
            {
                modelList = new List<LookupDetails>();
                foreach (DataRow row in table.Rows)
                {
                    // No LookupId column is read here, so LookupId on the returned models is not
                    // set from the row even though SaveLookupDetails sends it.
                    LookupDetails model = new LookupDetails(){
                        Id = Db.ToInteger(row["Id"]),
                        Dealer = new Dealer(){DealerId = Db.ToInteger(row["DealerId"]),Company = new Company(){CompanyId = Db.ToInteger(row["CompanyId"])}},
                        CBy = Db.ToInteger(row["CreatedBy"]),
                        CTime = Db.ToDateTime(row["CreatedTime"]),
                        IsActive = Db.ToChar(row["IsActive"]),
                        Name = Db.ToString(row["Name"]),
                        SelectedValue = Db.ToString(row["SelectedValue"]),
                        IsEditable = Db.ToString(row["IsEditable"]),
                        UBy = Db.ToInteger(row["UpdatedBy"]),
                        UTime = Db.ToDateTime(row["UpdatedTime"]),
                        DocStatusId = Db.ToInteger(row["DocStatusId"])
                    };
                    modelList.Add(model);
                }
            }
            return modelList;
        }
        /// <summary>
        /// Mirrors SaveLookup, sending LookupId, SelectedValue and IsEditable in place of the
        /// lookup's ControlType, IsAddable and IsDisplay. Dealer and Dealer.Company must be
        /// non-null for the same reason.
        /// </summary>
        int IPreSalesMasterRepository.SaveLookupDetails(LookupDetails request)
        {
            int status;
            DbParam[] parameters = new DbParam[10];
            parameters[0] = new DbParam("@Id",request.Id,SqlDbType.Int);
            parameters[1] = new DbParam("@LookupId",request.LookupId,SqlDbType.Int);
            parameters[2] = new DbParam("@Name",request.Name,SqlDbType.VarChar);
            parameters[3] = new DbParam("@SelectedValue",request.SelectedValue,SqlDbType.VarChar);
            parameters[4] = new DbParam("@IsEditable",request.IsEditable,SqlDbType.VarChar);
            parameters[5] = new DbParam("@DocStatusId",request.DocStatusId,SqlDbType.Int);
            parameters[6] = new DbParam("@DealerId",request.Dealer.DealerId,SqlDbType.Int);
            parameters[7] = new DbParam("@CompanyId",request.Dealer.Company.CompanyId,SqlDbType.Int);
            parameters[8] = new DbParam("@CreatedBy",request.CBy,SqlDbType.Int);
            parameters[9] = new DbParam("@IsActive",request.IsActive,SqlDbType.VarChar);
            status = Db.Insert("[dbo].[usp_mst_lookup_details_ins_upd]",parameters,true);
            return status;
        }

        #endregion

        #region SalesCertificate
        /// <summary>
        /// Paged listing of sales certificates filtered by a search string, dealer, company and
        /// user. The returned list is never null; it is empty when the procedure yields too few
        /// tables.
        /// </summary>
        IList<SalesCertificate> IPreSalesMasterRepository.GetSalesCertificateList(int pageIndex, int pageSize, string filter,
                                                                                    int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<SalesCertificate> list = new List<SalesCertificate>();
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@page_index",pageIndex ,SqlDbType.Int);
            parameters[1] = new DbParam("@page_size",pageSize ,SqlDbType.Int);
            parameters[2] = new DbParam("@search_string",filter ,SqlDbType.VarChar);
            parameters[3] = new DbParam("@dealer_id",dealerId ,SqlDbType.Int);
            parameters[4] = new DbParam("@company_id",companyId ,SqlDbType.Int);
            parameters[5] = new DbParam("@user_id",userId ,SqlDbType.Int);
            // The procedure is expected to return page rows in the first table and a row with a
            // "count" column in the second. For example, 10 rows in the first table and count 57
            // in the second give a list of 10 items and recordsCount 57.
            DataSet ds = Db.GetDataSet("usp_mst_sales_certificate_list_paging",parameters);
            // Assigned before any check so the out parameter has a value on every path; it remains
            // 0 when fewer than two tables come back.
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Each row goes through FillSalesCertificate, the same mapping used by the
                    // other sales certificate readers.
                    list.Add((SalesCertificate) FillSalesCertificate(row));
                }
                if (ds.Tables[1].Rows[0] != null)
                {
                    // The total is read from the count column of the second table's first row,
                    // separate from how many rows this page holds.
                    recordsCount = Db.ToInteger(ds.Tables[1].Rows[0]["count"]);
                }
            }
            return list;
        }
        /// <summary>
        /// Reads one certificate by id, scoped to dealer and company. It returns null when
        /// Db.GetDataRow yields no row, otherwise the model built by FillSalesCertificate.
        /// </summary>
        SalesCertificate IPreSalesMasterRepository.GetSalesCertificateById(int salesCertificateId, int dealerId, int companyId)
        {
            DbParam[] parameters = new DbParam[3];
            SalesCertificate model = null;
            parameters[0] = new DbParam("@mst_sales_certificate_id",salesCertificateId ,SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id",dealerId ,SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id",companyId ,SqlDbType.Int);
            DataRow row = Db.GetDataRow("usp_mst_sales_certificate_get",parameters);
            if (row != null)
            {
                model = FillSalesCertificate(row);
            }
            return model;
        }
        /// <summary>
        /// Unpaged list filtered by dealer, company and a bit flag whose meaning lies in the
        /// procedure. Unlike the paged overload, it returns null rather than an empty list when no
        /// rows come back.
        /// </summary>
        IList<SalesCertificate> IPreSalesMasterRepository.GetSalesCertificateList(int dealerId,  int companyId, bool flag)
        {
            IList<SalesCertificate> list = null;
            DataTable table;
            DbParam[] parameters = new DbParam[3];
            parameters[0] = new DbParam("@DealerId",dealerId,SqlDbType.Int);
            parameters[1] = new DbParam("@CompanyId",companyId,SqlDbType.Int);
            // The bool is sent as SqlDbType.Bit.
            parameters[2] = new DbParam("@flag", flag, SqlDbType.Bit);
            table = Db.GetDataTable("usp_mst_sales_certificate_list",parameters);
            if (table != null && table.Rows.Count > 0)
            {
                list = new List<SalesCertificate>();
                foreach (DataRow row in table.Rows)
                {
                    list.Add((SalesCertificate) FillSalesCertificate(row));
                }
            }
            return list;
        }
        /// <summary>
        /// Flattens a SalesCertificate into twenty parameters for usp_mst_sales_certificate_ins_upd
        /// and returns Db.Insert's result unchanged. Dealer and Dealer.Company must be non-null.
        /// ModelName, which FillSalesCertificate reads, is not sent.
        /// </summary>
        int IPreSalesMasterRepository.SaveSalesCertificate(SalesCertificate request)
        {
            int status;
            DbParam[] parameters = new DbParam[20];
            parameters[0] = new DbParam("@mst_sales_certificate_id",request.Id,SqlDbType.Int);
            parameters[1] = new DbParam("@mst_model_id",request.ModelId,SqlDbType.Int);
            parameters[2] = new DbParam("@model_code",request.ModelCode,SqlDbType.VarChar);
            parameters[3] = new DbParam("@seat_capacity",request.SeatCapacity,SqlDbType.Int);
            // CubicCapacity is a string on the model and is sent as VarChar, matching
            // hp_cubic_capacity being read with Db.ToString.
            parameters[4] = new DbParam("@hp_cubic_capacity", request.CubicCapacity, SqlDbType.VarChar);
            parameters[5] = new DbParam("@unladen_weight", request.UnladenWeight, SqlDbType.Int);
            parameters[6] = new DbParam("@cylinders",request.Cylinders,SqlDbType.Int);
            parameters[7] = new DbParam("@body_color_code",request.BodyColorCode,SqlDbType.VarChar);
            parameters[8] = new DbParam("@fuel_used",request.FuelUsed,SqlDbType.VarChar);
            parameters[9] = new DbParam("@gross_weight",request.GrossWeight,SqlDbType.Int);
            parameters[10] = new DbParam("@body_type", request.BodyType, SqlDbType.VarChar);
            parameters[11] = new DbParam("@vehicle_class",request.VehicleClass ,SqlDbType.VarChar);
            parameters[12] = new DbParam("@front_axle",request.FrontAxle ,SqlDbType.VarChar);
            // The model property RareAxle maps to the @rear_axle parameter and the rear_axle
            // column; both names must be kept as they are when editing.
            parameters[13] = new DbParam("@rear_axle",request.RareAxle ,SqlDbType.VarChar);
            parameters[14] = new DbParam("@other_axle", request.OtherAxle, SqlDbType.VarChar);
            parameters[15] = new DbParam("@tandem_axle",request.TandemAxle ,SqlDbType.VarChar);
            parameters[16] = new DbParam("@adm_dealer_id",request.Dealer.DealerId,SqlDbType.Int);
            parameters[17] = new DbParam("@adm_company_id",request.Dealer.Company.CompanyId,SqlDbType.Int);
            parameters[18] = new DbParam("@c_by",request.CBy ,SqlDbType.Int);
            parameters[19] = new DbParam("@is_active",request.IsActive,SqlDbType.VarChar);
            status = Db.Insert("usp_mst_sales_certificate_ins_upd",parameters,true);
            return status;
        }
        /// <summary>
        /// Single row mapping shared by both GetSalesCertificateList overloads and
        /// GetSalesCertificateById, so a renamed column needs changing only here.
        /// </summary>
        private SalesCertificate FillSalesCertificate(DataRow row)
        {
            // Dealer = { ... } without new assigns into the Dealer the new SalesCertificate
            // already holds, and Company = { ... } into that Dealer's Company. Both objects must
            // therefore be created by the model itself, or the assignment throws
            // NullReferenceException.
            SalesCertificate model = new SalesCertificate(){
                Id = Db.ToInteger(row["mst_sales_certificate_id"]),
                ModelId = Db.ToInteger(row["mst_model_id"]),
                ModelCode = Db.ToString(row["model_code"]),
                ModelName = Db.ToString(row["model_name"]),
                SeatCapacity = Db.ToInteger(row["seat_capacity"]),
                CubicCapacity = Db.ToString(row["hp_cubic_capacity"]),
                UnladenWeight = Db.ToInteger(row["unladen_weight"]),
                Cylinders = Db.ToInteger(row["cylinders"]),
                BodyColorCode = Db.ToString(row["body_color_code"]),
                FuelUsed = Db.ToString(row["fuel_used"]),
                GrossWeight = Db.ToInteger(row["gross_weight"]),
                BodyType = Db.ToString(row["body_type"]),
                VehicleClass = Db.ToString(row["vehicle_class"]),
                FrontAxle = Db.ToString(row["front_axle"]),
                RareAxle = Db.ToString(row["rear_axle"]),
                OtherAxle = Db.ToString(row["other_axle"]),
                TandemAxle = Db.ToString(row["tandem_axle"]),
                Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]),Company = {CompanyId = Db.ToInteger(row["adm_company_id"])}},
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])

            };
            return model;
        }
        #endregion

        #region FinanceScheme
        /// <summary>
        /// Paged finance scheme listing with the same contract as the sales certificate paging: a
        /// non-null list, and recordsCount left at 0 unless at least two tables come back. It is
        /// declared public rather than as an explicit interface member.
        /// </summary>
        public IList<FinanceScheme> GetFinanceSchemeList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<FinanceScheme> list = new List<FinanceScheme>();
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            parameters[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            parameters[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            parameters[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            parameters[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            // Page rows come in the first table and the total in the "count" column of the second
            // table's first row.
            DataSet ds = Db.GetDataSet("usp_mst_financial_scheme_list_paging", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Rows are mapped by FillFinanceScheme, so the checklist and village
                    // collections are not filled for paged results.
                    list.Add((FinanceScheme)FillFinanceScheme(row));
                }
                if (ds.Tables[1].Rows[0] != null)
                {
                    recordsCount = Db.ToInteger(ds.Tables[1].Rows[0]["count"]);
                }
            }
            return list;
        }
        /// <summary>
        /// Unpaged list filtered by dealer, company and a bit flag. Unlike the matching sales
        /// certificate overload, it returns an empty list rather than null when nothing is found.
        /// </summary>
        IList<FinanceScheme> IPreSalesMasterRepository.GetFinanceSchemeList(int dealerId, int companyId, bool flag)
        {
            IList<FinanceScheme> list = new List<FinanceScheme>();

            DbParam[] parameters = new DbParam[3];
            // This procedure takes the @adm_ prefixed names, while the paged one takes @dealer_id
            // and @company_id.
            parameters[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[2] = new DbParam("@flag", flag, SqlDbType.Bit);
            DataTable table = Db.GetDataTable("usp_mst_financial_scheme_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    list.Add((FinanceScheme)FillFinanceScheme(row));
                }
            }
            return list;
        }

        /// <summary>
        /// Builds a complete scheme, with its checklist and village links, from a single DataSet
        /// call scoped to dealer, company and user.
        /// </summary>
        FinanceScheme IPreSalesMasterRepository.GetFinanceSchemeById(int financeSchemeId,
                                                                    int dealerId, int companyId, int userId)
        {
            DbParam[] parameters = new DbParam[4];
            FinanceScheme financeScheme = null;
            parameters[0] = new DbParam("@mst_financial_scheme_id", financeSchemeId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_mst_financial_scheme_get", parameters);

            // The DataSet needs at least three tables and a row in the first; with anything less
            // the method returns null even if later tables hold data. Only the first row of the
            // first table becomes the scheme.
            if (ds != null && ds.Tables.Count > 2 && ds.Tables[0].Rows.Count > 0)
            {
                // FillFinanceScheme does not assign FinanceSchemeCheckList or
                // FinanceSchemeVillageList, so the Add calls below rely on a newly created
                // FinanceScheme already holding both collections.
                financeScheme = FillFinanceScheme(ds.Tables[0].Rows[0]);

                // The second table holds checklist entries. Each row becomes a
                // FinanceSchemeCheckList, appended in the order the procedure returns them.
                if (ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[1].Rows)
                    {
                        // The nested Dealer initializer writes into the Dealer the new checklist
                        // item already holds, so FinanceSchemeCheckList must create Dealer and
                        // Company itself.
                        FinanceSchemeCheckList fsCheckList = new FinanceSchemeCheckList
                        {
                            Id = Db.ToInteger(row["mst_financial_scheme_checklist_id"]),
                            FinancialSchemeId = Db.ToInteger(row["mst_financial_scheme_id"]),
                            Name = Db.ToString(row["name"]),
                            MileStoneNo = Db.ToInteger(row["mile_stone_no"]),
                            MileStoneCode = Db.ToString(row["mile_stone_code"]),
                            FinanceDocumentId = Db.ToInteger(row["mst_finance_document_id"]),
                            FinDocCode = Db.ToString(row["fin_doc_code"]),
                            Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                            CBy = Db.ToInteger(row["c_by"]),
                            CTime = Db.ToDateTime(row["c_time"]),
                            IsActive = Db.ToChar(row["is_active"]),
                            UBy = Db.ToInteger(row["u_by"]),
                            UTime = Db.ToDateTime(row["u_time"])
                        };
                        financeScheme.FinanceSchemeCheckList.Add(fsCheckList);
                    }

                }

                // The third table holds the scheme's village links, mapped the same way and
                // appended to FinanceSchemeVillageList.
                if (ds.Tables[2] != null && ds.Tables[2].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[2].Rows)
                    {
                        // Same nested initializer rule as above: FinanceSchemeVillage must create
                        // its own Dealer and Company.
                        FinanceSchemeVillage fsVillage = new FinanceSchemeVillage
                        {
                            Id = Db.ToInteger(row["mst_financial_scheme_village_id"]),
                            FinancialSchemeId = Db.ToInteger(row["mst_financial_scheme_id"]),
                            VillageId = Db.ToInteger(row["mst_village_id"]),
                            VillageCode = Db.ToString(row["village_code"]),
                            Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                            CBy = Db.ToInteger(row["c_by"]),
                            CTime = Db.ToDateTime(row["c_time"]),
                            IsActive = Db.ToChar(row["is_active"]),
                            UBy = Db.ToInteger(row["u_by"]),
                            UTime = Db.ToDateTime(row["u_time"])
                        };
                        financeScheme.FinanceSchemeVillageList.Add(fsVillage);
                    }
                }
            }
            return financeScheme;
        }
        /// <summary>
        /// Flattens a FinanceScheme into 25 parameters for usp_mst_financial_scheme_ins_upd and
        /// returns Db.Insert's result unchanged. The checklist and village collections are not
        /// sent; village links are saved through SaveFinanceSchemeVillages. Dealer and
        /// Dealer.Company must be non-null.
        /// </summary>
        int IPreSalesMasterRepository.SaveFinanceScheme(FinanceScheme financeScheme)
        {
            int status;
            // The length must match the highest index filled below plus one; index 24 is the last
            // slot.
            DbParam[] parameters = new DbParam[25];
            parameters[0] = new DbParam("@mst_financial_scheme_id", financeScheme.Id, SqlDbType.Int);
            parameters[1] = new DbParam("@code", financeScheme.Code, SqlDbType.VarChar);
            parameters[2] = new DbParam("@mst_finance_institution_id", financeScheme.FinanceInstitutionId, SqlDbType.Int);
            parameters[3] = new DbParam("@name", financeScheme.Name, SqlDbType.VarChar);
            parameters[4] = new DbParam("@initial_payment_percent", financeScheme.InitialPaymentPercent, SqlDbType.Decimal);
            parameters[5] = new DbParam("@loan_amount_percent", financeScheme.LoanAmountPercent, SqlDbType.Decimal);
            parameters[6] = new DbParam("@adm_dealer_id", financeScheme.Dealer.DealerId, SqlDbType.Int);
            parameters[7] = new DbParam("@adm_company_id", financeScheme.Dealer.Company.CompanyId, SqlDbType.Int);
            parameters[8] = new DbParam("@c_by", financeScheme.CBy, SqlDbType.Int);
            parameters[9] = new DbParam("@is_active", financeScheme.IsActive, SqlDbType.VarChar);
            parameters[10] = new DbParam("@min_tenure_months", financeScheme.MinTenureMonths, SqlDbType.Int);
            parameters[11] = new DbParam("@max_tenure_months", financeScheme.MaxTenureMonths, SqlDbType.Int);
            parameters[12] = new DbParam("@interest_percent", financeScheme.InterestPercent, SqlDbType.Decimal);
            parameters[13] = new DbParam("@manager_name", financeScheme.ManagerName, SqlDbType.VarChar);
            parameters[14] = new DbParam("@branch_name", financeScheme.BranchName, SqlDbType.VarChar);
            parameters[15] = new DbParam("@location", financeScheme.Location, SqlDbType.VarChar);
            parameters[16] = new DbParam("@phone", financeScheme.Phone, SqlDbType.VarChar);
            parameters[17] = new DbParam("@address1", financeScheme.Address1, SqlDbType.VarChar);
            parameters[18] = new DbParam("@address2", financeScheme.Address2, SqlDbType.VarChar);
            // The village, city, district and state ids are sent together with the free-text
            // VillageName.
            parameters[19] = new DbParam("@mst_village_id", financeScheme.VillageId, SqlDbType.Int);
            parameters[20] = new DbParam("@mst_city_id", financeScheme.CityId, SqlDbType.Int);
            parameters[21] = new DbParam("@mst_district_id", financeScheme.DistrictId, SqlDbType.Int);
            parameters[22] = new DbParam("@mst_state_id", financeScheme.StateId, SqlDbType.Int);
            parameters[23] = new DbParam("@remarks", financeScheme.Remarks, SqlDbType.VarChar);
            parameters[24] = new DbParam("@village_name", financeScheme.VillageName, SqlDbType.VarChar);
            status = Db.Insert("[dbo].[usp_mst_financial_scheme_ins_upd]", parameters, true);
            return status;
        }
        /// <summary>
        /// Single row mapping used by both GetFinanceSchemeList methods and GetFinanceSchemeById.
        /// FinInstCode is read here but not sent by SaveFinanceScheme, which sends
        /// FinanceInstitutionId instead.
        /// </summary>
        private FinanceScheme FillFinanceScheme(DataRow row)
        {
            // Dealer and Company are filled through nested initializers without new, so
            // FinanceScheme must create both objects itself or this throws NullReferenceException.
            FinanceScheme financeScheme = new FinanceScheme()
            {
                Id = Db.ToInteger(row["mst_financial_scheme_id"]),
                Code = Db.ToString(row["code"]),
                FinInstCode = Db.ToString(row["fin_inst_code"]),
                Name = Db.ToString(row["name"]),
                FinanceInstitutionId = Db.ToInteger(row["mst_finance_institution_id"]),
                InitialPaymentPercent = Db.ToDouble(row["initial_payment_percent"]),
                LoanAmountPercent = Db.ToDouble(row["loan_amount_percent"]),
                MinTenureMonths = Db.ToInteger(row["min_tenure_months"]),
                MaxTenureMonths = Db.ToInteger(row["max_tenure_months"]),
                InterestPercent = Db.ToDouble(row["interest_percent"]),
                ManagerName = Db.ToString(row["manager_name"]),
                BranchName = Db.ToString(row["branch_name"]),
                Location = Db.ToString(row["location"]),
                Phone = Db.ToString(row["phone"]),
                Address1 = Db.ToString(row["address1"]),
                Address2 = Db.ToString(row["address2"]),
                VillageId = Db.ToInteger(row["mst_village_id"]),
                CityId = Db.ToInteger(row["mst_city_id"]),
                DistrictId = Db.ToInteger(row["mst_district_id"]),
                Remarks = Db.ToString(row["remarks"]),
                StateId = Db.ToInteger(row["mst_state_id"]),
                Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                VillageName = Db.ToString(row["village_name"])
            };
            return financeScheme;
        }
        /// <summary>
        /// Packs a scheme's village links into a DataTable and sends them as one table-valued
        /// parameter, so every row goes to the procedure in a single call. It returns 1 on every
        /// path, including when the list is null or empty and no call is made.
        /// </summary>
        public int SaveFinanceSchemeVillages(IList<FinanceSchemeVillage> financeSchemeVillages)
        {
            DataTable dt = new DataTable();
            // Rows.Add below fills these columns by position, so the order of the seven columns
            // and the order of the values passed per row must stay aligned. For example, a village
            // with Id 0, FinancialSchemeId 12 and VillageId 7 becomes a row starting 0, 12, 7.
            dt.Columns.AddRange(new[]{
                                            new DataColumn("mst_financial_scheme_village_id", typeof(Int32)),
                                            new DataColumn("mst_financial_scheme_id", typeof(Int32)),
                                            new DataColumn("mst_village_id", typeof(Int32)),
                                            new DataColumn("village_code", typeof(String)),
                                            new DataColumn("adm_dealer_id", typeof(Int32)),
                                            new DataColumn("adm_company_id", typeof(Int32)),
                                            new DataColumn("c_by", typeof(Int32))
            });
            if (financeSchemeVillages != null)
            {
                foreach (FinanceSchemeVillage fsv in financeSchemeVillages)
                {
                    // Each village's Dealer and Dealer.Company are dereferenced, so both must be
                    // non-null. IsActive and the update fields are not carried in this table.
                    dt.Rows.Add(fsv.Id, fsv.FinancialSchemeId, fsv.VillageId, fsv.VillageCode, fsv.Dealer.DealerId, fsv.Dealer.Company.CompanyId, fsv.CBy);
                }
                // An empty input list produces no rows, and then no procedure is called at all.
                if (dt.Rows.Count > 0)
                {
                    DbParam[] parameters = new DbParam[1];
                    // SqlDbType.Structured marks the DataTable as a table-valued parameter.
                    parameters[0] = new DbParam("@tblfinancial_scheme_village", dt, SqlDbType.Structured);
                    // GetDataSet is used only to run the procedure; its result is discarded, so
                    // nothing the procedure returns reaches the caller.
                    Db.GetDataSet("usp_mst_financial_scheme_village_ins_upd", parameters);
                }
            }
            return 1;
        }
        #endregion
    }
}

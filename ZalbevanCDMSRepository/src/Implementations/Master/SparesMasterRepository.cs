/*
 * Reads and writes spare-parts master data, spare-part orders and related lists by calling stored
 * procedures through the Db helper with DbParam arrays, then mapping the returned DataSet,
 * DataTable or DataRow columns onto business-model objects. Most paged list methods expect two
 * result tables: the page rows in the first, and a total count in the second that is handed back
 * through an out parameter. Save methods pass each field to an insert-or-update procedure and
 * return the integer from Db.Insert unchanged. Private Fill helpers hold the column-to-property
 * mapping shared by list and by-id lookups, so those procedures must return the same column names.
 * The order-management methods near the end catch exceptions and return empty or default results,
 * some appending to error_log.txt, and DeleteSparePart emails the dealer after a successful
 * delete.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Web.UI;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Master;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    /// <summary>
    /// Declares no instance fields, so nothing carries over between calls and the methods can be
    /// called in any order. Each method builds its own parameter array, calls one stored procedure
    /// by name, and converts the result with the Db conversion helpers or with Convert. Renaming a
    /// column in a procedure means changing every string index that reads it here, because columns
    /// are looked up by name and a missing name throws.
    /// </summary>
    public class SparesMasterRepository : ISparesMasterRepository
    {
        #region Customer Classification

        /// <summary>
        /// Returns one page of customer classifications for the given dealer, company and user. The
        /// list is filled from the first result table, and recordsCount is read from the second, so
        /// the number of items returned and recordsCount can differ: the first is the size of this
        /// page, the second is whatever total the procedure reports.
        /// </summary>
        public IList<CustomerClassification> GetCustomerClassificationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<CustomerClassification> customerClassificationList = new List<CustomerClassification>();

            // The array length must equal the number of slots assigned below; adding a parameter
            // without growing it throws IndexOutOfRangeException, and growing it without assigning
            // leaves a null slot in the array handed to Db.
            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            // The caller's filter text goes to the procedure unchanged as @search_string; any
            // matching is done inside the procedure, not here.
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_mst_customer_classification_list_paging", dbParams);

            // An out parameter must be assigned on every path, so it is set to 0 first; it stays 0
            // when the dataset is null or has fewer than two tables.
            recordsCount = 0;
            // Two tables are required before anything is read. If the procedure returns only the
            // row table, even those rows are skipped and the caller gets an empty list with a
            // count of 0.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    // Each row goes through FillCustomerClassification, the same mapper the by-id
                    // lookup uses, so both procedures must return identical column names.
                    customerClassificationList.Add(FillCustomerClassification(dataRow));
                }

                // The property pattern only tests that the first row of the second table is not
                // null and binds it to row for the count read below.
                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    // The total is read from a column named count; other paged methods in this
                    // file read TotalCount instead, so the column name must match the procedure
                    // being called.
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            // Returns an empty list, not null, when nothing was found, so callers can iterate
            // without a null check.
            return customerClassificationList;
        }

        /// <summary>
        /// Sends all fields of the request to the insert-or-update procedure and returns
        /// Db.Insert's integer as is. request.Dealer and request.Dealer.Company must be non-null,
        /// otherwise reading DealerId or CompanyId throws NullReferenceException before the
        /// database is reached.
        /// </summary>
        public int SaveCustomerClassification(CustomerClassification request)
        {
            DbParam[] dbParams = new DbParam[9];
            dbParams[0] = new DbParam("@Id", request.Id, SqlDbType.Int);
            dbParams[1] = new DbParam("@Code", request.Code, SqlDbType.VarChar);
            dbParams[2] = new DbParam("@Name", request.Name, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar);
            dbParams[4] = new DbParam("@RefCode", request.RefCode, SqlDbType.VarChar);
            dbParams[5] = new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int);
            dbParams[6] = new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int);
            // Only request.CBy is sent, under a name that covers both creator and updater; UBy on
            // the request is not read by this method.
            dbParams[7] = new DbParam("@CByorUBy", request.CBy, SqlDbType.Int);
            // IsActive is passed with VarChar type, while the mapper reads is_active back with
            // Db.ToChar.
            dbParams[8] = new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar);

            return Db.Insert("usp_mst_customer_classification_ins_upd", dbParams, true);
        }

        /// <summary>
        /// Fetches a single customer classification row by id, scoped by dealer, company and user,
        /// and maps it with FillCustomerClassification.
        /// </summary>
        public CustomerClassification GetCustomerClassificationById(int CClassificationId, int DealerId, int CompanyId, int UserId)
        {
            DbParam[] dbParams = new DbParam[4];
            dbParams[0] = new DbParam("@mst_customer_classification_id", CClassificationId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);

            // GetDataRow yields one row or null; when it is null the method returns null, so
            // callers must check before using the result.
            var data = Db.GetDataRow("usp_mst_customer_classification_get", dbParams);
            CustomerClassification CClassification = null;
            if (data != null)
            {
                CClassification = FillCustomerClassification(data);
            }

            return CClassification;
        }

        /// <summary>
        /// Maps one row into a CustomerClassification, building a fresh Dealer with a nested
        /// Company to carry the two ids. Every column named here must exist in the row, because the
        /// DataRow indexer throws ArgumentException for an unknown column name.
        /// </summary>
        private CustomerClassification FillCustomerClassification(DataRow row)
        {
            return new CustomerClassification
            {
                Id = Db.ToInteger(row["mst_customer_classification_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer = new Dealer
                {
                    Company = new Company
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

        #region Item Classification

        /// <summary>
        /// Returns one page of item classifications, following the same two-table shape as the
        /// customer classification list: rows in table 0, the total in the count column of table 1.
        /// </summary>
        public IList<ItemClassification> GetItemClassificationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<ItemClassification> itemClassificationList = new List<ItemClassification>();

            // Six slots for six parameters; the parameter names must match those declared by
            // usp_mst_item_classification_list_paging.
            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_mst_item_classification_list_paging", dbParams);

            // Initialised so the out parameter has a value on the paths where the dataset is
            // missing or has fewer than two tables.
            recordsCount = 0;
            // With fewer than two tables the rows are not read at all and the method returns an
            // empty list.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    itemClassificationList.Add(FillItemClassification(dataRow));
                }

                // Binds the first row of the second table, which carries the total.
                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return itemClassificationList;
        }

        /// <summary>
        /// Sends the item classification to its insert-or-update procedure; the request must carry
        /// a Dealer with a Company, since both ids are read from them.
        /// </summary>
        public int SaveItemClassification(ItemClassification request)
        {
            DbParam[] dbParams = new DbParam[9];
            dbParams[0] = new DbParam("@Id", request.Id, SqlDbType.Int);
            dbParams[1] = new DbParam("@Code", request.Code, SqlDbType.VarChar);
            dbParams[2] = new DbParam("@Name", request.Name, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar);
            dbParams[4] = new DbParam("@RefCode", request.RefCode, SqlDbType.VarChar);
            dbParams[5] = new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int);
            dbParams[6] = new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int);
            // The creator id doubles as the updater id; UBy is not sent.
            dbParams[7] = new DbParam("@CByorUBy", request.CBy, SqlDbType.Int);
            dbParams[8] = new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar);

            // The return value is whatever Db.Insert yields for this procedure, passed back
            // without interpretation.
            return Db.Insert("usp_mst_item_classification_ins_upd", dbParams, true);
        }

        /// <summary>
        /// Fetches one item classification by id within the given dealer and company; returns null
        /// when the procedure returns no row.
        /// </summary>
        public ItemClassification GetItemClassificationById(int ItemClassificationId, int DealerId, int CompanyId, int UserId)
        {
            DbParam[] dbParams = new DbParam[4];
            dbParams[0] = new DbParam("@mst_item_classification_id", ItemClassificationId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);

            // A null row from GetDataRow is the only not-found signal here; no exception is raised
            // for a missing id.
            var data = Db.GetDataRow("usp_mst_item_classification_get", dbParams);
            ItemClassification itemClassification = null;
            if (data != null)
            {
                itemClassification = FillItemClassification(data);
            }

            return itemClassification;
        }

        /// <summary>
        /// Shared by both list overloads and the by-id lookup, so the three procedures must all
        /// return the columns read here.
        /// </summary>
        private ItemClassification FillItemClassification(DataRow row)
        {
            return new ItemClassification
            {
                Id = Db.ToInteger(row["mst_item_classification_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer = new Dealer
                {
                    Company = new Company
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
        /// Unpaged overload that returns every item classification the procedure yields for the
        /// dealer, company and user. Unlike the paged overload it needs only one table, and it has
        /// no count output.
        /// </summary>
        public IList<ItemClassification> GetItemClassificationList(int dealerId, int companyId, int userId)
        {
            IList<ItemClassification> itemClassificationList = new List<ItemClassification>();

            DbParam[] dbParams = new DbParam[3];
            dbParams[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_mst_item_classification_list", dbParams);

            // One table is enough here; a null dataset or a dataset with no tables gives an empty
            // list.
            if (dataset != null && dataset.Tables.Count > 0)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    itemClassificationList.Add(FillItemClassification(dataRow));
                }
            }

            return itemClassificationList;
        }

        #endregion

        #region Debit Credit Reason

        /// <summary>
        /// Returns one page of debit and credit reasons; the rows come from table 0 and the total
        /// from the count column in table 1.
        /// </summary>
        public IList<DebitCreditReason> GetDebitCreditReasonList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<DebitCreditReason> debitCreditReasonList = new List<DebitCreditReason>();

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_mst_debitcredit_reason_list_paging", dbParams);

            // Stays 0 whenever the two-table shape is not returned.
            recordsCount = 0;
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    debitCreditReasonList.Add(FillDebitCreditReason(dataRow));
                }

                // Only the first row of the second table is consulted for the total.
                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return debitCreditReasonList;
        }

        /// <summary>
        /// Saves a debit or credit reason through its insert-or-update procedure. The request's
        /// Dealer and Dealer.Company must both be set.
        /// </summary>
        public int SaveDebitCreditReason(DebitCreditReason request)
        {
            DbParam[] dbParams = new DbParam[9];
            dbParams[0] = new DbParam("@Id", request.Id, SqlDbType.Int);
            dbParams[1] = new DbParam("@Code", request.Code, SqlDbType.VarChar);
            dbParams[2] = new DbParam("@Name", request.Name, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@ShortName", request.ShortName, SqlDbType.VarChar);
            dbParams[4] = new DbParam("@RefCode", request.RefCode, SqlDbType.VarChar);
            dbParams[5] = new DbParam("@DealerId", request.Dealer.DealerId, SqlDbType.Int);
            dbParams[6] = new DbParam("@CompanyId", request.Dealer.Company.CompanyId, SqlDbType.Int);
            // The creator id is sent for the combined creator-or-updater parameter.
            dbParams[7] = new DbParam("@CByorUBy", request.CBy, SqlDbType.Int);
            dbParams[8] = new DbParam("@IsActive", request.IsActive, SqlDbType.VarChar);

            return Db.Insert("usp_mst_debitcredit_reason_ins_upd", dbParams, true);
        }

        /// <summary>
        /// Returns the reason with the given id for the dealer and company, or null when no row
        /// comes back.
        /// </summary>
        public DebitCreditReason GetDebitCreditReasonById(int DebitCreditReasonId, int DealerId, int CompanyId, int UserId)
        {
            DbParam[] dbParams = new DbParam[4];
            dbParams[0] = new DbParam("@mst_debitcredit_reason_id", DebitCreditReasonId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);

            // The row, when present, is mapped by the same helper the list uses.
            var data = Db.GetDataRow("usp_mst_debitcredit_reason_get", dbParams);
            DebitCreditReason DCReason = null;
            if (data != null)
            {
                DCReason = FillDebitCreditReason(data);
            }

            return DCReason;
        }

        /// <summary>
        /// Builds a DebitCreditReason from one row; the id comes from mst_debitcredit_reason_id and
        /// the owning dealer and company ids are wrapped in new Dealer and Company objects.
        /// </summary>
        private DebitCreditReason FillDebitCreditReason(DataRow row)
        {
            return new DebitCreditReason
            {
                Id = Db.ToInteger(row["mst_debitcredit_reason_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                Dealer = new Dealer
                {
                    Company = new Company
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

        #region Part

        /// <summary>
        /// Returns the full part list for the dealer, company and user, with pricing, tax and stock
        /// settings, without paging. Unlike most lists here it returns null, not an empty list,
        /// when the table is null or has no rows, so callers must check for null.
        /// </summary>
        public IList<Part> GetPartMasterList(int dealerId, int companyId, int userId, bool flag = false)
        {
            // The optional flag is sent as a Bit parameter; false is sent when the caller omits
            // it.
            DbParam[] dbParams = { new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                   new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                                   new DbParam("@adm_user_id", userId, SqlDbType.Int),
                                   new DbParam("@flag", flag, SqlDbType.Bit) };

            var data = Db.GetDataTable("usp_mst_part_master_list", dbParams);
            // Left null and only replaced by a list when at least one row exists.
            IList<Part> partList = null;

            if (data != null && data.Rows.Count > 0)
            {
                partList = new List<Part>();
                foreach (DataRow dataRow in data.Rows)
                {
                    Part part = new Part();
                    part.Id = Db.ToInteger(dataRow["mst_material_id"]);
                    part.Code = Db.ToString(dataRow["code"]);
                    // PartNumber is taken from the name column, while the part code goes into
                    // Code.
                    part.PartNumber = Db.ToString(dataRow["name"]);
                    part.Description = Db.ToString(dataRow["description"]);
                    part.SupplierName = Db.ToString(dataRow["supply_line_name"]);
                    // Convert.ToDecimal throws InvalidCastException on DBNull, so PartTaxAmnt must
                    // never be NULL in this result; the price columns below guard against NULL and
                    // this one does not.
                    part.TaxAmount = Convert.ToDecimal(dataRow["PartTaxAmnt"]);
                    part.TaxName = Db.ToString(dataRow["TaxName"]);
                    part.GroupId = Db.ToInteger(dataRow["group_id"]);
                    // A date that Db.ToString turns into an empty string becomes an empty string;
                    // any other value is parsed and formatted as two-digit day, two-digit month
                    // and four-digit year joined by hyphens.
                    part.IntroDate = Db.ToString(dataRow["intro_date"]) == "" ? "" : Db.ToDateTime(dataRow["intro_date"]).ToString("dd-MM-yyyy");
                    // MOQ is read from the max_order_qty column in this list.
                    part.MOQ = Db.ToInteger(dataRow["max_order_qty"]);
                    part.UOMId = Db.ToInteger(dataRow["uom_id"]);
                    part.SalesDate = Db.ToString(dataRow["sales_date"]) == "" ? "" : Db.ToDateTime(dataRow["sales_date"]).ToString("dd-MM-yyyy");
                    part.MSQ = Db.ToInteger(dataRow["min_stock_qty"]);
                    // The obsolete and non-moving markers are kept as text, exactly as the
                    // procedure returns them.
                    part.isObsalute = Db.ToString(dataRow["is_obsolete"]);
                    part.isNonMoving = Db.ToString(dataRow["is_non_moving"]);
                    part.GSBCategory = Db.ToString(dataRow["material_category"]);
                    // A NULL price is DBNull, whose Convert.ToString is an empty string, so it
                    // becomes 0 instead of making Convert.ToDecimal throw. The same guard is used
                    // for mrp, old_price and gndp.
                    part.NSP = Convert.ToString(dataRow["price"]) == "" ? 0 : Convert.ToDecimal(dataRow["price"]);
                    part.EffectDate = Db.ToString(dataRow["effect_date"]) == "" ? "" : Db.ToDateTime(dataRow["effect_date"]).ToString("dd-MM-yyyy");
                    part.MRP = Convert.ToString(dataRow["mrp"]) == "" ? 0 : Convert.ToDecimal(dataRow["mrp"]);
                    // PSP holds the old price and OldEffectDate its effective date, both from the
                    // old_ columns.
                    part.PSP = Convert.ToString(dataRow["old_price"]) == "" ? 0 : Convert.ToDecimal(dataRow["old_price"]);
                    part.OldEffectDate = Db.ToString(dataRow["old_effect_date"]) == "" ? "" : Db.ToDateTime(dataRow["old_effect_date"]).ToString("dd-MM-yyyy");
                    part.GNDP = Convert.ToString(dataRow["gndp"]) == "" ? 0 : Convert.ToDecimal(dataRow["gndp"]);
                    // Sales and purchase tax ids are kept as strings here.
                    part.SalesTaxId = Db.ToString(dataRow["sale_tax_id"]);
                    part.PurchaseTaxId = Db.ToString(dataRow["purchase_tax_id"]);
                    // Dealer and Company are set through the Part's existing properties rather
                    // than new objects, unlike the Fill helpers above.
                    part.Dealer.DealerId = Db.ToInteger(dataRow["adm_dealer_id"]);
                    part.Dealer.Company.CompanyId = Db.ToInteger(dataRow["adm_company_id"]);                    
                    partList.Add(part);
                }
            }
            return partList;
        }
        /// <summary>
        /// Loads one part with four result tables from usp_mst_part_master_get_2: table 0 is the
        /// part itself, tables 1 and 2 are two tax element lists, and table 3 is the alternate
        /// parts. Returns null when table 0 has no row.
        /// </summary>
        public Part GetPartMasterById(int id, int dealerId, int companyId, int userId)
        {
            DbParam[] dbParams = { new DbParam("@mst_part_id", id, SqlDbType.Int),
                                   new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                   new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                                   new DbParam("@adm_user_id", userId, SqlDbType.Int) };

            var data = Db.GetDataSet("usp_mst_part_master_get_2", dbParams);
            Part part = null;
            // The three lists stay null unless their table has rows, so the part's own properties
            // keep their defaults when a table is empty.
            List<TaxElement> TaxElementList_1 = null;
            List<TaxElement> TaxElementList_2 = null;
            IList<Part> AltPartList = null;
            // Only the first row of table 0 is read, even if the procedure returns more.
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                part = new Part();
                DataRow dataRow = data.Tables[0].Rows[0];
                part.Id = Db.ToInteger(dataRow["mst_material_id"]);
                part.Code = Db.ToString(dataRow["code"]);
                part.PartNumber = Db.ToString(dataRow["name"]);
                part.Description = Db.ToString(dataRow["description"]);
                part.SupplierName = Db.ToString(dataRow["supply_line_name"]);
                part.SupplierId = Db.ToInteger(dataRow["supply_line_id"]);
                part.HsnCode = Db.ToString(dataRow["hsn_code"]);
                part.CGST = Db.ToString(dataRow["cgst"]);
                part.SGST = Db.ToString(dataRow["sgst"]);
                part.IGST = Db.ToString(dataRow["igst"]);
                part.GroupId = Db.ToInteger(dataRow["group_id"]);
                // This method formats dates with slashes, while the list method uses hyphens. In a
                // .NET format string the slash stands for the current culture's date separator, so
                // the output can differ between cultures.
                part.IntroDate = Db.ToString(dataRow["intro_date"]) == "" ? "" : Db.ToDateTime(dataRow["intro_date"]).ToString("dd/MM/yyyy");
                // MOQ here comes from min_order_qty and is read as a decimal.
                part.MOQ = Db.ToDecimal(dataRow["min_order_qty"]);
                part.UOMId = Db.ToInteger(dataRow["uom_id"]);
                part.SalesDate = Db.ToString(dataRow["sales_date"]) == "" ? "" : Db.ToDateTime(dataRow["sales_date"]).ToString("dd/MM/yyyy");
                part.MSQ = Db.ToDecimal(dataRow["min_stock_qty"]);
                part.isObsalute = Db.ToString(dataRow["is_obsolete"]);
                part.isNonMoving = Db.ToString(dataRow["is_non_moving"]);
                part.GSBCategory = Db.ToString(dataRow["material_category"]);
                // A NULL price turns into an empty string and then 0, avoiding the exception
                // Convert.ToDecimal would raise on DBNull.
                part.NSP = Convert.ToString(dataRow["price"])== "" ? 0: Convert.ToDecimal(dataRow["price"]);
                part.EffectDate = Db.ToString(dataRow["effect_date"]) == "" ? "" : Db.ToDateTime(dataRow["effect_date"]).ToString("dd/MM/yyyy");
                part.MRP = Convert.ToString(dataRow["mrp"]) == "" ? 0 : Convert.ToDecimal(dataRow["mrp"]);
                part.PSP = Convert.ToString(dataRow["old_price"]) == "" ? 0 : Convert.ToDecimal(dataRow["old_price"]);
                part.OldEffectDate = Db.ToString(dataRow["old_effect_date"]) == "" ? "" : Db.ToDateTime(dataRow["old_effect_date"]).ToString("dd/MM/yyyy");
                part.GNDP = Convert.ToString(dataRow["gndp"]) == "" ? 0 : Convert.ToDecimal(dataRow["gndp"]);
                part.SalesTaxId = Db.ToString(dataRow["sale_tax_id"]);
                part.PurchaseTaxId = Db.ToString(dataRow["purchase_tax_id"]);
                part.Dealer.DealerId = Db.ToInteger(dataRow["adm_dealer_id"]);
                part.Dealer.Company.CompanyId = Db.ToInteger(dataRow["adm_company_id"]);
                // The reorder, buffer and ration quantities come only from this detail procedure,
                // not from the list.
                part.RoqQty = Db.ToDecimal(dataRow["roq_qty"]);
                part.RolQty = Db.ToDecimal(dataRow["rol_qty"]);
                part.BfrQty = Db.ToDecimal(dataRow["bfr_qty"]);
                part.RationQty = Db.ToDecimal(dataRow["ration_qty"]);
                part.BinLocation = Db.ToString(dataRow["bin_location"]);
                part.BinCardNo = Db.ToString(dataRow["bin_card_no"]);
                // MinStockQty and MaxStockQty are read from the rmin_stock_qty and rmax_order_qty
                // columns, separate from MSQ above.
                part.MinStockQty = Db.ToDecimal(dataRow["rmin_stock_qty"]);
                part.MaxStockQty = Db.ToDecimal(dataRow["rmax_order_qty"]);
                // IsActive is read here so the edit form can show the part's active state.
                part.IsActive = Db.ToChar(dataRow["is_active"]);
            }
            // Table 1 holds the first tax element list: each row gives an element id and its
            // pa_value.
            if (data != null && data.Tables.Count > 1 && data.Tables[1].Rows.Count > 0)
            {
                TaxElementList_1 = new List<TaxElement>();
                foreach (DataRow dataRow in data.Tables[1].Rows)
                {
                    TaxElement taxElement = new TaxElement();
                    taxElement.Id = Db.ToInteger(dataRow["tax_element_id"]);
                    // The value is kept as text, unchanged from the database, with no default for
                    // an empty value.
                    taxElement.Value = Db.ToString(dataRow["pa_value"]);
                    TaxElementList_1.Add(taxElement);
                }
            }
            // Table 2 has the same two columns as table 1 and fills the second tax element list.
            if (data != null && data.Tables.Count > 2 && data.Tables[2].Rows.Count > 0)
            {
                TaxElementList_2 = new List<TaxElement>();
                foreach (DataRow dataRow in data.Tables[2].Rows)
                {
                    TaxElement taxElement = new TaxElement();
                    taxElement.Id = Db.ToInteger(dataRow["tax_element_id"]);
                    taxElement.Value = Db.ToString(dataRow["pa_value"]);
                    TaxElementList_2.Add(taxElement);
                }
            }
            // Table 3 lists alternate parts with just id, code, name and description; unlike the
            // main part, the name column goes into Name here, not PartNumber.
            if (data != null && data.Tables.Count > 3 && data.Tables[3].Rows.Count > 0)
            {
                AltPartList = new List<Part>();
                foreach (DataRow dataRow in data.Tables[3].Rows)
                {
                    Part alpart = new Part();
                    alpart.Id = Db.ToInteger(dataRow["mst_material_id"]);
                    alpart.Code = Db.ToString(dataRow["code"]);
                    alpart.Name = Db.ToString(dataRow["name"]);
                    alpart.Description = Db.ToString(dataRow["description"]);                    
                    AltPartList.Add(alpart);
                }
            }
            // Each list is attached only when it holds at least one element, which is always true
            // once it has been created, since it is only created for tables with rows.
            if (TaxElementList_1 != null && TaxElementList_1.Any())
            {
                part.TaxElementList_1 = TaxElementList_1;
            }
            if (TaxElementList_2 != null && TaxElementList_2.Any())
            {
                part.TaxElementList_2 = TaxElementList_2;
            }
            if (AltPartList != null && AltPartList.Any())
            {
                part.AltPartList = AltPartList;
            }
            // Null when table 0 was empty; otherwise the part with whichever of the three lists
            // were found.
            return part;
        }
        #endregion

        #region Part List

        public IList<Part> GetPartMasterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount, int hpId = 0)
        {
            IList<Part> partList = new List<Part>();

            DbParam[] dbParams = new DbParam[7];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            // Seven parameters, so the array above was sized 7 for this extra slot.
            dbParams[6] = new DbParam("@hp_id", hpId, SqlDbType.Int);
            var dataset = Db.GetDataSet("usp_mst_part_master_list_paging", dbParams);

            recordsCount = 0;
            // Without a second table neither the rows nor the count are read.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    // FillPartMaster reads a fixed column set plus an optional dealer_code, which
                    // it may skip.
                    partList.Add(FillPartMaster(dataRow));
                }

                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return partList;
        }

        public IList<Part> GetAlternatePartsList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Part> partList = new List<Part>();

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            // The procedure receives the filter under the supply line parameter name.
            dbParams[2] = new DbParam("@supply_line_id", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_mst_alternate_part_master_list_paging", dbParams);

            recordsCount = 0;
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    // Rows are mapped by FillPartMaster, so this procedure must return every
                    // column that helper reads except dealer_code, which it tolerates missing.
                    partList.Add(FillPartMaster(dataRow));
                }

                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return partList;
        }

        /// <summary>
        /// Returns all influencer classifications for the dealer, company and user; an empty list
        /// when there is no table or no row.
        /// </summary>
        public IList<InfluencerClassification> GetInfluencerClassificationList(int dealerId, int companyId, int userId)
        {
            IList<InfluencerClassification> influencerClassificationList = new List<InfluencerClassification>();

            DbParam[] dbParams = new DbParam[3];
            dbParams[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_mst_influencer_classification_list", dbParams);

            // Checks the dataset, its table collection, the table count and the row count in turn,
            // so each step is safe to evaluate only when the previous one passed.
            if (dataset != null && dataset.Tables != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    var influencerClassification = new InfluencerClassification();
                    influencerClassification.Id = Db.ToInteger(dataRow["mst_influencer_classification_id"]);
                    influencerClassification.Code = Db.ToString(dataRow["code"]);
                    influencerClassification.Name = Db.ToString(dataRow["name"]);
                    influencerClassification.ShortName = Db.ToString(dataRow["short_name"]);
                    influencerClassification.RefCode = Db.ToString(dataRow["ref_code"]);
                    // Dealer and Company are reached through the object's existing properties, so
                    // the InfluencerClassification must already hold both.
                    influencerClassification.Dealer.Company.CompanyId = Db.ToInteger(dataRow["adm_company_id"]);
                    influencerClassification.Dealer.DealerId = Db.ToInteger(dataRow["adm_dealer_id"]);
                    influencerClassification.CBy = Db.ToInteger(dataRow["c_by"]);
                    influencerClassification.CTime = Db.ToDateTime(dataRow["c_time"]);
                    influencerClassification.IsActive = Db.ToChar(dataRow["is_active"]);
                    influencerClassification.UBy = Db.ToInteger(dataRow["u_by"]);
                    influencerClassification.UTime = Db.ToDateTime(dataRow["u_time"]);
                    influencerClassificationList.Add(influencerClassification);
                }
            }

            return influencerClassificationList;
        }

        #endregion Part List        
        #region UOM

        /// <summary>
        /// Returns the unit-of-measure reference entries for the dealer, company and user as
        /// ReferenceList objects.
        /// </summary>
        public IList<ReferenceList> GetUOMList(int dealerId, int companyId, int userId)
        {
            IList<ReferenceList> UOMList = new List<ReferenceList>();

            DbParam[] dbParams = new DbParam[3];
            dbParams[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_mst_unit_of_measurement_list", dbParams);

            if (dataset != null && dataset.Tables != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    var UOM = new ReferenceList();
                    // The id comes from the generic adm_reference_list_id column, and the Name
                    // below is filled from the description column, not from a name column.
                    UOM.Id = Db.ToInteger(dataRow["adm_reference_list_id"]);
                    UOM.Code = Db.ToString(dataRow["code"]);
                    UOM.Name = Db.ToString(dataRow["description"]);
                    UOM.ShortName = Db.ToString(dataRow["short_name"]);
                    UOM.Dealer.Company.CompanyId = Db.ToInteger(dataRow["adm_company_id"]);
                    UOM.Dealer.DealerId = Db.ToInteger(dataRow["adm_dealer_id"]);
                    UOM.CBy = Db.ToInteger(dataRow["c_by"]);
                    UOM.CTime = Db.ToDateTime(dataRow["c_time"]);
                    UOM.IsActive = Db.ToChar(dataRow["is_active"]);
                    UOM.UBy = Db.ToInteger(dataRow["u_by"]);
                    UOM.UTime = Db.ToDateTime(dataRow["u_time"]);
                    UOMList.Add(UOM);
                }
            }

            return UOMList;
        }

        #endregion

        #region Sales Tax Elements List

        /// <summary>
        /// Returns the sales tax elements for the dealer, company and user; an empty list when the
        /// procedure returns no rows.
        /// </summary>
        public IList<TaxElement> GetTaxElementsList(int dealerId, int companyId, int userId)
        {
            IList<TaxElement> SalesTE = new List<TaxElement>();

            DbParam[] dbParams = new DbParam[3];
            dbParams[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_mst_sales_tax_elements_list", dbParams);

            if (dataset != null && dataset.Tables != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    var te = new TaxElement();
                    // Elements here are keyed by mst_tax_element_id, while the part and tax detail
                    // methods read tax_element_id.
                    te.Id = Db.ToInteger(dataRow["mst_tax_element_id"]);
                    te.Code = Db.ToString(dataRow["code"]);
                    te.Name = Db.ToString(dataRow["name"]);
                    te.ShortName = Db.ToString(dataRow["short_name"]);
                    te.Dealer.Company.CompanyId = Db.ToInteger(dataRow["adm_company_id"]);
                    te.Dealer.DealerId = Db.ToInteger(dataRow["adm_dealer_id"]);
                    te.CBy = Db.ToInteger(dataRow["c_by"]);
                    te.CTime = Db.ToDateTime(dataRow["c_time"]);
                    te.IsActive = Db.ToChar(dataRow["is_active"]);
                    te.UBy = Db.ToInteger(dataRow["u_by"]);
                    te.UTime = Db.ToDateTime(dataRow["u_time"]);
                    SalesTE.Add(te);
                }
            }

            return SalesTE;
        }

        #endregion

        #region Tax

        /// <summary>
        /// Paged list of tax masters. Despite the procedure name lacking a paging suffix, it is
        /// expected to return two tables: the rows and then a count.
        /// </summary>
        public IList<TaxMaster> GetTaxList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<TaxMaster> SalesTax = new List<TaxMaster>();

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            
            var dataset = Db.GetDataSet("usp_mst_sales_tax_list", dbParams);

            recordsCount = 0;
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    var te = new TaxMaster();
                    te.Id = Db.ToInteger(dataRow["mst_tax_id"]);
                    // Module is kept as text from tax_module_id; GetTaxDataList reads the same
                    // column as an integer into ModuleId.
                    te.Module = Db.ToString(dataRow["tax_module_id"]);
                    te.Code = Db.ToString(dataRow["code"]);
                    te.Name = Db.ToString(dataRow["name"]);
                    te.ShortName = Db.ToString(dataRow["short_name"]);
                    te.Dealer.Company.CompanyId = Db.ToInteger(dataRow["adm_company_id"]);
                    te.Dealer.DealerId = Db.ToInteger(dataRow["adm_dealer_id"]);
                    te.CBy = Db.ToInteger(dataRow["c_by"]);
                    te.CTime = Db.ToDateTime(dataRow["c_time"]);
                    te.IsActive = Db.ToChar(dataRow["is_active"]);
                    te.UBy = Db.ToInteger(dataRow["u_by"]);
                    te.UTime = Db.ToDateTime(dataRow["u_time"]);
                    SalesTax.Add(te);
                }

                // The total is read from the first row of the second table.
                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return SalesTax;
        }

        /// <summary>
        /// Returns the elements and values that make up one tax, identified by TaxId, for the given
        /// dealer and company.
        /// </summary>
        public IList<TaxElement> GetTaxDataList(int TaxId, int dealerId, int companyId, int userId)
        {
            IList<TaxElement> SalesTE = new List<TaxElement>();

            DbParam[] dbParams = new DbParam[4];
            dbParams[0] = new DbParam("@adm_tax_id", TaxId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_mst_tax_elements_list", dbParams);

            if (dataset != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    var te = new TaxElement();
                    te.Id = Db.ToInteger(dataRow["tax_element_id"]);
                    te.ModuleId = Db.ToInteger(dataRow["tax_module_id"]);
                    // An empty value becomes the text "0.00", so callers always receive a
                    // number-like string; for example a NULL pa_value yields "0.00" and a value of
                    // 9 yields "9" as returned.
                    te.Value = (Db.ToString(dataRow["pa_value"]) == "") ? "0.00" : Db.ToString(dataRow["pa_value"]);
                    SalesTE.Add(te);
                }
            }

            return SalesTE;
        }
        #endregion

        #region Part List
        /// <summary>
        /// Maps one part row for the paged part lists. It reads the audit fields, the can_delete
        /// and can_edit permissions, MRP, supplier name and the hours-prevent flag, then tries
        /// dealer_code.
        /// </summary>
        private Part FillPartMaster(DataRow row)
        {
            var part = new Part();
            part.Id = Db.ToInteger(row["mst_material_id"]);
            part.Code = Db.ToString(row["code"]);
            part.Name = Db.ToString(row["name"]);
            part.Description = Db.ToString(row["description"]);
            part.ShortName = Db.ToString(row["short_name"]);
            part.RefCode = Db.ToString(row["ref_code"]);
            part.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
            part.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
            part.CBy = Db.ToInteger(row["c_by"]);
            part.CTime = Db.ToDateTime(row["c_time"]);
            part.IsActive = Db.ToChar(row["is_active"]);
            part.UBy = Db.ToInteger(row["u_by"]);
            part.UTime = Db.ToDateTime(row["u_time"]);
            part.CanDelete = Db.ToInteger(row["can_delete"]);
            part.CanEdit = Db.ToInteger(row["can_edit"]);
            // When mrp is NULL, the string "0.00" is handed to Db.ToDecimal instead of the DBNull
            // value.
            part.MRP = Db.ToDecimal(Convert.ToString(row["mrp"]) == "" ? "0.00" : row["mrp"]);
             part.SupplierName = Db.ToString(row["supplier_name"]);
            // is_hours_prevent_part is read as an integer and must be present in every procedure
            // that uses this helper.
            part.IsHoursPreventPart = Db.ToInteger(row["is_hours_prevent_part"]);
            // Reading a column the table does not have throws ArgumentException, so this catch
            // leaves DealerCode unset when a procedure's result has no dealer_code column, letting
            // one mapper serve results with and without it.
            try
            {
                part.DealerCode = Db.ToString(row["dealer_code"]);
            }
            catch(Exception)
            {
                //do nothing
            }
            
            return part;
        }
        /// <summary>
        /// Saves a part and its alternate-part links in one call to usp_mst_part_master_ins_upd_2.
        /// Numeric fields arrive as strings from the form and empty ones are replaced with zero
        /// text; nullable dates become DBNull when absent. AltPartids must not be null, because
        /// TrimEnd is called on it first.
        /// </summary>
        public int SavePartMaster(int Id, string SupplierId, string PartNo, string HSNNo, string Desc, string GroupId, DateTime? IntroDate, string MOQ, string UOM, DateTime? SalesDate, string MSQ, string ObsaluteVal, string NonMovingVal, string GSBCategoryVal, string NSP, DateTime? NSPDate, string MRP, string PSP, DateTime? PSPDate, string GNDP, string SaleTaxId, string PurchaseTaxId, string MinStock, string MaxStock, string BDTQty, string ROLQty, string RationQty, string BinLocation, string BinCardNo, string ROQQty, int DealerId, int CompanyId, int UsrId, string AltPartids, string Is_active)
        {
            // Removes trailing commas only, so "12,15," becomes "12,15" and "12,,," becomes "12";
            // commas inside the list are kept.
            AltPartids = AltPartids.TrimEnd(new char[] { ',' });
            // 35 slots for 35 parameters, numbered 0 to 34 below; the numbers are positions in
            // this array, not the order the procedure declares them.
            DbParam[] dbParams = new DbParam[35];
            dbParams[0] = new DbParam("@mst_part_id", Id, SqlDbType.Int);
            // SupplierId is a string but declared as Int; the text is handed on as is.
            dbParams[1] = new DbParam("@supplierId", SupplierId, SqlDbType.Int);
            dbParams[2] = new DbParam("@partnumber", PartNo, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@groupid", GroupId, SqlDbType.Int);
            // A missing date is sent as DBNull.Value; the value is boxed so both branches of the
            // conditional share the object type.
            dbParams[4] = new DbParam("@introdate", IntroDate.HasValue ? (object)IntroDate.Value : DBNull.Value, SqlDbType.DateTime);
            // An empty MOQ is sent as "0"; a non-empty value is passed through as text with Int
            // type.
            dbParams[5] = new DbParam("@moq", (MOQ == "" ? "0" : MOQ), SqlDbType.Int);
            dbParams[6] = new DbParam("@uom", (UOM == "" ? "0" : UOM), SqlDbType.Int);
            dbParams[7] = new DbParam("@salesdate", SalesDate.HasValue ? (object)SalesDate.Value : DBNull.Value, SqlDbType.DateTime);
            dbParams[8] = new DbParam("@msq", (MSQ == "" ? "0" : MSQ), SqlDbType.Int);
            dbParams[9] = new DbParam("@obsaluteval", ObsaluteVal, SqlDbType.VarChar);
            dbParams[10] = new DbParam("@nonmovingval", NonMovingVal, SqlDbType.VarChar);
            dbParams[11] = new DbParam("@gsbcategoryval", GSBCategoryVal, SqlDbType.VarChar);
            // Price fields use "0.00" for empty input; the string goes to a Decimal parameter
            // without conversion here.
            dbParams[12] = new DbParam("@nsp", (NSP == "" ? "0.00" : NSP), SqlDbType.Decimal);
            dbParams[13] = new DbParam("@nspdate", NSPDate.HasValue ? (object)NSPDate.Value : DBNull.Value, SqlDbType.DateTime);
            dbParams[14] = new DbParam("@mrp", (MRP == "" ? "0.00" : MRP), SqlDbType.Decimal);
            dbParams[15] = new DbParam("@psp", (PSP == "" ? "0.00" : PSP), SqlDbType.Decimal);
            dbParams[16] = new DbParam("@pspdate", PSPDate.HasValue ? (object)PSPDate.Value : DBNull.Value, SqlDbType.DateTime);
            dbParams[17] = new DbParam("@gndp", (GNDP == "" ? "0.00" : GNDP), SqlDbType.Decimal);
            dbParams[18] = new DbParam("@salestaxid", SaleTaxId, SqlDbType.Int);
            dbParams[19] = new DbParam("@purchasetaxid", PurchaseTaxId, SqlDbType.Int);
            // Minimum and maximum stock use "0" for empty input and are declared Decimal.
            dbParams[20] = new DbParam("@minstock", (MinStock == "" ? "0" : MinStock), SqlDbType.Decimal);
            dbParams[21] = new DbParam("@maxstock", (MaxStock == "" ? "0" : MaxStock), SqlDbType.Decimal);
            dbParams[22] = new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int);
            dbParams[23] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);
            // The user id is sent as @c_by whether the part is being created or updated.
            dbParams[24] = new DbParam("@c_by", UsrId, SqlDbType.Int);
            dbParams[25] = new DbParam("@desc", Desc, SqlDbType.VarChar);
            // The trimmed comma-separated alternate part ids go to the procedure as one VarChar
            // value.
            dbParams[26] = new DbParam("@altpartids", AltPartids, SqlDbType.VarChar);
            // These four quantities are converted in C# with Convert.ToDecimal, which throws
            // FormatException on non-numeric text such as "abc", before any database call is made.
            dbParams[27] = new DbParam("@bdtqty", Convert.ToDecimal(BDTQty == "" ? "0" : BDTQty), SqlDbType.Decimal);
            dbParams[28] = new DbParam("@rolqty", Convert.ToDecimal(ROLQty == "" ? "0" : ROLQty), SqlDbType.Decimal);
            dbParams[29] = new DbParam("@rationqty", Convert.ToDecimal(RationQty == "" ? "0" : RationQty), SqlDbType.Decimal);
            dbParams[30] = new DbParam("@binlocation", BinLocation, SqlDbType.VarChar);
            dbParams[31] = new DbParam("@bincardno", BinCardNo, SqlDbType.VarChar);
            dbParams[32] = new DbParam("@roqqty", Convert.ToDecimal(ROQQty == "" ? "0" : ROQQty), SqlDbType.Decimal);
            dbParams[33] = new DbParam("@hsnno", HSNNo, SqlDbType.VarChar);
            // Is_active is passed through as text.
            dbParams[34] = new DbParam("@is_active", Is_active, SqlDbType.VarChar);
            // Returns Db.Insert's result for the part procedure unchanged.
            return Db.Insert("usp_mst_part_master_ins_upd_2", dbParams, true);
        }

        /// <summary>
        /// Paged part search for a branch, including current stock, prices and tax. The optional
        /// in_stock, only_zalbevan and supply_line_id arguments narrow the search and all default
        /// to 0.
        /// </summary>
        public IList<PartList> GetPartsList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId,int branchId, out int recordsCount, int in_stock = 0, int only_zalbevan = 0, int supply_line_id = 0)
        {
            IList<PartList> partList = new List<PartList>();

            // Ten parameters; the three optional filters fill the last three slots.
            DbParam[] dbParams = new DbParam[10];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            dbParams[6] = new DbParam("@branch_id", branchId, SqlDbType.Int);
            dbParams[7] = new DbParam("@in_stock", in_stock, SqlDbType.Int);
            dbParams[8] = new DbParam("@only_zalbevan", only_zalbevan, SqlDbType.Int);
            dbParams[9] = new DbParam("@supply_line_id", supply_line_id, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_spr_parts_list_paging", dbParams);

            recordsCount = 0;
            // Both the rows and the count are skipped unless the procedure returns at least two
            // tables.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    var PartM = new PartList();
                    // These reads use Convert directly, which throws on DBNull for the integer and
                    // decimal fields, so the procedure must return non-NULL values for them.
                    PartM.PartId = Convert.ToInt32(dataRow["mst_material_id"]);
                    PartM.Code = Convert.ToString(dataRow["code"]);
                    PartM.Name = Convert.ToString(dataRow["name"]);
                    PartM.PDescription = Convert.ToString(dataRow["description"]);
                    PartM.SupName = Convert.ToString(dataRow["supply_name"]);
                    PartM.HSNCode = Convert.ToString(dataRow["hsn_code"]);
                    PartM.Tax = Convert.ToDecimal(dataRow["tax_percent"]);
                    PartM.CrntStock = Convert.ToInt32(dataRow["stock_units"]);
                    PartM.BInCardNo = Convert.ToString(dataRow["bin_no"]);
                    PartM.BInLocation = Convert.ToString(dataRow["bin_location"]);
                    PartM.GNDP = Convert.ToDecimal(dataRow["gndp"]);
                    PartM.MRP = Convert.ToDecimal(dataRow["mrp"]);
                    PartM.SellingPrice = Convert.ToDecimal(dataRow["sellingprice"]);
                    // The display text is the decimal followed by a percent sign; for a tax of
                    // 18.5 it is "18.5%" in a culture that uses a dot, with the decimal's own
                    // scale kept.
                    PartM.TaxValue = PartM.Tax.ToString() + "%";
                    // Only the minimum order quantity is read here; the FM variant also reads the
                    // maximum.
                    PartM.MinOrdQty = Convert.ToInt32(dataRow["min_order_qty"]);
                    PartM.TaxId = Convert.ToInt32(dataRow["Tax_id"]);
                    PartM.TaxName = Convert.ToString(dataRow["tax_name"]);
                    PartM.ROLQty = Convert.ToDecimal(dataRow["rol_qty"]);
                    partList.Add(PartM);
                }

                // The total is taken from the first row of the second table.
                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return partList;
        }

        /// <summary>
        /// Same inputs as GetPartsList but calls the _fm procedure, and additionally reads
        /// max_order_qty into MaxOrdQty.
        /// </summary>
        public IList<PartList> GetFMPartsList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount, int in_stock = 0, int only_zalbevan = 0, int supply_line_id = 0)
        {
            IList<PartList> partList = new List<PartList>();

            DbParam[] dbParams = new DbParam[10];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            dbParams[6] = new DbParam("@branch_id", branchId, SqlDbType.Int);
            dbParams[7] = new DbParam("@in_stock", in_stock, SqlDbType.Int);
            dbParams[8] = new DbParam("@only_zalbevan", only_zalbevan, SqlDbType.Int);
            dbParams[9] = new DbParam("@supply_line_id", supply_line_id, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_spr_parts_list_paging_fm", dbParams);

            recordsCount = 0;
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    var PartM = new PartList();
                    PartM.PartId = Convert.ToInt32(dataRow["mst_material_id"]);
                    PartM.Code = Convert.ToString(dataRow["code"]);
                    PartM.Name = Convert.ToString(dataRow["name"]);
                    PartM.PDescription = Convert.ToString(dataRow["description"]);
                    PartM.SupName = Convert.ToString(dataRow["supply_name"]);
                    PartM.HSNCode = Convert.ToString(dataRow["hsn_code"]);
                    PartM.Tax = Convert.ToDecimal(dataRow["tax_percent"]);
                    PartM.CrntStock = Convert.ToInt32(dataRow["stock_units"]);
                    PartM.BInCardNo = Convert.ToString(dataRow["bin_no"]);
                    PartM.BInLocation = Convert.ToString(dataRow["bin_location"]);
                    PartM.GNDP = Convert.ToDecimal(dataRow["gndp"]);
                    PartM.MRP = Convert.ToDecimal(dataRow["mrp"]);
                    PartM.SellingPrice = Convert.ToDecimal(dataRow["sellingprice"]);
                    // Built from the decimal just read, so the text matches Tax exactly, for
                    // example "12%" for 12.
                    PartM.TaxValue = PartM.Tax.ToString() + "%";
                    PartM.MinOrdQty = Convert.ToInt32(dataRow["min_order_qty"]);
                    // max_order_qty must be non-NULL in this result because Convert.ToInt32 throws
                    // on DBNull.
                    PartM.MaxOrdQty = Convert.ToInt32(dataRow["max_order_qty"]);
                    PartM.TaxId = Convert.ToInt32(dataRow["Tax_id"]);
                    PartM.TaxName = Convert.ToString(dataRow["tax_name"]);
                    PartM.ROLQty = Convert.ToDecimal(dataRow["rol_qty"]);
                    partList.Add(PartM);
                }

                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return partList;
        }

        /// <summary>
        /// Paged list of cart entries for the user's branch, returned as PartList objects.
        /// </summary>
        public IList<PartList> GetECartList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount)
        {
            IList<PartList> partList = new List<PartList>();

            DbParam[] dbParams = new DbParam[7];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            dbParams[6] = new DbParam("@branch_id", branchId, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_spr_ecart_list_paging", dbParams);

            recordsCount = 0;
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    var PartM = new PartList();
                    PartM.PartId = Convert.ToInt32(dataRow["mst_material_id"]);
                    PartM.Code = Convert.ToString(dataRow["code"]);
                    PartM.Name = Convert.ToString(dataRow["name"]);
                    PartM.PDescription = Convert.ToString(dataRow["description"]);
                    PartM.SupName = Convert.ToString(dataRow["supply_name"]);
                    PartM.HSNCode = Convert.ToString(dataRow["hsn_code"]);
                    // Tax and TaxValue are read from columns named Tax and TaxValue here, not
                    // tax_percent as in the part lists.
                    PartM.Tax = Convert.ToDecimal(dataRow["Tax"]);
                    PartM.GNDP = Convert.ToDecimal(dataRow["gndp"]);
                    // TaxValue comes from its own column rather than from Tax, and a percent sign
                    // is appended.
                    PartM.TaxValue = Convert.ToString(dataRow["TaxValue"]) + "%";
                    // MinOrdQty carries the cart quantity from the qty column, not a minimum order
                    // quantity.
                    PartM.MinOrdQty = Convert.ToInt32(dataRow["qty"]);
                    partList.Add(PartM);
                }

                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return partList;
        }

        /// <summary>
        /// Paged list of suppliers mapped through FillSupplyLine. ExcludeZalbevan defaults to 0 and
        /// is sent as an Int flag.
        /// </summary>
        public IList<SupplyLine> GetSupplierList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount,int ExcludeZalbevan = 0)
        {
            IList<SupplyLine> supplierList = new List<SupplyLine>();

            DbParam[] dbParams = new DbParam[7];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            dbParams[6] = new DbParam("@exclude_zalbevan", ExcludeZalbevan, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_mst_supplier_part_list_paging", dbParams);

            recordsCount = 0;
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    // Each row must carry the supply line columns FillSupplyLine reads, including
                    // target and margin_percentage.
                    supplierList.Add(FillSupplyLine(dataRow));
                }

                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return supplierList;
        }

        /// <summary>
        /// Returns the spare part rows used for a download: part number, description, MRP, HSN
        /// code, GST rate and NDP.
        /// </summary>
        public IList<M_DownlaodSparPart> DownlaodSparPart(int dealerId, int companyId, int userId)
        {
            List<M_DownlaodSparPart> supplierBranchVendorsList = new List<M_DownlaodSparPart>();

            DbParam[] dbParams =
            {
          new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                                   new DbParam("@company_id", companyId, SqlDbType.Int),
                                   new DbParam("@user_id", userId, SqlDbType.Int),
            };

            var supspartdataset = Db.GetDataSet("usp_mst_spar_part_master_downlaod", dbParams);
            // At least one table is needed; the method then reads every row of the first.
            if (supspartdataset.Tables.Count >= 1)
            {
                foreach (DataRow dataRow in supspartdataset.Tables[0].Rows)
                {
                    M_DownlaodSparPart itemObj = new M_DownlaodSparPart();
                    itemObj.PartNumber = Db.ToString(dataRow["PartNumber"]);
                    itemObj.Description = Db.ToString(dataRow["Description"]);
                    // MRP, GST rate and NDP are converted with Db.ToDecimal.
                    itemObj.MRP = Db.ToDecimal(dataRow["MRP"]);
                    itemObj.HsnCode = Db.ToString(dataRow["HsnCode"]);
                    itemObj.GSTRates = Db.ToDecimal(dataRow["GSTRates"]);
                    itemObj.NDP = Db.ToDecimal(dataRow["NDP"]);
                    supplierBranchVendorsList.Add(itemObj);
                }
            }
            // An empty list is returned when the table has no rows.
            return supplierBranchVendorsList;
        }

        /// <summary>
        /// Returns every supplier, branch or vendor record for the dealer and company, fully mapped
        /// with address, contact, tax numbers, location ids and audit fields. An empty list is
        /// returned when no rows come back.
        /// </summary>
        public IList<SupplierBranchVendor> GetSupplierBranchVendorList(int dealerId, int companyId, bool flag = false)
        {
            DbParam[] dbParams = { new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                   new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                                   new DbParam("@flag", false, SqlDbType.Bit) };

            // The result is read as a single table.
            var data = Db.GetDataTable("usp_mst_supplier_branch_vendor_list", dbParams);

            IList<SupplierBranchVendor> supplierBranchVendorsList = new List<SupplierBranchVendor>();
            if (data != null && data.Rows.Count > 0)
            {
                foreach (DataRow dataRow in data.Rows)
                {
                    var supplierBranchVendor = new SupplierBranchVendor();
                    supplierBranchVendor.Id = Db.ToInteger(dataRow["mst_supplier_branch_vendor_id"]);
                    supplierBranchVendor.GlCode = Db.ToString(dataRow["gl_code"]);
                    supplierBranchVendor.Code = Db.ToString(dataRow["code"]);
                    supplierBranchVendor.Title = Db.ToString(dataRow["title"]);
                    supplierBranchVendor.Name = Db.ToString(dataRow["name"]);
                    supplierBranchVendor.Address1 = Db.ToString(dataRow["address1"]);
                    supplierBranchVendor.Address2 = Db.ToString(dataRow["address2"]);
                    supplierBranchVendor.Address3 = Db.ToString(dataRow["address3"]);
                    supplierBranchVendor.Place = Db.ToString(dataRow["place"]);
                    supplierBranchVendor.PinCode = Db.ToString(dataRow["pincode"]);
                    supplierBranchVendor.LstNo = Db.ToString(dataRow["lst_no"]);
                    supplierBranchVendor.CstNo = Db.ToString(dataRow["cst_no"]);
                    supplierBranchVendor.Phone1 = Db.ToString(dataRow["phone_1"]);
                    supplierBranchVendor.Phone2 = Db.ToString(dataRow["phone_2"]);
                    supplierBranchVendor.Mobile = Db.ToString(dataRow["mobile"]);
                    supplierBranchVendor.Fax = Db.ToString(dataRow["fax"]);
                    supplierBranchVendor.Email = Db.ToString(dataRow["email"]);
                    supplierBranchVendor.Person = Db.ToString(dataRow["person"]);
                    supplierBranchVendor.Designation = Db.ToString(dataRow["designation"]);
                    supplierBranchVendor.BranchType = Db.ToString(dataRow["branch_type"]);
                    supplierBranchVendor.VendorType = Db.ToString(dataRow["vendor_type"]);
                    supplierBranchVendor.OthDealerCode = Db.ToString(dataRow["oth_dealer_code"]);
                    // The location ids are integers from the mst_ columns; the text place comes
                    // from the place column.
                    supplierBranchVendor.VillageId = Db.ToInteger(dataRow["mst_village_id"]);
                    supplierBranchVendor.CityId = Db.ToInteger(dataRow["mst_city_id"]);
                    supplierBranchVendor.DistrictId = Db.ToInteger(dataRow["mst_district_id"]);
                    supplierBranchVendor.StateId = Db.ToInteger(dataRow["mst_state_id"]);
                    supplierBranchVendor.Dealer.DealerId = Db.ToInteger(dataRow["adm_dealer_id"]);
                    supplierBranchVendor.Dealer.Company.CompanyId = Db.ToInteger(dataRow["adm_company_id"]);
                    supplierBranchVendor.CBy = Db.ToInteger(dataRow["c_by"]);
                    supplierBranchVendor.CTime = Db.ToDateTime(dataRow["c_time"]);
                    supplierBranchVendor.IsActive = Db.ToChar(dataRow["is_active"]);
                    supplierBranchVendor.UBy = Db.ToInteger(dataRow["u_by"]);
                    supplierBranchVendor.UTime = Db.ToDateTime(dataRow["u_time"]);
                    supplierBranchVendorsList.Add(supplierBranchVendor);
                }
            }
            return supplierBranchVendorsList;
        }

        /// <summary>
        /// Loads one supplier, branch or vendor record by id. It never returns null: when no row
        /// comes back, a new SupplierBranchVendor with default values is returned, so callers
        /// cannot tell not-found from a record with default fields except by its Id.
        /// </summary>
        public SupplierBranchVendor GetSupplierBranchVendorById(int id, int dealerId, int companyId)
        {
            DbParam[] dbParams = { new DbParam("@mst_supplier_branch_vendor_id", id, SqlDbType.Int),
                                   new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                   new DbParam("@adm_company_id", companyId, SqlDbType.Int) };

            var data = Db.GetDataRow("usp_mst_supplier_branch_vendor_get", dbParams);
            // Created before the lookup so the method has an object to return on both paths.
            var supplierBranchVendor = new SupplierBranchVendor();

            if (data != null)
            {
                supplierBranchVendor.Id = Db.ToInteger(data["mst_supplier_branch_vendor_id"]);
                supplierBranchVendor.GlCode = Db.ToString(data["gl_code"]);
                supplierBranchVendor.Code = Db.ToString(data["code"]);
                supplierBranchVendor.Title = Db.ToString(data["title"]);
                supplierBranchVendor.Name = Db.ToString(data["name"]);
                supplierBranchVendor.Address1 = Db.ToString(data["address1"]);
                supplierBranchVendor.Address2 = Db.ToString(data["address2"]);
                supplierBranchVendor.Address3 = Db.ToString(data["address3"]);
                supplierBranchVendor.Place = Db.ToString(data["place"]);
                supplierBranchVendor.PinCode = Db.ToString(data["pincode"]);
                supplierBranchVendor.LstNo = Db.ToString(data["lst_no"]);
                supplierBranchVendor.CstNo = Db.ToString(data["cst_no"]);
                supplierBranchVendor.Phone1 = Db.ToString(data["phone_1"]);
                supplierBranchVendor.Phone2 = Db.ToString(data["phone_2"]);
                supplierBranchVendor.Mobile = Db.ToString(data["mobile"]);
                supplierBranchVendor.Fax = Db.ToString(data["fax"]);
                supplierBranchVendor.Email = Db.ToString(data["email"]);
                supplierBranchVendor.Person = Db.ToString(data["person"]);
                supplierBranchVendor.Designation = Db.ToString(data["designation"]);
                supplierBranchVendor.BranchType = Db.ToString(data["branch_type"]);
                supplierBranchVendor.VendorType = Db.ToString(data["vendor_type"]);
                supplierBranchVendor.OthDealerCode = Db.ToString(data["oth_dealer_code"]);
                supplierBranchVendor.VillageId = Db.ToInteger(data["mst_village_id"]);
                supplierBranchVendor.CityId = Db.ToInteger(data["mst_city_id"]);
                supplierBranchVendor.DistrictId = Db.ToInteger(data["mst_district_id"]);
                supplierBranchVendor.StateId = Db.ToInteger(data["mst_state_id"]);
                supplierBranchVendor.Dealer.DealerId = Db.ToInteger(data["adm_dealer_id"]);
                supplierBranchVendor.Dealer.Company.CompanyId = Db.ToInteger(data["adm_company_id"]);
                supplierBranchVendor.CBy = Db.ToInteger(data["c_by"]);
                supplierBranchVendor.CTime = Db.ToDateTime(data["c_time"]);
                supplierBranchVendor.IsActive = Db.ToChar(data["is_active"]);
                supplierBranchVendor.UBy = Db.ToInteger(data["u_by"]);
                supplierBranchVendor.UTime = Db.ToDateTime(data["u_time"]);
            }

            return supplierBranchVendor;
        }

        /// <summary>
        /// Sends every field of the supplier, branch or vendor to its insert-or-update procedure
        /// and returns Db.Insert's result. The object's Dealer and Dealer.Company must be set.
        /// </summary>
        public int SaveSupplierBranchVendor(SupplierBranchVendor supplierBranchVendor)
        {
            // Thirty parameters in slots 0 to 29.
            DbParam[] dbParams = new DbParam[30];
            dbParams[0] = new DbParam("@mst_supplier_branch_vendor_id", supplierBranchVendor.Id, SqlDbType.Int);
            dbParams[1] = new DbParam("@gl_code", supplierBranchVendor.GlCode, SqlDbType.VarChar);
            dbParams[2] = new DbParam("@code", supplierBranchVendor.Code, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@title", supplierBranchVendor.Title, SqlDbType.VarChar);
            dbParams[4] = new DbParam("@name", supplierBranchVendor.Name, SqlDbType.VarChar);
            dbParams[5] = new DbParam("@address1", supplierBranchVendor.Address1, SqlDbType.VarChar);
            dbParams[6] = new DbParam("@address2", supplierBranchVendor.Address2, SqlDbType.VarChar);
            dbParams[7] = new DbParam("@address3", supplierBranchVendor.Address3, SqlDbType.VarChar);
            dbParams[8] = new DbParam("@place", supplierBranchVendor.Place, SqlDbType.VarChar);
            dbParams[9] = new DbParam("@pincode", supplierBranchVendor.PinCode, SqlDbType.VarChar);
            dbParams[10] = new DbParam("@lst_no", supplierBranchVendor.LstNo, SqlDbType.VarChar);
            dbParams[11] = new DbParam("@cst_no", supplierBranchVendor.CstNo, SqlDbType.VarChar);
            dbParams[12] = new DbParam("@phone_1", supplierBranchVendor.Phone1, SqlDbType.VarChar);
            dbParams[13] = new DbParam("@phone_2", supplierBranchVendor.Phone2, SqlDbType.VarChar);
            dbParams[14] = new DbParam("@mobile", supplierBranchVendor.Mobile, SqlDbType.VarChar);
            dbParams[15] = new DbParam("@fax", supplierBranchVendor.Fax, SqlDbType.VarChar);
            dbParams[16] = new DbParam("@email", supplierBranchVendor.Email, SqlDbType.VarChar);
            dbParams[17] = new DbParam("@person", supplierBranchVendor.Person, SqlDbType.VarChar);
            dbParams[18] = new DbParam("@designation", supplierBranchVendor.Designation, SqlDbType.VarChar);
            dbParams[19] = new DbParam("@branch_type", supplierBranchVendor.BranchType, SqlDbType.VarChar);
            dbParams[20] = new DbParam("@vendor_type", supplierBranchVendor.VendorType, SqlDbType.VarChar);
            dbParams[21] = new DbParam("@oth_dealer_code", supplierBranchVendor.OthDealerCode, SqlDbType.VarChar);
            dbParams[22] = new DbParam("@mst_village_id", supplierBranchVendor.VillageId, SqlDbType.Int);
            dbParams[23] = new DbParam("@mst_city_id", supplierBranchVendor.CityId, SqlDbType.Int);
            dbParams[24] = new DbParam("@mst_district_id", supplierBranchVendor.DistrictId, SqlDbType.Int);
            dbParams[25] = new DbParam("@mst_state_id", supplierBranchVendor.StateId, SqlDbType.Int);
            dbParams[26] = new DbParam("@adm_dealer_id", supplierBranchVendor.Dealer.DealerId, SqlDbType.Int);
            dbParams[27] = new DbParam("@adm_company_id", supplierBranchVendor.Dealer.Company.CompanyId, SqlDbType.Int);
            // The creator id is the only user id sent.
            dbParams[28] = new DbParam("@c_by", supplierBranchVendor.CBy, SqlDbType.Int);
            // IsActive is sent with Char type here, while the classification saves send it as
            // VarChar.
            dbParams[29] = new DbParam("@is_active", supplierBranchVendor.IsActive, SqlDbType.Char);

            return Db.Insert("usp_mst_supplier_branch_vendor_ins_upd", dbParams, true);
        }
        public IList<SupplyLine> GetSupplyLineList(int dealerId, int companyId)
        {
            DbParam[] dbParams = { new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                   new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                                   new DbParam("@flag", false, SqlDbType.Bit) };

            var data = Db.GetDataTable("usp_mst_supply_line_list", dbParams);

            // Starts empty, so an absent or empty table yields an empty list.
            IList<SupplyLine> SupplyLineList = new List<SupplyLine>();
            if (data != null && data.Rows.Count > 0)
            {
                foreach (DataRow dataRow in data.Rows)
                {
                    SupplyLineList.Add(FillSupplyLine(dataRow));
                }
            }
            return SupplyLineList;
        }

        /// <summary>
        /// Paged supply line list with the usual two-table shape: rows from table 0, total from the
        /// count column of table 1.
        /// </summary>
        public IList<SupplyLine> GetSupplyLineList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<SupplyLine> supplyLineList = new List<SupplyLine>();

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_mst_supply_line_list_paging", dbParams);

            recordsCount = 0;
            // Both tables must be present before anything is read.
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    supplyLineList.Add(FillSupplyLine(dataRow));
                }

                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return supplyLineList;
        }

        /// <summary>
        /// Maps one supply line row, reading target and margin_percentage as doubles and tax_code
        /// and ret_tax_code as text. Used by the supplier list and both supply line lists, so all
        /// three procedures must return these columns.
        /// </summary>
        private SupplyLine FillSupplyLine(DataRow row)
        {
            return new SupplyLine
            {
                Id = Db.ToInteger(row["mst_supply_line_id"]),
                Code = Db.ToString(row["code"]),
                Name = Db.ToString(row["name"]),
                Target = Db.ToDouble(row["target"]),
                TaxCode = Db.ToString(row["tax_code"]),
                RetTaxCode = Db.ToString(row["ret_tax_code"]),
                MarginPercentage = Db.ToDouble(row["margin_percentage"]),
                Dealer = new Dealer
                {
                    Company = new Company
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
        /// Loads a supply line with its spares group detail. Table 0 gives the header, table 1 the
        /// twelve monthly targets and achieved amounts, and table 2 the linked suppliers. Returns
        /// null when table 0 has no row.
        /// </summary>
        public SupplyLine GetSparesGroupById(int SupplyLineId, int DealerId, int CompanyId, int UserId)
        {
            DbParam[] dbParams = new DbParam[4];
            dbParams[0] = new DbParam("@mst_supply_line_id", SupplyLineId, SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);

            var datatable = Db.GetDataSet("usp_mst_spares_group_get", dbParams);
            // Stays null unless table 0 has a row.
            SupplyLine supplyLine = null;
            // Created up front, so when table 0 exists the returned supply line always has a Group
            // and a SupplierList, even if tables 1 or 2 are missing or empty; the months then keep
            // their default values.
            SparesGroup sparesGroup = new SparesGroup();
            List<SparesGroupSupplier> sparesGroupSuppliersList = new List<SparesGroupSupplier>();
            if (datatable != null && datatable.Tables.Count > 0 && datatable.Tables[0].Rows.Count > 0)
            {
                supplyLine = new SupplyLine();
                // Only the first row of table 0 is read, by repeated indexing into the table.
                supplyLine.Id = Db.ToInteger(datatable.Tables[0].Rows[0]["mst_supply_line_id"]);
                supplyLine.Code = Db.ToString(datatable.Tables[0].Rows[0]["code"]);
                supplyLine.Name = Db.ToString(datatable.Tables[0].Rows[0]["name"]);
                supplyLine.Target = Db.ToDouble(datatable.Tables[0].Rows[0]["target"]);
                // Achieved is filled only here, from achvamnt; FillSupplyLine does not read it.
                supplyLine.Achieved = Db.ToDouble(datatable.Tables[0].Rows[0]["achvamnt"]);
                supplyLine.MarginPercentage = Db.ToDouble(datatable.Tables[0].Rows[0]["margin_percentage"]);
                supplyLine.TaxCode = Db.ToString(datatable.Tables[0].Rows[0]["tax_code"]);
                supplyLine.RetTaxCode = Db.ToString(datatable.Tables[0].Rows[0]["ret_tax_code"]);
                // Table 1 is optional: without it the group's month fields keep their defaults.
                if (datatable.Tables.Count > 1 && datatable.Tables[1].Rows.Count > 0)
                {
                    // Month targets and achieved values come from the first row of table 1, each
                    // from its own month_N column.
                    sparesGroup.Month1Target = Db.ToDouble(datatable.Tables[1].Rows[0]["month_1_target"]);
                    sparesGroup.Month2Target = Db.ToDouble(datatable.Tables[1].Rows[0]["month_2_target"]);
                    sparesGroup.Month3Target = Db.ToDouble(datatable.Tables[1].Rows[0]["month_3_target"]);
                    sparesGroup.Month4Target = Db.ToDouble(datatable.Tables[1].Rows[0]["month_4_target"]);
                    sparesGroup.Month5Target = Db.ToDouble(datatable.Tables[1].Rows[0]["month_5_target"]);
                    sparesGroup.Month6Target = Db.ToDouble(datatable.Tables[1].Rows[0]["month_6_target"]);
                    sparesGroup.Month7Target = Db.ToDouble(datatable.Tables[1].Rows[0]["month_7_target"]);
                    sparesGroup.Month8Target = Db.ToDouble(datatable.Tables[1].Rows[0]["month_8_target"]);
                    sparesGroup.Month9Target = Db.ToDouble(datatable.Tables[1].Rows[0]["month_9_target"]);
                    sparesGroup.Month10Target = Db.ToDouble(datatable.Tables[1].Rows[0]["month_10_target"]);
                    sparesGroup.Month11Target = Db.ToDouble(datatable.Tables[1].Rows[0]["month_11_target"]);
                    sparesGroup.Month12Target = Db.ToDouble(datatable.Tables[1].Rows[0]["month_12_target"]);
                    sparesGroup.Month1Achieved = Db.ToDouble(datatable.Tables[1].Rows[0]["month_1_achieved"]);
                    // Each MonthNAchieved from 2 to 12 reads its own month_N_achieved column.
                    sparesGroup.Month2Achieved = Db.ToDouble(datatable.Tables[1].Rows[0]["month_2_achieved"]);
                    sparesGroup.Month3Achieved = Db.ToDouble(datatable.Tables[1].Rows[0]["month_3_achieved"]);
                    sparesGroup.Month4Achieved = Db.ToDouble(datatable.Tables[1].Rows[0]["month_4_achieved"]);
                    sparesGroup.Month5Achieved = Db.ToDouble(datatable.Tables[1].Rows[0]["month_5_achieved"]);
                    sparesGroup.Month6Achieved = Db.ToDouble(datatable.Tables[1].Rows[0]["month_6_achieved"]);
                    sparesGroup.Month7Achieved = Db.ToDouble(datatable.Tables[1].Rows[0]["month_7_achieved"]);
                    sparesGroup.Month8Achieved = Db.ToDouble(datatable.Tables[1].Rows[0]["month_8_achieved"]);
                    sparesGroup.Month9Achieved = Db.ToDouble(datatable.Tables[1].Rows[0]["month_9_achieved"]);
                    sparesGroup.Month10Achieved = Db.ToDouble(datatable.Tables[1].Rows[0]["month_10_achieved"]);
                    sparesGroup.Month11Achieved = Db.ToDouble(datatable.Tables[1].Rows[0]["month_11_achieved"]);
                    sparesGroup.Month12Achieved = Db.ToDouble(datatable.Tables[1].Rows[0]["month_12_achieved"]);
                }
                // Table 2 lists the suppliers linked to the group; each becomes a
                // SparesGroupSupplier.
                if (datatable.Tables.Count > 2 && datatable.Tables[2].Rows.Count > 0)
                {
                    foreach (DataRow dataRow in datatable.Tables[2].Rows)
                    {
                        SparesGroupSupplier sparesGroupSupplier = new SparesGroupSupplier();
                        sparesGroupSupplier.Id = Db.ToInteger(dataRow["mst_supplier_id"]);
                        sparesGroupSupplier.Name = Db.ToString(dataRow["name"]);
                        // Address comes from address1 and Place from the vname column.
                        sparesGroupSupplier.Address = Db.ToString(dataRow["address1"]);
                        sparesGroupSupplier.Place = Db.ToString(dataRow["vname"]);
                        sparesGroupSuppliersList.Add(sparesGroupSupplier);
                    }
                }
                // Attached even when empty, so callers may iterate SupplierList without a null
                // check whenever the supply line itself is non-null.
                supplyLine.Group = sparesGroup;
                supplyLine.SupplierList = sparesGroupSuppliersList;
            }
            return supplyLine;
        }
        /// <summary>
        /// Asks usp_spr_get_back_lapse_qty for a quantity for one material, branch and order type,
        /// and returns the integer produced by Db.Insert for that call.
        /// </summary>
        public int BackOrderCount(int MaterialId, int branchId, string orderType, int dealerId, int companyId, int userId)
        {
            DbParam[] dbParams = new DbParam[6];
            // Parameters are set in a different order from the other methods; the names, not
            // positions, are what the procedure receives.
            dbParams[0] = new DbParam("@user_id", userId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", branchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[4] = new DbParam("@order_type", orderType, SqlDbType.VarChar);
            dbParams[5] = new DbParam("@material_id", MaterialId, SqlDbType.Int);
            return Db.Insert("usp_spr_get_back_lapse_qty", dbParams, true);
        }

        /// <summary>
        /// Saves a supply line as a spares group together with its monthly targets and supplier
        /// links. Selids and Delids are comma-separated id lists and must not be null, since
        /// TrimEnd is called on both.
        /// </summary>
        public int SaveSparesGroup(int Id, string Code, string Name, string Target, string TaxCode, string MarginPercentage, string RetTaxCode, int Month1Target, int Month2Target, int Month3Target, int Month4Target, int Month5Target, int Month6Target, int Month7Target, int Month8Target, int Month9Target, int Month10Target, int Month11Target, int Month12Target, string Selids,string Delids, int DealerId, int CompanyId, int UserId)
        {
            // Trailing commas are removed from both lists, so "4,7," becomes "4,7".
            Selids = Selids.TrimEnd(new char[] { ',' });
            Delids = Delids.TrimEnd(new char[] { ',' });
            DbParam[] dbParams = new DbParam[25];
            dbParams[0] = new DbParam("@mst_supply_line_id", Id, SqlDbType.Int);
            dbParams[1] = new DbParam("@code", Code, SqlDbType.VarChar);
            dbParams[2] = new DbParam("@name", Name, SqlDbType.VarChar);
            // Target and MarginPercentage arrive as strings and are passed as given with Decimal
            // type.
            dbParams[3] = new DbParam("@target", Target, SqlDbType.Decimal);
            dbParams[4] = new DbParam("@taxcode", TaxCode, SqlDbType.VarChar);
            dbParams[5] = new DbParam("@marginpercentage", MarginPercentage, SqlDbType.Decimal);
            dbParams[6] = new DbParam("@rettaxcode", RetTaxCode, SqlDbType.VarChar);
            // The twelve month targets are ints sent with Decimal type.
            dbParams[7] = new DbParam("@month_1_target", Month1Target, SqlDbType.Decimal);
            dbParams[8] = new DbParam("@month_2_target", Month2Target, SqlDbType.Decimal);
            dbParams[9] = new DbParam("@month_3_target", Month3Target, SqlDbType.Decimal);
            dbParams[10] = new DbParam("@month_4_target", Month4Target, SqlDbType.Decimal);
            dbParams[11] = new DbParam("@month_5_target", Month5Target, SqlDbType.Decimal);
            dbParams[12] = new DbParam("@month_6_target", Month6Target, SqlDbType.Decimal);
            dbParams[13] = new DbParam("@month_7_target", Month7Target, SqlDbType.Decimal);
            dbParams[14] = new DbParam("@month_8_target", Month8Target, SqlDbType.Decimal);
            dbParams[15] = new DbParam("@month_9_target", Month9Target, SqlDbType.Decimal);
            dbParams[16] = new DbParam("@month_10_target", Month10Target, SqlDbType.Decimal);
            dbParams[17] = new DbParam("@month_11_target", Month11Target, SqlDbType.Decimal);
            dbParams[18] = new DbParam("@month_12_target", Month12Target, SqlDbType.Decimal);
            // The selected and deleted supplier id lists are passed as VarChar strings for the
            // procedure to split.
            dbParams[19] = new DbParam("@Selids", Selids, SqlDbType.VarChar);
            dbParams[20] = new DbParam("@Delids", Delids, SqlDbType.VarChar);
            dbParams[21] = new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int);
            dbParams[22] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);
            dbParams[23] = new DbParam("@c_by", UserId, SqlDbType.Int);
            // Every save sends is_active as 'Y'; this method has no way to mark a group inactive.
            dbParams[24] = new DbParam("@is_active", 'Y', SqlDbType.Char);
            return Db.Insert("usp_mst_spares_group_ins_upd", dbParams, true);
        }

        /// <summary>
        /// Returns the supplier links for one spares group, or null when there are none, so callers
        /// must check for null.
        /// </summary>
        public IList<SparesGroupSupplier> GetSparesGroupSupplierList(int dealerId, int companyId, int sparesGroupId)
        {
            DbParam[] dbParams = { new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                   new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                                    new DbParam("@mst_spares_group_id", sparesGroupId, SqlDbType.Int) };

            var data = Db.GetDataTable("usp_mst_spares_group_supplier_list", dbParams);

            // Only created when at least one row exists.
            IList<SparesGroupSupplier> sparesGroupSuppliusersList = null;
            if (data != null && data.Rows.Count > 0)
            {
                sparesGroupSuppliusersList = new List<SparesGroupSupplier>();
                foreach (DataRow dataRow in data.Rows)
                {
                    SparesGroupSupplier sparesGroupSupplier = new SparesGroupSupplier();
                    sparesGroupSupplier.Id = Db.ToInteger(dataRow["mst_spares_group_supplier_id"]);
                    sparesGroupSupplier.SparesGroupId = Db.ToInteger(dataRow["mst_spares_group_id"]);
                    sparesGroupSupplier.SupplierId = Db.ToInteger(dataRow["mst_supplier_id"]);
                    sparesGroupSupplier.Dealer.DealerId = Db.ToInteger(dataRow["adm_dealer_id"]);
                    sparesGroupSupplier.Dealer.Company.CompanyId = Db.ToInteger(dataRow["adm_company_id"]);
                    sparesGroupSupplier.CBy = Db.ToInteger(dataRow["c_by"]);
                    sparesGroupSupplier.CTime = Db.ToDateTime(dataRow["c_time"]);
                    sparesGroupSupplier.IsActive = Db.ToChar(dataRow["is_active"]);
                    sparesGroupSupplier.UBy = Db.ToInteger(dataRow["u_by"]);
                    sparesGroupSupplier.UTime = Db.ToDateTime(dataRow["u_time"]);
                    sparesGroupSuppliusersList.Add(sparesGroupSupplier);
                }
            }
            return sparesGroupSuppliusersList;
        }

        public int SaveSparesGroupSupplier(IList<SparesGroupSupplier> sparesGroupSuppliers)
        {
            // The columns are matched to the table type by position, so their order must stay as
            // declared here.
            DataTable dtSparesGroupSupplierList = new DataTable();
            dtSparesGroupSupplierList.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("mst_spares_group_supplier_id", typeof(int)),
                new DataColumn("mst_spares_group_id", typeof(int)),
                new DataColumn("mst_supplier_id", typeof(string)),
                new DataColumn("adm_dealer_id", typeof(int)),
                new DataColumn("adm_company_id",typeof(int)),
                new DataColumn("c_by",typeof(int)),
                new DataColumn("c_time",typeof(DateTime)),
                new DataColumn("is_active",typeof(string)),
                new DataColumn("u_by",typeof(string)),
                new DataColumn("u_time",typeof(string)),
            });

            // An empty input list still sends a table, just with no rows.
            foreach (var sparesGroupSupplier in sparesGroupSuppliers)
            {
                // Eight values for ten columns: Rows.Add fills the first eight in order and leaves
                // u_by and u_time at their default, DBNull.
                dtSparesGroupSupplierList.Rows.Add(sparesGroupSupplier.Id,
                                                    sparesGroupSupplier.SparesGroupId,
                                                    sparesGroupSupplier.SupplierId,
                                                    sparesGroupSupplier.Dealer.DealerId,
                                                    sparesGroupSupplier.Dealer.Company.CompanyId,
                                                    sparesGroupSupplier.CBy,
                                                    sparesGroupSupplier.CTime,
                                                    sparesGroupSupplier.IsActive);
            }
            // The name BulkInstert is the helper's member name as spelled.
            return Db.BulkInstert("usp_mst_spares_group_supplier_ins_upd", dtSparesGroupSupplierList, "@tblspares_group_supplier");
        }
        /// <summary>
        /// Paged list of back orders; the rows carry the order, supplier and part details with
        /// ordered and pending quantities as text.
        /// </summary>
        public IList<BackLapseOrder> BackOrderList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId,out int recordsCount)
        {
            IList<BackLapseOrder> sparesBackOrderList = new List<BackLapseOrder>();

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            var backlapsedataset = Db.GetDataSet("usp_spr_back_order_list_paging", dbParams);

            recordsCount = 0;
            if (backlapsedataset != null && backlapsedataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in backlapsedataset.Tables[0].Rows)
                {
                    BackLapseOrder back = new BackLapseOrder();
                    // PartId is filled from the row's id column here; LapseOrderList reads a
                    // separate partid column instead.
                    back.PartId = Convert.ToInt32(dataRow["id"]);                    
                    back.OrderNumber = Convert.ToString(dataRow["orderno"]);
                    // An empty order date gives an empty string; otherwise the date is formatted
                    // with day, month and four-digit year.
                    back.OrderedDate = Convert.ToString(dataRow["orderdate"])==""?"": Db.ToDateTime(dataRow["orderdate"]).ToString("dd/MM/yyyy");
                    back.Supplier = Convert.ToString(dataRow["name"]);
                    back.PartNo = Convert.ToString(dataRow["part_no"]);
                    back.PartDesc = Convert.ToString(dataRow["part_desc"]);
                    back.HSNCode = Convert.ToString(dataRow["hsn_code"]);
                    // Ordered and pending quantities are kept as strings for display.
                    back.OrderedQty = Convert.ToString(dataRow["order_qty"]);
                    back.PendingQty = Convert.ToString(dataRow["back_lapse_order_qty"]);
                    sparesBackOrderList.Add(back);
                }

                // The total is read from the first row of the second table.
                if (backlapsedataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return sparesBackOrderList;
        }

        /// <summary>
        /// Paged list of lapsed orders. Unlike the back order list, each row carries both its own
        /// id in LapseBackId and the part id, plus the NDP price.
        /// </summary>
        public IList<BackLapseOrder> LapseOrderList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<BackLapseOrder> sparesLapOrderList = new List<BackLapseOrder>();

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            var lapselapsedataset = Db.GetDataSet("usp_spr_lapse_order_list_paging", dbParams);

            recordsCount = 0;
            if (lapselapsedataset != null && lapselapsedataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in lapselapsedataset.Tables[0].Rows)
                {
                    BackLapseOrder Lapse = new BackLapseOrder();
                    // LapseBackId identifies the lapse entry itself, and PartId the part.
                    Lapse.LapseBackId = Convert.ToInt32(dataRow["id"]);
                    Lapse.PartId = Convert.ToInt32(dataRow["partid"]);
                    Lapse.OrderNumber = Convert.ToString(dataRow["orderno"]);
                    Lapse.OrderedDate = Convert.ToString(dataRow["orderdate"]) == "" ? "" : Db.ToDateTime(dataRow["orderdate"]).ToString("dd/MM/yyyy");
                    Lapse.Supplier = Convert.ToString(dataRow["name"]);
                    Lapse.PartNo = Convert.ToString(dataRow["part_no"]);
                    Lapse.PartDesc = Convert.ToString(dataRow["part_desc"]);
                    Lapse.HSNCode = Convert.ToString(dataRow["hsn_code"]);
                    Lapse.OrderedQty = Convert.ToString(dataRow["order_qty"]);
                    Lapse.PendingQty = Convert.ToString(dataRow["back_lapse_order_qty"]);
                    // NDP comes from the gndp column and must be non-NULL, since Convert.ToDecimal
                    // throws on DBNull.
                    Lapse.NDP = Convert.ToDecimal(dataRow["gndp"]);
                    sparesLapOrderList.Add(Lapse);
                }

                if (lapselapsedataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return sparesLapOrderList;
        }

        /// <summary>
        /// Paged list of lost sales entries, each with a document number and date, part, quantity,
        /// remark and status.
        /// </summary>
        public IList<LostSales> LostSalesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<LostSales> lostSalesList = new List<LostSales>();

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_spr_lost_sales_list_paging", dbParams);

            recordsCount = 0;
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    LostSales Lost = new LostSales();
                    Lost.LostSalesId = Convert.ToInt32(dataRow["spr_lost_sales_id"]);
                    Lost.DocNo = Convert.ToString(dataRow["doc_no"]);
                    // An empty doc_date becomes an empty string rather than a parsed date.
                    Lost.DocDate = Convert.ToString(dataRow["doc_date"])==""?"": Db.ToDateTime(dataRow["doc_date"]).ToString("dd/MM/yyyy");
                    Lost.PartId = Convert.ToInt32(dataRow["part_id"]);
                    Lost.Quantity = Convert.ToInt32(dataRow["quantity"]);
                    Lost.Remark = Convert.ToString(dataRow["remarks"]);
                    Lost.Status = Convert.ToString(dataRow["status"]);
                    // PartNo takes the part code column, not its name.
                    Lost.PartNo = Convert.ToString(dataRow["code"]);
                    lostSalesList.Add(Lost);
                }

                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return lostSalesList;
        }

        /// <summary>
        /// Paged list of purchase returns, reusing the LostSales type to carry them: Id, DocNo,
        /// DocDate from date_ordered, RefCode from GRNNo, and Status.
        /// </summary>
        public IList<LostSales> PurchaseReturnList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<LostSales> lostSalesList = new List<LostSales>();

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_spr_purchase_return_list_paging", dbParams);

            recordsCount = 0;
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    LostSales Lost = new LostSales();
                    Lost.Id = Convert.ToInt32(dataRow["Id"]);
                    Lost.DocNo = Convert.ToString(dataRow["doc_no"]);
                    Lost.DocDate = Convert.ToString(dataRow["date_ordered"])==""?"": Db.ToDateTime(dataRow["date_ordered"]).ToString("dd/MM/yyyy");
                    // RefCode on this object holds the GRN number of the return.
                    Lost.RefCode= Convert.ToString(dataRow["GRNNo"]);
                    Lost.Status = Convert.ToString(dataRow["status"]);
                    lostSalesList.Add(Lost);
                }

                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return lostSalesList;
        }

        /// <summary>
        /// Returns the details of the first part matching the search text for the given branch. It
        /// always returns a PartList: when nothing matches, the object keeps its default values.
        /// </summary>
        public PartList GetPartDetails(string filter, int dealerId, int companyId, int userId, int branchId, int in_stock = 0, int only_zalbevan = 0, int supply_line_id = 0)
        {
            PartList PartM = new PartList();
            DbParam[] dbParams = new DbParam[8];
            dbParams[0] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[1] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@user_id", userId, SqlDbType.Int);
            dbParams[4] = new DbParam("@branch_id", branchId, SqlDbType.Int);
            dbParams[5] = new DbParam("@in_stock", in_stock, SqlDbType.Int);
            dbParams[6] = new DbParam("@only_zalbevan", only_zalbevan, SqlDbType.Int);
            dbParams[7] = new DbParam("@supply_line_id", supply_line_id, SqlDbType.Int);

            var dataset = Db.GetDataSet("usp_en_spr_parts_details", dbParams);

            // Tables[0] is indexed directly, so the procedure must return at least one table when
            // the dataset is not null.
            if (dataset != null && dataset.Tables[0].Rows.Count > 0)
            {                                    
                var dataRow = dataset.Tables[0].Rows[0];
                PartM.PartId = Convert.ToInt32(dataRow["mst_material_id"]);
                PartM.Code = Convert.ToString(dataRow["code"]);
                PartM.Name = Convert.ToString(dataRow["name"]);
                PartM.PDescription = Convert.ToString(dataRow["description"]);
                PartM.SupName = Convert.ToString(dataRow["supply_name"]);
                PartM.HSNCode = Convert.ToString(dataRow["hsn_code"]);
                    PartM.Tax = Convert.ToDecimal(dataRow["tax_percent"]);
                PartM.CrntStock = Convert.ToInt32(dataRow["stock_units"]);
                PartM.BInCardNo = Convert.ToString(dataRow["bin_no"]);
                PartM.BInLocation = Convert.ToString(dataRow["bin_location"]);
                PartM.GNDP = Convert.ToDecimal(dataRow["gndp"]);
                PartM.MRP = Convert.ToDecimal(dataRow["mrp"]);
                PartM.SellingPrice = Convert.ToDecimal(dataRow["sellingprice"]);
                // Formatted from the Tax value, so it reads like "5%" for a tax of 5.
                PartM.TaxValue = PartM.Tax.ToString() + "%";
                PartM.MinOrdQty = Convert.ToInt32(dataRow["min_order_qty"]);
                PartM.MaxOrdQty = Convert.ToInt32(dataRow["max_order_qty"]);
                PartM.TaxId = Convert.ToInt32(dataRow["Tax_id"]);
                PartM.TaxName = Convert.ToString(dataRow["tax_name"]);
                PartM.ROLQty= Convert.ToDecimal(dataRow["rol_qty"]);
            }

           
            return PartM;
        }

        /// <summary>
        /// Returns the IsPlaceOrder value for the dealer, company, user and branch as a string, or
        /// "0" when the procedure returns no row.
        /// </summary>
        public string GetBlockOrderStatus(int dealerId, int companyId, int userId , int branchId)
        {
            // "0" is the default returned when no row is found.
            string IsBlockStatus = "0";
            DbParam[] dbParams =
            {
                                                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                                                new DbParam("@company_id", companyId, SqlDbType.Int),
                                                new DbParam("@user_id", userId, SqlDbType.Int),
                                                new DbParam("@branch_id", branchId, SqlDbType.Int),
            };
            var dataset = Db.GetDataSet("usp_en_spr_parts_block_order", dbParams);
            if(dataset!=null &&  dataset.Tables[0].Rows.Count > 0)
            {
                // The first row's IsPlaceOrder value is returned as text via Convert.ToString.
                IsBlockStatus = Convert.ToString(dataset.Tables[0].Rows[0]["IsPlaceOrder"]);
            }
            return IsBlockStatus;
        }
        public IList<PartList> GetPartsListForTOF(int pageIndex,string ordertype, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount, int in_stock = 0, int only_zalbevan = 0, int supply_line_id = 0)
        {
            IList<PartList> partList = new List<PartList>();

            // Eleven parameters; order_type fills the last slot.
            DbParam[] dbParams = new DbParam[11];
            dbParams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            dbParams[6] = new DbParam("@branch_id", branchId, SqlDbType.Int);
            dbParams[7] = new DbParam("@in_stock", in_stock, SqlDbType.Int);
            dbParams[8] = new DbParam("@only_zalbevan", only_zalbevan, SqlDbType.Int);
            dbParams[9] = new DbParam("@supply_line_id", supply_line_id, SqlDbType.Int);
            dbParams[10] = new DbParam("@order_type", ordertype, SqlDbType.VarChar);
            

            
            var dataset = Db.GetDataSet("usp_spr_parts_list_paging_for_tof", dbParams);

            recordsCount = 0;
            if (dataset != null && dataset.Tables.Count > 1)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    var PartM = new PartList();
                    PartM.PartId = Convert.ToInt32(dataRow["mst_material_id"]);
                    PartM.Code = Convert.ToString(dataRow["code"]);
                    PartM.Name = Convert.ToString(dataRow["name"]);
                    PartM.PDescription = Convert.ToString(dataRow["description"]);
                    PartM.SupName = Convert.ToString(dataRow["supply_name"]);
                    PartM.HSNCode = Convert.ToString(dataRow["hsn_code"]);
                    PartM.Tax = Convert.ToDecimal(dataRow["tax_percent"]);
                    PartM.CrntStock = Convert.ToInt32(dataRow["stock_units"]);
                    PartM.BInCardNo = Convert.ToString(dataRow["bin_no"]);
                    PartM.BInLocation = Convert.ToString(dataRow["bin_location"]);
                    PartM.GNDP = Convert.ToDecimal(dataRow["gndp"]);
                    PartM.MRP = Convert.ToDecimal(dataRow["mrp"]);
                    PartM.SellingPrice = Convert.ToDecimal(dataRow["sellingprice"]);
                    PartM.TaxValue = PartM.Tax.ToString() + "%";
                    PartM.MinOrdQty = Convert.ToInt32(dataRow["min_order_qty"]);
                    PartM.MaxOrdQty = Convert.ToInt32(dataRow["max_order_qty"]);
                    PartM.TaxId = Convert.ToInt32(dataRow["Tax_id"]);
                    PartM.TaxName = Convert.ToString(dataRow["tax_name"]);
                    PartM.ROLQty = Convert.ToDecimal(dataRow["rol_qty"]);
                    // MaxOrdQtyTof comes from mmi_max_order_qty, separate from MaxOrdQty read from
                    // max_order_qty.
                    PartM.MaxOrdQtyTof= Convert.ToInt32(dataRow["mmi_max_order_qty"]);
                    partList.Add(PartM);
                }

                // The total comes from the first row of table 1.
                if (dataset.Tables[1].Rows[0] is { } row)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return partList;
        }
        #endregion        

        #region Bulk Insert
        public CsvResult BulkUploadItemClassification(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId)
        {
            // @retval is declared as an output parameter starting at 0; its value is not read back
            // by this method.
            DbParam[] dbParams = new DbParam[]
                                 {
                                     new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                     new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                                     new DbParam("@c_by", userId, SqlDbType.Int),
                                     new DbParam("@retval", 0, SqlDbType.Int, ParameterDirection.Output)
                                 };
            var dataset = Db.GetDataSetBulk2(spName, dt, tableParamName, dbParams);
            if (dataset != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
            {
                // Only the first result row is turned into a CsvResult, even if the procedure
                // returns more.
                var item = dataset.Tables[0].Rows[0];
                return new CsvResult()
                {
                    ErrorType = Db.ToString(item["error_type"]),
                    RowNum = Db.ToInteger(item["row_num"]),
                    ManagerName = Db.ToString(item["name"]),
                    ErrorMessage = Db.ToString(item["error_message"])
                };
            }

            // With no result rows, a CsvResult with error type CatchError, row 0, name "N/A" and a
            // no-response message is returned instead of null.
            return new CsvResult()
            {
                ErrorType = "CatchError",
                RowNum = 0,
                ManagerName = "N/A",
                ErrorMessage = "No response from server."
            };
        }

        #endregion
        #region SPD Management 
        /// <summary>
        /// Returns the zonal areas as id and name pairs. The procedure takes no parameters, and an
        /// empty list comes back when it returns no rows.
        /// </summary>
        public List<CommonObject> GetZonalArea()
        {
            List<CommonObject> rs = new List<CommonObject>();            
            // A zero-length array is passed because the procedure has no inputs.
            DbParam[] dbParams = new DbParam[0];            
            DataSet ds = Db.GetDataSet("usp_spd_get_zonal_area", dbParams);
            if(ds!=null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    rs.Add(new CommonObject()
                    {
                        Id = Db.ToInteger(dr["Id"]),
                        Name = Db.ToString(dr["Name"])
                    });
                }       
            }
            return rs;
        }
        /// <summary>
        /// Returns the order statuses with id, name and code. Any exception is caught and the list
        /// built so far is returned, so an error and an empty result look the same to the caller.
        /// </summary>
        public List<CommonObject> GetOrderStatus()
        {            
            List<CommonObject> rs = new List<CommonObject>();            
            try
            {                
                DbParam[] dbParams = new DbParam[0];                
                // No parameters are sent for the status lookup.
                DataSet ds = Db.GetDataSet("usp_spd_get_order_status", dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        rs.Add(new CommonObject()
                        {
                            Id = Db.ToInteger(dr["Id"]),
                            Name = Db.ToString(dr["Name"]),
                            Code = Db.ToString(dr["Code"])
                        });
                    }
                }
            }
            catch (Exception)
            {
            }
            return rs;
        }
        /// <summary>
        /// Returns the area offices in a zone; a null ZoneId is sent as 0. Exceptions are caught,
        /// leaving the list empty or partly filled.
        /// </summary>
        public List<CommonObject> GetAreaOffice(int? ZoneId)
        {            
            List<CommonObject> rs = new List<CommonObject>();
            try
            {                
                DbParam[] dbParams = new DbParam[1];
                // The ?? operator replaces a null zone with 0 before the value is sent.
                dbParams[0] = new DbParam("@zone_id", ZoneId ?? 0, SqlDbType.Int);                
                DataSet ds = Db.GetDataSet("usp_spd_get_area_office", dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Id and Idlong are both filled from the same AreaOfficeID column.
                        rs.Add(new CommonObject()
                        {
                            Id = Db.ToInteger(dr["AreaOfficeID"]),
                            Idlong = Db.ToInteger(dr["AreaOfficeID"]),
                            Code = Db.ToString(dr["AreaOfficeCode"]),
                            Name = Db.ToString(dr["AreaOfficeName"])
                        });
                    }
                }
            }
            catch (Exception)
            {
            }
            return rs;
        }
        /// <summary>
        /// Returns dealers filtered by zone, area office code and search text. Null arguments
        /// become 0 or an empty string before the call, and exceptions leave the list empty or
        /// partly filled.
        /// </summary>
        public List<CommonObject> GetDealers(int? ZoneId, string AreaOfficeCode, string Search)
        {            
            List<CommonObject> rs = new List<CommonObject>();            
            try
            {
                DbParam[] dbParams = new DbParam[3];
                dbParams[0] = new DbParam("@zone_id", ZoneId ?? 0, SqlDbType.Int);
                // Both text filters are sent as NVarChar, and a null becomes an empty string.
                dbParams[1] = new DbParam("@area_office_code", AreaOfficeCode ?? "", SqlDbType.NVarChar);
                dbParams[2] = new DbParam("@search", Search ?? "", SqlDbType.NVarChar);
                DataSet ds = Db.GetDataSet("usp_spd_get_dealers", dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // The display name joins code and name with a hyphen, so a dealer with
                        // code D01 and name North shows as "D01-North".
                        rs.Add(new CommonObject()
                        {
                            Id = Db.ToInteger(dr["DealerID"]),
                            Idlong = Db.ToInteger(dr["DealerID"]),
                            Name = Db.ToString(dr["DealerCode"]) + "-" + Db.ToString(dr["DealerName"])
                        });
                    }
                }
            }
            catch (Exception)
            {
            }
            return rs;
        }
        /// <summary>
        /// The UserId and Role arguments are passed to the procedure as given.
        /// </summary>
        public List<SparePartEntity> GetSparePartsList(DateTime? FromDate, DateTime? ToDate, int? ZoneId, int? AreaOfficeId, string DealerCode, string StatusCode, int? StateId, int? DealerId, string Search, int UserId,string Role)
        {            
            // Collects the orders matching the filters; an exception is caught and the list
            // gathered so far is returned.
            List<SparePartEntity> rs = new List<SparePartEntity>();                        
            try
            {                                
                // The nullable filters are placed into the parameters without the ?? defaults that
                // the lookups above use.
                DbParam[] dbParams = new DbParam[]
                {
                    new DbParam("@from_date", FromDate, SqlDbType.DateTime),
                    new DbParam("@To_date", ToDate, SqlDbType.DateTime),
                    new DbParam("@mst_zone_id", ZoneId, SqlDbType.Int),
                    new DbParam("@area_office_id", AreaOfficeId, SqlDbType.Int),
                    new DbParam("@adm_dealer_code", DealerCode, SqlDbType.VarChar),
                    new DbParam("@status_code", StatusCode, SqlDbType.VarChar),
                    new DbParam("@state_id", StateId, SqlDbType.Int),
                    new DbParam("@dealer_id", DealerId, SqlDbType.Int),
                    new DbParam("@Search", Search, SqlDbType.VarChar),
                    new DbParam("@UserId", UserId, SqlDbType.Int),
                    new DbParam("@role", Role, SqlDbType.VarChar)
                };                
                // Returns orders across zones, offices, states and dealers as filtered by the
                // procedure.
                DataSet ds = Db.GetDataSet("usp_spd_get_all_orders_list", dbParams);
                // Every link from the dataset down to the row count is checked before the rows are
                // read.
                if (ds!=null && ds.Tables != null && ds.Tables.Count > 0 && 
                    ds.Tables[0] != null && ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Each row becomes a SparePartEntity whose properties carry the column
                        // names as written, including approvied_rejected_by.
                        SparePartEntity m = new SparePartEntity()
                        {
                            approvied_rejected_by = Db.ToString(dr["approvied_rejected_by"]),
                            area_office = Db.ToString(dr["area_office"]),
                            dealer_id = Db.ToInteger(dr["dealer_id"]),
                            dealer_code = Db.ToString(dr["dealer_code"]),
                            dealer_name = Db.ToString(dr["dealer_name"]),
                            dealer_location = Db.ToString(dr["dealer_location"]),
                            error_flag = Db.ToString(dr["error_flag"]),
                            order_amount = Db.ToDecimal(dr["order_amount"]),
                            order_entry_date = Db.ToString(dr["order_entry_date"]),
                            order_number = Db.ToString(dr["order_number"]),
                            part_order_entry_date = Db.ToString(dr["part_order_entry_date"]),
                            sale_order_date = Db.ToString(dr["sale_order_date"]),
                            sale_order_no = Db.ToString(dr["sale_order_no"]),
                            sr_no = Db.ToLong(dr["sr_no"]),
                            status = Db.ToString(dr["status"]),
                            status_code = Db.ToString(dr["status_code"]),
                            trn_purchase_order_id = Db.ToInteger(dr["trn_purchase_order_id"]),
                            trn_purchase_order_spd_id = Db.ToInteger(dr["trn_purchase_order_spd_id"]),
                            order_type = Db.ToString(dr["order_type"]),
                            bill_to=Db.ToString(dr["bill_to"]),
                            ship_to=Db.ToString(dr["ship_to"])
                        };
                        rs.Add(m);
                    }
                }
            }
            catch (Exception)
            {
            }
            return rs;
        }
        /// <summary>
        /// Like GetSparePartsList but for export: it adds part name, part number, quantity ordered,
        /// price and tax percent to each row, and logs any exception to error_log.txt before
        /// returning what was collected.
        /// </summary>
        public List<SparePartEntity> GetSparePartsListExcel(DateTime? FromDate, DateTime? ToDate, int? ZoneId, int? AreaOfficeId, string DealerCode, string StatusCode, int? StateId, int? DealerId, string Search)
        {
            List<SparePartEntity> rs = new List<SparePartEntity>();
            try
            {                
                DbParam[] dbParams = new DbParam[]
                {
                    new DbParam("@from_date", FromDate, SqlDbType.DateTime),
                    new DbParam("@to_date", ToDate, SqlDbType.DateTime),
                    new DbParam("@mst_zone_id", ZoneId, SqlDbType.Int),
                    new DbParam("@area_office_id", AreaOfficeId, SqlDbType.Int),
                    new DbParam("@adm_dealer_code", DealerCode, SqlDbType.VarChar),
                    new DbParam("@status_code", StatusCode, SqlDbType.VarChar),
                    new DbParam("@state_id", StateId, SqlDbType.Int),
                    new DbParam("@dealer_id", DealerId, SqlDbType.Int),
                    new DbParam("@search", Search, SqlDbType.VarChar)
                };                
                // Each row in the result represents one part line of an order, so an order appears
                // once per part.
                DataSet ds = Db.GetDataSet("usp_spd_get_order_part_list_export_to_excel",dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        SparePartEntity m = new SparePartEntity()
                        {
                            approvied_rejected_by = Db.ToString(dr["approvied_rejected_by"]),
                            area_office = Db.ToString(dr["area_office"]),
                            dealer_id = Db.ToInteger(dr["dealer_id"]),
                            dealer_code = Db.ToString(dr["dealer_code"]),
                            dealer_name = Db.ToString(dr["dealer_name"]),
                            dealer_location = Db.ToString(dr["dealer_location"]),
                            error_flag = Db.ToString(dr["error_flag"]),
                            order_amount = Db.ToDecimal(dr["order_amount"]),
                            order_entry_date = Db.ToString(dr["order_entry_date"]),
                            order_number = Db.ToString(dr["order_number"]),
                            part_order_entry_date = Db.ToString(dr["part_order_entry_date"]),
                            sale_order_date = Db.ToString(dr["sale_order_date"]),
                            sale_order_no = Db.ToString(dr["sale_order_no"]),
                            sr_no = Db.ToLong(dr["sr_no"]),
                            status = Db.ToString(dr["STATUS"]),
                            status_code = Db.ToString(dr["status_code"]),
                            trn_purchase_order_id = Db.ToInteger(dr["trn_purchase_order_id"]),
                            trn_purchase_order_spd_id = Db.ToInteger(dr["trn_purchase_order_spd_id"]),
                            order_type = Db.ToString(dr["order_type"]),
                            PartName = Db.ToString(dr["PartName"]),
                            PartNumber = Db.ToString(dr["PartNumber"]),
                            QtyOrdered = Db.ToInteger(dr["QtyOrdered"]),
                            PriceCost = Db.ToDecimal(dr["PriceCost"]),
                            TaxPercent = Db.ToDecimal(dr["tax_percent"])
                        };
                        rs.Add(m);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error line holds the current time, the filter values with nulls shown as 0,
                // and the exception message, appended to error_log.txt relative to the process's
                // working directory; Search is not included.
                System.IO.File.AppendAllText("error_log.txt", string.Format("{0}: Error in GetSparePartsListExcel(FromDate={1}, ToDate={2}, ZoneId={3}, AreaOfficeId={4}, DealerCode={5}, StatusCode={6}, StateId={7}, DealerId={8}) - {9}\n", DateTime.Now, FromDate, ToDate, ZoneId ?? 0, AreaOfficeId ?? 0, DealerCode, StatusCode, StateId ?? 0, DealerId ?? 0, ex.Message));
            }
            return rs;
        }
        /// <summary>
        /// Returns the header of one order by its id. It never returns null: on no row or on an
        /// exception, an empty SparePartDetail is returned, and the exception is logged to
        /// error_log.txt.
        /// </summary>
        public SparePartDetail GetSparePartDetail(int? PurchaseOrderId)
        {
            // Created first so the method has a non-null result on every path.
            SparePartDetail rs = new SparePartDetail();
            try
            {                
                DbParam[] dbParams = new DbParam[1];
                // PurchaseOrderId is sent without a default, so a null id reaches the procedure as
                // null.
                dbParams[0] = new DbParam("@trn_purchase_order_spd_id", PurchaseOrderId, SqlDbType.Int);                
                DataSet ds = Db.GetDataSet("usp_spd_get_order_detail", dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    rs = new SparePartDetail()
                    {
                        area_office = Db.ToString(dr["area_office"]),
                        comment = Db.ToString(dr["comment"]),
                        dealer_code = Db.ToString(dr["dealer_code"]),
                        dealer_name = Db.ToString(dr["dealer_name"]),
                        order_amount = Db.ToDecimal(dr["order_amount"]),
                        order_date = Db.ToString(dr["order_date"]),
                        order_number = Db.ToString(dr["order_number"]),
                        part_order_entry_date = Db.ToString(dr["part_order_entry_date"]),
                        trn_purchase_order_id = Db.ToInteger(dr["trn_purchase_order_id"]),
                        trn_purchase_order_spd_id = Db.ToInteger(dr["trn_purchase_order_spd_id"])
                    };
                }
            }
            catch (Exception ex)
            {
                // Logs the order id, with null shown as 0, and the exception message.
                System.IO.File.AppendAllText("error_log.txt", string.Format("{0}: Error in GetSparePartDetail(PurchaseOrderId={1}) - {2}\n", DateTime.Now, PurchaseOrderId ?? 0, ex.Message));
            }            
            return rs;
        }
        /// <summary>
        /// Changes an order's status with a comment and the approver's id, and returns the
        /// procedure's ResultId and ResponseText as an AjaxResponse. Null ids are sent as 0 and a
        /// null comment as an empty string.
        /// </summary>
        public AjaxResponse UpdateOrderStatus(string StatusCode, int? PurchaseOrderSpdId, int? PurchaseOrderID, string Comments, int ApprovedBy)
        {
            var ret = new AjaxResponse();            
            try
            {                
                DbParam[] dbParams = new DbParam[]
                {
                    new DbParam("@StatusCode", StatusCode, SqlDbType.NVarChar),
                    new DbParam("@PurchaseOrderSpdId", PurchaseOrderSpdId ?? 0, SqlDbType.Int),
                    new DbParam("@PurchaseOrderID", PurchaseOrderID ?? 0, SqlDbType.Int),
                    new DbParam("@Comments", Comments ?? "", SqlDbType.NVarChar),
                    new DbParam("@ApprovedBy", ApprovedBy, SqlDbType.Int)
                };                
                // The procedure is expected to return a single row carrying ResultId and
                // ResponseText.
                DataSet ds = Db.GetDataSet("usp_spd_update_order_status", dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    ret.resultid = Db.ToInteger(dr["ResultId"]);
                    ret.desc = Db.ToString(dr["ResponseText"]);
                }
                else
                {
                    // -1 with a no-response message marks an empty result, kept apart from the
                    // exception case below by its text.
                    ret.resultid = -1;
                    ret.desc = "No response from database.";
                }
            }
            catch (Exception)
            {
                // Any exception gives -1 with a generic retry message; the exception details are
                // not logged.
                ret.resultid = -1;
                ret.desc = "Something went wrong. Try Again";
            }
            return ret;
        }
        /// <summary>
        /// Deletes an order through usp_spd_delete_spare_part and returns the procedure's ResultId,
        /// 0 when no row comes back, or -1 on an exception. On ResultId 1 it also emails the
        /// dealer.
        /// </summary>
        public int DeleteSparePart(int PurchaseOrderSpdId, int PurchaseOrderID, int ApprovedBy)
        {
            // 0 is the result when the procedure returns no row.
            int rs = 0;
            try
            {                
                DbParam[] dbParams = new DbParam[]
                {
                    new DbParam("@PurchaseOrderSpdId", PurchaseOrderSpdId, SqlDbType.Int),
                    new DbParam("@PurchaseOrderID", PurchaseOrderID, SqlDbType.Int),
                    new DbParam("@ApprovedBy", ApprovedBy, SqlDbType.Int)
                };                
                DataSet ds = Db.GetDataSet("usp_spd_delete_spare_part", dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    rs = Db.ToInteger(dr["ResultId"]);
                    // The dealer is emailed only when the procedure returns ResultId 1. If the
                    // send throws, the error is ignored and the result stays 1, since the delete
                    // has already run in the database.
                    if (rs == 1)
                    {
                        // The dealer's email, name, document number and CC list all come from the
                        // same result row that reported success.
                        string dealerEmail = Db.ToString(dr["DealerEmail"]);
                        string dealerName = Db.ToString(dr["DealerName"]);
                        string docNo = Db.ToString(dr["DocNo"]);
                        string ccEmails = Db.ToString(dr["CcEmails"]);

                        // No mail is sent when the dealer email is empty; the result stays 1.
                        if (!string.IsNullOrEmpty(dealerEmail))
                        {                            
                            // The HTML body names the dealer and document number; both are joined
                            // into the text as they come from the database, without HTML encoding.
                            string body = "Hi " + dealerName + "<br/><br/> Your order " + docNo + " has been deleted due to insufficient funds by HO Spare Division Team. For more information please contact your CCM.<br/><br/>"
                           + "This is system generated email, please do not reply.<br/><br/>Thanks,<br/>Support Team";
                            try
                            {
                            using (MailMessage mm = new MailMessage())
                            {                                
                                // Sender address, display name, server, port, password and timeout
                                // all come from settings in Common.Common.
                                mm.From = new MailAddress(Common.Common.FromEmail, Common.Common.EmailDisplayName);                                
                                mm.To.Add(dealerEmail);
                                
                                if (!string.IsNullOrEmpty(ccEmails))
                                {
                                    // CcEmails is a comma-separated list. Blank entries are
                                    // skipped and each address is trimmed. A malformed address
                                    // makes MailAddress throw, and no mail is sent.
                                    string[] ccList = ccEmails.Split(',');
                                    foreach (var email in ccList)
                                    {
                                        if (!string.IsNullOrWhiteSpace(email))
                                        {
                                            mm.CC.Add(new MailAddress(email.Trim()));
                                        }
                                    }
                                }
                                
                                // The subject repeats the document number so the dealer can match
                                // the mail to the order.
                                mm.Subject = "Spare part order " + docNo + " has been deleted by HO SPD team";
                                mm.IsBodyHtml = true;
                                mm.Body = body;                                
                                // Both the message and the SMTP client are disposed by their using
                                // blocks, whether or not the send succeeds.
                                using (SmtpClient smtp = new SmtpClient(Common.Common.SMTPServer, Common.Common.SMTPPort))
                                {
                                    smtp.Credentials = new NetworkCredential(Common.Common.FromEmail, Common.Common.FromPassword);
                                    smtp.EnableSsl = false;
                                    // SmtpClient.Timeout is in milliseconds, so the setting's
                                    // value is read as milliseconds.
                                    smtp.Timeout = Common.Common.SMTPTimeout;
                                    smtp.Send(mm);
                                }
                            }
                            }
                            catch (Exception)
                            {
                            }
                        }                        
                    }
                }
            }
            catch (Exception)
            {
                // -1 marks an exception raised before or while reading the result; a mail failure
                // does not reach here because it has its own catch.
                rs = -1;
            }            
            return rs;
        }
        /// <summary>
        /// Returns the part lines of one order with delivery, invoice, transport and SAP status
        /// details. A null id is sent as 0, and an exception is logged to error_log.txt with the
        /// list returned as far as it got.
        /// </summary>
        public List<SparePartOrderDetail> GetSparePartOrderDetail(int? PurchaseOrderId)
        {
            List<SparePartOrderDetail> rs = new List<SparePartOrderDetail>();                        
            try
            {                
                DbParam[] dbParams = new DbParam[1];
                dbParams[0] = new DbParam("@trn_purchase_order_id", PurchaseOrderId ?? 0, SqlDbType.Int);                
                DataSet ds = Db.GetDataSet("usp_spd_get_order_part_list", dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Most fields are kept as strings, including the quantities delieverd_qty
                        // and invoice_qty, while part_qty is read as an integer.
                        SparePartOrderDetail m = new SparePartOrderDetail()
                        {
                            delieverd_qty = Db.ToString(dr["delieverd_qty"]),
                            delivery_date = Db.ToString(dr["delivery_date"]),
                            delivery_no = Db.ToString(dr["delivery_no"]),
                            invoice_no = Db.ToString(dr["invoice_no"]),
                            invoice_qty = Db.ToString(dr["invoice_qty"]),
                            lr_date = Db.ToString(dr["lr_date"]),
                            lr_no = Db.ToString(dr["lr_no"]),
                            order_number = Db.ToString(dr["order_number"]),
                            part_desc = Db.ToString(dr["part_desc"]),
                            part_no = Db.ToString(dr["part_no"]),
                            part_qty = Db.ToInteger(dr["part_qty"]),
                            plant_code = Db.ToString(dr["plant_code"]),
                            sales_odr_no = Db.ToString(dr["sales_odr_no"]),
                            sap_part_order_mst_id = Db.ToInteger(dr["sap_part_order_mst_id"]),
                            sr_no = Db.ToLong(dr["sr_no"]),
                            transporter_name = Db.ToString(dr["transporter_name"]),
                            sales_odr_part_no = Db.ToString(dr["sales_odr_part_no"]),
                            sap_message = Db.ToString(dr["sap_message"]),
                            sap_status = Db.ToString(dr["sap_status"]),
                            bill_to=Db.ToString(dr["bill_to"]),
                            ship_to=Db.ToString(dr["ship_to"]),
                        };
                        rs.Add(m);
                    }
                }
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText("error_log.txt", string.Format("{0}: Error in GetSparePartOrderDetail(PurchaseOrderId={1}) - {2}\n", DateTime.Now, PurchaseOrderId ?? 0, ex.Message));
            }
            return rs;
        }
        /// <summary>
        /// Returns the states in a zone as id and name pairs; exceptions are logged and the list
        /// returned as far as it was filled.
        /// </summary>
        public List<CommonObject> GetStatesList(int? zoneId)
        {
            
            List<CommonObject> rs = new List<CommonObject>();
            try
            {                
                DbParam[] dbParams = new DbParam[1];
                // zoneId is sent as given, so a null zone reaches the procedure as null.
                dbParams[0] = new DbParam("@zone_id", zoneId, SqlDbType.Int);                
                DataSet ds = Db.GetDataSet("usp_spd_get_states_list", dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        rs.Add(new CommonObject()
                        {
                            Id = Db.ToInteger(dr["Id"]),
                            Name = Db.ToString(dr["Name"])
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText("error_log.txt", string.Format("{0}: Error in GetStatesList(zoneId={1}) - {2}\n", DateTime.Now, zoneId ?? 0, ex.Message));
            }
            return rs;
        }
        /// <summary>
        /// Returns dealers for a zone and state as id and name pairs, taken from adm_dealer_id and
        /// adm_dealer_name. Exceptions are logged to error_log.txt.
        /// </summary>
        public List<CommonObject> GetDealersList(int? zoneId, int? stateId)
        {            
            List<CommonObject> rs = new List<CommonObject>();            
            try
            {                
                DbParam[] dbParams = new DbParam[2];
                dbParams[0] = new DbParam("@zone_id", zoneId, SqlDbType.Int);
                dbParams[1] = new DbParam("@state_id", stateId, SqlDbType.Int);                
                DataSet ds = Db.GetDataSet("usp_spd_dealer_master_data", dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        rs.Add(new CommonObject()
                        {
                            Id = Db.ToInteger(dr["adm_dealer_id"]),
                            Name = Db.ToString(dr["adm_dealer_name"])
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText("error_log.txt", string.Format("{0}: Error in GetDealersList(zoneId={1}, stateId={2}) - {3}\n", DateTime.Now, zoneId ?? 0, stateId ?? 0, ex.Message));
            }
            return rs;
        }
        /// <summary>
        /// Returns the dealer's outstanding amount for an order, read from the first column of the
        /// first row, or null when there is no row or an exception occurs.
        /// </summary>
        public decimal? GetDealerOutstandingDetail(int? PurchaseOrderId, int? DealerId)
        {
            // Null means no amount was found, which a caller can tell apart from an amount of 0.
            decimal? rs = null;
            try
            {                
                DbParam[] dbParams = new DbParam[2];
                dbParams[0] = new DbParam("@purchase_order_id", PurchaseOrderId, SqlDbType.Int);
                dbParams[1] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);                
                DataSet ds = Db.GetDataSet("usp_spd_get_dealer_outstanding_detail", dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // The value is read by column position 0, so the procedure's first column must
                    // be the amount.
                    rs = Db.ToDecimal(ds.Tables[0].Rows[0][0]);
                }
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText("error_log.txt", string.Format("{0}: Error in GetDealerOutstandingDetail(PurchaseOrderId={1}, DealerId={2}) - {3}\n", DateTime.Now, PurchaseOrderId ?? 0, DealerId ?? 0, ex.Message));
            }            
            return rs;
        }

        /// <summary>
        /// Returns parts with their minimum and maximum order quantities, filtered by search text.
        /// Each item also carries the total row count from the second table.
        /// </summary>
        public List<SpareDetail> GetSpareDetails(int pageno, int pagesize, string search)
        {
            var model = new List<SpareDetail>();
            DbParam[] dbParams = new DbParam[1];
            // A null search is normalised to an empty string before being sent.
            if (search==null||search=="")
            {
                search = "";
            }
            dbParams[0] = new DbParam("@search", search, SqlDbType.VarChar);
            var dt = Db.GetDataSet("usp_get_part_min_max_order_Report",dbParams);
            if(dt.Tables[0].Rows.Count>0 || dt!=null)
            {
                int totalrows = 0;
                if (dt.Tables[1].Rows.Count > 0 || dt != null)
                {
                    // totalrows is parsed from its text with int.Parse, which throws
                    // FormatException if the column is empty or not a whole number.
                    totalrows =int.Parse(dt.Tables[1].Rows[0]["totalrows"].ToString());
                }
                foreach (DataRow row in dt.Tables[0].Rows)
                {
                    SpareDetail spare = new SpareDetail();
                    spare.Part_No = row["name"].ToString();
                    spare.Id = int.Parse(row["Id"].ToString());
                    spare.Description = row["description"].ToString();
                    // An empty quantity is replaced with "0.0" before parsing, so a NULL
                    // max_order_qty becomes 0.
                    spare.Maximum_Order_Qty = double.Parse(!string.IsNullOrEmpty(row["max_order_qty"].ToString()) ? row["max_order_qty"].ToString(): "0.0");
                    spare.Minimum_Order_Qty = double.Parse(!string.IsNullOrEmpty(row["min_order_qty"].ToString()) ? row["min_order_qty"].ToString():"0.0");
                    // The same total is copied onto every item; with totalrows 250, each
                    // SpareDetail has TotalRows 250.
                    spare.TotalRows = totalrows;
                    model.Add(spare);
                }
            }
            return model;
        }

        /// <summary>
        /// Sets a part's maximum order quantity by id and returns the revert value from the first
        /// row of the first result table, parsed as an integer.
        /// </summary>
        public int UpdateMaximumOrderQuantity(int maxqtyorder,int id)
        {
            DbParam[] dbParams = new DbParam[2];
            dbParams[0] = new DbParam("@maxorder", maxqtyorder, SqlDbType.Int);
            dbParams[1] = new DbParam("@id", id, SqlDbType.Int);
            var output = Db.GetDataSet("usp_update_max_order_quantity",dbParams);
            // int.Parse throws if revert is not a whole number, and indexing Rows[0] throws if the
            // procedure returns no row.
            return int.Parse(output.Tables[0].Rows[0]["revert"].ToString());
        }

        /// <summary>
        /// Server-side paged part list driven by a CommonSearchCriteria: page, search, dealer,
        /// company, user, date range, sort column and direction, and per-column filters. The total
        /// comes from the TotalCount column, not count.
        /// </summary>
        public IList<Part> GetPartMasterListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            IList<Part> partList = new List<Part>();

            DbParam[] dbParams = new DbParam[12];
            dbParams[0] = new DbParam("@page_index", criteria.PageIndex, SqlDbType.Int);
            dbParams[1] = new DbParam("@page_size", criteria.PageSize, SqlDbType.Int);
            dbParams[2] = new DbParam("@search_string", criteria.SearchText, SqlDbType.VarChar);
            dbParams[3] = new DbParam("@dealer_id", criteria.DealerId, SqlDbType.Int);
            dbParams[4] = new DbParam("@company_id", criteria.CompanyId, SqlDbType.Int);
            dbParams[5] = new DbParam("@user_id", criteria.UserId, SqlDbType.Int);
            // @hp_id is always 0 here; the criteria object has no value for it.
            dbParams[6] = new DbParam("@hp_id", 0, SqlDbType.Int);
            dbParams[7] = new DbParam("@from_date", criteria.FromDate, SqlDbType.DateTime);
            dbParams[8] = new DbParam("@to_date", criteria.ToDate, SqlDbType.DateTime);
            dbParams[9] = new DbParam("@sort_column", criteria.SortColumn, SqlDbType.VarChar);
            dbParams[10] = new DbParam("@sort_direction", criteria.SortDirection, SqlDbType.VarChar);
            // Column filters are flattened into one string by SerializeColumnFilters, or null when
            // there are none.
            dbParams[11] = new DbParam("@column_filters", SerializeColumnFilters(criteria.ColumnFilters), SqlDbType.VarChar);
            
            var dataset = Db.GetDataSet("usp_mst_part_master_list_paging_new", dbParams);
            
            totalRecords = 0;
            // Rows are read with just one table; the total is read only if a second table with a
            // row exists, otherwise it stays 0.
            if (dataset != null && dataset.Tables.Count > 0)
            {
                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    partList.Add(FillPartMasterNew(dataRow));
                }

                // Unlike the older paged methods, an empty second table is checked for before
                // Rows[0] is read.
                if (dataset.Tables.Count > 1 && dataset.Tables[1].Rows.Count > 0)
                {
                    var row = dataset.Tables[1].Rows[0];
                    totalRecords = Db.ToInteger(row["TotalCount"]);
                }
            }

            return partList;
        }

        /// <summary>
        /// Turns column filters into the single string the procedure expects. Returns null for a
        /// null or empty dictionary, so no filter text is sent at all.
        /// </summary>
        private string SerializeColumnFilters(Dictionary<string, string> columnFilters)
        {
            if (columnFilters == null || columnFilters.Count == 0)
                return null;

            // Each entry becomes key:value and entries are joined with a vertical bar, so {code:
            // A1, status: Open} becomes "code:A1|status:Open", in the dictionary's enumeration
            // order.
            return string.Join("|", columnFilters.Select(kvp => $"{kvp.Key}:{kvp.Value}"));
        }

        /// <summary>
        /// Same mapping as FillPartMaster, kept separately for the server-side procedure;
        /// dealer_code is optional here too and its absence is ignored.
        /// </summary>
        private Part FillPartMasterNew(DataRow row)
        {
            var part = new Part();
            part.Id = Db.ToInteger(row["mst_material_id"]);
            part.Code = Db.ToString(row["code"]);
            part.Name = Db.ToString(row["name"]);
            part.Description = Db.ToString(row["description"]);
            part.ShortName = Db.ToString(row["short_name"]);
            part.RefCode = Db.ToString(row["ref_code"]);
            part.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
            part.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
            part.CBy = Db.ToInteger(row["c_by"]);
            part.CTime = Db.ToDateTime(row["c_time"]);
            part.IsActive = Db.ToChar(row["is_active"]);
            part.UBy = Db.ToInteger(row["u_by"]);
            part.UTime = Db.ToDateTime(row["u_time"]);
            part.CanDelete = Db.ToInteger(row["can_delete"]);
            part.CanEdit = Db.ToInteger(row["can_edit"]);
            // A NULL mrp is replaced by the string "0.00" before conversion.
            part.MRP = Db.ToDecimal(Convert.ToString(row["mrp"]) == "" ? "0.00" : row["mrp"]);
            part.SupplierName = Db.ToString(row["supplier_name"]);
            part.IsHoursPreventPart = Db.ToInteger(row["is_hours_prevent_part"]);
            // The catch covers a result with no dealer_code column, leaving DealerCode unset.
            try
            {
                part.DealerCode = Db.ToString(row["dealer_code"]);
            }
            catch (Exception)
            {
            }

            return part;
        }

        /// <summary>
        /// Server-side paged list of lost sales driven by a CommonSearchCriteria, returning the
        /// total through the out parameter total.
        /// </summary>
        public IList<LostSales> GetLostSalesServerSide(CommonSearchCriteria c, out int total)
        {
            var result = new List<LostSales>();
            total = 0;

            // Column filters (same style used above for Part-master)
            var filters = c.ColumnFilters ?? new Dictionary<string, string>();

            // The parameters mirror GetPartMasterListServerSide except for @hp_id, which this
            // procedure does not take.
            var dbParams = new DbParam[]
            {
                new DbParam("@page_index", c.PageIndex, SqlDbType.Int),
                new DbParam("@page_size", c.PageSize, SqlDbType.Int),
                new DbParam("@search_string", c.SearchText, SqlDbType.VarChar),
                new DbParam("@dealer_id", c.DealerId, SqlDbType.Int),
                new DbParam("@company_id", c.CompanyId, SqlDbType.Int),
                new DbParam("@user_id", c.UserId, SqlDbType.Int),
                new DbParam("@from_date", c.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", c.ToDate, SqlDbType.DateTime),
                new DbParam("@sort_column", c.SortColumn, SqlDbType.VarChar),
                new DbParam("@sort_direction", c.SortDirection, SqlDbType.VarChar),
                new DbParam("@column_filters", SerializeColumnFilters(filters), SqlDbType.VarChar)
            };

            var ds = Db.GetDataSet("usp_spr_lost_sales_list_paging_new", dbParams);
            // The null-conditional makes the comparison false when ds is null, so a missing
            // dataset yields an empty list and total 0.
            if (ds?.Tables.Count > 1)
            {
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    // DocDate is always parsed and formatted here, unlike LostSalesList, which
                    // gives an empty string for an empty date; Id is filled from
                    // spr_lost_sales_id.
                    result.Add(new LostSales
                    {
                        Id       = Db.ToInteger(r["spr_lost_sales_id"]),
                        DocNo    = Db.ToString(r["doc_no"]),
                        DocDate  = Db.ToDateTime(r["doc_date"]).ToString("dd/MM/yyyy"),
                        PartNo   = Db.ToString(r["code"]),
                        Quantity = Db.ToInteger(r["quantity"]),
                        Remark   = Db.ToString(r["remarks"]),
                        Status   = Db.ToString(r["status"])
                    });
                }

                // The total is read from TotalCount in the first row of the second table.
                total = Db.ToInteger(ds.Tables[1].Rows[0]["TotalCount"]);
            }
            return result;
        }
        #endregion
    }
}

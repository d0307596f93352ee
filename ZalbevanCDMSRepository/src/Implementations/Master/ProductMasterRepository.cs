/*
 * Maps the product master tables between SQL Server stored procedures and the business models,
 * covering implements and their groups, spare parts, materials, material types, their attributes
 * and attribute values, models, RTO offices, variant colors, GST rates, platforms, fuels, BS
 * levels, zones, tehsils and area offices. Every public method builds a DbParam array, calls one
 * static Db helper, and turns each returned DataRow into a model through a private Fill method, so
 * one mapper can serve several procedures that return the same columns. Paged reads expect two
 * result tables, the page rows first and a one-row count second. The class holds no state of its
 * own, so calls do not depend on each other's order. Several save and read methods take dealer,
 * company or user from the Common.Common session accessors instead of from their arguments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Master;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;


namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    /// <summary>
    /// Every query goes through the static Db helper, so there is nothing to construct or dispose
    /// per call, and one instance can serve any number of requests. Each method works against one
    /// named procedure. The DbParam names and types must match that procedure's declaration
    /// exactly.
    /// </summary>
    public class ProductMasterRepository : IProductMasterRepository
    {
        //Implement
        public IList<Implement> GetImplementList(int pageIndex, int pageSize, int group,int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Starts with an empty list, so the caller always gets a list and never null, even
            // when the procedure returns too few result tables.
            IList<Implement> items = new List<Implement>();
            // The int group value goes out under @group along with the paging, dealer, company and
            // user values. How pageIndex is counted, from zero or from one, is decided inside
            // usp_mst_implement_list_paging and not here.
            DbParam[] parameters =
            {
                new DbParam("@page_index",  pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@group", group, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            // The procedure returns a DataSet. Table 0 holds the rows for the requested page and
            // table 1 holds the total number of matching rows, which the caller needs for its
            // pager.
            DataSet ds = Db.GetDataSet("usp_mst_implement_list_paging", parameters);
            // An out parameter must be assigned on every path, so it is zeroed before the result
            // shape is checked. If the DataSet is null or has a single table, the caller sees 0
            // records and an empty list.
            recordsCount = 0;
            // Both tables must be present before either is read. With only the page table
            // returned, no rows are mapped at all rather than a partial result.
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    items.Add(FillImplement(row));
                }
                // The count table must contain at least one row. Indexing Rows[0] on an empty
                // table throws IndexOutOfRangeException before the null test on the next line is
                // reached. The same rule holds for every paged method below that reads table 1
                // this way.
                DataRow tempRow = ds.Tables[1].Rows[0];
                if (tempRow != null)
                {
                    // The total comes from the column named "count". For 45 matching rows and a
                    // page size of 10, table 0 carries at most 10 rows while this value stays 45
                    // on every page.
                    recordsCount = Db.ToInteger(tempRow["count"]);
                }
            }
            return items;
        }

        public Implement GetImplementById(int dealerId, int companyId, int implementId)
        {
            // The lookup is scoped to dealer and company as well as the implement id, so an id
            // from another dealer or company can come back as not found.
            DbParam[] parameters =
            {
                new DbParam("@mst_implement_id", implementId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };

            Implement Implement = null;
            // A null row means no match. The method then returns null instead of an empty
            // Implement.
            DataRow row = Db.GetDataRow("usp_mst_implement_get", parameters);
            if (row != null)
            {
                Implement = FillImplement(row);
            }

            return Implement;
        }

        public IList<Implement> GetImplementList(int dealerId, int companyId, bool flag = false)
        {
            // Unlike the group, material, material type and model lists further down, this unpaged
            // list returns an empty list when nothing matches, so callers can enumerate it without
            // a null check.
            IList<Implement> items = new List<Implement>();

            // The flag is sent as a SQL bit, and usp_mst_implement_list decides what it filters.
            // Its default here is false, while the material type and attribute lists default it to
            // true.
            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };

            DataTable table = Db.GetDataTable("usp_mst_implement_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    items.Add(FillImplement(row));
                }
            }

            return items;
        }

        public int SaveImplement(Implement implement)
        {
            // The implement's Dealer and Dealer.Company are dereferenced while the array is built,
            // so both must be set, or a NullReferenceException is thrown before any database call.
            // The char IsActive is sent under a VarChar type.
            DbParam[] parameters =
            {
                new DbParam("@mst_implement_id", implement.Id, SqlDbType.Int),
                new DbParam("@mst_modelgroup_id", implement.ModelGroupId, SqlDbType.Int),
                new DbParam("@code", implement.Code, SqlDbType.VarChar),
                new DbParam("@description", implement.Description, SqlDbType.VarChar),
                new DbParam("@name", implement.Name, SqlDbType.VarChar),
                new DbParam("@short_name", implement.ShortName, SqlDbType.VarChar),
                new DbParam("@ref_code", implement.RefCode, SqlDbType.VarChar),
                new DbParam("@image_name", implement.ImageName, SqlDbType.VarChar),
                new DbParam("@is_active", implement.IsActive, SqlDbType.VarChar),
                new DbParam("@adm_dealer_id", implement.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", implement.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@c_by", implement.CBy, SqlDbType.Int) 
            };

            // The same procedure handles both insert and update, and the current Id is passed so
            // it can tell the two apart. The int that Db.Insert returns is handed back unchanged.
            return Db.Insert("usp_mst_implement_ins_upd", parameters, true);
        }
        /// <summary>
        /// Shared by the paged, by-id and unpaged implement reads, so each of those procedures must
        /// return every column read in the initializer. Only implement_group_name may be absent.
        /// </summary>
        private Implement FillImplement(DataRow row)
        {
            var implement = new Implement()
            {
                Id = Db.ToInteger(row["mst_model_id"]),
                ModelGroupId = Db.ToInteger(row["mst_modelgroup_id"]),
                Code = Db.ToString(row["Code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
            // ImageName is rebuilt from the raw column value. For a stored value "rotavator.png"
            // the model gets Common.Common.ModelRetPath followed by "rotavator.png". An empty
            // converted value stays "" so no bare path prefix appears.
            var imageName = Db.ToString(row["image_name"]);
            implement.ImageName = imageName != "" ? Common.Common.ModelRetPath + imageName : "";
            // The DataRow indexer throws ArgumentException when a column is missing. Catching it
            // lets result sets without implement_group_name still map, with the group name left
            // empty.
            try
            {
                implement.ImplementGroupName = Db.ToString(row["implement_group_name"]);
            }
            catch (Exception)
            {
                implement.ImplementGroupName = "";
            }
            return implement;
        }

        //ImplementGroup
        public IList<ImplementGroup> GetImplementGroupList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Same two-table paging contract as the implement list, except that the free text goes
            // to @search_string instead of a group id.
            IList<ImplementGroup> items = new List<ImplementGroup>();
            DbParam[] parameters =
            {
                new DbParam("@page_index",  pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_mst_implement_group_list_paging", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    items.Add(FillImplementGroup(row));
                }
                // As with every paged method here, Rows[0] needs the count table to hold at least
                // one row.
                DataRow tempRow = ds.Tables[1].Rows[0];
                if (tempRow != null)
                {
                    recordsCount = Db.ToInteger(tempRow["count"]);
                }
            }
            return items;
        }

        public ImplementGroup GetImplementGroupById(int dealerId, int companyId, int implementGroupId)
        {
            // The procedure receives the group id first, then dealer and company, while the method
            // takes dealer and company first. Callers must keep the argument order of the
            // signature.
            DbParam[] parameters =
            {
                new DbParam("@mst_implement_group_id", implementGroupId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };

            ImplementGroup implementGroup = null;
            // A null row becomes a null result.
            DataRow row = Db.GetDataRow("usp_mst_implement_group_get", parameters);
            if (row != null)
            {
                implementGroup = FillImplementGroup(row);
            }
            return implementGroup;
        }

        public IList<ImplementGroup> GetImplementGroupList(int dealerId, int companyId, bool flag = false)
        {
            // Starts as null and is only allocated once rows exist, so this method returns null,
            // not an empty list, when the procedure finds nothing. Callers must null-check before
            // enumerating.
            IList<ImplementGroup> list = null;

            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };

            // The flag defaults to false and goes out as a bit. Its filtering meaning lives in
            // usp_mst_implement_group_list.
            DataTable table = Db.GetDataTable("usp_mst_implement_group_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                list = new List<ImplementGroup>();
                foreach (DataRow row in table.Rows)
                {
                    list.Add(FillImplementGroup(row));
                }
            }

            return list;
        }

        public int SaveImplementGroup(ImplementGroup implementGroup)
        {
            // Carries no model group or image fields, unlike SaveImplement. Dealer and
            // Dealer.Company must be non-null because both are dereferenced here.
            DbParam[] parameters =
            {
                new DbParam("@mst_implement_group_id", implementGroup.Id, SqlDbType.Int),
                new DbParam("@code", implementGroup.Code, SqlDbType.VarChar),
                new DbParam("@description", implementGroup.Description, SqlDbType.VarChar),
                new DbParam("@name", implementGroup.Name, SqlDbType.VarChar),
                new DbParam("@short_name", implementGroup.ShortName, SqlDbType.VarChar),
                new DbParam("@ref_code", implementGroup.RefCode, SqlDbType.VarChar),
                new DbParam("@c_by", implementGroup.CBy, SqlDbType.Int),
                new DbParam("@is_active", implementGroup.IsActive, SqlDbType.VarChar),
                new DbParam("@adm_company_id", implementGroup.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", implementGroup.Dealer.DealerId, SqlDbType.Int)
            };

            // The one procedure either inserts or updates depending on the Id passed. Its int
            // result is returned as Db.Insert gives it.
            return Db.Insert("usp_mst_implement_group_ins_upd", parameters, true);
        }
        /// <summary>
        /// Used by all three group reads, and no column read is optional. A result set missing any
        /// one of them throws ArgumentException from the DataRow indexer.
        /// </summary>
        private ImplementGroup FillImplementGroup(DataRow row)
        {
            return new ImplementGroup()
            {
                Id = Db.ToInteger(row["mst_materialtype_attribute_value_id"]),
                Code = Db.ToString(row["Code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        //Spare Part
        public IList<Material> GetSparePartList(int pageIndex, int pageSize, string filter, int supplyLineId, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Spare parts are returned as Material objects, but only a handful of fields are
            // filled. Everything else, including dates, tax fields and the nested Dealer data,
            // keeps whatever a new Material holds.
            IList<Material> items = new List<Material>();
            // supplyLineId is sent as @supplier_line_id, placed last in the array after the scope
            // and user values.
            DbParam[] parameters =
            {
                new DbParam("@page_index",  pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int),
                new DbParam("@supplier_line_id", supplyLineId, SqlDbType.Int),
            };
            DataSet ds = Db.GetDataSet("usp_mst_spare_part_list_paging", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Mapped inline instead of through FillMaterial because the spare part
                    // procedure returns only id, code, description, name and gndp. FillMaterial
                    // would throw on the columns this result lacks.
                    var materialttype = new Material()
                    {
                        Id = Db.ToInteger(row["mst_material_id"]),
                        Code = Db.ToString(row["Code"]),
                        Description = Db.ToString(row["description"]),
                        Name = Db.ToString(row["name"]),
                        GNdp = Db.ToDecimal(row["gndp"]) 
                    };
                    items.Add(materialttype);
                }
                // The count table must hold a row, as with every other paged read.
                DataRow tempRow = ds.Tables[1].Rows[0];
                if (tempRow != null)
                {
                    recordsCount = Db.ToInteger(tempRow["count"]);
                }
            }
            return items;
        }

       

        //Material
        public IList<Material> GetMaterialList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Unlike the spare part list, each row here goes through FillMaterial, so the paging
            // procedure must return the full material column set.
            IList<Material> items = new List<Material>();
            DbParam[] parameters =
            {
                new DbParam("@page_index",  pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_mst_material_list_paging", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    items.Add(FillMaterial(row));
                }
                DataRow tempRow = ds.Tables[1].Rows[0];
                if (tempRow != null)
                {
                    recordsCount = Db.ToInteger(tempRow["count"]);
                }
            }
            return items;
        }

        public Material GetMaterialById(int dealerId, int companyId, int materialId)
        {
            // The procedure name ends in "get1" and returns several tables. The material, its fuel
            // links and related data are read from separate tables of one DataSet.
            DbParam[] parameters =
            {
                new DbParam("@mst_material_id", materialId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };

            // The DataSet is disposed when the block exits, including the early return inside it.
            // By then all needed values have been converted into the Material.
            using (var ds = Db.GetDataSet("usp_mst_material_get1", parameters))
            {
                // Not found is only reported when table 0 is missing or empty. In that case
                // control falls through to the null return after the block.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // FillMaterial leaves FuelIds empty, and the code that follows replaces them
                    // with the links from the second table.
                    var material = FillMaterial(ds.Tables[0].Rows[0]);
                    // Table 1 lists fuel links for the material, one row each, with FuelId and
                    // is_active columns.
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        var ids = new List<int>();
                        foreach (DataRow row in ds.Tables[1].Rows)
                        {
                            // Only rows whose converted is_active equals "Y" exactly, by an
                            // ordinal and case-sensitive comparison, are kept. For rows (FuelId 3,
                            // "Y"), (4, "N") and (7, "Y"), FuelIds becomes [3, 7].
                            if (Db.ToString(row["is_active"]) == "Y")
                            {
                                ids.Add(Db.ToInteger(row["FuelId"]));
                            }


                            
                        }
                        // The array is built even when every row was inactive, so FuelIds is then
                        // empty rather than null.
                        material.FuelIds = ids.ToArray();
                    }
                    else
                    {
                        // Without a fuel table, or with an empty one, FuelIds is set explicitly to
                        // an empty array so later code can enumerate it without a null check.
                        material.FuelIds = new int[0];
                    }

                    // pull price/image pairs for edit
                    material.ColorPricePairs = GetColorPricePairs(material.Id);

                    // For later checkbox recheck, derive ids from pairs
                    material.SelectedColorIds = material.ColorPricePairs?
                        .Select(cp => cp.VariantColorId)
                        .ToArray() ?? new int[0];

                    // Returning inside the using block still disposes the DataSet before control
                    // reaches the caller.
                    return material;
                }
            }
            // Reached only when the first table had no material row.
            return null;
        }

        public IList<Material> GetMaterialList(int dealerId, int companyId, bool flag = false)
        {
            // Returns null, not an empty list, when the procedure yields no rows, matching the
            // group list above.
            IList<Material> list = null;

            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };

            DataTable table = Db.GetDataTable("usp_mst_material_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                list = new List<Material>();
                foreach (DataRow row in table.Rows)
                {
                    list.Add(FillMaterial(row));
                }
            }

            return list;
        }

        //MaterialTypeAttribute

        public MaterialTypeAttribute GetMaterialTypeAttributeByCode(int dealerId, int companyId, string materialType, string attribute)
        {
            // Looks an attribute up by two text codes, the material type and the attribute,
            // instead of by id. Both go out as VarChar.
            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@materialtype", materialType, SqlDbType.VarChar),
                new DbParam("@materialtype_attribute", attribute, SqlDbType.VarChar)
            };

            MaterialTypeAttribute materialTypeAttribute = null;
            // A missing row gives null to the caller.
            DataRow row = Db.GetDataRow("usp_mst_materialtype_attribute_get_bycode", parameters);
            if (row != null)
            {
                materialTypeAttribute = FillMaterialTypeAttribute(row);
            }

            return materialTypeAttribute;
        }

        public MaterialTypeAttribute GetMaterialTypeAttributeById(int dealerId, int companyId, int materialTypeAttributeId)
        {
            // The attribute id parameter here has no "mst_" prefix, unlike the column the mapper
            // reads back. Each name must match its own procedure's declaration.
            DbParam[] parameters =
            {
                new DbParam("@materialtype_attribute_id", materialTypeAttributeId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };

            MaterialTypeAttribute materialTypeAttribute = null;
            DataRow row = Db.GetDataRow("usp_mst_materialtype_attribute_get", parameters);
            if (row != null)
            {
                materialTypeAttribute = FillMaterialTypeAttribute(row);
            }

            return materialTypeAttribute;
        }

        /// <summary>
        /// The flag defaults to true here, not false as in the implement lists. Callers that omit
        /// it get the procedure's behavior for true.
        /// </summary>
        public IList<MaterialTypeAttribute> GetMaterialTypeAttributeList(int dealerId, int companyId, bool flag = true)
        {
            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };

            // Stays null unless at least one row comes back.
            IList<MaterialTypeAttribute> list = null;
            DataTable table = Db.GetDataTable("usp_mst_materialtype_attribute_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                list = new List<MaterialTypeAttribute>();
                foreach (DataRow row in table.Rows)
                {
                    list.Add(FillMaterialTypeAttribute(row));
                }
            }

            return list;
        }

        /// <summary>
        /// Shared by all three attribute reads, with no optional columns.
        /// </summary>
        private MaterialTypeAttribute FillMaterialTypeAttribute(DataRow row)
        {
            // Dealer = { ... } is a nested object initializer. It assigns into the Dealer object
            // that already exists on the new instance and does not create one, so the model's
            // constructor must provide Dealer and Dealer.Company or this line throws
            // NullReferenceException. The same holds for every mapper below that uses this form.
            return new MaterialTypeAttribute()
            {
                MaterialTypeId = Db.ToInteger(row["mst_materialtype_id"]),
                Id = Db.ToInteger(row["mst_materialtype_attribute_id"]),
                Code = Db.ToString(row["code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                Dealer =
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company = {CompanyId = Db.ToInteger(row["adm_company_id"])}
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        

        //MaterialType
        public MaterialType GetMaterialTypeById(int dealerId, int companyId, int materialTypeId)
        {
            // Same id-plus-scope lookup as the other by-id reads. Null comes back when
            // usp_mst_materialtype_get returns no row.
            DbParam[] parameters =
            {
                new DbParam("@mst_materialtype_id", materialTypeId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };

            MaterialType materialType = null;
            DataRow row = Db.GetDataRow("usp_mst_materialtype_get", parameters);
            if (row != null)
            {
                materialType = FillMaterialType(row);
            }

            return materialType;
        }

        /// <summary>
        /// The flag defaults to true. The list is null when the procedure returns nothing.
        /// </summary>
        public IList<MaterialType> GetMaterialTypeList(int dealerId, int companyId, bool flag = true)
        {
            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };

            IList<MaterialType> list = null;
            DataTable table = Db.GetDataTable("usp_mst_materialtype_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                list = new List<MaterialType>();
                foreach (DataRow row in table.Rows)
                {
                    list.Add(FillMaterialType(row));
                }
            }

            return list;
        }

        /// <summary>
        /// This paged overload is scoped by company only and sends no dealer or user value. It
        /// shares the two-table paging contract with the other paged reads.
        /// </summary>
        public IList<MaterialType> GetMaterialTypeList(int pageIndex, int pageSize, string filter, int companyID, out int recordsCount)
        {
            IList<MaterialType> items = new List<MaterialType>();
            DbParam[] parameters =
            {
                new DbParam("@page_index",  pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@adm_company_id", companyID, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_mst_materialtype_list_paging", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    items.Add(FillMaterialType(row));
                }
                // The count table must have a row, or the Rows[0] index throws.
                DataRow tempRow = ds.Tables[1].Rows[0];
                if (tempRow != null)
                {
                    recordsCount = Db.ToInteger(tempRow["count"]);
                }
            }
            return items;
        }

        /// <summary>
        /// Used by the by-id, unpaged and paged material type reads, and it also reads ref_code.
        /// All three procedures therefore have to return that column.
        /// </summary>
        private MaterialType FillMaterialType(DataRow row)
        {
            return new MaterialType()
            {
                Id = Db.ToInteger(row["mst_materialtype_id"]),
                Code = Db.ToString(row["code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                Dealer =
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company = {CompanyId = Db.ToInteger(row["adm_company_id"])}
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                RefCode = Db.ToString(row["ref_code"])
            };
        }

        //MaterialTypeAttributeValue
        public MaterialTypeAttributeValue GetMaterialTypeAttributeValueById(int materialTypeAttributeValueId, int dealerId, int companyId)
        {
            // The parameter order here is value id, dealer, company. Most other by-id methods take
            // dealer and company first, so positional callers must follow this signature.
            DbParam[] parameters =
            {
                new DbParam("@mst_materialtype_attribute_value_id",  materialTypeAttributeValueId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };

            MaterialTypeAttributeValue materialTypeAttributeValue = null;
            DataRow row = Db.GetDataRow("usp_mst_materialtype_attribute_value_get", parameters);
            if (row != null)
            {
                materialTypeAttributeValue = FillMaterialTypeAttributeValue(row);
            }

            return materialTypeAttributeValue;
        }

        /// <summary>
        /// Paged by attribute id instead of by search text: matTypeAttrId narrows the values to one
        /// attribute before paging.
        /// </summary>
        public IList<MaterialTypeAttributeValue> GetMaterialTypeAttributeValueList(int pageIndex, int pageSize, int matTypeAttrId, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<MaterialTypeAttributeValue> items = new List<MaterialTypeAttributeValue>();
            DbParam[] parameters =
            {
                new DbParam("@page_index",  pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@mst_materialtype_attribute_id", matTypeAttrId, SqlDbType.Int),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_mst_materialtype_attribute_value_list_paging", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    items.Add(FillMaterialTypeAttributeValue(row));
                }
                // Rows[0] needs the count table to contain a row.
                DataRow tempRow = ds.Tables[1].Rows[0];
                if (tempRow != null)
                {
                    recordsCount = Db.ToInteger(tempRow["count"]);
                }
            }
            return items;
        }

        public IList<MaterialTypeAttributeValue> GetMaterialTypeAttributeValueList(int dealerId, int companyId, bool flag = true)
        {
            // Starts as an empty list, so this unpaged overload returns an empty list, never null,
            // when nothing matches. Its flag defaults to true.
            IList<MaterialTypeAttributeValue> items = new List<MaterialTypeAttributeValue>();

            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };

            DataTable table = Db.GetDataTable("usp_mst_materialtype_attribute_value_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    items.Add(FillMaterialTypeAttributeValue(row));
                }
            }

            return items;
        }

        public int SaveMaterialTypeAttributeValue(MaterialTypeAttributeValue materialTypeAttributeValue)
        {
            // The value id is sent near the end of the array while the parent attribute id comes
            // first. The ins_upd procedure uses the value id to choose between insert and update.
            // Dealer and Dealer.Company must be non-null.
            DbParam[] parameters =
            {
                new DbParam("@mst_materialtype_attribute_id", materialTypeAttributeValue.MaterialTypeAttributeId, SqlDbType.Int),
                new DbParam("@code", materialTypeAttributeValue.Code, SqlDbType.VarChar),
                new DbParam("@description", materialTypeAttributeValue.Description, SqlDbType.VarChar),
                new DbParam("@name", materialTypeAttributeValue.Name, SqlDbType.VarChar),
                new DbParam("@short_name", materialTypeAttributeValue.ShortName, SqlDbType.VarChar),
                new DbParam("@is_competitor", materialTypeAttributeValue.IsCompetitor, SqlDbType.VarChar),
                new DbParam("@adm_dealer_id", materialTypeAttributeValue.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", materialTypeAttributeValue.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@c_by", materialTypeAttributeValue.CBy, SqlDbType.Int),
                new DbParam("@is_active", materialTypeAttributeValue.IsActive, SqlDbType.VarChar),
                new DbParam("@mst_materialtype_attribute_value_id", materialTypeAttributeValue.Id, SqlDbType.Int),
                new DbParam("@ref_code", materialTypeAttributeValue.RefCode, SqlDbType.VarChar)
            };

            return Db.Insert("usp_mst_materialtype_attribute_value_ins_upd", parameters, true);
        }

        /// <summary>
        /// Shared by the by-id, paged and unpaged value reads, so each procedure must return all
        /// these columns, including is_competitor.
        /// </summary>
        private MaterialTypeAttributeValue FillMaterialTypeAttributeValue(DataRow row)
        {
            return new MaterialTypeAttributeValue()
            {
                Id = Db.ToInteger(row["mst_materialtype_attribute_value_id"]),
                MaterialTypeAttributeId = Db.ToInteger(row["materialtype_attribute_id"]),
                Code = Db.ToString(row["Code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                IsCompetitor = Db.ToChar(row["is_competitor"]),
                Dealer =
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company = {CompanyId = Db.ToInteger(row["adm_company_id"])}
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

       

        //Model
        public IList<Model> GetZalbevanModelList(int dealerId, int companyId, bool flag = false)
        {
            // Returns null when the procedure finds no models, like the other unpaged model list.
            IList<Model> list = null;

            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };

            DataTable table = Db.GetDataTable("usp_mst_model_list_for_zalbevan", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                list = new List<Model>();
                foreach (DataRow row in table.Rows)
                {
                    // Every row goes through FillModel, so missing optional columns such as
                    // warranty or platform leave their defaults instead of failing.
                    list.Add(FillModel(row));
                }
            }

            return list;
        }

        public Model GetModelById(int dealerId, int companyId, int modelId)
        {
            // Scoped by dealer and company as well as the model id.
            DbParam[] parameters =
            {
                new DbParam("@mst_model_id", modelId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };

            Model model = null;
            // A null row gives a null Model.
            DataRow row = Db.GetDataRow("usp_mst_model_get", parameters);
            if (row != null)
            {
                model = FillModel(row);
            }

            return model;
        }

        public IList<Model> GetModelList(int pageIndex, int pageSize, char isCompetitor, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // isCompetitor is a single char sent under a VarChar type, and the procedure decides
            // how it is matched.
            IList<Model> items = new List<Model>();
            DbParam[] parameters =
            {
                new DbParam("@page_index",  pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@is_competitor", isCompetitor, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_mst_model_list_paging", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    items.Add(FillModel(row));
                }
                DataRow tempRow = ds.Tables[1].Rows[0];
                if (tempRow != null)
                {
                    recordsCount = Db.ToInteger(tempRow["count"]);
                }
            }
            return items;
        }

        /// <summary>
        /// Both parameters have defaults: isCompetitor is the lowercase 'n' and flag is true, so a
        /// call with only dealer and company sends those values. Whether case matters in the
        /// comparison is up to usp_mst_model_list.
        /// </summary>
        public IList<Model> GetModelList(int dealerId, int companyId, char isCompetitor = 'n', bool flag = true)
        {
            // Null, not an empty list, is returned when no rows come back.
            IList<Model> list = null;

            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@is_competitor", isCompetitor, SqlDbType.VarChar),
                new DbParam("@flag", flag, SqlDbType.Bit)
            };

            DataTable table = Db.GetDataTable("usp_mst_model_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                list = new List<Model>();
                foreach (DataRow row in table.Rows)
                {
                    list.Add(FillModel(row));
                }
            }

            return list;
        }
        public int SaveProductType(MaterialType model)
        {
            // Saves a MaterialType, despite the ProductType name, through
            // sp_save_update_material_type. Dealer and Dealer.Company must be non-null.
            DbParam[] parameters =
            {
                new DbParam("@Mst_MaterialType_Id", model.Id, SqlDbType.Int),
                new DbParam("@code", model.Code, SqlDbType.VarChar),
                new DbParam("@description", model.Description, SqlDbType.VarChar),
                new DbParam("@name", model.Name, SqlDbType.VarChar),
                new DbParam("@short_name", model.ShortName, SqlDbType.VarChar),
                new DbParam("@ref_code", model.RefCode, SqlDbType.VarChar),
                new DbParam("@is_active", model.IsActive, SqlDbType.VarChar),
                new DbParam("@adm_dealer_id", model.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", model.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@c_by", model.CBy, SqlDbType.Int)
            };

            // The Db.Insert result is returned unchanged.
            return Db.Insert("sp_save_update_material_type", parameters, true);
        }

        /// <summary>
        /// Sends the material's scalar fields together with two table-valued parameters, so the
        /// material row, its fuel links and its color-price pairs reach the procedure in one call.
        /// </summary>
        public int SaveMaterial(Material material)
        {
            // Build TVP: dbo.ColorPricePairType (VariantColorId, Price, IsActive, VariantColorImage)
            DataTable cpTvp = new DataTable();
            // A DataTable sent as a table-valued parameter is matched to the SQL table type by
            // column position, so these four Columns.Add calls must stay in the order of
            // dbo.ColorPricePairType.
            cpTvp.Columns.Add("VariantColorId", typeof(int));
            cpTvp.Columns.Add("Price", typeof(decimal));
            // IsActive is carried as a string column, so a status such as "Y" goes in as text.
            cpTvp.Columns.Add("IsActive", typeof(string)); 
            cpTvp.Columns.Add("VariantColorImage", typeof(string)); 

            // When there are no pairs, the table is still sent with zero rows instead of a null
            // parameter, which gives the procedure an empty set to work with.
            if (material.ColorPricePairs != null && material.ColorPricePairs.Any())
            {
                // A pair (VariantColorId 2, Price 1500m, IsActive null, image null) becomes the
                // row (2, 1500, "Y", DBNull). A null or empty IsActive defaults to "Y", and a null
                // image is sent as a database null.
                foreach (var cp in material.ColorPricePairs)
                    cpTvp.Rows.Add(
                        cp.VariantColorId,
                        cp.Price,
                        string.IsNullOrEmpty(cp.IsActive) ? "Y" : cp.IsActive,
                        (object)cp.VariantColorImage ?? DBNull.Value
                    );
            }

            // Build TVP: dbo.FuelIdType (FuelId)
            DataTable tvp = new DataTable();
            // A single int column matching dbo.FuelIdType. Each FuelIds entry adds one row, in
            // array order.
            tvp.Columns.Add("FuelId", typeof(int));
            // A null or empty FuelIds still sends a zero-row table.
            if (material.FuelIds != null && material.FuelIds.Any())
            {
                foreach (var id in material.FuelIds)
                    tvp.Rows.Add(id);
            }

            // Structured parameters carry their SQL table type through TypeName, set in the object
            // initializer. Dealer and Dealer.Company must be non-null, or building the array
            // throws before the call.
            DbParam[] prms =
            {
             new DbParam("@mst_material_id", material.Id, SqlDbType.Int),
             new DbParam("@code", material.Code, SqlDbType.VarChar),
             new DbParam("@description", material.Description, SqlDbType.VarChar),
             new DbParam("@name", material.Name, SqlDbType.VarChar),
             new DbParam("@short_name", material.ShortName, SqlDbType.VarChar),
             new DbParam("@ref_code", material.RefCode, SqlDbType.VarChar),
             new DbParam("@mst_materialtype_id", material.MaterialTypeId, SqlDbType.Int),
             new DbParam("@mst_model_id", material.ModelId, SqlDbType.Int),
             new DbParam("@vom_standard", material.VomStandard, SqlDbType.VarChar),
             new DbParam("@fuel_ids", tvp, SqlDbType.Structured) { TypeName = "dbo.FuelIdType" },
             new DbParam("@adm_dealer_id", material.Dealer.DealerId, SqlDbType.Int),
             new DbParam("@adm_company_id", material.Dealer.Company.CompanyId, SqlDbType.Int),
             new DbParam("@c_by", material.CBy, SqlDbType.Int),
             new DbParam("@is_active", material.IsActive, SqlDbType.VarChar),
             new DbParam("@warranty_hours", material.WarrantyHours, SqlDbType.Int),
             new DbParam("@warranty_month", material.WarrantyMonth, SqlDbType.Int),
                // color-price-image pairs
                new DbParam("@color_price_pairs", cpTvp, SqlDbType.Structured) { TypeName = "dbo.ColorPricePairType" },
                new DbParam("@material_image", material.MaterialImage, SqlDbType.VarChar),

            new DbParam("@tax_percent", material.TaxPercent, SqlDbType.Decimal),
            new DbParam("@cgst", material.Cgst, SqlDbType.Decimal),
            new DbParam("@sgst", material.Sgst, SqlDbType.Decimal),
            new DbParam("@igst", material.Igst, SqlDbType.Decimal)

};

            // One procedure receives the scalar fields and both table parameters together. Its int
            // result comes back through Db.Insert.
            return Db.Insert("usp_mst_material_ins_upd2", prms, true);
        }


        /// <summary>
        /// Used by the paged list, by GetMaterialById and by the unpaged list. Every column in the
        /// initializer is required, and only the three display fields are optional.
        /// </summary>
        private Material FillMaterial(DataRow row)
        {
            // The nested Dealer initializer assigns into an existing Dealer and its Company, so
            // Material must create both.
            var m = new Material()
            {
                Id = Db.ToInteger(row["mst_material_id"]),
                ModelId = Db.ToInteger(row["mst_model_id"]),
                Code = Db.ToString(row["Code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                MaterialTypeId = Db.ToInteger(row["mst_materialtype_id"]),
                VomStandard = Db.ToString(row["vom_standard"]),
                Dealer = { DealerId = Db.ToInteger(row["adm_dealer_id"]), Company = { CompanyId = Db.ToInteger(row["adm_company_id"]) } },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                WarrantyHours = Db.ToInteger(row["warranty_hours"]),
                WarrantyMonth = Db.ToInteger(row["warranty_month"]),
                MaterialImage = Db.ToString(row["material_image"]),
                TaxPercent = Db.ToDecimal(row["tax_percent"]),
                Cgst = Db.ToDecimal(row["cgst"]),
                Sgst = Db.ToDecimal(row["sgst"]),
                Igst = Db.ToDecimal(row["igst"])
            };

            // Extra display-only fields from proc
            try
            {
                // All three display fields share one try block. If model_type_name is missing,
                // ModelTypeName and Color_Price are also left unset, even when their columns
                // exist.
                m.ProductTypeMaster = Db.ToString(row["model_type_name"]);
                // The type name comes from a column spelled "matrial_type_name" in the result,
                // which is the spelling the procedure has to return.
                m.ModelTypeName = Db.ToString(row["matrial_type_name"]);
                m.Color_Price = Db.ToString(row["color_price_list"]);
            }
            catch { /* ignore if proc didn’t select them */ }

            // FuelIds always starts empty here. Only GetMaterialById replaces it, with the ids
            // read from its second result table.
            m.FuelIds = new int[] { };
            return m;
        }


        /// <summary>
        /// Reads 'usp_adm_variant_color_price_get_by_material'
        /// (row: variant_color_id, price, is_active, variant_color_image)
        /// </summary>
        private List<ColorPricePair> GetColorPricePairs(int materialId)
        {
            // A single material id parameter. The procedure returns one row per variant color
            // linked to the material.
            var prms = new[]
            {
        new DbParam("@materialId", materialId, SqlDbType.Int)
    };

            // The returned table is enumerated directly, so GetDataTable has to give back a table
            // object for this call.
            var table = Db.GetDataTable("usp_adm_variant_color_price_get_by_material", prms);
            // Always a new list, so the caller gets an empty list, never null, when no pairs
            // exist.
            var list = new List<ColorPricePair>();

            foreach (DataRow r in table.Rows)
            {
                // Database nulls become defaults: price 0m, is_active "Y" and image null. A row
                // (5, NULL, NULL, NULL) maps to VariantColorId 5, Price 0, IsActive "Y",
                // VariantColorImage null, the same defaults SaveMaterial applies when writing.
                list.Add(new ColorPricePair
                {
                    VariantColorId = Db.ToInteger(r["variant_color_id"]),
                    Price = r["price"] == DBNull.Value ? 0m : Db.ToDecimal(r["price"]),
                    IsActive = r["is_active"] == DBNull.Value ? "Y" : Db.ToString(r["is_active"]),
                    VariantColorImage = r["variant_color_image"] == DBNull.Value
                                        ? null : Db.ToString(r["variant_color_image"])
                });
            }
            // GetMaterialById turns this list into SelectedColorIds by taking each pair's
            // VariantColorId in order.
            return list;
        }


        public IList<VariantColor> GetVariantColorList()
        {
            // Null is returned when the procedure yields no rows.
            IList<VariantColor> list = null;

            // The procedure takes no arguments, so null is passed for the parameter array.
            var table = Db.GetDataTable("usp_mst_variant_color_list", null);
            if (table != null && table.Rows.Count > 0)
            {
                list = new List<VariantColor>();
                foreach (DataRow row in table.Rows)
                    list.Add(FillVariantColor(row));
            }
            return list;
        }

        /// <summary>
        /// This mapper reads the "Id" and "Name" columns of the unpaged color list.
        /// FillVariantColors reads variant_color_id and color_name for the paged and by-id
        /// procedures, which return a different column set.
        /// </summary>
        private VariantColor FillVariantColor(DataRow row)
        {
            return new VariantColor()
            {
                Id = Db.ToInteger(row["Id"]),
                Name = Db.ToString(row["Name"])
            };
        }

        public CsvResult BulkUploadMaterial(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId)
        {
            // The caller names the bulk procedure and its table parameter, while dealer, company
            // and user are added here. @retval is declared as an output with a starting value of
            // 0.
            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id",  dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id",  companyId, SqlDbType.Int),
                new DbParam("@c_by",  userId, SqlDbType.Int),
                new DbParam("@retval", 0, SqlDbType.Int, ParameterDirection.Output)
            };
            // GetDataSetBulk2 receives the DataTable together with the name to bind it to, so the
            // DataTable's columns must follow the table type that the procedure declares.
            DataSet ds = Db.GetDataSetBulk2(spName, dt, tableParamName, parameters);
            // Only the first row of the first table is read. When the procedure reports several
            // rows, just that first one reaches the caller.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var row = ds.Tables[0].Rows[0];
                // The procedure's status is mapped field by field: error_type, row_num, name and
                // error_message.
                return new CsvResult()
                {
                    ErrorType = Db.ToString(row["error_type"]),
                    RowNum = Db.ToInteger(row["row_num"]),
                    ManagerName = Db.ToString(row["name"]),
                    ErrorMessage = Db.ToString(row["error_message"])
                };
            }
            // When no result row comes back, a synthetic result is returned with ErrorType
            // "CatchError", RowNum 0 and a "No response from server." message, so callers always
            // receive a CsvResult object.
            return new CsvResult()
            {
                ErrorType = "CatchError",
                RowNum = 0,
                ManagerName = "N/A",
                ErrorMessage = "No response from server."
            };
        }


        //END Material

        public IList<FuelMaster> GetFuelMasterList(int dealerId, int companyId)
        {
            // Scoped by dealer and company only, without paging.
            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };

            // Null is returned when no fuels come back.
            IList<FuelMaster> list = null;
            DataTable table = Db.GetDataTable("usp_mst_fuelmaster_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                list = new List<FuelMaster>();
                foreach (DataRow row in table.Rows)
                {
                    list.Add(FillFuelMaster(row));
                }
            }
            return list;
        }

        /// <summary>
        /// Used only by the unpaged fuel list. It reads year_id into RefListId, which
        /// FillsFuelMaster further down does not read.
        /// </summary>
        private FuelMaster FillFuelMaster(DataRow row)
        {
            return new FuelMaster()
            {
                Id = Db.ToInteger(row["mst_fuel_id"]),
                Name = Db.ToString(row["name"]),
                Code = Db.ToString(row["code"]),
                IsActive = Db.ToChar(row["is_active"]),
                CTime = Db.ToDateTime(row["c_time"]),
                CBy = Db.ToInteger(row["c_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                UBy = Db.ToInteger(row["u_by"]),
                RefListId = Db.ToInteger(row["year_id"]),
                Dealer =
                {
                    Company = {CompanyId = Db.ToInteger(row["adm_company_id"])},
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                }
            };
        }

        public CsvResult BulkUploadMaterialType(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId)
        {
            // Same bulk contract as BulkUploadMaterial: the caller supplies the procedure and
            // table parameter name, and this method adds scope, user and an output @retval.
            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id",  dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id",  companyId, SqlDbType.Int),
                new DbParam("@c_by",  userId, SqlDbType.Int),
                new DbParam("@retval", 0, SqlDbType.Int, ParameterDirection.Output)
            };
            // The first row of the first returned table becomes the result, and later rows are not
            // read.
            DataSet ds = Db.GetDataSetBulk2(spName, dt, tableParamName, parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var row = ds.Tables[0].Rows[0];
                return new CsvResult()
                {
                    ErrorType = Db.ToString(row["error_type"]),
                    RowNum = Db.ToInteger(row["row_num"]),
                    ManagerName = Db.ToString(row["name"]),
                    ErrorMessage = Db.ToString(row["error_message"])
                };
            }
            // The same synthetic CatchError result is returned when nothing comes back.
            return new CsvResult()
            {
                ErrorType = "CatchError",
                RowNum = 0,
                ManagerName = "N/A",
                ErrorMessage = "No response from server."
            };
        }

        

        public int SaveModel(Model model)
        {
            // Dealer and Dealer.Company must be set. ImageName is sent as held on the model, and a
            // model produced by FillModel holds the ModelRetPath prefix, so a loaded model saved
            // back unchanged passes that prefixed form.
            DbParam[] parameters =
            {
                new DbParam("@mst_model_id", model.Id, SqlDbType.Int),
                new DbParam("@mst_manufacturer_id", model.ManufacturerId, SqlDbType.Int),
                new DbParam("@mst_hp_id", model.HpId, SqlDbType.Int),
                new DbParam("@mst_brand_id", model.BrandId, SqlDbType.Int),
                new DbParam("@mst_modelgroup_id", model.ModelGroupId, SqlDbType.Int),
                new DbParam("@code", model.Code, SqlDbType.VarChar),
                new DbParam("@description", model.Description, SqlDbType.VarChar),
                new DbParam("@name", model.Name, SqlDbType.VarChar),
                new DbParam("@short_name", model.ShortName, SqlDbType.VarChar),
                new DbParam("@ref_code", model.RefCode, SqlDbType.VarChar),
                new DbParam("@mst_materialtype_id", model.MaterialTypeId, SqlDbType.Int),
                new DbParam("@image_name", model.ImageName, SqlDbType.VarChar),
                new DbParam("@is_active", model.IsActive, SqlDbType.VarChar),
                new DbParam("@loyal_points", model.LoyalPoints, SqlDbType.Int),
                new DbParam("@rb_loyal_points", model.RbLoyalPoints, SqlDbType.Int),
                new DbParam("@adm_dealer_id", model.Dealer.DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", model.Dealer.Company.CompanyId, SqlDbType.Int),
                new DbParam("@c_by", model.CBy, SqlDbType.Int),
                new DbParam("@bslevel_id", model.BSLevelId, SqlDbType.Int),
                new DbParam("@warranty_months", model.WarrantyMonths, SqlDbType.Int),
                new DbParam("@warranty_hours", model.WarrantyHours, SqlDbType.Int),
                new DbParam("@platform_id", model.PlatformId, SqlDbType.Int) };
            // The model ins_upd procedure returns its int through Db.Insert.
            return Db.Insert("usp_mst_model_ins_upd", parameters, true);
        }

    

        /// <summary>
        /// Shared by every model read. The columns in the initializer are required, and those read
        /// in the try blocks further down are optional.
        /// </summary>
        private Model FillModel(DataRow row)
        {
            var model = new Model()
            {
                Id = Db.ToInteger(row["mst_model_id"]),
                ManufacturerId = Db.ToInteger(row["mst_manufacturer_id"]),
                HpId = Db.ToInteger(row["mst_hp_id"]),
                BrandId = Db.ToInteger(row["mst_brand_id"]),
                ModelGroupId = Db.ToInteger(row["mst_modelgroup_id"]),
                Code = Db.ToString(row["Code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                MaterialTypeId = Db.ToInteger(row["mst_materialtype_id"]),
                ImageName = Db.ToString(row["image_name"]),
                LoyalPoints = Db.ToInteger(row["loyal_points"]),
                RbLoyalPoints = Db.ToInteger(row["rb_loyal_points"]),
                Dealer =
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company = {CompanyId = Db.ToInteger(row["adm_company_id"])}
                },
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
            // The initializer's ImageName is overwritten here. A non-empty stored name such as
            // "m1.jpg" becomes ModelRetPath followed by "m1.jpg", and an empty one stays "".
            var imageName = Db.ToString(row["image_name"]);
            model.ImageName = imageName != "" ? Common.Common.ModelRetPath + imageName : "";
            // Each optional column has its own try block, so one missing column leaves only that
            // property at its default and the later reads still run.
            try { model.WarrantyHours = Db.ToInteger(row["warranty_hours"]); } catch { }
            try { model.WarrantyMonths = Db.ToInteger(row["warranty_months"]); } catch { }
            try { model.BSLevelId = Db.ToInteger(row["bslevel_id"]); } catch { }
            try { model.BSLevelName = Db.ToString(row["bslevelname"]); } catch { }
            try { model.PlatformId = Db.ToInteger(row["platform_id"]); } catch { }
            try
            {
                // A result set without materialtype_name leaves MaterialTypeName at its default,
                // because the empty catch skips it.
                model.MaterialTypeName = Db.ToString(row["materialtype_name"]);
            }
            catch (Exception)
            {
            }
            // The model is returned whether or not the optional columns were present.
            return model;
        }

        public IList<BSLevelMaster> GetBSLevelMasterList(int dealerId, int companyId)
        {
            // Scoped by dealer and company only.
            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };

            // Stays null when no BS levels come back.
            IList<BSLevelMaster> list = null;
            DataTable table = Db.GetDataTable("usp_mst_bslevelmaster_list", parameters);
            if (table != null && table.Rows.Count > 0)
            {
                list = new List<BSLevelMaster>();
                foreach (DataRow row in table.Rows)
                {
                    list.Add(FillBSLevelMaster(row));
                }
            }
            return list;
        }

        /// <summary>
        /// Maps year_id into RefListId in the same way as FillFuelMaster.
        /// </summary>
        private BSLevelMaster FillBSLevelMaster(DataRow row)
        {
            return new BSLevelMaster()
            {
                Id = Db.ToInteger(row["mst_bslevel_id"]),
                Name = Db.ToString(row["name"]),
                Code = Db.ToString(row["code"]),
                IsActive = Db.ToChar(row["is_active"]),
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                RefListId = Db.ToInteger(row["year_id"]),
                Dealer =
                {
                    Company = {CompanyId = Db.ToInteger(row["adm_company_id"])},
                    DealerId = Db.ToInteger(row["adm_dealer_id"])
                }
            };
        }

        public CsvResult BulkUploadModel(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId)
        {
            // Same bulk result contract as the other bulk uploads, with the procedure name and
            // table parameter name supplied by the caller.
            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id",  dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id",  companyId, SqlDbType.Int),
                new DbParam("@c_by",  userId, SqlDbType.Int),
                new DbParam("@retval", 0, SqlDbType.Int, ParameterDirection.Output)
            };
            // The uploaded DataTable is bound under tableParamName.
            DataSet ds = Db.GetDataSetBulk2(spName, dt, tableParamName, parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var row = ds.Tables[0].Rows[0];
                return new CsvResult()
                {
                    ErrorType = Db.ToString(row["error_type"]),
                    RowNum = Db.ToInteger(row["row_num"]),
                    ManagerName = Db.ToString(row["name"]),
                    ErrorMessage = Db.ToString(row["error_message"])
                };
            }
            // Returned when there is no result row at all.
            return new CsvResult()
            {
                ErrorType = "CatchError",
                RowNum = 0,
                ManagerName = "N/A",
                ErrorMessage = "No response from server."
            };
        }

        public CsvResult BulkUploadProductHierarchy(DataTable dt, int dealerId, int companyId, int userId)
        {
            // Unlike the other bulk uploads, the procedure and table parameter names are fixed
            // inside the method.
            string spName = "usp_mst_producthierarchy_bulk_upload";
            // The uploaded DataTable must match the table type that this procedure declares for
            // @ProductHierarchyList.
            string tableParamName = "@ProductHierarchyList";
            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id",  dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id",  companyId, SqlDbType.Int),
                new DbParam("@c_by",  userId, SqlDbType.Int),
                new DbParam("@retval", 0, SqlDbType.Int, ParameterDirection.Output)
            };
            // The procedure's first result row reports the outcome.
            DataSet ds = Db.GetDataSetBulk2(spName, dt, tableParamName, parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var row = ds.Tables[0].Rows[0];
                return new CsvResult()
                {
                    ErrorType = Db.ToString(row["error_type"]),
                    RowNum = Db.ToInteger(row["row_num"]),
                    ManagerName = Db.ToString(row["name"]),
                    ErrorMessage = Db.ToString(row["error_message"])
                };
            }
            // The same fallback CatchError result is used when no row is returned.
            return new CsvResult()
            {
                ErrorType = "CatchError",
                RowNum = 0,
                ManagerName = "N/A",
                ErrorMessage = "No response from server."
            };
        }
        public IList<Rto> GetRtoList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Mapped through FillRtoList, so the paging procedure does not have to return
            // village_name.
            IList<Rto> items = new List<Rto>();
            DbParam[] parameters =
            {
                new DbParam("@page_index",  -1, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };
            // Same two-table contract: RTO rows first, total count second.
            DataSet ds = Db.GetDataSet("usp_rto_master_list_paging", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    items.Add(FillRtoList(row));
                }
                // Rows[0] needs the count table to hold a row.
                DataRow tempRow = ds.Tables[1].Rows[0];
                if (tempRow != null)
                {
                    recordsCount = Db.ToInteger(tempRow["count"]);
                }
            }
            return items;
        }

        /// <summary>
        /// Reads the same columns as FillRto except village_name, so RTOs from the lists keep
        /// VillageName at its default.
        /// </summary>
        private Rto FillRtoList(DataRow row)
        {
            // zone is read as an int into ZoneId, appointment_required as a bool, and latitude and
            // longitude as decimals.
            return new Rto()
            {
                RtoId = Db.ToInteger(row["rto_id"]),
                RtoCode = Db.ToString(row["rto_code"]),
                RtoName = Db.ToString(row["rto_name"]),
                RtoShortName = Db.ToString(row["rto_short_name"]),
                StateCode = Db.ToString(row["state_code"]),
                StateName = Db.ToString(row["state_name"]),
                DistrictName = Db.ToString(row["district_name"]),
                TehsilId = Db.ToInteger(row["tehsil_id"]),
                TehsilName = Db.ToString(row["tehsil"]),
                VillageId = Db.ToInteger(row["village_id"]),
                CityName = Db.ToString(row["city_name"]),
                Address = Db.ToString(row["address"]),
                Pincode = Db.ToString(row["pincode"]),
                PhoneNumber = Db.ToString(row["phone_number"]),
                Email = Db.ToString(row["email"]),
                Website = Db.ToString(row["website"]),
                OnlineServicesUrl = Db.ToString(row["online_services_url"]),
                ZoneId = Db.ToInteger(row["zone"]),
                Latitude = Db.ToDecimal(row["latitude"]),
                Longitude = Db.ToDecimal(row["longitude"]),
                OfficeHours = Db.ToString(row["office_hours"]),
                ServicesOffered = Db.ToString(row["services_offered"]),
                PaymentMethodsAccepted = Db.ToString(row["payment_methods_accepted"]),
                AppointmentRequired = Db.ToBoolean(row["appointment_required"]),
                RtoType = Db.ToString(row["rto_type"]),
                ParentRtoId = Db.ToInteger(row["parent_rto_id"]), 
                IsActive = Db.ToChar(row["is_active"]),
                Vehicle_Registration_Price = Db.ToDecimal(row["vehicle_registration_price"])
            };
        }

        public IList<Rto> GetMainRtoList(int dealerId, int companyId, int userId)

        {
            // Returns an empty list, never null. The user id is sent as @adm_user_id instead of
            // the @user_id used by the paged reads.
            IList<Rto> items = new List<Rto>();

            DbParam[] parameters =
            {
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_mst_rto_list", parameters);
            // Only table 0 is read, and rows are mapped with FillRtoList.
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    items.Add(FillRtoList(row));
                }
            }
            return items;
        }

        public Rto GetRtoById(int rtoId, int dealerId, int companyId, int userId)
        {
            // Stays null unless table 0 has a row.
            Rto item = null;
            DbParam[] parameters =
{
                new DbParam("@rto_id", rtoId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };
            // The detail procedure returns its row in the first table of a DataSet.
            DataSet ds = Db.GetDataSet("usp_mst_rto_get", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                item = FillRto(row);
            }
            return item;
        }

        /// <summary>
        /// Used only for the single RTO read, and it requires village_name along with every column
        /// that FillRtoList reads.
        /// </summary>
        private Rto FillRto(DataRow row)
        {
            return new Rto()
            {
                RtoId = Db.ToInteger(row["rto_id"]),
                RtoCode = Db.ToString(row["rto_code"]),
                RtoName = Db.ToString(row["rto_name"]),
                RtoShortName = Db.ToString(row["rto_short_name"]),
                StateCode = Db.ToString(row["state_code"]),
                StateName = Db.ToString(row["state_name"]),
                DistrictName = Db.ToString(row["district_name"]),
                TehsilId = Db.ToInteger(row["tehsil_id"]),
                TehsilName = Db.ToString(row["tehsil"]),
                VillageId = Db.ToInteger(row["village_id"]),
                VillageName = Db.ToString(row["village_name"]),
                CityName = Db.ToString(row["city_name"]),
                Address = Db.ToString(row["address"]),
                Pincode = Db.ToString(row["pincode"]),
                PhoneNumber = Db.ToString(row["phone_number"]),
                Email = Db.ToString(row["email"]),
                Website = Db.ToString(row["website"]),
                OnlineServicesUrl = Db.ToString(row["online_services_url"]),
                ZoneId = Db.ToInteger(row["zone"]),
                Latitude = Db.ToDecimal(row["latitude"]),
                Longitude = Db.ToDecimal(row["longitude"]),
                OfficeHours = Db.ToString(row["office_hours"]),
                ServicesOffered = Db.ToString(row["services_offered"]),
                PaymentMethodsAccepted = Db.ToString(row["payment_methods_accepted"]),
                AppointmentRequired = Db.ToBoolean(row["appointment_required"]),
                RtoType = Db.ToString(row["rto_type"]),
                ParentRtoId = Db.ToInteger(row["parent_rto_id"]),
                IsActive = Db.ToChar(row["is_active"]),
                Vehicle_Registration_Price = Db.ToDecimal(row["vehicle_registration_price"])
            };
        }

        public int SaveRto(Rto rto)
        {
            // Dealer, company and creator are taken from the Common.Common session accessors at
            // call time, not from the Rto object. The saved scope therefore follows whatever those
            // accessors return for the current call.
            int adm_dealer_id = Common.Common.Session_DealerId();
            int adm_company_id = Common.Common.Session_CompanyId();
            int adm_user_id = Common.Common.Session_UserId();
            
            // AppointmentRequired goes as a bit, latitude, longitude and registration price as
            // decimals, and the char IsActive as VarChar.
            DbParam[] parameters =
            {
                new DbParam("@rto_id", rto.RtoId, SqlDbType.Int),
                new DbParam("@rto_code", rto.RtoCode, SqlDbType.VarChar),
                new DbParam("@rto_name", rto.RtoName, SqlDbType.VarChar),
                new DbParam("@rto_short_name", rto.RtoShortName, SqlDbType.VarChar),
                new DbParam("@state_code", rto.StateCode, SqlDbType.VarChar),
                new DbParam("@state_name", rto.StateName, SqlDbType.VarChar),
                new DbParam("@district_name", rto.DistrictName, SqlDbType.VarChar),
                new DbParam("@tehsil_id", rto.TehsilId, SqlDbType.Int),
                new DbParam("@tehsil_name", rto.TehsilName, SqlDbType.VarChar),
                new DbParam("@village_id", rto.VillageId, SqlDbType.Int),
                new DbParam("@village_name", rto.VillageName, SqlDbType.VarChar),
                new DbParam("@city_name", rto.CityName, SqlDbType.VarChar),
                new DbParam("@address", rto.Address, SqlDbType.VarChar),
                new DbParam("@pincode", rto.Pincode, SqlDbType.VarChar),
                new DbParam("@phone_number", rto.PhoneNumber, SqlDbType.VarChar),
                new DbParam("@email", rto.Email, SqlDbType.VarChar),
                new DbParam("@website", rto.Website, SqlDbType.VarChar),
                new DbParam("@online_services_url", rto.OnlineServicesUrl, SqlDbType.VarChar),
                new DbParam("@zone_id", DBNull.Value, SqlDbType.Int),
                new DbParam("@latitude", rto.Latitude, SqlDbType.Decimal),
                new DbParam("@longitude", rto.Longitude, SqlDbType.Decimal),
                new DbParam("@office_hours", rto.OfficeHours, SqlDbType.VarChar),
                new DbParam("@services_offered", rto.ServicesOffered, SqlDbType.VarChar),
                new DbParam("@payment_methods_accepted", rto.PaymentMethodsAccepted, SqlDbType.VarChar),
                new DbParam("@appointment_required", rto.AppointmentRequired, SqlDbType.Bit),
                new DbParam("@rto_type", rto.RtoType, SqlDbType.VarChar),
                new DbParam("@parent_rto_id", rto.ParentRtoId, SqlDbType.Int),
                new DbParam("@is_active", rto.IsActive, SqlDbType.VarChar),
                new DbParam("@adm_dealer_id", adm_dealer_id, SqlDbType.Int),
                new DbParam("@adm_company_id", adm_company_id, SqlDbType.Int),
                new DbParam("@c_by", adm_user_id, SqlDbType.Int),
                new DbParam("@vehicle_registration_price", rto.Vehicle_Registration_Price, SqlDbType.Decimal) 
            };
            // The RTO ins_upd procedure's int result is returned through Db.Insert.
            return Db.Insert("usp_mst_rto_ins_upd", parameters, true);
        }




        //Variant Color
        public IList<VariantColor> GetVariantColorLists(int pageIndex, int pageSize, string search, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Returns an empty list, never null. recordsCount stays 0 unless both tables come
            // back.
            IList<VariantColor> items = new List<VariantColor>();

            DbParam[] parameters =
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", search, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };

            // Rows are mapped with FillVariantColors, which expects the column names of the paged
            // procedure.
            var ds = Db.GetDataSet("usp_mst_variant_color_list_paging", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                    items.Add(FillVariantColors(row));

                // The count table must contain a row for Rows[0] to succeed.
                var tempRow = ds.Tables[1].Rows[0];
                if (tempRow != null)
                    recordsCount = Db.ToInteger(tempRow["count"]);
            }
            return items;
        }

        public VariantColor GetVariantColorById(int id, int dealerId, int companyId, int userId)
        {
            // The user id is passed along with the color id and scope.
            DbParam[] parameters =
            {
                new DbParam("@variant_color_id", id, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };

            // Null is returned when the table is null or empty.
            var dt = Db.GetDataTable("usp_mst_variant_color_get", parameters);
            if (dt != null && dt.Rows.Count > 0)
                return FillVariantColors(dt.Rows[0]);

            return null;
        }
        /// <summary>
        /// is_active is read as a bool into IsActiveColor, not as the Y/N char other masters use.
        /// The audit columns come from created_by, created_on, updated_by and updated_on.
        /// </summary>
        private VariantColor FillVariantColors(DataRow row)
        {
            return new VariantColor()
            {
                Id = Db.ToInteger(row["variant_color_id"]),
                Name = Db.ToString(row["color_name"]),
                IsActiveColor = Db.ToBoolean(row["is_active"]),
                CBy = Db.ToInteger(row["created_by"]),
                CTime = Db.ToDateTime(row["created_on"]),
                UBy = Db.ToInteger(row["updated_by"]),
                UTime = Db.ToDateTime(row["updated_on"])
            };
        }

        public int SaveVariantColor(VariantColor color, int userId)
        {
            // The user comes from the argument, while dealer and company come from the session
            // accessors. A color is therefore always saved under the session's dealer and company.
            int dealerId = Zalbevan.CDMS.Common.Common.Session_DealerId();
            int companyId = Zalbevan.CDMS.Common.Common.Session_CompanyId();

            // IsActiveColor is sent as a bit, matching the boolean that FillVariantColors reads
            // back.
            DbParam[] parameters =
            {
                new DbParam("@variant_color_id", color.Id, SqlDbType.Int),
                new DbParam("@color_name", color.Name, SqlDbType.VarChar),
                new DbParam("@is_active", color.IsActiveColor, SqlDbType.Bit),
                new DbParam("@c_by", userId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };

            return Db.Insert("usp_mst_variant_color_ins_upd", parameters, true);
        }

        //GST Master
        public IList<GstMaster> GetGstList(int pageIndex, int pageSize, string search, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Same paging contract as the other masters, with an empty list by default.
            IList<GstMaster> items = new List<GstMaster>();

            DbParam[] parameters =
            {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", search, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };

            var ds = Db.GetDataSet("usp_mst_gst_list_paging", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                    items.Add(FillGst(row));

                // Rows[0] requires a row in the count table.
                var tempRow = ds.Tables[1].Rows[0];
                if (tempRow != null)
                    recordsCount = Db.ToInteger(tempRow["count"]);
            }
            return items;
        }

        public GstMaster GetGstById(int id, int dealerId, int companyId, int userId)
        {
            // The row comes back in a DataTable, and null is returned when that table is null or
            // empty.
            DbParam[] parameters =
            {
                new DbParam("@gst_id", id, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@adm_user_id", userId, SqlDbType.Int)
            };

            var dt = Db.GetDataTable("usp_mst_gst_get", parameters);
            if (dt != null && dt.Rows.Count > 0)
                return FillGst(dt.Rows[0]);

            return null;
        }


        public int SaveGst(GstMaster gst, int userId)
        {
            // Dealer and company come from the session, and the creator comes from the userId
            // argument.
            int dealerId = Common.Common.Session_DealerId();
            int companyId = Common.Common.Session_CompanyId();

            // EffectiveFrom and EffectiveTo are sent as VarChar text, so their date format is
            // whatever the caller put in the string. The rates go as decimals and IsActive as
            // Char.
            DbParam[] parameters =
            {
               new DbParam("@gst_id", gst.Id, SqlDbType.Int),
               new DbParam("@name", gst.Name, SqlDbType.VarChar),
               new DbParam("@hsn_code", gst.HsnCode, SqlDbType.VarChar),
               new DbParam("@description", gst.Description, SqlDbType.VarChar),
               new DbParam("@gst_rate", gst.GstRate, SqlDbType.Decimal),
               new DbParam("@cgst_rate", gst.CgstRate, SqlDbType.Decimal),
               new DbParam("@sgst_rate", gst.SgstRate, SqlDbType.Decimal),
               new DbParam("@igst_rate", gst.IgstRate, SqlDbType.Decimal),
               new DbParam("@effective_from", gst.EffectiveFrom, SqlDbType.VarChar),
               new DbParam("@effective_to", gst.EffectiveTo, SqlDbType.VarChar),
               new DbParam("@is_active", gst.IsActive, SqlDbType.Char),
               new DbParam("@c_by", userId, SqlDbType.Int),
               new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
               new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };

            return Db.Insert("usp_mst_gst_ins_upd", parameters, true);
        }

        /// <summary>
        /// The effective dates are read back as strings, and u_by goes through Db.ToInt while the
        /// other ids use Db.ToInteger.
        /// </summary>
        private GstMaster FillGst(DataRow row)
        {
            return new GstMaster
            {
                Id = Db.ToInteger(row["gst_id"]),
                HsnCode = Db.ToString(row["hsn_code"]),
                Description = Db.ToString(row["description"]),
                GstRate = Db.ToDecimal(row["gst_rate"]),
                CgstRate = Db.ToDecimal(row["cgst_rate"]),
                SgstRate = Db.ToDecimal(row["sgst_rate"]),
                IgstRate = Db.ToDecimal(row["igst_rate"]),
                EffectiveFrom = Db.ToString(row["effective_from"]),
                EffectiveTo = Db.ToString(row["effective_to"]),
                IsActive = Db.ToChar(row["is_active"]),  
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                UBy = Db.ToInt(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                Name = Db.ToString(row["name"])
            };
        }


        //Platform Master
        public int SavePlatform(PlatformMaster platform)
        {
            // User, dealer and company all come from the session accessors, so the PlatformMaster
            // object supplies only id, name and status.
            int userId = Common.Common.Session_UserId();
            int dealerId = Common.Common.Session_DealerId();
            int companyId = Common.Common.Session_CompanyId();

            DbParam[] parameters =
            {
              new DbParam("@id", platform.Id, SqlDbType.Int),
              new DbParam("@name", platform.Name, SqlDbType.VarChar),
              new DbParam("@is_active", platform.IsActive, SqlDbType.Char),
              new DbParam("@c_by", userId, SqlDbType.Int),
              new DbParam("@adm_company_id", companyId, SqlDbType.Int),
              new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int)
            };

            return Db.Insert("usp_mst_platform_master_ins_upd", parameters, true);
        }
        /// <summary>
        /// The argument order is id, company, dealer, user, with company before dealer, unlike most
        /// methods in this class. Positional callers must follow this order.
        /// </summary>
        public PlatformMaster GetById(int id, int companyId, int dealerId, int userId)
        {
            DbParam[] parameters =
            {
                new DbParam("@id", id,SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id",companyId, SqlDbType.Int),
                new DbParam("@adm_user_id",userId, SqlDbType.Int),
            };

            var dt = Db.GetDataTable("usp_mst_platform_master_get", parameters);
            // An empty result gives null. The table is dereferenced without a null test, so
            // GetDataTable has to return a table object here.
            if (dt.Rows.Count == 0) return null;

            return FillPlatform(dt.Rows[0]);
        }

        /// <summary>
        /// Company comes before dealer in this signature as well, and the parameters are passed in
        /// that order.
        /// </summary>
        public IList<PlatformMaster> GetListPaging(int pageIndex, int pageSize, string searchString, int companyId, int dealerId, int userId, out int recordsCount)
        {
            IList<PlatformMaster> items = new List<PlatformMaster>();
            DbParam[] parameters =
            {
                new DbParam("@page_index",  pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", searchString, SqlDbType.VarChar),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
                
            };
            DataSet ds = Db.GetDataSet("usp_mst_platform_master_list_paging", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    items.Add(FillPlatform(row));
                }
                // Rows[0] requires the count table to have a row.
                DataRow tempRow = ds.Tables[1].Rows[0];
                if (tempRow != null)
                {
                    recordsCount = Db.ToInteger(tempRow["count"]);
                }
            }
            return items;
        }
        /// <summary>
        /// Used by both the platform by-id read and the paged read, and it requires the audit
        /// columns.
        /// </summary>
        private PlatformMaster FillPlatform(DataRow row)
        {
            return new PlatformMaster
            {
                Id = Db.ToInteger(row["id"]),
                Name = Db.ToString(row["name"]),
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]),
                IsActive = Db.ToChar(row["is_active"])
            };
        }

        public IList<PlatformMaster> GetPlatformList(int dealerId, int companyId)
        {
            // Created up front, so an empty list is returned when nothing matches.
            IList<PlatformMaster> list = new List<PlatformMaster>();

            DbParam[] parameters =
            {
                 new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                 new DbParam("@company_id", companyId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_mst_platform_master_list", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(FillPlatformLists(row));
                }
            }

            return list;
        }
        /// <summary>
        /// Only Id and Name are filled for the dropdown-style list, and the audit fields stay at
        /// their defaults.
        /// </summary>
        private PlatformMaster FillPlatformLists(DataRow row)
        {
            return new PlatformMaster()
            {
                Id = Db.ToInteger(row["Id"]),
                Name = Db.ToString(row["Name"]),
            };
        }

        /// <summary>
        /// Deletion runs through Db.Insert, the same helper the saves use, and its int result is
        /// returned. Only company and user scope the call, and no dealer is sent.
        /// </summary>
        public int DeletePlatform(int platformId, int companyId, int userId)
        {

            // Define parameters for the stored procedure
            DbParam[] parameters =
            {
             new DbParam("@platform_id", platformId, SqlDbType.Int),
             new DbParam("@company_id", companyId, SqlDbType.Int),
             new DbParam("@user_id", userId, SqlDbType.Int)

             };

            // Call the stored procedure
            return Db.Insert("usp_platform_delete", parameters, true);
        }

        public ZoneModel GetZoneByStateName(string stateName, int companyId)
        {
            // Stays null when the procedure returns no row.
            ZoneModel zone = null;
            DbParam[] parameters =
            {
                new DbParam("@state_name", stateName, SqlDbType.VarChar),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_get_zone_by_state_name", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                // Nulls are handled here with explicit DBNull checks: a null mst_zone_id gives
                // MstZoneId 0 and a null name gives an empty string.
                zone = new ZoneModel
                {
                    MstZoneId = row["mst_zone_id"] != DBNull.Value ? Convert.ToInt32(row["mst_zone_id"]) : 0,
                    Name = row["name"] != DBNull.Value ? row["name"].ToString() : string.Empty
                };
            }
            return zone;
        }

        public List<TehsilModel> GetTehsilByDistrict(string districtName, int companyId)
        {
            // Always a list, empty when the district has no tehsils.
            var tehsils = new List<TehsilModel>();
            // The district name is sent as NVarChar, a Unicode type, unlike the VarChar used for
            // text parameters elsewhere in this class.
            DbParam[] parameters =
            {
                new DbParam("@DistrictName", districtName, SqlDbType.NVarChar),
                new DbParam("@CompanyId", companyId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_GetTehsilByDistrict", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // A null TehsilId becomes 0 and a null TehsilName becomes an empty string.
                    tehsils.Add(new TehsilModel
                    {
                        TehsilId = row["TehsilId"] != DBNull.Value ? Convert.ToInt32(row["TehsilId"]) : 0,
                        TehsilName = row["TehsilName"] != DBNull.Value ? row["TehsilName"].ToString() : string.Empty
                    });
                }
            }
            return tehsils;
        }


        public int SaveFuelMaster(FuelMaster fuel)
        {
            // The user, dealer and company values are read from the session for this save.
            int userId = Common.Common.Session_UserId();
            int dealerId = Common.Common.Session_DealerId();
            int companyId = Common.Common.Session_CompanyId();

            // The user id is sent as @user_id instead of the @c_by used by most other saves, and
            // IsActive goes as Char.
            DbParam[] parameters =
            {
                new DbParam("@mst_fuel_id", fuel.Id, SqlDbType.Int),
                new DbParam("@name", fuel.Name, SqlDbType.VarChar),
                new DbParam("@code", fuel.Code, SqlDbType.VarChar),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int),
                new DbParam("@is_active", fuel.IsActive, SqlDbType.Char)
            };


            // The fuel ins_upd procedure's int result is returned unchanged.
            return Db.Insert("usp_mst_fuel_master_ins_upd", parameters, true);
        }

        public FuelMaster GetFuelMasterById(int id, int dealerId, int companyId, int userId)
        {

            // Mapped with FillsFuelMaster, not FillFuelMaster, so RefListId is not filled for a
            // single fuel.
            DbParam[] parameters =
             {
                new DbParam("@mst_fuel_id", id, SqlDbType.Int),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int)
            };

            FuelMaster fuel = null;
            // A null row gives a null FuelMaster.
            DataRow row = Db.GetDataRow("usp_mst_fuel_master_get", parameters);
            if (row != null)
            {
                fuel = FillsFuelMaster(row);
            }
            return fuel;
        }

        public IList<FuelMaster> GetFuelMasterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            int userid = Common.Common.Session_UserId();
            int dealerIds = Common.Common.Session_DealerId();
            int companyids = Common.Common.Session_CompanyId();
            IList<FuelMaster> items = new List<FuelMaster>();
            DbParam[] parameters =
            {
                new DbParam("@page_index",  pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@search_string", filter, SqlDbType.VarChar),
                new DbParam("@dealer_id", dealerIds, SqlDbType.Int),
                new DbParam("@company_id", companyids, SqlDbType.Int),
                new DbParam("@user_id", userid, SqlDbType.Int)
            };
            // Rows from the paging procedure are mapped with FillsFuelMaster, which does not read
            // year_id.
            DataSet ds = Db.GetDataSet("usp_mst_fuel_master_list_paging", parameters);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    items.Add(FillsFuelMaster(row));
                }
                // Rows[0] requires a row in the count table.
                DataRow tempRow = ds.Tables[1].Rows[0];
                if (tempRow != null)
                {
                    recordsCount = Db.ToInteger(tempRow["count"]);
                }
            }
            return items;
        }

        /// <summary>
        /// Maps fuel rows from the paged and by-id procedures. Unlike FillFuelMaster it skips
        /// year_id, so those results do not need that column.
        /// </summary>
        private FuelMaster FillsFuelMaster(DataRow row)
        {
            return new FuelMaster()
            {
                Id = Db.ToInteger(row["mst_fuel_id"]),
                Name = Db.ToString(row["name"]),
                Code = Db.ToString(row["code"]),
                Dealer =
                {
                    DealerId = Db.ToInteger(row["adm_dealer_id"]),
                    Company = {CompanyId = Db.ToInteger(row["adm_company_id"])}
                },
                CBy = Db.ToInteger(row["c_by"]),
                UBy = Db.ToInteger(row["u_by"]),
                IsActive = Db.ToChar(row["is_active"]),
                CTime = Db.ToDateTime(row["c_time"]),
                UTime = Db.ToDateTime(row["u_time"])
            };
        }

        /// <summary>
        /// Runs through Db.Insert and returns its int, scoped by company and user only.
        /// </summary>
        public int DeleteFuel(int fuelId, int companyId, int userId)
        {

            // Define parameters for the stored procedure
            DbParam[] parameters =
            {
             new DbParam("@Fuel_id", fuelId, SqlDbType.Int),
             new DbParam("@company_id", companyId, SqlDbType.Int),
             new DbParam("@user_id", userId, SqlDbType.Int)

             };

            // Call the stored procedure
            return Db.Insert("usp_Fuel_Master_delete", parameters, true);
        }

        public IList<MaterialDto> GetMaterialListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            // Returns an empty list, never null, and totalRecords stays 0 unless a count row is
            // found.
            IList<MaterialDto> items = new List<MaterialDto>();

            // A null ColumnFilters is replaced with an empty dictionary, for which
            // SerializeColumnFilters returns null, so @column_filters is then sent as null.
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            // Sorting, date range, column filters and material type all come from the criteria
            // object. FromDate and ToDate are sent as DateTime.
            DbParam[] parameters =
            {
                new DbParam("@page_index", criteria.PageIndex, SqlDbType.Int),
                new DbParam("@page_size", criteria.PageSize, SqlDbType.Int),
                new DbParam("@search_string", criteria.SearchText, SqlDbType.VarChar),
                new DbParam("@dealer_id", criteria.DealerId, SqlDbType.Int),
                new DbParam("@company_id", criteria.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", criteria.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", criteria.ToDate, SqlDbType.DateTime),
                new DbParam("@user_id", criteria.UserId, SqlDbType.Int),
                new DbParam("@sort_column", criteria.SortColumn, SqlDbType.VarChar),
                new DbParam("@sort_direction", criteria.SortDirection, SqlDbType.VarChar),
                new DbParam("@column_filters", SerializeColumnFilters(columnFilters), SqlDbType.VarChar),
                new DbParam("@material_type_id", criteria.MaterialTypeId, SqlDbType.Int)
            };

            DataSet ds = Db.GetDataSet("usp_mst_material_list_paging_new", parameters);

            totalRecords = 0;
            // Only the page table is required. The count is optional, unlike the older paged
            // reads.
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    items.Add(FillMaterialNew(row));
                }

                // Both the second table and its first row are checked before reading, so a missing
                // count leaves totalRecords at 0 instead of throwing.
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    DataRow tempRow = ds.Tables[1].Rows[0];
                    // The total is read from a column named "TotalCount", not the "count" used by
                    // the other paged procedures.
                    totalRecords = Db.ToInteger(tempRow["TotalCount"]);
                }
            }
            return items;
        }

        /// <summary>
        /// No column is optional here. The three display columns read at the end must be returned
        /// by usp_mst_material_list_paging_new, or the DataRow indexer throws.
        /// </summary>
        private MaterialDto FillMaterialNew(DataRow row)
        {
            // c_time and u_time are turned into text with the custom format "dd/MM/yyyy". In .NET
            // the "/" in a custom format stands for the current culture's date separator, so the
            // output follows the thread culture, while time of day is dropped.
            return new MaterialDto
            {
                Id = Db.ToInteger(row["mst_material_id"]),
                ModelId = Db.ToInteger(row["mst_model_id"]),
                Code = Db.ToString(row["Code"]),
                Description = Db.ToString(row["description"]),
                Name = Db.ToString(row["name"]),
                ShortName = Db.ToString(row["short_name"]),
                RefCode = Db.ToString(row["ref_code"]),
                MaterialTypeId = Db.ToInteger(row["mst_materialtype_id"]),
                VomStandard = Db.ToString(row["vom_standard"]),
                FuelId = Db.ToInteger(row["fuel_id"]),
                DealerId = Db.ToInteger(row["adm_dealer_id"]),
                CompanyId = Db.ToInteger(row["adm_company_id"]),
                CBy = Db.ToInteger(row["c_by"]),
                CTime = Db.ToDateTime(row["c_time"]).ToString("dd/MM/yyyy"),
                IsActive = Db.ToChar(row["is_active"]),
                UBy = Db.ToInteger(row["u_by"]),
                UTime = Db.ToDateTime(row["u_time"]).ToString("dd/MM/yyyy"),
                WarrantyHours = Db.ToInteger(row["warranty_hours"]),
                WarrantyMonth = Db.ToInteger(row["warranty_month"]),
                MaterialImage = Db.ToString(row["material_image"]),
                TaxPercent = Db.ToDecimal(row["tax_percent"]),
                Cgst = Db.ToDecimal(row["cgst"]),
                Sgst = Db.ToDecimal(row["sgst"]),
                Igst = Db.ToDecimal(row["igst"]),
                ProductTypeMaster = Db.ToString(row["model_type_name"]),
                ModelTypeName = Db.ToString(row["matrial_type_name"]),
                ColorPrice = Db.ToString(row["color_price_list"]) 
            };
        }

        /// <summary>
        /// Returns null for a null or empty dictionary, so the procedure receives no filter text in
        /// those cases.
        /// </summary>
        private string SerializeColumnFilters(Dictionary<string, string> columnFilters)
        {
            if (columnFilters == null || columnFilters.Count == 0)
                return null;

            // Each pair becomes "key:value", and the pairs are joined with "|". The filters
            // {"name": "disc", "code": "D1"} become "name:disc|code:D1". Keys and values are
            // inserted as they are, without escaping.
            return string.Join("|", columnFilters.Select(kvp => $"{kvp.Key}:{kvp.Value}"));
        }



        public ZoneModel GetZoneByStateId(int stateId, int companyId)
        {
            // Stays null when no zone row exists for the state id.
            ZoneModel zone = null;
            DbParam[] parameters =
             {
                new DbParam("@state_id", stateId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_get_zone_by_state_id", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                // Uses the same DBNull fallbacks as GetZoneByStateName: 0 for the id and an empty
                // string for the name.
                zone = new ZoneModel
                {
                    MstZoneId = row["mst_zone_id"] != DBNull.Value ? Convert.ToInt32(row["mst_zone_id"]) : 0,
                    Name = row["name"] != DBNull.Value ? row["name"].ToString() : string.Empty
                };
            }
            return zone;
        }

        public List<AreaOfficeModel> GetAreaOfficeByZoneId(int zoneId, int companyId)
        {
            // Always a list, empty when the zone has no area offices.
            var areaOffices = new List<AreaOfficeModel>();
            DbParam[] parameters =
            {
                new DbParam("@zone_id", zoneId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_get_areaoffice_by_zone_id", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // A null mst_AreaOffice_id becomes 0, and a null name becomes an empty string.
                    var areaOffice = new AreaOfficeModel
                    {
                        MstAreaOfficeId = row["mst_AreaOffice_id"] != DBNull.Value ? Convert.ToInt32(row["mst_AreaOffice_id"]) : 0,
                        Name = row["name"] != DBNull.Value ? row["name"].ToString() : string.Empty
                    };
                    areaOffices.Add(areaOffice);
                }
            }
            return areaOffices;
        }
        
    }
}

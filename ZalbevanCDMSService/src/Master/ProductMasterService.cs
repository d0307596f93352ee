/*
 * Serves product-related masters by delegating every call to one injected product master
 * repository. These masters cover variant colours, material types with their attributes and
 * attribute values, materials and spare parts, models, implements and implement groups, fuel, BS
 * levels, RTOs, GST, platforms, and zone, tehsil and area office lookups. Many entities offer an
 * unpaged list, a paged list that reports a count through an out parameter, a fetch by id and a
 * save returning an int, and several accept a DataTable bulk upload returning a CsvResult. Three
 * methods forward to repository members with different names, so a search for the service name
 * will not find its repository call. The only state is the repository reference stored by the
 * constructor.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.Repository.Contracts.Master;
using System.Data;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Master
{
    /// <summary>
    /// Every public member is a one-line delegation, so changing behaviour means changing the
    /// repository. New members must also be declared on IProductMasterService to be reachable
    /// through that interface.
    /// </summary>
    public class ProductMasterService : IProductMasterService
    {
        /// <summary>
        /// Assigned only by the constructor and read by every method.
        /// </summary>
        IProductMasterRepository _productMasterRepository;

        /// <summary>
        /// A null repository is stored as is. It only shows up as a NullReferenceException on the
        /// first method call.
        /// </summary>
        public ProductMasterService(IProductMasterRepository productMasterRepository)
        {
            _productMasterRepository = productMasterRepository;
        }

        /// <summary>
        /// The only parameterless call in the class. Dealer, company and user scoping apply only to
        /// the paged GetVariantColorLists further down.
        /// </summary>
        public IList<VariantColor> GetVariantColorList()
        {
            return _productMasterRepository.GetVariantColorList();
        }


        /// <summary>
        /// flag defaults to true here, as it does for the material type attribute, attribute value
        /// and model lists. The implement group, implement and Zalbevan model lists default it to
        /// false. In every case the value reaches the repository unchanged.
        /// </summary>
        public IList<MaterialType> GetMaterialTypeList(int dealerId, int companyId, bool flag = true)
        {
            return _productMasterRepository.GetMaterialTypeList(dealerId, companyId, flag);
        }

        /// <summary>
        /// Argument order is dealerId, companyId, then the id. This is the reverse of the id-first
        /// order used by the RTO, GST, fuel and attribute value lookups.
        /// </summary>
        public MaterialType GetMaterialTypeById(int dealerId, int companyId, int materialTypeId)
        {
            return _productMasterRepository.GetMaterialTypeById(dealerId, companyId, materialTypeId);
        }


        /// <summary>
        /// The paged material type list is scoped by companyID only, with no dealer or user, unlike
        /// most other paged lists here.
        /// </summary>
        public IList<MaterialType> GetMaterialTypeList(int pageIndex, int pageSize, string filter, int companyID, out int recordsCount)
        {
            return _productMasterRepository.GetMaterialTypeList(pageIndex, pageSize, filter, companyID, out recordsCount);
        }

        /// <summary>
        /// Spare parts come back as Material rows, narrowed by supplyLineId as well as by the text
        /// filter. recordsCount is assigned by the repository.
        /// </summary>
        public IList<Material> GetSparePartList(int pageIndex, int pageSize, string filter, int supplyLineId, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _productMasterRepository.GetSparePartList(pageIndex, pageSize, filter, supplyLineId, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// The paged material list is scoped by dealer, company and user and filtered by text.
        /// </summary>
        public IList<Material> GetMaterialList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _productMasterRepository.GetMaterialList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        public IList<Material> GetMaterialList(int dealerId, int companyId, bool flag = true)
        {
            return _productMasterRepository.GetMaterialList(dealerId, companyId, true);
        }

        public Material GetMaterialById(int dealerId, int companyId, int materialId)
        {
            return _productMasterRepository.GetMaterialById(dealerId, companyId, materialId);
        }

        public int SaveMaterial(Material Material)
        {
            return _productMasterRepository.SaveMaterial(Material);
        }

        public IList<MaterialTypeAttribute> GetMaterialTypeAttributeList(int dealerId, int companyId, bool flag = true)
        {
            return _productMasterRepository.GetMaterialTypeAttributeList(dealerId, companyId, flag);
        }

        /// <summary>
        /// Takes dealer and company before the id, like the material type and material lookups.
        /// </summary>
        public MaterialTypeAttribute GetMaterialTypeAttributeById(int dealerId, int companyId, int materialTypeAttributeId)
        {
            return _productMasterRepository.GetMaterialTypeAttributeById(dealerId, companyId, materialTypeAttributeId);
        }

        /// <summary>
        /// Looks up an attribute by the material type and attribute code strings rather than by id.
        /// Both strings are passed through with no trimming or case change at this layer.
        /// </summary>
        public MaterialTypeAttribute GetMaterialTypeAttributeByCode(int dealerId, int companyId, string materialType, string materialTypeAttribute)
        {
            return _productMasterRepository.GetMaterialTypeAttributeByCode(dealerId, companyId, materialType, materialTypeAttribute);
        }

        /// <summary>
        /// Unpaged attribute values, with flag defaulting to true.
        /// </summary>
        public IList<MaterialTypeAttributeValue> GetMaterialTypeAttributeValueList(int dealerId, int companyId, bool flag = true)
        {
            return _productMasterRepository.GetMaterialTypeAttributeValueList(dealerId, companyId, flag);
        }

        /// <summary>
        /// Takes the id first, unlike the attribute lookup just above, which takes it last.
        /// </summary>
        public MaterialTypeAttributeValue GetMaterialTypeAttributeValueById(int materialTypeAttributeValueId, int dealerId, int companyId)
        {
            return _productMasterRepository.GetMaterialTypeAttributeValueById(materialTypeAttributeValueId, dealerId, companyId);
        }

        public int SaveMaterialTypeAttributeValue(MaterialTypeAttributeValue materialTypeAttributeValue)
        {
            return _productMasterRepository.SaveMaterialTypeAttributeValue(materialTypeAttributeValue);
        }

        /// <summary>
        /// Paged attribute values are filtered by matTypeAttrId rather than by free text.
        /// </summary>
        public IList<MaterialTypeAttributeValue> GetMaterialTypeAttributeValueList(int pageIndex, int pageSize, int matTypeAttrId, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _productMasterRepository.GetMaterialTypeAttributeValueList(pageIndex, pageSize, matTypeAttrId, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// isCompetitor is a char, not a bool. This paged overload requires it, while the unpaged
        /// overload below gives it a default.
        /// </summary>
        public IList<Model> GetModelList(int pageIndex, int pageSize, char isCompetitor, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _productMasterRepository.GetModelList(pageIndex, pageSize, isCompetitor, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Defaults isCompetitor to 'n' and flag to true, so a call that passes only dealer and
        /// company sends those values to the repository.
        /// </summary>
        public IList<Model> GetModelList(int dealerId, int companyId, char isCompetitor = 'n', bool flag = true)
        {
            return _productMasterRepository.GetModelList(dealerId, companyId, isCompetitor, flag);
        }


        /// <summary>
        /// HpId is passed as the first argument of the repository's GetModelById, ahead of the
        /// dealer and company.
        /// </summary>
        public Model GetModelById(int HpId, int dealerId, int companyId)
        {
            return _productMasterRepository.GetModelById(HpId, dealerId, companyId);
        }

        public int SaveModel(Model model)
        {
            return _productMasterRepository.SaveModel(model);
        }

        /// <summary>
        /// Kept separate from GetModelList: it takes no isCompetitor and defaults flag to false.
        /// </summary>
        public IList<Model> GetZalbevanModelList(int dealerId, int companyId, bool flag = false)
        {
            return _productMasterRepository.GetZalbevanModelList(dealerId, companyId, flag);
        }


        /// <summary>
        /// The paged implement group list filters by string text. The paged implement list below
        /// filters by an int group instead.
        /// </summary>
        public IList<ImplementGroup> GetImplementGroupList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _productMasterRepository.GetImplementGroupList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        public IList<ImplementGroup> GetImplementGroupList(int dealerId, int companyId, bool flag = false)
        {
            return _productMasterRepository.GetImplementGroupList(dealerId, companyId, flag);
        }

        public ImplementGroup GetImplementGroupById(int dealerId, int companyId, int implementGroupId)
        {
            return _productMasterRepository.GetImplementGroupById(dealerId, companyId, implementGroupId);
        }

        public int SaveImplementGroup(ImplementGroup implementGroup)
        {
            return _productMasterRepository.SaveImplementGroup(implementGroup);
        }

        /// <summary>
        /// Paged implements are narrowed by the int group, and the repository fills recordsCount.
        /// </summary>
        public IList<Implement> GetImplementList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _productMasterRepository.GetImplementList(pageIndex, pageSize, group, dealerId, companyId, userId, out recordsCount);
        }

        /// <summary>
        /// Unpaged implements, with flag defaulting to false like the implement group list.
        /// </summary>
        public IList<Implement> GetImplementList(int dealerId, int companyId, bool flag = false)
        {
            return _productMasterRepository.GetImplementList(dealerId, companyId, flag);
        }

        public Implement GetImplementById(int dealerId, int companyId, int implementId)
        {
            return _productMasterRepository.GetImplementById(dealerId, companyId, implementId);
        }

        public int SaveImplement(Implement implement)
        {
            return _productMasterRepository.SaveImplement(implement);
        }



        /// <summary>
        /// Saves a MaterialType under the name SaveProductType. No SaveMaterialType exists in this
        /// class, so this is the save path for material types.
        /// </summary>
        public int SaveProductType(MaterialType materialType)
        {
            return _productMasterRepository.SaveProductType(materialType);
        }


        /// <summary>
        /// The unpaged fuel list takes no flag or userId. The paged overload further down adds
        /// search text and the user.
        /// </summary>
        public IList<FuelMaster> GetFuelMasterList(int dealerId, int companyId)
        {
            return _productMasterRepository.GetFuelMasterList(dealerId, companyId);
        }

        /// <summary>
        /// Passes spName, dt and tableParamName through unchanged. The columns dt must carry depend
        /// on what the repository does with spName and tableParamName, and its CsvResult is
        /// returned as is.
        /// </summary>
        public CsvResult BulkUploadMaterial(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId)
        {
            return _productMasterRepository.BulkUploadMaterial(spName, dt, tableParamName, dealerId, companyId, userId);

        }

        /// <summary>
        /// Same pass-through shape as BulkUploadMaterial, routed to the repository's material type
        /// upload.
        /// </summary>
        public CsvResult BulkUploadMaterialType(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId)
        {
            return _productMasterRepository.BulkUploadMaterialType(spName, dt, tableParamName, dealerId, companyId, userId);
        }

        public IList<BSLevelMaster> GetBSLevelMasterList(int dealerId, int companyId)
        {
            return _productMasterRepository.GetBSLevelMasterList(dealerId, companyId);
        }

        /// <summary>
        /// Same pass-through shape for models: the repository receives spName and tableParamName
        /// together with dt.
        /// </summary>
        public CsvResult BulkUploadModel(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId)
        {
            return _productMasterRepository.BulkUploadModel(spName, dt, tableParamName, dealerId, companyId, userId);
        }
        /// <summary>
        /// Unlike the other bulk uploads, this takes no spName or table parameter name, so any such
        /// choice is made inside the repository.
        /// </summary>
        public CsvResult BulkUploadProductHierarchy(DataTable dt, int dealerId, int companyId, int userId) => _productMasterRepository.BulkUploadProductHierarchy(dt, dealerId, companyId, userId);

        /// <summary>
        /// The paged RTO list takes text filter and scope, and recordsCount comes from the
        /// repository.
        /// </summary>
        public IList<Rto> GetRtoList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _productMasterRepository.GetRtoList(pageIndex, pageSize, filter, dealerId, companyId, userId, out recordsCount);
        }
        /// <summary>
        /// Takes no paging or filter and returns whatever the repository yields for the dealer,
        /// company and user.
        /// </summary>
        public IList<Rto> GetMainRtoList(int dealerId, int companyId, int userId)
        {
            return _productMasterRepository.GetMainRtoList(dealerId, companyId, userId);
        }
        public Rto GetRtoById(int rtoId, int dealerId, int companyId, int userId)
        {
            return _productMasterRepository.GetRtoById(rtoId, dealerId, companyId, userId);
        }
        public int SaveRto(Rto rto)
        {
            return _productMasterRepository.SaveRto(rto);
        }

        public IList<VariantColor> GetVariantColorLists(int pageIndex, int pageSize, string search, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _productMasterRepository.GetVariantColorLists(pageIndex, pageSize, search, dealerId, companyId, userId, out recordsCount);
        }
        public VariantColor GetVariantColorById(int id, int dealerId, int companyId, int userId)
        {
            return _productMasterRepository.GetVariantColorById(id, dealerId, companyId, userId);
        }
        /// <summary>
        /// userId is passed separately from the colour object, unlike SaveModel or SaveRto, where
        /// only the entity is passed.
        /// </summary>
        public int SaveVariantColor(VariantColor color, int userId)
        {
            return _productMasterRepository.SaveVariantColor(color, userId);
        }

        public IList<GstMaster> GetGstList(int pageIndex, int pageSize, string search, int dealerId, int companyId, int userId, out int recordsCount)
        {
            return _productMasterRepository.GetGstList(pageIndex, pageSize, search, dealerId, companyId, userId, out recordsCount);
        }
        public GstMaster GetGstById(int id, int dealerId, int companyId, int userId)
        {
            return _productMasterRepository.GetGstById(id, dealerId, companyId, userId);
        }
    
        /// <summary>
        /// As with variant colours, the user goes alongside the GstMaster instead of inside the
        /// entity call.
        /// </summary>
        public int SaveGst(GstMaster gst, int userId)
        {
            return _productMasterRepository.SaveGst(gst, userId);
        }
        /// <summary>
        /// Only the PlatformMaster is passed, so any user or company details must already be on the
        /// object.
        /// </summary>
        public int SavePlatform(PlatformMaster platform)
        {
            return _productMasterRepository.SavePlatform(platform);
        }
        /// <summary>
        /// Forwards to the repository's GetById with companyId before dealerId. Callers must follow
        /// this order, which differs from most lookups in this class.
        /// </summary>
        public PlatformMaster GetPlatform(int id, int companyId, int dealerId, int userId)
        {
            return _productMasterRepository.GetById(id, companyId, dealerId, userId);
        }
        /// <summary>
        /// Forwards to the repository's GetListPaging, again with companyId before dealerId, the
        /// reverse of the other paged lists here.
        /// </summary>
        public IList<PlatformMaster> GetPlatformListPaging(int pageIndex, int pageSize, string search, int companyId, int dealerId, int userId, out int recordsCount)
        {
            return _productMasterRepository.GetListPaging(pageIndex, pageSize, search, companyId, dealerId, userId, out recordsCount);
        }

        public IList<PlatformMaster> GetPlatformList(int dealerId, int companyId)
        {
            return _productMasterRepository.GetPlatformList(dealerId, companyId);
        }
        /// <summary>
        /// Deletes using only platformId, company and user. The int result is the repository's.
        /// </summary>
        public int DeletePlatform(int platformId, int companyId, int userId)
        {
            return _productMasterRepository.DeletePlatform(platformId, companyId, userId);
        }

        /// <summary>
        /// Resolves a zone from a state name string. GetZoneByStateId below does the same from a
        /// numeric state id.
        /// </summary>
        public ZoneModel GetZoneByStateName(string stateName, int CompanyId)
        {
            return _productMasterRepository.GetZoneByStateName(stateName, CompanyId);
        }
        /// <summary>
        /// Forwards districtName to the repository's GetTehsilByDistrict and returns a List rather
        /// than an IList.
        /// </summary>
        public List<TehsilModel> GetTehsils(string districtName, int companyId)
        {
            return _productMasterRepository.GetTehsilByDistrict(districtName, companyId);
        }
      

        public int SaveFuelMaster(FuelMaster fuel)
        {
            return _productMasterRepository.SaveFuelMaster(fuel);
        }

        public FuelMaster GetFuelMasterById(int id, int dealerId, int companyId, int userId)
        {
            return _productMasterRepository.GetFuelMasterById(id, dealerId, companyId, userId);
        }

        /// <summary>
        /// Paged overload of GetFuelMasterList. Its out parameter is named recordCount rather than
        /// recordsCount, which matters only to callers using named arguments.
        /// </summary>
        public IList<FuelMaster> GetFuelMasterList(int pageIndex, int pageSize, string search, int dealerId, int companyId, int userId, out int recordCount)
        {
            return _productMasterRepository.GetFuelMasterList(pageIndex, pageSize, search, dealerId, companyId, userId, out recordCount);
        }

        /// <summary>
        /// Like the other deletes, it takes no dealerId and returns the repository's int unchanged.
        /// </summary>
        public int DeleteFuel(int fuelId, int companyId, int userId)
        {
            return _productMasterRepository.DeleteFuel(fuelId, companyId, userId);
        }

        /// <summary>
        /// Takes a single CommonSearchCriteria instead of the separate paging arguments used
        /// elsewhere, returns MaterialDto rather than Material, and reports totalRecords through
        /// out.
        /// </summary>
        public IList<MaterialDto> GetMaterialListServerSide( CommonSearchCriteria criteria, out int totalRecords )
        {
            return _productMasterRepository.GetMaterialListServerSide(criteria,out totalRecords);
        }

        public ZoneModel GetZoneByStateId( int stateId,int companyId)
        {
            return _productMasterRepository.GetZoneByStateId(stateId, companyId);
        }

        /// <summary>
        /// Returns a List of area offices for the zone and company, as given by the repository.
        /// </summary>
        public List<AreaOfficeModel> GetAreaOfficeByZoneId(int zoneId, int companyId)
        {
            return _productMasterRepository.GetAreaOfficeByZoneId(zoneId, companyId);
        }
    }
}

/*
 * Declares the contract for master data lookups and saves covering material types with their
 * attributes and values, models, materials and spare parts, implement groups and implements, fuel,
 * RTO, variant colour, GST, platform, zone, tehsil and area office records. Many entity types come
 * as a pair: a paged list overload that reports the total row count through an out parameter, and
 * an unpaged list overload scoped by dealer and company with an optional flag. Every save method
 * takes the whole entity and returns an int. Every bulk upload takes a DataTable and returns a
 * CsvResult.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;
using System.Data;

namespace Zalbevan.CDMS.Service.Master
{
    public interface IProductMasterService
    {
        IList<VariantColor> GetVariantColorList();
        /// <summary>
        /// The flag default of true is bound from this declaration at each call made through the
        /// interface, so GetMaterialTypeList(dealerId, companyId) passes true whatever default an
        /// implementation declares.
        /// </summary>
        IList<MaterialType> GetMaterialTypeList(int dealerId, int companyId, bool flag = true);
        /// <summary>
        /// In this paged overload recordsCount is an out parameter, so every implementation must
        /// assign it before returning and the caller gets the count along with the page; unlike the
        /// unpaged overload it takes companyID but no dealer id.
        /// </summary>
        IList<MaterialType> GetMaterialTypeList(int pageIndex, int pageSize, string filter, int companyID, out int recordsCount);
        MaterialType GetMaterialTypeById(int dealerId, int companyId, int materialTypeId);

        IList<MaterialTypeAttribute> GetMaterialTypeAttributeList(int dealerId, int companyId, bool flag = true);
        MaterialTypeAttribute GetMaterialTypeAttributeById(int dealerId, int companyId, int materialTypeAttributeId);
        MaterialTypeAttribute GetMaterialTypeAttributeByCode(int dealerId, int companyId, string materialType, string materialTypeAttribute);

        IList<MaterialTypeAttributeValue> GetMaterialTypeAttributeValueList(int dealerId, int companyId, bool flag = true);
        /// <summary>
        /// Here the id comes first, before dealerId and companyId, unlike GetMaterialTypeById and
        /// GetMaterialTypeAttributeById. Positional arguments must follow this order, and because
        /// all three are ints a swapped call still compiles.
        /// </summary>
        MaterialTypeAttributeValue GetMaterialTypeAttributeValueById(int materialTypeAttributeValueId,int dealerId,int companyId);
        int SaveMaterialTypeAttributeValue(MaterialTypeAttributeValue materialTypeAttributeValue);
        IList<MaterialTypeAttributeValue> GetMaterialTypeAttributeValueList(int pageIndex, int pageSize, int matTypeAttrId, int dealerId, int companyId, int userId, out int recordsCount);

        IList<Model> GetModelList(int pageIndex, int pageSize, char isCompetitor, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Called as GetModelList(dealerId, companyId), the defaults give isCompetitor 'n' and flag
        /// true; the paged overload has no default for isCompetitor.
        /// </summary>
        IList<Model> GetModelList(int dealerId, int companyId, char isCompetitor = 'n', bool flag = true);
        /// <summary>
        /// Unlike GetModelList, this flag defaults to false.
        /// </summary>
        IList<Model> GetZalbevanModelList(int dealerId, int companyId, bool flag = false);
        Model GetModelById(int brandId, int dealerId, int companyId);
        int SaveModel(Model model);

        IList<Material> GetSparePartList(int pageIndex, int pageSize, string filter, int supplyLineId, int dealerId, int companyId, int userId, out int recordsCount);

        IList<Material> GetMaterialList(int pageIndex, int pageSize, string filter,int dealerId, int companyId, int userId, out int recordsCount);
        IList<Material> GetMaterialList(int dealerId, int companyId, bool flag = true);
        Material GetMaterialById(int dealerId, int companyId, int materialId);
        int SaveMaterial(Material material);

        IList<ImplementGroup> GetImplementGroupList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<ImplementGroup> GetImplementGroupList(int dealerId, int companyId, bool flag = false);
        ImplementGroup GetImplementGroupById(int dealerId, int companyId, int implementGroupId);
        int SaveImplementGroup(ImplementGroup implementGroup);

        IList<Implement> GetImplementList(int pageIndex, int pageSize,int group, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Implement> GetImplementList(int dealerId, int companyId, bool flag = false);
        Implement GetImplementById(int dealerId, int companyId, int implementId);
        int SaveImplement(Implement implement);
        
        int SaveProductType(MaterialType materialType);

        IList<FuelMaster> GetFuelMasterList(int dealerId, int companyId);
        /// <summary>
        /// spName and tableParamName come from the caller rather than being fixed here, so the same
        /// signature serves several uploads; BulkUploadProductHierarchy takes no such names.
        /// </summary>
        CsvResult BulkUploadMaterial(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId);
        CsvResult BulkUploadMaterialType(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId);

        IList<BSLevelMaster> GetBSLevelMasterList(int dealerId, int companyId);
        CsvResult BulkUploadModel(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId);
        CsvResult BulkUploadProductHierarchy(DataTable dt, int dealerId, int companyId, int userId);
        IList<Rto> GetRtoList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Rto> GetMainRtoList(int dealerId, int companyId, int userId);
        Rto GetRtoById(int rtoId, int dealerId, int companyId, int userId);
        int SaveRto(Rto rto);
        IList<VariantColor> GetVariantColorLists(int pageIndex, int pageSize, string search, int dealerId, int companyId, int userId, out int recordsCount);
        VariantColor GetVariantColorById(int id, int dealerId, int companyId, int userId);
        int SaveVariantColor(VariantColor color, int userId);
        IList<GstMaster> GetGstList(int pageIndex, int pageSize, string search, int dealerId, int companyId, int userId, out int recordsCount);
        GstMaster GetGstById(int id, int dealerId, int companyId, int userId);
        int SaveGst(GstMaster gst, int userId);
        int SavePlatform(PlatformMaster platform);
        PlatformMaster GetPlatform(int id, int companyId, int dealerId, int userId);
        /// <summary>
        /// GetPlatform and this overload take companyId before dealerId, while GetPlatformList
        /// takes dealerId first, so check the argument order on positional calls.
        /// </summary>
        IList<PlatformMaster> GetPlatformListPaging(int pageIndex, int pageSize, string search, int companyId, int dealerId,int userId, out int recordsCount);
        IList<PlatformMaster> GetPlatformList(int dealerId, int companyId);
        int DeletePlatform(int platformId, int companyId, int userId);
        ZoneModel GetZoneByStateName(string stateName, int CompanyId);
        List<TehsilModel> GetTehsils(string districtName, int companyId);
        int SaveFuelMaster(FuelMaster fuel);
        FuelMaster GetFuelMasterById(int id, int dealerId, int companyId, int userId);

        IList<FuelMaster> GetFuelMasterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int DeleteFuel(int fuelId,int companyId, int userId);
        /// <summary>
        /// Unlike the other list methods, paging and filtering come in a single
        /// CommonSearchCriteria object, and the total is returned through the out parameter
        /// totalRecords.
        /// </summary>
        IList<MaterialDto> GetMaterialListServerSide(BusinessModel.SearchCriteria.CommonSearchCriteria criteria,out int totalRecords);
        /// <summary>
        /// Counterpart of GetZoneByStateName that looks the zone up by numeric state id instead of
        /// by name.
        /// </summary>
        ZoneModel GetZoneByStateId(int stateId, int companyId);
        List<AreaOfficeModel> GetAreaOfficeByZoneId(int zoneId,int companyId);
    }
}

/*
 * Declares the data-access contract for product master data: materials, material types with their
 * attributes and values, models, implements, spare parts, RTOs, variant colours, GST, platforms,
 * fuel and zone lookups. Most entities come as a pair of list methods. One is a short list that
 * takes dealerId and companyId with an optional flag. The other is a paged list that takes
 * pageIndex, pageSize and usually a filter, and returns the total through out recordsCount. Single
 * records are read by id and written by a Save method that returns an int. The caller supplies the
 * dealer and company scope on each call.
 */
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;

namespace Zalbevan.CDMS.Repository.Contracts.Master
{
    public interface IProductMasterRepository
    {
        IList<VariantColor> GetVariantColorList();
        /// <summary>
        /// The optional flag defaults to true here. The GetZalbevanModelList, GetImplementGroupList
        /// and GetImplementList overloads default it to false, so an omitted flag does not mean the
        /// same thing across members.
        /// </summary>
        IList<MaterialType> GetMaterialTypeList(int dealerId, int companyId, bool flag = true);
        /// <summary>
        /// This paged overload takes companyID but no dealerId or userId, unlike most paged methods
        /// here. The total row count comes back through recordsCount, separate from the returned
        /// page.
        /// </summary>
        IList<MaterialType> GetMaterialTypeList(int pageIndex, int pageSize, string filter, int companyID, out int recordsCount);
        MaterialType GetMaterialTypeById(int dealerId, int companyId, int materialTypeId);
        IList<MaterialTypeAttribute> GetMaterialTypeAttributeList(int dealerId, int companyId, bool flag = true);
        MaterialTypeAttribute GetMaterialTypeAttributeById(int dealerId, int companyId, int materialTypeAttributeId);
        MaterialTypeAttribute GetMaterialTypeAttributeByCode(int dealerId, int companyId, string materialType, string materialTypeAttribute);
        IList<MaterialTypeAttributeValue> GetMaterialTypeAttributeValueList(int dealerId, int companyId, bool flag = true);
        /// <summary>
        /// Here the id comes first, before dealerId and companyId, while GetMaterialTypeById and
        /// GetMaterialTypeAttributeById put it last. All three are ints, so a swapped order still
        /// compiles.
        /// </summary>
        MaterialTypeAttributeValue GetMaterialTypeAttributeValueById(int materialTypeAttributeValueId, int dealerId, int companyId);
        int SaveMaterialTypeAttributeValue(MaterialTypeAttributeValue materialTypeAttributeValue);
        IList<MaterialTypeAttributeValue> GetMaterialTypeAttributeValueList(int pageIndex, int pageSize, int matTypeAttrId, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Model> GetZalbevanModelList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// isCompetitor is a char, not a bool, and it comes before the optional flag. The paged
        /// overload takes it after pageSize.
        /// </summary>
        IList<Model> GetModelList(int dealerId, int companyId, char isCompetitor, bool flag = true);
        Model GetModelById(int dealerId, int companyId, int modelId);
        int SaveModel(Model model);
        IList<Model> GetModelList(int pageIndex, int pageSize, char isCompetitor, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Material> GetSparePartList(int pageIndex, int pageSize, string filter, int supplyLineId, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Material> GetMaterialList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Material> GetMaterialList(int dealerId, int companyId, bool flag = true);
        Material GetMaterialById(int dealerId, int companyId, int materialId);
        int SaveMaterial(Material material);
        IList<ImplementGroup> GetImplementGroupList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<ImplementGroup> GetImplementGroupList(int dealerId, int companyId, bool flag = false);
        ImplementGroup GetImplementGroupById(int dealerId, int companyId, int implementGroupId);
        int SaveImplementGroup(ImplementGroup implementGroup);
        IList<Implement> GetImplementList(int pageIndex, int pageSize, int group, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Implement> GetImplementList(int dealerId, int companyId, bool flag = false);
        Implement GetImplementById(int dealerId, int companyId, int implementId);
        int SaveImplement(Implement implement);
        int SaveProductType(MaterialType materialType);
        IList<FuelMaster> GetFuelMasterList(int dealerId, int companyId);
        /// <summary>
        /// The rows arrive as a DataTable together with the spName and tableParamName strings, and
        /// the result is a CsvResult. BulkUploadMaterialType and BulkUploadModel share this shape.
        /// </summary>
        CsvResult BulkUploadMaterial(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId);
        CsvResult BulkUploadMaterialType(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId);
        IList<BSLevelMaster> GetBSLevelMasterList(int dealerId, int companyId);

        CsvResult BulkUploadModel(string spName,DataTable dt, string tableParamName, int dealerId, int companyId, int userId);
        /// <summary>
        /// Unlike the other bulk uploads, this one takes no spName or tableParamName, so the caller
        /// cannot choose them.
        /// </summary>
        CsvResult BulkUploadProductHierarchy(DataTable dt, int dealerId, int companyId, int userId);
        IList<Rto> GetRtoList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<Rto> GetMainRtoList(int dealerId, int companyId, int userId);
        Rto GetRtoById(int rtoId, int dealerId, int companyId, int userId);
        int SaveRto(Rto rto);
        IList<VariantColor> GetVariantColorLists(int pageIndex, int pageSize, string search, int dealerId, int companyId, int userId, out int recordsCount);
        VariantColor GetVariantColorById(int id, int dealerId, int companyId, int userId);
        /// <summary>
        /// userId is passed separately from the entity here and in SaveGst, whereas SaveModel,
        /// SaveMaterial and similar methods take only the entity.
        /// </summary>
        int SaveVariantColor(VariantColor color, int userId);
        IList<GstMaster> GetGstList(int pageIndex, int pageSize, string search, int dealerId, int companyId, int userId, out int recordsCount);
        GstMaster GetGstById(int id, int dealerId, int companyId, int userId);
        int SaveGst(GstMaster gst, int userId);
        int SavePlatform(PlatformMaster platform);
        /// <summary>
        /// companyId comes before dealerId here and in GetListPaging, the reverse of most members.
        /// Both are ints, so passing them in the usual order compiles but swaps the scope.
        /// </summary>
        PlatformMaster GetById(int id,int companyId,int dealerId,int userId);
       IList<PlatformMaster> GetListPaging(int pageIndex, int pageSize, string searchString, int companyId, int dealerId, int userId, out int recordsCount);
        IList<PlatformMaster> GetPlatformList(int dealerId, int companyId);
        /// <summary>
        /// Takes companyId and userId but no dealerId, as DeleteFuel also does.
        /// </summary>
        int DeletePlatform(int platformId,int companyId,int userId);
        /// <summary>
        /// Zones can be looked up by state name here or by state id in GetZoneByStateId. Both take
        /// only companyId as scope.
        /// </summary>
        ZoneModel GetZoneByStateName(string stateName, int companyId);
        List<TehsilModel> GetTehsilByDistrict(string districtName, int companyId);
        int SaveFuelMaster(FuelMaster fuel);
        FuelMaster GetFuelMasterById(int id, int dealerId, int companyId, int userId);
        IList<FuelMaster> GetFuelMasterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        int DeleteFuel(int fuelId, int companyId, int userId);

        /// <summary>
        /// Paging, search and scope arrive inside a CommonSearchCriteria instead of as positional
        /// arguments, and the total comes back through totalRecords.
        /// </summary>
        IList<MaterialDto> GetMaterialListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        ZoneModel GetZoneByStateId(int stateId, int companyId);

        List<AreaOfficeModel> GetAreaOfficeByZoneId(int zoneId, int companyId);
    }
}

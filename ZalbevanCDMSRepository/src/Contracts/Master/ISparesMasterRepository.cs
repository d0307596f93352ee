/*
 * Declares the data-access contract for spares master data and spare-part ordering:
 * classifications, debit/credit reasons, part and tax masters, supply lines, spares groups and
 * their suppliers, back, lapse and lost-sales orders, supplier branch vendors, and spare-part
 * order screens. Listing methods mostly take pageIndex, pageSize and filter plus dealer, company
 * and user scope, and return a total through out recordsCount. A few take a CommonSearchCriteria
 * instead. The Sparemanagement members take no companyId and use nullable ints for most ids. Part
 * and spares-group saves take each field as a separate argument rather than an entity.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using System.Collections;

namespace Zalbevan.CDMS.Repository.Contracts.Master
{
    public interface ISparesMasterRepository
    {
        #region customer classification
        IList<CustomerClassification> GetCustomerClassificationList(int pageIndex, int pageSize,
        string filter, int dealerId, int companyId, int userId, out int recordsCount);

        CustomerClassification GetCustomerClassificationById(int id, int dealerId, int companyId, int UserId);

        int SaveCustomerClassification(CustomerClassification customerClassification);
        #endregion

        #region item classification
        IList<ItemClassification> GetItemClassificationList(int pageIndex, int pageSize,
        string filter, int dealerId, int companyId, int userId, out int recordsCount);

        ItemClassification GetItemClassificationById(int id, int dealerId, int companyId, int UserId);

        int SaveItemClassification(ItemClassification itemClassification);

        IList<ItemClassification> GetItemClassificationList(int dealerId, int companyId, int userId);

        IList<DebitCreditReason> GetDebitCreditReasonList(int pageIndex, int pageSize,
        string filter, int dealerId, int companyId, int userId, out int recordsCount);

        DebitCreditReason GetDebitCreditReasonById(int id, int dealerId, int companyId, int UserId);

        int SaveDebitCreditReason(DebitCreditReason DebitCreditReason);
        #endregion

        #region Part Master

        /// <summary>
        /// hpId is optional and defaults to 0. It comes after the out parameter, so a caller that
        /// passes it must place or name it after recordsCount.
        /// </summary>
        IList<Part> GetPartMasterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount, int hpId = 0);

        IList<InfluencerClassification> GetInfluencerClassificationList(int dealerId, int companyId, int userId);
        IList<ReferenceList> GetUOMList(int dealerId, int companyId, int userId);
        IList<TaxElement> GetTaxElementsList(int dealerId, int companyId, int userId);


        #endregion

        #region Tax Master

        IList<TaxMaster> GetTaxList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);


        IList<TaxElement> GetTaxDataList(int TaxId, int dealerId, int companyId, int userId);

        #endregion
        #region Part Master List
        IList<Part> GetAlternatePartsList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        Part GetPartMasterById(int id, int dealerId, int companyId, int userId);

        /// <summary>
        /// Each field arrives as its own argument. Most values, such as MOQ, MRP and MinStock, are
        /// strings, dates are nullable DateTime, and the dealer, company and user ids are Int32.
        /// AltPartids and Is_active are strings as well.
        /// </summary>
        int SavePartMaster(int Id, string SupplierId, string PartNo, string HSNNo, String Desc, string GroupId, DateTime? IntroDate, String MOQ, String UOM, DateTime? SalesDate, String MSQ, String ObsaluteVal, String NonMovingVal, String GSBCategoryVal, String NSP,
                                                 DateTime? NSPDate, String MRP, String PSP, DateTime? PSPDate, String GNDP, String SaleTaxId, String PurchaseTaxId, String MinStock,
                                                 String MaxStock, String BDTQty, String ROLQty, String RationQty, String BinLocation, String BinCardNo, String ROQQty, Int32 DealerId, Int32 CompanyId, Int32 UsrId,String AltPartids,String Is_active);
   
        IList<Part> GetPartMasterList(int dealerId, int companyId, int userId, bool flag = false);
        #endregion
        /// <summary>
        /// The optional ints in_stock, is_order and supply_line_id default to 0 and follow the out
        /// parameter. GetFMPartsList has exactly the same signature.
        /// </summary>
        IList<PartList> GetPartsList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount, int in_stock = 0, int is_order = 0, int supply_line_id = 0);
        IList<PartList> GetFMPartsList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount, int in_stock = 0, int is_order = 0, int supply_line_id = 0);
        /// <summary>
        /// Uses the same paging, scope and branchId as GetPartsList but has none of its optional
        /// filters.
        /// </summary>
        IList<PartList> GetECartList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount);
        int BackOrderCount(int MaterialId, int branchId, string orderType, int DealerId, int CompanyId, int UsrId);
        /// <summary>
        /// ExcludeZalbevan is an int option defaulting to 0, not a bool.
        /// </summary>
        IList<SupplyLine> GetSupplierList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount, int ExcludeZalbevan = 0);
        IList<M_DownlaodSparPart> DownlaodSparPart(int dealerId, int companyId, int userId);
        /// <summary>
        /// ordertype sits between pageIndex and pageSize, unlike the other paged part lists. The
        /// second optional int is only_zalbevan rather than is_order, and all three options default
        /// to 0.
        /// </summary>
        IList<PartList> GetPartsListForTOF(int pageIndex, string ordertype, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount, int in_stock = 0, int only_zalbevan = 0, int supply_line_id = 0);
        IList<SupplierBranchVendor> GetSupplierBranchVendorList(int dealerId, int companyId, bool flag = false);

        SupplierBranchVendor GetSupplierBranchVendorById(int id, int dealerId, int companyId);

        int SaveSupplierBranchVendor(SupplierBranchVendor supplierBranchVendor);

        #region Supply Line
        IList<SupplyLine> GetSupplyLineList(int dealerId, int companyId);
        IList<SupplyLine> GetSupplyLineList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Returns a single SupplyLine by id, the same type the supply line lists return.
        /// </summary>
        SupplyLine GetSparesGroupById(int id, int dealerId, int companyId, int UserId);

        #region Back/Lapse order
        /// <summary>
        /// BackOrderList and LapseOrderList share one signature, and both return BackLapseOrder
        /// rows.
        /// </summary>
        IList<BackLapseOrder> BackOrderList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<BackLapseOrder> LapseOrderList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        #endregion
        #region Lost Sales
        IList<LostSales> LostSalesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        #endregion
        #region Purchase Return List

        /// <summary>
        /// Returns LostSales rows, the same type LostSalesList returns.
        /// </summary>
        IList<LostSales> PurchaseReturnList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        #endregion
        #endregion

        /// <summary>
        /// The group's fields are passed positionally. Target, TaxCode, MarginPercentage and
        /// RetTaxCode are strings, followed by twelve Int32 targets from Month1Target to
        /// Month12Target in order. Selids and Delids come next as strings, then the scope ids.
        /// </summary>
        int SaveSparesGroup(int Id, string Code, string Name,string Target, string TaxCode,string MarginPercentage, string RetTaxCode, Int32 Month1Target, Int32 Month2Target, Int32 Month3Target, Int32 Month4Target, Int32 Month5Target, Int32 Month6Target, Int32 Month7Target, Int32 Month8Target, Int32 Month9Target, Int32 Month10Target, Int32 Month11Target, Int32 Month12Target, string Selids, string Delids, Int32 DealerId, Int32 CompanyId, Int32 UserId);

        #region Supplier

        IList<SparesGroupSupplier> GetSparesGroupSupplierList(int dealerId, int companyId, int sparesGroupId);

        /// <summary>
        /// Saves a whole list of SparesGroupSupplier rows in one call and returns an int.
        /// </summary>
        int SaveSparesGroupSupplier(IList<SparesGroupSupplier> sparesGroupSuppliers);

        #endregion
        /// <summary>
        /// Returns one PartList for a filter string rather than a page, with the same optional ints
        /// as GetPartsListForTOF.
        /// </summary>
        PartList GetPartDetails(string filter, int dealerId, int companyId, int userId, int branchId, int in_stock = 0, int only_zalbevan = 0, int supply_line_id = 0);
        string GetBlockOrderStatus(int dealerId, int companyId, int userId, int branchId);

        CsvResult BulkUploadItemClassification(string spName,DataTable dt, string tableParamName, int dealerId, int companyId, int userId);

        #region Sparemanagement
        List<CommonObject> GetZonalArea();

        List<CommonObject> GetOrderStatus();

        List<CommonObject> GetAreaOffice(int? Zoneid);

        /// <summary>
        /// ZoneId is nullable and AreaOfficeCode is a string, whereas GetAreaOffice and
        /// GetSparePartsList take numeric ids for zone and area office.
        /// </summary>
        List<CommonObject> GetDealers(int? ZoneId, string AreaOfficeCode, string Search);

        /// <summary>
        /// UserId and Role have no defaults. Callers must pass both for the user they act for.
        /// </summary>
        List<SparePartEntity> GetSparePartsList(DateTime? FromDate, DateTime? ToDate, int? ZoneId, int? AreaOfficeId, string DealerCode, string StatusCode, int? StateId, int? DealerId, string Search, int UserId,string Role);

        /// <summary>
        /// Takes the same filters as GetSparePartsList, minus UserId and Role.
        /// </summary>
        List<SparePartEntity> GetSparePartsListExcel(DateTime? FromDate, DateTime? ToDate, int? ZoneId, int? AreaOfficeId, string DealerCode, string StatusCode, int? StateId, int? DealerId, string Search);

        SparePartDetail GetSparePartDetail(int? PurchaseOrderId);

        /// <summary>
        /// The order ids here are nullable, unlike in DeleteSparePart, and the result comes back as
        /// an AjaxResponse instead of an int.
        /// </summary>
        AjaxResponse UpdateOrderStatus(string StatusCode, int? PurchaseOrderSpdId, int? PurchaseOrderID, string Comments, int ApprovedBy);

        int DeleteSparePart(int PurchaseOrderSpdId, int PurchaseOrderID, int ApprovedBy);

        List<SparePartOrderDetail> GetSparePartOrderDetail(int? PurchaseOrderId);

        List<CommonObject> GetStatesList(int? zoneId);

        List<CommonObject> GetDealersList(int? zoneId, int? stateId);

        /// <summary>
        /// Returns a nullable decimal, so callers must handle a null result.
        /// </summary>
        Nullable<decimal> GetDealerOutstandingDetail(int? PurchaseOrderId, int? DealerId);

        /// <summary>
        /// Pages by pageno and pagesize but returns no total count.
        /// </summary>
        List<SpareDetail> GetSpareDetails(int pageno, int pagesize, string search);

        /// <summary>
        /// The new quantity comes first and the id second. Both are ints, so swapping them still
        /// compiles.
        /// </summary>
        int UpdateMaximumOrderQuantity(int maxqtyorder, int id);

        #endregion

        #region Server Side  
        /// <summary>
        /// Server-side grid variants: paging, search and scope arrive in a CommonSearchCriteria,
        /// and the total comes back through totalRecords.
        /// </summary>
        IList<Part> GetPartMasterListServerSide(CommonSearchCriteria criteria, out int totalRecords);
        IList<LostSales> GetLostSalesServerSide(CommonSearchCriteria criteria, out int totalRecords);
        #endregion
    }
}

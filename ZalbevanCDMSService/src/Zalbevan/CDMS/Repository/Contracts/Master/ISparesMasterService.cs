/*
 * Declares the contract for spares master data and spare-part order approval, covering
 * classifications, reasons, parts, taxes, suppliers, supply lines and order status. Many list
 * methods come in a paged form that takes pageIndex, pageSize and a filter string and reports a
 * count through an out recordsCount, often beside an overload that drops the paging arguments.
 * Most calls outside the order-approval group are scoped by dealerId, companyId and userId, while
 * that group takes nullable zone, area, state and dealer filters instead. Every Save method
 * returns an int.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using System;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Repository.Contracts.Master
{
    public interface ISparesMasterService
    {

        #region Customer Classification

        /// <summary>
        /// recordsCount is an out parameter, so an implementation must assign it on every return
        /// path, and callers receive it together with the returned page.
        /// </summary>
        IList<CustomerClassification> GetCustomerClassificationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        CustomerClassification GetCustomerClassificationById(int id, int dealerId, int companyId, int UserId);

        int SaveCustomerClassification(CustomerClassification customerClassification);

        #endregion Customer Classification

        #region Item Classification

        IList<ItemClassification> GetItemClassificationList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        ItemClassification GetItemClassificationById(int id, int dealerId, int companyId, int UserId);

        int SaveItemClassification(ItemClassification itemClassification);

        /// <summary>
        /// Overload of the paged GetItemClassificationList that drops pageIndex, pageSize, filter
        /// and recordsCount. Callers select it simply by passing only the three scope ids.
        /// </summary>
        IList<ItemClassification> GetItemClassificationList(int dealerId, int companyId, int userId);

        #endregion Item Classification

        #region Debit Credit Reason

        IList<DebitCreditReason> GetDebitCreditReasonList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        DebitCreditReason GetDebitCreditReasonById(int id, int dealerId, int companyId, int UserId);

        int SaveDebitCreditReason(DebitCreditReason DebitCreditReason);

        #endregion Debit Credit Reason

        #region Part Master
        IList<Part> GetPartMasterList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        IList<InfluencerClassification> GetInfluencerClassificationList(int dealerId, int companyId, int userId);

        IList<ReferenceList> GetUOMList(int dealerId, int companyId, int userId);

        IList<TaxElement> GetTaxElementsList(int dealerId, int companyId, int userId);

        IList<TaxMaster> GetTaxList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        IList<TaxElement> GetTaxDataList(int TaxId, int dealerId, int companyId, int userId);

        IList<Part> GetAlternatePartsList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        Part GetPartMasterById(int id, int dealerId, int companyId, int userId);

        /// <summary>
        /// Only Id, DealerId, CompanyId and UsrId are ints. Every other field, including prices,
        /// quantities, dates, tax ids, AltPartids and Is_active, is a string, so any conversion
        /// happens in the implementation. With 35 positional parameters, named arguments help keep
        /// values in their intended slots.
        /// </summary>
        int SavePartMaster(int Id, string SupplierId, string PartNo, string HSNNo, string Desc, string GroupId, string IntroDate, string MOQ, string UOM, string SalesDate, string MSQ, string ObsaluteVal, string NonMovingVal, string GSBCategoryVal, string NSP, string NSPDate, string MRP, string PSP, string PSPDate, string GNDP, string SaleTaxId, string PurchaseTaxId, string MinStock, string MaxStock, string BDTQty, string ROLQty, string RationQty, string BinLocation, string BinCatdNo, string ROQQty, int DealerId, int CompanyId, int UsrId, string AltPartids, string Is_active);

        /// <summary>
        /// flag defaults to false. An optional parameter's default is taken from the declared type
        /// at the call site, so calls made through this interface use false whatever default an
        /// implementing class declares.
        /// </summary>
        IList<Part> GetPartMasterList(int dealerId, int companyId, int userId, bool flag = false);

        #endregion Part Master

        /// <summary>
        /// The optional in_stock, only_zalbevan and supply_line_id filters default to 0 when
        /// omitted. GetFMPartsList, GetPartsListForTOF and GetPartDetails share the same defaults.
        /// </summary>
        IList<PartList> GetPartsList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount, int in_stock = 0, int only_zalbevan = 0, int supply_line_id = 0);

        IList<PartList> GetFMPartsList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount, int in_stock = 0, int only_zalbevan = 0, int supply_line_id = 0);

        /// <summary>
        /// Unlike GetPartsList, this takes no in_stock, only_zalbevan or supply_line_id filters.
        /// </summary>
        IList<PartList> GetECartList(int pageIndex, int pageSize, string filter,int dealerId, int companyId, int userId, int branchId, out int recordsCount);

        int BackOrderCount(int MaterialId, int branchId,string orderType, int dealerId, int companyId, int userId);

        /// <summary>
        /// IsZalbevanPart defaults to 0 when omitted.
        /// </summary>
        IList<SupplyLine> GetSupplierList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount, int IsZalbevanPart = 0);

        IList<M_DownlaodSparPart> DownlaodSparPart(int dealerId, int companyId, int userId);

        /// <summary>
        /// ordertype sits between pageIndex and pageSize, unlike GetPartsList. Arguments copied
        /// from a GetPartsList call, such as (1, 10, "abc", ...), will not compile here, because
        /// the int 10 would land on the string ordertype.
        /// </summary>
        IList<PartList> GetPartsListForTOF(int pageIndex, string ordertype, int pageSize, string filter, int dealerId, int companyId, int userId, int branchId, out int recordsCount, int in_stock = 0, int only_zalbevan = 0, int supply_line_id = 0);

        #region Supplier Branch Vendor
        /// <summary>
        /// flag defaults to false, and since the default is bound at the call site, callers through
        /// this interface get false.
        /// </summary>
        IList<SupplierBranchVendor> GetSupplierBranchVendorList(int dealerId, int companyId, bool flag = false);
        SupplierBranchVendor GetSupplierBranchVendorById(int id, int dealerId, int companyId);
        int SaveSupplierBranchVendor(SupplierBranchVendor supplierBranchVendor);
        #endregion

        IList<SparesGroupSupplier> GetSparesGroupSupplierList(int dealerId, int companyId, int sparesGroupId);

        /// <summary>
        /// Takes the whole list in one call and returns a single int for the batch, not one result
        /// per item.
        /// </summary>
        int SaveSparesGroupSupplier(IList<SparesGroupSupplier> sparesGroupSuppliers);

        #region Supply Line
        IList<SupplyLine> GetSupplyLineList(int dealerId, int companyId);
        /// <summary>
        /// The paged overload adds filter, userId and the out recordsCount to the two-argument form
        /// above.
        /// </summary>
        IList<SupplyLine> GetSupplyLineList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        SupplyLine GetSparesGroupById(int id, int dealerId, int companyId, int UserId);
        IList<BackLapseOrder> BackOrderList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<BackLapseOrder> LapseOrderList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        IList<LostSales> LostSalesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Returns the same LostSales element type as LostSalesList, so both lists can be handled
        /// by the same code.
        /// </summary>
        IList<LostSales> PurchaseReturnList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount);

        /// <summary>
        /// Target is a string while Month1Target through Month12Target are twelve separate ints,
        /// one per month. Selids and Delids each travel as a single string.
        /// </summary>
        int SaveSparesGroup(int Id, string Code, string Name, string Target, string TaxCode,string MarginPercentage, string RetTaxCode,
                           int Month1Target, int Month2Target, int Month3Target, int Month4Target, int Month5Target, int Month6Target, int Month7Target,
                           int Month8Target, int Month9Target, int Month10Target, int Month11Target, int Month12Target, string Selids, string Delids, int DealerId, int CompanyId, int UserId);
        #endregion
        /// <summary>
        /// Returns a single PartList built from filter rather than a page, so it has no pageIndex,
        /// pageSize or recordsCount.
        /// </summary>
        PartList GetPartDetails(string filter, int dealerId, int companyId, int userId, int branchId, int in_stock=0, int only_zalbevan = 0, int supply_line_id = 0);
        
        string GetBlockOrderStatus(int dealerId, int companyId, int userId, int branchId);

        #region ItemClassification

        /// <summary>
        /// The rows arrive as a System.Data DataTable together with two caller-supplied names,
        /// spName and tableParamName, so the caller chooses which command and parameter receive the
        /// table. The outcome comes back as a CsvResult, not an int.
        /// </summary>
        CsvResult BulkUploadItemClassification(string spName, DataTable dt, string tableParamName, int dealerId, int companyId, int userId);

        #endregion

        #region SparePart Order Approval

        List<CommonObject> GetZonalArea();
        List<CommonObject> GetOrderStatus();
        List<CommonObject> GetAreaOffice(int? Zoneid);
        List<CommonObject> GetDealers(int? ZoneId, string AreaOfficeCode, string Search);

        /// <summary>
        /// UserId and Role have no defaults. Callers must pass both for the user they act for.
        /// </summary>
        List<SparePartEntity> GetSparePartsList(DateTime? FromDate, DateTime? ToDate, int? ZoneId, int? AreaOfficeId, string DealerCode, string StatusCode, int? StateId, int? DealerId, string Search,
            int UserId, string Role);

        /// <summary>
        /// Takes the same nine filters as GetSparePartsList but no UserId or Role, so the call
        /// carries no calling-user scope.
        /// </summary>
        List<SparePartEntity> GetSparePartsListExcel(DateTime? FromDate, DateTime? ToDate, int? ZoneId, int? AreaOfficeId, string DealerCode, string StatusCode, int? StateId, int? DealerId, string Search);

        SparePartDetail GetSparePartDetail(int? PurchaseOrderId);

        /// <summary>
        /// The two order ids are nullable here, while DeleteSparePart takes them as plain ints. The
        /// result is an AjaxResponse rather than a count.
        /// </summary>
        AjaxResponse UpdateOrderStatus(string StatusCode, int? PurchaseOrderSpdId, int? PurchaseOrderID, string Comments, int ApprovedBy);

        int DeleteSparePart(int PurchaseOrderSpdId, int PurchaseOrderID, int ApprovedBy);

        List<SparePartOrderDetail> GetSparePartOrderDetail(int? PurchaseOrderId);

        List<CommonObject> GetStatesList(int? zoneId);

        List<CommonObject> GetDealersList(int? zoneId, int? stateId);

        /// <summary>
        /// The return type is decimal?, so callers must handle a null result.
        /// </summary>
        decimal? GetDealerOutstandingDetail(int? PurchaseOrderId, int? DealerId);

        /// <summary>
        /// Paged by pageno and pagesize, but unlike the other paged lists it has no out count
        /// parameter.
        /// </summary>
        List<SpareDetail> GetSpareDetails(int pageno, int pagesize,string search);

        /// <summary>
        /// maxqtyorder comes before id, and both are ints, so swapping them still compiles. To set
        /// record 7 to a maximum of 50, call UpdateMaximumOrderQuantity(50, 7).
        /// </summary>
        int UpdateMaximumOrderQuantity(int maxqtyorder, int id);

        /// <summary>
        /// This server-side variant takes its paging and search inputs inside one
        /// CommonSearchCriteria instead of separate arguments, and returns the count through the
        /// out totalRecords.
        /// </summary>
        IList<Part> GetPartMasterListServerSide(CommonSearchCriteria criteria, out int totalRecords);

        IList<LostSales> GetLostSalesServerSide(CommonSearchCriteria criteria, out int totalRecords);

        #endregion SparePart Order Approval
    }
}

/*
 * Declares the spare-parts purchase-order contract. It covers order types, plants, consignee
 * locations, orders and their saves and deletes, lost sales, auto-order parts, GRN lists and
 * purchase returns, and notification records. Beyond the members it shares with the FM contract,
 * it adds jobcard lookups, GRN part lookups for returns and two server-side searches driven by
 * CommonSearchCriteria. Saves return an int and pass generated values back through ref parameters
 * that the caller must initialise.
 */
using Zalbevan.CDMS.BusinessModel.DealerMapping;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;

namespace Zalbevan.CDMS.Repository.Contracts.Spares
{
    public interface IPurchaseOrderRepository
    {
        IList<BaseData> GetOrderTypeList(int Isauto ,int dealerId, int companyId);
        IList<BaseData> GetPlantNameList();
        IList<BaseData> GeConsigneeLocationList(int dealerId, int companyId);
        IList<PurchaseOrder> GetPurchaseOrderList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// The date range is passed as strings. filter and srchkey are separate string arguments,
        /// and the total arrives through out recordsCount.
        /// </summary>
        IList<PurchaseOrder> GetPurchaseOrderList(string fromDate, string toDate, int pageIndex, int pageSize, string filter, string srchkey, int dealerId, int companyId, int userId, out int recordsCount);
        PurchaseOrder GetPurchaseOrderById(int purchaseOrderId, int dealerId, int companyId, int userId);
        /// <summary>
        /// po_no, ord_type_code and dealer_final_outstanding_amount are ref, so each must hold a
        /// value before the call and may be replaced by it.
        /// </summary>
        int SavePurchaseOrder(PurchaseOrder purchaseOrder, ref string po_no, ref string ord_type_code, int branchId, ref decimal dealer_final_outstanding_amount);
        int DeletePurchaseOrder(int purchaseOrderId, int dealerId, int companyId, int userId);
        int ValidateChasisNo(string ChasisNo, int dealerId, int companyId, int userId);
        PartsExcelUploadResponse ValidateParts(string FileContent, int DealerId, int CompanyId, int UserId);
        int SaveLostSales(string Date, int SupplierId, int PartId, string Remark, string Status, string Quantity, int dealerId, int companyId, int userId, int LostSaleId);
        int DeleteLostSales(int Id, int dealerId, int companyId, int userId);
        LostSales GetLostSalesById(int Id, int dealerId, int companyId, int userId);
        IList<PurchaseOrderLine> GetAutoOrderParts(int branchId, int dealerId, int companyId, int userId);
        IList<BaseData> GetOrderReturnTypeList(int companyId);
        IList<SpareReceivingList> GetGRNList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, string searchkey, int dealerId, int companyId, int userId, out int recordsCount);
        /// <summary>
        /// Scoped by branchId in the fourth position, where most getters take userId.
        /// </summary>
        GRNDetails GetGrnDetailsById(int Id, int dealerId, int companyId, int branchId);
        int SavePurchaseReturn(GRNDetails GRNDetail, int branchId, ref string parts);
        GRNDetails GetPurchaseReturnById(int purchasereturnId, int dealerId, int companyId, int userId);
        List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request);
        int SaveNotificationHistory(SparesNotificationHistory obj);
        int SaveNotificationHistoryDlr(SparesNotificationHistory obj);
        M_Employee_Details GetRoleInfomationByDealer(M_Employee_Detail_Request obj);
        /// <summary>
        /// Takes only the purchase order id and dealerId, with no company or user scope.
        /// </summary>
        IList<BaseData> GetJobcardDropdownList(int PurchaseOrderId, int dealerId);
        /// <summary>
        /// Takes only jobcardId, with no dealer or company scope.
        /// </summary>
        Reference GetChassisNumberfromJobcard(int jobcardId);
        /// <summary>
        /// Maps a GRN id straight to a branch id without dealer or company arguments.
        /// </summary>
        int GetBranchIdForGRN(int grnId);
        /// <summary>
        /// excludeIds lets the caller leave out ids it already holds. The result is a
        /// List&lt;object&gt;, so callers get untyped items and must cast them or reflect on them.
        /// </summary>
        List<object> GetAvailableGRNParts(int grnId, string filter, List<int> excludeIds, int dealerId, int companyId, int userId);
        /// <summary>
        /// Returns a single object, and callers must know its runtime shape to use it.
        /// </summary>
        object GetSpecificGRNPart(int grnId, string partNumber, List<int> excludeIds, int dealerId, int companyId, int userId);
        int GetGrnIdForPurchaseReturn(int purchaseReturnId, int dealerId, int companyId);
        /// <summary>
        /// Takes paging and filtering from one CommonSearchCriteria and returns the total through
        /// out total instead of a separate recordsCount.
        /// </summary>
        IList<PurchaseOrder> GetSparePOListServerSide(CommonSearchCriteria c, out int total);
        IList<LostSales> GetPurchaseReturnServerSide(CommonSearchCriteria c, out int total);
    }
}

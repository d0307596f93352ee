/*
 * Declares the spare-part purchasing contract: lookups for plants, consignee locations and order
 * types, listing, reading, saving and deleting purchase orders and lost-sales entries, GRN and
 * purchase-return handling, and notification records. Most members take dealerId and companyId, so
 * each call is scoped to one dealer and company. Paged lists return one page of rows and report a
 * count through an out parameter. The two ServerSide methods take their paging and filters in a
 * single CommonSearchCriteria instead.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;

namespace Zalbevan.CDMS.Service.Spares
{
    public interface IPurchaseOrderService
    {
        IList<BaseData> GetPlantNameList();
        IList<BaseData> GeConsigneeLocationList(int dealerId, int companyId);
        IList<BaseData> GetOrderTypeList(int Isauto,int dealerId, int companyId);
        IList<BaseData> GetOrderReturnTypeList(int companyId);

        /// <summary>
        /// The flag parameter defaults to false, so a caller that leaves it out gets the same call
        /// as passing false.
        /// </summary>
        IList<PurchaseOrder> GetPurchaseOrderList(int dealerId, int companyId, bool flag = false);

        /// <summary>
        /// Dates and filters arrive as strings, and recordsCount is an out value the implementation
        /// must assign before returning; callers use it to size their pager.
        /// </summary>
        IList<PurchaseOrder> GetPurchaseOrderList(string fromDate, string toDate, int pageIndex, int pageSize, string filter, string srchkey, int dealerId, int companyId, int userId, out int recordsCount);
        PurchaseOrder GetPurchaseOrderById(int purchaseOrderId, int dealerId, int companyId, int userId);
        IList<PurchaseOrderLine> GetAutoOrderParts(int branchId, int dealerId, int companyId, int userId);
        LostSales GetLostSalesById(int lostSaleId, int dealerId, int companyId, int userId);

        /// <summary>
        /// Besides the int result, the three ref parameters let the implementation pass back an
        /// order number, an order type code and the dealer's final outstanding amount, so callers
        /// must pass assignable variables.
        /// </summary>
        int SavePurchaseOrder(PurchaseOrder purchaseOrder, ref string po_no, ref string ord_type_code, int branchId, ref decimal dealer_final_outstanding_amount);
        int DeletePurchaseOrder(int purchaseOrderId, int dealerId, int companyId, int userId);
        int DeleteLostSales(int Id, int dealerId, int companyId, int userId);
        int ValidateChasisNo(string ChasisNo, int dealerId, int companyId, int userId);
        
        int SaveLostSales(string Date, int SupplierId, int PartId, string Remark, string Status, string Quantity, int DealerId, int CompanyId, int UserId, int LostSaleId);
        PartsExcelUploadResponse ValidateParts(string FileContent, int DealerId, int CompanyId, int UserId);
        IList<SpareReceivingList> GetGRNList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, string searchkey, int dealerId, int companyId, int userId, out int recordsCount);
        GRNDetails GetGrnDetailsById(int Id, int dealerId, int companyId,int branchId);
        
        /// <summary>
        /// parts is passed by reference so the implementation can hand a parts string back to the
        /// caller alongside the int result.
        /// </summary>
        int SavePurchaseReturn(GRNDetails GRNDetail, int branchId, ref string parts);
        GRNDetails GetPurchaseReturnById(int purchaseReturnId, int dealerId, int companyId, int userId);

        List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request);
        int SaveNotificationHistory(SparesNotificationHistory obj);
        int SaveNotificationHistoryDlr(SparesNotificationHistory obj);
        BusinessModel.DealerMapping.M_Employee_Details GetRoleInfomationByDealer(BusinessModel.DealerMapping.M_Employee_Detail_Request obj);

        IList<BaseData> GetJobcardDropdownList(int PurchaseOrderId, int dealerId);
        BusinessModel.Master.Reference GetChassisNumberfromJobcard(int jobcardId);
        int GetBranchIdForGRN(int grnId);
        int GetGrnIdForPurchaseReturn(int purchaseReturnId, int dealerId, int companyId);
        /// <summary>
        /// excludeIds lists ids the caller wants left out of the result, and the parts come back as
        /// untyped objects that the caller must interpret.
        /// </summary>
        List<object> GetAvailableGRNParts(int grnId, string filter, List<int> excludeIds, int dealerId, int companyId, int userId);
        object GetSpecificGRNPart(int grnId, string partNumber, List<int> excludeIds, int dealerId, int companyId, int userId);

        IList<PurchaseOrder> GetSparePOListServerSide(CommonSearchCriteria criteria, out int totalRecords);

        IList<LostSales> GetPurchaseReturnServerSide(CommonSearchCriteria criteria, out int total);

    }
}

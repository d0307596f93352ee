/*
 * Declares the FM spare purchase order contract: lookup lists of plants, consignee locations and
 * order types, and listing, retrieval, save and delete of purchase orders and lost sales. It also
 * covers parts Excel validation, GRN listing and details, purchase returns, notification history
 * and device key lookups.
 */
using Zalbevan.CDMS.BusinessModel.DealerMapping;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Spares
{
    public interface IFMPurchaseOrderService
    {
        IList<BaseData> GetPlantNameList();
        IList<BaseData> GeConsigneeLocationList(int dealerId, int companyId);
        IList<BaseData> GetOrderTypeList(int Isauto, int dealerId, int companyId);
        IList<BaseData> GetOrderReturnTypeList(int companyId);
        IList<PurchaseOrder> GetPurchaseOrderList(int dealerId, int companyId, bool flag = false);
        /// <summary>
        /// Paged listing bounded by fromDate and toDate given as strings, taking both a filter and
        /// a srchkey string; the total comes back through out recordsCount.
        /// </summary>
        IList<PurchaseOrder> GetPurchaseOrderList(string fromDate, string toDate, int pageIndex, int pageSize, string filter, string srchkey, int dealerId, int companyId, int userId, out int recordsCount);
        PurchaseOrder GetPurchaseOrderById(int purchaseOrderId, int dealerId, int companyId, int userId);
        IList<PurchaseOrderLine> GetAutoOrderParts(int branchId, int dealerId, int companyId, int userId);
        LostSales GetLostSalesById(int lostSaleId, int dealerId, int companyId, int userId);

        /// <summary>
        /// Besides the int result, the save hands back po_no, ord_type_code and
        /// dealer_final_outstanding_amount through ref parameters, which the caller must initialize
        /// before the call.
        /// </summary>
        int SavePurchaseOrder(PurchaseOrder purchaseOrder, ref string po_no, ref string ord_type_code, int branchId, ref decimal dealer_final_outstanding_amount);

        int DeletePurchaseOrder(int purchaseOrderId, int dealerId, int companyId, int userId);

        int DeleteLostSales(int Id, int dealerId, int companyId, int userId);
        int ValidateChasisNo(string ChasisNo, int dealerId, int companyId, int userId);
        /// <summary>
        /// Date, Status and Quantity arrive as strings rather than typed values, and LostSaleId
        /// comes last, after the user id.
        /// </summary>
        int SaveLostSales(string Date, int SupplierId, int PartId, string Remark, string Status, string Quantity, int DealerId, int CompanyId, int UserId,int LostSaleId);
        PartsExcelUploadResponse ValidateParts(string FileContent, int DealerId, int CompanyId, int UserId);
        IList<SpareReceivingList> GetGRNList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, string searchkey, int dealerId, int companyId, int userId, out int recordsCount);


        GRNDetails GetGrnDetailsById(int Id, int dealerId, int companyId, int branchId);
        /// <summary>
        /// parts is ref, so the implementation can write a parts string back to the caller.
        /// </summary>
        int SavePurchaseReturn(GRNDetails GRNDetail, int branchId, ref string parts);
        GRNDetails GetPurchaseReturnById(int purchaseReturnId, int dealerId, int companyId, int userId);
        #region==D MapiMG M

        List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request);

        #endregion
        int SaveNotificationHistory(SparesNotificationHistory obj);
        int SaveNotificationHistoryDlr(SparesNotificationHistory obj);
        M_Employee_Details GetRoleInfomationByDealer(M_Employee_Detail_Request obj);

    }
}

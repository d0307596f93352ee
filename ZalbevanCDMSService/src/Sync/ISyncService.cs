/*
 * Declares synchronisation operations that exchange master data, transactions, leads and prospects
 * through request and response models. It also covers related actions: marking notifications read,
 * sending SMS, resetting passwords, product and location lookups, model variants and lead scores.
 */
using Zalbevan.CDMS.BusinessModel.Sync;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Sync
{
    public interface ISyncService
    {
        M_MasterResponse SyncMasters(M_SyncRequest request);
        M_TransactionResponse SyncTransactions(M_SyncRequest request);
        M_LeadResponse FilterSyncTransactions(M_SyncRequestFilters request);
        M_LeadExcelResponse ExcelSyncTransactions(M_SyncExcelRequest request);
        M_TransactionResponse Search(M_Search_Request request);
        List<M_Prospect> GetSalesManEnquiries(M_GetFollowupsRequest request);
        int UserActiveUpdate(BusinessModel.Base.M_BaseData request);

        int UpdateNotificationRead(M_UpdateNotificationRead_Request request);
        void SendSMS(long code, string sms);
        void ResetPwd(long code);
        /// <summary>
        /// ProductFab and GetLocations also hand back an int through the ref output parameter
        /// alongside their main result.
        /// </summary>
        M_ProductFab_Response ProductFab(M_ProductFab_Request request, ref int output);
        List<M_Location> GetLocations(M_Get_Location_Request request, ref int output);
        M_MasterResponse SyncMastersNew(M_SyncRequest_New request);
        M_ProductDetails SyncMastersProductDetails(int modelid);
        M_TransactionResponse SyncTransactionsFM(M_SyncRequest request);

        List<M_Model> GetModelVariants(int dealerId, int model_id, int materialId);
        void UpdateScore(M_LeadScore request);
    }
}

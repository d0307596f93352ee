/*
 * Declares syncing of masters and transactions in several variants, plus search, salesman
 * enquiries, lead filtering and Excel export, notification and user status updates, SMS, password
 * reset, product details, locations, model variants and lead scores, mostly through request and
 * response models.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sync;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.Sync
{
    public interface ISyncRepository
    {
        M_MasterResponse SyncMasters(M_SyncRequest request);

        M_TransactionResponse SyncTransactions(M_SyncRequest request);

        M_TransactionResponse Search(M_Search_Request request);

        List<M_Prospect> GetSalesManEnquiries(M_GetFollowupsRequest request);

        int UserActiveUpdate(M_BaseData request);

        int UpdateNotificationRead(M_UpdateNotificationRead_Request request);

        void SendSMS(long code, string sms);

        void ResetPwd(long code);

        /// <summary>
        /// The output argument is passed by ref, so the caller must initialise it and may read back
        /// a value set by the implementation.
        /// </summary>
        M_ProductFab_Response ProductFab(M_ProductFab_Request request, ref int output);

        M_LeadResponse FilterSyncTransactions(M_SyncRequestFilters request);
        M_LeadExcelResponse ExcelSyncTransactions(M_SyncExcelRequest request);
        List<M_Location> GetLocations(M_Get_Location_Request request, ref int output);

        M_MasterResponse SyncMastersNew(M_SyncRequest_New request);
        M_ProductDetails SyncMastersProductDetails(int modelid);

        M_TransactionResponse SyncTransactionsFM(M_SyncRequest request);

        List<M_Model> GetModelVariants(int dealerId, int model_id, int materialId);
        void UpdateScore(M_LeadScore request);

    }
}

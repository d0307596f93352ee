/*
 * Serves sync requests for master data, transactions, filtered and Excel lead data, searches,
 * enquiries, notifications, product details, locations, model variants and lead scores. Every
 * method passes its request unchanged to the repository injected through the constructor. The
 * non-void methods return the repository's result as is. The repository field is the only state.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Repository.Contracts.Sync;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Sync
{
    public class SyncService : ISyncService
    {
        /// <summary>
        /// Not readonly, but assigned only in the constructor.
        /// </summary>
        private ISyncRepository _SyncRepository;
        public SyncService(ISyncRepository SyncRepository)
        {
            _SyncRepository = SyncRepository;
        }


        public M_MasterResponse SyncMasters(M_SyncRequest request)
        {
            return _SyncRepository.SyncMasters(request);
        }
        public M_TransactionResponse SyncTransactions(M_SyncRequest request)
        {
            return _SyncRepository.SyncTransactions(request);
        }
        public M_LeadResponse FilterSyncTransactions(M_SyncRequestFilters request)
        {
            return _SyncRepository.FilterSyncTransactions(request);
        }
        public M_LeadExcelResponse ExcelSyncTransactions(M_SyncExcelRequest request)
        {
            return _SyncRepository.ExcelSyncTransactions(request);
        }
        public M_TransactionResponse Search(M_Search_Request request)
        {
            return _SyncRepository.Search(request);
        }
        public List<M_Prospect> GetSalesManEnquiries(M_GetFollowupsRequest request)
        {
            return _SyncRepository.GetSalesManEnquiries(request);
        }
        public int UserActiveUpdate(M_BaseData request)
        {
            return _SyncRepository.UserActiveUpdate(request);
        }
        public int UpdateNotificationRead(M_UpdateNotificationRead_Request request)
        {
            return _SyncRepository.UpdateNotificationRead(request);
        }
        /// <summary>
        /// Void, so the caller learns nothing of the outcome except through an exception from the
        /// repository.
        /// </summary>
        public void SendSMS(long code, string sms)
        {
            _SyncRepository.SendSMS(code, sms);
        }
        public void ResetPwd(long code)
        {
            _SyncRepository.ResetPwd(code);
        }
        /// <summary>
        /// output is passed by ref, so the repository can report an integer beside the response
        /// object. The caller's starting value reaches the repository too.
        /// </summary>
        public M_ProductFab_Response ProductFab(M_ProductFab_Request request, ref int output)
        {
            return _SyncRepository.ProductFab(request, ref output);
        }
        /// <summary>
        /// Uses the same by-ref output pattern as ProductFab.
        /// </summary>
        public List<M_Location> GetLocations(M_Get_Location_Request request, ref int output)
        {
            return _SyncRepository.GetLocations(request, ref output);
        }
        /// <summary>
        /// Takes M_SyncRequest_New instead of M_SyncRequest. SyncMasters and SyncMastersNew are
        /// separate repository calls, and neither calls the other here.
        /// </summary>
        public M_MasterResponse SyncMastersNew(M_SyncRequest_New request)
        {
            return _SyncRepository.SyncMastersNew(request);
        }
        public M_TransactionResponse SyncTransactionsFM(M_SyncRequest request)
        {
            return _SyncRepository.SyncTransactionsFM(request);
        }
        public M_ProductDetails SyncMastersProductDetails(int modelid)
        {
            return _SyncRepository.SyncMastersProductDetails(modelid);
        }
        public List<M_Model> GetModelVariants(int dealerId, int model_id, int materialId)
        {
            return _SyncRepository.GetModelVariants(dealerId, model_id, materialId);
        }
        /// <summary>
        /// Void like SendSMS and ResetPwd, so the caller gets no result back.
        /// </summary>
        public void UpdateScore(M_LeadScore request)
        {
            _SyncRepository.UpdateScore(request);
        }
    }
}

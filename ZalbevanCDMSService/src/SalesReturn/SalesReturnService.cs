/*
 * Forwards sales-return work to the repository given in the constructor. The synchronous chassis
 * and FM lookups and saves report a status through ref output. The dispatch and dealer-to-OEM
 * vehicle-return queries and approvals are asynchronous and return tasks. No method adds logic
 * beyond passing arguments and results through.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalbevan.CDMS.BusinessModel.ProductDetails;
using Zalbevan.CDMS.BusinessModel.SalesReturn;
using Zalbevan.CDMS.Repository.Contracts.ProductDetails;
using Zalbevan.CDMS.Repository.Contracts.SalesReturn;

namespace Zalbevan.CDMS.Service.SalesReturn
{
    public class SalesReturnService : ISalesReturnService
    {
        private ISalesReturnRepository _SalesReturnRepository;
        public SalesReturnService(ISalesReturnRepository SalesReturnRepository)
        {
            _SalesReturnRepository = SalesReturnRepository;
        }

        public List<SalesReturnResponse> GetSalesReturnChasis(SalesReturnRequest request,ref int output)
        {
            // output travels by ref, so the caller's variable keeps its incoming value unless the
            // repository writes to it.
            return _SalesReturnRepository.GetSalesReturnChasis(request,ref output);
        }

        public SalesReturnResponse SaveSalesReturnChasis(SalesReturnSubmitRequest request, ref int output)
        {
            return _SalesReturnRepository.SaveSalesReturnChasis(request, ref output);
        }

        public List<SalesReturnResponse> SalesReturnChasisList(SalesReturnRequest request, ref int output)
        {
            return _SalesReturnRepository.SalesReturnChasisList(request, ref output);
        }


        #region FM
        public List<SalesReturnResponse> SalesReturnFMList(SalesReturnRequest request, ref int output)
        {
            return _SalesReturnRepository.SalesReturnFMList(request, ref output);
        }

        public List<SalesReturnResponse> GetSalesReturnFM(SalesReturnRequest request, ref int output)
        {
            return _SalesReturnRepository.GetSalesReturnFM(request, ref output);
        }

        public SalesReturnResponse SaveSalesReturnFM(SalesReturnSubmitRequest request, ref int output)
        {
            return _SalesReturnRepository.SaveSalesReturnFM(request, ref output);
        }
        #endregion

        #region Dispatch
        public Task<List<SalesReturnRequestDto>> GetSalesReturnRequestsAsync(SalesReturnRequestFilter requestFilter)
        {
            // Returns the repository task directly without awaiting it. An exception thrown
            // synchronously by the repository therefore reaches the caller at call time rather
            // than inside the task.
            return _SalesReturnRepository.GetSalesReturnRequestsAsync(requestFilter);
        }

        public async Task<string> ApproveRejectSalesReturnAsync(SalesReturnApprovalRequest request)
        {
            // Because this method is async and awaits, any repository exception is carried in the
            // returned task instead of being thrown at the call. The result string is passed on
            // unchanged.
            return await _SalesReturnRepository.ApproveRejectSalesReturnAsync(request);
        }
        #endregion

        #region Vehicle Return (Dealer --> OEM)
        /// <summary>
        /// Works the same way as GetSalesReturnRequestsAsync: the task is returned without an
        /// await, with the same exception timing.
        /// </summary>
        public Task<List<VehicleReturnDTO>> GetDealerToOEMVehicleReturns(VehicleReturnRequest request)
        {
            return _SalesReturnRepository.GetDealerToOEMVehicleReturns(request);
        }

        public async Task<string> ApproveRejectSalesReturnFromDealer(SalesReturnApprovalRequest request)
        {
            // Awaited like ApproveRejectSalesReturnAsync, so any failure is carried in the
            // returned task; the approval request goes to the dealer-return path of the
            // repository.
            return await _SalesReturnRepository.ApproveRejectSalesReturnFromDealer(request);
        }
        #endregion
    }
}

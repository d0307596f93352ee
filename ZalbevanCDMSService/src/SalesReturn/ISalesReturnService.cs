/*
 * Declares sales return operations for chassis and FM: fetching, saving and listing returns with a
 * ref int output, plus asynchronous queries and approve or reject actions that return Task
 * results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalbevan.CDMS.BusinessModel.SalesReturn;

namespace Zalbevan.CDMS.Service.SalesReturn
{
    public  interface ISalesReturnService
    {
        List<BusinessModel.SalesReturn.SalesReturnResponse> GetSalesReturnChasis(SalesReturnRequest request, ref int output);
        /// <summary>
        /// Returns a single SalesReturnResponse for the submitted request. output is passed by ref,
        /// so the caller must initialize it first.
        /// </summary>
        SalesReturnResponse SaveSalesReturnChasis(SalesReturnSubmitRequest request, ref int output);
        List<BusinessModel.SalesReturn.SalesReturnResponse> SalesReturnChasisList(SalesReturnRequest request, ref int output);
        List<BusinessModel.SalesReturn.SalesReturnResponse> SalesReturnFMList(SalesReturnRequest request, ref int output);
        List<SalesReturnResponse> GetSalesReturnFM(SalesReturnRequest request, ref int output);
        SalesReturnResponse SaveSalesReturnFM(SalesReturnSubmitRequest request, ref int output);
        Task<List<SalesReturnRequestDto>> GetSalesReturnRequestsAsync(SalesReturnRequestFilter requestFilter);
        Task<string> ApproveRejectSalesReturnAsync(SalesReturnApprovalRequest request);
        Task<List<VehicleReturnDTO>> GetDealerToOEMVehicleReturns(VehicleReturnRequest request);
        Task<string> ApproveRejectSalesReturnFromDealer(SalesReturnApprovalRequest request);
    }
}

/*
 * Declares data access for vehicle sales returns in two parallel families, chassis and FM. Each
 * family has a get, a list and a save that take a request object and report an int through a ref
 * output argument. The asynchronous members return tasks: they list return requests, approve or
 * reject them with a string result, and list dealer-to-OEM vehicle returns.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalbevan.CDMS.BusinessModel.SalesReturn;

namespace Zalbevan.CDMS.Repository.Contracts.SalesReturn
{
    public interface ISalesReturnRepository
    {
        /// <summary>
        /// output is passed by ref, so the caller must assign it before the call. The
        /// implementation may overwrite it.
        /// </summary>
        List<SalesReturnResponse> GetSalesReturnChasis(SalesReturnRequest request, ref int output);
        SalesReturnResponse SaveSalesReturnChasis(SalesReturnSubmitRequest request, ref int output);
        List<SalesReturnResponse> SalesReturnChasisList(SalesReturnRequest request, ref int output);
        List<SalesReturnResponse> SalesReturnFMList(SalesReturnRequest request, ref int output);
        List<SalesReturnResponse> GetSalesReturnFM(SalesReturnRequest request, ref int output);
        SalesReturnResponse SaveSalesReturnFM(SalesReturnSubmitRequest request, ref int output);
        Task<List<SalesReturnRequestDto>> GetSalesReturnRequestsAsync(SalesReturnRequestFilter requestFilter);
        /// <summary>
        /// Returns a string rather than an int status. Callers of this and of
        /// ApproveRejectSalesReturnFromDealer receive the outcome as text.
        /// </summary>
        Task<string> ApproveRejectSalesReturnAsync(SalesReturnApprovalRequest request);
        Task<List<VehicleReturnDTO>> GetDealerToOEMVehicleReturns(VehicleReturnRequest request);
        Task<string> ApproveRejectSalesReturnFromDealer(SalesReturnApprovalRequest request);
    }
}

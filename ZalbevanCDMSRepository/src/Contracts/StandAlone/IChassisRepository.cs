/*
 * Declares awaitable chassis listing, upsert and delete, each wrapping its result in ApiResponse.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.StandAlone;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalbevan.CDMS.Repository.Contracts.StandAlone
{
    public interface IChassisRepository
    {
        Task<ApiResponse<List<ChassisDTO>>> GetChassisList(ChassisFilterRequest request);
        /// <summary>
        /// Insert and update share one call, and the result is a long inside ApiResponse.
        /// </summary>
        Task<ApiResponse<long>> UpsertChassis(ChassisRequest request);
        Task<ApiResponse<string>> DeleteChassis(DeleteChassisRequest request);
    }
}

/*
 * Declares an async chassis contract for listing, upserting and deleting chassis records, with
 * every result wrapped in an ApiResponse and the upsert returning a long value.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.StandAlone;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalbevan.CDMS.Service.StandAlone
{
    public interface IChassisService
    {
        Task<ApiResponse<List<ChassisDTO>>> GetChassisList(ChassisFilterRequest request);
        Task<ApiResponse<long>> UpsertChassis(ChassisRequest request);
        Task<ApiResponse<string>> DeleteChassis(DeleteChassisRequest request);


    }
}

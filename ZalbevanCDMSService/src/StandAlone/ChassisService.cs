/*
 * Offers chassis listing, insert-or-update and delete. Each method forwards its request object to
 * the injected repository and returns the repository's task as is, without awaiting it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.StandAlone;
using Zalbevan.CDMS.Repository.Contracts.StandAlone;

namespace Zalbevan.CDMS.Service.StandAlone
{
    public class ChassisService : IChassisService
    {
        private readonly IChassisRepository _chassisRepository;

        public ChassisService(IChassisRepository chassisRepository)
        {
            _chassisRepository = chassisRepository;
        }

        /// <summary>
        /// Not marked async, so the repository's task is returned directly. An exception thrown
        /// before that task exists reaches the caller at the call itself, not when the task is
        /// awaited.
        /// </summary>
        public Task<ApiResponse<List<ChassisDTO>>> GetChassisList(ChassisFilterRequest request)
        {
            return _chassisRepository.GetChassisList(request);
        }

        public Task<ApiResponse<long>> UpsertChassis(ChassisRequest request)
        {
            return _chassisRepository.UpsertChassis(request);
        }

        public Task<ApiResponse<string>> DeleteChassis(DeleteChassisRequest request)
        {
            return _chassisRepository.DeleteChassis(request);
        }
    }
}

/*
 * Forwards chassis-number searches by model, chassis number, mobile and an optional date to an
 * injected repository, and returns the repository's list unchanged.
 */
using Zalbevan.CDMS.BusinessModel.Map;
using Zalbevan.CDMS.Repository.Contracts.Map;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Map
{
    public class GetChassisNo: IGetChassisNo
    {
        IGetChassisRepository _GetChassisRepository;
        public GetChassisNo(IGetChassisRepository getChassisRepository)
        {

            _GetChassisRepository = getChassisRepository;
        }

        /// <summary>
        /// Callers that omit date and userid pass null and 19 through to the repository as they
        /// are.
        /// </summary>
        public List<GetChassisnoModel> GetChassisno(String Model, String Chassis, String Mobile, string date = null, int userid = 19)
        {
            return _GetChassisRepository.GetChassisno(Model, Chassis, Mobile, date,userid);
        }
    }
}

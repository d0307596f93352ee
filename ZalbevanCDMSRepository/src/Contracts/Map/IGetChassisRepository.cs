/*
 * A single chassis search by model, chassis, mobile and an optional date. When no userid is
 * passed, it defaults to 19.
 */
using Zalbevan.CDMS.BusinessModel.Map;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.Map
{
    public interface IGetChassisRepository
    {
        List<GetChassisnoModel> GetChassisno(string Model, string Chassis, string Mobile, string date=null, int userid=19);

    }
}

/*
 * Chassis lookup by model, chassis and mobile strings; when omitted, date defaults to null and
 * userid to 19.
 */
using Zalbevan.CDMS.BusinessModel.Map;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Map
{
    public interface IGetChassisNo
    {
        List<GetChassisnoModel> GetChassisno(string Model, string Chassis, string Mobile, string date=null,int userid=19);
    }
}

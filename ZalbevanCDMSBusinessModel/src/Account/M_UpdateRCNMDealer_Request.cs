/*
 * Request type that adds no members beyond those of M_BaseData.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Account
{
    public class M_UpdateRCNMDealer_Request : M_BaseData
    {
    }
}

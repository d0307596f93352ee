/*
 * Request naming one chassis by ChassisId and the acting UserId.
 */
namespace Zalbevan.CDMS.BusinessModel.StandAlone
{
    public class DeleteChassisRequest
    {
        public long ChassisId { get; set; }
        public long UserId { get; set; }
    }
}

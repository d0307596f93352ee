/*
 * Reports the outcome of saving a tractor receipt as a single integer Result.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_SaveTractorReceivingResponse
    {
        public int Result { get; set; }
    }
}

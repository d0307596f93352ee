using Zalbevan.CDMS.BusinessModel.SAP;

namespace Zalbevan.CDMS.Service.TractorAging
{
    public interface ITractorAgingService
    {
        /// <summary>
        /// Takes one received tractor ageing message and returns an int.
        /// </summary>
        int InsertTractorAging(MT_PRIVINOR_Tractor_Aging_Rcv1 mT_PRIVINOR_Tractor_Aging_Rcv);
    }
}

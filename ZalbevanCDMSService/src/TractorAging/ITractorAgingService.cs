using Zalbevan.CDMS.BusinessModel.SAP;
using System.Data;

namespace Zalbevan.CDMS.Service.TractorAging
{
    public interface ITractorAgingService
    {
        /// <summary>
        /// Takes one received tractor ageing message and returns the procedure's result.
        /// </summary>
        DataSet InsertTractorAging(MT_PRIVINOR_Tractor_Aging_Rcv1 mT_PRIVINOR_Tractor_Aging_Rcv);
    }
}

/*
 * Declares tractor aging storage: inserting a received record and reading responses both return
 * DataSets, and status updates return an int.
 */
using Zalbevan.CDMS.BusinessModel.SAP;
using System.Data;

namespace Zalbevan.CDMS.Repository.Contracts.TractorAging
{
    public interface ITractroAgingRepository
    {
        DataSet InsertTractorAging(MT_PRIVINOR_Tractor_Aging_Rcv1 mT_PRIVINOR_Tractor_Aging_Rcv);

        DataSet GetTractroAgingResponse();

        int UpdateStatusFlag(int id, string status);

    }
}

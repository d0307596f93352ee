/*
 * Requests tractor details by SalesOrderId and chassis numbers, adding these fields to M_BaseData.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_GetTractorDetails : M_BaseData
    {
        public int SalesOrderId { get; set; }
        public string ChasisNo { get; set; }
        public string MachineryChasisNo { get; set; }
    }
}

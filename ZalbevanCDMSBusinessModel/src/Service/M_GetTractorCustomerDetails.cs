/*
 * Request data for looking up a tractor and its customer by chassis number, filtered by a GRN
 * category code and an ActiveJob string.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_GetTractorCustomerDetails : M_BaseData
    {
        public string ChasisNo { get; set; }
        public string GRNCategoryCode { get; set; }
        public string ActiveJob { get; set; }
    }
}

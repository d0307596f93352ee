/*
 * Fuel record on BaseData that can nest a list of FuelMaster items plus TotalRecords.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class FuelMaster : BaseData
    {
        public IList<FuelMaster> FuelMasterList { get; set; }
        public int TotalRecords { get; set; }
    }
}

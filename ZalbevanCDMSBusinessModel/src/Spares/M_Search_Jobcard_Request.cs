/*
 * Jobcard search filter on M_BaseData: search field and text, a string warranty flag, a numeric
 * warranty type and a string date range.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Search_Jobcard_Request : M_BaseData
    {
        public string SearchBy { get; set; }
        public string Search { get; set; }
        public string IsWarranty { get; set; }
        public int WarrantyType { get; set; }
        public string from_date { get; set; }
        public string to_date { get; set; }
    }
}

/*
 * Small records for a finance institute's name with its numeric id, and for a tax value carried as
 * text.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Presales;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class FinanceInstitute
    {
        public string FinanceInstitutename { get; set; }
        public int FinanceInstitutenameId { get; set; }
    }
    public class TaxValue
    {
        public string T_value { get; set; }
    }
}

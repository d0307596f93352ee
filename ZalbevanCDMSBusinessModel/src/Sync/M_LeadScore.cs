/*
 * Holds a prospect's decimal score and a text flag saying whether that lead was converted.
 */
using Newtonsoft.Json;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_LeadScore
    {
        public int ProspectId { get; set; }
        public decimal Score { get; set; }
        public string IsLeadConverted { get; set; }
    }
}

/*
 * Plain data record for a brand, with its name plus two text flags: whether it is a competitor and
 * whether it is active.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Customer_Connect_Competitor_Brand
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string IsCompetitor { get; set; }
        public string IsActive { get; set; }

    }
}

/*
 * Pairs a dealer category with the party types for it, as IdName entries.
 */
using Zalbevan.CDMS.BusinessModel.Reports;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class PartyTypeData
    {
        public string DealerCategory {  get; set; }
        /// <summary>
        /// PartyTypes is a public field, not a property, so code that reflects only over properties
        /// will skip it; it starts as an empty list.
        /// </summary>
        public List<IdName> PartyTypes=new List<IdName>();
    }
}

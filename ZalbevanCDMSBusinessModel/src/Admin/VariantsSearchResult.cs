/*
 * Wraps the variant hits with a total count and a status message.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class VariantsSearchResult
    {
        public int TotalRecords { get; set; }
        public List<VariantSearchItem> Variants { get; set; } = new List<VariantSearchItem>();
        /// <summary>
        /// Keeps this default text until a search sets another message.
        /// </summary>
        public string Message { get; set; } = "Initializing Variant search";
    }
}

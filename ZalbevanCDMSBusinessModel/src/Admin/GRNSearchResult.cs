/*
 * Wraps a GRN search's hits with a total count and a message. The list starts empty and the
 * message starts as an initializing text, so a fresh result holds no nulls until a caller sets
 * them.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class GRNSearchResult
    {
        public int TotalRecords { get; set; }
        public List<GRNSearchItem> GRNList { get; set; } = new List<GRNSearchItem>();
        public string Message { get; set; } = "Initializing GRN search";
    }
    public class GRNSearchItem
    {
        public int GRNId { get; set; }
        public string GRNNumber { get; set; }
        public string GRNDate { get; set; }
    }
}

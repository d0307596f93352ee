/*
 * Mirrors the GRN search result for return numbers: a total count, a list that starts empty, and a
 * message that starts as an initializing text until a search sets it.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class POReturnSearchResult
    {
        public int TotalRecords { get; set; }
        public List<POReturnSearchItem> ReturnNoList { get; set; } = new List<POReturnSearchItem>();
        public string Message { get; set; } = "Initializing Return Number search";
    }
    public class POReturnSearchItem
    {
        public int Id { get; set; }
        public string ReturnNumber { get; set; }
        public string ReturnDate { get; set; }
    }
}

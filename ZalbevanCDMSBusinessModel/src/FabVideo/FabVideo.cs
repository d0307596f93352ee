/*
 * Describes one video record with its file name, type, path and extension, state and language ids,
 * title and description. It also carries paging input and a TotalCount, so one type serves both
 * list requests and results.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.FabVideo
{
    public class FabVideo
    {
        public int videoId { get; set; }
        public string file_name { get; set; }
        public string file_type { get; set; }
        public string filepath { get; set; }
        public string fileextension { get; set; }
        public int StateId { get; set; }
        public int LanguageId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public string uploadeddate { get; set; }
        /// <summary>
        /// Nullable, so a request can leave the page unset.
        /// </summary>
        public int? page_index { get; set; }
        public int page_size { get; set; }
        public int TotalCount { get; set; }
        public string VideoIcon { get; set; }
    }
}

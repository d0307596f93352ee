/*
 * Plain holder with no defaults of its own: ints start at 0, and strings and ColumnFilters start
 * at null, so any reader must handle an unset dictionary.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.SearchCriteria
{
    /// <summary>
    /// Paging, sorting and filter values of a server-side list request.
    /// </summary>
    public class CommonSearchCriteria
    {
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public string SearchText { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public int BranchId { get; set; }
        public int UserId { get; set; }
        public string RoleCode { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string SortColumn { get; set; }
        /// <summary>
        /// Any text is accepted; nothing here limits it to an ascending or descending value.
        /// </summary>
        public string SortDirection { get; set; }
        public Dictionary<string, string> ColumnFilters { get; set; }
        /// <summary>
        /// Nullable, so "no material type" can be told apart from a type id of 0.
        /// </summary>
        public int? MaterialTypeId { get; set; }
        public string ReportType { get; set; }
    }
}

/*
 * Result of a parts upload: counts of total, duplicate and error rows, the checked rows, and the
 * resulting purchase-order lines.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class PartsExcelUploadResponse
    {
        public int DuplicateRecords { get; set; }
        public int ErrorRecords { get; set; }
        public int IsError { get; set; }
        /// <summary>
        /// Both lists start empty, so an upload with no rows still yields non-null lists.
        /// </summary>
        public List<PartsExcelUpload> ExcelUploadList { get; set; } = new List<PartsExcelUpload>();
        public int TotalRecords { get; set; }
        public List<PurchaseOrderLine> PurchaseOrderLineList { get; set; } = new List<PurchaseOrderLine>();
    }
}

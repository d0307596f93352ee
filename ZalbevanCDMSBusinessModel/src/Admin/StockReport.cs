/*
 * Represents one stock row with chassis, engine, dealer, branch, model, variant and colour, and
 * also acts as a container through StockReportList and TotalRecords.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class StockReport
    {
        public string ChassisNo { get; set; }
        public string EngineNo { get; set; }
        public string DealerName { get; set; }
        public string BranchName { get; set; }
        public int BranchID { get; set; }
        public int CompanyId { get; set; }
        public int DealerId { get; set; }
        public string Status { get; set; }
        public int RowNum { get; set; }
        /// <summary>
        /// The list holds rows of this same type, so one instance can carry the rows while each row
        /// leaves its own list null.
        /// </summary>
        public IList<StockReport> StockReportList { get; set; }
        public int TotalRecords { get; set; }
        public int ModelId { get; set; }
        public string ModelName { get; set; }
        public int MaterialId { get; set; }
        public string VariantName { get; set; }
        public string Color { get; set; }
    }
}

/*
 * Holds one inspection row of a report as plain properties, with RowNum and TotalRecords carried
 * on each row.
 */
namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class VehiclePDIReport
    {
        public int PDITypeId { get; set; }
        public string DealerName { get; set; }
        public string BranchName { get; set; }
        public string ModelName { get; set; }
        public string VariantName { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        /// <summary>
        /// Text stored next to the numeric PDITypeId; no member keeps the two consistent.
        /// </summary>
        public string PDI_Type { get; set; }
        public string BayName { get; set; }
        /// <summary>
        /// A string, so ordering by date needs parsing.
        /// </summary>
        public string PDIDate { get; set; }
        public string RegionName { get; set; }
        public string Username { get; set; }
        public long RowNum { get; set; }
        public int TotalRecords { get; set; }
    }
}

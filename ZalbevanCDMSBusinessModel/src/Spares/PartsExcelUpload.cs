/*
 * One row read from a parts upload, holding its raw values and per-row validity and duplicate
 * markers.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class PartsExcelUpload
    {
        public string SupplierCode { get; set; }
        public string PartNo { get; set; }
        /// <summary>
        /// Qnty stays a string, so a non-numeric quantity can still be held.
        /// </summary>
        public string Qnty { get; set; }
        public int IsValid { get; set; }
        public int IsDuplicate { get; set; }
        public string Reason { get; set; }
    }
}

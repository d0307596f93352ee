/*
 * Reports the outcome counts of a stock upload, meaning rows inserted, updated, skipped, rejected
 * as duplicate names or counted under InvalidRecordNumber, plus an error message.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// Counts returned by a stock upload.
    /// </summary>
    public class StockUploadResult
    {
        public int Inserted { get; set; }
        public int Updated { get; set; }
        public int Skipped { get; set; }
        public int DuplicateName { get; set; }
        public int InvalidRecordNumber { get; set; }
        public string ErrorMessage { get; set; }
    }
}

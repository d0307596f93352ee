/*
 * Reports outcome counts of a bulk upload: rows inserted, updated and skipped, rows rejected as
 * duplicate code or duplicate description, and the InvalidRecordNumber and InvalidPartNumberFlag
 * counts, plus an error message.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// Counts returned by the bulk upload.
    /// </summary>
    public class HourMeterResult
    {
        public int Inserted { get; set; }
        public int Updated { get; set; }
        public int Skipped { get; set; }
        public int DuplicateCode { get; set; }
        public int DuplicateDescription { get; set; }
        public int InvalidRecordNumber { get; set; }
        public int InvalidPartNumberFlag { get; set; }
        public string ErrorMessage { get; set; }
    }
}

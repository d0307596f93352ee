/*
 * Reports outcome counts of a bulk upload: rows inserted, updated, skipped or rejected as
 * duplicate names, plus the InvalidRecordNumber and InvalidJobNameFlag counts and an error
 * message.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// Counts returned by the bulk upload.
    /// </summary>
    public class ServiceTypeResult
    {
        public int Inserted { get; set; }
        public int Updated { get; set; }
        public int Skipped { get; set; }
        public int DuplicateName { get; set; }
        public int InvalidRecordNumber { get; set; }
        public int InvalidJobNameFlag { get; set; }
        public string ErrorMessage { get; set; }
    }
}

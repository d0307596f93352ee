/*
 * Tally of record outcomes: how many were inserted, updated or skipped, counts for each rejection
 * kind, and an error message.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class ServiceSubTypeResult
    {
        public int Inserted { get; set; }
        public int Updated { get; set; }
        public int Skipped { get; set; }
        /// <summary>
        /// The rejection counts cover duplicate names, overlapping hour ranges, invalid record
        /// numbers, invalid service type flags and invalid model flags.
        /// </summary>
        public int DuplicateName { get; set; }
        public int OverlappingHours { get; set; }
        public int InvalidRecordNumber { get; set; }
        public int InvalidServiceTypeFlag { get; set; }
        public int InvalidModelFlag { get; set; }
        public string ErrorMessage { get; set; }
    }
}

namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// Counts returned by the bulk upload.
    /// </summary>
    public class JobTypeResult
    {
        public int Inserted { get; set; }
        public int Updated { get; set; }
        public int Skipped { get; set; }
        public int DuplicateName { get; set; }
    }
}

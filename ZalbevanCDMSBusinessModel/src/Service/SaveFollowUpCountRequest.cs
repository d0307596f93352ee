namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// Names the tractor whose follow-up count is raised by one.
    /// </summary>
    public class SaveFollowUpCountRequest
    {
        public int TractorId { get; set; }
    }
}

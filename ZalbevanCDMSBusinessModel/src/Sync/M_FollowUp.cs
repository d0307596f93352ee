namespace Zalbevan.CDMS.BusinessModel.Sync
{
    /// <summary>
    /// Master list row sent to the app in the sync response.
    /// </summary>
    public class M_FollowUp
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int FromDay { get; set; }
        public int ToDay { get; set; }
        public int FirstFollowUp { get; set; }
        public int NextFollowUp { get; set; }
        public string IsActive { get; set; }
    }
}

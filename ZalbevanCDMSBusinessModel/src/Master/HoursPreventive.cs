namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// Hours-based preventive maintenance rule with its parts.
    /// </summary>
    public class HoursPreventive : BaseData
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public int FromHours { get; set; }
        public int ToHours { get; set; }
        public string Isactive { get; set; }
        public string PartsIds { get; set; }
    }
}

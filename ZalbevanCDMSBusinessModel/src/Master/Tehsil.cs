namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// A tehsil with its district and state.
    /// </summary>
    public class Tehsil : BaseData
    {
        public int DistrictId { get; set; }
        public string DistrictName { get; set; }
        public int StateId { get; set; }
        public string StateName { get; set; }
    }
}

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// A pin code with the ids and names of its village, tehsil, district and state.
    /// </summary>
    public class Pincode
    {
        public string Pin { get; set; }
        public int VillageId { get; set; }
        public string VillageName { get; set; }
        public int TehsilId { get; set; }
        public string TehsilName { get; set; }
        public int DistrictId { get; set; }
        public string DistrictName { get; set; }
        public int StateId { get; set; }
        public string StateName { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}

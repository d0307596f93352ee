/*
 * Holds a postal address: three text lines, the state, district, tehsil, block, post, village and
 * city ids, the city name, pin code and contact numbers.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// A postal address with its location ids and contact details.
    /// </summary>
    public class Address
    {
        public int Id { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        /// <summary>
        /// The location ids are non-nullable ints, so an unset one reads as 0 rather than null.
        /// </summary>
        public int StateId { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int BlockId { get; set; }
        public int PostId { get; set; }
        public int VillageId { get; set; }
        public int CityId { get; set; }
        public string CityName { get; set; }
        /// <summary>
        /// Pincode is a string, so it is kept exactly as given with no numeric parsing.
        /// </summary>
        public string Pincode { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
    }
}

/*
 * Describes an outside workshop on top of the fields it inherits from BaseData: its type, address
 * with village id, name and pin code, contact person and numbers, worker count, and an IsOE
 * marker.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// An outside workshop that sublet jobs go to.
    /// </summary>
    public class Sublet : BaseData
    {
        public string Type { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public int VillageId { get; set; }
        public string Pincode { get; set; }
        public string ContactPerson { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public int TotalWorkers { get; set; }
        /// <summary>
        /// IsOE is a single char, not a bool, and reads as '\0' when never set.
        /// </summary>
        public char IsOE { get; set; }
        public string VillageName { get; set; }
    }
}

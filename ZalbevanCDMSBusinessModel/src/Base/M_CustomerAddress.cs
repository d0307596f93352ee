/*
 * Describes a customer's name, father's name, address, identity number, pincode and state, plus
 * ids for district, tehsil, village, block and post.
 */
namespace Zalbevan.CDMS.BusinessModel.Base
{
    public class M_CustomerAddress
    {
        public string Name { get; set; }
        public string FatherName { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Nullable, so an unset id stays null rather than 0; the next four ids work the same way,
        /// while StateId defaults to 0.
        /// </summary>
        public int? DistrictId { get; set; }
        public int? TehsilId { get; set; }
        public int? VillageId { get; set; }
        public int? BlockId { get; set; }
        public int? PostId { get; set; }
        public string AadharNumber { get; set; }
        public string Pincode { get; set; }
        public int StateId { get; set; }
    }
}

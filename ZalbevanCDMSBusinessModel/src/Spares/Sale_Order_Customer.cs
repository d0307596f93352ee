/*
 * Customer details for a sale order, covering identity, address, village and vehicle numbers, as
 * plain properties.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class Sale_Order_Customer
    {
        /// <summary>
        /// Pincode is a string, so leading zeros are kept and no format is checked.
        /// </summary>
        public string Pincode { get; set; }
        public int VillageId { get; set; }
        public int AddressId { get; set; }
        public int Id { get; set; }
        public string CustomerName { get; set; }
        /// <summary>
        /// The short forms such as CustomerShortName and ShortAddress are separate fields, not
        /// derived from the full ones.
        /// </summary>
        public string CustomerShortName { get; set; }
        public string FatherName { get; set; }
        public string FatherShortName { get; set; }
        public string Address { get; set; }
        public string ShortAddress { get; set; }
        public string Village { get; set; }
        public string Tehsil { get; set; }
        public string CustomerType { get; set; }
        public string RegNo { get; set; }
        public string ChasisNo { get; set; }
    }
}

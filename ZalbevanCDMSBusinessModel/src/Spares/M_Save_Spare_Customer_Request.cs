/*
 * Customer save request on M_BaseData with name, parentage, address, location, contact, type,
 * loyalty and GSTIN values.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Save_Spare_Customer_Request : M_BaseData
    {
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string Address1 { get; set; }
        /// <summary>
        /// Each location is sent both as a name and as an id, and nothing here checks that the two
        /// agree.
        /// </summary>
        public string StateName { get; set; }
        public string DistrictName { get; set; }
        public string TehsilName { get; set; }
        public string VillageName { get; set; }
        public int StateId { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int VillageId { get; set; }
        public string PinNo { get; set; }
        public string MobNo { get; set; }
        /// <summary>
        /// Loyalty and customer type likewise come as an id and a text each.
        /// </summary>
        public int LoyaltyId { get; set; }
        public int CustomerTypeId { get; set; }
        public string CustType { get; set; }
        public string LoyaltyType { get; set; }
        public string YaerSale { get; set; }
        public string PhoneNumber { get; set; }
        public string GSTINNumber { get; set; }
    }
}

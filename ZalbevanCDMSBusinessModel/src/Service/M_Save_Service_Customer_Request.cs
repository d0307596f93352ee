/*
 * Holds a service customer save on top of M_BaseData. It has integer ids for the customer,
 * customer type, state, district, tehsil, village and loyalty, and next to them text fields for
 * state, district, tehsil and village names, pin, mobile, customer type, loyalty type, address and
 * GSTIN. None of the text fields is tied to its matching id here.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_Save_Service_Customer_Request : M_BaseData
    {
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public int CustomerTypeId { get; set; }
        public string PhoneNumber { get; set; }
        public int StateId { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int VillageId { get; set; }
        public int LoyaltyId { get; set; }
        public string Address1 { get; set; }

        public string StateName { get; set; }

        public string DistrictName { get; set; }

        public string TehsilName { get; set; }

        public string VillageName { get; set; }

        public string PinNo { get; set; }

        /// <summary>
        /// MobNo and PhoneNumber are both strings, and nothing here relates one to the other.
        /// </summary>
        public string MobNo { get; set; }

        public string CustType { get; set; }

        public string LoyaltyType { get; set; }

        /// <summary>
        /// The name is kept as spelled, so incoming data must use YaerSale exactly.
        /// </summary>
        public string YaerSale { get; set; }

        public string GSTINNumber { get; set; }
    }
}

/*
 * Pairs a dealer ID with a mobile number, with no logic.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{    
    public class M_UserDetails
    {
        public int DealerId { get; set; }
        public string MobileNumber { get; set; }
    }
}

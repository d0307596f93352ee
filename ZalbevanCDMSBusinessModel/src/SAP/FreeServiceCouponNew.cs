/*
 * Holds one coupon record as strings only, with an Error property beside the data fields; the
 * values pass through as sent, with no conversion.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class FreeServiceCouponNew
    {
        public string Error { get; set; }
        public string Sernr { get; set; }
        public string Kunnr { get; set; }
        public string MATNR { get; set; }
        public string Qmart { get; set; }
        public string Couponno { get; set; }
        public string Claimno { get; set; }
        public string Edate { get; set; }
    }
}

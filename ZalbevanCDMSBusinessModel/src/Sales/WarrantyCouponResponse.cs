/*
 * Warranty coupon output that shares the request's nested vehicle, customer and warranty types,
 * but carries the QR code as a Base64 string and adds an HTML template.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class WarrantyCouponResponse
    {
        public string CouponNumber { get; set; }
        public string QrCodeBase64 { get; set; }
        public string HtmlTemplate { get; set; }

        public VehicleInfo Vehicle { get; set; }
        public CustomerInfo Customer { get; set; }
        public WarrantyDetails Warranty { get; set; }
    }
}

/*
 * Input for issuing a warranty coupon: issue date, coupon number, QR code image bytes and remarks,
 * with nested vehicle, customer and warranty details, added to the shared base data.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class WarrantyCouponRequest : M_BaseData
    {
        public DateTime IssueDate { get; set; }
        public string CouponNumber { get; set; }
        public byte[] QrCodeImage { get; set; }
        public string Remarks { get; set; }

        public VehicleInfo Vehicle { get; set; }
        public CustomerInfo Customer { get; set; }
        public WarrantyDetails Warranty { get; set; }
    }
}

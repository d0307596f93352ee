/*
 * Carries one free service coupon record from the SAP interface as flat text. Every property is a
 * string, including the dates, Hours, PinCode and the farm areas, so nothing is parsed or checked
 * here and unset values stay null. Callers convert values themselves.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// SAP interface record.
    /// </summary>
    public class FreeServiceCoupon
    {
        /// <summary>
        /// LastUpdatedDate, DeliveryDate and ReceivingDate arrive as strings in whatever format the
        /// sender uses, so compare them only after parsing.
        /// </summary>
        public string LastUpdatedDate { get; set; }
        public string AWADDRNumber { get; set; }
        public string TractorSrNo { get; set; }
        public string DeliveryDate { get; set; }
        public string ReceivingDate { get; set; }
        public string Hours { get; set; }
        public string SellerDlrCode { get; set; }
        public string PurchaserName { get; set; }
        public string Village { get; set; }
        public string PostOffice { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string PinCode { get; set; }
        public string TotalFarm { get; set; }
        public string Own { get; set; }
        public string Lease { get; set; }
        public string PreviousTractor { get; set; }
        public string Model { get; set; }
        public string AddField1 { get; set; }
        public string AddField2 { get; set; }
        public string AddField3 { get; set; }
        public string MessageId { get; set; }
        public string Status { get; set; }
    }
}

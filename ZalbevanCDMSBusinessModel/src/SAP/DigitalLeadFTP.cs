/*
 * Mirrors one incoming lead record as text fields, with no logic of its own.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// SAP interface record.
    /// </summary>
    public class DigitalLeadFTP
    {
        public string RequistId { get; set; }
        public string CustomerName { get; set; }
        public string MobileNo { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string City { get; set; }
        public string PreferredModel { get; set; }
        /// <summary>
        /// Both dates are strings, so their format is not checked here.
        /// </summary>
        public string EnquiryDate { get; set; }
        public string LeadSource { get; set; }
        public string ExpectedDeliveryDate { get; set; }
        /// <summary>
        /// Text rather than bool, so its allowed values are not fixed here.
        /// </summary>
        public string IsCorrect { get; set; }
    }
}

/*
 * Mirrors one credit limit record as text fields, with no logic of its own.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class CreditDebit
    {
        public string LastUpdatedDate { get; set; }
        public string DealerCode { get; set; }
        /// <summary>
        /// Limits and the percentage are strings, so any check such as available against total
        /// limit needs parsing first.
        /// </summary>
        public string DealerLimit { get; set; }
        public string AvailCreditLimit { get; set; }
        public string AvailPercentage { get; set; }
        public string CrdtCtrlArea { get; set; }
        public string AddField1 { get; set; }
        public string AddField2 { get; set; }
        public string AddField3 { get; set; }
        public string MessageId { get; set; }
        public string Status { get; set; }
    }
}

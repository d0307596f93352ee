/*
 * Mirrors one account line as text fields with no logic.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class CustLine
    {
        public string AccountNumber { get; set; }
        public string AccountingDocNumber { get; set; }
        public string ReferenceDocNumber { get; set; }
        /// <summary>
        /// Amount is text, so any sign or decimal separator must be handled when parsing it.
        /// </summary>
        public string Amount { get; set; }
        public string LedgerAccount { get; set; }
        public string ItemText { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string Text3 { get; set; }
        public string MessageId { get; set; }
        public string CreationDate { get; set; }
    }
}

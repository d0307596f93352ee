/*
 * Mirrors one dealer account statement for a period as text fields, with dealer and period values
 * beside the balances.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class DealerAccountStatement
    {
        public string Dealer_Code { get; set; }
        public string FY { get; set; }
        public string Month { get; set; }
        public string Quarter { get; set; }
        public string CCA { get; set; }
        /// <summary>
        /// Balances and totals are strings; no member checks that the closing balance follows from
        /// the other three.
        /// </summary>
        public string Opening_Balance { get; set; }
        public string Total_Debit { get; set; }
        public string Total_Credit { get; set; }
        public string Closing_Balance { get; set; }
        public string PI_Read_Datetime { get; set; }
        public string Flag { get; set; }
    }
}

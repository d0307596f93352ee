/*
 * Holds one warranty claim line to push, with an integer ClaimId, claim header data such as
 * dealer, dates, serial, hours, job card, dispatch and tax invoice, and one part's number, group,
 * quantity, amount and codes. Apart from ClaimId, every field is a string, so dates, quantities
 * and amounts are neither parsed nor checked.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class SAP_WarrantyClaim_Push_Record
    {
        /// <summary>
        /// ClaimId defaults to 0 when not set.
        /// </summary>
        public int ClaimId { get; set; }
        public string SalesOrg { get; set; }
        public string DealerType { get; set; }
        public string Division { get; set; }
        public string ClaimNo { get; set; }
        public string DealerCode { get; set; }
        public string SubmitDate { get; set; }
        public string SerialNo { get; set; }
        public string AWDDDate { get; set; }
        public string HrsOperated { get; set; }
        public string JobcardNo { get; set; }
        public string RepairDate { get; set; }
        public string FailureDate { get; set; }
        public string DispatchNo { get; set; }
        public string DispatchDate { get; set; }
        /// <summary>
        /// HORejCode and AORejCode are separate strings, so two rejection codes can sit on one
        /// line.
        /// </summary>
        public string HORejCode { get; set; }
        public string PartNo { get; set; }
        public string PartGroupCode { get; set; }
        /// <summary>
        /// PartQty, PartAmount and ZZPrice are strings, so no line total is worked out here: a
        /// quantity of 2 at 150 yields no 300 unless a caller computes it.
        /// </summary>
        public string PartQty { get; set; }
        public string PartAmount { get; set; }
        public string MakeCode { get; set; }
        public string CauseCode { get; set; }
        public string AORejCode { get; set; }
        public string Transport { get; set; }
        public string NoOfCases { get; set; }
        public string ClaimType { get; set; }
        public string TaxInvoiceNo { get; set; }
        public string TaxInvoiceDate { get; set; }
        public string Plant { get; set; }
        public string ZZPrice { get; set; }
        public string RateType { get; set; }
        public string ZWSM { get; set; }
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string LRNUM { get; set; }
        /// <summary>
        /// DBflag is cased differently from DBFlag on the neighbouring records, so any
        /// case-sensitive name mapping must use this spelling.
        /// </summary>
        public string DBflag { get; set; }
    }
}

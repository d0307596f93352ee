/*
 * Holds one coupon response row, with an integer VId and BatchId and the coupon, claim, amount and
 * tax fields under their upper-case names. Every field but VId is a string.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class SAP_Coupan_AWDD_Response_Record
    {
        public int VId { get; set; }
        public string BatchId { get; set; }
        public string VKORG { get; set; }
        public string VTWEG { get; set; }
        public string SPARNT { get; set; }
        public string KUNNR { get; set; }
        public string SERNR { get; set; }
        public string MATNR { get; set; }
        public string QMART { get; set; }
        public string COUPONNO { get; set; }
        public string SVCDATE { get; set; }
        public string SALEDATE { get; set; }
        public string FAILKM { get; set; }
        public string CLAIMNO { get; set; }
        public string CLAIMDATE { get; set; }
        /// <summary>
        /// CLM_AMT, GROSS_AMT and TAX_RATE are all strings, so GROSS_AMT is taken as given and is
        /// not worked out from the claim amount and rate.
        /// </summary>
        public string CLM_AMT { get; set; }
        public string GROSS_AMT { get; set; }
        public string TAX_RATE { get; set; }
        public string WERKS { get; set; }
        public string TAX_INVNO { get; set; }
        public string TAX_INVDT { get; set; }
        public string SAC_CODE { get; set; }
        public string CPNTYP { get; set; }
        public string SUBCPNTYP { get; set; }
        public string IP_CAT { get; set; }
        /// <summary>
        /// Flag and DBFlag are two separate strings with no values fixed here.
        /// </summary>
        public string Flag { get; set; }
        public string DBFlag { get; set; }
    }
}

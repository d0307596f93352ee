/*
 * Holds one row of a dealer's free service coupon credit notice, with invoice, credit note and
 * amount fields.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class FreeServiceCouponEmail
    {
        public string DealerCode { get; set; }

        public string TaxInvoiceNo { get; set; }

        public string TaxInvoiceDate { get; set; }

        public string CreditNoteNumber { get; set; }

        public string CreditNoteDate { get; set; }

        /// <summary>
        /// Every amount here, GSTAmount and TDSDeducted included, is a string, so it is shown as
        /// supplied with no rounding or arithmetic.
        /// </summary>
        public string BasicAmount { get; set; }

        public string GSTAmount { get; set; }

        public string TDSDeducted { get; set; }

        public string AmountCredited { get; set; }
    }

   
}

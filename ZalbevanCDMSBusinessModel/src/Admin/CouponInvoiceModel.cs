/*
 * Holds one coupon tax invoice. It carries the dealer and bill-to party with their GST numbers,
 * the invoice number and date, and the e-invoice registration results (IRN, acknowledgement,
 * signed invoice and QR code, e-way bill). It also has status and error text and the coupon lines
 * that make up the invoice.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// Coupon tax invoice header with its coupon lines and e-invoice (IRN) details.
    /// </summary>
    public class CouponInvoiceModel
    {
        public string DealerName { get; set; }
        public string DealerCode { get; set; }
        public string Address { get; set; }
        public string PinCode { get; set; }
        public string AreaPinCode { get; set; }
        public string Mobile { get; set; }
        public string GSTNumber { get; set; }
        public string CityName { get; set; }
        public string Invoiceno { get; set; }
        /// <summary>
        /// Nullable, so an invoice without a date stays null rather than becoming
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? invoicedate { get; set; }
        public string DealerState { get; set; }
        public string BillToParty { get; set; }
        public string BillToPartyGST { get; set; }
        public string PlantStateCode { get; set; }
        public string SACcode { get; set; }
        public string claimNo { get; set; }
        public string is_eligible { get; set; }
        public string Irn { get; set; }
        /// <summary>
        /// The acknowledgement number is a long, while its date AckDt and the e-way bill dates are
        /// kept as text.
        /// </summary>
        public long AckNo { get; set; }
        public string AckDt { get; set; }
        public string SignedInvoice { get; set; }
        public string SignedQRCode { get; set; }
        public string EwbNo { get; set; }
        public string EwbDt { get; set; }
        public string EwbValidTill { get; set; }
        public string Remarks { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// errorjson and errormsg hold failure details as text, beside Status and Remarks.
        /// </summary>
        public string errorjson { get; set; }
        public string errormsg { get; set; }
        /// <summary>
        /// Unlike the list properties that are given an initial value, this list starts as null
        /// until something assigns it, so callers must check before iterating.
        /// </summary>
        public List<CouponReportModel> CouponReportList { get; set; }
    }
}

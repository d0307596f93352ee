/*
 * Everything needed to render or email a purchase-order invoice. It holds the dealer's identity
 * and tax ids, the PO header, payment details, a list of line items, billing and shipping text,
 * and totals. The totals are stored fields, not computed from the line items.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Report
{
    public class PurchaseOrderInvoice : BaseData
    {

        public int DealerId { get; set; }
        public string DealerName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public int PinCode { get; set; }
        public string GSTNO { get; set; }
        public string Mobile { get; set; }
        public string PAN { get; set; }
        public string Email { get; set; }
        public string CIN { get; set; }
        public string Image { get; set; }
        public string PartyName { get; set; }
        public string PONumber { get; set; }
        /// <summary>
        /// PODate is a non-nullable DateTime and defaults to DateTime.MinValue when unset, while
        /// InvoiceDate is a string.
        /// </summary>
        public DateTime PODate { get; set; }
        public string POStatus { get; set; }

        public string ModeOfPayment { get; set; }
        public string BankName { get; set; }
        public string BranchName { get; set; }
        public string InstrumentNumber { get; set; }
        public string ReferenceNumber { get; set; }
        /// <summary>
        /// TotalAmount, TaxAmount, NetAmount and ProductAmount are all stored independently.
        /// Nothing here derives one from the others or from the Models list.
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// Line items as InvoiceModels. This list is null until assigned.
        /// </summary>
        public List<InvoiceModels> Models { get; set; }

        public string BillTo { get; set; }
        public string ShipTo { get; set; }
        public string InvoiceNo { get; set; }

        public decimal TaxAmount { get; set; }
        public decimal NetAmount { get; set; }
        public decimal ProductAmount { get; set; }
        public decimal TaxPercentage { get; set; }
        public int CompanyId { get; set; }
        public string InvoiceDate { get; set; }

        public string ReceiverEmail { get; set; }
    }
}

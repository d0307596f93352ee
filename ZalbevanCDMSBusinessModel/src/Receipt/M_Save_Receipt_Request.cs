/*
 * Carries a receipt to be saved together with its payments, on top of M_BaseData, without checking
 * any totals.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Receipt
{
    public class M_Save_Receipt_Request : M_BaseData
    {
        public string Module { get; set; }
        public string ReceiptDate { get; set; }
        public int ReferenceId { get; set; }
        public int ReferenceTypeId { get; set; }
        public int ReceiptTypeId { get; set; }
        public decimal ReceiptAmount { get; set; }
        public decimal BalanceAmount { get; set; }
        public decimal InvoiceAmount { get; set; }
        public string Remarks { get; set; }
        public int JobcardId { get; set; }
        /// <summary>
        /// Unlike in M_Receipt_Response this list is not initialised, so it stays null unless the
        /// sender sets it; check before enumerating.
        /// </summary>
        public List<M_Payment_Detail> Payments { get; set; }
    }
}

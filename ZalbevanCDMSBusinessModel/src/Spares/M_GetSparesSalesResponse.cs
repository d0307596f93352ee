/*
 * Carries one spares sale or transfer record back to the caller: customer and address details,
 * invoice figures, a misc charge or discount, target dealer and branch, margin and balance, then
 * the item lines and part stock. It holds values only; totals, counts and margins are stored as
 * given and are not derived from Items.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_GetSparesSalesResponse
    {
        public int SaleId { get; set; }
        public int TransferId { get; set; }
        /// <summary>
        /// Category and type ids sit beside their codes or names, and nothing here keeps an id and
        /// its text in step.
        /// </summary>
        public int InvoiceCategoryId { get; set; }
        public string InvoiceCategoryCode { get; set; }
        public int InvoiceTypeId { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public int CustomerTypeId { get; set; }
        public string CustomerTypeName { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public decimal InvoiceAmount { get; set; }
        public decimal GrandTotal { get; set; }
        public string IsPerforma { get; set; }
        public string Address { get; set; }
        public int StateId { get; set; }
        public string State { get; set; }
        public int DistrictId { get; set; }
        public string District { get; set; }
        public int TehsilId { get; set; }
        public int VillageId { get; set; }
        public string Village { get; set; }
        public int BlockId { get; set; }
        public int PostId { get; set; }
        public string Remarks { get; set; }
        public string MobileNo { get; set; }
        public string Message { get; set; }
        public string Pincode { get; set; }
        public string ChasisNo { get; set; }
        /// <summary>
        /// The Misc flags are strings, so a check compares their text; MiscEntered and
        /// MiscCalculated are stored separately, with no formula here linking them.
        /// </summary>
        public string MiscIsDiscount { get; set; }
        public string MiscIsPercent { get; set; }
        public string MiscDesc { get; set; }
        public decimal MiscEntered { get; set; }
        public decimal MiscCalculated { get; set; }
        public int TotalItems { get; set; }
        public int TotalQty { get; set; }
        public int ToDealerId { get; set; }
        public string ToDealerName { get; set; }
        public string ToDealerLocation { get; set; }
        public int ToBranchId { get; set; }
        public string ToBranchName { get; set; }
        public string ToBranchLocation { get; set; }
        public decimal MarginPercent { get; set; }
        public decimal MarginAmount { get; set; }
        public decimal IsFOC { get; set; }
        public decimal BalanceAmount { get; set; }
        /// <summary>
        /// Items and PartsStock start as empty lists, so callers can add or loop without a null
        /// check.
        /// </summary>
        public List<M_GetSparesSalesItem> Items { get; set; } = new List<M_GetSparesSalesItem>();
        public int Status { get; set; }
        public List<M_PartStock> PartsStock { get; set; } = new List<M_PartStock>();
    }
}

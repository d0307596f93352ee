/*
 * One part's stock view: prices, showroom, branch and total stock, bin and alternate part details,
 * tax, and three lists of splits, GRNs and issues.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Quick_Stock_Spare
    {
        public int SparePartId { get; set; }
        public string PartNo { get; set; }
        public string PartDescription { get; set; }
        public decimal MRP { get; set; }
        public decimal SellingPrice { get; set; }
        public decimal NDP { get; set; }
        public int ShowroomStock { get; set; }
        public int BranchStock { get; set; }
        /// <summary>
        /// TotalStock is stored, not summed here from ShowroomStock and BranchStock.
        /// </summary>
        public int TotalStock { get; set; }
        public string BinNo { get; set; }
        public string BinLocation { get; set; }
        public string AltPartNo { get; set; }
        public string LastEffectDate { get; set; }
        public int MinStockQty { get; set; }
        public decimal NdpAndTax { get; set; }
        public decimal TaxPercent { get; set; }
        /// <summary>
        /// Decimal, unlike the whole-number stock counts above.
        /// </summary>
        public decimal Partintransit { get; set; }
        public string HsnCode { get; set; }
        /// <summary>
        /// All three lists start empty, so loops over them need no null check.
        /// </summary>
        public List<M_Spare_Split> SpareSplit { get; set; } = new List<M_Spare_Split>();
        public List<M_Spare_GRN> GRNList { get; set; } = new List<M_Spare_GRN>();
        public List<M_Spare_Issue> IssueList { get; set; } = new List<M_Spare_Issue>();
    }
}

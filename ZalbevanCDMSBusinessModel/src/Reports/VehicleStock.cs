/*
 * Holds one vehicle stock row of a report as plain properties with no logic.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class VehicleStock
    {
        public string DealerShip { get; set; }
        public int AdmStockId { get; set; }
        public string SerialNo { get; set; }
        public string EngineNo { get; set; }
        public string Colour { get; set; }
        /// <summary>
        /// Year and month of manufacture are text, so comparing them numerically needs a parse
        /// first.
        /// </summary>
        public string MfgYear { get; set; }
        public string MfgMonth { get; set; }
        public string InvoiceNo { get; set; }
        /// <summary>
        /// The only DateTime here and not nullable, so an unset invoice date reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime InvoiceDate { get; set; }
        public string BinNo { get; set; }
        public string BinLocation { get; set; }
        public string MaterialCode { get; set; }
        public string MaterialName { get; set; }
        public string MaterialDescription { get; set; }
        public string ModelCode { get; set; }
        public string ModelName { get; set; }
        public string ModelDescription { get; set; }
        public string DealerName { get; set; }
        public int BranchId { get; set; }
        public string FinancialYear { get; set; }
    }
}

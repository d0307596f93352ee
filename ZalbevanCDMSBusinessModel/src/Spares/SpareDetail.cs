/*
 * One spare part with its order quantity limits and a TotalRows count.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class SpareDetail
    {
        public string Part_No { get; set; }
        public int Id { get; set; }
        public string Description { get; set; }
        public double Maximum_Order_Qty { get; set; }
        public double Minimum_Order_Qty { get; set; }
        /// <summary>
        /// TotalRows sits on each row, so the same count repeats across a list of these items.
        /// </summary>
        public int TotalRows { get; set; }
    }
}

/*
 * Purchase return request on M_BaseData: the GRN it returns against, type, date and stored totals,
 * plus the lines to return.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Purchase_Return_Request : M_BaseData
    {
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public List<M_Purchase_Return_Line> Items { get; set; } = new List<M_Purchase_Return_Line>();
        public int GRNId { get; set; }
        public int ReturnType { get; set; }
        public string ReturnDate { get; set; }
        public int TotalItems { get; set; }
        public int TotalQty { get; set; }
        public decimal GrandTotal { get; set; }
    }
}

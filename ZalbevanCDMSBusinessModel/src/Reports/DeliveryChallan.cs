/*
 * Flat row for a delivery challan report. Each record combines the challan with its customer, the
 * vehicle model, variant and colour, and the dealer, branch, district, state and zone it belongs
 * to, plus paging fields.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class DeliveryChallan
    {
        public int ChallanID { get; set; }
        public string ChallanNo { get; set; }
        /// <summary>
        /// Nullable, so a row with no challan date holds null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? ChallanDate { get; set; }
        public string ChallanStatus { get; set; }
        public string ChassisNo { get; set; }
        public int CustomerID { get; set; }
        public string CustomerMobile { get; set; }
        public string CustomerName { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerAddress2 { get; set; }
        public string ColorName { get; set; }
        public int BranchID { get; set; }
        public int ModelID { get; set; }
        public string ModelName { get; set; }
        public string VariantName { get; set; }
        public string StateName { get; set; }
        public string DistrictName { get; set; }
        public int DealerID { get; set; }
        public string DealerName { get; set; }
        public int ZoneId { get; set; }
        public string ZoneName { get; set; }

        /// <summary>
        /// The row position is a long and the total count an int, and both travel on each row
        /// rather than in a wrapper.
        /// </summary>
        public long RowNum { get; set; }
        public int TotalRecords { get; set; }
    }
}

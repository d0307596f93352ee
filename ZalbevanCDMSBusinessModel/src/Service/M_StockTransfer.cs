/*
 * The transfer's dates, TransferDate and PDIDate, are strings, so their format is whatever the
 * source supplies; only TransferId and PDIHours are ints.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// One tractor stock transfer received from another dealer or branch.
    /// </summary>
    public class M_StockTransfer
    {
        public int TransferId { get; set; }
        public string TransferNo { get; set; }
        public string TransferDate { get; set; }
        /// <summary>
        /// Chassis and engine numbers are text, so leading zeros and letters survive.
        /// </summary>
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string Color { get; set; }
        public string ModelCode { get; set; }
        public string HSNCode { get; set; }
        public string ModelImage { get; set; }
        public string SenderName { get; set; }
        public string SenderCode { get; set; }
        public string City { get; set; }
        public string District { get; set; }
        public string Village { get; set; }
        public string ContactNo { get; set; }
        public string GSTNo { get; set; }
        /// <summary>
        /// Int hours, so a fractional PDI reading cannot be held.
        /// </summary>
        public int PDIHours { get; set; }
        public string PDIDate { get; set; }
    }
}

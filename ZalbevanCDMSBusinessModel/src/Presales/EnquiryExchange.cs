/*
 * Holds trade-in data for one enquiry as plain properties on top of BaseData, adding no logic of
 * its own.
 */
using System;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Presales
{
    /// <summary>
    /// The trade-in tractor offered on an enquiry.
    /// </summary>
    public class EnquiryExchange : BaseData
    {
        public int EnquiryId { get; set; }
        public string EnquiryNo { get; set; }
        public DateTime EnquiryDate { get; set; }
        public int ExModelId { get; set; }
        public int TractorConditionId { get; set; }
        public int PurchaseYear { get; set; }
        /// <summary>
        /// Unlike EnquiryDate, this date is a string, so it is not parsed or checked here.
        /// </summary>
        public string ReplDate { get; set; }
        /// <summary>
        /// Both estimates are whole numbers in int, so fractional amounts cannot be held.
        /// </summary>
        public int CustEstAmount { get; set; }
        public int SmanEstAmount { get; set; }
        public int IntModelId { get; set; }
        public string Remarks { get; set; }
        public string SerialNo { get; set; }
        public int ExManufacturerId { get; set; }
        public int BranchId { get; set; }
    }
}

/*
 * Records one competing model a prospect is considering against an enquiry, on top of the fields
 * it inherits from BaseData. The row holds the enquiry id, number and date, the model id and code
 * with its manufacturer, remarks, and the branch.
 */
using System;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Presales
{
    /// <summary>
    /// A competing model the prospect is considering.
    /// </summary>
    public class EnquiryCompetitor : BaseData
    {
        public int EnquiryId { get; set; }
        public string EnquiryNo { get; set; }
        /// <summary>
        /// Non-nullable, so an unset enquiry date reads as DateTime.MinValue.
        /// </summary>
        public DateTime EnquiryDate { get; set; }
        public int ModelId { get; set; }
        public string ModelCode { get; set; }
        public string Remarks { get; set; }
        public int ManufacturerId { get; set; }
        public int BranchId { get; set; }
    }
}

/*
 * Records how an enquiry ended, on top of the fields it inherits from BaseData. It covers the
 * enquiry and customer, the decision with its reason, and the model the customer had been
 * interested in. When the purchase went elsewhere, it also holds the other maker and model, the
 * serial and chassis numbers and the purchase date, along with commercial and non-commercial
 * reasons, remarks, the close date and the branch.
 */
using System;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Presales
{
    /// <summary>
    /// The final outcome of an enquiry: the decision, its reasons and, when bought elsewhere, the
    /// other make and model.
    /// </summary>
    public class EnquiryEndResult : BaseData
    {
        public int EnquiryId { get; set; }
        public string EnquiryNo { get; set; }
        public DateTime EnquiryDate { get; set; }
        public int CustomerId { get; set; }
        public string CustomerCode { get; set; }
        /// <summary>
        /// Each of the decision and reason fields comes as an id paired with a code, and the two
        /// are stored independently.
        /// </summary>
        public int DecisionId { get; set; }
        public string DecisionCode { get; set; }
        public int DecisionReasonId { get; set; }
        public string DecisionReasonCode { get; set; }
        public int IntModelId { get; set; }
        /// <summary>
        /// OthManufacturerId and OthModelId are plain ints, so when nothing was bought elsewhere
        /// they read as 0, not null.
        /// </summary>
        public int OthManufacturerId { get; set; }
        public int OthModelId { get; set; }
        public string SerialNo { get; set; }
        /// <summary>
        /// PurchaseDate and CloseDate are non-nullable and read as DateTime.MinValue when not set.
        /// </summary>
        public DateTime PurchaseDate { get; set; }
        public string ChasisNo { get; set; }
        /// <summary>
        /// One commercial reason and up to two non-commercial reasons, each given as an id and a
        /// code.
        /// </summary>
        public int CommReasonId { get; set; }
        public int NonCommReason1Id { get; set; }
        public int NonCommReason2Id { get; set; }
        public string CommReasonCode { get; set; }
        public string NonCommReason1Code { get; set; }
        public string NonCommReason2Code { get; set; }
        public string Remarks { get; set; }
        public DateTime CloseDate { get; set; }
        public int BranchId { get; set; }
    }
}

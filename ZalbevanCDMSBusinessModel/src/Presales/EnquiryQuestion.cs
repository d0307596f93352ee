/*
 * Records one question's status against an enquiry; QuestionStatus is free text, so the class
 * accepts any string, including null.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using System;

namespace Zalbevan.CDMS.BusinessModel.Presales
{
    public class EnquiryQuestion : BaseData
    {
        public int EnquiryId { get; set; }
        public string EnquiryNo { get; set; }
        public DateTime EnquiryDate { get; set; }
        public int QuestionId { get; set; }
        public string QuestionStatus { get; set; }

        public int BranchId { get; set; }
    }
}

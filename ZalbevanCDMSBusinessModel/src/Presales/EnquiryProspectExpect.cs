/*
 * Links one enquiry, by id, number and date, to a customer expectation id and code, as plain
 * settable properties over BaseData.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using System;

namespace Zalbevan.CDMS.BusinessModel.Presales
{
    public class EnquiryProspectExpect : BaseData
    {
        public int EnquiryId { get; set; }
        public string EnquiryNo { get; set; }
        public DateTime EnquiryDate { get; set; }
        public int CustomerExpectationId { get; set; }
        public string ExpectCode { get; set; }
        public int BranchId { get; set; }
    }
}

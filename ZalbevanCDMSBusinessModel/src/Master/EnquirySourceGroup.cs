/*
 * Group of enquiry sources whose constructor starts Details as an empty list, so callers can add
 * sources to a new group without a null check.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class EnquirySourceGroup : BaseData {

        public List<EnquirySource> Details { get; set; }

        public EnquirySourceGroup()
        {
            Details = new List<EnquirySource>();
        }
    }
}

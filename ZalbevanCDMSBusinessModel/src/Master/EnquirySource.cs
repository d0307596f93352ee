/*
 * Enquiry source carrying a GroupId; EnquirySourceGroup keeps such sources in Details.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class EnquirySource : BaseData  
    {
        public int GroupId { get; set; }
    }
}

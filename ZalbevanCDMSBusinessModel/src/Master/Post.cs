/*
 * Post record linked to a tehsil through TehsilId; otherwise plain BaseData.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Post : BaseData
    {
        public int TehsilId { get; set; }
    }
}

/*
 * Block record linked to a tehsil through TehsilId; otherwise plain BaseData.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Block : BaseData
    {
        public int TehsilId { get; set; }
    }
}

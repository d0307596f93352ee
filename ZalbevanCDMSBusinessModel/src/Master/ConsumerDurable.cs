/*
 * Consumer durable master with no members beyond BaseData.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class ConsumerDurable : BaseData
    {
        
    }
}

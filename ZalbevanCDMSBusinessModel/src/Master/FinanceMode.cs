/*
 * Finance mode master that adds no members beyond BaseData.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class FinanceMode : BaseData
    {
    }
}

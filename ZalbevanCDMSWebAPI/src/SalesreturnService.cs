/*
 * Empty internal class, distinct by case from UnityConfig's SalesReturnService.
 */
namespace Zalbevan.CDMS.WebAPI
{
    class SalesreturnService
    {
    }
}

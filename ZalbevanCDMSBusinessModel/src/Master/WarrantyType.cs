/*
 * Declares WarrantyType as BaseData with no members of its own.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class WarrantyType : BaseData
    {
    }
}

/*
 * A master type that declares no members beyond BaseData's.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class PDIType : BaseData
    {
        
    }
}

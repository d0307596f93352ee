/*
 * Declares no members of its own, so an instance carries only what M_BaseData defines.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_InvoiceRequest : M_BaseData
    {

    }
}

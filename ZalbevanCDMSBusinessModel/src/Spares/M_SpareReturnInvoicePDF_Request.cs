/*
 * Adds a return type id and a return id to the M_BaseData members.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_SpareReturnInvoicePDF_Request : M_BaseData
    {
        public int ReturnTypeId { get; set; }
        public int ReturnId { get; set; }
    }
}

/*
 * Filter adding invoice number and supplier text to the M_BaseData members.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Get_Spare_Received_Request : M_BaseData
    {
        public string InvoiceNo { get; set; }
        public string Supplier { get; set; }
    }
}

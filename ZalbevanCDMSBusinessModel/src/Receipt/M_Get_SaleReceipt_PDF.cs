/*
 * Names, by ReceiptId, the receipt whose document is requested, on top of M_BaseData.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Receipt
{
    public class M_Get_SaleReceipt_PDF : M_BaseData
    {
        public int ReceiptId { get; set; }
    }
}

/*
 * Adds one TransferId to the members inherited from M_BaseData.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_GetSpareStockTransferPDF : M_BaseData
    {
        public int TransferId { get; set; }
    }
}

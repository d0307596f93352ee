/*
 * Pairs a part id with its stock count; M_GetSparesSalesResponse lists these.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_PartStock
    {
        public int PartId { get; set; }
        public int Stock { get; set; }
    }
}

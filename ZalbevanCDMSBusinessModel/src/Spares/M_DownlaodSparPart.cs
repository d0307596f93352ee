/*
 * One downloadable spare part row: part number, description and HSN code, with MRP, NDP and
 * GSTRates as three separate decimals, plus whatever BaseData adds.
 */
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_DownlaodSparPart: BaseData
    {
        public string PartNumber { get; set; }
        public string Description { get; set; }
        public decimal MRP { get; set; }
        public string HsnCode { get; set; }
        public decimal NDP { get; set; }
        public decimal GSTRates { get; set; }
    }
}

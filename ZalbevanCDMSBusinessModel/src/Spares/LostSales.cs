/*
 * Holds one lost-sale entry: a document number and date string, the part by both PartId and its
 * number and description text, quantity, remark, status and supplier, plus whatever BaseData adds.
 */
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class LostSales : BaseData
    {
        public int LostSalesId { get; set; }
        public string DocNo { get; set; }
        public string DocDate { get; set; }
        public int PartId { get; set; }
        public int Quantity { get; set; }
        public string Remark { get; set; } 
        public string Status { get; set; }
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        public int Supplylineid { get; set; }
        public string supplierName { get; set; }
    }
}

/*
 * Spares in-transit invoice header with total and billed values, a record type, a dealer id and a
 * payment type integer. The line type adds nothing beyond BaseData.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class SparesInTransit : BaseData
    {
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string LNo { get; set; }


        public decimal TotalValue { get; set; }

        public decimal BilledValue { get; set; }

        public string RecordType { get; set; }
        public int adm_dealer_id { get; set; }
        public int invoice_pay_type { get; set; }
    }

    public class SparesInTransitLine : BaseData
    {

    }
}

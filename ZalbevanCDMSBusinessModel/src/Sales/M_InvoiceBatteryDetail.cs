/*
 * Holds one battery row of an invoice, numbered by RowNum; every other field is text.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_InvoiceBatteryDetail
    {
        public int RowNum { get; set; }
        public string BatteryMake { get; set; }
        public string BatteryNo { get; set; }
        public string BatteryPower { get; set; }
    }
}

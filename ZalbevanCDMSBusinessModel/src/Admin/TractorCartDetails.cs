/*
 * One tractor cart line: its serial position, the SapId number, model codes and name, and the
 * quantity.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class TractorCartDetails
    {
        public int SerialNo { get; set; }
        public int SapId { get; set; }
        public string ModelCode { get; set; }
        public string ModelName { get; set; }
        public string ModelMstCode { get; set; }
        public int Quantity { get; set; }

    }
}

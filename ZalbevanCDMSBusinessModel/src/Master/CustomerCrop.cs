/*
 * Crop grown by a customer: crop id, whole-number Acres and SellPrice.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class CustomerCrop : BaseData
    {
        public int CustomerId { get; set; }
        public int CropId { get; set; }
        public int Acres { get; set; }
        public int SellPrice { get; set; }
    }
}

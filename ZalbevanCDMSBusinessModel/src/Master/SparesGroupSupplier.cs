/*
 * Links a supplier to a spares group, with address, place and vendor type text, and an int
 * DealerId that sits beside the inherited Dealer object.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class SparesGroupSupplier : BaseData
    {
        public int SparesGroupId { get; set; }   
        public int SupplierId { get; set; }  
        public string Address { get; set; }  
        public string Place { get; set; }  
        public string VendorType { get; set; }
        public int DealerId { get; set; }
         
    }
}

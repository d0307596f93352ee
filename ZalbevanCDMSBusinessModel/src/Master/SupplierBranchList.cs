/*
 * Extends BaseData with a vendor's integer id and name.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class SupplierBranchList : BaseData
    {
        public int vendorId { get; set; }
        public string vendorName { get; set; }
    }

    
}

/*
 * Vendor record with ledger, tax, phone, contact, type and dealer code text plus an Address, and a
 * small separate VendorModel shape.
 */
using System.Security.Policy;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Vendor : BaseData
    {
        public string GLCode { get; set; } 
        public string Title { get; set; } 
        public string Lst_no { get; set; } 
        public string Cst_no { get; set; } 
        public string Phone1 { get; set; } 
        public string Phone2 { get; set; } 
        public string Place { get; set; } 
        public string Person { get; set; } 
        public string Designation { get; set; } 
        public string VendorType { get; set; }
        public string SupplierType { get; set; }
        public string GSTNNo { get; set; }
        public string OtherDealerCode { get; set; }
        public string SubType { get; set; }
        /// <summary>
        /// AddressInfo is created in the constructor, which runs after BaseData's constructor has
        /// created Dealer, so both nested objects exist on a new Vendor.
        /// </summary>
        public Address AddressInfo { get; set; }
        public Vendor()
        {
            AddressInfo = new Address();
        }
        /// <summary>
        /// Status is an int with no default beyond zero, separate from the inherited DocStatusId.
        /// </summary>
        public int Status { get; set; } 
    }
    /// <summary>
    /// VendorModel does not derive from BaseData; it holds only a result id, dealer code and mobile
    /// text.
    /// </summary>
    public class VendorModel
    {
        public int resultId { get; set; }
        public string dealer_code { get; set; }
        public string mobile { get; set; }
    }
}

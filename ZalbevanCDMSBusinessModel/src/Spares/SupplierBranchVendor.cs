/*
 * A party record extending BaseData with a GL code, title, three address lines, tax numbers,
 * phones, email, contact person, type fields and location ids.
 */
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class SupplierBranchVendor : BaseData
    {
        public string GlCode { get; set; }
        public string Title { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Place { get; set; }
        /// <summary>
        /// PinCode and the phone numbers are strings, so leading zeros are kept and no format is
        /// checked.
        /// </summary>
        public string PinCode { get; set; }
        public string LstNo { get; set; }
        public string CstNo { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Person { get; set; }
        public string Designation { get; set; }
        /// <summary>
        /// BranchType and VendorType are strings with no fixed set of values here.
        /// </summary>
        public string BranchType { get; set; }
        public string VendorType { get; set; }
        public string OthDealerCode { get; set; }
        /// <summary>
        /// VillageId, CityId, DistrictId and StateId are separate ints; nothing here checks that
        /// they belong together.
        /// </summary>
        public int VillageId { get; set; }
        public int CityId { get; set; }
        public int DistrictId { get; set; }
        public int StateId { get; set; }
    }
}

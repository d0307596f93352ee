/*
 * Bank manager record on BaseData: a bank id, the manager's name, three address lines, city,
 * pincode, phone, remarks and location fields.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class BankManager : BaseData
    {
        public int BankId { get; set; }
        public string ManagerName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        /// <summary>
        /// Village and Tehsil are integer ids, while City, StateName and DistrictName are plain
        /// text; nothing here ties the ids to those names.
        /// </summary>
        public int Village { get; set; }
        public int Tehsil { get; set; }
        public string Pincode { get; set; }
        public string PhNo { get; set; }
        public string Remarks { get; set; }
        public string TName { get; set; }
        public string VName { get; set; }
        public string IsActive_1 { get; set; }
        public string StateName { get; set; }
        public string DistrictName { get; set; }

    }
}

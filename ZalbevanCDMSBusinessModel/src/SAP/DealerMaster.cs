/*
 * Mirrors one dealer master record as text fields, covering names, sales organisation values,
 * address, contact, tax numbers and partner codes. It has no logic, so every value arrives as sent
 * and is neither parsed nor checked.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class DealerMaster
    {
        public string LastUpdatedDate { get; set; }
        public string CompanyCode { get; set; }
        /// <summary>
        /// NAME1 and NAME2 are two separate name fields; nothing here joins them.
        /// </summary>
        public string NAME1 { get; set; }
        public string NAME2 { get; set; }
        public string CustomerNumber { get; set; }
        public string SalesOrganization { get; set; }
        public string DistributionChannel { get; set; }
        public string Division { get; set; }
        public string SalesOffice { get; set; }
        public string Street2 { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string CityCode { get; set; }
        public string State { get; set; }
        public string CountryName { get; set; }
        /// <summary>
        /// The mobile number and its code are separate fields; joining them is left to the reader.
        /// </summary>
        public string MobileNumber { get; set; }
        public string MobileNumber_Code { get; set; }
        public string E_MailAddress { get; set; }
        public string TaxNumber { get; set; }
        public string PermanentAccountNumber { get; set; }
        public string DeliveringPlant { get; set; }
        /// <summary>
        /// The bill-to, pay-to and ship-to codes are independent strings; nothing here requires
        /// them to match or differ.
        /// </summary>
        public string Bill_To_Party_Code { get; set; }
        public string Pay_To_Party_Code { get; set; }
        public string Ship_To_Party_Code { get; set; }
        public string MessageId { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Note the lower-case name; sales_district and Sales_District_Description are separate
        /// properties filled independently.
        /// </summary>
        public string sales_district { get; set; }
        public string Sales_District_Description { get; set; }
    }
}

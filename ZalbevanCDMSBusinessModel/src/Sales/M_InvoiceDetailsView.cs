/*
 * Shapes one invoice for display: battery and tyre rows, invoice and enquiry header text, vehicle
 * identifiers, money amounts, and the customer's name, address, contact and document fields.
 * Amounts are decimals, while dates and identifiers are strings.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_InvoiceDetailsView
    {
        /// <summary>
        /// Both detail lists are created empty with each instance. RowNum in each row is a plain
        /// int, so row order depends on whatever code fills the list.
        /// </summary>
        public List<M_InvoiceBatteryDetail> BatteryDetails { get; set; } = new List<M_InvoiceBatteryDetail>();
        public List<M_InvoiceTyreDetail> TyreDetails { get; set; } = new List<M_InvoiceTyreDetail>();
        public string Message { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string InvoiceStatus { get; set; }
        public string InvoiceType { get; set; }
        public string TaxType { get; set; }
        public string VehicleDeliveryFrom { get; set; }
        public string EnquiryNo { get; set; }
        public string EnquiryDate { get; set; }
        public string FinancierBy { get; set; }
        public string SalesPerson { get; set; }
        public string ModelDesc { get; set; }
        public string Colour { get; set; }
        public string ChassisNo { get; set; }
        public string EngineNo { get; set; }
        public string MfgYear { get; set; }
        public string OmNo { get; set; }
        public string CngLpgCrNo { get; set; }
        public string KeyNo { get; set; }
        /// <summary>
        /// Rate, Discount, TotalAmount, TotalTaxAmount, RoundOff, InvoiceAmount,
        /// LessPmEDriveSchemeIncentive and NetAmount are stored values. This class computes none of
        /// them from the others, so they are consistent only as far as the filling code makes them.
        /// </summary>
        public decimal Rate { get; set; }
        public decimal Discount { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal TotalTaxAmount { get; set; }
        public decimal RoundOff { get; set; }
        public decimal InvoiceAmount { get; set; }
        public decimal LessPmEDriveSchemeIncentive { get; set; }
        public decimal NetAmount { get; set; }
        /// <summary>
        /// BatteryWWO and BatteryType are text, and the class does not restrict their values.
        /// </summary>
        public string BatteryWWO { get; set; }
        public string BatteryType { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerType { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Tehsil { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PinCode { get; set; }
        public string Locality { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// The name is split into FirstName, MiddleName and LastName, whereas
        /// M_InvoiceDetailsForReturnView carries only FirstName.
        /// </summary>
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string Telephone { get; set; }
        public string AdharCardNo { get; set; }
        public string PhotoId { get; set; }
        public string AddressProofId { get; set; }
        public string PanCardNo { get; set; }
        public string CustomerIdFile { get; set; }
        public string AddressProofFile { get; set; }
    }
}

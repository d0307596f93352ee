/*
 * Flat outbound record for one equipment serial, with VId as its only integer and BatchId beside
 * it, combining equipment, dealer, customer, location, land, coupon and claim data. Apart from
 * VId, every field is a string, so dates, amounts, rates and flags pass through unparsed and
 * unvalidated. The type has no behaviour, so whatever fills it must also format each value.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class SAP_AWDD_Push_Record
    {
        /// <summary>
        /// VId defaults to 0 when never set, which reads the same as a real 0.
        /// </summary>
        public int VId { get; set; }
        public string BatchId { get; set; }
        public string SerialNo { get; set; }
        public string EquipmentNo { get; set; }
        public string SalesOrg { get; set; }
        public string DistChannel { get; set; }
        public string CustomerPONo { get; set; }
        public string Installer { get; set; }
        public string NotificationType { get; set; }
        public string CustomerPODate { get; set; }
        public string ReceivedDate { get; set; }
        public string CustomerType { get; set; }
        public string EquipmentType { get; set; }
        public string DealerType { get; set; }
        public string DealerCode { get; set; }
        public string SalesOffice { get; set; }
        public string WarrantyDate { get; set; }
        public string NotificationNo { get; set; }
        public string District { get; set; }
        public string State { get; set; }
        public string Pincode { get; set; }
        /// <summary>
        /// The four land fields are separate strings; this type implies no sum or unit across them.
        /// </summary>
        public string SZLand { get; set; }
        public string IRLand { get; set; }
        public string OwnLand { get; set; }
        public string LSLand { get; set; }
        public string Ind { get; set; }
        public string CharVal { get; set; }
        public string Material { get; set; }
        public string ErrText { get; set; }
        public string Flag { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string Name4 { get; set; }
        /// <summary>
        /// Field1 to Field3 are spare strings whose meaning is not fixed by this type.
        /// </summary>
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string sales_date { get; set; }
        public string hsn_code { get; set; }
        public string CouponNo { get; set; }
        public string SVCDate { get; set; }
        public string FailureKilometers { get; set; }
        public string ClaimNo { get; set; }
        public string ClaimDate { get; set; }
        /// <summary>
        /// ClaimAmount, AmountinLocalCurrency and TaxRate are strings, so a value such as 1500.00
        /// is passed exactly as written, with no decimal parsing or rounding.
        /// </summary>
        public string ClaimAmount { get; set; }
        public string AmountinLocalCurrency { get; set; }
        public string TaxRate { get; set; }
        public string Plant { get; set; }
        public string TaxInvoiceNo { get; set; }
        public string TaxInvoiceDate { get; set; }
        public string CouponType { get; set; }
        public string SubCouponType { get; set; }
        public string IPCategory { get; set; }
        public string CustomerNo { get; set; }
        public string Division { get; set; }
        /// <summary>
        /// Flag and DBFlag are independent strings, and the type fixes no set of values for either.
        /// </summary>
        public string DBFlag { get; set; }
    }
}

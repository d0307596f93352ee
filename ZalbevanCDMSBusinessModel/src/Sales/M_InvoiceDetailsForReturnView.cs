/*
 * Shapes an invoice for the return screen. It holds vehicle and accessory lists, the invoice
 * header, the sales person and customer data, and the return date, reason, status and remarks,
 * with Result and Message reporting the outcome.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_InvoiceDetailsForReturnView
    {
        /// <summary>
        /// Both lists start empty rather than null, so a view whose AccessoriesDetails was never
        /// filled still iterates as empty.
        /// </summary>
        public List<M_VehicleDetailForReturn> VehicleDetails { get; set; } = new List<M_VehicleDetailForReturn>();
        public List<M_AccessoryDetailForReturn> AccessoriesDetails { get; set; } = new List<M_AccessoryDetailForReturn>();
        public string Message { get; set; }
        public int Result { get; set; }
        public int InvoiceId { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string VehicleDeliveryFrom { get; set; }
        public int SalesPersonId { get; set; }
        public string SalesPerson { get; set; }
        public int CustomerId { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerType { get; set; }
        public string FirstName { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string AdharCardNo { get; set; }
        public string PanCardNo { get; set; }
        public string Address1 { get; set; }
        public string City { get; set; }
        public string Tehsil { get; set; }
        public string Locality { get; set; }
        public string PinCode { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// ReturnDate and InvoiceDate are strings, so checking that a return follows its invoice
        /// needs both parsed first.
        /// </summary>
        public string ReturnDate { get; set; }
        public string ReturnReason { get; set; }
        public string Status { get; set; }
        public string Remarks { get; set; }
    }
}

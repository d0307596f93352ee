/*
 * Models a sale invoice and its replies. M_SaleInvoice holds links to the enquiry, allotment,
 * sales order and delivery challan, plus payment, tax, totals, customer address and insurance
 * choices, with M_SaleInvoice_Item lines in Items. M_SaleInvoice_Response returns an id and code,
 * and DBResponse returns a status id, message and date string.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Master;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_SaleInvoice : M_BaseData
    {
        public int DeliveryChallanId { get; set; }
        public int EnquiryId { get; set; }
        public int AllotmentId { get; set; }
        public int SalesOrderId { get; set; }
        public int InvoiceId { get; set; }
        public string InvoiceDate { get; set; }
        public int ModeofPaymentId { get; set; }
        public int TaxId { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal GrandTotal { get; set; }
        public string IsPerforma { get; set; }

        /// <summary>
        /// Unlike M_DeliveryData.Items, this list has no initializer and is null until assigned.
        /// </summary>
        public List<M_SaleInvoice_Item> Items { get; set; }
        public int FinanaceSchemeId { get; set; }
        public string FinanaceLocation { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Nullable, so unset location ids stay null rather than 0.
        /// </summary>
        public int? DistrictId { get; set; }
        public int? TehsilId { get; set; }
        public int? VillageId { get; set; }
        public string Pincode { get; set; }
        public string is_web { get; set; }
        /// <summary>
        /// Insurance arrives here as a single id string and a string amount, not as the Insurance
        /// lists used by M_DeliveryData.
        /// </summary>
        public string SelectedInsuranceIds { get; set; }
        public string InsuranceSource { get; set; }
        public string ExternalInsuranceCode { get; set; }
        public string TotalInsuranceAmount { get; set; }

    }

    /// <summary>
    /// One invoice line, used as the Items type by both M_SaleInvoice and M_DeliveryData.
    /// </summary>
    public class M_SaleInvoice_Item
    {
        public int MaterialId { get; set; }
        public int Qty { get; set; }
        public decimal Amount { get; set; }
        public int TaxId { get; set; }
        public decimal TaxAmount { get; set; }
        /// <summary>
        /// DiscountValue is read with DiscountType. Nothing here derives NetAmount from Amount,
        /// TaxAmount or the discount, so all of them hold whatever the sender sets.
        /// </summary>
        public decimal DiscountValue { get; set; }
        public string DiscountType { get; set; }
        public decimal NetAmount { get; set; }
        public string IsMachinery { get; set; }
        public string Material { get; set; }
        public int MaterialTypeId { get; set; }
    }

    public class M_SaleInvoice_Response
    {
        public int Id { get; set; }
        public string Code { get; set; }
    }
    /// <summary>
    /// A general status reply with a numeric status id, a message and a date kept as a string.
    /// </summary>
    public class DBResponse
    {
        public int StatusId { get; set; }
        public string Message { get; set; }
        public string Date { get; set; }
    }
}

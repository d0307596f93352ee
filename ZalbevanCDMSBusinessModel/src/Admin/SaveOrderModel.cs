/*
 * Holds a purchase order being saved. SaveOrderModel has the party, payment, addresses and totals,
 * and PoModelModel has one variant line, either in the PurchaseModels list or as the single
 * PurchaseModel. Both classes derive from BaseData and default GSTPercentage to 18. Nothing here
 * computes TotalPOValue, TaxAmount or TotalQuantity; the values are only carried.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class SaveOrderModel: BaseData
    {
        public int Id { get; set; }
        public int PONumber { get; set; }
        public int PartyTypeId { get; set; }
        public string PartyType { get; set; }
        public int PartyId { get; set; }
        public string PartyName { get; set; }
        public string PartyCode { get; set; }
        /// <summary>
        /// The order date is held twice, as a DateTime here and as text in PODate; nothing here
        /// keeps the two in sync.
        /// </summary>
        public DateTime PurchaseOrderDate { get; set; }
        public string PODate { get; set; }
        public int BankId { get; set; }
        public string BankName { get; set; }
        public int PaymentModeId { get; set; }
        public string PaymentMode { get; set; }
        public decimal TotalPOValue { get; set; }
        public decimal TaxAmount { get; set; }
        public int TotalQuantity { get; set; }

        /// <summary>
        /// Stays 18 when a caller or deserializer leaves it unset; an explicit 0 still replaces it.
        /// </summary>
        public int GSTPercentage { get; set; } = 18;

        public int TotalItems { get; set; }
        /// <summary>
        /// Not initialized, so it is null until assigned.
        /// </summary>
        public List<PoModelModel> PurchaseModels { get; set; }
        public PoModelModel PurchaseModel { get; set; }

        /// <summary>
        /// DataAnnotations validation rejects a BillTo that is null, empty, whitespace only or
        /// longer than 500 characters; ShipTo below follows the same rules.
        /// </summary>
        [Required(ErrorMessage = "Bill To address is required.")]
        [MaxLength(500)]
        public string BillTo { get; set; }

        [Required(ErrorMessage = "Ship To address is required.")]
        [MaxLength(500)]
        public string ShipTo { get; set; }
        public decimal PaidAmt { get;set;}
        public string RefNo { get; set; }
    }

    public class PoModelModel : BaseData
    {
        public int ModelId { get; set; }
        public int VariantId { get; set; }
        public string VariantCode { get; set; }
        public string VariantName { get; set; }
        public int ColorId { get; set; }
        public string Color { get; set; }
        public int Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal POValue { get; set; }
        public decimal TaxAmount { get; set; }
        public int FuelMappingId { get; set; }

        /// <summary>
        /// The same default of 18 as on the order, but set per line, so a line's percentage can
        /// differ from its order's.
        /// </summary>
        public int GSTPercentage { get; set; } = 18;

    }
}

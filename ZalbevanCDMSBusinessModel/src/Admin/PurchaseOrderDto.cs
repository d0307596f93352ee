/*
 * Models a purchase order: PurchaseOrderDto holds the party, date, payment and totals with a list
 * of PurchaseModelDto lines, each line carries variant, price, quantity, tax, colour and fuel
 * data, and ColorPriceDto lists the prices per colour for a line.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class PurchaseOrderDto
    {
        public int Id { get; set; }
        public string PartyType { get; set; }
        public int PartyTypeId { get; set; }
        public string PartyName { get; set; }
        public int PartyId { get; set; }
        public string PartyCode { get; set; }
        public DateTime PODate { get; set; }
        public int PaymentModeId { get; set; }
        public string PaymentMode { get; set; }
        /// <summary>
        /// Nullable, so an order may have no bank.
        /// </summary>
        public int? BankId { get; set; }
        public decimal PaidAmt { get; set; }
        public string RefNo { get; set; }
        public string BillTo { get; set; }
        public string ShipTo { get; set; }
        /// <summary>
        /// TotalPOValue and TaxAmount are stored as given; nothing here computes them from the
        /// lines.
        /// </summary>
        public decimal TotalPOValue { get; set; }
        public decimal TaxAmount { get; set; }
        /// <summary>
        /// Not initialised, so it is null until assigned.
        /// </summary>
        public List<PurchaseModelDto> PurchaseModels { get; set; }
    }
    public class PurchaseModelDto
    {
        public int Id { get; set; }
        public int VariantId { get; set; }
        public int ModelId { get; set; }
        public string VariantCode { get; set; }
        public string VariantName { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// Stored as given; no property here derives it from Price and Quantity.
        /// </summary>
        public decimal POValue { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TaxPercent { get; set; }
        public int? ColorId { get; set; }
        public string ImageUrl { get; set; }
        public int FuelMappingId { get; set; }
        /// <summary>
        /// The option lists sit beside the single FuelMappingId, FuelTypeId and ColorId values, and
        /// nothing here checks that a chosen id appears in its list.
        /// </summary>
        public List<VariantFuels> VariantFuels { get; set; }
        public int AvailableChassis { get; set; }
        public int FuelTypeId { get; set; }
        public string ColorName { get; set; }
        public string FuelTypeName { get; set; }
        public int DispatchedQty { get; set; }


        public List<ColorPriceDto> ColorPrices { get; set; }
    }
    /// <summary>
    /// Same shape as ColorPrices, declared as a separate type.
    /// </summary>
    public class ColorPriceDto
    {
        public int Id { get; set; }
        public string Colour { get; set; }
        public decimal Price { get; set; }
        public string VariantImage { get; set; }
    }
}

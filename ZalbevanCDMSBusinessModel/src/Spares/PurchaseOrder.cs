/*
 * Spares purchase order header with document fields, dates, status characters, vendor, branch and
 * warehouse ids, amounts and its order lines. The lines are held in PurchaseOrderLineList, which
 * starts as an empty list.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sales;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class PurchaseOrder : BaseData
    {
        public string OrderType { get; set; }
        public string DocId { get; set; }
        public string DocNo { get; set; }
        public string DocStatus { get; set; }
        public string DocAction { get; set; }
        /// <summary>
        /// Processed, IsApproved, IsDelivered, IsInvoiced and IsPrinted are single chars, not
        /// bools; an unset char defaults to the null character, so it matches no printable code.
        /// </summary>
        public char Processed { get; set; }
        public DateTime ProcessedOn { get; set; }
        public char IsApproved { get; set; }
        public char IsDelivered { get; set; }
        public char IsInvoiced { get; set; }
        public char IsPrinted { get; set; }

        /// <summary>
        /// DateOrdered is a string while the other dates are non-nullable DateTime values, and an
        /// unset DateTime defaults to DateTime.MinValue rather than null.
        /// </summary>
        public string DateOrdered { get; set; }
        public DateTime DatePromised { get; set; }
        public DateTime DateDelivered { get; set; }
        public DateTime DateInvoiced { get; set; }
        public DateTime DatePrinted { get; set; }
        public char IsDiscountPrinted { get; set; }
        public int TotalLines { get; set; }
        public int TotalQty { get; set; }
        public int TransportType { get; set; }
        /// <summary>
        /// GrandTotal, NetAmount, TaxAmt and TaxPercent are decimals, and nothing here computes one
        /// from the others.
        /// </summary>
        public decimal GrandTotal { get; set; }
        public int PriceListId { get; set; }

        /// <summary>
        /// IsTaxIncluded is another char flag, so it follows the same unset default as the flags
        /// above.
        /// </summary>
        public char IsTaxIncluded { get; set; }
        public int VendorId { get; set; }
        public string VendorName { get; set; }
        public string VendorCode { get; set; }
        public int VendorAddressId { get; set; }
        public int BranchId { get; set; }
        public int BranchAddressId { get; set; }
        public int WareHouseId { get; set; }
        public string OrderStatus { get; set; }
        public string OrderReference { get; set; }
        public string Remarks { get; set; }
        public string ChassisNo { get; set; }
        public string PlantCode { get; set; }
        public string SAPOrderNo { get; set; }
        public string TransportName { get; set; }
        public string PlantName { get; set; }

        public decimal NetAmount { get; set; }

        public decimal TaxAmt { get; set; }
        public decimal TaxPercent { get; set; }


        public int StatusMasterId { get; set; }
        public string BillTo { get; set; }
        public string ShipTo { get; set; }

        /// <summary>
        /// Typed as IList but initialized to a List, so Add works on a new instance.
        /// </summary>
        public IList<PurchaseOrderLine> PurchaseOrderLineList { get; set; } = new List<PurchaseOrderLine>();
    }
}

/*
 * Spare part record with supplier, group, quantity, price, tax, stock and bin details, plus nested
 * tax element lists and a list of alternate parts.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Part : BaseData
    {
        public string SupplierName { get; set; }
        public int SupplierId { get; set; }
        public string PartNumber { get; set; }
        public int GroupId { get; set; }        
        /// <summary>
        /// IntroDate, SalesDate, EffectDate and OldEffectDate are strings, not DateTime, so their
        /// format is whatever the producer writes and nothing here parses or checks it.
        /// </summary>
        public string IntroDate { get; set; } 
        public decimal MOQ { get; set; } 
        public int UOMId { get; set; } 
        public string SalesDate { get; set; }
        public decimal MSQ { get; set; } 
        public string isObsalute { get; set; } 
        public string isNonMoving { get; set; } 
        public string GSBCategory { get; set; } 
        public decimal NSP { get; set; } 
        public string EffectDate { get; set; }
        /// <summary>
        /// The price fields MRP, PSP, NSP and GNDP are decimals, keeping currency arithmetic free
        /// of binary floating-point rounding.
        /// </summary>
        public decimal MRP { get; set; } 
        public decimal PSP { get; set; } 
        public string OldEffectDate { get; set; }
        public decimal GNDP { get; set; } 
        public string SalesTaxId { get; set; } 
        public string PurchaseTaxId { get; set; } 
        public decimal TaxAmount { get; set; } 
        public string TaxName { get; set; } 
        public decimal RoqQty { get; set; } 
        public decimal RolQty { get; set; } 
        public decimal BfrQty { get; set; } 
        public decimal RationQty { get; set; } 
        public string BinLocation { get; set; } 
        public string BinCardNo { get; set; } 
        public string HsnCode { get; set; }
        public decimal MinStockQty { get; set; } 
        public decimal MaxStockQty { get; set; } 
        /// <summary>
        /// TaxElementList_1, TaxElementList_2 and AltPartList are not created by this class, so
        /// they stay null until assigned and readers must check before iterating.
        /// </summary>
        public IList<TaxElement> TaxElementList_1 { get; set; }
        public IList<TaxElement> TaxElementList_2 { get; set; }
        /// <summary>
        /// AltPartList nests Part inside Part, letting one part carry its alternates as full
        /// records, which may in turn carry their own lists.
        /// </summary>
        public IList<Part> AltPartList { get; set; }
        /// <summary>
        /// CanEdit and CanDelete are ints rather than bools, so the values a caller tests for come
        /// from whatever fills them.
        /// </summary>
        public int CanEdit { get; set; }
        public int CanDelete { get; set; }
        /// <summary>
        /// CGST, SGST and IGST are strings here, unlike the nullable decimals of the same names on
        /// Material, so moving values between the two needs parsing.
        /// </summary>
        public string CGST { get; set; }
        public string SGST { get; set; }
        public string IGST { get; set; }
        public int IsHoursPreventPart { get; set; }   
        public string DealerCode { get; set; }

    }
}

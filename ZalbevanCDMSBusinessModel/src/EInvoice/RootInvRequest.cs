/*
 * Builds the e-invoice request for one invoice from nested parts: transaction details, document,
 * seller, buyer, value totals and item lines. Each nested object and the item list is created with
 * the root, so a caller can set fields like DocDtls.No directly without creating parents first.
 * E-way bill and additional document details are plain strings here.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.EInvoice
{
    /// <summary>
    /// The e-invoice (IRN) request of one invoice: transaction, document, seller, buyer, values
    /// and item lines.
    /// </summary>
    public class RootInvRequest
    {
        public string Version { get; set; }
        /// <summary>
        /// Every nested part starts as a fresh instance, so none of them is null on a newly built
        /// request.
        /// </summary>
        public TranDtls TranDtls { get; set; } = new TranDtls();
        public DocDtls DocDtls { get; set; } = new DocDtls();
        public SellerDtls SellerDtls { get; set; } = new SellerDtls();
        public BuyerDtls BuyerDtls { get; set; } = new BuyerDtls();
        public ValDtls ValDtls { get; set; } = new ValDtls();
        /// <summary>
        /// EwbDtls and AddlDocDtls are strings, not structured objects like the other parts.
        /// </summary>
        public string EwbDtls { get; set; }
        public string AddlDocDtls { get; set; }
        /// <summary>
        /// Starts empty. Lines are added one by one, and each carries its own tax amounts.
        /// </summary>
        public List<ItemList> ItemList { get; set; } = new List<ItemList>();
    }

    /// <summary>
    /// The document type, number and date. The date is text, so its format is whatever the caller
    /// writes.
    /// </summary>
    public class DocDtls
    {
        public string Typ { get; set; }
        public string No { get; set; }
        public string Dt { get; set; }
    }

    /// <summary>
    /// Seller party: GSTIN, legal and trade names, two address lines, location, pin, state code and
    /// contact details.
    /// </summary>
    public class SellerDtls
    {
        public string Gstin { get; set; }
        public string LglNm { get; set; }
        public string TrdNm { get; set; }
        public string Addr1 { get; set; }
        public string Addr2 { get; set; }
        public string Loc { get; set; }
        /// <summary>
        /// Pin is an int, so it must be all digits and any leading zero is not kept.
        /// </summary>
        public int Pin { get; set; }
        public string Stcd { get; set; }
        public string Ph { get; set; }
        public string Em { get; set; }
    }

    /// <summary>
    /// Buyer party. Its fields mirror the seller's, plus Pos, which is held as a string.
    /// </summary>
    public class BuyerDtls
    {
        public string Gstin { get; set; }
        public string LglNm { get; set; }
        public string TrdNm { get; set; }
        public string Pos { get; set; }
        public string Addr1 { get; set; }
        public string Addr2 { get; set; }
        public string Loc { get; set; }
        /// <summary>
        /// Like the seller's, the buyer pin is an int, while Stcd stays a string.
        /// </summary>
        public int Pin { get; set; }
        public string Stcd { get; set; }
        public string Ph { get; set; }
        public string Em { get; set; }
    }

    /// <summary>
    /// Invoice-level totals as doubles. Nothing here sums them from the item lines, so they are
    /// sent exactly as set.
    /// </summary>
    public class ValDtls
    {
        public double AssVal { get; set; }
        public double CgstVal { get; set; }
        public double SgstVal { get; set; }
        public double IgstVal { get; set; }
        public double CesVal { get; set; }
        public double StCesVal { get; set; }
        public double Discount { get; set; }
        public double OthChrg { get; set; }
        public double RndOffAmt { get; set; }
        /// <summary>
        /// TotInvVal is stored, not computed from AssVal, the tax values, Discount, OthChrg and
        /// RndOffAmt.
        /// </summary>
        public double TotInvVal { get; set; }
        public double TotInvValFc { get; set; }
    }
}

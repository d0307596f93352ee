/*
 * Shapes the data for a tractor goods-receipt document. One header object carries dealer,
 * document, transport, amount, total and terms fields, and it holds a list of line items. Each
 * item has its identity numbers, pricing, and per-tax rates and amounts. Both classes are property
 * bags with no logic, so the code that fills them sets every value, including whether the header
 * totals agree with the items. Dates and times are kept as strings and money as decimal.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// Header of one receipt. ReceiveCategory and PDFName sit outside the labelled groups, and
    /// nothing here fills or checks them.
    /// </summary>
    public class M_Tractor_Receive_Details
    {
        public string ReceiveCategory { get; set; }
        public string PDFName { get; set; }

        
        /// <summary>
        /// Task No 30_Add_Detailers
        /// Getting dealer details from GRN
        /// </summary>

        // =========================
        // DEALER INFO
        // =========================
        public string DealerName { get; set; }
        public string DealerCode { get; set; }
        public string DealerLocation { get; set; }
        public string DealerAddress { get; set; }
        public string DealerGST { get; set; }
        public string DealerPincode { get; set; }
        public string DealerPhoneNo { get; set; }
        public string DealerEmail { get; set; }

        // =========================
        // DOCUMENT INFO
        // =========================
        public string GRNNo { get; set; }
        /// <summary>
        /// GRNDate is a string, so its format is set by whoever writes it and is not parsed or
        /// validated here.
        /// </summary>
        public string GRNDate { get; set; }
        public string GRNType { get; set; }
        public string GRNSubType { get; set; }
        public string PONo { get; set; }

        // =========================
        // TRANSPORT DETAILS
        // =========================
        public string FromLoction { get; set; }
        public string GSTINNo { get; set; }
        public string ReceiveLocation { get; set; }
        public string ReceiveAddress { get; set; }

        // =========================
        // AMOUNT
        // =========================
        public decimal PurchaseCost { get; set; }
        public decimal GrandTotal { get; set; }
        public decimal RoundOff { get; set; }

        // =========================
        // TOTAL SUMMARY (Add Detailers)
        // =========================
        public int Tot_Qty { get; set; }
        /// <summary>
        /// These totals match the per-item Qty, SellPrice, Taxable and tax amount fields by name
        /// but are separate stored values; nothing here sums the items into them.
        /// </summary>
        public decimal Tot_SellPrice { get; set; }
        public decimal Tot_Taxable { get; set; }
        public decimal Tot_CGST { get; set; }
        public decimal Tot_SGST { get; set; }
        public decimal Tot_IGST { get; set; }
        public decimal Tot_Total { get; set; }

        // =========================
        // Terms and Conditions            
        // =========================
        public string CreatedBy { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string TNC { get; set; }
        
        /// <summary>
        /// Items starts as an empty list, so a new object can be read or added to at once. The
        /// setter can still replace it with null.
        /// </summary>
        public List<M_Tractor_Receive_Item> Items { get; set; } = new List<M_Tractor_Receive_Item>();
    }

    /// <summary>
    /// One line of a receipt, numbered by SrNo, carrying identification of the unit plus its
    /// quantity, price and tax breakdown.
    /// </summary>
    public class M_Tractor_Receive_Item
    {
        public int SrNo { get; set; }
        public string Model { get; set; }
        public string Material { get; set; }
        public string HSN { get; set; }

        // =========================
        // Task No 30_Add_Detailer
        // Chassis SrNo, EngineNo
        // =========================
        public string ChasisNo { get; set; }
        public string SerialNo { get; set; }
        public string EngineNo { get; set; }

        // =========================
        // Add Detailer
        // =========================
        public int Qty { get; set; }
        public decimal SellPrice { get; set; }
        public decimal Discount { get; set; }
        public decimal Taxable { get; set; }

        /// <summary>
        /// Each tax has a rate and an amount stored side by side. The class does not derive one
        /// from the other, so changing a rate leaves its amount as it was.
        /// </summary>
        public decimal CGSTRate { get; set; }
        public decimal SGSTRate { get; set; }
        public decimal IGSTRate { get; set; }
        public decimal CGSTAmount { get; set; }
        public decimal SGSTAmount { get; set; }
        public decimal IGSTAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal NetAmount { get; set; }
        
    }
}

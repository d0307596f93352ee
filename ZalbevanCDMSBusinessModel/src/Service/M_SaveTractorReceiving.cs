/*
 * Request for recording receipt of a tractor by chassis number. It carries the GRN category, date
 * and transport details, the destination branch, purchase and tax amounts, and a transfer id.
 * GRNDate is a DateTime, not a string. TotalAmount is stored as given rather than computed from
 * PurchaseAmount and TaxAmount.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_SaveTractorReceiving:M_BaseData
    {
        public string ChasisNo { get; set; }
        public int GRNCategoryId { get; set; }
        public string GRNCategoryCode { get; set; }
        public DateTime GRNDate { get; set; }
        public string TransportGRNNo { get; set; }
        public int TransportId { get; set; }
        public string TransportRegNo { get; set; }
        public string Address { get; set; }
        public int ToBranchId { get; set; }
        public decimal PurchaseAmount { get; set; }
        public int TaxId { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public int transferID { get; set; }
    }
}

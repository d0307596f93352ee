/*
 * Three-level purchase order receiving tree: an order holds its dispatches, and each dispatch
 * holds the chassis it carries. Child lists start empty, so an order with no dispatches or a
 * dispatch with no chassis iterates without null checks.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_PurchaseOrderRecieving
    {
        public int POId { get; set; }
        public string PONumber { get; set; }
        public string OrderStatus { get; set; }
        public decimal Amount { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TaxPercentage { get; set; }

        public List<Dispatch> Dispatches { get; set; } = new List<Dispatch>();
    }

    public class Dispatch
    {
        public int DispatchId { get; set; }
        /// <summary>
        /// POId and DispatchId repeat the parent's id on each child, so they must match the
        /// containing object to stay consistent.
        /// </summary>
        public int POId { get; set; }
        public string DispatchDate { get; set; }
        public string DispatchStatus { get; set; }
        public string Transporter { get; set; }
        public string ReceivingStatus { get; set; }

        public List<Chassis> ChassisList { get; set; } = new List<Chassis>();
    }

    public class Chassis
    {
        public int DispatchId { get; set; }
        public string ChassisNumber { get; set; }
        public string EngineNumber { get; set; }
        public string Colour { get; set; }
        public string Variant { get; set; }
    }
}

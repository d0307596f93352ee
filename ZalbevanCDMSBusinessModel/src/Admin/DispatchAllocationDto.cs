/*
 * Describes tractor dispatch: DispatchAllocationDto ties an allocation to
 * TrnPurchaseOrderTractorId with variant, colour, quantity and job cards, DispatchTransportDto
 * records carrier, vehicle, driver and LR details, and DispatchOrderDto summarises a dispatched
 * order for listing.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class DispatchAllocationDto
    {
        public int TrnPurchaseOrderTractorId { get; set; }
        /// <summary>
        /// Variant, colour and quantity are nullable, so an allocation can omit them;
        /// IsFullDispatch is a separate flag.
        /// </summary>
        public int? VariantId { get; set; }
        public int? ColorId { get; set; }
        public int? Quantity { get; set; }
        public bool IsFullDispatch { get; set; }
        /// <summary>
        /// Starts as an empty list, so job card entries can be added directly.
        /// </summary>
        public List<DispatchJcDto> JcList { get; set; } = new List<DispatchJcDto>();
    }

    public class DispatchTransportDto
    {
        public int? CarrierId { get; set; }
        public string TransportName { get; set; }
        public string VehicleNumber { get; set; }
        public string DriverName { get; set; }
        public string DriverMobile { get; set; }
        public string LrNo { get; set; }
        /// <summary>
        /// LrDate and the order dates below are strings, so parsing rests with the consumer.
        /// </summary>
        public string LrDate { get; set; }
        public int? VehicleCount { get; set; }
        public string Remarks { get; set; }
    }

    public class DispatchJcDto
    {
        public string JcNo { get; set; }
        public string ChassisNo { get; set; }
        public string EngineNo { get; set; }
        public string Status { get; set; }
    }

    public class DispatchOrderDto
    {
        public int Id { get; set; }
        public string PONumber { get; set; }
        public string OrderDate { get; set; }
        public string DispatchDate { get; set; }
        public string ExpectedDeliveryDate { get; set; }
        public string TransportName { get; set; }
        public string GoodsDescription { get; set; }
        public string Status { get; set; }
        public string BranchName { get; set; }
    }
}

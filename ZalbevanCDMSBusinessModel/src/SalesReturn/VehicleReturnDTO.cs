/*
 * One vehicle return tied to an inward record: model and material, return date and status, reason
 * name and description, Remarks and RemarkByHO, condition, and the user and dealer.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.SalesReturn
{
    public class VehicleReturnDTO
    {
        public int VehicleReturnId { get; set; }
        public int TrnInwardId { get; set; }
        public string ModelName { get; set; }
        public string MaterialName { get; set; }
        public DateTime ReturnDate { get; set; }
        public string Status { get; set; }
        public string ReasonName { get; set; }
        public string ReasonDescription { get; set; }
        public string Remarks { get; set; }
        public string RemarkByHO { get; set; }
        public string Condition { get; set; }
        public int UserId { get; set; }
        public int DealerId { get; set; }
        public string DealerName { get; set; }
    }
}

/*
 * Request to return vehicles from one invoice, naming the customer, sales person and reason, with
 * the chosen vehicle, accessory and colour ids.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_VehicleReturnRequest : M_BaseData
    {
        public int InvoiceId { get; set; }
        public int CustomerId { get; set; }
        public int SalesPersonId { get; set; }
        public int ReturnReasonId { get; set; }
        /// <summary>
        /// Lists start empty, so an untouched request selects nothing rather than null.
        /// </summary>
        public List<int> SelectedVehicleIds { get; set; } = new List<int>();
        public List<int> SelectedAccessoryIds { get; set; } = new List<int>();
        public List<int> SelectedColorIds { get; set; } = new List<int>();
    }
}

/*
 * Gathers what a return email needs: the invoice number, reason, customer and sales person, plus
 * vehicle and accessory rows. The lists start empty, so an email built from a fresh instance lists
 * no items.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_ReturnDetailsForEmail
    {
        public string InvoiceNo { get; set; }
        public string ReturnReason { get; set; }
        public string CustomerName { get; set; }
        public string CustomerMobile { get; set; }
        public string CustomerCode { get; set; }
        public string SalesPerson { get; set; }
        public List<M_VehicleDetailForEmail> VehicleDetails { get; set; } = new List<M_VehicleDetailForEmail>();
        public List<M_AccessoryDetailForEmail> AccessoriesDetails { get; set; } = new List<M_AccessoryDetailForEmail>();
    }
}

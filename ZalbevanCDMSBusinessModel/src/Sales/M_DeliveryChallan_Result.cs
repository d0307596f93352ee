/*
 * Collects what a delivery challan result returns: outcome codes and a Message, delivery and
 * customer data, tractor and machinery identifiers, accessories, a push message, warranty and WRC
 * PDF details, and the consent fields.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_DeliveryChallan_Result
    {
        /// <summary>
        /// SyncId, Result and Status all default to 0, so an unset result cannot be told apart from
        /// one explicitly set to 0.
        /// </summary>
        public long SyncId { get; set; }
        public int Result { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }
        public string DeliveryNo { get; set; }
        public string DeliveryDate { get; set; }
        public string CustomerName { get; set; }
        public string CustomerContactNo { get; set; }
        public string CustomerAddress { get; set; }
        public string ModelNumber { get; set; }
        public string TractorColor { get; set; }
        public string TractorChasisNo { get; set; }
        public string TractorEngineNo { get; set; }
        public string AadharNumber { get; set; }
        public string Amount { get; set; }
        public string MachineryModelNumber { get; set; }
        public string MachineryColor { get; set; }
        public string MachineryChasisNo { get; set; }
        public string MachineryEngineNo { get; set; }
        public string vin { get; set; }
        /// <summary>
        /// Accesories and PushMessage are created with each instance, so they are non-null by
        /// default. Warranty and GetWRCPDF are not initialized and stay null until assigned.
        /// </summary>
        public List<M_SalesOrderAccessory> Accesories { get; set; } = new List<M_SalesOrderAccessory>();
        public M_PushMessage PushMessage { get; set; } = new M_PushMessage();
        public int PreEnqueryId { get; set; }
        public int dealer_id { get; set; }
        public int model_id { get; set; }
        public WarrantyDetails Warranty { get; set; }
        public M_GetWRCPDF GetWRCPDF { get; set; }
        public string Is_Consent { get; set; }
        public string Consent_Image { get; set; }
    }
}

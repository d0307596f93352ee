/*
 * Holds one institutional acknowledgement row as strings. It pairs a billing document with a
 * serial and material number, customer details, a billing date and an ack date. Status is free
 * text, not an enum.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class Institutional_Ack
    {
        public string CustomerNumber { get; set; }
        public string Name1 { get; set; }
        public string BillingDocument { get; set; }
        public string SerialNumber { get; set; }
        public string MaterialNumber { get; set; }
        public string SalesDistrict { get; set; }
        public string Region { get; set; }
        public string Description { get; set; }
        public string District { get; set; }
        public string Telephone { get; set; }
        public string BillingDate { get; set; }
        public string AckDate { get; set; }
        public string Status { get; set; }
    }
}

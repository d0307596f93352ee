/*
 * Describes one enquiry row for invoice lookup, linking EnquiryNumber with ChassisNo,
 * InvoiceNumber and ModelName. Id and Date are strings, not numbers or dates.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class EnquirySearchItemForInvoice
    {
        public string Id { get; set; }
        public string EnquiryNumber { get; set; }
        public string CustomerName { get; set; }
        public string Mobile { get; set; }
        public string Date { get; set; }
        public string ChassisNo { get; set; }
        public string InvoiceNumber { get; set; }
        public string ModelName { get; set; }
    }
}

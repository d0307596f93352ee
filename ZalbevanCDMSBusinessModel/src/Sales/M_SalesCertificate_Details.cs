/*
 * Flat set of strings filled in for a sale certificate: a dealer block, the invoice number and
 * date, customer and hypothecation details, then the vehicle's registration particulars such as
 * chassis, engine, axles and weights. Every member is a string that defaults to null, so figures
 * like cylinders or weights are carried as text and are never checked or converted by this class.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_SalesCertificate_Details
    {
        public string PDFName { get; set; }
        public string DealerName { get; set; }
        public string DealerDescription { get; set; }
        public string DealerGST { get; set; }
        public string DealerAddress { get; set; }
        public string DealerLocation { get; set; }
        public string DealerPincode { get; set; }
        public string DealerPhoneNo { get; set; }
        public string DealerEmail { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string CustomerPhoneNo { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerDistrict { get; set; }
        public string CustomerTehsil { get; set; }
        public string CustomerVillage { get; set; }
        public string CustomerTemp { get; set; }
        public string HypothecatedTo { get; set; }
        public string Location { get; set; }
        public string VehicleClass { get; set; }
        public string MakeName { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string MaterialDescription { get; set; }
        public string HPCubicCapacity { get; set; }
        public string FuelUsed { get; set; }
        public string Cylinders { get; set; }
        /// <summary>
        /// Year and Month are separate strings; nothing here ties them into a date or checks their
        /// range.
        /// </summary>
        public string Year { get; set; }
        public string Month { get; set; }
        public string SeatCapacity { get; set; }
        public string UnladenWeight { get; set; }
        public string FrontAxle { get; set; }
        public string RearAxle { get; set; }
        public string OtherAxle { get; set; }
        public string TandemAxle { get; set; }
        public string BodyColor { get; set; }
        public string GrossWeight { get; set; }
        public string BodyType { get; set; }
        /// <summary>
        /// Date and Time are also free text, kept apart from InvoiceDate.
        /// </summary>
        public string Date { get; set; }
        public string Time { get; set; }
        public string CreatedBy { get; set; }
    }
}

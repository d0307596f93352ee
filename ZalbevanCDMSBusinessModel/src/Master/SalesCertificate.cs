/*
 * Vehicle certificate details for a model: seat capacity, weights, cylinders, body, fuel, class
 * and axle descriptions.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class SalesCertificate : BaseData  
    {
        public int ModelId { get; set; }
        public string ModelCode { get; set; }
        public string ModelName { get; set; }
        /// <summary>
        /// SeatCapacity, UnladenWeight, Cylinders and GrossWeight are whole numbers, while
        /// CubicCapacity is text, so it may hold units or a format that the int fields cannot.
        /// </summary>
        public int SeatCapacity { get; set; }
        public string CubicCapacity { get; set; }
        public int UnladenWeight { get; set; }
        public int Cylinders { get; set; }
        public string BodyColorCode { get; set; }
        public string FuelUsed { get; set; }
        public int GrossWeight { get; set; }
        public string BodyType { get; set; }
        public string VehicleClass { get; set; }
        /// <summary>
        /// The axle fields are all free text, so nothing here checks their format or content.
        /// </summary>
        public string FrontAxle { get; set; }
        public string RareAxle { get; set; }
        public string OtherAxle { get; set; }
        public string TandemAxle { get; set; }
    }
}

/*
 * Every member is a string, including GRNDate and DCDate, so the dates and the Status value pass
 * through in whatever form the source gives and are not checked here.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// One tractor in the quick stock view, with its receipt, delivery and customer details.
    /// </summary>
    public class M_Tractor_Quick_Stock
    {
        public string GRNNo { get; set; }
        public string GRNDate { get; set; }
        public string ModelName { get; set; }
        public string MaterialCode { get; set; }
        public string MaterialDesc { get; set; }
        public string ModelImage { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string Color { get; set; }
        public string Branch { get; set; }
        /// <summary>
        /// DCNo and the fields after it default to null; nothing here requires them to be set for a
        /// stock entry.
        /// </summary>
        public string DCNo { get; set; }
        public string DCDate { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string MobileNo { get; set; }
        public string District { get; set; }
        public string Village { get; set; }
        public string Status { get; set; }
    }
}

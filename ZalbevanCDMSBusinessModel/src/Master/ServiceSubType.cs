/*
 * Service sub type under a service type, limited to an hour range and optionally a model, with job
 * code and name text.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class ServiceSubType : BaseData  
    {
        public int ServiceTypeId { get; set; }
        /// <summary>
        /// FromHours, ToHours and ModelId are nullable, so either end of the hour range, or the
        /// model, may be left unset.
        /// </summary>
        public int? FromHours { get; set; }
        public int? ToHours { get; set; }
        public int? ModelId { get; set; }
        public string JobCode { get; set; } 
        public string ServiceTypeName { get; set; } 
        public string JobTypeName { get; set; } 
        public string Model { get; set; } 
    }
}

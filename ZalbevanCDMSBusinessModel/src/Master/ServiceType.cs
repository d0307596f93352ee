/*
 * Service type linked to a job type by id, with job code and name text.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class ServiceType : BaseData  
    {
        public int JobTypeId { get; set; }
        public string JobCode { get; set; }
        public string JobName { get; set; }
    }
}

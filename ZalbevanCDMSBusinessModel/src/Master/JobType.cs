
/*
 * Job type on BaseData with a SystemCode string and an integer YearId.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class JobType : BaseData
    {
        public string SystemCode { get; set; }
        public int YearId { get; set; }
       
    }
}

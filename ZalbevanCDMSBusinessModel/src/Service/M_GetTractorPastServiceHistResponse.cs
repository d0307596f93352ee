/*
 * Holds one row of a tractor's past services: service id, type, date as a string, and hours.
 */
namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_GetTractorPastServiceHistResponse
    {
        public  int ServiceId { get; set; }
        public  string ServiceType { get; set; }
        public  string DateOfService { get; set; }
        public int Hours { get; set; }
    }
}

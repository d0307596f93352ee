/*
 * Links an employee to a village and its tehsil by id, with the matching names as text.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class VillageSalesmanRelation : BaseData
    {
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public int VillageId { get; set; }
        public string VillageName { get; set; }
        public int TehsilId { get; set; }
        public string TehsilName { get; set; }
    }

  
}

/*
 * Designation record on BaseData adding a department id and name, AdmReferenceListId and a code.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Designation : BaseData
    {
        public int DepartmentId { get; set; }
        public string DepartmentName { get; set; }
        public int AdmReferenceListId { get; set; }
        public string Code { get; set; }
    }
}

/*
 * Implement record with image name, model group id and implement group name text.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Implement : BaseData
    {
        public string ImageName { get; set; }
        public int ModelGroupId { get; set; }
        public string ImplementGroupName { get; set; }
    }
}

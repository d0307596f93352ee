/*
 * General master record adding a string GenId beside the inherited int Id.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class GeneralMaster : BaseData
    {
        public string GenId { get; set; }
    }
}

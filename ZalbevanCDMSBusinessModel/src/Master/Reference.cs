/*
 * Reference record adding one string field, Addable, to BaseData.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Reference : BaseData
    {
        public string Addable { get; set; }
    }
}

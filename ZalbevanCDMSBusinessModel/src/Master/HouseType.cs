/*
 * House type record adding one string field, Combo1, to BaseData.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class HouseType : BaseData  
    {
        public string Combo1 { get; set; }
    }
}

/*
 * Attribute value under a material type attribute, with a char IsCompetitor flag.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class MaterialTypeAttributeValue : BaseData  
    {
        public int MaterialTypeAttributeId { get; set; }
        public char IsCompetitor { get; set; }
    }
}

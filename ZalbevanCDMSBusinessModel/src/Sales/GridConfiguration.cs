/*
 * Describes one grid column; a new instance has IsVisible false and DisplayOrder 0.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class GridConfiguration
    {
        public string AttributeName { get; set; }
        public string DisplayName { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsVisible { get; set; }
    }
}

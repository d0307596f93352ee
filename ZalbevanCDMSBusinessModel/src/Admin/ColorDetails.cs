/*
 * Extends BaseData with a decimal price and an image string that starts null.
 */
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class ColorDetails: BaseData
    {
        public decimal Price { get; set; } = default!;
        public string Image { get; set; } = null!;
    }
}

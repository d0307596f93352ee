/*
 * Lookup header carrying ControlType text and the string flags IsAddable and IsDisplay.
 */
using System.Linq;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class Lookup : BaseData
    {
        public string ControlType { get; set; }
        public string IsAddable { get; set; }
        public string IsDisplay { get; set; }
    }
}

/*
 * Groups WinLooseReason entries under a Combo1 value; the constructor makes Details start empty,
 * not null.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class WinLooseReasonGroup : BaseData
    {
        public string Combo1 { get; set; }
        public List<WinLooseReason> Details { get; set; }

        public WinLooseReasonGroup()
        {
            this.Details = new List<WinLooseReason>();
        }
    }
}

/*
 * Extends BaseData with a report's id and name, header and footer text, and a one-char Type.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class ReportHeaderFooter : BaseData
    {
        public int ReportId { get; set; }
        public string HeaderText { get; set; }
        public string FooterText { get; set; }
        public char Type { get; set; }
        public string ReportName { get; set; }
    }
}

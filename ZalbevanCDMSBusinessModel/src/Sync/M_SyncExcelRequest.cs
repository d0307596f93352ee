using System;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    /// <summary>
    /// Lead export request over a date range; IsExportExcel above 0 asks for the Excel file.
    /// </summary>
    public class M_SyncExcelRequest : M_BaseData
    {
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public int IsExportExcel { get; set; }
    }
}

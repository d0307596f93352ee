/*
 * Financial year with StartDate and EndDate; nothing here checks their order.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class FinancialYear : BaseData
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}

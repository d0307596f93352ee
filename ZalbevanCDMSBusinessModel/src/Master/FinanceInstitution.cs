/*
 * Finance institution record carrying the id of a finance mode.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class FinanceInstitution : BaseData    {
        public int FinanceModeId { get; set; }
    }
}

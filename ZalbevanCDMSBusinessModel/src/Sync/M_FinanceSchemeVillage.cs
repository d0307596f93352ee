/*
 * Pairs a finance scheme id with a village id, plus a string active flag.
 */
namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_FinanceSchemeVillage
    {
        public int Id { get; set; }
        public int FinanceSchemeId { get; set; }
        public int VillageId { get; set; }
        public string IsActive { get; set; }
    }
}

/*
 * Ties a financial scheme id and name to a village id, with the village and location codes as
 * text.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class FinanceSchemeVillage : BaseData
    {
        public int FinancialSchemeId { get; set; }
        public string SchemeName { get; set; }
        public int VillageId { get; set; }
        public string VillageCode { get; set; }
        public string LocationCode { get; set; }
    }
}

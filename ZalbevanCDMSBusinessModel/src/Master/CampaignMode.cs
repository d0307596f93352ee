/*
 * Campaign mode linked to its campaign category through CampaignCategoryId.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class CampaignMode : BaseData
    {
        public int CampaignCategoryId { get; set; }    
    }
}

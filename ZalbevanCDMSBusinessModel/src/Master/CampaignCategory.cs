/*
 * Campaign category linked to a campaign type by id, with group name text.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class CampaignCategory : BaseData
    {
        public int CampaignTypeId { get; set; }    
        public string GroupName { get;  set; }
    }
}

/*
 * Holds one configuration record: an id, a company name, and image source paths for the background
 * and favicon.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class AdmConfiguration
    {
        public int Id { get; set; }

        public string CompanyName { get; set; }
        public string BackgroundImgSrc { get; set; }
        public string FavIconSrc { get; set; }
    }
}

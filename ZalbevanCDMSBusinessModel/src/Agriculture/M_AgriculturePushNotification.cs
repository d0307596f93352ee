/*
 * Carries one push notification: title, description, image, creation text, link, numeric type,
 * dealer code and a free-form Details payload.
 */
using System.Web.Mvc;

namespace Zalbevan.CDMS.BusinessModel.Agriculture
{
    public class M_AgriculturePushNotification
    {
        public int Id { get; set; }

        public string Title { get; set; }

        [AllowHtml]
        public string Description { get; set; }

        public string ImageName { get; set; }

        public string CreatedOn { get; set; }
        public string UrlLink { get; set; }

        public int Type { get; set; }

        /// <summary>
        /// Typed as object, so any payload fits; readers must know its runtime type.
        /// </summary>
        public object Details { get; set; }

        public string DealerCode { get; set; }
    }
}

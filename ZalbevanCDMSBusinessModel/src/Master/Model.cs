/*
 * Extends BaseData with a model's manufacturer, horse power, brand and group, material type and
 * colour. It adds an image, loyalty points, a competitor flag, warranty limits, BS level and
 * platform. It also carries a SelectList of platforms for an MVC view.
 */
using System.Web.Mvc;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    /// <summary>
    /// Class for Model property
    /// </summary>
    public class Model : BaseData
    {
        public int ManufacturerId { get; set; }

        /// <summary>
        ///  A reference to Horse Power class   
        /// </summary>
        public int HpId { get; set; }

        /// <summary>
        ///  A reference to Brand class   
        /// </summary>
        public int? BrandId { get; set; }

        /// <summary>
        /// Nullable like BrandId and PlatformId, so it may be unset; HpId and ManufacturerId are
        /// not.
        /// </summary>
        public int? ModelGroupId { get; set; }

        public int MaterialTypeId { get; set; }
        public string Colour { get; set; }

        public string ImageName { get; set; }
        /// <summary>
        /// The image can be held both by name and as raw bytes.
        /// </summary>
        public byte[] ModelImage { get; set; }

        public int LoyalPoints { get; set; }
        public int RbLoyalPoints { get; set; }
        public string MaterialTypeName { get; set; }
        public bool IsCompetitor { get; set; }
        public int WarrantyMonths { get; set; }
        public int WarrantyHours { get; set; }

        public int BSLevelId { get; set; }
        public string BSLevelName { get; set; }
        public int? PlatformId { get; set; }
        public string PlatformName { get; set; }
        /// <summary>
        /// A System.Web.Mvc SelectList, which ties this type to ASP.NET MVC.
        /// </summary>
        public SelectList PlatformList { get; set; }

        

    }
}

/*
 * Extends BaseData with an agriculture news entry: description, image, creation text, language and
 * category ids, an active flag and image markup.
 */
using System.Web.Mvc;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Agriculture
{
    public class M_Agriculture : BaseData
    {
        /// <summary>
        /// AllowHtml lets MVC model binding accept markup in this field instead of failing request
        /// validation.
        /// </summary>
        [AllowHtml]
        public string NewsDescription { get; set; }

        public string ImageName { get; set; }

        public string CreatedOn { get; set; }

        public int LanguageId { get; set; }
        public int CategoryId { get; set; }
        public bool _IsActive { get; set; }
        [AllowHtml]
        public string ImageHtml { get; set; }
    }
}

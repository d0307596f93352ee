/*
 * Carries one company's settings as plain properties: image paths for branding, the application
 * name, helpdesk and contact details, a deactivation day count and ERP settings. Only the contact
 * email is validated.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel
{
    public class ConfigurationViewModel
    {
        public int CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string BackgroundImgSrc { get; set; }
        public string LogoSrc { get; set; }
        public string FavIconSrc { get; set; }
        public string AppName { get; set; }

        public string LoginFrontImage { get; set; }

        public string ProductType { get; set; }

        public string Module { get; set; }

        public string UniqueIdentifier { get; set; }

        public string HelpdeskNumber { get; set; }

        /// <summary>
        /// The check runs only during model validation, and a null value passes, so the email stays
        /// optional.
        /// </summary>
        [EmailAddress(ErrorMessage = "Enter a valid email address.")]
        public string OEMEmail { get; set; }

        /// <summary>
        /// DeactivationDays is an int, so an unset value reads as 0, not null.
        /// </summary>
        public int DeactivationDays { get; set; }
        public string CompanyCode { get; set; }    
        public string IsERP { get; set; }
        public string ERPName { get; set; }
    }

}

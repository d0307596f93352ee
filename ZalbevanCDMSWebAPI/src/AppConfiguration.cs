/*
 * Process-wide static settings, filled by ConfigurationLoader.LoadAppConfiguration in this
 * namespace; the four image paths arrive already prefixed with the BaseUrl app setting.
 */
using System.Web;

namespace Zalbevan.CDMS.WebAPI
{
    public class AppConfiguration
    {
        public static string CompanyName;
        public static string LogoSrc;
        public static string AppName;
        public static string BackgroundImgSrc;
        public static string FavIconSrc;
        public static string LoginFrontImage;
        public static string ProductType;
        public static string Module;
        public static string UniqueIdentifier;

    }
}

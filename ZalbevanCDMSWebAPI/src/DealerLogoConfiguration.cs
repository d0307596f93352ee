/*
 * Static dealer logo URL, set by ConfigurationLoader.LoadDealerLogo and shared process-wide.
 */
using System.Web;

namespace Zalbevan.CDMS.WebAPI
{
    public class DealerLogoConfiguration
    {
        public static string DealerLogoSrc;
    }
}

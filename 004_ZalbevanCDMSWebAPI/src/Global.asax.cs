using System.Web;
using System.Web.Http;

namespace Zalbevan.CDMS.WebAPI
{
    /// <summary>
    /// Startup entry point for the ASP.NET application.
    /// </summary>
    public class WebApiApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            // Configure runs the registration and then calls EnsureInitialized on the global
            // configuration.
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }
    }
}

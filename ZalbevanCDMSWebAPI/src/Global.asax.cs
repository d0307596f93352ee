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
            // Logging as configured in the log4net section of Web.config.
            log4net.Config.XmlConfigurator.Configure();
            // Configure runs the registration and then calls EnsureInitialized on the global
            // configuration.
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }
    }
}

using System.Web.Http;
using Zalbevan.CDMS.Repository.Implementations.Sync;
using Zalbevan.CDMS.Service.Sync;
using System.Web.Http.Cors;

namespace Zalbevan.CDMS.WebAPI
{
    public static class WebApiConfig
    {
        /// <summary>
        /// Called once by GlobalConfiguration.Configure during application start.
        /// </summary>
        public static void Register(HttpConfiguration config)
        {
            // Allows any origin, header and method on every controller.
            var cors = new EnableCorsAttribute("*", "*", "*");
            // Call the enable-cors method in an static/global method
            config.EnableCors(cors);
            // Must run before requests arrive so controllers can get their services from the
            // container.
            UnityConfig.RegisterComponents();
            // Web API configuration and services

            // Web API routes
            config.MapHttpAttributeRoutes();

            // Id is optional, so both api/{controller} and api/{controller}/{id} match.
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}

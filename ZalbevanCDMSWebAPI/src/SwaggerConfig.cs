/*
 * WebActivatorEx runs Register before application start, adding Swashbuckle swagger generation for
 * a single API version "v1" titled Zalbevan.CDMS.WebAPI, plus the Swagger UI with default
 * settings.
 */
using System.Web.Http;
using WebActivatorEx;
using Zalbevan.CDMS.WebAPI;
using Swashbuckle.Application;

[assembly: PreApplicationStartMethod(typeof(SwaggerConfig), "Register")]

namespace Zalbevan.CDMS.WebAPI
{
    public class SwaggerConfig
    {
        public static void Register()
        {
            var thisAssembly = typeof(SwaggerConfig).Assembly;

            GlobalConfiguration.Configuration
                .EnableSwagger(c =>
                    {
                        c.SingleApiVersion("v1", "Zalbevan.CDMS.WebAPI");
                    })
                .EnableSwaggerUi(c =>
                    {
                    });
        }
    }
}

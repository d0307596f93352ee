// Stand-in for the NuGet package Swashbuckle.Core (not served here): EnableSwagger/EnableSwaggerUi.
// It serves a Swagger 2.0 description of the API, built from Web API's own ApiExplorer, at
// swagger/docs/{apiVersion}, and a plain page listing the operations at swagger.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using Newtonsoft.Json.Linq;

namespace Swashbuckle.Application
{
    public class SwaggerDocsConfig
    {
        internal string Version = "v1";
        internal string Title = "API";

        /// <summary>
        /// This is the only docs setting here; the library's other SwaggerDocsConfig options do not
        /// exist.
        /// </summary>
        public void SingleApiVersion(string version, string title)
        {
            Version = version;
            Title = title;
        }
    }

    /// <summary>
    /// Has none of the library's UI options.
    /// </summary>
    public class SwaggerUiConfig
    {
    }

    public class SwaggerEnabledConfiguration
    {
        private readonly HttpConfiguration httpConfig;
        private readonly SwaggerDocsConfig docsConfig;

        internal SwaggerEnabledConfiguration(HttpConfiguration httpConfig, SwaggerDocsConfig docsConfig)
        {
            this.httpConfig = httpConfig;
            this.docsConfig = docsConfig;
        }

        public void EnableSwaggerUi(Action<SwaggerUiConfig> configure)
        {
            configure?.Invoke(new SwaggerUiConfig());
            // Serves a plain HTML table of the operations at swagger, not the library's swagger-ui
            // pages under swagger/ui.
            httpConfig.Routes.MapHttpRoute("swagger_ui", "swagger", null, null, new SwaggerUiHandler(httpConfig, docsConfig));
        }
    }

    public static class HttpConfigurationExtensions
    {
        public static SwaggerEnabledConfiguration EnableSwagger(this HttpConfiguration httpConfig, Action<SwaggerDocsConfig> configure)
        {
            var docsConfig = new SwaggerDocsConfig();
            configure?.Invoke(docsConfig);
            httpConfig.Routes.MapHttpRoute("swagger_docs", "swagger/docs/{apiVersion}", null, null, new SwaggerDocsHandler(httpConfig, docsConfig));
            return new SwaggerEnabledConfiguration(httpConfig, docsConfig);
        }
    }

    internal static class SwaggerGenerator
    {
        public static JObject GetSwagger(HttpConfiguration httpConfig, SwaggerDocsConfig docsConfig, HttpRequestMessage request)
        {
            var paths = new JObject();
            var descriptions = httpConfig.Services.GetApiExplorer().ApiDescriptions
                .OrderBy(d => d.RelativePath, StringComparer.OrdinalIgnoreCase).ThenBy(d => d.HttpMethod.Method);
            foreach (ApiDescription description in descriptions)
            {
                string path = "/" + description.RelativePath.Split('?')[0];
                var pathItem = paths[path] as JObject;
                if (pathItem == null)
                    paths[path] = pathItem = new JObject();
                var parameters = new JArray();
                foreach (ApiParameterDescription parameter in description.ParameterDescriptions)
                {
                    bool inBody = parameter.Source == ApiParameterSource.FromBody;
                    bool inPath = path.Contains("{" + parameter.Name + "}");
                    // Each parameter is described by its type name as text, where the library
                    // would generate a schema.
                    parameters.Add(new JObject
                    {
                        ["name"] = parameter.Name,
                        ["in"] = inBody ? "body" : inPath ? "path" : "query",
                        ["required"] = inBody || inPath || !parameter.ParameterDescriptor.IsOptional,
                        ["description"] = parameter.ParameterDescriptor.ParameterType.FullName
                    });
                }
                // The response type likewise appears only as a name in the 200 description; no
                // definitions section is produced.
                Type responseType = description.ResponseDescription.ResponseType ?? description.ResponseDescription.DeclaredType;
                // Consumes and produces are fixed lists, where the library takes them from the
                // configured formatters.
                pathItem[description.HttpMethod.Method.ToLowerInvariant()] = new JObject
                {
                    ["tags"] = new JArray(description.ActionDescriptor.ControllerDescriptor.ControllerName),
                    ["operationId"] = description.ActionDescriptor.ControllerDescriptor.ControllerName + "_" + description.ActionDescriptor.ActionName,
                    ["consumes"] = new JArray("application/json", "text/json", "application/xml", "text/xml", "application/x-www-form-urlencoded"),
                    ["produces"] = new JArray("application/json", "text/json", "application/xml", "text/xml"),
                    ["parameters"] = parameters,
                    ["responses"] = new JObject
                    {
                        ["200"] = new JObject { ["description"] = responseType == null ? "OK" : "OK: " + responseType.FullName }
                    }
                };
            }
            string virtualRoot = request.GetRequestContext()?.VirtualPathRoot ?? "/";
            return new JObject
            {
                ["swagger"] = "2.0",
                ["info"] = new JObject { ["version"] = docsConfig.Version, ["title"] = docsConfig.Title },
                ["basePath"] = virtualRoot,
                ["schemes"] = new JArray(request.RequestUri.Scheme),
                ["paths"] = paths
            };
        }
    }

    internal class SwaggerDocsHandler : HttpMessageHandler
    {
        private readonly HttpConfiguration httpConfig;
        private readonly SwaggerDocsConfig docsConfig;

        public SwaggerDocsHandler(HttpConfiguration httpConfig, SwaggerDocsConfig docsConfig)
        {
            this.httpConfig = httpConfig;
            this.docsConfig = docsConfig;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            string apiVersion = request.GetRouteData().Values["apiVersion"] as string;
            if (apiVersion != docsConfig.Version)
                return Task.FromResult(request.CreateResponse(HttpStatusCode.NotFound));
            string json = SwaggerGenerator.GetSwagger(httpConfig, docsConfig, request).ToString();
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            });
        }
    }

    internal class SwaggerUiHandler : HttpMessageHandler
    {
        private readonly HttpConfiguration httpConfig;
        private readonly SwaggerDocsConfig docsConfig;

        public SwaggerUiHandler(HttpConfiguration httpConfig, SwaggerDocsConfig docsConfig)
        {
            this.httpConfig = httpConfig;
            this.docsConfig = docsConfig;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            JObject swagger = SwaggerGenerator.GetSwagger(httpConfig, docsConfig, request);
            string basePath = ((string)swagger["basePath"]).TrimEnd('/');
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>")
                .Append(HttpUtility.HtmlEncode(docsConfig.Title)).Append("</title></head><body><h1>")
                .Append(HttpUtility.HtmlEncode(docsConfig.Title)).Append(" ").Append(HttpUtility.HtmlEncode(docsConfig.Version))
                .Append("</h1><p><a href=\"").Append(basePath).Append("/swagger/docs/").Append(HttpUtility.UrlEncode(docsConfig.Version))
                .Append("\">swagger/docs/").Append(HttpUtility.HtmlEncode(docsConfig.Version)).Append("</a></p><table border=\"1\" cellpadding=\"3\">")
                .Append("<tr><th>Controller</th><th>Method</th><th>Path</th><th>Parameters</th></tr>");
            foreach (JProperty path in ((JObject)swagger["paths"]).Properties())
                foreach (JProperty operation in ((JObject)path.Value).Properties())
                    html.Append("<tr><td>").Append(HttpUtility.HtmlEncode((string)operation.Value["tags"][0]))
                        .Append("</td><td>").Append(operation.Name.ToUpperInvariant())
                        .Append("</td><td>").Append(HttpUtility.HtmlEncode(path.Name))
                        .Append("</td><td>").Append(HttpUtility.HtmlEncode(string.Join(", ", operation.Value["parameters"].Select(p => (string)p["name"] + " (" + (string)p["in"] + ")"))))
                        .Append("</td></tr>");
            html.Append("</table></body></html>");
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(html.ToString(), Encoding.UTF8, "text/html")
            });
        }
    }
}

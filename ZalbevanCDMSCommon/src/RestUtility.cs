using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using log4net;
using Newtonsoft.Json;

namespace Zalbevan.CDMS.Common
{
    /// <summary>Calls a JSON (or XML) web service and reads its answer as T.</summary>
    public static class RestUtility
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RestUtility));

        /// <summary>
        /// Sends request (a string as it is, anything else as JSON; nothing when null) to url with
        /// the method; token, when given, goes as a Bearer authorization. The answer is read as T
        /// (JSON, or XML when it starts with '&lt;' or isXml); null when the call fails.
        /// </summary>
        public static object CallService<T>(string url, string contentType = "", object request = null, string method = "GET", string token = "", string tokenType = "", bool isXml = false)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = string.IsNullOrEmpty(contentType) ? (isXml ? "application/xml" : "application/json") : contentType;
                    if (!string.IsNullOrEmpty(token))
                        client.Headers[HttpRequestHeader.Authorization] = (string.IsNullOrEmpty(tokenType) ? "Bearer" : tokenType) + " " + token;
                    string response;
                    if (request == null && string.Equals(method, "GET", StringComparison.OrdinalIgnoreCase))
                        response = client.DownloadString(url);
                    else
                        response = client.UploadString(url, method ?? "POST", request as string ?? JsonConvert.SerializeObject(request));
                    if (typeof(T) == typeof(string))
                        return response;
                    if (isXml || response.TrimStart().StartsWith("<"))
                        using (var reader = new StringReader(response))
                            return new XmlSerializer(typeof(T)).Deserialize(reader);
                    return JsonConvert.DeserializeObject<T>(response);
                }
            }
            catch (Exception ex)
            {
                log.Error("CallService " + url, ex);
                return null;
            }
        }

        /// <summary>
        /// Posts json to url with the headers that addHeaders sets. Returns the answer; on failure an
        /// empty string, with isError true and errorMessage holding the service's error body (or the
        /// reason), logged under the caller's name.
        /// </summary>
        internal static string PostJson(string caller, string url, string json, Action<WebClient> addHeaders, ref bool isError, ref string errorMessage)
        {
            isError = false;
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    addHeaders(client);
                    return client.UploadString(url, "POST", json ?? string.Empty);
                }
            }
            catch (WebException ex)
            {
                isError = true;
                errorMessage = ex.Message;
                if (ex.Response != null)
                    using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                        errorMessage = reader.ReadToEnd();
                log.Error(caller + " " + url, ex);
                return string.Empty;
            }
            catch (Exception ex)
            {
                isError = true;
                errorMessage = ex.Message;
                log.Error(caller + " " + url, ex);
                return string.Empty;
            }
        }
    }
}

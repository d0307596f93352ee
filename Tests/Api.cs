using System.Net.Http;
using System.Text;
using System.Web.Http;
using MySqlConnector;
using Newtonsoft.Json;
using Zalbevan.CDMS.WebAPI;

// The tests share one database and the program's static state: they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Zalbevan.CDMS.Tests
{
    /// <summary>
    /// The program as WebApiConfig.Register joins it, in memory, against the database loaded from Database/.
    /// </summary>
    public static class Api
    {
        static readonly object gate = new object();
        // Read once: under Mono, reading the mail settings section (a mail sent) empties AppSettings for the rest of the run.
        static readonly string connectionString = System.Configuration.ConfigurationManager.AppSettings["CDMS"];
        static HttpClient client;

        public static HttpClient Client
        {
            get
            {
                lock (gate)
                {
                    if (client == null)
                    {
                        var config = new HttpConfiguration();
                        WebApiConfig.Register(config);
                        config.DependencyResolver = GlobalConfiguration.Configuration.DependencyResolver;
                        config.EnsureInitialized();
                        client = new HttpClient(new HttpServer(config)) { BaseAddress = new System.Uri("http://localhost/") };
                    }
                    return client;
                }
            }
        }

        public static HttpResponseMessage Post(string path, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return Client.PostAsync(path, content).Result;
        }

        public static HttpResponseMessage Get(string path)
        {
            return Client.GetAsync(path).Result;
        }

        public static T Read<T>(HttpResponseMessage response)
        {
            return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
        }

        public static object Scalar(string sql, params MySqlParameter[] parameters)
        {
            using (var connection = new MySqlConnection(connectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        /// <summary>Scalar with the values bound in order as @p0, @p1, ...</summary>
        public static object Db(string sql, params object[] values)
        {
            var parameters = new MySqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++) parameters[i] = new MySqlParameter("@p" + i, values[i]);
            return Scalar(sql, parameters);
        }
    }
}

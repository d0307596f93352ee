using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Zalbevan.CDMS.Tests
{
    /// <summary>
    /// The mobile app's login OTP (Account/GetOTP), whose dealer Sync/GetModelVariants reads from the web cache.
    /// </summary>
    public class AccountTests
    {
        static JObject Post(string path, object body)
        {
            return Api.Read<JObject>(Api.Post("API/CDMS/" + path, body));
        }

        [Fact]
        public void GetModelVariants_after_GetOTP_lists_the_variants_for_the_users_dealer()
        {
            // The actions use HttpContext.Current (its Cache); Mono's System.Web swaps in its web configuration when a
            // context is first made, so the program's own settings are put back, and the Cache, which outside the
            // host can't read its section of the web configuration, is told its expiration setting.
            var configSystem = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            object settings = configSystem.GetValue(null);
            typeof(System.Web.Caching.Cache).GetField("disableExpiration", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(HttpRuntime.Cache, (bool?)false);
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            configSystem.SetValue(null, settings);
            try
            {
                // dse1 (user 5) of dealer 1
                var otp = Post("Account/GetOTP", new { PhNum = "9814000021" });
                Assert.Equal("$200", (string)otp["Type"]);
                string stored = (string)Api.Db("SELECT otp FROM adm_user_otp WHERE otp_id = @p0 AND adm_user_id = 5 AND is_used = 0", int.Parse((string)otp["Text"]));
                string plain = Common.Common.Decrypt(stored);
                Assert.Matches("^[0-9]{6}$", plain);
                string sms = Path.Combine(Environment.GetEnvironmentVariable("CDMS_STUBS_DIR") ?? "/tmp/cdms-outside", "sms");
                Assert.Contains(Directory.GetFiles(sms).Select(File.ReadAllText), r => r.Contains("9814000021") && r.Contains(plain + " is your OTP"));

                var variants = JObject.Parse((string)Post("Sync/GetModelVariants", new { Id = 2, MaterialId = 0 })["Text"])["variants"];
                Assert.Equal(Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM mst_material WHERE mst_model_id = 2 AND material_type = 'TRACTOR' AND is_active = 1")), variants.Count());
                Assert.All(variants, v => Assert.StartsWith("ZT 45", (string)v["Name"]));

                Assert.Equal("$400|Invalid user", (string)Post("Account/GetOTP", new { PhNum = "9000000000" })["Type"]);
            }
            finally { HttpContext.Current = null; }
        }
    }
}

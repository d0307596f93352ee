/*
 * Exercises the masters endpoints over HTTP through the shared Api helper: chassis numbering,
 * customer-connect and competitor records, consent counts, VIN lookup with a cached service token,
 * e-invoice dealers, QR images and variant pricing. Most tests post a body, read the JSON reply as
 * a JToken and check fields against known seed rows or against the database through Api.Scalar and
 * Api.Db. Tests use distinct plant codes, mobile numbers and chassis so they don't see each
 * other's rows. The time-zone test changes process state and restores it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Zalbevan.CDMS.Tests
{
    /// <summary>Chassis master, customer connect, DigiSense, e-invoice dealers, QR code and product details.</summary>
    public class MastersTests
    {
        /// <summary>
        /// Parses the reply body whatever its HTTP status, so refusals are checked through fields
        /// such as Status, Type or Message rather than through exceptions.
        /// </summary>
        static JToken Post(string path, object body) { return Api.Read<JToken>(Api.Post(path, body)); }
        static JToken Get(string path) { return Api.Read<JToken>(Api.Get(path)); }

        /// <summary>
        /// Quantity 2 creates two chassis in one call; the expected numbers start with the plant
        /// code, then 2603 for year 2026 and month 3, then the running numbers 00001 and 00002.
        /// </summary>
        [Fact]
        public void Chassis_upsert_numbers_new_chassis_that_list_and_delete_see()
        {
            var saved = Post("API/CDMS/Chassis/Upsert", new { ModelId = 2, MaterialId = 5, FuelId = 1, PlantCode = "T042", ManufacturingYear = 2026, ManufacturingMonth = 3, Quantity = 2, UserId = 1 });
            Assert.True((bool)saved["Status"]);
            var list = Post("API/CDMS/Chassis/List", new { PlantCode = "T042", PageNo = 1, PageSize = 10 });
            Assert.Equal(2, (int)list["TotalCount"]);
            Assert.Equal(new[] { "T042260300001", "T042260300002" }, list["Data"].Select(c => (string)c["ChassisNo"]));
            // Upsert returns the id of the first chassis it created in Data, which must be the
            // first row of the list.
            Assert.Equal((long)saved["Data"], (long)list["Data"][0]["ChassisId"]);

            // Passing ChassisId turns the upsert into an edit of that one row rather than a new
            // numbering run.
            var updated = Post("API/CDMS/Chassis/Upsert", new { ChassisId = (long)saved["Data"], ModelId = 2, MaterialId = 5, PlantCode = "T042", ManufacturingYear = 2026, ManufacturingMonth = 4, UserId = 1 });
            Assert.Equal("Chassis updated.", (string)updated["Message"]);
            Assert.True((bool)Post("API/CDMS/Chassis/Delete", new { ChassisId = (long)saved["Data"], UserId = 1 })["Status"]);
            list = Post("API/CDMS/Chassis/List", new { PlantCode = "T042", PageNo = 1, PageSize = 10 });
            // After deleting one of the two chassis the plant's count drops from 2 to 1, so list
            // queries leave deleted rows out.
            Assert.Equal(1, (int)list["TotalCount"]);
        }

        [Fact]
        public void Chassis_rules_refuse_an_unknown_material_and_a_missing_chassis()
        {
            // Plant T043 keeps this test clear of the rows counted by the upsert test.
            Assert.False((bool)Post("API/CDMS/Chassis/Upsert", new { MaterialId = 99999, PlantCode = "T043", ManufacturingYear = 2026, ManufacturingMonth = 3, UserId = 1 })["Status"]);
            var deleted = Post("API/CDMS/Chassis/Delete", new { ChassisId = 99999, UserId = 1 });
            Assert.False((bool)deleted["Status"]);
            Assert.Equal("Chassis not found.", (string)deleted["Message"]);
        }

        [Fact]
        public void Customer_connect_and_competitor_records_are_saved_and_read_back()
        {
            var saved = Post("API/CDMS/CustomerConnect/SaveCustomerConnect", new
            {
                CustomerMobileNumber = "9800004301", CustomerName = "Baldev Singh", Stateid = 1, DistrictId = 1, Tehsilid = 1, VillageId = 1, DealerId = 1,
                NumberOfTractor = "2", ModelManufacture = new[] { new { Id = 0, Modelid = 1, ManufactureYear = 2019, ChassisNumber = "C4301" }, new { Id = 0, Modelid = 2, ManufactureYear = 2021, ChassisNumber = "" } }
            });
            // Success is reported as a Type of "$200"; refusals come back as "$400|" followed by
            // the message.
            Assert.Equal("$200", (string)saved["Type"]);
            var read = Get("API/CDMS/CustomerConnect/GetCustomerConnect?CustomerMobileNumber=9800004301");
            Assert.Equal("Baldev Singh", (string)read["CustomerName"]);
            // The second tractor was sent with an empty chassis number and is read back as "N/A",
            // in the order it was saved.
            Assert.Equal(new[] { "C4301", "N/A" }, read["ModelManufacture"].Select(m => (string)m["ChassisNumber"]));

            var owner = new
            {
                CustomerMobileNumber = "9800004302", CustomerName = "Jagtar", UserRoleid = 4301, NumberOfTractor = "3", HaveZalbevan = true,
                SelectedBrands = new[] { new { BrandId = 2 }, new { BrandId = 3 } }
            };
            // The same body is posted twice: the first call creates the record and the second,
            // keyed by the same mobile number, updates it.
            var first = Post("API/CDMS/CustomerConnectCompetitor/SaveCustomerConnectCompetitor", owner);
            Assert.Equal("$200", (string)first["Type"]);
            Assert.Equal("Customer details saved successfully.", (string)first["Text"]);
            Assert.Equal("Customer details updated successfully.", (string)Post("API/CDMS/CustomerConnectCompetitor/SaveCustomerConnectCompetitor", owner)["Text"]);
            var competitor = Get("API/CDMS/CustomerConnectCompetitor/GetCustomerConnectCompetitor?CustomerMobileNumber=9800004302");
            Assert.Equal(new[] { 2, 3 }, competitor["SelectedBrands"].Select(b => (int)b["BrandId"]));
            var history = Get("API/CDMS/CustomerConnectCompetitor/GetCustomerConnectCompetitorList?UserRoleId=4301");
            // The history row joins the names of the selected brand ids 2 and 3 with a comma and a
            // space, in id order.
            Assert.Equal("Northfield, Ridgeway", (string)history["HistoryList"].Single()["BrandsOwn"]);
        }

        [Fact]
        public void Customer_connect_refuses_a_short_mobile_and_a_chassis_of_another_customer_and_updates_a_known_one()
        {
            // A five-digit mobile number fails the ten-digit rule before any tractor rows are
            // looked at.
            Assert.Equal("$400|Customer mobile number must have 10 digits.", (string)Post("API/CDMS/CustomerConnect/SaveCustomerConnect",
                new { CustomerMobileNumber = "98123", ModelManufacture = new object[0] })["Type"]);
            Post("API/CDMS/CustomerConnect/SaveCustomerConnect", new { CustomerMobileNumber = "9800004311", ModelManufacture = new[] { new { Id = 0, Modelid = 1, ChassisNumber = "C4311" } } });
            // Chassis C4311 already belongs to the customer on mobile 9800004311, so a second
            // customer claiming it is refused.
            Assert.StartsWith("$400|", (string)Post("API/CDMS/CustomerConnect/SaveCustomerConnect",
                new { CustomerMobileNumber = "9800004312", ModelManufacture = new[] { new { Id = 0, Modelid = 1, ChassisNumber = "C4311" } } })["Type"]);

            // Sending the stored row id back instead of 0 makes the save edit that tractor row in
            // place.
            int id = (int)Get("API/CDMS/CustomerConnect/GetCustomerConnect?CustomerMobileNumber=9800004311")["ModelManufacture"][0]["Id"];
            var updated = Post("API/CDMS/CustomerConnect/SaveCustomerConnect", new { CustomerMobileNumber = "9800004311", ModelManufacture = new[] { new { Id = id, Modelid = 3, ChassisNumber = "C4311" } } });
            Assert.Equal("Customer details updated successfully.", (string)updated["Text"]);
            // Single proves the edit didn't add a second tractor row, and the model id changed
            // from 1 to 3.
            Assert.Equal(3, (int)Get("API/CDMS/CustomerConnect/GetCustomerConnect?CustomerMobileNumber=9800004311")["ModelManufacture"].Single()["Modelid"]);
        }

        [Fact]
        public void Consent_count_of_links_consents_and_deliveries_in_the_range()
        {
            // The counts cover the seed rows dated in May 2025; the six keys are read in the order
            // of the expected array.
            var count = Post("API/CDMS/CustomerConsent/GetCount", new { FromDate = "2025-05-01", ToDate = "2025-05-31" });
            Assert.Equal(new[] { 1, 1, 2, 1, 1, 1 }, new[] { "TotalConsentSent", "ConsentApproved", "TotalDelivery", "DeliveryConsentApproved", "PrivateBank", "PrivateBankConsentApproved" }.Select(k => (int)count[k]));
            // DeliveryCounts must hold exactly one entry, and its total matches the overall
            // TotalDelivery of 2.
            var state = count["DeliveryCounts"].Single();
            Assert.Equal(2, (int)state["TotalDelivery"]);
            Assert.Equal(2, (int)count["TotalDeliveryFinancialYear"]);
            Assert.Equal(1, (int)count["PrivateBankConsentApprovedFinancialYear"]);
        }

        [Fact]
        public void VIN_lookup_logs_in_to_DigiSense_and_searches_with_the_token()
        {
            // Only the HTTP status is checked here; the token use is proven from the recorded
            // outgoing requests.
            var answer = Api.Post("API/CDMS/DigiSense/GetVinByChasisNumber", new { ChasisNumber = "ZTC0000001" });
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            string token = (string)Api.Scalar("SELECT token FROM digisense_token ORDER BY id DESC LIMIT 1");
            // Stub servers write each request they receive to a file; the folder comes from
            // CDMS_STUBS_DIR or a fixed temporary default.
            string folder = Path.Combine(Environment.GetEnvironmentVariable("CDMS_STUBS_DIR") ?? "/tmp/cdms-outside", "digisense");
            var searches = Directory.GetFiles(folder).Select(f => JObject.Parse(File.ReadAllText(f)))
                .Where(r => ((string)r["path"]).Contains("/mapping/chasisvin/vin/")).ToList();
            // At least one VIN search must carry the newest stored token as its bearer header,
            // which ties the search to the login.
            Assert.Contains(searches, r => (string)r["headers"]["Authorization"] == "Bearer " + token);
        }

        [Fact]
        public void VIN_lookup_keeps_its_DigiSense_token_on_a_server_behind_UTC()
        {
            // The old TZ value is kept, even if unset, so the finally block can put it back.
            string zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "America/New_York");
            // Clearing the cached data makes TimeZoneInfo read the new TZ value instead of the
            // zone it loaded at start.
            TimeZoneInfo.ClearCachedData();
            try
            {
                // The controller keeps the token expiry in a static non-public property; setting
                // it to null drops any expiry left by earlier tests so the first call must log in.
                typeof(Zalbevan.CDMS.WebAPI.Controllers.DigiSenseController).GetProperty("expiryTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
                Api.Db("DELETE FROM digisense_token");
                Api.Post("API/CDMS/DigiSense/GetVinByChasisNumber", new { ChasisNumber = "ZTC0000001" });
                Api.Post("API/CDMS/DigiSense/GetVinByChasisNumber", new { ChasisNumber = "ZTC0000001" });
                // one login: the token lives 55 minutes, whatever the server's zone
                Assert.Equal(1L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM digisense_token")));
            }
            finally
            {
                // Restoring TZ and clearing the cache again keeps the changed zone from leaking
                // into later tests in the same process.
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void EInvoice_dealers_employees_and_the_password_that_decrypts_back()
        {
            var dealers = Get("API/CDMS/EInvoiceDealers/GetAll");
            var dealer = dealers.Single(d => (string)d["DealerCode"] == "D1001");
            Assert.True((bool)dealer["IsEligible"]);
            Assert.Equal("Harish Bansal", (string)dealer["AreaManager"]);
            // The stored password is URL-escaped into the query string and posted with no body;
            // decrypting it must yield the known plaintext.
            var decrypted = Api.Client.PostAsync("API/CDMS/EInvoiceDealers/DecriptPassword?password=" + Uri.EscapeDataString((string)dealer["Password"]), null).Result;
            Assert.Equal("Einv#D1001", Api.Read<string>(decrypted));
            // A value that isn't ciphertext still gets a reply body, holding the fixed error text.
            var wrong = Api.Client.PostAsync("API/CDMS/EInvoiceDealers/DecriptPassword?password=plain", null).Result;
            Assert.Equal("Some Error Occurred.", Api.Read<string>(wrong));

            // Superset checks that every dealer code returned is D1001 or D2001, not that both
            // appear.
            Assert.Superset(new System.Collections.Generic.HashSet<string> { "D1001", "D2001" },
                new System.Collections.Generic.HashSet<string>(Get("API/CDMS/EInvoiceDealers/GetAllDealers").Select(d => (string)d["DealerCode"])));
            Assert.Contains(Get("API/CDMS/EInvoiceDealers/GetEmployees"), e => (string)e["RoleCode"] == "ZH" && (string)e["Name"] == "Prakash Menon");
        }

        [Fact]
        public void QR_code_is_a_png_image()
        {
            var response = Api.Get("API/CDMS/QRCoder/GetQRCode?plainText=ZTC0000001");
            Assert.Equal("image/png", response.Content.Headers.ContentType.MediaType);
            var bytes = response.Content.ReadAsByteArrayAsync().Result;
            // The first four bytes must be the PNG signature: 0x89 followed by the letters P, N
            // and G.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, bytes.Take(4));
        }

        [Fact]
        public void Variant_details_priced_for_the_dealer_state_and_variants_by_filter()
        {
            // Both parameters travel in the query string with an empty body.
            var details = Api.Read<JToken>(Api.Client.PostAsync("API/CDMS/ProductDetails/GetVariantDetails?req=ZT45-4WD&dealerid=2", null).Result);
            Assert.Equal("$200", (string)details["Type"]);
            Assert.Equal("4WD", (string)details["Data"]["WD"]);
            // The expected price is the product row for the variant in the state that dealer 2
            // belongs to, so the endpoint must price by the dealer's state.
            var price = Api.Scalar("SELECT p.price FROM mst_product_details p JOIN adm_dealer d ON d.mst_state_id = p.mst_state_id WHERE d.adm_dealer_id = 2 AND p.varient_code = 'ZT45-4WD'");
            Assert.Equal(Convert.ToDouble(price), (double)details["Data"]["Price"]);
            var none = Api.Read<JToken>(Api.Client.PostAsync("API/CDMS/ProductDetails/GetVariantDetails?req=NOPE&dealerid=2", null).Result);
            // An unknown variant code gives a "$400" type rather than an empty success.
            Assert.Equal("$400|No data found", (string)none["Type"]);

            var variants = Post("API/CDMS/ProductDetails/GetVariants", new { Model = "ZT 45", WD = "4WD" });
            // Model "ZT 45" with 4WD matches one variant only.
            Assert.Equal(new[] { "ZT45-4WD" }, variants["Data"]["Variants"].Select(v => (string)v["VariantCode"]));
        }
    }
}

/*
 * Drives the Sync API end to end through Api.Post and checks the JSON it returns against the sync
 * seed rows and against direct SQL on the same database. Most calls go through Post, which
 * prefixes the Sync route, and Text, which asserts the success type and parses the payload that
 * arrives as a JSON string in Text; failures come back as a "$400|..." Type instead. Some tests
 * change seed rows, such as a lead's score, a notification's read flag, a sales order's change
 * time or its exchange model; only the exchange model is reset, in a finally block. Mail and SMS
 * sends are checked by polling record files that appear per server in a folder named by an
 * environment variable.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Zalbevan.CDMS.Tests
{
    /// <summary>
    /// Sync jobs on the sync area's own seed rows (Database/seed/009_sync.sql): dealer 9001 with its
    /// principal (user 9001, employee 9003), its sales executive (user 9002, employee 9004), his tractor lead 9001
    /// and farm machinery lead 9002, his invoiced lead 9003 (20,000 received on the order, 5,000 on the invoice), and his
    /// notifications 9001 (unread) and 9002 (read).
    /// </summary>
    public class SyncTests
    {
        /// <summary>
        /// Success marker in a response's Type; failures carry "$400|" and a message, compared as
        /// whole strings in the tests below.
        /// </summary>
        const string Ok = "$200";
        static readonly object Dse = new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1 };

        /// <summary>
        /// Posts to an action under the Sync route and reads the response envelope as a JObject,
        /// whose Type and Text the tests inspect.
        /// </summary>
        static JObject Post(string path, object body)
        {
            return Api.Read<JObject>(Api.Post("API/CDMS/Sync/" + path, body));
        }

        static JToken Text(JObject response)
        {
            // Asserting here stops a test at the first failed response rather than at a later
            // missing key.
            Assert.Equal(Ok, (string)response["Type"]);
            // The payload is a JSON string inside Text, so it is parsed a second time;
            // Masters_ProductDetils and MyLeads put an object in Data instead and are read without
            // this helper.
            return JToken.Parse((string)response["Text"]);
        }

        static object Sql(string sql, params MySqlParameter[] parameters)
        {
            // Runs a scalar query through Api; callers convert the result with Convert or a cast
            // because its CLR type follows the column.
            return Api.Scalar(sql, parameters);
        }

        static string[] Codes(JToken prospects)
        {
            // ProspectCode holds a lead's enquiry number, which the tests compare with LeadNo of a
            // seed id.
            return prospects.Select(p => (string)p["ProspectCode"]).ToArray();
        }

        static string LeadNo(int id)
        {
            // Enquiry numbers are read from pre_enquiry rather than written into the tests; each
            // call runs its own query.
            return (string)Sql("SELECT enquiry_no FROM pre_enquiry WHERE pre_enquiry_id = @id", new MySqlParameter("@id", id));
        }

        // ---------------------------------------------------------------- masters

        [Fact]
        public void Masters_returns_the_master_lists_of_the_users_dealer()
        {
            // An empty LastSyncTime asks for a full sync, so every list is compared with the
            // dealer's complete seed data.
            var m = Text(Post("Masters", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, LastSyncTime = "" }));

            // The model list is compared with a count taken from mst_model for product 1, not with
            // a fixed number.
            Assert.Equal(Convert.ToInt32(Sql("SELECT COUNT(*) FROM mst_model WHERE mst_product_id = 1")), m["Models"].Count());
            // Only the dealer's own branch code comes back.
            Assert.Equal(new[] { "D9001-01" }, m["Branches"].Select(b => (string)b["Code"]).ToArray());
            Assert.Equal(2, m["BayNumbers"].Count());
            Assert.Equal("Pawan Kumar", (string)m["Mechanics"].Single()["Name"]);
            Assert.Equal(109, (int)m["subsidyDealers"].Single()["ContextID"]);
            // Decision reasons hang under the decisions that close a lead as lost or dropped
            Assert.Empty(m["ERDecisions"].First(d => (string)d["Code"] == "PURCHASED_ZALBEVAN")["Reasons"]);
            Assert.NotEmpty(m["ERDecisions"].First(d => (string)d["Code"] == "PLAN_DROPPED")["Reasons"]);
            // Locations of the dealer's state only (Punjab)
            Assert.All(m["Districts"], d => Assert.Equal(1, (int)d["StateId"]));
            // Enquiry is a number, not a list: the count of employee 9004's leads whose stage is
            // not CLOSED.
            Assert.Equal(Convert.ToInt32(Sql("SELECT COUNT(*) FROM pre_enquiry WHERE mst_employee_id = 9004 AND current_stage <> 'CLOSED'")),
                (int)m["Enquiry"]);
        }

        [Fact]
        public void Masters_gives_only_the_rows_changed_since_the_last_sync_and_refuses_a_malformed_time()
        {
            // A far-future last-sync time leaves no changed rows, so change-tracked lists come
            // back empty, while Languages still returns three entries and so is sent whole on
            // every call.
            var later = Text(Post("Masters", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, LastSyncTime = "01-01-2099 00:00:00" }));
            Assert.Empty(later["Materials"]);
            Assert.Empty(later["BayNumbers"]);
            Assert.Equal(3, later["Languages"].Count());

            // Only the day-first layout with a time, as above, is accepted; an ISO date without
            // time is refused as invalid input instead of being read as a date.
            var bad = Post("Masters", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, LastSyncTime = "2026-12-01" });
            Assert.Equal("$400|Invalid input", (string)bad["Type"]);
        }

        [Fact]
        public void Masters_New_adds_the_machinery_lists_and_GetUpdates_keeps_only_changes()
        {
            // With GetUpdates false the same future time does not filter anything and the full
            // machinery lists come back; with true only rows changed after it are sent, which here
            // is none.
            var all = Text(Post("Masters_New", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, LastSyncTime = "01-01-2099 00:00:00", GetUpdates = false }));
            Assert.Contains(all["MachineryModels"], m => (string)m["Name"] == "ZR 7 Rotavator");
            Assert.Equal("Khanna Fabricators", (string)all["SubletMachinery"].Single()["Name"]);
            Assert.Equal("Khanna Auto Electricals", (string)all["Sublet"].Single()["Name"]);

            var changes = Text(Post("Masters_New", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, LastSyncTime = "01-01-2099 00:00:00", GetUpdates = true }));
            Assert.Empty(changes["MachineryModels"]);
            Assert.Empty(changes["OemSupplier"]);
        }

        [Fact]
        public void ProductFab_lists_the_models_with_brochures_or_videos_and_checks_type_and_user()
        {
            // FabType B asks for brochures and V for videos; any other letter is invalid input.
            var brochures = Text(Post("ProductFab", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, FabType = "B" }));
            // Model 2 carries two brochures, English first then Hindi, and the first URL ends in
            // the English PDF path.
            var zt45 = brochures["Models"].Single(x => (int)x["Id"] == 2);
            Assert.Equal(new[] { "English", "Hindi" }, zt45["FabList"].Select(f => (string)f["Language"]).ToArray());
            Assert.EndsWith("/brochures/zt45/zt45-en.pdf", (string)zt45["FabList"][0]["FabUrl"]);
            // Model 9001 has a video but no brochure, so it appears in the V list and not in the B
            // list.
            Assert.DoesNotContain(brochures["Models"], x => (int)x["Id"] == 9001);

            var videos = Text(Post("ProductFab", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, FabType = "V" }));
            Assert.Contains(videos["Models"], x => (int)x["Id"] == 9001);

            Assert.Equal("$400|Invalid input", (string)Post("ProductFab", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, FabType = "X" })["Type"]);
            // Dealer 2 does not match user 9002's dealer, so the call is refused as an invalid
            // user.
            Assert.Equal("$400|Invalid user", (string)Post("ProductFab", new { UserId = 9002, BranchId = 9001, DealerId = 2, CompanyId = 1, FabType = "B" })["Type"]);
        }

        [Fact]
        public void GetLocations_lists_the_children_of_the_parent_and_checks_the_type()
        {
            // VILLAGE with ParentId 1 returns the villages under location 1, compared in the
            // returned order.
            var villages = Text(Post("GetLocations", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, Type = "VILLAGE", ParentId = 1 }));
            Assert.Equal(new[] { "Dehlon", "Sahnewal" }, villages.Select(v => (string)v["Name"]).ToArray());

            // An unknown parent gives a no-record type and an unknown Type value gives invalid
            // input, so the two failures can be told apart.
            Assert.Equal("$400|No record Found", (string)Post("GetLocations", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, Type = "VILLAGE", ParentId = 99 })["Type"]);
            Assert.Equal("$400|Invalid input", (string)Post("GetLocations", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, Type = "PLANET", ParentId = 1 })["Type"]);
        }

        [Fact]
        public void Masters_ProductDetils_gives_the_options_of_one_model()
        {
            // The model id goes in the query string with an empty body, and the options come back
            // in Data rather than as a Text string.
            var response = Api.Read<JObject>(Api.Post("API/CDMS/Sync/Masters_ProductDetils?modelId=2", new { }));
            Assert.Equal(Ok, (string)response["Type"]);
            var d = response["Data"];
            Assert.Equal("ZT 45", (string)d["Model"].Single()["Model"]);
            // Each option list is its own array of single-field objects, checked in the order
            // returned.
            Assert.Equal(new[] { "ZT45-2WD", "ZT45-4WD" }, d["VarientCode"].Select(v => (string)v["VarientCode"]).ToArray());
            Assert.Equal(new[] { "8F + 2R", "12F + 3R" }, d["SpeedApplicability"].Select(v => (string)v["SpeedApplicability"]).ToArray());
            Assert.Equal(new[] { "2WD", "4WD" }, d["WD"].Select(v => (string)v["WD"]).ToArray());
        }

        // ---------------------------------------------------------------- transactions

        [Fact]
        public void Transactions_returns_the_salesmans_leads_notifications_and_targets()
        {
            // A full sync for the sales executive, user 9002.
            var t = Text(Post("Transactions", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, LastSyncTime = "" }));

            Assert.Contains(LeadNo(9001), Codes(t["Prospects"]));
            var fm = t["Prospects"].Single(p => (string)p["ProspectCode"] == LeadNo(9002));
            Assert.Equal("ZR 7 Rotavator", (string)fm["MachineryModelName"]);
            Assert.Equal("Sukhwinder Mann", (string)fm["CustomerName"]);
            // PaidAmount adds what was received on the order and on the invoice: 20,000 + 5,000 =
            // 25,000.
            Assert.Equal(25000m, (decimal)t["Prospects"].Single(p => (string)p["ProspectCode"] == LeadNo(9003))["PaidAmount"]);
            // Notification 9002 is seeded as read and comes back with IsRead "Y" rather than a
            // number.
            var read = t["NotificationList"].Single(n => (int)n["Id"] == 9002);
            Assert.Equal("Y", (string)read["IsRead"]);
            // The target list has a single row, for employee 9004, the executive behind user 9002.
            Assert.Equal(9004, (int)t["TargetList"].Single()["EmployeeId"]);

            // a change to the lead's sales order after this sync comes in the next delta with the lead
            Api.Db("UPDATE sal_sales_order SET u_time = NOW() WHERE sal_sales_order_id = 9001");
            // The Date of the first sync is sent back as LastSyncTime, so the delta covers only
            // what changed after it; touching u_time on sales order 9001 is enough to bring its
            // lead 9003 back.
            var delta = Text(Post("Transactions", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, LastSyncTime = (string)t["Date"] }));
            Assert.Contains(LeadNo(9003), Codes(delta["Prospects"]));
        }

        [Fact]
        public void Transactions_show_a_dealers_leads_to_his_staff_only_and_only_those_changed_since_the_last_sync()
        {
            // The dealer principal, user 9001, also sees his executive's lead.
            var principal = Text(Post("Transactions", new { UserId = 9001, BranchId = 9001, DealerId = 9001, CompanyId = 1, LastSyncTime = "" }));
            Assert.Contains(LeadNo(9002), Codes(principal["Prospects"]));

            // User 5 of dealer 1 gets a list without dealer 9001's lead.
            var otherDealer = Text(Post("Transactions", new { UserId = 5, BranchId = 2, DealerId = 1, CompanyId = 1, LastSyncTime = "" }));
            Assert.DoesNotContain(LeadNo(9001), Codes(otherDealer["Prospects"]));

            // User 9002 sent with dealer 1 gets an empty list, not the invalid-user type that
            // ProductFab gives for a mismatched dealer.
            var wrongDealer = Text(Post("Transactions", new { UserId = 9002, BranchId = 9001, DealerId = 1, CompanyId = 1, LastSyncTime = "" }));
            Assert.Empty(wrongDealer["Prospects"]);

            // A far-future last-sync time leaves no changed leads or notifications.
            var later = Text(Post("Transactions", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, LastSyncTime = "01-01-2099 00:00:00" }));
            Assert.Empty(later["Prospects"]);
            Assert.Empty(later["NotificationList"]);
        }

        [Fact]
        public void TransactionsFM_returns_only_the_farm_machinery_leads()
        {
            // Only lead 9002, the farm machinery lead, is returned; its model comes as ModelName
            // here, not MachineryModelName as in Transactions.
            var t = Text(Post("TransactionsFM", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, LastSyncTime = "" }));
            Assert.Equal(new[] { LeadNo(9002) }, Codes(t["Prospects"]));
            Assert.Equal("ZR 7 Rotavator", (string)t["Prospects"][0]["ModelName"]);
        }

        [Fact]
        public void Search_finds_leads_by_mobile_or_name_and_needs_a_search_text()
        {
            // The mobile number matches lead 9001 and part of a customer name matches lead 9002;
            // each search returns exactly one lead.
            var byMobile = Text(Post("Search", new { UserId = 9001, BranchId = 9001, DealerId = 9001, CompanyId = 1, Search = "9888009001" }));
            Assert.Equal(new[] { LeadNo(9001) }, Codes(byMobile["Prospects"]));
            var byName = Text(Post("Search", new { UserId = 9001, BranchId = 9001, DealerId = 9001, CompanyId = 1, Search = "Mann" }));
            Assert.Equal(new[] { LeadNo(9002) }, Codes(byName["Prospects"]));

            // An empty search text is refused instead of returning every lead.
            Assert.Equal("$400|Invalid input", (string)Post("Search", new { UserId = 9001, BranchId = 9001, DealerId = 9001, CompanyId = 1, Search = "" })["Type"]);
        }

        [Fact]
        public void GetSalesManEnquiries_lists_the_salesmens_open_leads_in_the_period()
        {
            // The window runs from 30 days back to the midnight that starts tomorrow, written as
            // yyyy-MM-dd HH:mm:ss, so all of today is inside it.
            string from = DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd HH:mm:ss");
            string to = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
            var leads = Text(Post("GetSalesManEnquiries", new { UserId = 9001, BranchId = 9001, DealerId = 9001, CompanyId = 1, Fromdate = from, ToDate = to }));
            Assert.Contains(LeadNo(9001), Codes(leads));
            Assert.Contains(LeadNo(9002), Codes(leads));
            // Every returned lead carries the same executive's name as SalesmanName.
            Assert.All(leads, l => Assert.Equal("Navdeep Brar", (string)l["SalesmanName"]));

            string future = DateTime.Today.AddDays(400).ToString("yyyy-MM-dd HH:mm:ss");
            // A start 400 days ahead with an empty end finds nothing, while a day-first date
            // without time is refused; this endpoint takes the year-first layout, unlike Masters.
            Assert.Equal("$400|No data found", (string)Post("GetSalesManEnquiries", new { UserId = 9001, BranchId = 9001, DealerId = 9001, CompanyId = 1, Fromdate = future, ToDate = "" })["Type"]);
            Assert.Equal("$400|Invalid input", (string)Post("GetSalesManEnquiries", new { UserId = 9001, BranchId = 9001, DealerId = 9001, CompanyId = 1, Fromdate = "01-12-2026", ToDate = "" })["Type"]);
        }

        // ---------------------------------------------------------------- my leads

        [Fact]
        public void UpdateLeadScore_stores_the_score_and_MyLeads_shows_its_priority()
        {
            // The response is not checked; the stored score and lead_status are read back with
            // SQL.
            Api.Post("API/CDMS/Sync/UpdateLeadScore", new { ProspectId = 9001, Score = 82.5m, IsLeadConverted = "N" });
            // lead_status takes the IsLeadConverted value, N.
            Assert.Equal(82.5m, Convert.ToDecimal(Sql("SELECT lead_score FROM pre_enquiry WHERE pre_enquiry_id = 9001")));
            Assert.Equal("N", (string)Sql("SELECT lead_status FROM pre_enquiry WHERE pre_enquiry_id = 9001"));

            var response = Api.Read<JObject>(Api.Post("API/CDMS/Sync/MyLeads", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1 }));
            Assert.Equal(Ok, (string)response["Type"]);
            var lead = response["Data"]["Prospects"].Single(p => (int)p["ProspectId"] == 9001);
            // A score of 82.5 is reported by MyLeads as High priority.
            Assert.Equal("High", (string)lead["LeadPriority"]);
            Assert.Equal("Punjab", (string)lead["StateName"]);
        }

        [Fact]
        public void MyLeads_keeps_the_leads_made_in_the_period_and_Excel_needs_IsExportExcel()
        {
            // A FromDate three days back keeps lead 9002 and drops lead 9001, so the seed makes
            // 9002 newer and 9001 older than three days.
            var fromLater = Api.Read<JObject>(Api.Post("API/CDMS/Sync/MyLeads",
                new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, FromDate = DateTime.Today.AddDays(-3) }));
            var ids = fromLater["Data"]["Prospects"].Select(p => (int)p["ProspectId"]).ToArray();
            Assert.Contains(9002, ids);
            Assert.DoesNotContain(9001, ids);

            // UserId 0 fails validation with invalid input.
            Assert.Equal("$400|Invalid input", (string)Api.Read<JObject>(Api.Post("API/CDMS/Sync/MyLeads", new { UserId = 0, DealerId = 9001, CompanyId = 1 }))["Type"]);
            // With IsExportExcel 0 the Excel download answers no data even though the executive
            // has leads.
            Assert.Equal("$400|No data found", (string)Api.Read<JObject>(Api.Post("API/CDMS/Sync/MyLeadsExcelDownload",
                new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, IsExportExcel = 0 }))["Type"]);
        }

        // ---------------------------------------------------------------- user and notification actions

        [Fact]
        public void UserActiveUpdate_records_each_activity_of_a_valid_user()
        {
            // IFNULL lets a user with no log row start from 0; the later read without MAX expects
            // one row per user whose count is raised by one.
            var before = Convert.ToInt32(Sql("SELECT IFNULL(MAX(active_count), 0) FROM adm_user_active_log WHERE adm_user_id = 9001"));
            Assert.Equal(Ok, (string)Post("UserActiveUpdate", new { UserId = 9001, BranchId = 9001, DealerId = 9001, CompanyId = 1 })["Type"]);
            Assert.Equal(before + 1, Convert.ToInt32(Sql("SELECT active_count FROM adm_user_active_log WHERE adm_user_id = 9001")));

            // A dealer that does not match user 9001 is refused as an invalid user.
            Assert.Equal("$400|Invalid user", (string)Post("UserActiveUpdate", new { UserId = 9001, BranchId = 9001, DealerId = 2, CompanyId = 1 })["Type"]);
        }

        [Fact]
        public void UpdateNotificationRead_marks_only_the_users_own_notification_read()
        {
            // LogId is the notification id; afterwards is_read is 1 and Transactions reports the
            // same notification as IsRead Y.
            Assert.Equal(Ok, (string)Post("UpdateNotificationRead", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, LogId = 9001 })["Type"]);
            Assert.Equal(1, Convert.ToInt32(Sql("SELECT is_read FROM pre_notification WHERE notify_id = 9001")));
            var t = Text(Post("Transactions", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, LastSyncTime = "" }));
            Assert.Equal("Y", (string)t["NotificationList"].Single(n => (int)n["Id"] == 9001)["IsRead"]);

            // The principal may not mark his salesman's notification
            Assert.Equal("$400|Invalid Notification", (string)Post("UpdateNotificationRead", new { UserId = 9001, BranchId = 9001, DealerId = 9001, CompanyId = 1, LogId = 9002 })["Type"]);
            // An unknown user id is refused as an invalid user, a different message from a
            // notification that belongs to someone else.
            Assert.Equal("$400|Invalid user", (string)Post("UpdateNotificationRead", new { UserId = 424242, BranchId = 9001, DealerId = 9001, CompanyId = 1, LogId = 9001 })["Type"]);
        }

        static string StandIn(string server)
        {
            // Folder of records for one outside server, mail or sms: the CDMS_STUBS_DIR variable
            // when set, otherwise a fixed temp path, with the server name appended.
            return Path.Combine(Environment.GetEnvironmentVariable("CDMS_STUBS_DIR") ?? "/tmp/cdms-outside", server);
        }

        static string WaitForRecord(string server, string text)
        {
            // Polls up to 50 times with 200 ms pauses, about 10 seconds, since the record can
            // appear after the API has answered and the folder may not exist on the first passes.
            for (int i = 0; i < 50; i++)
            {
                if (Directory.Exists(StandIn(server)))
                {
                    // Reads every file on each pass and returns the first whose text contains the
                    // marker; GUID markers keep records from other sends from matching.
                    var hit = Directory.GetFiles(StandIn(server)).Select(File.ReadAllText).FirstOrDefault(s => s.Contains(text));
                    if (hit != null) return hit;
                }
                Thread.Sleep(200);
            }
            // null means nothing arrived in time, which callers turn into a failed NotNull.
            return null;
        }

        [Fact]
        public void SendTestMail_mails_the_addresses_given_and_only_with_the_test_ids()
        {
            // A GUID in the subject makes this send's record unique in the folder.
            string subject = "CDMS test mail " + Guid.NewGuid().ToString("N");
            // All four ids are 999, the combination the mail is sent for; EmailId is a
            // comma-separated list and CCList adds one more recipient.
            var body = new { UserId = 999, BranchId = 999, DealerId = 999, CompanyId = 999, EmailId = "dealer9@zalbevan.test,dse9@zalbevan.test", CCList = "tm1@zalbevan.test", Subject = subject, Body = "<p>Mail check</p>" };
            Assert.Equal(Ok, (string)Post("SendTestMail", body)["Type"]);
            var mail = WaitForRecord("mail", subject);
            Assert.NotNull(mail);
            // Each address becomes its own RCPT TO line, so the second To address and the CC
            // address are both found in the recorded SMTP exchange.
            Assert.Contains("RCPT TO:<dse9@zalbevan.test>", mail);
            Assert.Contains("RCPT TO:<tm1@zalbevan.test>", mail);

            // UserId 1 with the other ids still 999 is refused as invalid input.
            Assert.Equal("$400|Invalid input", (string)Post("SendTestMail", new { UserId = 1, BranchId = 999, DealerId = 999, CompanyId = 999, EmailId = "a@b.test", Subject = "x", Body = "y" })["Type"]);
        }

        [Fact]
        public void SendSMS_with_the_right_code_texts_the_dealer_principals()
        {
            string text = "Dealer meet " + Guid.NewGuid().ToString("N");
            // The code comes from the SMSCode app setting, or 0 when absent, and goes in the query
            // string next to the text escaped by Uri.EscapeDataString.
            long code = long.Parse(ConfigurationManager.AppSettings["SMSCode"] ?? "0");
            var response = Api.Read<JObject>(Api.Post("API/CDMS/Sync/SendSMS?code=" + code + "&sms=" + Uri.EscapeDataString(text), new { }));
            Assert.Equal(Ok, (string)response["Type"]);
            var sms = WaitForRecord("sms", text);
            Assert.NotNull(sms);

            // The same code with an empty sms text is invalid input.
            Assert.Equal("$400|Invalid input", (string)Api.Read<JObject>(Api.Post("API/CDMS/Sync/SendSMS?code=" + code + "&sms=", new { }))["Type"]);
        }

        [Fact]
        public void ResetPwd_with_a_wrong_code_leaves_the_dealer_logins_alone()
        {
            var before = (string)Sql("SELECT password FROM adm_user WHERE adm_user_id = 9001");
            // Code 1 still answers success; the pause lets any work started by the call finish
            // before the password is read again and found unchanged, and code 0 is refused
            // outright.
            var response = Api.Read<JObject>(Api.Post("API/CDMS/Sync/ResetPwd?code=1", new { }));
            Assert.Equal(Ok, (string)response["Type"]);
            Thread.Sleep(500);
            Assert.Equal(before, (string)Sql("SELECT password FROM adm_user WHERE adm_user_id = 9001"));
            Assert.Equal("$400|Invalid input", (string)Api.Read<JObject>(Api.Post("API/CDMS/Sync/ResetPwd?code=0", new { }))["Type"]);
        }

        [Fact]
        public void SendSMS_delivers_percent_plus_and_hash_as_written()
        {
            // The text carries %, + and #, which have their own meaning in a query string unless
            // escaped.
            string text = "Dealer meet " + Guid.NewGuid().ToString("N") + " 20% off + kit #5";
            long code = long.Parse(ConfigurationManager.AppSettings["SMSCode"] ?? "0");
            Assert.Equal(Ok, (string)Post("SendSMS?code=" + code + "&sms=" + Uri.EscapeDataString(text), new { })["Type"]);
            // The marker is the first 44 characters, the 12-character prefix plus the 32-character
            // GUID, stopping before the special characters; the recorded request must then hold
            // the full text in query.text.
            string sms = WaitForRecord("sms", text.Substring(0, 44));
            Assert.NotNull(sms);
            Assert.Equal(text, (string)JObject.Parse(sms)["query"]["text"]);
        }

        [Fact]
        public void Transactions_gives_the_machinery_exchange_model_as_model_not_as_brand()
        {
            // the invoiced lead 9003 takes an old machine in exchange on its sales order 9001
            Api.Db("UPDATE sal_sales_order SET machinery_exch_model_name = 'Old Rotavator', machinery_exchange_model_id = 9001 WHERE sal_sales_order_id = 9001");
            try
            {
                // Runs inside try so the finally resets the sales order columns even when an
                // assertion fails.
                var lead = Text(Post("Transactions", new { UserId = 9002, BranchId = 9001, DealerId = 9001, CompanyId = 1, LastSyncTime = "" }))["Prospects"]
                    .Single(p => (string)p["ProspectCode"] == LeadNo(9003));
                // The exchange name arrives as the model name with its id, while the brand name is
                // an empty string.
                Assert.Equal("Old Rotavator", (string)lead["MachineryExchangeModelName"]);
                Assert.Equal(9001, (int)lead["MachineryExchangeModelId"]);
                Assert.Equal("", (string)lead["MachineryExchangeBrandName"]);
            }
            finally
            {
                // Puts NULL back in both columns so later syncs of lead 9003 see it without an
                // exchange.
                Api.Db("UPDATE sal_sales_order SET machinery_exch_model_name = NULL, machinery_exchange_model_id = NULL WHERE sal_sales_order_id = 9001");
            }
        }
    }
}

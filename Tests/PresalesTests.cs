/*
 * Drives the Presales web API end to end as real calls: each test builds request bodies, posts
 * them, and checks both the JSON answer and the database rows behind it through Api.Db. Post and
 * Rows unwrap the answer envelope in two layers, HTTP status first and then the "Type"/"Text"
 * fields. NewMobile and NewSync hand out fresh phone numbers and sync ids, so leads made by one
 * test or run do not collide with those of another. Several tests chain endpoints: making a lead,
 * then closing it, sending consent, writing a diary entry or pushing it out, then reading it back.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Zalbevan.CDMS.Tests
{
    /// <summary>
    /// Presales jobs, as the sales executive dse2 (user and employee 2001, dealer 2, branch 3, seeded for
    /// these tests) and the principal of dealer 2 (user 3). Each test makes its own leads with fresh mobiles.
    /// </summary>
    public class PresalesTests
    {
        const string Url = "API/CDMS/Presales/";
        static readonly Random random = new Random();
        /// <summary>
        /// Ticks count 100-nanosecond units, so dividing by 10000 gives milliseconds. Seeding the
        /// counter from the clock makes sync ids start above those of earlier runs.
        /// </summary>
        static long lastSync = DateTime.Now.Ticks / 10000;

        /// <summary>
        /// Random is not thread-safe, hence the lock. Next excludes its upper bound, so the result
        /// is "97" plus eight digits, a ten-digit number such as 9712345678.
        /// </summary>
        static string NewMobile() { lock (random) return "97" + random.Next(10000000, 99999999); }
        /// <summary>
        /// The atomic increment gives every call a distinct id, even across threads.
        /// </summary>
        static long NewSync() { return System.Threading.Interlocked.Increment(ref lastSync); }

        /// <summary>
        /// Builds one lead body for dealer 2, branch 3 with a fixed address. Only the mobile, the
        /// due date (today plus expInDays), the user and the model vary. LastName takes the last
        /// four digits of the mobile, e.g. "9712345678" gives "Farmer5678".
        /// </summary>
        static object Prospect(string mobile, int expInDays, int userId = 2001, int modelId = 2)
        {
            return new
            {
                UserId = userId, BranchId = 3, DealerId = 2, CompanyId = 1, FirstName = "Test", LastName = "Farmer" + mobile.Substring(6),
                MobileNumber = mobile, WhatsAppNumber = mobile, LanguageId = 2, ModelId = modelId,
                ExpDeliveryDate = DateTime.Today.AddDays(expInDays), City = "Karnal", Address = "Main Road", State = 2, District = 3,
                Tehsil = 4, VillageId = 5, Pincode = "132114", FollowUpDate = DateTime.Today.AddDays(1), EnquiryDate = DateTime.Now,
                SyncId = NewSync(), LeadType = "1"
            };
        }

        /// <summary>
        /// Requires HTTP 200 even for refusals, because the API reports its own outcome in the
        /// "Type" field, e.g. "$400|Invalid input".
        /// </summary>
        static JObject Post(string path, object body)
        {
            var response = Api.Post(Url + path, body);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return Api.Read<JObject>(response);
        }

        /// <summary>
        /// "Text" holds a JSON array encoded as a string, so it is parsed a second time. Only a
        /// "$200" answer may be read this way.
        /// </summary>
        static JArray Rows(JObject answer)
        {
            Assert.Equal("$200", (string)answer["Type"]);
            return JArray.Parse((string)answer["Text"]);
        }

        /// <summary>Makes one lead of dse2 and returns its id.</summary>
        static int NewLead(string mobile, int expInDays)
        {
            return (int)Rows(Post("NewProspect", new[] { Prospect(mobile, expInDays) }))[0]["PropId"];
        }

        [Fact]
        public void NewProspect_saves_each_lead_numbered_with_its_temperature_and_salesman()
        {
            string m1 = NewMobile(), m2 = NewMobile();
            // Two leads sent in one list, due in 3 and in 60 days, the second with model 3.
            var rows = Rows(Post("NewProspect", new[] { Prospect(m1, 3), Prospect(m2, 60, modelId: 3) }));

            Assert.Equal(2, rows.Count);
            // Both rows must report IsNew 1, with codes carrying the salesman prefix D2001/ENQ/.
            Assert.All(rows, r => { Assert.Equal(1, (int)r["IsNew"]); Assert.StartsWith("D2001/ENQ/", (string)r["PropCode"]); });
            Assert.Equal("dev-dse2-0001", (string)rows[0]["PushMessage"]["devicekey"]);
            // Takes the serial after the last '/'. If the first code ends in 41, the second must
            // end in 42, so one request numbers its leads in order.
            int first = int.Parse(((string)rows[0]["PropCode"]).Split('/').Last());
            Assert.Equal(first + 1, int.Parse(((string)rows[1]["PropCode"]).Split('/').Last()));

            // The lead due in 3 days must be stored as "H+", and the one due in 60 days (next
            // line) as "C".
            Assert.Equal("H+", Api.Db("SELECT current_status FROM pre_enquiry WHERE mob_number = @p0 AND mst_employee_id = 2001", m1));
            Assert.Equal("C", Api.Db("SELECT current_status FROM pre_enquiry WHERE mob_number = @p0 AND mst_model_id = 3", m2));
            Assert.Equal((string)rows[1]["PropCode"], Api.Db("SELECT enquiry_no FROM pre_enquiry WHERE pre_enquiry_id = @p0", (int)rows[1]["PropId"]));
        }

        [Fact]
        public void NewProspect_sent_again_gives_back_the_saved_lead_and_refuses_unknown_users_and_empty_lists()
        {
            string mobile = NewMobile();
            // The same object is posted twice, so mobile, SyncId and every other field repeat
            // exactly.
            var prospect = Prospect(mobile, 10);
            int id = (int)Rows(Post("NewProspect", new[] { prospect }))[0]["PropId"];
            // The repeat must return the first id with IsNew 0 and leave a single row for the
            // mobile.
            var again = Rows(Post("NewProspect", new[] { prospect }))[0];
            Assert.Equal(id, (int)again["PropId"]);
            Assert.Equal(0, (int)again["IsNew"]);
            Assert.Equal(1L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM pre_enquiry WHERE mob_number = @p0", mobile)));

            // Refusals still pass Post's HTTP check: an unknown user 99999 and an empty list each
            // come back with their own "$400" text.
            Assert.Equal("$400|Invalid User", (string)Post("NewProspect", new[] { Prospect(NewMobile(), 10, userId: 99999) })["Type"]);
            Assert.Equal("$400|Invalid input", (string)Post("NewProspect", new object[0])["Type"]);
        }

        [Fact]
        public void NewProspectFM_saves_a_farm_machinery_lead_and_NewLeadMasters_offers_only_the_app_sources()
        {
            string mobile = NewMobile();
            var row = Rows(Post("NewProspectFM", new[] { Prospect(mobile, 20) }))[0];
            // A lead made through NewProspectFM must be stored with enquiry_type "FM".
            Assert.Equal("FM", Api.Db("SELECT enquiry_type FROM pre_enquiry WHERE pre_enquiry_id = @p0 AND mob_number = @p1", (int)row["PropId"], mobile));

            // NewLeadMasters is read with GET, and its answer is not double-encoded: lists sit
            // under "Data".
            var masters = Api.Read<JObject>(Api.Get(Url + "NewLeadMasters"));
            var names = masters["Data"]["LeadTypes"].Select(t => (string)t["name"]).ToList();
            Assert.Contains("Walk-in", names);
            Assert.DoesNotContain("Call Centre", names);
        }

        [Fact]
        public void SaveEndResult_closes_own_leads_only_and_GetMyClosableLeads_lists_the_open_ones_due_in_the_range()
        {
            // Due in 5, 6 and 40 days. Only the first is closed below, so the second stays open
            // inside the 10-day window and the third falls outside it.
            int won = NewLead(NewMobile(), 5), open = NewLead(NewMobile(), 6), later = NewLead(NewMobile(), 40);
            // One request carries two results. The one for enquiry 1 is refused per row (status 0)
            // while the other still goes through.
            var results = Rows(Post("SaveEndResult", new object[]
            {
                new { UserId = 2001, BranchId = 3, DealerId = 2, CompanyId = 1, EnquiryId = won, DecisionId = 1, ModelId = 2,
                      ChasisNumber = "ZTC-T-" + won, PurchaseDate = DateTime.Today, Remarks = "Delivered" },
                new { UserId = 2001, BranchId = 3, DealerId = 2, CompanyId = 1, EnquiryId = 1, DecisionId = 3 }
            }));
            Assert.Equal(1, (int)results[0]["status"]);
            Assert.Equal(0, (int)results[1]["status"]);
            // Closing stores status "WON" and the chassis number sent.
            Assert.Equal("WON", Api.Db("SELECT current_status FROM pre_enquiry WHERE pre_enquiry_id = @p0", won));
            Assert.Equal("ZTC-T-" + won, Api.Db("SELECT end_chasis_no FROM pre_enquiry WHERE pre_enquiry_id = @p0", won));

            // Dates go as yyyy-MM-dd strings. The range today to today+10 should list the open
            // lead due in 6 days, but not the closed one or the one due in 40.
            var closable = Post("GetMyClosableLeads", new
            {
                UserId = 2001, BranchId = 3, DealerId = 2, CompanyId = 1,
                FromDate = DateTime.Today.ToString("yyyy-MM-dd"), ToDate = DateTime.Today.AddDays(10).ToString("yyyy-MM-dd")
            });
            var ids = closable["Data"]["Prospects"].Select(p => (int)p["ProspectId"]).ToList();
            Assert.Contains(open, ids);
            Assert.DoesNotContain(won, ids);
            Assert.DoesNotContain(later, ids);
        }

        [Fact]
        public void SendMessageOfConsent_texts_the_link_and_GetConsentEnquiryStatus_follows_it()
        {
            string mobile = NewMobile();
            NewLead(mobile, 15);
            // Unlike Rows, the status "Text" is a single JSON object.
            Func<string, JObject> status = m => Post("GetConsentEnquiryStatus", new { MobileNumber = m });
            // A fresh lead starts "Consent Pending" before any link is sent.
            Assert.Equal("Consent Pending", (string)JObject.Parse((string)status(mobile)["Text"])["EnquiryStatus"]);

            var sent = Post("SendMessageOfConsent", new { MobileNumber = mobile });
            Assert.Equal("$200", (string)sent["Type"]);
            // Exactly one SMS log row must exist; the fresh mobile keeps earlier runs out of the
            // count.
            Assert.Equal(1L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM adm_sms_log WHERE phone_number = @p0", mobile)));
            Assert.Contains("CustomerConsent?id=", (string)Api.Db("SELECT url FROM consent_link_log WHERE mobile = @p0", mobile));
            Assert.Equal("Consent Link Sent", (string)JObject.Parse((string)status(mobile)["Text"])["EnquiryStatus"]);
        }

        [Fact]
        public void Consent_calls_refuse_a_short_number_and_tell_an_unknown_one()
        {
            // A six-digit number is refused with "$400" by both calls.
            Assert.Equal("$400", (string)Post("SendMessageOfConsent", new { MobileNumber = "981500" })["Type"]);
            Assert.Equal("$400", (string)Post("GetConsentEnquiryStatus", new { MobileNumber = "981500" })["Type"]);
            // Fresh mobiles always start with "97", so 9000000000 can never be a lead made here.
            // Sending to it gives "$500", while asking its status gives "$404".
            Assert.Equal("$500", (string)Post("SendMessageOfConsent", new { MobileNumber = "9000000000" })["Type"]);
            Assert.Equal("$404", (string)Post("GetConsentEnquiryStatus", new { MobileNumber = "9000000000" })["Type"]);
        }

        [Fact]
        public void SaveFollowupDiscussion_keeps_the_diary_and_moves_the_lead_then_GetFollowupDiscussions_lists_it()
        {
            // The lead is due in 40 days. The discussion below moves delivery to 5 days out, and
            // the status must then read "H+".
            int lead = NewLead(NewMobile(), 40);
            long sync = NewSync();
            // Dates here use dd-MM-yyyy. The fixed SyncId lets the same request be resent at the
            // end.
            var request = new
            {
                UserId = 2001, BranchId = 3, DealerId = 2, CompanyId = 1,
                Discussions = new[] { new { EnquiryId = lead, VisitDate = DateTime.Today.ToString("dd-MM-yyyy"),
                    NextFollowupDate = DateTime.Today.AddDays(4).ToString("dd-MM-yyyy"), ExpDeliveryDate = DateTime.Today.AddDays(5).ToString("dd-MM-yyyy"),
                    Discussion = "Demo given, ready to book", SyncId = sync } }
            };
            var saved = Rows(Post("SaveFollowupDiscussion", request))[0];
            Assert.True((int)saved["Result"] > 0);
            Assert.Equal("H+", Api.Db("SELECT current_status FROM pre_enquiry WHERE pre_enquiry_id = @p0", lead));
            // The next follow-up date sent becomes the lead's next_visit_date.
            Assert.Equal(DateTime.Today.AddDays(4), (DateTime)Api.Db("SELECT next_visit_date FROM pre_enquiry WHERE pre_enquiry_id = @p0", lead));

            var diary = Rows(Post("GetFollowupDiscussions", new { UserId = 2001, BranchId = 3, DealerId = 2, CompanyId = 1, EnquiryId = lead }));
            Assert.Single(diary);
            Assert.Equal("Demo given, ready to book", (string)diary[0]["Discussion"]);
            Assert.StartsWith("D2001/FUD/", (string)diary[0]["Code"]);

            // Resending the identical request, same SyncId included, gives Result 0 and adds no
            // second diary row.
            Assert.Equal(0, (int)Rows(Post("SaveFollowupDiscussion", request))[0]["Result"]);
            Assert.Equal(1L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM pre_enquiry_followup_diary WHERE pre_enquiry_id = @p0", lead)));
        }

        [Fact]
        public void SaveFollowupDiscussion_refuses_a_bad_date_and_skips_another_dealers_lead()
        {
            // Each call takes a new SyncId, so any refusal comes from the lead or the date, not
            // from a repeat.
            Func<int, string, JObject> save = (lead, date) => Post("SaveFollowupDiscussion", new
            {
                UserId = 2001, BranchId = 3, DealerId = 2, CompanyId = 1,
                Discussions = new[] { new { EnquiryId = lead, VisitDate = date, NextFollowupDate = date, ExpDeliveryDate = date, Discussion = "x", SyncId = NewSync() } }
            });
            // A yyyy-MM-dd date refuses the whole request with "$400|Invalid input" instead of
            // giving a per-row result.
            Assert.Equal("$400|Invalid input", (string)save(5, "2026-12-31")["Type"]);
            // With a valid date, enquiry 1 is answered per row: Result 0 and "Invalid enquiry".
            var foreign = Rows(save(1, DateTime.Today.ToString("dd-MM-yyyy")))[0];
            Assert.Equal(0, (int)foreign["Result"]);
            Assert.Equal("Invalid enquiry", (string)foreign["Message"]);
        }

        [Fact]
        public void SaveEmployeeTarget_sets_the_month_and_the_statistics_count_against_it()
        {
            // The principal (user 3) sets 40 enquiries and 8 deliveries for employee 2001 in the
            // current month.
            var target = Post("SaveEmployeeTarget", new { UserId = 3, BranchId = 3, DealerId = 2, CompanyId = 1, EmployeeId = 2001, EnquiryCount = 40, DeliveryCount = 8 });
            Assert.Equal("$200", (string)target["Type"]);
            Assert.Equal(40, Convert.ToInt32(Api.Db("SELECT enquiry_target FROM pre_employee_target WHERE mst_employee_id = 2001 AND target_year = YEAR(NOW()) AND target_month = MONTH(NOW())")));

            var request = new { UserId = 2001, BranchId = 3, DealerId = 2, CompanyId = 1, Year = DateTime.Today.Year, Month = DateTime.Today.Month };
            // The statistics are read before and after adding one lead due in 2 days. That lead
            // must raise HotPlus by exactly one.
            var before = Rows(Post("GetEmployeeTargetStatistics", request)).Single();
            NewLead(NewMobile(), 2);
            var after = Rows(Post("GetEmployeeTargetStatistics", request)).Single();
            Assert.Equal(2001, (int)after["EmployeeId"]);
            Assert.Equal(40, (int)after["EnquiryTarget"]);
            Assert.Equal((int)before["HotPlus"] + 1, (int)after["HotPlus"]);
            // Counts this month's leads of employee 2001 at dealer 2, from earlier tests and runs
            // too.
            long made = Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM pre_enquiry WHERE mst_employee_id = 2001 AND adm_dealer_id = 2"
                + " AND YEAR(enquiry_date) = YEAR(NOW()) AND MONTH(enquiry_date) = MONTH(NOW())"));
            // Expects the percentage of the 40 target, rounded half away from zero. For example, 7
            // leads give 700 / 40 = 17.5, which rounds to 18.
            Assert.Equal((int)Math.Round(made * 100 / 40.0, MidpointRounding.AwayFromZero), (int)after["EnquiryRatio"]);

            // Covers the first of this month to today, asked by the principal, and must list both
            // 2001 and 3 as employees.
            var range = Post("GetEmployeeTargetStatisticsDateRangeWise", new
            {
                UserId = 3, BranchId = 3, DealerId = 2, CompanyId = 1,
                FromDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), ToDate = DateTime.Today
            });
            var employees = range["Data"].Select(r => (int)r["EmployeeId"]).ToList();
            Assert.Contains(2001, employees);
            Assert.Contains(3, employees);
        }

        [Fact]
        public void SaveEmployeeTarget_refuses_another_dealers_employee_more_deliveries_than_enquiries_and_an_unknown_user()
        {
            // Returns only the "Type" text, so each refusal message is compared exactly.
            Func<int, int, int, int, string> save = (user, employee, enquiries, deliveries) => (string)Post("SaveEmployeeTarget",
                new { UserId = user, BranchId = 3, DealerId = 2, CompanyId = 1, EmployeeId = employee, EnquiryCount = enquiries, DeliveryCount = deliveries })["Type"];
            // In order: employee 5 under dealer 2; 5 deliveries against 3 enquiries; unknown user
            // 99999, whose message is spelled "Invalid user" here, unlike NewProspect's "Invalid
            // User"; and zero enquiries.
            Assert.Equal("$400|Invalid Employee", save(3, 5, 10, 2));
            Assert.Equal("$400|Invalid Delivery Param", save(3, 2001, 3, 5));
            Assert.Equal("$400|Invalid user", save(99999, 2001, 10, 2));
            Assert.Equal("$400|Invalid input", save(3, 2001, 0, 2));
        }

        [Fact]
        public void GenerateVyomLead_pushes_the_lead_and_SaveCDMSEnquiryStatus_records_what_Vymo_sends_back()
        {
            int lead = NewLead(NewMobile(), 12);
            // This endpoint takes snake_case keys.
            var pushed = Post("GenerateVyomLead", new { enquiry_id = lead, adm_dealer_id = 2, model_id = 0 });
            Assert.Equal("$200", (string)pushed["Type"]);
            // The push must store an id starting "VL" and log is_success "Y".
            string vymoId = (string)Api.Db("SELECT vymo_lead_id FROM trn_vymo_lead WHERE pre_enquiry_id = @p0", lead);
            Assert.StartsWith("VL", vymoId);
            Assert.Equal("Y", Api.Db("SELECT is_success FROM trn_vymo_push_log WHERE pre_enquiry_id = @p0", lead));

            // The status sent back against that id is written into the lead's row.
            Assert.Equal("$200", (string)Post("SaveCDMSEnquiryStatus", new { vymo_lead_id = vymoId, status = "Contacted", executive_name = "R. Verma" })["Type"]);
            Assert.Equal("Contacted", Api.Db("SELECT status FROM trn_vymo_lead WHERE vymo_lead_id = @p0", vymoId));

            // Wrong dealer and unknown id must each give an answer starting "$500". Only the
            // prefix is checked.
            Assert.StartsWith("$500", (string)Post("GenerateVyomLead", new { enquiry_id = lead, adm_dealer_id = 1, model_id = 0 })["Type"]);
            Assert.StartsWith("$500", (string)Post("SaveCDMSEnquiryStatus", new { vymo_lead_id = "VL-unknown", status = "Contacted" })["Type"]);
        }

        [Fact]
        public void GenerateVyomLeadInBulk_pushes_the_open_leads_not_yet_pushed()
        {
            string mobile = NewMobile();
            // Two leads share one mobile, due in 12 and 30 days.
            int lead = NewLead(mobile, 12), second = NewLead(mobile, 30);
            var answer = Api.Read<JObject>(Api.Get(Url + "GenerateVyomLeadInBulk"));
            Assert.Equal("$200", (string)answer["Type"]);
            Assert.StartsWith("VL", (string)Api.Db("SELECT vymo_lead_id FROM trn_vymo_lead WHERE pre_enquiry_id = @p0", lead));

            // Two leads of one phone get one Vymo lead id, yet each keeps its own row and is not sent again
            Assert.Equal(Api.Db("SELECT vymo_lead_id FROM trn_vymo_lead WHERE pre_enquiry_id = @p0", lead),
                Api.Db("SELECT vymo_lead_id FROM trn_vymo_lead WHERE pre_enquiry_id = @p0", second));
            // A second bulk run, whose answer is ignored.
            Api.Get(Url + "GenerateVyomLeadInBulk");
            // Falls back to /tmp/cdms-outside when CDMS_STUBS_DIR is unset.
            string vymo = Path.Combine(Environment.GetEnvironmentVariable("CDMS_STUBS_DIR") ?? "/tmp/cdms-outside", "vymo");
            // Exactly two files under the vymo folder must mention the mobile, one per lead. So
            // neither lead was sent again by the second run.
            Assert.Equal(2, Directory.GetFiles(vymo).Count(f => File.ReadAllText(f).Contains(mobile)));
        }
    }
}

/*
 * Exercises the dealer service's warranty, packing, dispatch, follow-up, readiness and
 * dealer-report endpoints end to end against the seeded database. Every call goes through Post,
 * which prefixes the service route and reads a Response whose Type is "$200" on success, or
 * "$400|message" or "$500|message" on refusal or error. Rows accepts only success and parses Text
 * as a JSON array. Claim and SaveClaims build request bodies, and Day makes every date relative to
 * today so the seed stays usable on any run. Results are checked in the answers and directly in
 * tables through Api.Db queries. Several tests chain calls whose order matters, such as claim,
 * then pack, then dispatch.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using Zalbevan.CDMS.BusinessModel.Account;

namespace Zalbevan.CDMS.Tests
{
    /// <summary>
    /// Warranty claims and their tax invoices, packing slips and process LRs, follow-ups and
    /// readiness, dealer report and e-invoice eligibility. Seed rows of Database/seed/013_warranty.sql:
    /// job cards 13001, 13002 (tractor) and 13003 (farm machinery) of dealer 1, branch 1; warranty types
    /// 13001-13003; sold tractors 13001 and 13002; allotments 13001, 13002 (tractor) and 13003 (implement).
    /// A claim is one per job card and warranty type, so each test claims its own pair.
    /// </summary>
    public class WarrantyTests
    {
        /// <summary>
        /// Formats today shifted by the given days as dd-MM-yyyy under the invariant culture, so
        /// request text and expected dates agree on any machine; Day(-1) is yesterday and Day(7) a
        /// week ahead. Dates in the answers are compared with this same text, so the service has to
        /// echo this format.
        /// </summary>
        static string Day(int days) { return DateTime.Today.AddDays(days).ToString("dd-MM-yyyy", CultureInfo.InvariantCulture); }

        static Response Post(string path, object body)
        {
            // Every endpoint here shares this route prefix and only the endpoint name varies, e.g.
            // "SaveWarrantyClaim" posts to API/CDMS/Service/SaveWarrantyClaim.
            return Api.Read<Response>(Api.Post("API/CDMS/Service/" + path, body));
        }

        static JArray Rows(Response r)
        {
            // Fails the test at once on any answer other than a plain "$200", so calls expected to
            // be refused are checked through Type directly and never through Rows.
            Assert.Equal("$200", r.Type);
            // Only array answers go through here; the dealer summary and eligibility answers are
            // objects and are parsed with JObject.Parse instead.
            return JArray.Parse(r.Text);
        }

        static int PartId(int jobcardPart)
        {
            // Looks up the part behind a job-card part line, so a claim's PartId always matches
            // the seeded job-card row rather than a hard-coded id.
            return Convert.ToInt32(Api.Db("SELECT part_id FROM srv_jobcard_part_dtl WHERE srv_jobcard_part_dtl_id = @p0", jobcardPart));
        }

        static object Claim(long sync, int jobcard, int type, int claimId = 0, int jobcardPart = 0, int qty = 1)
        {
            // A ClaimId of 0 raises a new claim and a non-zero one rewrites that claim. Every
            // claim carries one labour line of 1200 whose JobcardJobId is set to the job card id.
            // With jobcardPart 0 the PartList is null, giving a labour-only claim, which the
            // refusal cases use. The complaint date is five days back, the repair three and the
            // claim one.
            return new
            {
                SyncId = sync, ClaimId = claimId, JobcardId = jobcard, WarrantyTypeId = type, FailureOperationId = 9011,
                ClaimDate = Day(-1), ComplaintDate = Day(-5), RepairtDate = Day(-3), Hours = 400, Complaint = "Noise", Observation = "Worn", Comments = "",
                LabourList = new[] { new { JobcardJobId = jobcard, LabourId = 2, LabourAmt = 1200m, DefectId = 1, IdentificationId = 13011, Charges = 0m } },
                PartList = jobcardPart == 0 ? null : new[] { new { JobcardPartId = jobcardPart, PartId = PartId(jobcardPart), Qty = qty, DefectId = 2, IdentificationId = 13012, IsFOC = "N" } }
            };
        }

        static Response SaveClaims(int dealer, params object[] claims)
        {
            // Dealer 1 sends user 2 and branch 1; any other dealer id sends user 3 and branch 3,
            // which lets a test submit dealer 1's job card as dealer 2.
            return Post("SaveWarrantyClaim", new { UserId = dealer == 1 ? 2 : 3, BranchId = dealer == 1 ? 1 : 3, DealerId = dealer, CompanyId = 1, ClaimList = claims });
        }

        static JArray History(string by, string search, int type = 0)
        {
            // Always asks as dealer 1. The claim-number search uses the code "cn", and an empty
            // code and search together with a warranty type lists the claims of that type.
            return Rows(Post("WarrantyClaimHistory", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, WarrantyTypeId = type, SearchBy = by, Search = search }));
        }

        /// <summary>
        /// Identity-only body for the list endpoints that need nothing else.
        /// </summary>
        static readonly object Dealer1 = new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1 };

        [Fact]
        public void SaveWarrantyClaim_numbers_the_claims_prices_their_parts_and_history_returns_them()
        {
            // Two claims in one request, both of warranty type 13003, on job cards 13001 and 13002
            // with parts 13001 and 13003; the answer holds one row per claim with its own Status,
            // ClaimNo and ClaimId.
            var saved = Rows(SaveClaims(1, Claim(21001, 13001, 13003, 0, 13001, 1), Claim(21002, 13002, 13003, 0, 13003, 1)));

            Assert.Equal(2, saved.Count);
            Assert.All(saved, s => Assert.Equal(1, (int)s["Status"]));
            var no = (string)saved[0]["ClaimNo"];
            // Claim numbers start with the dealer code and "/WC/", and the two claims of a single
            // request get different numbers.
            Assert.StartsWith("D1001/WC/", no);
            Assert.NotEqual(no, (string)saved[1]["ClaimNo"]);
            var claimId = (int)saved[0]["ClaimId"];
            // The request carried no price, so the stored unit price of 3650 is filled in by the
            // service from the part.
            Assert.Equal(3650m, Convert.ToDecimal(Api.Db("SELECT unit_price FROM srv_warranty_claim_part WHERE warranty_claim_hdr_id = @p0", claimId)));

            // Single also asserts that the claim number matches exactly one claim.
            var found = History("cn", no).Single();
            Assert.Equal(claimId, (int)found["ClaimId"]);
            Assert.Equal("D1001/JC/13001", (string)found["JobcardNo"]);
            Assert.Equal("P.D.I", (string)found["WarrantyType"]);
            // A freshly saved claim is in status SUB.
            Assert.Equal("SUB", (string)found["StatusCode"]);
            Assert.Equal("SP-CP-003", (string)found["PartList"][0]["PartNo"]);
            Assert.Equal(1200m, (decimal)found["LabourList"][0]["LabourAmt"]);
            // The type filter alone is enough to find the second claim.
            Assert.Contains(History("", "", 13003), c => (int)c["ClaimId"] == (int)saved[1]["ClaimId"]);
            // rendering the tax invoice PDF fails here (no ASP.NET host): the mail endpoint reports that error
            Assert.Equal("$500|Error occurred, please try again", Post("SendWarrantyTaxInvoiceEmail", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, ClaimId = claimId, PdfType = 1 }).Type);
        }

        [Fact]
        public void Claims_refuse_a_repeat_another_dealers_job_card_and_an_unknown_warranty_type_and_are_rewritten_while_submitted()
        {
            var first = Rows(SaveClaims(1, Claim(21101, 13001, 13002, 0, 13002, 2))).Single();
            // The same job card and type again with ClaimId 0 is refused for the whole request
            // with "$400", not reported in a per-claim row.
            Assert.Equal("$400|A claim of this warranty type is already raised for the job card", SaveClaims(1, Claim(21102, 13001, 13002)).Type);
            // Dealer 2 may not claim against job card 13001, which belongs to dealer 1.
            Assert.Equal("$400|Invalid job card", SaveClaims(2, Claim(21103, 13001, 13001)).Type);
            Assert.Equal("$400|Invalid warranty type", SaveClaims(1, Claim(21104, 13001, 99)).Type);

            var id = (int)first["ClaimId"];
            // Resubmitting with the claim's own id and a quantity of 1 keeps the claim number. The
            // stored part quantity then sums to 1, not 2 + 1 = 3, so a rewrite replaces the part
            // lines instead of adding to them.
            var again = Rows(SaveClaims(1, Claim(21105, 13001, 13002, id, 13002, 1))).Single();
            Assert.Equal((string)first["ClaimNo"], (string)again["ClaimNo"]);
            Assert.Equal(1, Convert.ToInt32(Api.Db("SELECT SUM(qty) FROM srv_warranty_claim_part WHERE warranty_claim_hdr_id = @p0", id)));
        }

        [Fact]
        public void Claim_history_and_PDFs_answer_invalid_type_search_or_claim()
        {
            // Type 99 is not a seeded warranty type.
            Assert.Equal("$400|Invalid Warranty Type", Post("WarrantyClaimHistory", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, WarrantyTypeId = 99 }).Type);
            // "xx" is not a known search code.
            Assert.Equal("$400|Invalid Search Criteria", Post("WarrantyClaimHistory", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, SearchBy = "xx", Search = "1" }).Type);
            Assert.Equal("$400|No Claims found.", Post("WarrantyClaimHistory", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, SearchBy = "cn", Search = "NO-SUCH" }).Type);
            // Ids that match nothing, shared by all four PDF endpoints; the tax-invoice endpoint
            // words its refusal differently from the other three.
            var none = new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, ClaimId = 999999, PdfType = 1, ProcessLR_Id = 999999 };
            Assert.Equal("$400|Invalid Claim", Post("GetWarrantyClaimPDF", none).Type);
            Assert.Equal("$400|Invalid Claim", Post("FM_GetWarrantyClaimPDF", none).Type);
            Assert.Equal("$400|Invalid Tax Invoice", Post("GetWarrantyTaxInvoicePDF", none).Type);
            Assert.Equal("$400|Invalid Claim", Post("ProcessLRPDF", none).Type);
        }

        [Fact]
        public void SaveWarrantyClaimMachinery_takes_only_machinery_job_cards_and_its_history_lists_them()
        {
            // One machinery job card and one tractor job card go in a single request. The request
            // still succeeds: the good claim is saved and the other comes back as a row carrying
            // only a Message.
            var saved = Rows(Post("SaveWarrantyClaimMachinery", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, ClaimList = new[] { Claim(21201, 13003, 13001, 0, 13004, 1), Claim(21202, 13002, 13002) } }));

            Assert.Equal(1, (int)saved[0]["Status"]);
            Assert.Equal("Invalid job card", (string)saved[1]["Message"]);
            var list = Rows(Post("WarrantyClaimHistoryMachinery", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, SearchBy = "cn", Search = (string)saved[0]["ClaimNo"] }));
            Assert.Equal("D1001/JC/13003", (string)list.Single()["JobcardNo"]);
            // The saved header is flagged as machinery.
            Assert.Equal(1, Convert.ToInt32(Api.Db("SELECT is_machinery FROM srv_warranty_claim_hdr WHERE warranty_claim_hdr_id = @p0", (int)saved[0]["ClaimId"])));
        }

        [Fact]
        public void packing_a_claims_parts_and_dispatching_it_on_a_process_LR_moves_it_and_both_histories_show_it()
        {
            // A claim on job card 13002 with type 13001 and one unit of part 13003, to be packed
            // and then dispatched.
            var claim = Rows(SaveClaims(1, Claim(22001, 13002, 13001, 0, 13003, 1))).Single();
            var no = (string)claim["ClaimNo"];
            var id = (int)claim["ClaimId"];
            var part = Rows(Post("PackingSlipClaimSearch", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, ClaimNo = no })).Single();
            // The packing search returns the claim's part with its stored price of 980.
            Assert.Equal(980m, (decimal)part["UnitPrice"]);
            // Checks the raw text, so it holds whether or not the answer lists rows. The trailing
            // comma stops an id from matching a longer id that starts with it, e.g. 12 inside 123.
            Assert.DoesNotContain("\"ClaimId\":" + id + ",", Post("ProcessLRClaimSearch", Dealer1).Text);

            // Builds a packing request with one slip and one line for the given quantity; the
            // price and total stay 980 whatever the quantity.
            Func<int, Response> pack = qty => Post("SavePackingSlip", new
            {
                UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1,
                PackingSlipList = new[] { new { SyncId = 22002L, PackingSlipId = 0, PackingSlipDate = Day(0), PackingType = 1, PackingNo = 1,
                    PartList = new[] { new { ClaimPartId = (int)part["ClaimPartId"], PartId = (int)part["PartId"], Qty = qty, UnitPrice = 980m, Total = 980m, PackingNo = 1, PackingType = 1 } } } }
            });
            // Two units exceed the single unit claimed, so the whole slip is refused.
            Assert.Equal("$400|Invalid claim part or quantity beyond the claimed quantity left to pack", pack(2).Type);
            var slip = Rows(pack(1)).Single();
            Assert.StartsWith("D1001/PS/", (string)slip["PackingSlipNo"]);
            // Packing moves the claim header to PKD.
            Assert.Equal("PKD", Api.Db("SELECT status_code FROM srv_warranty_claim_hdr WHERE warranty_claim_hdr_id = @p0", id));
            var listed = Rows(Post("PackingSlipHistory", Dealer1)).Single(s => (int)s["PackingSlipId"] == (int)slip["PackingSlipId"]);
            Assert.Equal(no, (string)listed["PartList"][0]["ClaimNo"]);
            // Packing type 1 is shown as "Carton box".
            Assert.Equal("Carton box", (string)listed["PartList"][0]["PackingType"]);
            // Once packed, the claim can no longer be rewritten.
            Assert.Equal("$400|Claim is already packed or dispatched", SaveClaims(1, Claim(22003, 13002, 13001, id, 13003, 1)).Type);

            // Only after packing does the claim become available for a process LR.
            Assert.Contains(Rows(Post("ProcessLRClaimSearch", Dealer1)), c => (int)c["ClaimId"] == id);
            // Kept as a function so the identical request, same SyncId included, can be sent a
            // second time at the end.
            Func<Response> dispatch = () => Post("SaveProcessLR", new
            {
                UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1,
                ProcessLRList = new[] { new { SyncId = 22004L, ProcessLRId = 0, DispatchDate = Day(0), NoOfCases = 2, LRNo = "LR-22004", LRDate = Day(0), Transporter = "Punjab Roadways", ClaimList = new[] { new { ClaimId = id } } } }
            });
            var lr = Rows(dispatch()).Single();
            Assert.StartsWith("D1001/LR/", (string)lr["ProcessLRNo"]);
            // Dispatch moves the claim header to DSP.
            Assert.Equal("DSP", Api.Db("SELECT status_code FROM srv_warranty_claim_hdr WHERE warranty_claim_hdr_id = @p0", id));
            var hist = Rows(Post("ProcessLRHistory", Dealer1)).Single(l => (int)l["ProcessLRId"] == (int)lr["ProcessLRId"]);
            Assert.Equal(2, (int)hist["NoOfCases"]);
            Assert.Equal("LR-22004", (string)hist["ClaimList"][0]["LRNo"]);
            // rendering the process LR PDF fails here (no ASP.NET host): the mail endpoint reports that error
            Assert.Equal("$500|Error occurred, please try again", Post("SendProcessLREmail", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, ProcessLR_Id = (int)lr["ProcessLRId"] }).Type);
            // A second dispatch of the same claim is refused because it is no longer in the packed
            // state.
            Assert.Equal("$400|Claim not ready for dispatch", dispatch().Type);
        }

        [Fact]
        public void a_follow_up_sets_the_next_service_and_its_count_and_a_past_due_date_makes_the_tractor_missed()
        {
            // Due in seven days, with 300 next-due hours.
            var saved = Post("SaveFollowup", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, TractorId = 13001, ChasisNo = "ZTC1300001", ServiceDueDate = Day(7), ServiceType = 1, NextDueHours = 300, Comments = "Will come on Sunday" });
            Assert.Equal("$200", saved.Type);
            // Reads the current highest count first, or 0 when the tractor has no count rows, so
            // the expected count after one SaveFollowUpCount is that value plus 1.
            var count = Convert.ToInt32(Api.Db("SELECT IFNULL(MAX(follow_up_count), 0) FROM srv_followup_count WHERE chassis_id = @p0", 13001));
            Assert.Equal("$200", Post("SaveFollowUpCount", new { TractorId = 13001 }).Type);

            var due = Rows(Post("GetServiceFollowUps", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, FromDate = "", ToDate = "", SearchString = "ZTC1300001" })).Single();
            Assert.Equal(Day(7), (string)due["ServiceDueDate"]);
            // Hours come back as text.
            Assert.Equal("300", (string)due["ServiceDueHours"]);
            Assert.Equal("Will come on Sunday", (string)due["Comments"]);
            Assert.Equal(count + 1, (int)due["FollowUpCounts"]);
            // Tractor 13001 is also listed by the no-show search.
            Assert.Contains(Rows(Post("GetNoShowTractors", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, FromDate = "", ToDate = "", SearchString = "ZTC1300001" })), t => (int)t["TractorId"] == 13001);

            // A no-show follow-up for tractor 13002, dated ten days back.
            Assert.Equal("$200", Post("SaveNoshowFollowup", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, TractorId = 13002, ChasisNo = "ZTC1300002", ServiceDueDate = Day(-10), Comments = "Did not turn up" }).Type);
            // With its due date passed, tractor 13002 is listed as missed with that date.
            var missed = Rows(Post("GetMissedServiceTractors", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, FromDate = "", ToDate = "", SearchString = "ZTC1300002" })).Single();
            Assert.Equal(Day(-10), (string)missed["ServiceDueDate"]);
            Assert.Equal("$400|No data found", Post("GetFollowupsList", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, FollowupType = "S", SearchString = "ZTC1300002" }).Type);
            // Tractor id 1 without a chassis number is refused.
            Assert.Equal("$400|Invalid Chassis Number", Post("SaveFollowup", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, TractorId = 1, ServiceDueDate = Day(7) }).Type);
            Assert.Equal("$400|Tractor Id Invalid", Post("SaveFollowUpCount", new { TractorId = 1 }).Type);
        }

        [Fact]
        public void readiness_saved_for_an_allotment_moves_it_to_the_done_list_with_its_checklist()
        {
            // Saves readiness for one id with tomorrow's date; the checklist travels as
            // comma-separated text of checklist ids.
            Func<string, int, string, Response> save = (path, id, checks) => Post(path, new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, Id = id, ReadinessDate = Day(1), IsAccessoriesFit = "Y", CheckList = checks, AccessoriesList = "" });
            // IsDone "N" lists allotments still waiting, and "Y" lists those done.
            Func<string, string, JArray> list = (path, done) => Rows(Post(path, new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, FromDate = "", ToDate = "", IsDone = done }));

            Assert.Contains(list("GetReadinessList", "N"), a => (int)a["Id"] == 13002);
            Assert.Equal("$200", save("SaveServiceReadiness", 13002, "1,2").Type);
            var done = list("GetReadinessList", "Y").Single(a => (int)a["Id"] == 13002);
            Assert.Equal(Day(1), (string)done["ReadinessDate"]);
            // Checklist ids are sorted before comparing, since the answer's order is not relied
            // on.
            Assert.Equal(new[] { 1, 2 }, done["ReadinessChecklist"].Select(c => (int)c["ChecklistId"]).OrderBy(c => c).ToArray());

            // The tractor endpoint refuses 13003, which is an implement allotment.
            Assert.Equal("$400|Invalid Allotment Id", save("SaveServiceReadiness", 13003, "1").Type);
            // An unknown checklist id 999 ends in the generic error rather than a field message.
            Assert.Equal("$400|Error occurred, please try again", save("SaveServiceReadiness", 13002, "1,999").Type);
            // The farm machinery endpoint accepts the implement allotment.
            Assert.Equal("$200", save("SaveFMServiceReadiness", 13003, "2").Type);
            var implement = list("GetFMReadinessList", "Y").Single(a => (int)a["Id"] == 13003);
            Assert.Equal(2, (int)implement["ReadinessChecklist"][0]["ChecklistId"]);
            Assert.Equal("ZR 150 Rotavator", (string)implement["ModelName"]);
        }

        [Fact]
        public void dealer_summary_counts_the_dealers_stock_and_e_invoice_eligibility_follows_the_dealer()
        {
            // The answer is a single object of counts.
            var summary = JObject.Parse(Post("SummaryReportDetailsByDealerCode", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, DealerCode = "D1001" }).Text);
            // The expected in-stock count is counted directly from the chassis table for dealer 1.
            Assert.Equal(Convert.ToInt32(Api.Db("SELECT COUNT(*) FROM trn_chassis WHERE adm_dealer_id = @p0 AND status = 'IN_STOCK'", 1)), (int)summary["Tractor_InStock"]);
            // Warm enquiries are counted from the first of April of the current financial year.
            // From April on, that is January of this year plus three months; before April, the
            // same of the previous year. So in February the window starts at the April of the year
            // before.
            Assert.Equal(Convert.ToInt32(Api.Db("SELECT COUNT(*) FROM pre_enquiry WHERE adm_dealer_id = @p0 AND current_status = 'W' AND enquiry_date >= IF(MONTH(CURDATE()) >= 4, MAKEDATE(YEAR(CURDATE()), 1) + INTERVAL 3 MONTH, MAKEDATE(YEAR(CURDATE()) - 1, 1) + INTERVAL 3 MONTH)", 1)), (int)summary["Enquiry_Warm"]);
            // An empty dealer code is refused.
            Assert.Equal("$400|Invalid input", Post("SummaryReportDetailsByDealerCode", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, DealerCode = "" }).Type);

            // Eligibility follows the dealer in the request: dealer 1 is eligible, dealer 2 is
            // not.
            Assert.True((bool)JObject.Parse(Post("DealerEligibilityCheck", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1 }).Text)["IsEligible"]);
            Assert.False((bool)JObject.Parse(Post("DealerEligibilityCheck", new { UserId = 3, BranchId = 3, DealerId = 2, CompanyId = 1 }).Text)["IsEligible"]);
        }
    }
}

/*
 * Exercises the installer, call-centre, oil-invoice and OEM complaint endpoints end to end,
 * checking each reply against rows read back from the shared database. Each test posts a JSON body
 * through Api.Post to the in-memory server and decodes the Response envelope: Type carries "$200"
 * or "$400|message", and Text carries the payload as a JSON string. Small helpers fill in the
 * common body (user 12001 at branch 1, dealer 1, company 1), so each test states only the
 * installation ids and dates it uses. Dates go out as dd-MM-yyyy strings counted from today, so
 * the expectations hold on any day of the run. The oil tests first upload invoice lines to the
 * supplier stub named by the WebApiBaseUrl setting, then ask the controller to book them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MySqlConnector;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.CallCenter;
using Zalbevan.CDMS.BusinessModel.Installer;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Repository.Implementations.Service;

namespace Zalbevan.CDMS.Tests
{
    /// <summary>
    /// Installations, call-centre leads, complaints and oil invoices, OEM complaints. Seed rows of
    /// Database/seed/012_install.sql: installer user 12001 (employee 3001); pending installations 12001 (tractor)
    /// and 12002 (its rotavator) of challan 12001, 12003-12005 tractors, 12006 an FM challan's implement,
    /// 12007/12008 another installer's; complaints 12001-12008; OEM complaint 12001. Each test uses its own rows.
    /// </summary>
    public class InstallTests
    {
        /// <summary>
        /// Formats today shifted by the given number of days in the dd-MM-yyyy form the endpoints
        /// read. The invariant culture keeps the local calendar and separators out of it. For
        /// example, Day(-1) is yesterday and Day(90) is ninety days on.
        /// </summary>
        static string Day(int days) { return DateTime.Today.AddDays(days).ToString("dd-MM-yyyy", CultureInfo.InvariantCulture); }

        /// <summary>
        /// Prefixes the route with API/CDMS/ and decodes the whole reply as a Response, so callers
        /// read the status from Type and parse the payload, still a JSON string, from Text.
        /// </summary>
        static Response Post(string path, object body)
        {
            return Api.Read<Response>(Api.Post("API/CDMS/" + path, body));
        }

        /// <summary>
        /// Fetches one of the installer's lists for the given user at branch 1 of dealer 1. On any
        /// Type other than "$200" it returns a freshly constructed M_Install_Response instead of
        /// trying to parse the message, so a refused call shows up as rows missing from the
        /// assertions.
        /// </summary>
        static M_Install_Response List(string path, int user = 12001)
        {
            var r = Post("Installer/" + path, new { UserId = user, BranchId = 1, DealerId = 1, CompanyId = 1 });
            return r.Type == "$200" ? JsonConvert.DeserializeObject<M_Install_Response>(r.Text) : new M_Install_Response();
        }

        /// <summary>
        /// Sends any number of rows in one InstallList for installer 12001. The endpoint answers
        /// each row separately, so one call can check several validation cases in order.
        /// </summary>
        static Response Save(string path, params object[] rows)
        {
            return Post("Installer/" + path, new { UserId = 12001, BranchId = 1, DealerId = 1, CompanyId = 1, InstallList = rows });
        }

        /// <summary>
        /// Builds one installation row with hours reading 4, e-install Y and farmer kit N. The
        /// check ids passed in become CheckList, which the save stores comma-joined, as the
        /// DONE|12001,12002|4|Y|N expectation shows.
        /// </summary>
        static object Row(int id, string date, string next, params int[] checks)
        {
            return new { InstallId = id, InstallDate = date, NextServiceDate = next, HoursReading = "4", EInstall = "Y", FarmerKit = "N", CheckList = checks };
        }

        /// <summary>
        /// Asks to move an installation to a new install date with a new service due date. The
        /// tests below show the new date may not be before today and must be before the due date.
        /// </summary>
        static Response Move(string path, int id, string date, string due)
        {
            return Post("Installer/" + path, new { UserId = 12001, BranchId = 1, DealerId = 1, CompanyId = 1, InstallId = id, InstallDate = date, ServiceDueDate = due });
        }

        [Fact]
        public void SaveInstallation_marks_the_installation_done_with_its_checklist_and_drops_it_from_the_list()
        {
            // Checking that 12004 is pending first means the later DoesNotContain proves the save
            // removed it, not that it was never listed.
            Assert.Contains(List("GetInstallListNew").InstallList, i => i.InstallId == 12004);
            // Saves 12004 as installed today, with the next service 90 days out and checklist
            // points 12001 and 12002.
            var r = Save("SaveInstallation", Row(12004, Day(0), Day(90), 12001, 12002));
            Assert.Equal("$200", r.Type);
            var saved = JsonConvert.DeserializeObject<List<M_Install_Process_Response>>(r.Text).Single();
            Assert.Equal(12004, saved.InstallId);
            Assert.Equal(1, saved.Status);
            // CONCAT_WS joins the stored columns with '|', so status, checklist, hours, e-install
            // and farmer kit are checked in one query.
            Assert.Equal("DONE|12001,12002|4|Y|N", Api.Db("SELECT CONCAT_WS('|', status, check_list, hours_reading, e_install, farmer_kit) FROM sal_install_process WHERE sal_install_process_id = @p0", 12004));
            // The next service date is read back as a DateTime, so it is compared with today plus
            // 90 days rather than with the dd-MM-yyyy string that was sent.
            Assert.Equal(DateTime.Today.AddDays(90), (DateTime)Api.Db("SELECT next_service_due_date FROM sal_install_process WHERE sal_install_process_id = @p0", 12004));
            Assert.DoesNotContain(List("GetInstallListNew").InstallList, i => i.InstallId == 12004);
            // the service side: install hours on the tractor's lookup, the next service due in the follow-ups
            var tractor = JArray.Parse(Post("Service/GetTractorCustomerDetailsNew", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, ChasisNo = "ZTI12003" }).Text)[0];
            // The hours reading sent as the string "4" is reported on the service module's tractor
            // lookup as the number 4.
            Assert.Equal(4, (int)tractor["InstallHours"]);
            var due = JArray.Parse(Post("Service/GetServiceFollowUps", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, FromDate = "", ToDate = "", SearchString = "ZTI12003" }).Text);
            // Empty from and to dates with the chassis as the search string give exactly one
            // follow-up, whose due date comes back in the same dd-MM-yyyy form it was saved in.
            Assert.Equal(Day(90), (string)due.Single()["ServiceDueDate"]);
        }

        [Fact]
        public void Install_lists_split_tractors_implements_and_FM_challans_and_carry_their_checklists()
        {
            // The plain tractor list holds 12001 with its chassis and customer, but not the
            // rotavator 12002, the FM challan's implement 12006 or the other installer's 12007.
            var tractors = List("GetInstallList");
            Assert.Contains(tractors.InstallList, i => i.InstallId == 12001 && i.ChasisNo == "ZTI12001" && i.Customer == "Gurdev Dhillon");
            Assert.DoesNotContain(tractors.InstallList, i => i.InstallId == 12002 || i.InstallId == 12006 || i.InstallId == 12007);
            // The list's checklist carries tractor points such as 12001 and leaves out 12004,
            // which the machinery list gives instead.
            Assert.Contains(tractors.CheckList, c => c.Id == 12001);
            Assert.DoesNotContain(tractors.CheckList, c => c.Id == 12004);

            var machinery = List("GetMachineryInstallList");
            // Only ids 12001-12008 are kept, so rows from other seed files or from other tests
            // cannot disturb the check. Of these, only the rotavator 12002 is a machinery
            // installation for this installer.
            Assert.Equal(new[] { 12002 }, machinery.InstallList.Select(i => i.InstallId).Where(id => id >= 12001 && id <= 12008).ToArray());
            Assert.Equal("ZRI12101", machinery.InstallList.Single(i => i.InstallId == 12002).ChasisNo);
            // The machinery checklist is exactly 12004, 12005 and 12006, in that order.
            Assert.Equal(new[] { 12004, 12005, 12006 }, machinery.CheckList.Select(c => c.Id).ToArray());

            // The combined list holds both kinds, flags each with IsMachinery Y or N, and carries
            // the tractor's PDI hours.
            var all = List("GetInstallListNew");
            Assert.Equal("Y", all.InstallList.Single(i => i.InstallId == 12002).IsMachinery);
            Assert.Equal("N", all.InstallList.Single(i => i.InstallId == 12001).IsMachinery);
            Assert.Equal(3, all.InstallList.Single(i => i.InstallId == 12001).PDIHours);

            // Among the seed ids, the FM list gives only the FM challan's implement 12006, with
            // its model name.
            var fm = List("FM_GetInstallListNew");
            Assert.Equal(new[] { 12006 }, fm.InstallList.Select(i => i.InstallId).Where(id => id >= 12001 && id <= 12008).ToArray());
            Assert.Equal("Rotavator 6 ft", fm.InstallList.Single(i => i.InstallId == 12006).ModelName);

            // Branch 3 of dealer 2 is not installer 12001's, so the whole call is refused as an
            // invalid installer.
            Assert.Equal("$400|Invalid Installer", Post("Installer/GetInstallList", new { UserId = 12001, BranchId = 3, DealerId = 2, CompanyId = 1 }).Type);
        }

        [Fact]
        public void Checklist_by_material_gives_its_own_and_its_kinds_points()
        {
            // Material 5001 yields the three points 12004-12006 in order. An unknown material gets
            // "No data found" as a $400 rather than an empty list.
            var r = Post("Installer/GetCheckListByMaterial", new { UserId = 12001, BranchId = 1, DealerId = 1, CompanyId = 1, MaterialId = 5001 });
            Assert.Equal(new[] { 12004, 12005, 12006 }, JsonConvert.DeserializeObject<List<M_Install_Check>>(r.Text).Select(c => c.Id).ToArray());
            Assert.Equal("$400|No data found", Post("Installer/GetCheckListByMaterial", new { UserId = 12001, BranchId = 1, DealerId = 1, CompanyId = 1, MaterialId = 999999 }).Type);
        }

        [Fact]
        public void SaveInstallation_checks_each_row_dates_installer_and_challan_kind()
        {
            // Four rows go in one call and are judged separately: a future install date, another
            // installer's installation, a next service date equal to the install date, and one
            // valid row. The messages and statuses come back in the same order as the rows, with
            // status 1 only for the saved one.
            var r = Save("SaveInstallationNew", Row(12003, Day(3), Day(90)), Row(12007, Day(0), Day(90)), Row(12003, Day(0), Day(0)), Row(12003, Day(0), Day(90)));
            var rows = JsonConvert.DeserializeObject<List<M_Install_Process_Response>>(r.Text);
            Assert.Equal(new[] { "Installation date cannot be a future date", "Invalid Installation",
                                 "Next Service date should be greater than Installation date", "Installation saved" }, rows.Select(x => x.Message).ToArray());
            Assert.Equal(new[] { 0, 0, 0, 1 }, rows.Select(x => x.Status).ToArray());
            // The refused row for 12007 left that installation PENDING.
            Assert.Equal("PENDING", Api.Db("SELECT status FROM sal_install_process WHERE sal_install_process_id = @p0", 12007));

            // Other save routes refuse a row as a whole with a generic $400: the old route with a
            // valid row, and the FM route with tractor 12001.
            Assert.Equal("$400|Some issue occured", Save("SaveInstallation_old", Row(12003, Day(0), Day(90))).Type);
            Assert.Equal("$400|Some issue occured", Save("FM_SaveInstallationNew", Row(12001, Day(0), Day(90))).Type);
            // 12003 was installed by the valid row above, so its install date can no longer be
            // moved.
            Assert.Equal("$400|Instalation date cannot be changed for which installation already done", Move("UpdateInstallDateNew", 12003, Day(2), Day(60)).Type);
            // A date sent in yyyy-MM-dd rather than dd-MM-yyyy rejects the whole call as invalid
            // input instead of producing a per-row message.
            Assert.Equal("$400|Invalid input", Save("SaveInstallationNew", Row(12001, "2026-12-01", Day(90))).Type);
        }

        [Fact]
        public void UpdateInstallDate_moves_a_pending_installation_and_its_challan_within_the_rules()
        {
            // Each refusal comes from one rule. A new install date equal to the due date is not
            // less than it. Yesterday is before today. The FM route refuses tractor 12005, and the
            // tractor route refuses the rotavator 12002.
            Assert.Equal("$400|Next Installation date should be less than Next Service date", Move("UpdateInstallDate", 12005, Day(5), Day(5)).Type);
            Assert.Equal("$400|Next Installation date should be greater than or equal to current date", Move("UpdateInstallDate", 12005, Day(-1), Day(30)).Type);
            Assert.Equal("$400|Invalid Installation", Move("FM_UpdateInstallDateNew", 12005, Day(4), Day(30)).Type);
            Assert.Equal("$400|Invalid Installation", Move("UpdateInstallDate", 12002, Day(4), Day(30)).Type);

            // A valid move returns the installation id as Text. It also moves the install date of
            // the challan with the same id to four days ahead, and the list then shows that date.
            var r = Move("UpdateInstallDate", 12005, Day(4), Day(30));
            Assert.Equal("$200", r.Type);
            Assert.Equal("12005", r.Text);
            Assert.Equal(DateTime.Today.AddDays(4), (DateTime)Api.Db("SELECT install_date FROM sal_delivery_challan WHERE sal_delivery_challan_id = @p0", 12005));
            Assert.Equal(Day(4), List("GetInstallList").InstallList.Single(i => i.InstallId == 12005).InstallDate);
        }

        [Fact]
        public void AddNewDigitalLead_opens_a_numbered_lead_once_per_mobile()
        {
            // The number is 9, the time as HHmmss, then 123: ten digits in all. For example,
            // 14:05:09 gives 9140509123, so a later run does not trip the once-per-mobile rule on
            // an earlier run's lead.
            string mobile = "9" + DateTime.Now.ToString("HHmmss", CultureInfo.InvariantCulture) + "123";
            var lead = new { CustomerName = "Navdeep Singh", MobileNumber = mobile, LeadSource = "Digital Campaign", StateId = 1, DistrictId = 1,
                             TehsilId = 1, VillageId = 1, ModelName = "ZT 45", Remarks = "web form", CBy = 1, DealerId = 1, referenceTypeId = 12001 };
            var r = Post("CCLeads/AddNewDigitalLead", lead);
            Assert.Equal("$200", r.Type);
            // The lead number begins with the dealer code D1001 and /ENQ/.
            Assert.StartsWith("Lead created: D1001/ENQ/", r.Text);
            // The stored row carries the returned number, the model and lead source ids that ZT 45
            // and Digital Campaign map to, the reference 12001 and the ENQUIRY stage.
            Assert.Equal(r.Text.Substring("Lead created: ".Length) + "|2|5|12001|ENQUIRY",
                Api.Db("SELECT CONCAT_WS('|', enquiry_no, mst_model_id, cc_lead_source_id, cc_reference_id, current_stage) FROM pre_enquiry WHERE mob_number = @p0", mobile));
            // Posting the same mobile again is refused, and the message names the existing lead. A
            // short mobile number and an unknown dealer are refused with their own messages.
            Assert.StartsWith("$400|Lead already exists for this Mobile Number: D1001/ENQ/", Post("CCLeads/AddNewDigitalLead", lead).Type);
            Assert.Equal("$400|Invalid Mobile Number", Post("CCLeads/AddNewDigitalLead", new { CustomerName = "X", MobileNumber = "12345", DealerId = 1 }).Type);
            Assert.Equal("$400|Invalid Dealer", Post("CCLeads/AddNewDigitalLead", new { CustomerName = "X", MobileNumber = "9876500000", DealerId = 999 }).Type);
        }

        [Fact]
        public void GetComplaints_lists_the_dealers_service_complaints_coloured_by_age()
        {
            // Lists dealer 1's complaints over an empty date range. With IsSale 0 the sales
            // complaint 12004 is left out, as are the FM complaint and dealer 2's.
            var r = Post("CCLeads/GetComplaints", new { UserId = 2, BranchId = 1, DealerId = 1, startDate = "", endDate = "", IsSale = 0, Role = "CDMS" });
            var list = JsonConvert.DeserializeObject<CustomerComplaintReq>(r.Text);
            var ids = list.CustComplaint.Select(c => (int)c.ID).ToList();
            Assert.Contains(12001, ids);
            Assert.DoesNotContain(12004, ids);   // a sales complaint
            Assert.DoesNotContain(12005, ids);   // an FM complaint
            Assert.DoesNotContain(12007, ids);   // dealer 2's
            // Colour follows age: 12003, which the date-window query below places between three
            // and ten days ago, is RED, and 12002 is YELLOW.
            Assert.Equal("RED", list.CustComplaint.Single(c => c.ID == 12003).Color);
            Assert.Equal("YELLOW", list.CustComplaint.Single(c => c.ID == 12002).Color);
            // The image comes back as a full URL ending in the stored file name under
            // Content/Complaint.
            Assert.EndsWith("/Content/Complaint/cc12002.jpg", list.CustComplaint.Single(c => c.ID == 12002).ImageName);

            // The FM list holds exactly 12005 and 12006, and its lead counts show one open green
            // and one open red.
            var fm = JsonConvert.DeserializeObject<CustomerComplaintReq>(Post("CCLeads/GetFMComplaints", new { UserId = 2, BranchId = 1, DealerId = 1, IsSale = 0 }).Text);
            Assert.Equal(new long[] { 12005, 12006 }, fm.CustComplaint.Select(c => c.ID).OrderBy(x => x).ToArray());
            Assert.Equal(1, fm.Leads.openGreen);
            Assert.Equal(1, fm.Leads.openRed);

            // A window from ten to three days ago keeps only 12003.
            var old = JsonConvert.DeserializeObject<CustomerComplaintReq>(Post("CCLeads/GetComplaints",
                new { UserId = 2, BranchId = 1, DealerId = 1, startDate = Day(-10), endDate = Day(-3), IsSale = 0 }).Text);
            Assert.Equal(new long[] { 12003 }, old.CustComplaint.Select(c => c.ID).ToArray());
        }

        [Fact]
        public void Reference_services_and_complaint_masters_come_from_their_lists()
        {
            // The reference services come back in their stored order, with the list of states
            // alongside them.
            var refs = JsonConvert.DeserializeObject<ReferenceListWithState>(Post("CCLeads/GetReferenceServices", new { }).Text);
            Assert.Equal(new[] { "New Tractor", "Implements", "Service" }, refs.service.Select(s => s.name).ToArray());
            Assert.Contains(refs.state, s => s.name == "Punjab");
            // ComplaintMasterV2 is a GET whose reply holds a Data object instead of a Text string,
            // so it is read as raw JSON rather than as a Response.
            var masters = JObject.Parse(Api.Get("API/CDMS/CCLeads/ComplaintMasterV2").Content.ReadAsStringAsync().Result);
            Assert.Equal("$200", (string)masters["Type"]);
            Assert.Contains("Product quality", masters["Data"]["ComplaintTypes"].Select(t => (string)t["name"]));
            Assert.Contains("Mechanic sent to site", masters["Data"]["ComplaintRemarks"].Select(t => (string)t["name"]));
        }

        [Fact]
        public void SaveXmlOilData_books_the_suppliers_invoice_lines_of_yesterday()
        {
            // The supplier feed is asked for yesterday, so the uploaded lines carry yesterday's
            // date in dd-MM-yyyy.
            string yesterday = DateTime.Today.AddDays(-1).ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
            // WebApiBaseUrl is the stub's query URL ending in xmloildata?; replacing that with
            // xmloildata/invoice gives the stub's upload address.
            string stand = System.Configuration.ConfigurationManager.AppSettings["WebApiBaseUrl"];
            // The invoice reference is the current time as MMddHHmmss, parsed as a number, so each
            // run books invoices the database has not seen.
            long reference = long.Parse(DateTime.Now.ToString("MMddHHmmss", CultureInfo.InvariantCulture));
            // Two lines of one invoice; the quantity and line amount grow by the line's index n,
            // so the two lines are not identical.
            var lines = new[] { "SAV-15W40-5", "SAV-GEAR90-10" }.Select((code, n) => new
            {
                total_lines = 2, grand_total = 9080, order_invoice_reference = reference, order_invoice_date = yesterday, invoice_amount = 7700,
                tax_amount = 1380, total_qty = 4, supply_line_id = 1, material_id = code, qty_invoiced = 2 + n, purchase_price = 1800, qty_accepted = 2,
                tax_id = "18@GST", tax_percent = 18, capacity = 5, dealer_code = "D1001", line_amount = 3600 + n, line_tax_amount = 648,
                material_name = code, is_return = false
            }).ToArray();
            using (var web = new System.Net.WebClient())
            {
                web.UploadString(stand.Replace("xmloildata?", "xmloildata/invoice"), JsonConvert.SerializeObject(lines));
                // the controller books the lines the supplier returns for yesterday
                string day = DateTime.Today.AddDays(-1).ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
                // Reads back what the stub serves for yesterday, in MM-dd-yyyy, and keeps the
                // first two rows of its Table as the lines the controller should book.
                var feed = JObject.Parse(web.DownloadString(stand + "id1=" + day + "&id2=" + day + "&Username=u&password=p"))["Table"].Take(2).ToList();
                var r = Post("CCLeads/SaveXmlOilData", new { });
                Assert.Equal("$200", r.Type);
                // Each supplier line must give exactly one booked row for dealer 1, matched by
                // invoice reference and by the material's oil code, with tax id 2 and document
                // code SPI.
                foreach (var line in feed)
                    Assert.Equal(1L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM trn_xml_oil_invoice_line l JOIN mst_material m ON m.mst_material_id = l.mst_material_id " +
                        "WHERE l.order_invoice_reference = @r AND m.oil_code = @c AND l.adm_dealer_id = 1 AND l.tax_id = 2 AND l.doc_code = 'SPI'",
                        new MySqlParameter("@r", (long)line["order_invoice_reference"]), new MySqlParameter("@c", (string)line["material_id"]))));
            }
        }

        [Fact]
        public void GetOEMComplaint_lists_the_dealers_complaints_by_chassis_and_date()
        {
            // Dealer 1's OEM complaints for chassis ZTI12003, with no dates, hold exactly the seed
            // complaint 12001, whose number ends in its id.
            var r = Post("OEM/GetOEMComplaint", new { UserId = 2, BranchID = 1, DealerId = 1, CompanyId = 1, ChassisNumber = "ZTI12003" });
            var c = JsonConvert.DeserializeObject<List<OEMGet>>(r.Text).Single();
            Assert.Equal("D1001/OEM/IN/12001", c.ComplaintNo);
            Assert.Equal("Wheel bearing", c.OEMPartName);
            Assert.Equal("Northern Bearings", c.OEMSupplierName);
            Assert.Equal("Bearing worn out", c.DealerObservation);
            Assert.Equal("13.6-28 TUBE", c.Tyre_Specs);
            // Both defect photos come back as URLs under Content/Files/OEMImage, in their stored
            // order.
            Assert.Equal(2, c.UploadDefectPhoto.Length);
            Assert.EndsWith("/Content/Files/OEMImage/oem12001b.jpg", c.UploadDefectPhoto[1]);
            // The same chassis over the last three days gives nothing, which places the seed
            // complaint outside that window. Dealer 2's user cannot see dealer 1's complaint.
            Assert.Equal("$400|No data found", Post("OEM/GetOEMComplaint", new { UserId = 2, BranchID = 1, DealerId = 1, CompanyId = 1,
                ChassisNumber = "ZTI12003", FromDate = Day(-3), ToDate = Day(0) }).Type);
            Assert.Equal("$400|No data found", Post("OEM/GetOEMComplaint", new { UserId = 3, BranchID = 3, DealerId = 2, CompanyId = 1, ChassisNumber = "ZTI12003" }).Type);
        }

        [Fact]
        public void OEM_complaint_save_numbers_a_new_complaint_updates_an_old_one_and_refuses_bad_parts_and_chassis()
        {
            Assert.NotNull(Api.Client);   // the program's start sets up the database access
            var repo = new ServiceManagementRepository();
            int id = 0;
            var req = new OEMRequest { ChassisNumber = "ZTI12006", HourMeterReading = 20.5m, OEMPartId = 1, OEMSupplierId = 1, OEMPartSerialNumber = "PC-1",
                OEMServiceCenterDetails = "Precision, Ludhiana", DealerObservationId = 1, CustomerComplaintId = 1, DealerId = 1, CompanyId = 1, UserId = 2, BranchID = 1 };
            // With Id 0 the save inserts and returns 1, writing the new id into the ref argument.
            // The complaint number starts with the dealer code, and the customer name is filled in
            // though the request carries none.
            Assert.Equal(1, repo.SaveOEMComplaints(req, ref id));
            Assert.StartsWith("D1001/OEM/", (string)Api.Db("SELECT complaint_no FROM srv_oem_complaint WHERE srv_oem_complaint_id = @p0", id));
            Assert.Equal("Harpal Singh", Api.Db("SELECT customer_name FROM srv_oem_complaint WHERE srv_oem_complaint_id = @p0", id));

            // Setting Id to the saved id turns the next save into an update: it returns 1, hands
            // back the same id and stores the new serial number.
            req.Id = id; req.OEMPartSerialNumber = "PC-2";
            int again = 0;
            Assert.Equal(1, repo.SaveOEMComplaints(req, ref again));
            Assert.Equal(id, again);
            Assert.Equal("PC-2", Api.Db("SELECT oem_part_serial_number FROM srv_oem_complaint WHERE srv_oem_complaint_id = @p0", id));

            req.Id = 0; req.OEMSupplierId = 2;   // supplier 2 does not make part 1
            // A part the supplier does not make and another dealer's chassis both give -2, while a
            // user of another dealer gives -1, so the return value tells the refusals apart.
            Assert.Equal(-2, repo.SaveOEMComplaints(req, ref again));
            req.OEMSupplierId = 1; req.ChassisNumber = "ZTI12005";   // dealer 2's tractor
            Assert.Equal(-2, repo.SaveOEMComplaints(req, ref again));
            req.UserId = 3;
            Assert.Equal(-1, repo.SaveOEMComplaints(req, ref again));
        }

        [Fact]
        public void SaveXmlOilData_books_all_of_the_days_lines_not_only_two()
        {
            string stand = System.Configuration.ConfigurationManager.AppSettings["WebApiBaseUrl"];
            // A 9 followed by the day and time as ddHHmmss gives fresh references each run, and
            // reference + 1 names a second invoice.
            long reference = long.Parse("9" + DateTime.Now.ToString("ddHHmmss", CultureInfo.InvariantCulture));
            // Three lines over two invoices, all dated yesterday: two on reference and one on
            // reference + 1.
            var lines = new[] { (reference, "SAV-15W40-5"), (reference, "SAV-GEAR90-10"), (reference + 1, "SAV-15W40-5") }.Select(l => new
            {
                total_lines = 1, grand_total = 4248, order_invoice_reference = l.Item1, order_invoice_date = Day(-1), invoice_amount = 3600,
                tax_amount = 648, total_qty = 2, supply_line_id = 1, material_id = l.Item2, qty_invoiced = 2, purchase_price = 1800, qty_accepted = 2,
                tax_id = "18@GST", tax_percent = 18, capacity = 5, dealer_code = "D1001", line_amount = 3600, line_tax_amount = 648,
                material_name = l.Item2, is_return = false
            }).ToArray();
            using (var web = new System.Net.WebClient())
                web.UploadString(stand.Replace("xmloildata?", "xmloildata/invoice"), JsonConvert.SerializeObject(lines));

            // After the upload, the controller must book every line the stub serves for yesterday,
            // here all three.
            Assert.Equal("$200", Post("CCLeads/SaveXmlOilData", new { }).Type);
            // MySQL evaluates @r + 1 itself, so one parameter covers both invoices.
            Assert.Equal(3L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM trn_xml_oil_invoice_line WHERE order_invoice_reference IN (@r, @r + 1) AND adm_dealer_id = 1",
                new MySqlParameter("@r", reference))));
        }
    }
}

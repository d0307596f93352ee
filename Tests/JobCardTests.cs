/*
 * Integration tests for service job cards, from opening (stage 1) through closing with parts and
 * jobs to invoicing, plus a spares branch transfer and the monthly service report. Most calls post
 * to API/CDMS/Service endpoints. Their JSON reply has a Type, either "$200" or "$400|message", and
 * a Text field holding a JSON array as a string, which Ok checks and parses. Calls that need
 * multipart uploads are either made on the service resolved from the Web API dependency resolver
 * or replaced by direct database writes. Each test uses its own chassis numbers and sync ids, and
 * it checks stock and report figures against readings taken before acting, so shared data from
 * other runs does not change the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using Xunit;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Service.Contracts.Service;

namespace Zalbevan.CDMS.Tests
{
    // Service job cards and service invoices; each test works on its own seeded sold tractor.
    public class JobCardTests
    {
        /// <summary>
        /// Posts the body and returns the reply as a JObject without checking the status, so
        /// refusals can be inspected through their Type.
        /// </summary>
        static JObject Call(string endpoint, object body)
        {
            return Api.Read<JObject>(Api.Post("API/CDMS/Service/" + endpoint, body));
        }

        /// <summary>
        /// Asserts success, then parses Text a second time because the array arrives as a JSON
        /// string.
        /// </summary>
        static JArray Ok(JObject res)
        {
            Assert.Equal("$200", (string)res["Type"]);
            return JArray.Parse((string)res["Text"]);
        }

        /// <summary>
        /// The stage-1 endpoints take an array of cards. JobcardId 0 with a new SyncId opens a new
        /// card, and reposting the same SyncId returns the saved card.
        /// </summary>
        static object Card(string chassis, long syncId) => new object[] { new {
            UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = 0, CustomerId = 0, ChasisNo = chassis,
            JobCardDate = "2026-12-10T10:00:00", HoursDriven = 300, JobTypeId = 1, ServiceTypeId = 2, ServiceSubTypes = new[] { 3 },
            IsInsideWorkshop = "Y", IsNormalService = "Y", EstCost = 2000, IsStandByTractor = "N", SyncId = syncId, isWeb = "N",
            Complaints = new[] { new { JobCardComplaintId = 0, CustComplaintGroupId = 7001, CustComplaints = 7002, CustComplaintDecp = "Smoke", IsRepeatComplaint = "N" } },
            WarrantyTypeId = 7001 } };

        /// <summary>
        /// Closes a card with one part of the given quantity and one job. ServiceDueHours 550 is
        /// the value later listed as NextDueHours.
        /// </summary>
        static object Close(int jobcardId, int partId, int qty) => new object[] { new {
            UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = jobcardId, Mechanic1Id = 2, BayId = 1, FuelLevel = 2,
            GeneralChecklists = new[] { 7001 }, StartTime = "2026-12-10T11:00:00", ServiceDueDate = "2027-03-10T00:00:00", ServiceDueHours = 550,
            CloseDate = "2026-12-10T15:00:00", mechanic_ids = "2",
            Parts = new[] { new { PartId = partId, IsLocal = "N", QTY = qty } },
            ActualComplaints = new object[0],
            Jobs = new[] { new { OperationCodeId = 7002, JobDescriptionId = 7002, Sublet = "N" } } } };

        // a sold tractor of its own, a copy of ZTC7000004
        static void Tractor(string chassis) => Api.Db("INSERT INTO trn_chassis (adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, " +
            "mst_color_id, plant_code, manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status, grn_date, invoice_no, invoice_date, mst_customer_id, sale_date, reg_no) " +
            "SELECT adm_company_id, @p0, CONCAT('E', @p0), mst_material_id, mst_model_id, mst_variant_id, mst_color_id, plant_code, manufacturing_month, manufacturing_year, " +
            "adm_dealer_id, branch_id, status, grn_date, CONCAT('PAM/', @p0), invoice_date, mst_customer_id, sale_date, CONCAT('PB', @p0) FROM trn_chassis WHERE chasis_no = 'ZTC7000004'", chassis);

        // closes a card with a job on its complaint and two of its own, the one of operation 7003 on an OE tyre
        static object CloseWithOe(int jobcardId, int complaint) => new object[] { new {
            // The complaint id must be one of this card's complaint rows, so that the complaint's
            // job is attached to it.
            UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = jobcardId, Mechanic1Id = 2, BayId = 1, FuelLevel = 2,
            GeneralChecklists = new[] { 7001 }, StartTime = "2026-12-10T11:00:00", ServiceDueDate = "2027-03-10T00:00:00", ServiceDueHours = 550,
            CloseDate = "2026-12-10T15:00:00", mechanic_ids = "2", Parts = new object[0],
            ActualComplaints = new[] { new { JobCardCustComplaintId = complaint, CustComplaintGroupId = 7001, CustComplaintId = 7002, ActComplaintId = 7002,
                ObservationId = 7002, Remarks = "", Jobs = new[] { new { OperationCodeId = 7002, JobDescriptionId = 7002, Sublet = "N" } } } },
            Jobs = new object[] { new { OperationCodeId = 7001, JobDescriptionId = 7001, Sublet = "N" },
                new { OperationCodeId = 7003, JobDescriptionId = 7003, Sublet = "N", OERelated = "T", OEItemTypeId = 2, OEMakeId = 3, OEDescription = "Rear tyre", OESerialNo = "TY-73" } } } };

        // every job of a card (its own and its complaints'), as operation:OE flag and serial, by operation
        static string Oe(JToken card) => string.Join(",", card.SelectTokens("..Jobs[*]").OrderBy(j => (int)j["OperationCodeId"])
            .Select(j => j["OperationCodeId"] + ":" + j["OERelated"] + j["OESerialNo"]));

        /// <summary>
        /// The cast unboxes the scalar, so the column must come back as a 32-bit int.
        /// </summary>
        static int Spare(string code) => (int)Api.Scalar("SELECT mst_material_id FROM mst_material WHERE material_code = @c", new MySqlParameter("@c", code));
        /// <summary>
        /// Stock at branch 1, the branch the test cards use.
        /// </summary>
        static int Stock(int part) => (int)Api.Scalar("SELECT stock FROM trn_spare_stock WHERE branch_id = 1 AND mst_material_id = @p", new MySqlParameter("@p", part));

        [Fact]
        public void job_card_opened_listed_and_closed_with_parts_out_of_stock()
        {
            // Saves an extended-warranty coupon for the tractor first. The card below then reports
            // ExtendedWarranty 1, and the coupon's end date appears as dd-MM-yyyy.
            Api.Post("API/CDMS/Sales/SaveWarrantyCoupon", new { UserId = 2, CompanyId = 1, DealerId = 1, Remarks = "", Vehicle = new { Vin = "ZTC7000001" },
                Warranty = new { Period = "48 months", StartDate = "2026-05-10", EndDate = "2030-05-09", Type = "Extended", Coverage = "Full", ServiceNetwork = "All" } });
            var saved = Ok(Call("SaveServiceJobCardStage1New", Card("ZTC7000001", 19001)))[0];
            int id = (int)saved["JobCardId"];
            // The sync id is echoed back so the caller can match the reply to its post.
            Assert.Equal(19001L, (long)saved["SyncId"]);
            Assert.StartsWith("JC-D1001-", (string)saved["JobCardNumber"]);

            var card = Ok(Call("GetServiceJobCardsById", new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = id }))[0];
            // A freshly opened card is in stage "1".
            Assert.Equal("1", (string)card["Stage"]);
            Assert.Equal("Harpal Singh", (string)card["CustomerName"]);   // the tractor's owner, from the chassis
            Assert.Equal("Smoke", (string)card["Complaints"][0]["ComplaintName"]);
            Assert.Equal(1, (int)card["ExtendedWarranty"]);                  // the tractor's extended-warranty coupon
            Assert.Equal("09-05-2030", (string)card["WarrantyDate"]);
            // UserId 3 belongs to another dealer, so the same card is not returned.
            Assert.NotEqual("$200", (string)Call("GetServiceJobCardsById", new { UserId = 3, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = id })["Type"]);   // another dealer's user

            // accessories (multipart, which needs the ASP.NET host: through the service), in the controller's result codes
            var service = (IServiceManagementService)GlobalConfiguration.Configuration.DependencyResolver.GetService(typeof(IServiceManagementService));
            // Calls the service directly and returns its integer result code rather than an HTTP
            // reply.
            Func<int, int, int> accessory = (material, row) => service.AddServiceJobCardStage1Accessory(new M_AddServiceJobCardStage1Accessory {
                UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobCardId = id, AccessoryId = material, QTY = 1, Context = "A", JobCardAccessoryId = row });
            int toolkit = Spare("SP-AF-002");
            // The first add of an existing material returns a positive result.
            Assert.True(accessory(toolkit, 0) > 0);
            // The array is evaluated left to right. Adding the same accessory again gives -6, an
            // unknown material gives -5, and an unknown accessory row id gives -4.
            Assert.Equal(new[] { -6, -5, -4 }, new[] { accessory(toolkit, 0), accessory(999999, 0), accessory(toolkit, 999999) });

            // a complaint's picture (uploaded by multipart, which needs the ASP.NET host: put in here) is taken off by the complaint's id
            int complaint = (int)card["Complaints"][0]["JobCardComplaintId"];
            // Context 'C' ties the file to the complaint given as the second parameter.
            Api.Db("INSERT INTO srv_jobcard_file (jobcard_id, jobcard_complaint_id, context, image_name) VALUES (@p0, @p1, 'C', 'smoke.jpg')", id, complaint);
            // MAX picks the newest file of the card, which is the row just inserted.
            int file = Convert.ToInt32(Api.Db("SELECT MAX(srv_jobcard_file_id) FROM srv_jobcard_file WHERE jobcard_id = @p0", id));
            var deleted = Call("DeleteJocardFile", new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, Context = "C", ContextId = complaint, IsImage = "N",
                Files = new[] { new { FileId = file, FilePath = "" } } });
            Assert.Equal("$200", (string)deleted["Type"]);
            // Deleting a file only clears is_active, so the row is still there to read.
            Assert.Equal(0, Convert.ToInt32(Api.Db("SELECT is_active FROM srv_jobcard_file WHERE srv_jobcard_file_id = @p0", file)));

            int part = Spare("SP-AF-002");
            int before = Stock(part);
            // Closing takes the parts out of branch 1's stock, by exactly the quantity closed.
            Assert.Equal(1, (int)Ok(Call("SaveJobcardCloseNew", Close(id, part, 3)))[0]["Status"]);
            Assert.Equal(before - 3, Stock(part));
            // 'C' marks the card as closed.
            Assert.Equal("C", (string)Api.Scalar("SELECT jobcard_status FROM srv_jobcard WHERE srv_jobcard_id = @id", new MySqlParameter("@id", id)));
            // a late repeat of the stage-1 post (same sync id) returns the saved card, adding no card or complaint
            Assert.Equal(id, (int)Ok(Call("SaveServiceJobCardStage1New", Card("ZTC7000001", 19001)))[0]["JobCardId"]);
            // Distinct card count, a '/', then complaint rows, for every card with this sync id.
            // "1/1" shows the repeat added nothing.
            Assert.Equal("1/1", (string)Api.Db("SELECT CONCAT(COUNT(DISTINCT j.srv_jobcard_id), '/', COUNT(k.jobcard_complaint_id)) FROM srv_jobcard j " +
                "LEFT JOIN srv_jobcard_complaint k ON k.jobcard_id = j.srv_jobcard_id WHERE j.sync_id = 19001"));
            // 2 hours x 900 + 18% tax, from the operation master
            Assert.Equal(2124.00m, (decimal)Api.Scalar("SELECT total_amount FROM srv_jobcard_job_dtl WHERE jobcard_id = @id AND is_active = 1", new MySqlParameter("@id", id)));
        }

        [Fact]
        public void closed_job_card_invoiced_numbered_listed_and_offered_for_receipt()
        {
            // Each card here uses its own sync id, so the calls open new cards instead of
            // returning an earlier one.
            int id = (int)Ok(Call("SaveServiceJobCardStage1New", Card("ZTC7000002", 20001)))[0]["JobCardId"];
            Ok(Call("SaveJobcardCloseNew", Close(id, Spare("SP-OF-001"), 1)));
            // The single active job row made by the close. The invoice below prices it.
            int jobId = (int)Api.Scalar("SELECT srv_jobcard_job_dtl_id FROM srv_jobcard_job_dtl WHERE jobcard_id = @id AND is_active = 1", new MySqlParameter("@id", id));
            Ok(Call("SaveJobcardJobsAtInvoiceNew", new object[] { new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = id,
                Jobs = new[] { new { OperationCodeId = 7003, JobDescriptionId = 7003, Sublet = "N" } } } }));   // a warranty job (the operation's bill-to)
            // The client sends the totals. Two units at 850 give 1700, plus 18% tax of 306, for a
            // net 2006 that matches the job line.
            var inv = Ok(Call("SaveServiceInvoiceNew", new object[] { new {
                UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = id, InvoiceDate = "2026-12-10T16:00:00", IsPerforma = "N",
                BillRegLab = 1700, BillTaxLab = 306, TotalValue = 2006, FinalInvoice = 2006, ModeOfPaymentId = 4,
                Jobs = new[] { new { JobcardId = id, JobId = jobId, Units = 2, Rate = 850, TaxId = 1, TaxPercent = 18, TaxAmount = 306, IsFixed = "Y", NetAmount = 2006, BillToId = 1 } },
                Parts = new object[0], Sublets = new object[0] } }))[0];
            int invoiceId = (int)inv["InvoiceId"];
            // 'I' marks the card as invoiced.
            Assert.Equal("I", (string)Api.Scalar("SELECT jobcard_status FROM srv_jobcard WHERE srv_jobcard_id = @id", new MySqlParameter("@id", id)));
            Assert.Equal(1L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM srv_invoice i JOIN srv_jobcard j ON j.srv_jobcard_id = i.jobcard_id WHERE i.srv_invoice_id = @p0 AND i.mst_customer_id = j.cust_id AND i.business = 'TR'", invoiceId)));   // the receipt's customer
            // The job row now holds the invoiced net amount, in place of the price taken from the
            // operation master at close.
            Assert.Equal(2006.00m, (decimal)Api.Scalar("SELECT total_amount FROM srv_jobcard_job_dtl WHERE srv_jobcard_job_dtl_id = @j", new MySqlParameter("@j", jobId)));

            // The list holds other cards too, so the row is found by card id.
            var listed = Ok(Call("GetServiceInvoicesNew", new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1 })).First(x => (int)x["JobCardId"] == id);
            Assert.Equal(invoiceId, (int)listed["InvoiceId"]);
            Assert.StartsWith("INV-D1001-", (string)listed["InvoiceNo"]);
            Assert.Equal(2006.00m, (decimal)listed["FinalInvoice"]);
            var receipt = Ok(Call("GetServiceInvoiceReceipts", new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1 })).First(x => (int)x["InvoiceId"] == invoiceId);
            Assert.Equal(2006.00m, (decimal)receipt["InvoiceAmount"]);

            // what the invoice PDF is built from: the part's tax (18% of 450) under parts, its rate's slab carrying the part's value
            int res = 0; string pdf = "", mail = "";
            var service = (IServiceManagementService)GlobalConfiguration.Configuration.DependencyResolver.GetService(typeof(IServiceManagementService));
            var data = service.GetInvoiceDetails(new M_JobcardInvoicePDF_Request { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = id, InvoiceId = invoiceId }, ref res, ref pdf, ref mail);
            Assert.Equal(81.00m, data.PartTaxes.Single().TaxAmount);
            // The slab entry's TaxAmount holds the part's 450 value rather than a tax.
            Assert.Equal(450.00m, data.lstLabPartTax.Single().TaxAmount);
            // 531 is the part's 450 plus 81 tax, and 2006 is the invoiced labour.
            Assert.Equal(531.00m + 2006.00m, data.Tot_HsnSac_Total);   // the HSN/SAC summary leaves the warranty job out

            // the service lookup and history: hours driven at this visit (not the next due hours), the sub-type's name
            var lookup = JArray.Parse((string)Call("GetTractorCustomerDetailsNew", new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, ChasisNo = "ZTC7000002" })["Text"])[0];
            // 300 is the HoursDriven sent at opening, not the 550 due hours set at close.
            Assert.Equal(300, (int)lookup["LastServiceHours"]);
            // The chassis row's id is the VehicleId that the history call expects.
            long vehicle = Convert.ToInt64(Api.Db("SELECT chassis_id FROM trn_chassis WHERE chasis_no = 'ZTC7000002'"));
            Assert.Equal("Periodic Service", (string)Ok(Call("GetServiceHistory", new { VehicleId = vehicle }))[0]["ServiceSubType"]);

            // another closed card of the tractor may not re-save this card's invoice
            int other = (int)Ok(Call("SaveServiceJobCardStage1New", Card("ZTC7000002", 20002)))[0]["JobCardId"];
            Ok(Call("SaveJobcardCloseNew", Close(other, Spare("SP-OF-001"), 1)));
            // Posting the first card's InvoiceId under the other card is refused.
            Assert.Equal("$400|Invalid Invoice", (string)Call("SaveServiceInvoiceNew", new object[] { new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1,
                JobcardId = other, InvoiceId = invoiceId, IsPerforma = "N", TotalValue = 1, FinalInvoice = 1, Jobs = new object[0], Parts = new object[0], Sublets = new object[0] } })["Type"]);
            // The invoice still belongs to the first card and keeps its 2006.00 total.
            Assert.Equal(id + "/2006.00", (string)Api.Db("SELECT CONCAT(jobcard_id, '/', grand_total) FROM srv_invoice WHERE srv_invoice_id = @p0", invoiceId));
        }

        [Fact]
        public void Job_card_refuses_a_second_open_card_too_little_stock_and_invoicing_before_close()
        {
            int id = (int)Ok(Call("SaveServiceJobCardStage1New", Card("ZTC7000003", 21001)))[0]["JobCardId"];
            // A second sync id for a chassis with an open card is refused. StartsWith allows the
            // message to continue.
            Assert.StartsWith("$400|A jobcard is already open", (string)Call("SaveServiceJobCardStage1New", Card("ZTC7000003", 21002))["Type"]);

            // the chassis lookup's refusals name the open card, and the dealer whose stock holds a tractor
            Func<string, string> lookup = chassis => (string)Call("GetTractorCustomerDetail",
                new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, ChasisNo = chassis })["Type"];
            // The card number is read back to build the exact refusal text.
            string number = (string)Api.Db("SELECT jobcard_no FROM srv_jobcard WHERE srv_jobcard_id = @p0", id);
            Assert.Equal("$400|Job Card " + number + " already in 'Open' Stage for this Chassis number.", lookup("ZTC7000003"));
            Tractor("ZTB2100001");
            // Moves the copied tractor into dealer 2's stock. The lookup from dealer 1 must then
            // be refused with a message naming that dealer.
            Api.Db("UPDATE trn_chassis SET adm_dealer_id = 2, status = 'IN_STOCK' WHERE chasis_no = 'ZTB2100001'");
            Assert.Equal("$400|This tractor is in Haryana Tractor House stock.", lookup("ZTB2100001"));

            var inv = Call("SaveServiceInvoiceNew", new object[] { new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = id,
                Jobs = new object[0], Parts = new object[0], Sublets = new object[0] } });
            // An open card cannot be invoiced.
            Assert.Equal("$400|Jobcard should be closed before invoicing", (string)inv["Type"]);

            int part = Spare("SP-CP-003");
            int before = Stock(part);
            // One unit more than the stock is refused with the part code in the message.
            Assert.Equal("$400|Insufficient stock for part SP-CP-003", (string)Call("SaveJobcardCloseNew", Close(id, part, before + 1))["Type"]);
            // Stock is unchanged and the card stays in stage "1", so the whole close is rejected,
            // not only the part.
            Assert.Equal(before, Stock(part));
            Assert.Equal("1", (string)Api.Scalar("SELECT jobcard_status FROM srv_jobcard WHERE srv_jobcard_id = @id", new MySqlParameter("@id", id)));
        }

        [Fact]
        public void Jobs_added_at_invoice_are_priced_from_the_operation_and_a_removed_job_cannot_be_removed_twice()
        {
            int id = (int)Ok(Call("SaveServiceJobCardStage1New", Card("ZTC7000004", 22001)))[0]["JobCardId"];
            Ok(Call("SaveJobcardCloseNew", Close(id, Spare("SP-OF-001"), 1)));
            var jobs = Ok(Call("SaveJobcardJobsAtInvoiceNew", new object[] { new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = id,
                Jobs = new[] { new { OperationCodeId = 7001, JobDescriptionId = 7001, Sublet = "N" } } } }))[0]["Jobs"];
            var added = jobs.First(j => (int)j["OperationCodeId"] == 7001);
            // The close's job 7002 plus the job added here.
            Assert.Equal(2, jobs.Count());
            Assert.Equal(531.00m, (decimal)added["TotalAmount"]);   // 1 hour x 450 + 18%

            // The same request is reused for both deletes.
            var del = new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobCardId = id, OperationId = 7001, DescriptionId = 7001, JobId = (int)added["JobId"] };
            // A successful delete returns the removed job's operation code in Text.
            Assert.Equal("OP-RAD-CLN", (string)Call("DeleteJobsAtInvoice", del)["Text"]);
            Assert.Equal("$400|Invalid Jobcard to delete.", (string)Call("DeleteJobsAtInvoice", del)["Type"]);
            // Only the close's job is still active.
            Assert.Equal(1L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM srv_jobcard_job_dtl WHERE jobcard_id = @id AND is_active = 1", new MySqlParameter("@id", id))));
        }

        [Fact]
        public void SaveSpareReceiving_takes_a_counter_branch_transfer_out_of_transit_into_stock_once()
        {
            // Ludhiana (branch 1) sends two parts to Khanna (branch 2) at the counter as a branch transfer (STB)
            int rb = Spare("SP-RB-006"), fb = Spare("SP-FB-004");
            // Returns branch 2's stock and in-transit units for a part as a two-item array, built
            // by splitting the "stock/intransit" text.
            Func<int, int[]> at2 = p => ((string)Api.Db("SELECT CONCAT(stock, '/', intransit_units) FROM trn_spare_stock WHERE branch_id = 2 AND mst_material_id = @p0", p))
                .Split('/').Select(int.Parse).ToArray();
            // Baselines, because branch 2's stock is shared with other runs.
            int[] rb0 = at2(rb), fb0 = at2(fb);
            var from = new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1 };
            // Category 8004 with ToBranchId 2 and no customer makes the counter sale a branch
            // transfer. Its id comes back as TransferId.
            int transfer = (int)Ok(Api.Read<JObject>(Api.Post("API/CDMS/Spares/SaveSparesSalesNew", new { from.UserId, from.CompanyId, from.DealerId, from.BranchId,
                SparesSales = new[] { new { SpareInvoiceId = 0, InvoiceCategoryId = 8004, InvoicePayTypeId = 0, IsInvoicePerforma = "N",
                    InvoiceDate = DateTime.Today.ToString("yyyy-MM-dd"), CustomerId = 0, ToBranchId = 2, IsFOC = "N", Spares = new[] {
                        new { SparePartId = rb, SellingPrice = 600m, MRP = 600m, IsLocal = "N", QTY = 3 },
                        new { SparePartId = fb, SellingPrice = 430m, MRP = 430m, IsLocal = "N", QTY = 2 } } } } })))[0]["TransferId"];
            // Lists branch 1's transfers of type 1. The argument "Y" or "N" selects those still in
            // transit or not.
            Func<string, JObject> listed = y => Api.Read<JObject>(Api.Post("API/CDMS/Spares/GetStockTransfersNew",
                new { from.UserId, from.CompanyId, from.DealerId, from.BranchId, TransferTypeId = 1, intransit = y }));
            Assert.Contains(Ok(listed("Y")), t => (int)t["TransferId"] == transfer);
            // Sending raises branch 2's in-transit units by the 3 sent. Its stock stays the same
            // until receipt.
            Assert.Equal(new[] { rb0[0], rb0[1] + 3 }, at2(rb));

            // The user and branch vary so that receiving at the wrong branch can be tested.
            Func<int, int, int, string> receive = (user, branch, id) => (string)Call("SaveSpareReceiving", new { UserId = user, CompanyId = 1, DealerId = 1,
                BranchId = branch, transferID = id, GRNCategoryCode = "OB", TransportGRNNo = "LR-77" })["Type"];
            // The sending branch 1 cannot receive its own transfer.
            Assert.Equal("$400|Invalid To Branch", receive(2, 1, transfer));
            Assert.Equal("$200", receive(5, 2, transfer));
            // A second receipt is refused, so the stock moves once.
            Assert.Equal("$400|This record is already received/in stock.", receive(5, 2, transfer));
            Assert.Equal("$400|Invalid spare Receiving.", receive(5, 2, 999999));

            // After receipt the units move from in transit into stock at branch 2.
            Assert.Equal(new[] { rb0[0] + 3, rb0[1] }, at2(rb));
            Assert.Equal(new[] { fb0[0] + 2, fb0[1] }, at2(fb));
            var inTransit = listed("Y");
            // After receipt the transfer is no longer listed as in transit. Either the list call
            // fails or the transfer is missing from what it returns.
            Assert.True((string)inTransit["Type"] != "$200" || !Ok(inTransit).Any(t => (int)t["TransferId"] == transfer));
            Assert.Contains(Ok(listed("N")), t => (int)t["TransferId"] == transfer && (string)t["Intransit"] == "N");
            // The receipt's inward row at branch 2 records the GRN category sent.
            Assert.Equal("OB", (string)Api.Db("SELECT g.grn_type FROM trn_stock_transfer t JOIN trn_inward g ON g.trn_inward_id = t.grn_id AND g.branch_id = 2 WHERE t.transfer_id = @p0", transfer));
        }

        // The service monthly report (its Excel and mail need the ASP.NET host, HttpContext.Current: not run in memory)
        [Fact]
        public void service_monthly_report_counts_the_days_job_cards_and_spare_sales()
        {
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // Today is both start and end. The report's figures sit in the first object of
            // objLstResponse inside the Text JSON.
            Func<JObject> report = () => (JObject)JObject.Parse((string)Call("ServiceMonthlyReport", new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1,
                StartDate = today, EndDate = today, Duration = "M", Role = "DLR" })["Text"])["objLstResponse"][0];
            // Snapshot before acting, so that only this test's additions are compared.
            var before = report();
            // a door-step repair with a stand-by tractor and a workshop service, on tractors not sold here (so past warranty)
            long run = DateTime.Now.Ticks % 100000000;
            Action<string, int, string> open = (inside, type, standBy) => Ok(Call("SaveServiceJobCardStage1New", new object[] { new { UserId = 2, CompanyId = 1,
                DealerId = 1, BranchId = 1, JobcardId = 0, CustomerId = 1, ChasisNo = "ZMR" + run + type, JobCardDate = today + "T10:00:00", HoursDriven = 900,
                JobTypeId = 1, ServiceTypeId = type, ServiceSubTypes = new int[0], IsInsideWorkshop = inside, IsStandByTractor = standBy, SyncId = run * 10 + type,
                isWeb = "N", Complaints = new object[0] } }));
            // Outside the workshop (a door-step visit) with a stand-by tractor, service type 3.
            open("N", 3, "Y");
            // Inside the workshop, service type 2.
            open("Y", 2, "N");
            // Counter sale, category 8001, of one part at 450 to customer 1.
            var sale = Ok(Api.Read<JObject>(Api.Post("API/CDMS/Spares/SaveSparesSalesNew", new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1,
                SparesSales = new[] { new { SpareInvoiceId = 0, InvoiceCategoryId = 8001, InvoicePayTypeId = 8011, IsInvoicePerforma = "N", InvoiceDate = today,
                    CustomerId = 1, ToBranchId = 0, IsFOC = "N", Spares = new[] { new { SparePartId = Spare("SP-OF-001"), SellingPrice = 450m, MRP = 450m, IsLocal = "N", QTY = 1 } } } } })))[0];
            var after = report();
            // The difference in one report figure between after and before.
            Func<string, decimal> added = k => (decimal)after[k] - (decimal)before[k];
            // Two new cards, one door-step, one each of the past-warranty repair and service, and
            // no free service.
            Assert.Equal(new[] { 2m, 1m, 1m, 1m, 1m, 0m }, new[] { "TotalJobs", "DoorSteps", "NoTransaction", "PW_Repair", "PW_Service", "FreeServices" }.Select(added));
            Assert.Equal(new[] { 531m, 531m }, new[] { (decimal)sale["GrandTotal"], added("Spares_Actual") });   // 450 + 18%
            Assert.Equal(531m, added("Spares_Retail_Amount"));
        }

        [Fact]
        public void Job_card_list_gives_the_next_due_hours_set_at_close()
        {
            // a sold tractor of its own, a copy of ZTC7000004
            Api.Db("INSERT INTO trn_chassis (adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id, plant_code, " +
                "manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status, grn_date, invoice_no, invoice_date, mst_customer_id, sale_date, reg_no) " +
                "SELECT adm_company_id, 'ZTC7000071', 'ZTE7000071', mst_material_id, mst_model_id, mst_variant_id, mst_color_id, plant_code, manufacturing_month, " +
                "manufacturing_year, adm_dealer_id, branch_id, status, grn_date, 'PAM/26-27/7071', invoice_date, mst_customer_id, sale_date, 'PB10AB7071' " +
                "FROM trn_chassis WHERE chasis_no = 'ZTC7000004'");
            int id = (int)Ok(Call("SaveServiceJobCardStage1New", Card("ZTC7000071", 71001)))[0]["JobCardId"];
            Ok(Call("SaveJobcardCloseNew", Close(id, Spare("SP-OF-001"), 1)));

            // Searching by chassis, the card is then found by its id.
            var card = Ok(Call("GetServiceJobCardsNew", new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, Search = "ZTC7000071" }))
                .First(c => (int)c["JobCardId"] == id);
            // 550 is the ServiceDueHours sent by Close.
            Assert.Equal(550, (int)card["NextDueHours"]);   // the service due hours given at close, not the last service's hours
        }

        [Fact]
        public void Stage1_batch_gives_each_new_job_card_its_own_complaints()
        {
            // Builds one card of a batch with its own chassis, sync id and complaint text.
            // CustomerId 7 is given because these chassis are not sold tractors.
            Func<string, long, string, object> card = (chassis, sync, complaint) => new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = 0,
                CustomerId = 7, ChasisNo = chassis, JobCardDate = "2026-12-10T10:00:00", HoursDriven = 300, JobTypeId = 1, ServiceTypeId = 2, ServiceSubTypes = new[] { 3 },
                IsInsideWorkshop = "Y", IsNormalService = "Y", IsStandByTractor = "N", SyncId = sync, isWeb = "N",
                Complaints = new[] { new { JobCardComplaintId = 0, CustComplaintGroupId = 7001, CustComplaints = 7002, CustComplaintDecp = complaint, IsRepeatComplaint = "N" } } };
            // Posts the batch. For each returned card it reads that card's complaint texts in id
            // order and joins the cards with " | ".
            Func<string, object[], string> complaints = (endpoint, cards) => string.Join(" | ", Ok(Call(endpoint, cards)).Select(r => Api.Db(
                "SELECT GROUP_CONCAT(complaint_desc ORDER BY jobcard_complaint_id) FROM srv_jobcard_complaint WHERE jobcard_id = @p0", (int)r["JobCardId"])));
            // Each card of the tractor batch holds only its own complaint.
            Assert.Equal("Smoke | Leak", complaints("SaveServiceJobCardStage1New", new[] { card("ZCB7000081", 81001, "Smoke"), card("ZCB7000082", 82001, "Leak") }));
            // The machinery endpoint keeps complaints apart in the same way.
            Assert.Equal("Noise | Vibration", complaints("SaveServiceJobCardStage1NewMachinery", new[] { card("ZCB7000083", 83001, "Noise"), card("ZCB7000084", 84001, "Vibration") }));
        }

        [Fact]
        public void Each_job_of_a_card_gets_its_own_OE_details_in_the_lists()
        {
            Tractor("ZTC7000073");
            int id = (int)Ok(Call("SaveServiceJobCardStage1New", Card("ZTC7000073", 73001)))[0]["JobCardId"];
            // The card has one complaint row, which CloseWithOe attaches a job to.
            Ok(Call("SaveJobcardCloseNew", CloseWithOe(id, Convert.ToInt32(Api.Db("SELECT jobcard_complaint_id FROM srv_jobcard_complaint WHERE jobcard_id = @p0", id)))));
            // Jobs sorted by operation. 7003 carries the OE flag "T" followed by its serial
            // "TY-73", while 7001 and 7002 carry neither.
            const string jobs = "7001:,7002:,7003:TTY-73";
            var list = new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, Search = "ZTC7000073", JobcardId = id };
            // The same OE details are expected from all five lists of tractor cards.
            Assert.Equal(jobs, Oe(Ok(Call("GetServiceJobCards", list)).Single(c => (int)c["JobCardId"] == id)));
            Assert.Equal(jobs, Oe(Ok(Call("GetServiceJobCardsNew", list)).Single(c => (int)c["JobCardId"] == id)));
            Assert.Equal(jobs, Oe(Ok(Call("GetServiceJobCardsById", list)).Single()));
            Assert.Equal(jobs, Oe(Ok(Call("GetServiceInvoices", list)).Single(c => (int)c["JobCardId"] == id)));
            Assert.Equal(jobs, Oe(Ok(Call("GetServiceInvoicesNew", list)).Single(c => (int)c["JobCardId"] == id)));
            // The reply to adding job 7004 at invoice lists the new job after the others, with no
            // OE details.
            Assert.Equal(jobs + ",7004:", Oe(Ok(Call("SaveJobcardJobsAtInvoiceNew", new object[] { new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = id,
                Jobs = new[] { new { OperationCodeId = 7004, JobDescriptionId = 7004, Sublet = "N" } } } }))[0]));

            // a farm machine's card (not sold here: its customer given)
            int fm = (int)Ok(Call("SaveServiceJobCardStage1NewMachinery", new object[] { new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = 0,
                CustomerId = 7, ChasisNo = "ZMJ7000073", JobCardDate = "2026-12-10T10:00:00", HoursDriven = 300, JobTypeId = 1, ServiceTypeId = 2, ServiceSubTypes = new[] { 3 },
                IsInsideWorkshop = "Y", IsNormalService = "Y", IsStandByTractor = "N", SyncId = 73002, isWeb = "N",
                Complaints = new[] { new { JobCardComplaintId = 0, CustComplaintGroupId = 7001, CustComplaints = 7002, CustComplaintDecp = "Smoke", IsRepeatComplaint = "N" } } } }))[0]["JobCardId"];
            // Closed through the machinery close endpoint with the same jobs and OE details.
            Ok(Call("SaveJobcardCloseNewMachinery", CloseWithOe(fm, Convert.ToInt32(Api.Db("SELECT jobcard_complaint_id FROM srv_jobcard_complaint WHERE jobcard_id = @p0", fm)))));
            var fmList = new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, Search = "ZMJ7000073", JobcardId = fm };
            Assert.Equal(jobs, Oe(Ok(Call("GetServiceJobCardsNewMachinery", fmList)).Single(c => (int)c["JobCardId"] == fm)));
            Assert.Equal(jobs, Oe(Ok(Call("GetServiceJobCardsByIdMachinery", fmList)).Single()));
            // The machinery card's invoice list shows the same OE details.
            Assert.Equal(jobs, Oe(Ok(Call("GetServiceInvoicesMachinery", fmList)).Single(c => (int)c["JobCardId"] == fm)));
            // Adding job 7004 at invoice on the machine card gives the same result as on the
            // tractor.
            Assert.Equal(jobs + ",7004:", Oe(Ok(Call("SaveJobcardJobsAtInvoiceNewMachinery", new object[] { new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = fm,
                Jobs = new[] { new { OperationCodeId = 7004, JobDescriptionId = 7004, Sublet = "N" } } } }))[0]));
        }

        [Fact]
        public void Invoice_keeps_fractional_labour_units_beside_a_fractional_part_quantity()
        {
            Tractor("ZTC7000074");
            int id = (int)Ok(Call("SaveServiceJobCardStage1New", Card("ZTC7000074", 74001)))[0]["JobCardId"];
            int part = Spare("SP-OF-001");
            Ok(Call("SaveJobcardCloseNew", Close(id, part, 1)));
            // The single active job row from the close is the one invoiced below.
            int jobId = Convert.ToInt32(Api.Db("SELECT srv_jobcard_job_dtl_id FROM srv_jobcard_job_dtl WHERE jobcard_id = @p0 AND is_active = 1", id));
            // 1.5 hours of labour at 900 and 1.5 litres of oil at 450, each + 18%
            Ok(Call("SaveServiceInvoiceNew", new object[] { new {
                // 1.5 × 900 = 1350 plus 243 tax gives 1593. 1.5 × 450 = 675 plus 121.5 tax gives
                // 796.5. Together they make 2389.5.
                UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, JobcardId = id, InvoiceDate = "2026-12-10T16:00:00", IsPerforma = "N",
                BillRegLab = 1350m, BillRegParts = 675m, BillTaxLab = 243m, BillTaxParts = 121.5m, TotalValue = 2389.5m, FinalInvoice = 2389.5m, ModeOfPaymentId = 4,
                Jobs = new[] { new { JobcardId = id, JobId = jobId, Units = 1.5m, Rate = 900m, TaxId = 1, TaxPercent = 18m, TaxAmount = 243m, IsFixed = "Y", NetAmount = 1593m, BillToId = 1 } },
                Parts = new[] { new { JobcardId = id, PartId = part, MRP = 450m, SellingPrice = 450m, QTY = 1.5m, TaxId = 1, TaxPercent = 18m, TaxAmount = 121.5m, IsFixed = "Y",
                    NetAmount = 796.5m, BillToId = 1 } },
                Sublets = new object[0] } }));
            // Units come back as 1.50, so the fractional labour quantity is stored without
            // rounding to a whole number.
            Assert.Equal("1.50/243.00/1593.00", Api.Db("SELECT CONCAT(units, '/', tax_amount, '/', total_amount) FROM srv_jobcard_job_dtl WHERE srv_jobcard_job_dtl_id = @p0", jobId));
        }
    }
}

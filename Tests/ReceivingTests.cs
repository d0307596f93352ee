/*
 * Drives the dealer-side receiving, PDI and service-customer endpoints over HTTP, then checks both
 * the replies and the database rows they leave behind. Every call goes through Call, which posts
 * to the Service API, requires HTTP 200 and reads a Reply. The Reply's Type carries the real
 * outcome: "$200" for success, or "$400|" followed by the refusal message. Req builds each body on
 * top of the fixed caller identity. Receive fills in a complete goods-receipt body for one
 * chassis, and List unwraps a successful reply's JSON array. Several tests depend on an order of
 * steps, such as receive before PDI, or a failed PDI before its job card.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Zalbevan.CDMS.Tests
{
    /// <summary>
    /// Receiving from the OEM and by transfer, PDI, service customers. Each test
    /// works on chassis of its own from Database/seed/006_receiving.sql.
    /// </summary>
    public class ReceivingTests
    {
        /// <summary>
        /// Shape of every reply body. Type is the status string compared throughout, and Text holds
        /// the payload, which tests parse as a number, a JSON object or a JSON array depending on
        /// the endpoint.
        /// </summary>
        class Reply { public string Type = null; public string Text = null; }

        /// <summary>
        /// Caller identity put into every Req body. Calls made as the other dealer build their
        /// bodies by hand instead.
        /// </summary>
        const int User = 2, Dealer = 1, Branch = 1, Company = 1;

        /// <summary>
        /// Business refusals still arrive with HTTP 200, so this assertion only catches transport
        /// or server failures. Callers must inspect Type for the actual outcome.
        /// </summary>
        static Reply Call(string endpoint, object body)
        {
            var response = Api.Post("API/CDMS/Service/" + endpoint, body);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return Api.Read<Reply>(response);
        }

        /// <summary>
        /// Builds a body from the four identity fields plus alternating name and value arguments.
        /// The arguments must come in even number, because pairs[i + 1] is read for every name.
        /// Req() with no arguments yields the identity fields alone, which is how the invalid-input
        /// checks are made.
        /// </summary>
        static Dictionary<string, object> Req(params object[] pairs)
        {
            var d = new Dictionary<string, object> { ["UserId"] = User, ["BranchId"] = Branch, ["DealerId"] = Dealer, ["CompanyId"] = Company };
            // The indexer is used rather than Add, so a pair naming UserId, BranchId, DealerId or
            // CompanyId replaces the default instead of throwing on a duplicate key.
            for (int i = 0; i < pairs.Length; i += 2) d[(string)pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>
        /// Fails the test unless the reply succeeded, so a $400 reply never reaches JArray.Parse.
        /// </summary>
        static JArray List(Reply r)
        {
            Assert.Equal("$200", r.Type);
            return JArray.Parse(r.Text);
        }

        /// <summary>
        /// Current local time in the yyyy-MM-dd HH:mm:ss form that PDI and job card dates are sent
        /// in. It is re-read on each use, so two uses within one test may differ by seconds.
        /// </summary>
        static string Today => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// Posts a goods receipt for one chassis to the given save endpoint. Tax and total are
        /// derived from amount at 12%: the default 100000 sends TaxAmount 12000 and TotalAmount
        /// 112000. The transport receipt number is built from the chassis, so each chassis gets a
        /// distinct one.
        /// </summary>
        static Reply Receive(string endpoint, string chasis, string category, DateTime date, decimal amount = 100000m)
        {
            return Call(endpoint, Req("ChasisNo", chasis, "GRNCategoryCode", category, "GRNDate", date, "TransportGRNNo", "LR-" + chasis,
                "TransportId", 1, "TransportRegNo", "PB10AB0001", "PurchaseAmount", amount, "TaxAmount", amount * 0.12m, "TotalAmount", amount * 1.12m));
        }

        [Fact]
        public void tractor_billed_by_the_OEM_is_received_into_stock_and_listed()
        {
            // The lookup confirms the chassis is billed to this dealer and shows its invoice
            // number before anything is saved.
            var details = Call("GetTractorReceivingDetails", Req("ChasisNo", "ZTC6000004", "GRNCategoryCode", "B"));
            Assert.Equal("$200", details.Type);
            Assert.Equal("ZTL/INV/26/6004", (string)JObject.Parse(details.Text)["InvoiceNumber"]);

            // Saving with 1150000 sends TaxAmount 138000 and TotalAmount 1288000. The reply's Text
            // is the new GRN id.
            var saved = Receive("SaveTractorReceiving", "ZTC6000004", "B", DateTime.Today, 1150000m);
            Assert.Equal("$200", saved.Type);
            int grnId = int.Parse(saved.Text);

            // The list takes FromDate as a dd-MM-yyyy string, unlike the DateTime sent as GRNDate.
            var received = List(Call("TractorReceived", Req("GRNCategory", "B", "FromDate", DateTime.Today.ToString("dd-MM-yyyy"))));
            // Single with a predicate proves the new receipt appears exactly once among the listed
            // rows.
            var row = Assert.Single(received, r => (int)r["GRNId"] == grnId);
            Assert.Equal("ZTC6000004", (string)row["ChasisNo"]);
            // The listed figures match what Receive derived: 1150000 × 1.12 = 1288000, at 12%.
            Assert.Equal(1288000m, (decimal)row["TotalAmount"]);
            Assert.Equal(12m, (decimal)row["TaxPercent"]);
            // Receiving moves the chassis to IN_STOCK and leaves an srv_pdi row with status P
            // under the new GRN id.
            Assert.Equal("IN_STOCK", Api.Db("SELECT status FROM trn_chassis WHERE chasis_no = 'ZTC6000004'"));
            Assert.Equal("P", Api.Db("SELECT status FROM srv_pdi WHERE grn_id = @p0", grnId));
        }

        [Fact]
        public void Receiving_refuses_other_dealers_tractors_repeats_future_dates_and_unknown_categories()
        {
            // A chassis billed to another dealer is refused with that dealer named in the message,
            // and an unknown chassis gets a wrong-number message.
            Assert.Equal("$400|This tractor billed to 'Haryana Tractor House'",
                Call("GetTractorReceivingDetails", Req("ChasisNo", "ZTC6000005", "GRNCategoryCode", "B")).Type);
            Assert.Equal("$400|This Tractor chassis no is wrong.",
                Call("GetTractorReceivingDetails", Req("ChasisNo", "NOSUCH", "GRNCategoryCode", "B")).Type);
            // A receiving date two days ahead is refused, while the same chassis dated today is
            // accepted just below.
            Assert.Equal("$400|ReceivingDate cannot be greater than current date",
                Receive("SaveTractorReceiving", "ZTC6000003", "B", DateTime.Today.AddDays(2)).Type);

            // The steps here depend on order. The first receipt succeeds, the repeat is refused as
            // already in stock, and the lookup then reports the chassis as waiting for PDI.
            Assert.Equal("$200", Receive("SaveTractorReceiving", "ZTC6000003", "B", DateTime.Today).Type);
            Assert.Equal("$400|This Chassis Number is already received/in stock.", Receive("SaveTractorReceiving", "ZTC6000003", "B", DateTime.Today).Type);
            Assert.Equal("$400|This Tractor received but pending for PDI",
                Call("GetTractorReceivingDetails", Req("ChasisNo", "ZTC6000003", "GRNCategoryCode", "B")).Type);
            // An unknown GRN category is refused by the list endpoint itself.
            Assert.Equal("$400|Invalid GRN Category", Call("TractorReceived", Req("GRNCategory", "ZZ")).Type);
            // a machine is not a tractor
            Assert.Equal("$400|Invalid Tractor Receiving.", Receive("SaveTractorReceiving", "ZMC6000003", "B", DateTime.Today).Type);
        }

        [Fact]
        public void Inbound_transfers_are_listed_by_category_and_received_only_under_their_own()
        {
            // the other dealer sends ZTC6000006 to this dealer (no branch named) from the sales screen
            var sent = Api.Read<Reply>(Api.Post("API/CDMS/Sales/SaveStockTransferWithOE", new { UserId = 3, CompanyId = 1, DealerId = 2, BranchId = 3,
                FromBranchId = 3, ToDealerId = Dealer, ToBranchId = 0, DeliveryDate = DateTime.Today.ToString("dd-MM-yyyy"), ChasisNo = "ZTC6000006",
                EngineNo = "ZTE6000006", Material = "ZT55-2WD-RED", Colour = "Red" }));
            // Text of a successful transfer save is the transfer id. The invoice request and the
            // outward-row check below both parse it.
            Assert.Equal("$200", sent.Type);
            // The transfer is sent and invoiced as dealer 2. The receiving dealer's lookup below
            // is then expected to show this invoice's number and date.
            var inv = Api.Read<Reply>(Api.Post("API/CDMS/Sales/GenerateInvoiceStockTransfer", new { UserId = 3, CompanyId = 1, DealerId = 2,
                StockTransferId = int.Parse(sent.Text), IsPerforma = "N" }));
            Assert.Equal("$200", inv.Type);
            // Under category OD, the lookup returns the transfer invoice. Its number equals the
            // stored sale invoice row's, starts with the sender's code prefix, and is dated today
            // in dd-MM-yyyy.
            var details = JObject.Parse(Call("GetTractorReceivingDetails", Req("ChasisNo", "ZTC6000006", "GRNCategoryCode", "OD")).Text);
            Assert.Equal(Api.Db("SELECT invoice_no FROM trn_sale_invoice WHERE trn_sale_invoice_id = @p0", int.Parse(inv.Text)), (string)details["InvoiceNumber"]);
            Assert.StartsWith("D2001/STI/", (string)details["InvoiceNumber"]);
            Assert.Equal(DateTime.Today.ToString("dd-MM-yyyy"), (string)details["InvoiceDate"]);

            // The OD list names the sender by code and contains this transfer, but not ZTC6000007.
            var od = List(Call("GetStockTransfers", Req("GRNCategoryCode", "OD")));
            var t = Assert.Single(od, r => (string)r["ChasisNo"] == "ZTC6000006");
            Assert.Equal("D2001", (string)t["SenderCode"]);
            Assert.DoesNotContain(od, r => (string)r["ChasisNo"] == "ZTC6000007");

            // Under OB, the same chassis is refused by both lookup and save. Only the receipt
            // under OD succeeds.
            Assert.Equal("$400|This tractor has been transferred to you check Dealer option",
                Call("GetTractorReceivingDetails", Req("ChasisNo", "ZTC6000006", "GRNCategoryCode", "OB")).Type);
            Assert.Equal("$400|Invalid Tractor Receiving.", Receive("SaveTractorReceiving", "ZTC6000006", "OB", DateTime.Today).Type);
            Assert.Equal("$200", Receive("SaveTractorReceiving", "ZTC6000006", "OD", DateTime.Today).Type);

            // After receipt, the outward row reads RECEIVED and the chassis belongs to dealer 1.
            // With nothing left to receive, the OD list then reports no transfers.
            Assert.Equal("RECEIVED", Api.Db("SELECT delivery_status FROM trn_outward WHERE trn_outward_id = @p0", int.Parse(sent.Text)));
            Assert.Equal(1, Convert.ToInt32(Api.Db("SELECT adm_dealer_id FROM trn_chassis WHERE chasis_no = 'ZTC6000006'")));
            Assert.Equal("$400|No stock transfers found.", Call("GetStockTransfers", Req("GRNCategoryCode", "OD")).Type);
            // A body without GRNCategoryCode is refused as invalid input.
            Assert.Equal("$400|Invalid input", Call("GetStockTransfers", Req()).Type);
        }

        [Fact]
        public void failed_PDI_gets_a_PDI_job_card_and_comes_back_for_re_PDI()
        {
            // Receiving puts the chassis in the pending list (IsDone N), whose row supplies the
            // PDI id used throughout the test.
            Assert.Equal("$200", Receive("SaveTractorReceiving", "ZTC6000002", "B", DateTime.Today).Type);
            var pending = List(Call("GetPDIList", Req("IsDone", "N")));
            int pdiId = (int)Assert.Single(pending, r => (string)r["ChasisNo"] == "ZTC6000002")["PDIId"];

            // PDIStatus "0" saves a failed PDI with one OE item and one checklist remark. The
            // reply's Result must equal the pending PDI id, so the save completes the existing
            // record rather than adding one.
            var pdi = Call("SaveServicePDI", Req("ChasisNo", "ZTC6000002", "PDIDate", Today, "HoursUsed", 2, "PDIStatus", "0",
                "Remarks", "Lift not rising", "MechanicId", 5, "BayId", 1, "PDITypeId", 1, "DriverName", "Sukha",
                "OEItems", new[] { new { GroupId = 2, MakeId = 3, SerialNo = "BAT-77" } },
                "CheckListIds", new[] { new { ChecklistId = 5, Remarks = "Lift fails" } }));
            Assert.Equal("$200", pdi.Type);
            Assert.Equal(pdiId, (int)JObject.Parse(pdi.Text)["Result"]);

            // The failed PDI appears in the non-PDI list, with the OE serial number it was saved
            // with.
            var failed = Assert.Single(List(Call("GetNonPDIList", Req())), r => (int)r["PDIId"] == pdiId);
            Assert.Equal("BAT-77", (string)failed["OEItems"][0]["OESerialNo"]);

            // One job card is made per PDIList entry. The reply is an array whose first element's
            // Result is the job card id, and its single part line is counted at the end.
            var jc = Call("SavePDIJobcard", Req("PDIList", new[] { new { PDIId = pdiId, MechanicId = 5, BayId = 1, DefectType = 1,
                ServiceStartDate = Today, HoursUsed = 3, Parts = new[] { new { PartId = 16, IsLocal = "N", Qty = 1 } } } }));
            Assert.Equal("$200", jc.Type);
            int jobcardId = (int)JArray.Parse(jc.Text)[0]["Result"];

            // With the job card saved, the same PDI is back in the pending list, flagged isRePDI
            // 1.
            Assert.Contains(List(Call("GetPDIJobcardList", Req())), r => (int)r["JobcardId"] == jobcardId && (string)r["ChassisNumber"] == "ZTC6000002");
            Assert.Equal(1, (int)Assert.Single(List(Call("GetPDIList", Req("IsDone", "N"))), r => (int)r["PDIId"] == pdiId)["isRePDI"]);
            // Convert.ToInt64 yields a long, so the expected count is written 1L to match it.
            Assert.Equal(1L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM srv_pdi_jobcard_part WHERE jobcard_id = @p0", jobcardId)));
        }

        [Fact]
        public void PDI_checks_mechanic_bay_date_and_that_the_chassis_waits_for_PDI()
        {
            // save varies only mechanic, bay and date, always with PDIStatus "1". None of the
            // refusals below completes the PDI, which is why the later valid call still succeeds.
            Assert.Equal("$200", Receive("SaveTractorReceiving", "ZTC6000001", "B", DateTime.Today).Type);
            Func<object, object, string, string> save = (mechanic, bay, date) => Call("SaveServicePDI", Req("ChasisNo", "ZTC6000001",
                "PDIDate", date, "HoursUsed", 2, "PDIStatus", "1", "MechanicId", mechanic, "BayId", bay)).Type;

            Assert.Equal("$400|Invalid Mechanic", save(3, 1, Today));          // an employee of the other dealer
            Assert.Equal("$400|Invalid Bay", save(5, 4, Today));               // a bay of the other dealer
            // Three days ahead is refused as a future date. Forty days back is refused as earlier
            // than both the current month and the receiving date, which was today.
            Assert.Equal("$400|PDI Date cannot be greater than current date", save(5, 1, DateTime.Now.AddDays(3).ToString("yyyy-MM-dd HH:mm:ss")));
            Assert.Equal("$400|PDI Date cannot be less than Current Month and Tractor Receiving Date", save(5, 1, DateTime.Now.AddDays(-40).ToString("yyyy-MM-dd HH:mm:ss")));
            // Only this call completes the PDI. A repeat is then refused because the chassis no
            // longer waits for PDI, and its srv_pdi row reads D.
            Assert.Equal("$200", save(5, 1, Today));
            Assert.Equal("$400|Invalid Chassis Number", save(5, 1, Today));   // done already
            Assert.Equal("D", Api.Db("SELECT status FROM srv_pdi WHERE chasis_no = 'ZTC6000001'"));
            // PDIStatus "2" without mechanic or bay is refused as invalid input. That message
            // comes back even though the chassis check would also fail now.
            Assert.Equal("$400|Invalid input", Call("SaveServicePDI", Req("ChasisNo", "ZTC6000001", "PDIDate", Today, "PDIStatus", "2")).Type);
        }

        [Fact]
        public void Machinery_is_received_and_inspected_against_its_model_checklist()
        {
            // A tractor chassis looked up through the machinery endpoint is refused with the
            // not-in-table message.
            Assert.Equal("$400|Scanned Tractor Machinery not in SAP Table.",
                Call("GetMachineryReceivingDetails", Req("ChasisNo", "ZTC6000005", "GRNCategoryCode", "B")).Type);
            // Machinery has its own save endpoint, and TractorReceivedMachinery lists it under the
            // same category.
            Assert.Equal("$200", Receive("SaveMachineryReceiving", "ZMC6000001", "B", DateTime.Today).Type);
            Assert.Contains(List(Call("TractorReceivedMachinery", Req("GRNCategory", "B"))), r => (string)r["ChasisNo"] == "ZMC6000001");

            // The checklist is requested by model id alone, with no identity fields. Model 6001
            // has four items, and the first item's Id is sent back with a remark.
            var checklist = List(Call("GetMachineryPDIChecklistList", new { ModelId = 6001 }));
            Assert.Equal(4, checklist.Count);
            var pdi = Call("SaveMachineryServicePDI", Req("ChasisNo", "ZMC6000001", "PDIDate", Today, "HoursUsed", 1, "PDIStatus", "1",
                "MechanicId", 5, "BayId", 1, "CheckListIds", new[] { new { ChecklistId = (int)checklist[0]["Id"], Remarks = "tight" } }));
            Assert.Equal("$200", pdi.Type);
            // The done list (IsDone Y) returns the machinery PDI, carrying the checklist remark
            // that was saved.
            var done = Assert.Single(List(Call("GetMachineryPDIList", Req("IsDone", "Y"))), r => (string)r["ChasisNo"] == "ZMC6000001");
            Assert.Equal("tight", (string)done["CheckListItems"][0]["Remarks"]);

            // a failed machinery PDI gets a PDI job card that keeps its job line and OE item
            Assert.Equal("$200", Receive("SaveMachineryReceiving", "ZMC6000005", "B", DateTime.Today).Type);
            // PDIStatus "0" fails the second machine's PDI. Its pdi_id is read from srv_pdi by
            // chassis, not from the reply.
            Assert.Equal("$200", Call("SaveMachineryServicePDI", Req("ChasisNo", "ZMC6000005", "PDIDate", Today, "HoursUsed", 1, "PDIStatus", "0",
                "MechanicId", 5, "BayId", 1)).Type);
            int pdiId = Convert.ToInt32(Api.Db("SELECT pdi_id FROM srv_pdi WHERE chasis_no = 'ZMC6000005'"));
            // A machinery job card carries job lines and OE items instead of parts. One job row is
            // counted under the returned job card id, while the OE serial is stored against the
            // PDI.
            var jc = Call("SaveMachineryPDIJobcard", Req("PDIList", new[] { new { PDIId = pdiId, MechanicId = 5, BayId = 1, DefectType = 1,
                ServiceStartDate = Today, HoursUsed = 2, Jobs = new[] { new { OperationCodeId = 1, JobDescriptionId = 1, Sublet = "N" } },
                OEItems = new[] { new { GroupId = 2, MakeId = 3, SerialNo = "BAT-88" } } } }));
            Assert.Equal("$200", jc.Type);
            Assert.Equal(1L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM srv_pdi_jobcard_job WHERE jobcard_id = @p0", (int)JArray.Parse(jc.Text)[0]["Result"])));
            Assert.Equal("BAT-88", Api.Db("SELECT serial_no FROM srv_pdi_oe_item WHERE pdi_id = @p0", pdiId));
        }

        [Fact]
        public void new_service_customer_and_tractor_are_found_by_chassis_with_history()
        {
            // Registers a customer together with a tractor bought elsewhere. Text is the new
            // customer id, which the lookup by chassis must return, along with the purchase date
            // in the same dd-MM-yyyy form it was sent.
            var saved = Call("NewTractorCustomer", Req("CustomerName", "Amrik Singh", "FatherName", "Jagir Singh", "PhoneNumber", "9888106001",
                "StateId", 1, "DistrictId", 1, "TehsilId", 1, "VillageId", 1, "Address", "Near school", "Pincode", "141120",
                "MaterialId", 5, "ChasisNo", "OLD6000001", "EngineNo", "OLDE6000001", "PurchaseDate", "15-03-2022", "RegNo", "PB10X6001"));
            Assert.Equal("$200", saved.Type);

            var found = (JObject)List(Call("GetTractorCustomerDetails", Req("ChasisNo", "OLD6000001")))[0];
            Assert.Equal(int.Parse(saved.Text), (int)found["CustomerId"]);
            Assert.Equal("Amrik Singh", (string)found["CustomerName"]);
            Assert.Equal("15-03-2022", (string)found["TractorPurchaseDate"]);

            // a service of it, as the job cards store it
            Api.Db("INSERT INTO srv_jobcard (adm_company_id, adm_dealer_id, branch_id, jobcard_no, jobcard_status, cust_id, chasis_no, job_date, hours_driven, job_type_id) " +
               "VALUES (1, 1, 1, 'JC/TEST/6001', 'I', @p0, 'OLD6000001', '2026-10-20 10:00:00', 52, 1)", int.Parse(saved.Text));
            // The invoice finds its job card by number, so it has to be inserted after the job
            // card. It has a grand total of 1850 with 1000 paid.
            Api.Db("INSERT INTO srv_invoice (adm_company_id, adm_dealer_id, branch_id, jobcard_id, invoice_no, invoice_date, is_performa, grand_total, paid_amount) " +
               "SELECT 1, 1, 1, j.srv_jobcard_id, 'SI/TEST/6001', '2026-10-20 17:00:00', 'N', 1850, 1000 FROM srv_jobcard j WHERE j.jobcard_no = 'JC/TEST/6001'");
            // History lists the inserted job card, and the last service date is its job date as
            // dd-MM-yyyy. Payable is 1850 − 1000 = 850, returned as the string "850.00".
            var withHistory = (JObject)List(Call("GetTractorCustomerDetailsNew", Req("ChasisNo", "OLD6000001")))[0];
            Assert.Equal("JC/TEST/6001", (string)withHistory["History"][0]["JobcardNo"]);
            Assert.Equal("20-10-2026", (string)withHistory["LastServiceDate"]);
            Assert.Equal("850.00", (string)withHistory["PayableAmount"]);
            // GetServiceHistory is keyed by the chassis_id that registration created, sent as
            // VehicleId without identity fields. The past-service list reports the job card's 52
            // hours driven.
            long vehicleId = Convert.ToInt64(Api.Db("SELECT chassis_id FROM trn_chassis WHERE chasis_no = 'OLD6000001'"));
            Assert.Equal(1850, (int)List(Call("GetServiceHistory", new { VehicleId = vehicleId }))[0]["InvoiceAmount"]);
            Assert.Equal(52, (int)List(Call("GetTractorPastServiceHist", Req("ChasisNo", "OLD6000001")))[0]["Hours"]);
        }

        [Fact]
        public void New_customer_with_a_known_mobile_waits_for_save_or_use_and_rules_on_chassis_and_model()
        {
            // The machinery model id is found by material code rather than written as a number.
            int machinery = Convert.ToInt32(Api.Db("SELECT mst_material_id FROM mst_material WHERE material_code = 'ZR150-STD'"));
            // add always sends the same mobile number, so every call after the first meets the
            // duplicate-mobile rule, and Proceed decides the outcome.
            Func<string, string, string, int, Reply> add = (name, chasis, proceed, material) => Call("NewMachineryCustomer", Req("CustomerName", name,
                "PhoneNumber", "9888106002", "StateId", 1, "DistrictId", 1, "TehsilId", 2, "VillageId", 3, "MaterialId", material,
                "ChasisNo", chasis, "EngineNo", "NA", "PurchaseDate", "10-01-2024", "Proceed", proceed));

            // With Proceed empty, the first registration succeeds. The second, sharing the mobile,
            // is refused with a message that begins by naming the existing customer.
            var first = add("Kuldeep Brar", "OLDM600001", "", machinery);
            Assert.Equal("$200", first.Type);
            Assert.StartsWith("$400|Mobile number already registered with customer Kuldeep Brar", add("K Brar", "OLDM600002", "", machinery).Type);
            // With Proceed "U", a material that is not a machinery model is refused. An
            // unrecognised Proceed value is refused as invalid input.
            Assert.Equal("$400|Invalid Machinery Model", add("K Brar", "OLDM600002", "U", 1).Type);
            Assert.Equal("$400|Invalid input", add("K Brar", "OLDM600002", "X", machinery).Type);
            // Proceed "U" returns the existing customer's id and overwrites the stored name with
            // the one sent. Proceed "S" creates a different customer despite the shared mobile.
            Assert.Equal(first.Text, add("Kuldeep Singh Brar", "OLDM600002", "U", machinery).Text);
            Assert.Equal("Kuldeep Singh Brar", Api.Db("SELECT customer_name FROM mst_customer WHERE mst_customer_id = @p0", int.Parse(first.Text)));
            Assert.NotEqual(first.Text, add("Other Brar", "OLDM600003", "S", machinery).Text);
            // A chassis already registered is refused even with Proceed "S", naming its customer
            // by the updated name.
            Assert.Equal("$400|This Chassis Number is already registered with customer Kuldeep Singh Brar", add("X", "OLDM600001", "S", machinery).Type);

            // Each lookup refuses chassis that are dealer stock or not this dealer's, with its own
            // wording. The FM lookup then finds the customer registered with OLDM600002.
            Assert.Equal("$400|This Chassis Number is already alloted or transferred.", Call("GetTractorCustomerDetails", Req("ChasisNo", "ZTC6000005")).Type);
            Assert.Equal("$400|Invalid Serial Number", Call("GetFMCustomerDetails", Req("ChasisNo", "ZTC9000002")).Type);
            Assert.Equal("$400|This tractor billed to Haryana Tractor House", Call("GetTractorCustomerDetailsNew", Req("ChasisNo", "ZTC6000005")).Type);
            Assert.Equal("$400|This Machinery is billed to you on 02-12-2026.", Call("GetMachineryCustomerDetailsNew", Req("ChasisNo", "ZMC6000002")).Type);
            Assert.Equal("Kuldeep Singh Brar", (string)List(Call("GetFMCustomerDetails", Req("ChasisNo", "OLDM600002")))[0]["CustomerName"]);
        }

        [Fact]
        public void Appointment_is_valid_only_open_at_its_dealer_on_its_day()
        {
            // validate sends its own body without identity fields: dealer, appointment number and
            // an optional jobcard date.
            Func<string, int, object, string> validate = (no, dealer, date) => Call("ValidateAppointment",
                new { DealerId = dealer, Appointment_no = no, JobcardDate = date }).Type;
            // The same appointment is valid at dealer 2 and unknown at dealer 1. A cancelled
            // appointment is refused, and so is one booked for a different day, whose message
            // names that day.
            Assert.Equal("$200", validate("APT/D2001/06003", 2, null));
            Assert.Equal("$400|Invalid Appointment Number", validate("APT/D2001/06003", 1, null));
            Assert.Equal("$400|This Appointment is cancelled", validate("APT/D1001/06004", 1, null));
            Assert.Equal("$400|This Appointment is for 10-11-2026", validate("APT/D1001/06002", 1, DateTime.Today));
        }

        [Fact]
        public void Jobcard_customer_update_checks_type_loyalty_and_mobile_and_stores_the_rest()
        {
            // Text is the new customer id. update then varies only customer type, loyalty and
            // mobile between calls.
            var saved = Call("NewTractorCustomer", Req("CustomerName", "Mohan Lal", "PhoneNumber", "9888106003", "StateId", 2, "DistrictId", 3,
                "TehsilId", 5, "VillageId", 6, "MaterialId", 1, "ChasisNo", "OLD6000003", "EngineNo", "OLDE6000003", "PurchaseDate", "01-02-2023"));
            int customer = int.Parse(saved.Text);
            Func<int, int, string, string> update = (type, loyalty, mobile) => Call("UpdateCustomerJobcard", Req("CustomerId", customer,
                "CustomerName", "Mohan Lal Rana", "FatherName", "Satbir Rana", "PhoneNumber", mobile, "StateId", 2, "DistrictId", 3,
                "TehsilId", 5, "VillageId", 6, "CustomerTypeId", type, "LoyaltyId", loyalty, "GSTINNumber", "06ABCDE6006F1Z1")).Type;
            // Each refusal fails on one field while the others stay valid: type 6011, loyalty 1,
            // and a mobile already held by another customer.
            Assert.Equal("$400|Invalid Customer Type", update(6011, 0, "9888106004"));
            Assert.Equal("$400|Invalid Customer Loyalty", update(1, 1, "9888106004"));
            Assert.Equal("$400|Mobile number already registered with another customer", update(1, 6012, "9896000005"));
            // With all three valid, the update succeeds and stores the mobile, the loyalty and the
            // new name. The name is read back through GetTractorCustomerDetail.
            Assert.Equal("$200", update(1, 6012, "9888106004"));
            Assert.Equal("9888106004", Api.Db("SELECT mob_number FROM mst_customer WHERE mst_customer_id = @p0", customer));
            Assert.Equal(6012, Convert.ToInt32(Api.Db("SELECT loyalty_id FROM mst_customer WHERE mst_customer_id = @p0", customer)));
            Assert.Equal("Mohan Lal Rana", (string)List(Call("GetTractorCustomerDetail", Req("ChasisNo", "OLD6000003")))[0]["CustomerName"]);
        }

        [Fact]
        public void Service_masters_quick_stock_and_help_lists_read_the_seed()
        {
            // Read-only checks against seed data. The model master must include ZR150.
            var models = List(Call("GetModelMaster", new { DealerId = 1, CompanyId = 1 }));
            Assert.Contains(models, m => (string)m["Code"] == "ZR150");
            var stock = List(Call("TractorQuickStock", Req("FilterType", "ALL", "ModelId", 3)));
            // Assert.All passes on an empty list, so this line alone does not prove any stock row
            // came back.
            Assert.All(stock, s => Assert.Equal("ZT 55", (string)s["ModelName"]));
            Assert.Equal("$400|Invalid Filter Type", Call("TractorQuickStock", Req("FilterType", "LOST")).Type);
            // Warranty help returns three entries. The regional list for role SADV needs at least
            // three rows, and the third's video URL must end in the given path.
            Assert.Equal(3, List(Call("GetWarrantyHelp", new { })).Count);
            Assert.EndsWith("Content/CDMS_Regional_Lang/sadv_pa.mp4", (string)List(Call("GETRegionalLang", new { RoleCode = "SADV" }))[2]["VideoURL"]);
        }
    }
}

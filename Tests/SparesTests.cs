/*
 * Exercises the spares endpoints end to end against the seeded database: each test posts a JSON
 * body to an endpoint, checks the coded reply, and then reads tables directly to confirm the
 * effect on stock, totals or status. Every body is built by merging the caller identity from Who
 * with the request fields through With. Replies come back as HTTP 200 whatever the outcome:
 * success or refusal is carried in Resp.Type as "$200" or "$400|message", and Ok parses Resp.Text
 * for successful calls. Several tests save a document first and then list, return, receive or
 * delete it, so later steps depend on ids and numbers returned by the earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Net;
using MySqlConnector;
using Newtonsoft.Json;
using Xunit;

namespace Zalbevan.CDMS.Tests
{
    /// <summary>Spares jobs through the in-memory pipeline, on the spares seed rows (Database/seed/008_spares.sql).</summary>
    public class SparesTests
    {
        /// <summary>
        /// Reply envelope: Type holds the status code, with any refusal text after a pipe, and Text
        /// holds the payload, which is JSON for most endpoints and a bare number for a few.
        /// </summary>
        class Resp { public string Type; public string Text; }

        // dealer 1: user 2 at branch 1 (Ludhiana), user 5 at branch 2 (Khanna); dealer 2: user 3 at branch 3, user 6 at branch 4
        static object Who(int user, int branch, int dealer) => new { UserId = user, BranchId = branch, DealerId = dealer, CompanyId = 1 };

        /// <summary>
        /// Only checks the transport status, which is 200 for refusals too, so callers must inspect
        /// Type to tell success from a business error.
        /// </summary>
        static Resp Post(string endpoint, object body)
        {
            var response = Api.Post("API/CDMS/Spares/" + endpoint, body);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return Api.Read<Resp>(response);
        }

        /// <summary>
        /// Merges two objects by round-tripping both through JSON into one dictionary; keys from
        /// extra overwrite those from who, so nesting With(body, new { ... }) replaces single
        /// fields of a valid body to build each refusal case.
        /// </summary>
        static Dictionary<string, object> With(object who, object extra)
        {
            var d = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(who));
            foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(extra)))
                d[kv.Key] = kv.Value;
            return d;
        }

        /// <summary>
        /// Fails the test with the reply's own Type as the message, which shows the refusal text,
        /// and returns the payload as a dynamic tree for indexing like saved[0].PurchaseOrderId.
        /// </summary>
        static dynamic Ok(Resp r)
        {
            Assert.True(r.Type == "$200", r.Type);
            return JsonConvert.DeserializeObject(r.Text);
        }

        /// <summary>
        /// Coerces any scalar to long, with a null result read as 0, so counts, ids and amounts can
        /// all be compared the same way.
        /// </summary>
        static long Num(string sql, params MySqlParameter[] p) => Convert.ToInt64(Api.Scalar(sql, p) ?? 0);

        /// <summary>
        /// The IFNULL around a subquery yields 0 rather than no row when the branch has never held
        /// the material, so stock deltas still work for new rows.
        /// </summary>
        static long Stock(int branch, int material) =>
            Num("SELECT IFNULL((SELECT stock FROM trn_spare_stock WHERE branch_id = @b AND mst_material_id = @m), 0)",
                new MySqlParameter("@b", branch), new MySqlParameter("@m", material));

        /// <summary>
        /// Looks materials up by code because their ids come from the seed; an unknown code comes
        /// back as 0 through Num.
        /// </summary>
        static int Material(string code) => (int)Num("SELECT mst_material_id FROM mst_material WHERE material_code = @c", new MySqlParameter("@c", code));

        /// <summary>
        /// Order dates use day-month-year, while Sale sends InvoiceDate as year-month-day; the two
        /// endpoints are fed different formats.
        /// </summary>
        static string Today => DateTime.Today.ToString("dd-MM-yyyy");

        static object Sale(int category, int payType, int customer, int toBranch, params object[] parts) => new
        {
            SpareInvoiceId = 0, InvoiceCategoryId = category, InvoicePayTypeId = payType, IsInvoicePerforma = "N",
            InvoiceDate = DateTime.Today.ToString("yyyy-MM-dd"), CustomerId = customer, ToBranchId = toBranch, IsFOC = "N", Spares = parts
        };

        /// <summary>
        /// MRP is set equal to the selling price; IsPercent "Y" treats DiscEntered as a percentage
        /// and "N" as an amount, as the sale test's worked totals show.
        /// </summary>
        static object Part(int id, decimal price, int qty, string isPercent = "", decimal disc = 0) =>
            new { SparePartId = id, SellingPrice = price, MRP = price, IsLocal = "N", IsPercent = isPercent, DiscEntered = disc, QTY = qty };

        static object Order(long sync, string type, string date, string status, params object[] lines) => new
        {
            PurchaseOrderId = 0, SyncId = sync, OrderType = type, OrderDate = date, VendorId = 1, TransportType = 1, OrderStatus = status,
            OrderLineList = lines
        };

        /// <summary>
        /// LineNetAmount is precomputed here as qty × ndp, for example 4 × 820 = 3280; lapse, when
        /// nonzero, ties the line to an earlier order's lapsed units.
        /// </summary>
        static object Line(int material, int qty, decimal ndp, int lapse = 0) =>
            new { LapseId = lapse, MaterialId = material, Qty = qty, NDP = ndp, SellPrice = "0", MRP = ndp, LineNetAmount = qty * ndp };

        [Fact]
        public void FM_SaveSpareOrder_numbers_a_draft_that_FM_GetSpareOrders_lists_and_DeleteSpareOrder_removes()
        {
            // User 5 at branch 2 of dealer 1, matching the mapping noted above Who.
            var who = Who(5, 2, 1);
            var saved = Ok(Post("FM_SaveSpareOrder", With(who, new { is_machinery = "N", OrderList = new[] {
                Order(910001, "STK", Today, "DR", Line(Material("SP-AF-002"), 4, 820), Line(Material("SP-FB-004"), 2, 430)) } })));
            int id = saved[0].PurchaseOrderId;
            string no = saved[0].PurchaseOrderNo;
            // Order numbers carry the dealer's prefix, D1001 for dealer 1, then SO for spare
            // orders.
            Assert.StartsWith("D1001/SO/", no);
            // Grand total is the sum of the lines: 4 × 820 + 2 × 430 = 3280 + 860 = 4140.
            Assert.Equal(4140m, (decimal)Num("SELECT grand_total FROM trn_purchase_order WHERE trn_purchase_order_id = @i", new MySqlParameter("@i", id)));

            var listed = Ok(Post("FM_GetSpareOrders", With(who, new { OrderNo = no })));
            Assert.Single(listed);
            Assert.Equal(2, (int)listed[0].LineItems.Count);
            // TotalQty adds the line quantities: 4 + 2 = 6.
            Assert.Equal(6, (int)listed[0].TotalQty);

            Assert.Equal("$200", Post("DeleteSpareOrder", With(who, new { SpareOrderId = id })).Type);
            // Deleting keeps the row and marks doc_status DL, which is why the row can still be
            // read here.
            Assert.Equal("DL", (string)Api.Scalar("SELECT doc_status FROM trn_purchase_order WHERE trn_purchase_order_id = @i", new MySqlParameter("@i", id)));
            // A DL order drops out of the list, and a second delete of the same id is refused.
            Assert.Equal("$400|No Orders Found.", Post("FM_GetSpareOrders", With(who, new { OrderNo = no })).Type);
            Assert.Equal("$400|Invalid Spare Order to delete.", Post("DeleteSpareOrder", With(who, new { SpareOrderId = id })).Type);
        }

        [Fact]
        public void FM_SaveSpareOrder_refuses_parts_not_orderable_and_future_dates_and_resaves_by_sync_id()
        {
            var who = Who(6, 4, 2);
            // SP-OS-007 is a seeded material that the order rules refuse, so the whole save is
            // rejected.
            Assert.Equal("$400|Some Part number has not been available for order, kindly remove it and proceed further.",
                Post("FM_SaveSpareOrder", With(who, new { OrderList = new[] { Order(920001, "STK", Today, "DR", Line(Material("SP-OS-007"), 1, 250)) } })).Type);
            // A date two days ahead is refused; only today or earlier is accepted.
            Assert.Equal("$400|Order date should not be grater from current date.",
                Post("FM_SaveSpareOrder", With(who, new { OrderList = new[] { Order(920002, "STK", DateTime.Today.AddDays(2).ToString("dd-MM-yyyy"), "DR", Line(Material("SP-AF-002"), 1, 820)) } })).Type);
            // A sync id of 0 is rejected outright, because resaves are matched on sync id.
            Assert.Equal("$400|Invalid input",
                Post("FM_SaveSpareOrder", With(who, new { OrderList = new[] { Order(0, "STK", Today, "DR", Line(Material("SP-AF-002"), 1, 820)) } })).Type);

            var first = Ok(Post("FM_SaveSpareOrder", With(who, new { OrderList = new[] { Order(920003, "STK", Today, "DR", Line(Material("SP-AF-002"), 1, 820)) } })));
            var again = Ok(Post("FM_SaveSpareOrder", With(who, new { OrderList = new[] { Order(920003, "STK", Today, "DR", Line(Material("SP-AF-002"), 3, 820)) } })));
            // Saving again with sync id 920003 updates the same order instead of creating another.
            Assert.Equal((int)first[0].PurchaseOrderId, (int)again[0].PurchaseOrderId);
            // Quantity 3 rather than 1 + 3 = 4 shows the resave replaces the line instead of
            // adding to it.
            Assert.Equal(3, Num("SELECT total_qty FROM trn_purchase_order WHERE sync_id = 920003"));
        }

        [Fact]
        public void Submitting_an_order_while_the_dealer_owes_the_OEM_notifies_the_CCM()
        {
            // Status SU submits straight away for dealer 2 and, per the test name, triggers the
            // outstanding-balance check.
            var saved = Ok(Post("FM_SaveSpareOrder", With(Who(3, 3, 2), new { OrderList = new[] {
                Order(930001, "EMR", Today, "SU", Line(Material("SP-CP-003"), 1, 3100)) } })));
            Assert.Equal("SU", (string)saved[0].OrderStatus);
            // The outstanding amount comes back as a string, taken from the seeded dealer balance.
            Assert.Equal("125000.50", (string)saved[0].DealerOutstandingAmount);
            // Exactly one notification row for the new order names the dealer code D2001.
            Assert.Equal(1, Num("SELECT COUNT(*) FROM spr_notification_history WHERE order_no = @n AND notification_text LIKE '%D2001%'",
                new MySqlParameter("@n", (string)saved[0].PurchaseOrderNo)));
        }

        [Fact]
        public void OrderTrack_GetBackOrders_and_GetLapseOrders_follow_the_OEM_confirmation()
        {
            var who = Who(2, 1, 1);
            // Order 8001 is a seeded order that the OEM confirmed in part: 11 units confirmed, 4
            // not, with one dispatch of two items.
            var track = Ok(Post("OrderTrack", With(who, new { OrderId = 8001 })));
            Assert.Equal(11, (int)track.ConfirmQty);
            Assert.Equal(4, (int)track.NotConfirmQty);
            Assert.Equal("LR-55001", (string)track.DispatchList[0].LRNo);
            Assert.Equal(2, (int)track.DispatchList[0].ItemList.Count);
            // Order 8002 is refused for this user, through the FM tracking variant.
            Assert.Equal("$400|Invalid Spare Order", Post("FM_OrderTrack", With(who, new { OrderId = 8002 })).Type);

            var back = Ok(Post("GetBackOrders", With(who, new { })));
            Assert.Equal(2, (int)back[0].LapseQty);

            // The seeded lapse quantity for order 0901 is read first so the checks below work from
            // whatever the seed holds.
            int lapseBefore = (int)Ok(Post("GetLapseOrders", With(who, new { OrderNo = "0901" })))[0].LineItems[0].LapseQty;
            // Asking for one unit more than has lapsed, tied by the lapse id 8001, is refused
            // inside a $200 reply: Status 0 with a message on the line.
            var refused = Ok(Post("FM_SaveSpareOrder", With(who, new { OrderList = new[] {
                Order(940001, "STK", Today, "DR", Line(Material("SP-OF-001"), lapseBefore + 1, 380, 8001)) } })));
            Assert.Equal(0, (int)refused[0].Status);
            Assert.Equal("Lapse quantity exceeded", (string)refused[0].Message);
            // The refused line leaves no order behind for its sync id.
            Assert.Equal(0, Num("SELECT COUNT(*) FROM trn_purchase_order WHERE sync_id = 940001"));
            // Re-ordering one lapsed unit succeeds and lowers the remaining lapse quantity by one.
            Ok(Post("FM_SaveSpareOrder", With(who, new { OrderList = new[] { Order(940002, "STK", Today, "DR", Line(Material("SP-OF-001"), 1, 380, 8001)) } })));
            var lapse = Ok(Post("FM_GetLapseOrders", With(who, new { OrderNo = "0901" })));
            Assert.Equal(lapseBefore - 1, (int)lapse[0].LineItems[0].LapseQty);
        }

        [Fact]
        public void A_draft_re_ordering_lapsed_units_can_be_edited_to_more_of_them()
        {
            var who = Who(2, 1, 1);
            // The draft first claims 2 lapsed units; resaving the same sync id with 3 must count
            // the draft's own 2 as already held instead of refusing.
            Ok(Post("FM_SaveSpareOrder", With(who, new { OrderList = new[] { Order(940003, "STK", Today, "DR", Line(Material("SP-OF-001"), 2, 380, 8001)) } })));
            var again = Ok(Post("FM_SaveSpareOrder", With(who, new { OrderList = new[] { Order(940003, "STK", Today, "DR", Line(Material("SP-OF-001"), 3, 380, 8001)) } })));
            Assert.Equal("Order updated", (string)again[0].Message);
            Assert.Equal(3, Num("SELECT total_qty FROM trn_purchase_order WHERE sync_id = 940003"));
            // The draft is deleted at the end, which keeps its claim on the lapse quantity out of
            // the other tests.
            Assert.Equal("$200", Post("DeleteSpareOrder", With(who, new { SpareOrderId = (int)again[0].PurchaseOrderId })).Type);
        }

        [Fact]
        public void SaveCustomer_stores_a_customer_that_SearchCustomer_finds_and_refuses_bad_ones()
        {
            var who = Who(6, 4, 2);
            var body = new { CustomerId = 0, CustomerName = "Naresh Kadian", FatherName = "Ram Kadian", PhoneNumber = "9896777001", StateId = 2,
                DistrictId = 4, TehsilId = 6, VillageId = 7, CustomerTypeId = 1, LoyaltyId = 8022, GSTINNumber = "" };
            // SaveCustomer returns the new customer id as plain text, not JSON.
            int id = int.Parse(Post("SaveCustomer", With(who, body)).Text);
            Assert.Equal(8022, Num("SELECT customer_loyalty_id FROM mst_customer WHERE mst_customer_id = @i", new MySqlParameter("@i", id)));
            var found = Ok(Post("SearchCustomer", With(who, new { Search = "9896777001" })));
            // Search by phone resolves the loyalty id and village id to their names.
            Assert.Equal("Silver", (string)found[0].CustomerLoyalty);
            Assert.Equal("Israna", (string)found[0].Village);

            // Same phone with a different name is refused as a duplicate.
            Assert.Equal("$400|Customer with this Mobile Number already exists", Post("SaveCustomer", With(who, With(body, new { CustomerName = "Other" }))).Type);
            // Each later refusal case uses a phone number not yet stored, so only the overridden
            // field differs from the valid body.
            Assert.Equal("$400|Invalid Customer Loyalty", Post("SaveCustomer", With(who, With(body, new { PhoneNumber = "9896777002", LoyaltyId = 1 }))).Type);
            Assert.Equal("$400|Invalid State/District/Tehsil/Village", Post("SaveCustomer", With(who, With(body, new { PhoneNumber = "9896777003", VillageId = 1 }))).Type);
            Assert.Equal("$400|No Customer Found. Please Add a New Customer", Post("SearchCustomer", With(who, new { Search = "no-such-customer" })).Type);
        }

        [Fact]
        public void SaveSparesSalesNew_prices_numbers_and_takes_stock_and_the_invoice_lists_find_it()
        {
            var who = Who(3, 3, 2);
            // Sale on dealer 2, branch 3, to customer 4; stock is read before the sale to measure
            // the drop.
            int filter = Material("SP-OF-001"), belt = Material("SP-FB-004");
            long filterBefore = Stock(3, filter);
            // 2 x 450 less 10% = 810 + 18% = 955.80; 520 less 20 = 500 + 18% = 590; on credit
            var saved = Ok(Post("SaveSparesSalesNew", With(who, new { SparesSales = new[] {
                Sale(8001, 8012, 4, 0, Part(filter, 450, 2, "Y", 10), Part(belt, 520, 1, "N", 20)) } })));
            int id = saved[0].SaleId;
            // 955.80 + 590 = 1545.80, and the grand total comes back as 1546, rounded to a whole
            // amount.
            Assert.Equal(1546m, (decimal)saved[0].GrandTotal);
            // Sales invoices use the dealer prefix and SI.
            Assert.StartsWith("D2001/SI/", (string)saved[0].InvoiceNo);
            Assert.Equal(filterBefore - 2, Stock(3, filter));

            var invoices = Ok(Post("SearchInvoices", With(who, new { InvoiceType = 8001, SearchBy = "in", SearchStr = (string)saved[0].InvoiceNo })));
            // The first item's net amount matches the filter line worked out above: 2 × 450 = 900,
            // less 10% = 810, plus 18% = 955.80.
            Assert.Equal(955.80m, (decimal)invoices[0].Items[0].NetAmount);
            var credit = Ok(Post("GetCreditBillSparesSales", With(who, new { SearchBy = "in", Search = (string)saved[0].InvoiceNo })));
            // The whole grand total is outstanding before any receipt.
            Assert.Equal(1546m, (decimal)credit[0].BalanceAmount);
            Assert.Equal(2, (int)credit[0].Items.Count);
            // a credit bill takes credit-bill receipts, and what they pay comes off its balance
            var receipt = Api.Read<Resp>(Api.Post("API/CDMS/Receipt/SaveCreditBillReceipt", With(who, new { Module = "SAL", ReceiptDate = Today,
                ReferenceId = id, ReferenceTypeId = 2, ReceiptTypeId = 11, ReceiptAmount = 1000m, Remarks = "", JobcardId = 0,
                Payments = new[] { new { PaymentTypeId = 4, PaymentNo = "", PaymentDate = "", BankName = "", BankLocation = "", Amount = 1000m, Remarks = "" } } })));
            // The receipt goes to another controller, so it is posted directly and not through
            // Post.
            Assert.Equal("$200", receipt.Type);
            credit = Ok(Post("GetCreditBillSparesSales", With(who, new { SearchBy = "in", Search = (string)saved[0].InvoiceNo })));
            // 1546 − 1000 = 546 remains after the receipt.
            Assert.Equal(546m, (decimal)credit[0].BalanceAmount);
            // The FM credit-bill search returns no rows for this invoice.
            Assert.Equal("$400|No data found", Post("GetFMCreditBillSparesSales", With(who, new { SearchBy = "in", Search = (string)saved[0].InvoiceNo })).Type);
            // An unknown SearchBy code is refused before any search runs.
            Assert.Equal("$400|Invalid Search Criteria", Post("GetCreditBillSparesSales", With(who, new { SearchBy = "xx", Search = "1" })).Type);

            // a workshop sale against job card 8003, whose closing took its 1 x SP-AF-002 out of stock already, takes out only the extra one
            int af = Material("SP-AF-002");
            // Marks the job card's single unit as already issued, so the sale of 2 should take
            // only 1 more from stock.
            Api.Db("UPDATE srv_jobcard_part_dtl SET stock_issued = 1 WHERE jobcard_id = 8003 AND part_id = @p0", af);
            long afBefore = Stock(3, af);
            // JobcardId is merged into the sale so the sale links to job card 8003.
            Ok(Post("SaveSparesSalesNew", With(who, new { SparesSales = new[] { With(Sale(8002, 8011, 4, 0, Part(af, 980, 2)), new { JobcardId = 8003 }) } })));
            // 2 sold − 1 already issued = a drop of 1.
            Assert.Equal(afBefore - 1, Stock(3, af));
        }

        [Fact]
        public void SaveSparesSalesNew_refuses_more_than_the_stock_a_foreign_customer_and_an_earlier_date()
        {
            var who = Who(3, 3, 2);
            int lamp = Material("SP-HL-005");
            long before = Stock(3, lamp);
            Assert.Equal("$400|Insufficient stock for SP-HL-005",
                Post("SaveSparesSalesNew", With(who, new { SparesSales = new[] { Sale(8001, 8011, 4, 0, Part(lamp, 1450, (int)before + 1)) } })).Type);
            Assert.Equal("$400|Invalid Customer",
                Post("SaveSparesSalesNew", With(who, new { SparesSales = new[] { Sale(8001, 8011, 1, 0, Part(lamp, 1450, 1)) } })).Type);
            // Neither refusal touched stock.
            Assert.Equal(before, Stock(3, lamp));

            // A sale dated today is saved first, so the next invoice, dated three days earlier,
            // falls before it and is refused.
            Ok(Post("SaveSparesSalesNew", With(who, new { SparesSales = new[] { Sale(8001, 8011, 4, 0, Part(lamp, 1450, 1)) } })));
            var earlier = Sale(8001, 8011, 4, 0, Part(lamp, 1450, 1));
            var body = With(who, new { SparesSales = new[] { With(earlier, new { InvoiceDate = DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd") }) } });
            Assert.StartsWith("$400|Invoice Date Cannot be Less Than Previous Invoice Date", Post("SaveSparesSalesNew", body).Type);
        }

        [Fact]
        public void A_counter_sale_lowers_the_stock_the_service_side_reports()
        {
            var who = Who(3, 3, 2);
            int filter = Material("SP-AF-002");
            // Scans the Service controller's stock list for the material and returns −1 if it is
            // absent, so a missing part fails the equality checks.
            Func<long> serviceStock = () =>
            {
                // Posts the bare identity, since this endpoint takes no other fields.
                foreach (var m in Ok(Api.Read<Resp>(Api.Post("API/CDMS/Service/GetSparesStock", who))))
                    if ((int)m.Id == filter) return (long)m.Stock;
                return -1;
            };
            long before = serviceStock();
            // Before the sale, the service side and the stock table agree.
            Assert.Equal(Stock(3, filter), before);
            Ok(Post("SaveSparesSalesNew", With(who, new { SparesSales = new[] { Sale(8001, 8011, 4, 0, Part(filter, 820, 2)) } })));
            // The counter sale of 2 shows in the service-side figure.
            Assert.Equal(before - 2, serviceStock());
        }

        [Fact]
        public void SearchJobcard_and_SearchJobcardMachinery_read_the_job_cards_with_parts_and_complaints()
        {
            var who = Who(2, 1, 1);
            // SearchBy "ch" finds the card by the searched text; its parts and complaints come
            // back nested.
            var cards = Ok(Post("SearchJobcard", With(who, new { SearchBy = "ch", Search = "ZTC9000001" })));
            Assert.Equal("D1001/JC/26-27/0801", (string)cards[0].JobcardNo);
            Assert.Equal(2, (int)cards[0].Spares.Count);
            Assert.Equal(2, (int)cards[0].Complaints.Count);
            Assert.Equal("$400|Invalid Search Criteria", Post("SearchJobcard", With(who, new { SearchBy = "zz", Search = "1" })).Type);
            // A year-month-day date is refused for the "jd" search, while the day-month-year date
            // below is accepted.
            Assert.Equal("$400|Invalid input", Post("SearchJobcard", With(who, new { SearchBy = "jd", Search = "2026-11-20" })).Type);

            var machinery = Ok(Post("SearchJobcardMachinery", With(who, new { SearchBy = "jd", Search = "22-11-2026" })));
            Assert.Equal("D1001/JC/26-27/0802", (string)machinery[0].JobcardNo);
            // Empty search text is refused before the lookup.
            Assert.Equal("$400|Please Enter Search Text", Post("SearchJobcardMachinery", With(who, new { SearchBy = "cn", Search = "" })).Type);
            Assert.Equal("$400|No Jobcard Found", Post("SearchJobcardMachinery", With(who, new { SearchBy = "cn", Search = "Harpal" })).Type);
        }

        [Fact]
        public void GetPartStock_and_GetQuickStockSpares_show_the_branch_and_dealer_stock()
        {
            var who = Who(5, 2, 1);
            int rb = Material("SP-RB-006");
            // GetPartStock replies with the bare stock count as Text, compared as a string.
            Assert.Equal(Stock(2, rb).ToString(), Post("GetPartStock", With(who, new { PartId = rb })).Text);
            // Material id 1 is refused as a spare part.
            Assert.Equal("$400|Invalid Spare Part.", Post("GetPartStock", With(who, new { PartId = 1 })).Type);

            var quick = Ok(Post("GetQuickStockSpares", With(who, new { SupplyTypeId = 2, Search = "SP-RB" })));
            // ShowroomStock is the caller's branch 2; TotalStock adds both dealer 1 branches, 1
            // and 2, and SpareSplit has one entry per branch.
            Assert.Equal(Stock(2, rb), (long)quick[0].ShowroomStock);
            Assert.Equal(Stock(1, rb) + Stock(2, rb), (long)quick[0].TotalStock);
            Assert.Equal(2, (int)quick[0].SpareSplit.Count);
            // Supply type 7 is refused.
            Assert.Equal("$400|Invalid Supplier Type", Post("GetQuickStockSpares", With(who, new { SupplyTypeId = 7, Search = "SP" })).Type);
            Assert.Equal("$400|Please Enter Search Text", Post("GetQuickStockSpares", With(who, new { SupplyTypeId = 1, Search = "" })).Type);
        }

        [Fact]
        public void SavePurchaseReturn_returns_received_parts_out_of_stock_and_PurchaseReturns_lists_it()
        {
            var who = Who(3, 3, 2);
            // The GRN line and material are taken from the seeded receipt for this supplier
            // invoice instead of being hard-coded.
            var grn = Ok(Post("SearchSparesReceived", With(who, new { InvoiceNo = "ZTL/INV/88002" })));
            int line = grn[0].Items[0].GRNItemId, material = grn[0].Items[0].MaterialId;
            long before = Stock(3, material);
            var body = new { ReturnType = 8032, GRNId = 8003, ReturnDate = Today, TotalItems = 1, TotalQty = 2,
                Items = new[] { new { GRNItemId = line, MaterialId = material, Qty = 2, NDP = 190m, NetAmount = 380m } } };
            var saved = Ok(Post("SavePurchaseReturn", With(who, body)));
            Assert.StartsWith("D2001/PR/", (string)saved.ReturnNo);
            // A purchase return takes the returned units out of branch stock.
            Assert.Equal(before - 2, Stock(3, material));

            var list = Ok(Post("PurchaseReturns", With(who, new { FromDate = Today, ToDate = Today })));
            Assert.Equal(380m, (decimal)list[0].GrandTotal);
            // After returning 2, the GRN line shows 10 still returnable.
            Assert.Equal(10, (int)Ok(Post("SearchSparesReceived", With(who, new { Supplier = "Zalbevan" })))[0].Items[0].BalanceQty);

            // 11 is more than the 10 left, so it is refused.
            Assert.Equal("$400|Some Item(s) Return Quantity exceeds the Invoice Quantity",
                Post("SavePurchaseReturn", With(who, With(body, new { TotalQty = 11, Items = new[] { new { GRNItemId = line, MaterialId = material, Qty = 11 } } }))).Type);
            // TotalQty 3 disagrees with the single item's quantity of 2.
            Assert.Equal("$400|Invalid Return Item Count/Quantity", Post("SavePurchaseReturn", With(who, With(body, new { TotalQty = 3 }))).Type);
            Assert.Equal("$400|Invalid Purchase Return Type", Post("SavePurchaseReturn", With(who, With(body, new { ReturnType = 8041 }))).Type);
            // GRN 8001 is refused for this caller.
            Assert.Equal("$400|Invalid GRN for Purchase Return", Post("SavePurchaseReturn", With(who, With(body, new { GRNId = 8001 }))).Type);
        }

        [Fact]
        public void SaveSaleReturn_puts_parts_back_in_stock_and_SaleReturns_lists_it()
        {
            var who = Who(6, 4, 2);
            int belt = Material("SP-FB-004");
            // The sale of 3 belts gives the return something to reference; its invoice line id
            // comes from the invoice search.
            var sale = Ok(Post("SaveSparesSalesNew", With(who, new { SparesSales = new[] { Sale(8001, 8011, 5, 0, Part(belt, 500, 3)) } })));
            var invoice = Ok(Post("SearchInvoices", With(who, new { InvoiceType = 8001, SearchBy = "in", SearchStr = (string)sale[0].InvoiceNo })));
            int invoiceLine = invoice[0].Items[0].InvoiceItemId;
            long before = Stock(4, belt);
            var body = new { ReturnType = 8041, InvoiceId = (int)sale[0].SaleId, ReturnDate = Today, TotalItems = 1, TotalQty = 2,
                Items = new[] { new { InvoiceItemId = invoiceLine, MaterialId = belt, Qty = 2, MRP = 500m, SellPrice = 500m } } };
            var saved = Ok(Post("SaveSaleReturn", With(who, body)));
            // A sale return puts the units back into branch stock.
            Assert.Equal(before + 2, Stock(4, belt));

            var list = Ok(Post("SaleReturns", With(who, new { ReturnType = 8041 })));
            Assert.Equal((string)saved.ReturnNo, (string)list[0].ReturnNo);
            // 2 × 500 = 1000, plus 18% = 1180.
            Assert.Equal(1180m, (decimal)list[0].GrandTotal);
            // Posting the same return again would bring the returned units to 2 + 2 = 4, more than
            // the 3 sold.
            Assert.Equal("$400|Some Item(s) Return Quantity exceeds the Invoice Quantity", Post("SaveSaleReturn", With(who, body)).Type);
            Assert.Equal("$400|Invalid Sale Return Type", Post("SaveSaleReturn", With(who, With(body, new { ReturnType = 8031 }))).Type);
            // Asking with return type 8042 for a return saved as 8041 is refused as an invalid
            // invoice.
            Assert.Equal("$400|Invalid Invoice", Post("GetSpareReturnInvoicePDF", With(who, new { ReturnId = (int)saved.ReturnId, ReturnTypeId = 8042 })).Type);
            // rendering the PDF fails here (no ASP.NET host): the mail endpoint reports that error
            Assert.Equal("$500|Error occurred, please try again", Post("SendSpareReturnInvoiceEmail", With(who, new { ReturnId = (int)saved.ReturnId, ReturnTypeId = 8041 })).Type);
        }

        [Fact]
        public void a_branch_transfer_sale_is_listed_in_transit_by_GetStockTransfersNew_and_GetStockTransfers()
        {
            var who = Who(5, 2, 1);
            int cp = Material("SP-CP-003");
            // In-transit units are read at the destination, branch 1, before the transfer.
            long intransitBefore = Num("SELECT intransit_units FROM trn_spare_stock WHERE branch_id = 1 AND mst_material_id = @m", new MySqlParameter("@m", cp));
            // A sale with ToBranchId 1, category 8004 and no customer or pay type becomes a stock
            // transfer and gets a TransferId.
            var sale = Ok(Post("SaveSparesSalesNew", With(who, new { SparesSales = new[] { Sale(8004, 0, 0, 1, Part(cp, 3100, 2)) } })));
            Assert.True((int)sale[0].TransferId > 0);
            // The 2 units show as in transit at branch 1.
            Assert.Equal(intransitBefore + 2, Num("SELECT intransit_units FROM trn_spare_stock WHERE branch_id = 1 AND mst_material_id = @m", new MySqlParameter("@m", cp)));

            var list = Ok(Post("GetStockTransfersNew", With(who, new { TransferTypeId = 1, SearchBy = "tn", Search = (string)sale[0].InvoiceNo, intransit = "Y" })));
            Assert.Equal("Punjab Agro Motors - Ludhiana", (string)list[0].ToName);
            // 2 × 3100 = 6200, and 7936 is 6200 with 28% added.
            Assert.Equal(7936m, (decimal)list[0].InvoiceAmount);
            Assert.Equal(2, (int)list[0].Parts[0].Qty);
            Assert.Single(Ok(Post("GetStockTransfers", With(who, new { TransferTypeId = 1, FromDate = Today, ToDate = Today }))));
            // Transfer type 5 is refused.
            Assert.Equal("$400|Invalid Transfer Type Input", Post("GetStockTransfers", With(who, new { TransferTypeId = 5 })).Type);
            // A to-date before the from-date is refused.
            Assert.Equal("$400|Invalid From/To Date", Post("GetStockTransfersNew", With(who, new { TransferTypeId = 1, FromDate = Today, ToDate = DateTime.Today.AddDays(-1).ToString("dd-MM-yyyy") })).Type);
            Assert.Equal("$400|Invalid Stock Transfer", Post("GetStockTransferPDFNew", With(who, new { TransferId = 999999 })).Type);
            // rendering the PDF fails here (no ASP.NET host): the mail endpoint reports that error
            Assert.Equal("$500|Error occurred, please try again", Post("SendStockTransferEmailNew", With(who, new { TransferId = (int)sale[0].TransferId })).Type);

            // receiving the transfer drops its PDF made before (put in here, as GetStockTransferPDFNew keeps it), so the next one shows the GRN
            int transfer = sale[0].TransferId;
            // Sets a stored PDF name by hand so that clearing it on receipt can be seen.
            Api.Db("UPDATE trn_stock_transfer SET pdf_name = 'transfer.pdf' WHERE transfer_id = @p0", transfer);
            // The receiving is done as user 2 at branch 1, the destination of the transfer.
            Assert.Equal("$200", Api.Read<Resp>(Api.Post("API/CDMS/Service/SaveSpareReceiving", With(Who(2, 1, 1), new { transferID = transfer, GRNCategoryCode = "OB" }))).Type);
            // COUNT(pdf_name) counts only non-null values, so 0 means receiving set the PDF name
            // back to NULL.
            Assert.Equal(0L, Num("SELECT COUNT(pdf_name) FROM trn_stock_transfer WHERE transfer_id = @t", new MySqlParameter("@t", transfer)));
        }

        [Fact]
        public void PDF_requests_for_documents_of_another_dealer_or_none_are_refused()
        {
            var who = Who(2, 1, 1);
            // Order 8002 is refused here just as it was for tracking; the other ids do not exist,
            // and id 0 is refused as invalid input.
            Assert.Equal("$400|Invalid Order", Post("GetSpareOrderPDF", With(who, new { OrderId = 8002 })).Type);
            Assert.Equal("$400|Invalid Invoice", Post("GetSpareInvoicePDF", With(who, new { InvoiceId = 999999 })).Type);
            Assert.Equal("$400|Invalid Stock Transfer", Post("SendStockTransferEmail", With(who, new { TransferId = 999999 })).Type);
            Assert.Equal("$400|Invalid input", Post("SendSpareOrderEmail", With(who, new { OrderId = 0 })).Type);
        }

        // older order endpoints
        [Fact]
        public void SaveSpareOrder_saves_a_job_card_order_that_GetSpareOrders_and_FM_GetSpareOrders_list()
        {
            var who = Who(2, 1, 1);
            // JobCardId is merged into the order so the listing can show the job card number.
            var order = With(Order(951001, "STK", Today, "DR", Line(Material("SP-AF-002"), 2, 820), Line(Material("SP-FB-004"), 1, 430)), new { JobCardId = 8001 });
            string no = Ok(Post("SaveSpareOrder", With(who, new { OrderList = new[] { order } })))[0].PurchaseOrderNo;

            var listed = Ok(Post("GetSpareOrders", With(who, new { OrderNo = no })));
            Assert.Equal(2, (int)listed[0].LineItems.Count);
            Assert.Equal("D1001/JC/26-27/0801", (string)listed[0].JobcardNumber);
            // 2 × 820 + 430 = 2070.
            Assert.Equal(2070m, (decimal)Ok(Post("FM_GetSpareOrders", With(who, new { OrderNo = no })))[0].GrandTotal);
            // User 2 belongs to branch 1, so claiming branch 3 is refused.
            Assert.Equal("$400|Invalid user", Post("SaveSpareOrder", With(Who(2, 3, 1), new { OrderList = new[] { order } })).Type);
        }

        // older part lookup
        [Fact]
        public void GetSparePart_finds_a_part_by_code_and_by_name()
        {
            var who = Who(5, 2, 1);
            var byCode = Ok(Post("GetSparePart", With(who, new { SparePartCode = "SP-FB-004" })));
            Assert.Equal(Material("SP-FB-004"), (int)byCode[0].SparePartId);
            Assert.Equal(Stock(2, Material("SP-FB-004")), (long)byCode[0].StockUnits);
            // A name fragment matches the rotavator part, SP-RB-006.
            Assert.Equal("SP-RB-006", (string)Ok(Post("GetSparePart", With(who, new { SparePartCode = "rotavator" })))[0].PartNo);
            // Whitespace-only input counts as empty.
            Assert.Equal("$400|Please Enter Part Code/Name", Post("GetSparePart", With(who, new { SparePartCode = " " })).Type);
        }

        // older counter sales
        [Fact]
        public void SaveSparesSales_takes_a_cash_counter_sale_out_of_stock_and_GetSparesSales_lists_it_with_its_lines()
        {
            var who = Who(6, 4, 2);
            int rb = Material("SP-RB-006");
            long before = Stock(4, rb);
            // the invoice mail it sends after saving renders a PDF, which needs the ASP.NET host: the mail fails, the sale is still saved
            Assert.Equal("$200", Post("SaveSparesSales", With(who, new { SparesSales = new[] { Sale(8001, 8011, 5, 0, Part(rb, 300, 3)) } })).Type);
            Assert.Equal(before - 3, Stock(4, rb));

            var list = Ok(Post("GetSparesSales", With(who, new { SearchBy = "mn", Search = "9896000005", FromDate = Today, ToDate = Today, TranType = "CS" })));
            Assert.Equal("SP-RB-006", (string)list[0].Items[0].PartNo);
            Assert.Equal(3, (int)list[0].Items[0].Qty);
            // The listed stock is the stock left after the sale.
            Assert.Equal(before - 3, (long)list[0].Items[0].Stock);
            // User 2 with branch 4 of dealer 2 does not match that user's branch, so the caller is
            // refused.
            Assert.Equal("$400|Invalid user", Post("GetSparesSales", With(Who(2, 4, 2), new { })).Type);
        }
    }
}

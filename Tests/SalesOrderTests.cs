/*
 * Exercises the sales chain from sales order through tractor allotment and service readiness to
 * delivery challan. Most steps post to the Sales API and check the JSON reply and the rows
 * written. Post requires a 2xx status and returns the whole reply object, whose Type holds "$200"
 * or "$400|" plus a message. The helpers follow the order the chain requires: NewOrder saves one
 * order, Allot allots a chassis to it with two OE items, Ready records readiness, and Challan
 * delivers. One test calls ISalesService directly, resolved from the Web API dependency resolver,
 * for the consent-image batch save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using Xunit;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Service.Contracts.Sales;

namespace Zalbevan.CDMS.Tests
{
    /// <summary>
    /// Sales orders, allotment of tractors to them, delivery challans. Each test uses
    /// its own seed leads (3001-3014) and tractors (ZTS3001-ZTS3014) of dealer 1 (Database/seed/003_salesorders.sql);
    /// the machine ZMC6000004 is Database/seed/006_receiving.sql's.
    /// </summary>
    public class SalesOrderTests
    {
        /// <summary>
        /// Identity fields put into every request body built in this class.
        /// </summary>
        const int User = 5, Company = 1, Dealer = 1, Branch = 1;

        /// <summary>
        /// Accepts any 2xx status and returns the reply as a JObject, so callers read Type and Text
        /// themselves.
        /// </summary>
        static JObject Post(string path, object body)
        {
            var response = Api.Post("API/CDMS/Sales/" + path, body);
            Assert.True(response.IsSuccessStatusCode, path + ": " + response.StatusCode);
            return Api.Read<JObject>(response);
        }

        /// <summary>
        /// Order body for a lead, with model 2 and payment mode 4. Delivery is due in seven days
        /// and payment in five. The accessories array is sent as given, and is empty when none are
        /// passed.
        /// </summary>
        static object Order(int lead, long sync, decimal amount, params object[] accessories)
        {
            return new
            {
                SaleOrderId = 0, EnquiryId = lead, ModelId = 2, Amount = amount, PaymentModeId = 4, SyncId = sync,
                DelveryDate = DateTime.Today.AddDays(7), ExpectedPaymentDate = DateTime.Today.AddDays(5),
                SalesOrderAccessories = accessories
            };
        }

        /// <summary>
        /// Saves a batch and returns the per-row results parsed from Text. The batch Type is "$200"
        /// even when some rows fail, which the mixed-batch test relies on.
        /// </summary>
        static JArray SaveOrders(params object[] orders)
        {
            var res = Post("SaveSalesOrder", new { UserId = User, CompanyId = Company, DealerId = Dealer, BranchId = Branch, SalesOrders = orders });
            Assert.Equal("$200", (string)res["Type"]);
            return JArray.Parse((string)res["Text"]);
        }

        /// <summary>
        /// Saves one order of 690000 with SyncId 800000 + lead, so lead 3004 gives 804004. It
        /// asserts row Status 1 and returns the new order id.
        /// </summary>
        static int NewOrder(int lead)
        {
            var row = SaveOrders(Order(lead, 800000 + lead, 690000m))[0];
            Assert.Equal(1, (int)row["Status"]);
            return (int)row["SaleOrderId"];
        }

        /// <summary>
        /// Allots a chassis to an order. The engine number is "ZES" plus the chassis from its
        /// fourth character on, so ZTS3001 gives ZES3001. Two OE items get serials built from the
        /// chassis, and AllotmentDate is null unless a date is passed.
        /// </summary>
        static JObject Allot(int order, string chassis, string date = null, int allotmentId = 0)
        {
            return Post("SaveAllotmentWithOE", new
            {
                UserId = User, CompanyId = Company, DealerId = Dealer, BranchId = Branch, SalesOrderId = order, AllotmentId = allotmentId,
                AllotmentDate = date, ChasisNo = chassis, EngineNo = "ZES" + chassis.Substring(3), Material = "ZT45-2WD-RED", Colour = "Red",
                OEItems = new[] { new { GroupId = 1, MakeId = 1, TyreTypeId = 1, SerialNo = "FT-" + chassis, Specification = "6.00-16" },
                                  new { GroupId = 2, MakeId = 3, TyreTypeId = 2, SerialNo = "RT-" + chassis, Specification = "13.6-28" } }
            });
        }

        /// <summary>
        /// Records readiness for an allotment through the Service API: today's date, accessories
        /// fitted, checklist "1,2". Challans are refused until this is done.
        /// </summary>
        static void Ready(int allotment)
        {
            var res = Api.Read<JObject>(Api.Post("API/CDMS/Service/SaveServiceReadiness", new { UserId = User, CompanyId = Company, DealerId = Dealer, BranchId = Branch,
                Id = allotment, ReadinessDate = DateTime.Today.ToString("dd-MM-yyyy"), IsAccessoriesFit = "Y", CheckList = "1,2", AccessoriesList = "" }));
            Assert.Equal("$200", (string)res["Type"]);
        }

        /// <summary>
        /// Posts one delivery challan. date defaults to now as yyyy-MM-dd HH:mm:ss and is used as
        /// both install and delivery date. SyncId is 700000 + order, so order 42 gives 700042.
        /// </summary>
        static JObject Challan(int order, int allotment, string chassis, int installer = 3001, string date = null)
        {
            date = date ?? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return Post("SaveDeliveryChallan", new
            {
                UserId = User, CompanyId = Company, DealerId = Dealer, BranchId = Branch,
                DeliveryChallans = new[] { new { DeliveryChallanId = 0, AllotmentId = allotment, SalesOrderId = order, ChasisNo = chassis,
                    DeliveryTypeId = 1, InstallerId = installer, InstallDate = date, DeliveryDate = date, CheckListIds = new[] { 1, 2 }, SyncId = 700000 + order } }
            });
        }

        [Fact]
        public void SaveSalesOrder_numbers_and_stores_the_order_with_its_accessories()
        {
            // A full order with margin, finance, one accessory line and a customer address. The
            // accessory's net amount is sent as 850, that is 2 × 450 less 50.
            var row = SaveOrders(new
            {
                SaleOrderId = 0, SaleOrderDate = DateTime.Today.ToString("dd-MM-yyyy"), EnquiryId = 3001, ModelId = 2, Amount = 690000m,
                MarginAmount = 50000m, PaymentModeId = 8, FinanceInstitutionId = 3001, SyncId = 813001L,
                DelveryDate = DateTime.Today.AddDays(7), ExpectedPaymentDate = DateTime.Today.AddDays(5),
                SalesOrderAccessories = new[] { new { MaterialId = 16, Qty = 2, Amount = 450m, DiscountType = "A", DiscountValue = 50m, NetAmount = 850m } },
                CustomerAddress = new { Name = "Amrik Singh Sidhu", FatherName = "Mohinder Sidhu", Address = "House 5", DistrictId = 1, Pincode = "141120" }
            })[0];

            // Status 1 marks a saved row. The order number starts with the dealer's prefix and
            // matches the stored one.
            Assert.Equal(1, (int)row["Status"]);
            int id = (int)row["SaleOrderId"];
            Assert.StartsWith("D1001/SO/", (string)row["SaleOrderNo"]);
            Assert.Equal((string)row["SaleOrderNo"], Api.Db("SELECT sale_order_no FROM sal_sales_order WHERE sal_sales_order_id = @p0", id));
            // The stored customer name comes from CustomerAddress, the status is OPEN, and the
            // amount is held to two decimals.
            Assert.Equal("Amrik Singh Sidhu|OPEN|690000.00", Api.Db("SELECT CONCAT(customer_name, '|', status, '|', amount) FROM sal_sales_order WHERE sal_sales_order_id = @p0", id));
            // The accessory row is read as material, quantity and net amount joined together:
            // 16x2=850.00.
            Assert.Equal("16x2=850.00", Api.Db("SELECT CONCAT(mst_material_id, 'x', qty, '=', net_amount) FROM sal_sales_order_accessory WHERE sal_sales_order_id = @p0", id));
        }

        [Fact]
        public void SaveSalesOrder_answers_per_row_updates_on_a_resent_sync_id_and_refuses_a_second_order_for_a_lead()
        {
            // Only the first of three orders is valid. An unknown lead and an unknown accessory
            // each fail their own row, and each row carries its own Message.
            var rows = SaveOrders(Order(3002, 813002, 500000m), Order(999999, 813099, 500000m),
                                  Order(3003, 813003, 500000m, new { MaterialId = 99999, Qty = 1, Amount = 1m, NetAmount = 1m }));
            Assert.Equal(new[] { 1, 0, 0 }, rows.Select(r => (int)r["Status"]).ToArray());
            Assert.Equal("Invalid Lead", (string)rows[1]["Message"]);
            Assert.Equal("Invalid Accessory", (string)rows[2]["Message"]);
            // The row refused for its accessory leaves no order for lead 3003.
            Assert.Equal(0L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM sal_sales_order WHERE pre_enquiry_id = 3003")));
            int id = (int)rows[0]["SaleOrderId"];

            // Resending SyncId 813002 with a new amount updates the same order id instead of
            // adding one.
            var again = SaveOrders(Order(3002, 813002, 510000m))[0];
            Assert.Equal(id, (int)again["SaleOrderId"]);
            Assert.Equal(510000m, Convert.ToDecimal(Api.Db("SELECT amount FROM sal_sales_order WHERE sal_sales_order_id = @p0", id)));

            // A new SyncId for the same lead is refused, because the lead already has an order.
            var second = SaveOrders(Order(3002, 813202, 520000m))[0];
            Assert.Equal(0, (int)second["Status"]);
            Assert.Equal("Sales Term already exists for this Lead", (string)second["Message"]);

            // A request without BranchId and with PaymentModeId 0 is refused as a whole, in Type,
            // rather than row by row.
            var invalid = Post("SaveSalesOrder", new { UserId = User, CompanyId = Company, DealerId = Dealer, SalesOrders = new[] { new { EnquiryId = 3002, PaymentModeId = 0, Amount = 1m } } });
            Assert.Equal("$400|Invalid input", (string)invalid["Type"]);
        }

        [Fact]
        public void SaveSalesOrderNew_stores_the_colour_sent_with_the_first_order_on_that_order_only()
        {
            // Coloured builds an order with variant and colour, using SyncId 810000 + lead.
            object Coloured(int lead, int variant, int colour) => new { SaleOrderId = 0, SaleOrderDate = DateTime.Today.ToString("dd-MM-yyyy"),
                EnquiryId = lead, ModelId = 2, VariantId = variant, VariantColorId = colour, Amount = 700000m, PaymentModeId = 4, SyncId = 810000L + lead,
                DelveryDate = DateTime.Today.AddDays(7), ExpectedPaymentDate = DateTime.Today.AddDays(5) };
            // Both leads go in one batch with colours 13 and 22. Only the first row keeps its
            // colour; the second stores NULL, shown as '-', which gives 3:13|4:-.
            var res = Post("SaveSalesOrderNew", new { UserId = User, CompanyId = Company, DealerId = Dealer, BranchId = Branch,
                SalesOrders = new[] { Coloured(3010, 3, 13), Coloured(3011, 4, 22) } });
            Assert.Equal("$200", (string)res["Type"]);
            Assert.Equal("3:13|4:-", Api.Db("SELECT GROUP_CONCAT(mst_variant_id, ':', IFNULL(variant_color_id, '-') ORDER BY pre_enquiry_id SEPARATOR '|') " +
                "FROM sal_sales_order WHERE pre_enquiry_id IN (3010, 3011)"));
        }

        [Fact]
        public void SaveAllotmentWithOE_allots_the_chassis_and_cancel_returns_it_to_stock()
        {
            int order = NewOrder(3004);
            // Before allotment, the lookup returns the engine number, a PDI date 28 days back, and
            // three OE rows.
            var details = Post("GetTractorDetails", new { UserId = User, CompanyId = Company, DealerId = Dealer, BranchId = Branch, SalesOrderId = order, ChasisNo = "ZTS3001" });
            Assert.Equal("$200", (string)details["Type"]);
            var tractor = JObject.Parse((string)details["Text"]);
            Assert.Equal("ZES3001", (string)tractor["EngineNo"]);
            Assert.Equal(DateTime.Today.AddDays(-28).ToString("dd-MM-yyyy"), (string)tractor["PDIDate"]);
            Assert.Equal(3, ((JArray)tractor["OEDetails"]).Count);

            // Allotment sets allotment, chassis and order to ALLOTTED and stores both OE items
            // sent. It also adds one nc_type 11 notification with a device key for the order's
            // lead.
            var res = Allot(order, "ZTS3001");
            Assert.Equal("$200", (string)res["Type"]);
            int allotment = int.Parse((string)res["Text"]);
            Assert.Equal("ALLOTTED|ALLOTTED|ALLOTTED|2", Api.Db("SELECT CONCAT(a.status, '|', c.status, '|', s.status, '|', (SELECT COUNT(*) FROM sal_allotment_oe_item o WHERE o.sal_allotment_id = a.sal_allotment_id)) FROM sal_allotment a JOIN trn_chassis c ON c.chassis_id = a.chassis_id JOIN sal_sales_order s ON s.sal_sales_order_id = a.sal_sales_order_id WHERE a.sal_allotment_id = @p0", allotment));
            Assert.Equal(1L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM pre_notification n JOIN sal_allotment a ON a.sal_allotment_id = @p0 JOIN sal_sales_order s ON s.sal_sales_order_id = a.sal_sales_order_id WHERE n.nc_type = 11 AND n.pre_enquiry_id = s.pre_enquiry_id AND n.device_key IS NOT NULL", allotment)));

            // Cancelling by order id keeps the allotment as CANCELLED, returns the chassis to
            // IN_STOCK and reopens the order. A second cancel finds no live allotment.
            var cancel = Post("CancelSavedAllotment", new { UserId = User, CompanyId = Company, DealerId = Dealer, BranchId = Branch, SalesOrderID = order });
            Assert.Equal("Allotment was successfully canceled", (string)cancel["Text"]);
            Assert.Equal("CANCELLED|IN_STOCK|OPEN", Api.Db("SELECT CONCAT(a.status, '|', c.status, '|', s.status) FROM sal_allotment a JOIN trn_chassis c ON c.chassis_id = a.chassis_id JOIN sal_sales_order s ON s.sal_sales_order_id = a.sal_sales_order_id WHERE a.sal_allotment_id = @p0", allotment));
            var again = Post("CancelSavedAllotment", new { UserId = User, CompanyId = Company, DealerId = Dealer, BranchId = Branch, SalesOrderID = order });
            Assert.Equal("$400|Invalid Allotment", (string)again["Type"]);
        }

        [Fact]
        public void a_machine_is_allotted_with_the_colour_GetFMDetailsNew_gives_for_it()
        {
            // The order goes through the FM endpoint, and the first result row holds its id.
            var so = Post("SaveSalesOrderFM", new { UserId = User, CompanyId = Company, DealerId = Dealer, BranchId = Branch,
                SalesOrders = new[] { Order(3009, 803009, 120000m) } });
            int order = (int)JArray.Parse((string)so["Text"])[0]["SaleOrderId"];
            var machine = new { UserId = User, CompanyId = Company, DealerId = Dealer, BranchId = Branch, SalesOrderId = order, ChasisNo = "ZMC6000004" };
            // Material and colour for the allotment are taken from the GetFMDetailsNew reply. The
            // stored allotment colour then reads Red, with the chassis ALLOTTED.
            var details = JObject.Parse((string)Post("GetFMDetailsNew", machine)["Text"]);

            var r = Post("SaveAllotmentFM", new { machine.UserId, machine.CompanyId, machine.DealerId, machine.BranchId, machine.SalesOrderId, machine.ChasisNo,
                Material = (string)details["MaterialCode"], Colour = (string)details["TractorColor"] });
            Assert.Equal("$200", (string)r["Type"]);
            Assert.Equal("Red|ALLOTTED", Api.Db("SELECT CONCAT(a.colour, '|', c.status) FROM sal_allotment a JOIN trn_chassis c ON c.chasis_no = a.chasis_no " +
                "WHERE a.sal_allotment_id = @p0", int.Parse((string)r["Text"])));
        }

        [Fact]
        public void Allotment_refuses_tractors_not_in_stock_early_dates_chassis_in_use_and_a_second_allotment()
        {
            // Two orders, so that a chassis allotted to one can be tried against the other.
            int order = NewOrder(3005), other = NewOrder(3006);
            Func<string, string> details = ch => (string)Post("GetTractorDetails", new { UserId = User, CompanyId = Company, DealerId = Dealer, BranchId = Branch, SalesOrderId = order, ChasisNo = ch })["Type"];
            // The lookup refuses a chassis in another dealer's stock, one transferred but not
            // received, an unknown one, one received without PDI, and one awaiting re-PDI. Each
            // message is matched exactly, spacing included.
            Assert.Equal("$400|This tractor is in Haryana Tractor House stock", details("ZTC0000007"));
            Assert.Equal("$400|This tractor has been transferred to you but pending for Receiving and PDI process", details("ZTS3012"));
            Assert.Equal("$400| This tractor chassis no is wrong", details("NOSUCHCHASSIS"));
            Assert.Equal("$400|This Tractor received but pending for PDI", details("ZTS3013"));
            Assert.Equal("$400|Please complete the Re PDI of this chassis number before starting the allotment process", details("ZTS3014"));
            // Allot itself refuses a chassis whose PDI is not done.
            Assert.Equal("$400|PDI not completed for this Chassis Number", (string)Allot(order, "ZTS3013")["Type"]);

            // An allotment date before the order date is refused and leaves ZTS3002 in stock, so
            // it can be allotted right after.
            Assert.StartsWith("$400|Allotment Date should be greater than or equal to Sales Term Date", (string)Allot(order, "ZTS3002", "01-01-2020")["Type"]);
            Assert.Equal("IN_STOCK", Api.Db("SELECT status FROM trn_chassis WHERE chasis_no = 'ZTS3002'"));
            Assert.Equal("$200", (string)Allot(order, "ZTS3002")["Type"]);
            // Once allotted, the chassis is refused for the other order, and the first order
            // refuses a second chassis. A chassis not in stock is refused outright.
            Assert.Equal("$400|Chassis Number already in use", (string)Allot(other, "ZTS3002")["Type"]);
            Assert.StartsWith("$400|Allotment already exists for this Sales Term", (string)Allot(order, "ZTS3006")["Type"]);
            Assert.Equal("$400|Chassis Number not available in stock", (string)Allot(other, "ZTS3012")["Type"]);
        }

        [Fact]
        public void SaveDeliveryChallan_hands_the_tractor_over_and_closes_the_lead()
        {
            int order = NewOrder(3007);
            int allotment = int.Parse((string)Allot(order, "ZTS3003")["Text"]);
            // Allotment alone is not enough: the challan is refused until Ready records readiness.
            Assert.Equal("$400|Tractor Readiness should be done before doing Delivery Challan", (string)Challan(order, allotment, "ZTS3003")["Type"]);
            Ready(allotment);
            var res = Challan(order, allotment, "ZTS3003");
            Assert.Equal("$200", (string)res["Type"]);
            // The reply's first element carries the challan id as Result, a number with the
            // dealer's DC prefix, the engine number, and a push message addressed to the
            // installer's device key.
            var dc = JArray.Parse((string)res["Text"])[0];
            int id = (int)dc["Result"];
            Assert.StartsWith("D1001/DC/", (string)dc["DeliveryNo"]);
            Assert.Equal("ZES3003", (string)dc["TractorEngineNo"]);
            Assert.Equal("device-installer-3001", (string)dc["PushMessage"]["devicekey"]);

            // The stored delivery number matches the one returned.
            Assert.Equal((string)dc["DeliveryNo"], Api.Db("SELECT delivery_no FROM sal_delivery_challan WHERE sal_delivery_challan_id = @p0", id));
            // One join checks every status the challan changes. The chassis must be SOLD and tied
            // to the challan's customer. Allotment and order must be DELIVERED, and the lead WON,
            // CLOSED and ending with this chassis.
            Assert.Equal("SOLD|DELIVERED|DELIVERED|WON|CLOSED|ZTS3003", Api.Db(
                "SELECT CONCAT(c.status, '|', a.status, '|', s.status, '|', e.current_status, '|', e.current_stage, '|', e.end_chasis_no) " +
                "FROM sal_delivery_challan d JOIN trn_chassis c ON c.chassis_id = d.chassis_id AND c.mst_customer_id = d.mst_customer_id " +
                "JOIN sal_allotment a ON a.sal_allotment_id = d.sal_allotment_id JOIN sal_sales_order s ON s.sal_sales_order_id = d.sal_sales_order_id " +
                "JOIN pre_enquiry e ON e.pre_enquiry_id = d.pre_enquiry_id WHERE d.sal_delivery_challan_id = @p0", id));
            // One install-process row records installer 3001 for this challan.
            Assert.Equal(1L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM sal_install_process WHERE sal_delivery_challan_id = @p0 AND installer_id = 3001", id)));

            // After delivery, cancelling the allotment is refused, and a repeat challan for the
            // chassis is also refused.
            var cancel = Post("CancelSavedAllotmentNew", new { UserId = User, CompanyId = Company, DealerId = Dealer, BranchId = Branch, SalesOrderID = order });
            Assert.Equal("$400|This chassis has been already delivered", (string)cancel["Type"]);
            Assert.Equal("$400|Delivery Challan already done for this Chasis Number", (string)Challan(order, allotment, "ZTS3003")["Type"]);
        }

        [Fact]
        public void DeliveryChallan_refuses_early_dates_unknown_installers_other_chassis_and_lost_leads_and_stores_nothing()
        {
            int order = NewOrder(3008);
            int allotment = int.Parse((string)Allot(order, "ZTS3004")["Text"]);
            Ready(allotment);
            // StartsWith is used because the message continues after the opening bracket.
            Assert.StartsWith("$400|Delivery Challan Date should be greater than or equal to Allotment Date (",
                (string)Challan(order, allotment, "ZTS3004", date: "2020-01-01 10:00:00")["Type"]);
            // Installer 999 is unknown, and ZTS3005 is not this allotment's chassis.
            Assert.Equal("$400|Invalid Installer", (string)Challan(order, allotment, "ZTS3004", installer: 999)["Type"]);
            Assert.Equal("$400|Invalid Chasis Number", (string)Challan(order, allotment, "ZTS3005")["Type"]);
            // None of the three refusals left a challan row, and the chassis is still ALLOTTED.
            Assert.Equal(0L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM sal_delivery_challan WHERE sal_allotment_id = @p0", allotment)));
            Assert.Equal("ALLOTTED", Api.Db("SELECT status FROM trn_chassis WHERE chasis_no = 'ZTS3004'"));

            int lost = NewOrder(3012);
            int lostAllotment = int.Parse((string)Allot(lost, "ZTS3005")["Text"]);
            // Lead 3012 accepts an order and an allotment, but its challan is refused because the
            // lead is closed.
            Assert.Equal("$400|Lead Already Closed", (string)Challan(lost, lostAllotment, "ZTS3005")["Type"]);
        }

        [Fact]
        public void a_batch_of_challans_with_consent_gives_each_challan_the_warranty_coupon_of_its_own_tractor()
        {
            // Each of two orders gets a chassis, an allotment, readiness and a warranty coupon.
            // Coupon end dates are 2 + i years ahead, so the first spans 24 months and the second
            // 36.
            var orders = new[] { NewOrder(3013), NewOrder(3014) };
            var chassis = new[] { "ZTS3008", "ZTS3011" };
            var allotments = new int[2];
            var coupons = new string[2];
            for (int i = 0; i < 2; i++)
            {
                allotments[i] = int.Parse((string)Allot(orders[i], chassis[i])["Text"]);
                Ready(allotments[i]);
                // Coupons are posted straight to the API, and couponNumber is kept from each
                // reply. The Period text sent is "24 months" for both.
                coupons[i] = (string)Api.Read<JObject>(Api.Post("API/CDMS/Sales/SaveWarrantyCoupon", new { UserId = User, CompanyId = Company, DealerId = Dealer,
                    Remarks = "At delivery", Vehicle = new { Vin = chassis[i] }, Warranty = new { Period = "24 months", StartDate = DateTime.Today.ToString("yyyy-MM-dd"),
                    EndDate = DateTime.Today.AddYears(2 + i).ToString("yyyy-MM-dd"), Type = "Standard", Coverage = "Full", ServiceNetwork = "All dealers" } }))["couponNumber"];
            }

            // the consent-image save (multipart, which needs the ASP.NET host: through the service), both challans in one batch
            var service = (ISalesService)GlobalConfiguration.Configuration.DependencyResolver.GetService(typeof(ISalesService));
            // Both challans share one timestamp and carry no InstallerId. SyncId is again 700000 +
            // order.
            string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var request = new M_SaveDeliveryChallan_Request { UserId = User, CompanyId = Company, DealerId = Dealer, BranchId = Branch,
                DeliveryChallans = Enumerable.Range(0, 2).Select(i => new M_SaveDeliveryChallan { AllotmentId = allotments[i], SalesOrderId = orders[i],
                    ChasisNo = chassis[i], DeliveryTypeId = 1, InstallDate = date, DeliveryDate = date, CheckListIds = new List<int> { 1, 2 }, SyncId = 700000 + orders[i] }).ToList() };
            // output and the two date strings are ref parameters filled by the service. output
            // must come back as 2.
            int output = 0;
            string allotmentDate = "", returnDate = "";
            var challans = service.SaveDeliveryChallanNewConsentImage(request, ref output, ref allotmentDate, ref returnDate);
            Assert.Equal(2, output);
            // Challans return in request order, each with its own tractor's coupon number. Their
            // periods are 24 and 36, following the end dates rather than the Period text; a
            // missing warranty would read 0.
            Assert.Equal(chassis, challans.Select(c => c.TractorChasisNo).ToArray());
            Assert.Equal(coupons, challans.Select(c => c.GetWRCPDF?.CouponNumber).ToArray());
            Assert.Equal(new[] { 24, 36 }, challans.Select(c => c.Warranty == null ? 0 : int.Parse(c.Warranty.Period)).ToArray());
        }

        [Fact]
        public void DeleteFile_refuses_an_unknown_context_and_files_not_of_the_record()
        {
            // Request builds the same file entry for any context, with FileId 987654 under record
            // 1.
            object Request(string context) => new { UserId = User, CompanyId = Company, DealerId = Dealer, Context = context, ContextId = 1, Files = new[] { new { FileId = 987654, FilePath = "Content/Files/x.jpg" } } };
            // Context Invoice is refused as an unknown context. With SalesOrder the context is
            // accepted, and the file is refused as not belonging to the record.
            Assert.Equal("$400|Invalid File Context", (string)Post("DeleteFile", Request("Invoice"))["Type"]);
            Assert.Equal("$400|Invalid Files", (string)Post("DeleteFile", Request("SalesOrder"))["Type"]);
        }
    }
}

/*
 * Exercises the tractor purchase API: catalogue browsing, the dealer's cart, order submission and
 * the order list, manager approval or rejection, chassis generation, and the PGP-protected
 * exchange of orders with SAP. NewOrder fills the cart through AddToCart, submits by sap id and
 * reads the new order's id and document number back from trn_purchase_order_tractor. Approve posts
 * a manager's decision, and the tests show chassis and SAP pushes only for approved orders.
 * PushedOrders decrypts what the push action returns, while SapAnswers builds SAP's reply, signs
 * and encrypts it, and sends it as a raw body through SendRaw.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using MySqlConnector;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Zalbevan.CDMS.WebAPI;

namespace Zalbevan.CDMS.Tests
{
    /// <summary>Tractor purchase: catalogue, cart and orders, approval and chassis, the SAP exchange.</summary>
    public class TractorPurchaseTests
    {
        /// <summary>
        /// Route prefix shared by every action of the controller.
        /// </summary>
        const string P = "API/CDMS/TractorPurchase/";

        /// <summary>
        /// Most actions answer with a response whose Text holds JSON as a string, which Text
        /// parses.
        /// </summary>
        static JToken Get(string path) { return Api.Read<JToken>(Api.Get(P + path)); }
        static JToken Post(string path, object body) { return Api.Read<JToken>(Api.Post(P + path, body)); }
        /// <summary>The Text of an Account.Response, parsed as JSON.</summary>
        static JToken Text(JToken response) { return JToken.Parse((string)response["Text"]); }

        /// <summary>
        /// orderId and status are escaped because document numbers contain slashes and statuses
        /// contain spaces; dates are passed through in dd-MM-yyyy as callers give them.
        /// </summary>
        static JArray MyOrders(int dealerId, string orderId = "", string status = "", string from = "", string to = "", string role = "DLR", string dealer = "")
        {
            return (JArray)Text(Get($"MyOrders?dealerId={dealerId}&role={role}&orderid={Uri.EscapeDataString(orderId)}&product=&startdate={from}&endDate={to}&status={Uri.EscapeDataString(status)}&dealer={dealer}"));
        }

        /// <summary>Puts the tractors (sap id, quantity) in the dealer's cart and orders them; returns the order's id and number.</summary>
        static (int id, string docNo) NewOrder(int dealerId, int branchId, params (int sapId, int quantity)[] items)
        {
            // Each item goes in through its own AddToCart call before one SubmitOrder takes all
            // the sap ids as a comma-separated order parameter.
            foreach (var item in items)
                Get($"AddToCart?sapId={item.sapId}&modelCode=M{item.sapId}&quantity={item.quantity}&modelMasterCode=MM&dealerId={dealerId}");
            Assert.Equal("Order Submitted Successfully", (string)Text(Get($"SubmitOrder?order={string.Join(",", items.Select(i => i.sapId))}&dealerId={dealerId}&branchId={branchId}")));
            // The dealer's highest order id is taken as the one just submitted, which holds only
            // while no other order for that dealer is submitted in between.
            int id = Convert.ToInt32(Api.Scalar("SELECT MAX(trn_Purchase_order_tractor_id) FROM trn_purchase_order_tractor WHERE adm_dealer_id = @d", new MySqlParameter("@d", dealerId)));
            return (id, (string)Api.Scalar("SELECT doc_no FROM trn_purchase_order_tractor WHERE trn_Purchase_order_tractor_id = @id", new MySqlParameter("@id", id)));
        }

        static JToken Approve(int orderId, int managerId, bool approved, string remarks = "ok")
        {
            return Post("ApproveOrRejectOrder", new { OrderId = orderId, ManagerId = managerId, IsApproved = approved, Remarks = remarks });
        }

        [Fact]
        public void Cart_items_are_ordered_and_the_order_is_listed_in_my_orders()
        {
            // The count is taken first so the test holds whatever the cart already contained.
            int before = (int)Text(Get("CartCount?dealerId=1"));
            // AddToCart returns a positive number on success.
            Assert.True((int)Text(Get("AddToCart?sapId=1&modelCode=ZT30-2WD-RED&quantity=2&modelMasterCode=ZT%2030&dealerId=1")) > 0);
            Get("AddToCart?sapId=1&modelCode=ZT30-2WD-RED&quantity=1&modelMasterCode=ZT%2030&dealerId=1");
            Get("AddToCart?sapId=6&modelCode=ZT45-2WD-BLU&quantity=1&modelMasterCode=ZT%2045&dealerId=1");
            // Adding sap id 1 twice merges into one line of 2 + 1 = 3 units, so the count rises by
            // two lines, not three.
            Assert.Equal(before + 2, (int)Text(Get("CartCount?dealerId=1")));
            var line = Text(Get("GetTractorCart?dealerId=1")).Single(c => (int)c["SapId"] == 1);
            Assert.Equal(3, (int)line["Quantity"]);
            Assert.Equal("ZT30-2WD-RED", (string)line["ModelCode"]);
            Assert.Equal("ZT 30 2WD Red", (string)line["ModelName"]);

            // DeleteItem takes the sap id as product and answers "1" in Text when a line was
            // removed.
            Assert.Equal("1", (string)Get("DeleteItem?product=6&dealerId=1")["Text"]);
            // Submitting sap id 1 removes that line, so the count returns to its start value.
            Assert.Equal("Order Submitted Successfully", (string)Text(Get("SubmitOrder?order=1&dealerId=1&branchId=2")));
            Assert.Equal(before, (int)Text(Get("CartCount?dealerId=1")));

            string docNo = (string)Api.Scalar("SELECT doc_no FROM trn_purchase_order_tractor WHERE adm_dealer_id = 1 ORDER BY trn_Purchase_order_tractor_id DESC LIMIT 1");
            // TPO/, two two-digit groups joined by a dash, a slash and a five-digit running
            // number.
            Assert.Matches(@"^TPO/\d\d-\d\d/\d{5}$", docNo);
            var order = MyOrders(1, docNo).Single();
            var product = order["Products"].Single();
            Assert.Equal("ZT 30 2WD Red", (string)product["VariantDetails"]);
            Assert.Equal(3, (int)product["Quantity"]);
            Assert.Equal("Pending Approval", (string)product["Status"]);
            // The stored amount is quantity times unit figure times factor: 3 × 520000 × 0.92 =
            // 1,435,200.
            Assert.Equal(3 * 520000 * 0.92m, Convert.ToDecimal(Api.Scalar("SELECT amount FROM trn_purchase_order_tractor WHERE doc_no = @d", new MySqlParameter("@d", docNo))));
        }

        [Fact]
        public void Catalogue_goes_from_groups_to_models_to_their_tractor_variants()
        {
            // Each level is fetched with an id the previous call returned: group 3's models, then
            // the second model's variants.
            Assert.Equal(new[] { "Up to 40 HP", "41 to 50 HP", "Above 50 HP" }, Text(Get("GetProducts")).Select(p => (string)p["TractorName"]));
            var models = Text(Get("GetProductModels?parentId=3"));
            Assert.Equal(new[] { "ZT 55", "ZT 75" }, models.Select(p => (string)p["TractorName"]));
            var variants = Text(Get("GetModelVariants?modelid=" + (int)models[1]["TractorId"]));
            // Assert.Subset checks that both ZT75 4WD variants are among the returned codes,
            // leaving room for more.
            Assert.Subset(variants.Select(v => (string)v["ModelCode"]).ToHashSet(), new[] { "ZT75-4WD-RED", "ZT75-4WD-BLU" }.ToHashSet());
            Assert.All(variants, v => Assert.Equal("ZT 75", (string)v["MasterModelName"]));
            // AllVariants is compared with a count of active tractor materials whose model is
            // active too.
            Assert.Equal(Convert.ToInt32(Api.Scalar("SELECT COUNT(*) FROM mst_material m JOIN mst_model mo ON mo.mst_model_id = m.mst_model_id WHERE m.material_type = 'TRACTOR' AND m.is_active = 1 AND mo.is_active = 1")),
                Text(Get("AllVariants")).Count());
        }

        [Fact]
        public void Cart_and_order_refuse_unknown_tractors_other_dealers_branches_and_items_not_in_the_cart()
        {
            // An unknown sap id and a zero quantity are both refused with Text "0", and deleting a
            // product not in the cart answers no data found.
            Assert.Equal("0", (string)Get("AddToCart?sapId=99999&modelCode=X&quantity=1&modelMasterCode=X&dealerId=1")["Text"]);
            Assert.Equal("0", (string)Get("AddToCart?sapId=8&modelCode=X&quantity=0&modelMasterCode=X&dealerId=1")["Text"]);
            Assert.Equal("$400|No data found", (string)Get("DeleteItem?product=8&dealerId=1")["Type"]);

            Get("AddToCart?sapId=8&modelCode=ZT45-4WD-BLU&quantity=1&modelMasterCode=ZT%2045&dealerId=1");
            // Branch 3 is refused for dealer 1 and sap id 7 is not in the cart, so both
            // submissions fail and sap id 8 stays in the cart until it is deleted at the end.
            Assert.Equal("Faild to Submit Order", (string)Text(Get("SubmitOrder?order=8&dealerId=1&branchId=3")));
            Assert.Equal("Faild to Submit Order", (string)Text(Get("SubmitOrder?order=7&dealerId=1&branchId=1")));
            Assert.Contains(Text(Get("GetTractorCart?dealerId=1")), c => (int)c["SapId"] == 8);
            Assert.Equal("1", (string)Get("DeleteItem?product=8&dealerId=1")["Text"]);
        }

        [Fact]
        public void My_orders_filter_by_status_and_date_and_the_company_role_sees_every_dealer()
        {
            // Dealer 2, branch 3, one unit of sap id 2.
            var order = NewOrder(2, 3, (2, 1));
            // MyOrders dates are dd-MM-yyyy; today as both bounds keeps an order made today.
            string today = DateTime.Now.ToString("dd-MM-yyyy");
            Assert.Single(MyOrders(2, order.docNo, "Pending Approval", today, today));
            Assert.Empty(MyOrders(2, order.docNo, "Approved"));
            Assert.Empty(MyOrders(2, order.docNo, "", "01-01-2020", "31-12-2020"));
            // Dealer 1 with the default DLR role does not see dealer 2's order, role DADM does,
            // and dealer=1 narrows DADM back to dealer 1.
            Assert.Empty(MyOrders(1, order.docNo));
            Assert.Single(MyOrders(1, order.docNo, role: "DADM"));
            Assert.Empty(MyOrders(1, order.docNo, role: "DADM", dealer: "1"));
        }

        [Fact]
        public void Approved_order_is_listed_as_a_PO_and_gets_chassis_in_transit_to_the_dealer()
        {
            // Two lines, two units of sap id 3 and one of sap id 10, approved by manager 4.
            var order = NewOrder(2, 4, (3, 2), (10, 1));
            Assert.Equal("Order approved successfully.", (string)Approve(order.id, 4, true, "Planned")["Text"]);

            var po = Post("GetVehiclePO", new { PageIndex = 1, PageSize = 10, Filter = order.docNo, DealerId = 2, CompanyId = 1 })["Data"];
            // TotalRecords counts lines, one per ordered variant, not units.
            Assert.Equal(2, (int)po["TotalRecords"]);
            Assert.All(po["vehicleOrderList"], l => Assert.Equal("Approved", (string)l["StatusName"]));
            Assert.Equal(new[] { "ZT30-4WD-RED", "ZT55-2WD-BLU" }, po["vehicleOrderList"].Select(l => (string)l["ModelCode"]));

            // One chassis per unit, 2 + 1 = 3 numbers, each stored IN_TRANSIT for the order's
            // dealer and branch.
            var generated = Post("GenerateChassisForPO", new { PurchaseOrderId = order.id, PlantCode = "P135", MfgYear = 2026, MfgMonth = 11, CreatedBy = 1, DealerId = 2, CompanyId = 1, BranchId = 4 });
            Assert.True((bool)generated["success"]);
            var chassis = generated["data"].Select(c => (string)c["ChassisNo"]).ToArray();
            Assert.Equal(new[] { "ZTP13526110001", "ZTP13526110002", "ZTP13526110003" }, chassis);
            Assert.Equal(3L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM trn_chassis WHERE chasis_no LIKE 'ZTP1352611%' AND status = 'IN_TRANSIT' AND adm_dealer_id = 2 AND branch_id = 4")));
            var lines = MyOrders(2, order.docNo).Single()["Products"];
            // The first line's two units get the first two numbers joined by a comma, and the line
            // shows Dispatched.
            Assert.Equal("ZTP13526110001,ZTP13526110002", (string)lines[0]["ChassisNumber"]);
            Assert.Equal("Dispatched", (string)lines[0]["Status"]);
        }

        [Fact]
        public void Approval_and_chassis_rules_refuse_dealers_repeats_and_orders_not_approved()
        {
            var order = NewOrder(2, 3, (11, 1));
            var chassis = new { PurchaseOrderId = order.id, PlantCode = "P136", MfgYear = 2026, MfgMonth = 11, CreatedBy = 1, DealerId = 2, CompanyId = 1, BranchId = 3 };
            // Before approval, generation is refused with a message about an approved order.
            Assert.Contains("approved order", (string)Post("GenerateChassisForPO", chassis)["message"]);
            // Manager 3 cannot approve, manager 1 rejects with a remark, and a rejected order
            // cannot be approved afterwards; the remark is shown as the line's Reason.
            Assert.StartsWith("$400|", (string)Approve(order.id, 3, true)["Type"]);
            Assert.Equal("Order rejected successfully.", (string)Approve(order.id, 1, false, "Credit limit exceeded")["Text"]);
            Assert.StartsWith("$400|", (string)Approve(order.id, 1, true)["Type"]);
            Assert.Equal("Credit limit exceeded", (string)MyOrders(2, order.docNo).Single()["Products"][0]["Reason"]);
            Assert.False((bool)Post("GenerateChassisForPO", chassis)["success"]);

            var other = NewOrder(2, 3, (12, 1));
            Approve(other.id, 1, true);
            // The dealer in the chassis request must own the order and month 13 is refused; after
            // all these failures no chassis exists for plant P136.
            Assert.Equal("The purchase order belongs to another dealer.", (string)Post("GenerateChassisForPO", new { PurchaseOrderId = other.id, PlantCode = "P136", MfgYear = 2026, MfgMonth = 11, DealerId = 1 })["message"]);
            Assert.False((bool)Post("GenerateChassisForPO", new { PurchaseOrderId = other.id, PlantCode = "P136", MfgYear = 2026, MfgMonth = 13, DealerId = 2 })["success"]);
            Assert.Equal(0L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM trn_chassis WHERE plant_code = 'P136'")));
        }

        /// <summary>The orders SAP takes, decrypted as SAP does (one key pair of this machine stands for both sides); "" when none waits.</summary>
        static string PushedOrders()
        {
            // The push returns a PGP armoured message, or "$500|No data found" when no order
            // waits, which becomes "" so Contains checks still work.
            string message = Api.Read<string>(Api.Get(P + "PushTractorOrderToSAP"));
            if (message == "$500|No data found")
                return "";
            Assert.Contains("BEGIN PGP MESSAGE", message);
            bool isError = false;
            string error = "";
            // Single quotes in the returned text are turned into double quotes before decryption.
            string xml = PGPEncryption.DecryptApi(message.Replace("'", "\""), ref isError, ref error);
            Assert.False(isError, error);
            return xml;
        }

        /// <summary>Posts SAP's signed and encrypted answer to TractorOrderResponseFromSAP, which reads the raw request body.</summary>
        static string SapAnswers(string op, params (string orderNo, string salesOrder, string status)[] records)
        {
            // One Records element per tuple, with Status S or E and a Message of the status
            // followed by " from SAP", which the error test reads back as the Reason.
            string xml = "<ns1:MT_PRIVINOR_TractorSaleOrderUpload_Sen_Res xmlns:ns1=\"http://fennorel.com/pi/PRIVINOR2ECC/TractorSaleOrderUpload\">"
                + string.Concat(records.Select(r => $"<Records><MessageID>M1</MessageID><DealerCode></DealerCode><OrderNo>{r.orderNo}</OrderNo><SAP_Sales_Order_No>{r.salesOrder}</SAP_Sales_Order_No><Message>{r.status} from SAP</Message><Status>{r.status}</Status></Records>"))
                + "</ns1:MT_PRIVINOR_TractorSaleOrderUpload_Sen_Res>";
            bool isError = false;
            string error = "";
            // The answer is signed and encrypted with the same PGPEncryption helper before it is
            // sent.
            string body = PGPEncryption.SignAndEncrypt(xml, ref isError, ref error, true);
            Assert.False(isError, error);
            return SendRaw("TractorOrderResponseFromSAP?op=" + op, body);
        }

        /// <summary>
        /// Posts the body as the ASP.NET host would: the action reads HttpContext.Current.Request.InputStream, which
        /// the in-memory pipeline has no host to fill, so the test gives it one (Mono's System.Web swaps in its web
        /// configuration when a context is first made; the program's own settings are put back).
        /// </summary>
        static string SendRaw(string path, string body)
        {
            // GetField returns null if the private names configSystem or input_stream are missing
            // from the runtime's libraries, and the following calls then throw.
            var configSystem = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            object settings = configSystem.GetValue(null);
            // The part after '?' becomes the request's query string so the action can read op; a
            // path without '?' makes the index throw.
            var context = new HttpContext(new HttpRequest("", "http://localhost/" + P + path, path.Split('?')[1]), new HttpResponse(TextWriter.Null));
            typeof(HttpRequest).GetField("input_stream", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(context.Request, new MemoryStream(Encoding.UTF8.GetBytes(body)));
            // HttpContext.Current is static, so the finally clears it to keep this request out of
            // later calls.
            HttpContext.Current = context;
            configSystem.SetValue(null, settings);
            try
            {
                var content = new System.Net.Http.StringContent(body, Encoding.UTF8, "text/plain");
                // The same body also travels as text/plain content through the in-memory client,
                // and the action's string answer is returned.
                return Api.Read<string>(Api.Client.PostAsync(P + path, content).Result);
            }
            finally { HttpContext.Current = null; }
        }

        [Fact]
        public void Approved_order_goes_to_SAP_signed_and_encrypted_and_SAPs_answer_confirms_it()
        {
            // Dealer 1, branch 1, two units of sap id 13 and one of sap id 14.
            var order = NewOrder(1, 1, (13, 2), (14, 1));
            // The order is not pushed before approval.
            Assert.DoesNotContain(order.docNo, PushedOrders());
            Approve(order.id, 4, true);
            string xml = PushedOrders();
            // Spaces are removed first so order number, order type, plant and quantity are matched
            // in sequence whatever the XML's spacing.
            Assert.Contains("<ORDERNO>" + order.docNo + "</ORDERNO><order_type>ZDOR</order_type><plant>P100</plant><quantity>2</quantity>", xml.Replace(" ", ""));
            Assert.Contains("<material_no>ZT75-4WD-BLU</material_no>", xml);

            // op=to with status S stores the SAP sales order number and marks the order confirmed,
            // after which it is no longer pushed.
            Assert.Equal("Success", SapAnswers("to", (order.docNo, "4500990001", "S")));
            var product = MyOrders(1, order.docNo).Single();
            Assert.Equal("4500990001", (string)product["SapOrderNo"]);
            Assert.Equal("Confirmed by SAP", (string)product["Products"][0]["Status"]);
            Assert.DoesNotContain(order.docNo, PushedOrders());
        }

        [Fact]
        public void SAP_answer_with_an_error_keeps_the_order_for_the_next_push_and_bad_requests_are_refused()
        {
            var order = NewOrder(2, 4, (9, 1));
            Approve(order.id, 1, true);
            // Status E still answers Success, records the message as the line's Reason and leaves
            // the order approved, so the next push sends it again.
            Assert.Equal("Success", SapAnswers("to", (order.docNo, "", "E")));
            Assert.Equal("E from SAP", (string)MyOrders(2, order.docNo).Single()["Products"][0]["Reason"]);
            Assert.Contains(order.docNo, PushedOrders());

            // op=from is refused, an unknown order number gives Error and a body that is not PGP
            // returns the decryption message; none of these change the order.
            Assert.Equal("Invalid Operation", SapAnswers("from", (order.docNo, "4500990002", "S")));
            Assert.Equal("Error", SapAnswers("to", ("TPO/00-00/99999", "4500990003", "S")));
            Assert.Equal("The content is not an OpenPGP encrypted message.", SendRaw("TractorOrderResponseFromSAP?op=to", "not a PGP message"));
            Assert.Equal("Approved", (string)MyOrders(2, order.docNo).Single()["Products"][0]["Status"]);
        }
    }
}

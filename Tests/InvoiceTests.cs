/*
 * Drives the sales invoicing, stock transfer, collection, warranty and lead-list endpoints, and
 * checks their answers against the database. Calls under API/CDMS/Sales go through a Post helper
 * that first requires HTTP 200, so a refusal shows only in the "$400|message" Type of the
 * envelope, and payloads are parsed from its Text string. Invoice and Transfer build request
 * bodies from a sales order number or a chassis. Invoice relies on the seed's layout, where an
 * order's allotment shares its id and its challan is the id plus 10. Tests that add rows pick
 * fresh ids. The large-user test deletes its row and resets the table's auto-increment, so the ids
 * that later inserts get do not drift between runs.
 */
using System;
using System.Linq;
using System.Net;
using System.Web.Http;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using Xunit;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Service.Contracts.Sales;

namespace Zalbevan.CDMS.Tests
{
    /// <summary>
    /// The invoices area's jobs on the seed rows of Database/seed/004_invoices.sql: sales
    /// orders 4001-4009 at each stage, their allotments (same id) and challans (id + 10), tractors
    /// ZTI40000xx. Each test works on its own sales order or chassis; final invoices are dated today
    /// (or not dated), so no test's invoice makes another's date too early.
    /// </summary>
    public class InvoiceTests
    {
        /// <summary>
        /// Fails the test on any status other than 200 before parsing, so even a refused request is
        /// expected as a 200 whose Type starts with $400.
        /// </summary>
        static JObject Post(string route, object body)
        {
            var response = Api.Post("API/CDMS/Sales/" + route, body);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return Api.Read<JObject>(response);
        }

        /// <summary>
        /// Builds an invoice for sales order so, with one line of the ZT45-2WD-RED material at
        /// 600000 and a type F discount of 10000. The allotment defaults to the order's own id and
        /// the challan is so + 10; for example, Invoice(4001, "N") names allotment 4001 and challan
        /// 4011. IsPerforma Y asks for a proforma and N for a final invoice. An invoiceId other
        /// than 0 saves over that invoice, and a null date sends no invoice date.
        /// </summary>
        static object Invoice(int so, string performa, string date = null, int invoiceId = 0, int user = 2, int allotment = 0)
        {
            return new
            {
                UserId = user, CompanyId = 1, DealerId = 1, BranchId = 1, SalesOrderId = so, AllotmentId = allotment > 0 ? allotment : so,
                DeliveryChallanId = so + 10, EnquiryId = so, InvoiceId = invoiceId, IsPerforma = performa, InvoiceDate = date, ModeofPaymentId = 4,
                Items = new[] { new { MaterialId = MaterialId("ZT45-2WD-RED"), Qty = 1, Amount = 600000m, DiscountType = "F", DiscountValue = 10000m } }
            };
        }

        /// <summary>
        /// Looks up the material's id by code, so the bodies do not hard-code the seed's numbering.
        /// A missing code gives 0, since ExecuteScalar then returns null and Convert.ToInt32 turns
        /// null into 0.
        /// </summary>
        static int MaterialId(string code)
        {
            return Convert.ToInt32(Api.Scalar("SELECT mst_material_id FROM mst_material WHERE material_code = @c", new MySqlParameter("@c", code)));
        }

        [Fact]
        public void SaveInvoice2_invoices_a_delivered_sales_order_sells_the_tractor_and_lists_it()
        {
            // A final invoice for order 4001, with no date given.
            var r = Post("SaveInvoice2", Invoice(4001, "N"));
            Assert.Equal("$200", (string)r["Type"]);
            // Text holds the saved invoice as JSON, with its Id and its Code.
            var saved = JObject.Parse((string)r["Text"]);
            int id = (int)saved["Id"];
            Assert.StartsWith("D1001/INV/", (string)saved["Code"]);

            // 600000 less 10000 discount, 12 % tax on 590000
            Assert.Equal(660800m, Convert.ToDecimal(Api.Db("SELECT grand_total FROM trn_sale_invoice WHERE trn_sale_invoice_id = @p0", id)));
            // A final invoice marks the tractor SOLD and writes the invoice number onto the
            // chassis row.
            Assert.Equal("SOLD", Api.Db("SELECT status FROM trn_chassis WHERE chasis_no = 'ZTI4000001'"));
            Assert.Equal(saved["Code"].ToString(), Api.Db("SELECT invoice_no FROM trn_chassis WHERE chasis_no = 'ZTI4000001'"));

            // The list shows the new invoice with its code, total and tractor, and order 4001 is
            // no longer among the pending ones.
            var list = JObject.Parse((string)Post("GetInvoices", new { UserId = 2, CompanyId = 1, DealerId = 1 })["Text"]);
            var row = list["GeneratedInvoices"].Single(x => (int)x["InvoiceId"] == id);
            Assert.Equal(saved["Code"].ToString(), (string)row["InvoiceCode"]);
            Assert.Equal(660800m, (decimal)row["InvoiceAmount"]);
            Assert.Equal("ZTI4000001", (string)row["AllotmentTractorChasisNo"]);
            Assert.DoesNotContain(list["PendingInvoices"], x => (int)x["SalesOrderId"] == 4001);
        }

        [Fact]
        public void A_proforma_becomes_final_once_and_then_cannot_be_edited_or_made_again()
        {
            // A proforma for 4002 gets a PINV number and leaves the tractor ALLOTTED.
            var first = Post("SaveInvoice2New", Invoice(4002, "Y"));
            Assert.Equal("$200", (string)first["Type"]);
            var proforma = JObject.Parse((string)first["Text"]);
            Assert.Contains("/PINV/", (string)proforma["Code"]);
            Assert.Equal("ALLOTTED", Api.Db("SELECT status FROM trn_chassis WHERE chasis_no = 'ZTI4000002'"));
            var again = JObject.Parse((string)Post("SaveInvoice2New", Invoice(4002, "Y", invoiceId: (int)proforma["Id"]))["Text"]);
            Assert.Equal((string)proforma["Code"], (string)again["Code"]);   // a proforma re-saved keeps its number

            // Saving the same id as final converts it in place: the id stays, the number becomes
            // an INV one and the tractor is sold.
            var final = JObject.Parse((string)Post("SaveInvoice2New", Invoice(4002, "N", invoiceId: (int)proforma["Id"]))["Text"]);
            Assert.Equal((int)proforma["Id"], (int)final["Id"]);
            Assert.Contains("/INV/", (string)final["Code"]);
            Assert.Equal("SOLD", Api.Db("SELECT status FROM trn_chassis WHERE chasis_no = 'ZTI4000002'"));

            // The final invoice cannot be saved again by its id, and a new final invoice for the
            // same challan is refused.
            Assert.Equal("$400|Cannot edit Final Invocie", (string)Post("SaveInvoice2New", Invoice(4002, "N", invoiceId: (int)proforma["Id"]))["Type"]);
            Assert.Equal("$400|Invoice already generated for this Delivery Challan", (string)Post("SaveInvoice2New", Invoice(4002, "N"))["Type"]);
        }

        [Fact]
        public void Invoice_dates_may_not_precede_the_challan_nor_the_last_final_invoice()
        {
            // A date before 4007's challan date is refused. Then 4009 is invoiced today, and a
            // later try for 4007, dated after its challan but before today, is refused with
            // today's date named as the last final invoice date.
            Assert.Equal("$400|Invoice Date should be greater than or equal to Delivery Challan Date",
                (string)Post("SaveInvoice2", Invoice(4007, "N", "01-11-2026"))["Type"]);
            Assert.Equal("$200", (string)Post("SaveInvoice2", Invoice(4009, "N", DateTime.Now.ToString("dd-MM-yyyy")))["Type"]);
            string type = (string)Post("SaveInvoice2", Invoice(4007, "N", "12-11-2026"))["Type"];
            Assert.StartsWith("$400|Invoice Date Cannot be Less Than Previous Invoice Date " + DateTime.Now.ToString("dd-MM-yyyy"), type);
            // Neither refusal stored an invoice for 4007's challan 4017.
            Assert.Equal(0L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM trn_sale_invoice WHERE sal_delivery_challan_id = 4017")));
        }

        [Fact]
        public void Invoices_refuse_a_foreign_user_another_orders_allotment_and_lines_without_material()
        {
            // SaveInvoice2FM refuses, in turn, user 3 of another dealer, allotment 4001 of another
            // order, and a line with material 0.
            Assert.Equal("$400|Invalid user", (string)Post("SaveInvoice2FM", Invoice(4003, "N", user: 3))["Type"]);
            Assert.Equal("$400|Invalid Allotment", (string)Post("SaveInvoice2FM", Invoice(4003, "N", allotment: 4001))["Type"]);
            var noMaterial = new { UserId = 2, CompanyId = 1, DealerId = 1, SalesOrderId = 4003, AllotmentId = 4003, DeliveryChallanId = 4013, Items = new[] { new { MaterialId = 0, Qty = 1 } } };
            Assert.Equal("$400|Invalid Document", (string)Post("SaveInvoice2FM", noMaterial)["Type"]);
            // None of the three refusals stored an invoice for 4003's challan 4013.
            Assert.Equal(0L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM trn_sale_invoice WHERE sal_delivery_challan_id = 4013")));
        }

        [Fact]
        public void Once_its_tractor_is_returned_an_invoice_gives_its_return_invoice_not_its_stored_sale_PDF()
        {
            // invoice 5002 of ZTR5000002 (Database/seed/005_receipts.sql) with its sale PDF made: the name put in here, as GetInvoicePDF stores it
            var pdf = new { UserId = 2, CompanyId = 1, DealerId = 1, SaleInvoiceId = 5002 };
            Api.Db("UPDATE trn_sale_invoice SET pdf_name = 'sale.pdf' WHERE trn_sale_invoice_id = 5002");
            // With a stored PDF name, the endpoint returns that file's URL under SalesInvoice/1/1
            // instead of building a new one.
            Assert.EndsWith("/SalesInvoice/1/1/sale.pdf", (string)Post("GetInvoicePDF", pdf)["Text"]);
            // The return takes two steps: it is saved for the chassis, then user 4 approves it.
            // The approval reply is not checked; the result shows in the service call below.
            Assert.Equal("$200", (string)Api.Read<JObject>(Api.Post("API/CDMS/SalesReturn/SaveChasisForReturn", new { UserId = 2, BranchId = 1, DealerId = 1,
                CompanyId = 1, Chassis_no = "ZTR5000002", customer_id = 2, srvMgr_remarks = "returned", sales_return_date = DateTime.Today.ToString("yyyy-MM-dd") }))["Type"]);
            Api.Post("API/CDMS/SalesReturn/ApproveOrReject", new { VehicleReturnCustomerId = Api.Db("SELECT vehicle_return_customer_id FROM trn_vehicle_return_customer " +
                "WHERE chasis_no = 'ZTR5000002'"), Action = "Approve", UserId = 4, Remark = "ok" });

            // what both return invoice PDFs are built from (rendering needs the ASP.NET host): the invoice to build (1), not the sale PDF
            int result = 0; string name = null, mail = null;
            // The service is taken from GlobalConfiguration's resolver, the one the in-memory
            // server was given, and called directly with ref outputs.
            var service = (ISalesService)GlobalConfiguration.Configuration.DependencyResolver.GetService(typeof(ISalesService));
            var details = service.GeSalesInvoiceDetails(new M_GetSalesInvoicePDF { UserId = 2, CompanyId = 1, DealerId = 1, SaleInvoiceId = 5002 }, ref result, ref name, ref mail);
            // A result of 1 with an empty PDF name means the invoice is to be built rather than
            // served from the stored file, and the details carry the return invoice number.
            Assert.Equal(1, result);
            Assert.Equal("", name);
            Assert.Equal("PAM/INV/5002", details.InvoiceNo);
        }

        [Fact]
        public void Collections_list_what_was_received_against_each_delivered_sales_order()
        {
            // Dealer 2's order 4005 is pending collection, with nothing paid against its amount of
            // 690000.
            var dealer2 = JObject.Parse((string)Post("GetInvoicesCollection", new { UserId = 3, CompanyId = 1, DealerId = 2 })["Text"]);
            var pending = dealer2["PendingInvoices"].Single(x => (int)x["SalesOrderId"] == 4005);
            Assert.Equal(0m, (decimal)pending["PaidAmount"]);
            Assert.Equal(690000m, (decimal)pending["Amount"]);

            // Dealer 1 sees 100000 paid against 4002, whether it is listed as generated or
            // pending, and none of dealer 2's order 4005.
            var dealer1 = JObject.Parse((string)Post("GetCollectionInvoices", new { UserId = 2, CompanyId = 1, DealerId = 1 })["Text"]);
            var all = dealer1["GeneratedInvoices"].Concat(dealer1["PendingInvoices"]);
            Assert.Equal(100000m, (decimal)all.Single(x => (int)x["SalesOrderId"] == 4002)["PaidAmount"]);
            Assert.DoesNotContain(all, x => (int)x["SalesOrderId"] == 4005);

            // User 3 asking for dealer 1 gets both lists empty rather than an error.
            var foreign = JObject.Parse((string)Post("GetInvoicesCollection", new { UserId = 3, CompanyId = 1, DealerId = 1 })["Text"]);
            Assert.Empty(foreign["GeneratedInvoices"]);
            Assert.Empty(foreign["PendingInvoices"]);
        }

        /// <summary>
        /// Builds a stock transfer of one chassis from branch 1 of dealer 1 to the given dealer and
        /// branch, with one OE tyre item. The delivery date defaults to a fixed day.
        /// </summary>
        static object Transfer(string chassis, int toDealer, int toBranch, string date = "01-12-2026")
        {
            return new
            {
                UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, FromBranchId = 1, ToDealerId = toDealer, ToBranchId = toBranch,
                DeliveryDate = date, ChasisNo = chassis, EngineNo = "E", Material = "M", Colour = "Blue",
                OEItems = new[] { new { GroupId = 4001, MakeId = 4001, TyreTypeId = 4001, SerialNo = "T-1", Specification = "13.6-28" } }
            };
        }

        [Fact]
        public void A_stock_transfer_puts_the_tractor_in_transit_and_is_invoiced_once()
        {
            // The reply's Text is the new transfer id. The tractor goes IN_TRANSIT and its one OE
            // item is stored against that id.
            var r = Post("SaveStockTransferWithOE", Transfer("ZTI4000006", 2, 0));
            Assert.Equal("$200", (string)r["Type"]);
            int id = int.Parse((string)r["Text"]);
            Assert.Equal("IN_TRANSIT", Api.Db("SELECT status FROM trn_chassis WHERE chasis_no = 'ZTI4000006'"));
            Assert.Equal(1L, Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM trn_outward_oe_item WHERE trn_outward_id = @p0", id)));

            // a proforma keeps its number when it is saved again as a proforma; the final invoice takes an STI number
            int invoiceId = int.Parse((string)Post("GenerateInvoiceStockTransfer", new { UserId = 2, CompanyId = 1, DealerId = 1, StockTransferId = id, IsPerforma = "Y" })["Text"]);
            // The proforma's number is a PSTI one of dealer D1001.
            var proformaNo = (string)Api.Db("SELECT invoice_no FROM trn_sale_invoice WHERE trn_sale_invoice_id = @p0", invoiceId);
            Assert.StartsWith("D1001/PSTI/", proformaNo);
            Assert.Equal("$200", (string)Post("GenerateInvoiceStockTransfer", new { UserId = 2, CompanyId = 1, DealerId = 1, StockTransferId = id, IsPerforma = "Y", Discount = 500m, InvoiceId = invoiceId })["Type"]);
            Assert.Equal(proformaNo, Api.Db("SELECT invoice_no FROM trn_sale_invoice WHERE trn_sale_invoice_id = @p0", invoiceId));

            // The final invoice, with discount 1000, is saved on the same invoice id. The transfer
            // list then shows the receiving dealer, an STI number, that invoice id and the final
            // discount.
            var inv = Post("GenerateInvoiceStockTransfer", new { UserId = 2, CompanyId = 1, DealerId = 1, StockTransferId = id, IsPerforma = "N", Discount = 1000m, InvoiceId = invoiceId });
            Assert.Equal("$200", (string)inv["Type"]);
            var row = JArray.Parse((string)Post("GetStockTransfers", new { UserId = 2, CompanyId = 1, DealerId = 1 })["Text"]).Single(x => (int)x["StockTransferId"] == id);
            Assert.Equal("Rajesh Malik", (string)row["ToDealerName"]);
            Assert.StartsWith("D1001/STI/", (string)row["InvoiceNo"]);
            Assert.Equal(int.Parse((string)inv["Text"]), (int)row["InvoiceId"]);
            Assert.Equal(1000m, (decimal)row["InvoiceDiscount"]);

            // A second final invoice for the same transfer, sent without an invoice id, is
            // refused.
            Assert.Equal("$400|Invalid Stock Transfer Invoice",
                (string)Post("GenerateInvoiceStockTransfer", new { UserId = 2, CompanyId = 1, DealerId = 1, StockTransferId = id, IsPerforma = "N" })["Type"]);
        }

        [Fact]
        public void Stock_transfers_refuse_a_tractor_out_of_stock_a_future_date_and_the_same_branch()
        {
            // Each refusal has its own message: a chassis not in stock, a delivery date far in the
            // future, and the same branch as source and target.
            Assert.Equal("$400|Chassis Number not available in stock.", (string)Post("SaveStockTransferWithOE", Transfer("ZTI4000001", 2, 0))["Type"]);
            Assert.Equal("$400|Delivery date cannot be greater than Current Date", (string)Post("SaveStockTransferWithOE", Transfer("ZTI4000007", 1, 2, "01-01-2099"))["Type"]);
            Assert.Equal("$400|From and To Branches cannot be same.", (string)Post("SaveStockTransferWithOE", Transfer("ZTI4000007", 1, 1))["Type"]);
            // The refused transfers left ZTI4000007 IN_STOCK.
            Assert.Equal("IN_STOCK", Api.Db("SELECT status FROM trn_chassis WHERE chasis_no = 'ZTI4000007'"));
        }

        [Fact]
        public void A_stock_transfer_waits_for_the_tractors_pending_PDI()
        {
            // ZTS3013 (Database/seed/003_salesorders.sql) was received and waits for its PDI
            Assert.Equal("$400|PDI is not completed for this Chassis Number.",
                (string)Post("SaveStockTransferWithOE", Transfer("ZTS3013", 1, 2, DateTime.Today.ToString("dd-MM-yyyy")))["Type"]);
            // The refusal left the tractor IN_STOCK.
            Assert.Equal("IN_STOCK", Api.Db("SELECT status FROM trn_chassis WHERE chasis_no = 'ZTS3013'"));
        }

        [Fact]
        public void Lead_and_transaction_lists_split_leads_by_their_sales_stage()
        {
            // The farm machinery leads include 4008 but not 4003.
            var fmLeads = JObject.Parse((string)Post("getMachineryLeads", new { UserId = 2, CompanyId = 1, DealerId = 1 })["Text"]);
            Assert.Contains(fmLeads["Prospects"], x => (int)x["ProspectId"] == 4008);
            Assert.DoesNotContain(fmLeads["Prospects"], x => (int)x["ProspectId"] == 4003);

            // The transaction lists put 4006 among sales orders and 4004 among allotments with its
            // tractor, and leave 4004 out of the sales orders, so each lead shows at its current
            // stage only.
            var trans = JObject.Parse((string)Post("GetSaleTermData1", new { UserId = 2, CompanyId = 1, DealerId = 1 })["Text"]);
            Assert.Contains(trans["SaleOrders"], x => (int)x["SalesOrderId"] == 4006);
            Assert.Contains(trans["Allotments"], x => (int)x["AllotmentId"] == 4004 && (string)x["AllotmentTractorChasisNo"] == "ZTI4000004");
            Assert.DoesNotContain(trans["SaleOrders"], x => (int)x["SalesOrderId"] == 4004);

            // the follow-up sync lists the allotment 4004 that has no challan yet
            var term = Post("GetSaleTermData", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, LastSyncTime = "" });
            Assert.Equal("$200", (string)term["Type"]);
            Assert.Contains(JObject.Parse((string)term["Text"])["Allotments"], x => (int)x["ProspectId"] == 4004 && (string)x["AllotmentTractorChasisNo"] == "ZTI4000004");

            // User 2's dashboard marks one financial year as selected and offers no dealer entry
            // with id 2 in its choices.
            var dash = Api.Read<JObject>(Api.Get("API/CDMS/Sales/Dashboard/2"));
            Assert.Contains(dash["FinancialYears"], x => (bool)x["IsSelected"]);
            Assert.DoesNotContain(dash["ModelDD"], x => (string)x["DDType"] == "Dealer" && (int)x["Id"] == 2);

            // The Sales Orders count for branch 2 in year 4002 must equal the non-cancelled orders
            // counted straight from the table.
            var counts = Api.Read<JObject>(Api.Post("API/CDMS/Sales/GetFilterPreSalesDashboard", new { UserId = 2, YearId = 4002, BranchId = 2 }));
            long orders = Convert.ToInt64(Api.Db("SELECT COUNT(*) FROM sal_sales_order WHERE adm_dealer_id = 1 AND branch_id = 2 AND status <> 'CANCELLED'"));
            Assert.Equal(orders, (long)counts["Data"]["SaleData"].Single(x => (string)x["Name"] == "Sales Orders")["Counts"]);
        }

        [Fact]
        public void An_order_saved_allotted_and_delivered_through_the_sales_screens_is_invoiced_and_paid_against()
        {
            // Walks one order through the whole chain: sales order, allotment, service readiness,
            // delivery challan, invoice, then receipt. Each step's id is taken from its reply and
            // fed to the next request.
            string today = DateTime.Today.ToString("dd-MM-yyyy");
            var so = Post("SaveSalesOrderNew", new
            {
                UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1,
                SalesOrders = new[] { new { SaleOrderId = 0, SaleOrderDate = today, EnquiryId = 4021, ModelId = 2, Amount = 690000m, PaymentModeId = 4,
                    SyncId = 904021L, DelveryDate = DateTime.Today.AddDays(7), ExpectedPaymentDate = DateTime.Today.AddDays(5) } }
            });
            int order = (int)JArray.Parse((string)so["Text"])[0]["SaleOrderId"];
            // The allotment reply's Text is the new allotment id as a plain string.
            int allotment = int.Parse((string)Post("SaveAllotmentWithOENew", new
            {
                UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, SalesOrderId = order, ChasisNo = "ZTI4000021", EngineNo = "ZEI4000021",
                Material = "ZT45-2WD-RED", Colour = "Red"
            })["Text"]);
            // Service readiness is recorded for the allotment before the challan is made.
            Assert.Equal("$200", (string)Api.Read<JObject>(Api.Post("API/CDMS/Service/SaveServiceReadiness", new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1,
                Id = allotment, ReadinessDate = today, IsAccessoriesFit = "Y", CheckList = "1", AccessoriesList = "" }))["Type"]);
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var dc = Post("SaveDeliveryChallanNew", new
            {
                UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1,
                DeliveryChallans = new[] { new { DeliveryChallanId = 0, AllotmentId = allotment, SalesOrderId = order, ChasisNo = "ZTI4000021",
                    DeliveryTypeId = 1, InstallerId = 3001, InstallDate = now, DeliveryDate = now, CheckListIds = new[] { 1, 2 }, SyncId = 914021L } }
            });
            // The challan's id comes back in the first row's Result.
            int challan = (int)JArray.Parse((string)dc["Text"])[0]["Result"];

            // Before invoicing, the order is pending with its new allotment and tractor.
            var pending = JObject.Parse((string)Post("GetInvoices", new { UserId = 2, CompanyId = 1, DealerId = 1 })["Text"])["PendingInvoices"]
                .Single(x => (int)x["SalesOrderId"] == order);
            Assert.Equal(allotment, (int)pending["AllotmentId"]);
            Assert.Equal("ZTI4000021", (string)pending["AllotmentTractorChasisNo"]);

            var inv = Post("SaveInvoice2New", new
            {
                UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, SalesOrderId = order, AllotmentId = allotment, DeliveryChallanId = challan,
                EnquiryId = 4021, IsPerforma = "N", InvoiceDate = today, ModeofPaymentId = 4,
                Items = new[] { new { MaterialId = MaterialId("ZT45-2WD-RED"), Qty = 1, Amount = 600000m } }
            });
            Assert.Equal("$200", (string)inv["Type"]);
            int invoice = (int)JObject.Parse((string)inv["Text"])["Id"];
            // The sales order is INVOICED, and the invoice points at the new challan.
            Assert.Equal("INVOICED|" + challan, Api.Db("SELECT CONCAT(s.status, '|', i.sal_delivery_challan_id) FROM trn_sale_invoice i " +
                "JOIN sal_sales_order s ON s.sal_sales_order_id = i.sal_sales_order_id WHERE i.trn_sale_invoice_id = @p0", invoice));

            // A receipt of 100000 against the invoice then shows as the amount paid in the
            // collection list.
            var receipt = Api.Read<JObject>(Api.Post("API/CDMS/Receipt/SaveReceipt", new
            {
                UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, Module = "SAL", ReceiptDate = today, ReferenceId = invoice,
                ReferenceTypeId = 2, ReceiptTypeId = 10, ReceiptAmount = 100000m, Remarks = "chain",
                Payments = new[] { new { PaymentTypeId = 4, PaymentNo = "", PaymentDate = "", BankName = "", BankLocation = "", Amount = 100000m, Remarks = "" } }
            }));
            Assert.Equal("$200", (string)receipt["Type"]);
            var due = JObject.Parse((string)Post("GetCollectionInvoices", new { UserId = 2, CompanyId = 1, DealerId = 1 })["Text"])["GeneratedInvoices"]
                .Single(x => (int)x["SalesOrderId"] == order);
            Assert.Equal(100000m, (decimal)due["PaidAmount"]);
        }

        [Fact]
        public void A_saved_warranty_coupon_is_read_back_with_its_tractor_and_customer()
        {
            // Saving returns a coupon number, and the stored warranty period is 36 months,
            // matching the "36 months" text sent.
            var saved = Api.Read<JObject>(Api.Post("API/CDMS/Sales/SaveWarrantyCoupon", new
            {
                UserId = 2, CompanyId = 1, DealerId = 1, Remarks = "At delivery",
                Vehicle = new { Vin = "ZTI4000010" },
                Warranty = new { Period = "36 months", StartDate = "2026-12-01", EndDate = "2029-11-30", Type = "Extended", Coverage = "Full", ServiceNetwork = "All dealers" }
            }));
            string coupon = (string)saved["couponNumber"];
            Assert.Equal(36, Convert.ToInt32(Api.Db("SELECT warranty_period_months FROM trn_warranty_coupon WHERE coupon_no = @p0", coupon)));

            // Reading by coupon gives the warranty, the tractor's model, the customer and a QR
            // code image; an unknown coupon answers 404.
            var read = Api.Read<JObject>(Api.Get("API/CDMS/Sales/Warranty/" + coupon));
            Assert.Equal("Extended", (string)read["Warranty"]["Type"]);
            Assert.Equal("ZT 45", (string)read["Vehicle"]["Model"]);
            Assert.Equal("gurdev.brar@mail.test", (string)read["Customer"]["Email"]);
            Assert.False(string.IsNullOrEmpty((string)read["QrCodeImage"]));

            Assert.Equal(HttpStatusCode.NotFound, Api.Get("API/CDMS/Sales/Warranty/WRC-NONE").StatusCode);
        }

        [Fact]
        public void GetFilterPreSalesDashboard_serves_a_user_whose_id_is_above_32767()
        {
            // a second login of dealer 1 (as dealer1, user 2) with a large user id
            long next = Convert.ToInt64(Api.Db("SELECT AUTO_INCREMENT FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = 'adm_user'"));
            // The auto-increment is read before the insert so it can be restored afterwards.
            // Copying user 2's row under id 40000 gives a second login with the same dealer,
            // branch, role and password.
            Api.Db("INSERT INTO adm_user (adm_user_id, adm_company_id, adm_dealer_id, branch_id, adm_role_id, username, email, password, usertype) " +
                   "SELECT 40000, adm_company_id, adm_dealer_id, branch_id, adm_role_id, 'dealer1b', 'dealer1b@zalbevan.test', password, usertype FROM adm_user WHERE adm_user_id = 2");
            try
            {
                // Reads the Sales Orders count for a user. The two users share a dealer, so their
                // counts must match.
                Func<int, long> salesOrders = user => (long)Post("GetFilterPreSalesDashboard", new { UserId = user, YearId = 4002, BranchId = 2 })["Data"]["SaleData"]
                    .Single(x => (string)x["Name"] == "Sales Orders")["Counts"];
                Assert.Equal(salesOrders(2), salesOrders(40000));
            }
            finally
            {
                // Deleting the row and restoring the auto-increment gives later inserts the ids
                // they would have had without this test.
                Api.Db("DELETE FROM adm_user WHERE adm_user_id = 40000");
                Api.Db("ALTER TABLE adm_user AUTO_INCREMENT = " + next);
            }
        }

        [Fact]
        public void SaveSalesOrderNew_takes_an_order_without_a_sale_order_date_to_the_service()
        {
            // Lead 4001 has its sales order (seed), so the service answers for the row and stores nothing.
            var res = Post("SaveSalesOrderNew", new { UserId = 5, CompanyId = 1, DealerId = 1, BranchId = 1,
                SalesOrders = new[] { new { SaleOrderId = 0, SaleOrderDate = "", EnquiryId = 4001, ModelId = 2, Amount = 690000m, PaymentModeId = 4,
                    SyncId = 954001L, DelveryDate = DateTime.Today.AddDays(7), ExpectedPaymentDate = DateTime.Today.AddDays(5) } } });
            // The service still answers $200, with a per-row message saying that lead 4001 already
            // has its term.
            Assert.Equal("$200", (string)res["Type"]);
            Assert.Equal("Sales Term already exists for this Lead", (string)JArray.Parse((string)res["Text"])[0]["Message"]);
        }

        [Fact]
        public void GetSaleTermData_gives_a_machinery_orders_exchange_brand_and_model_each_in_its_own_field()
        {
            // a farm machinery lead of its own in follow-up, like the sales order tests' 3009
            int lead = Convert.ToInt32(Api.Db("SELECT MAX(pre_enquiry_id) + 1 FROM pre_enquiry"));
            // The new lead takes the next free id, with type FM and stage FOLLOWUP.
            Api.Db("INSERT INTO pre_enquiry (pre_enquiry_id, adm_company_id, adm_dealer_id, branch_id, enquiry_no, enquiry_date, enquiry_type, " +
                "firstname, lastname, fathername, mob_number, mst_model_id, exp_delivery_date, address1, mst_state_id, mst_district_id, mst_tehsil_id, " +
                "mst_village_id, pincode, mst_employee_id, is_assigned, current_status, current_stage, c_by) " +
                "SELECT @p0, 1, 1, 1, CONCAT('D1001/ENQ/X/', @p0), CURDATE() - INTERVAL 5 DAY, 'FM', 'Mehar', 'Sidhu', 'Mohinder Sidhu', '9888004444', " +
                "1, CURDATE() + INTERVAL 10 DAY, 'Village Road', 1, 1, 1, 1, '141120', 5, 'Y', 'H', 'FOLLOWUP', 2", lead);
            // the tractor given in exchange: a model of another maker
            int model = Convert.ToInt32(Api.Db("SELECT MAX(mst_model_id) + 1 FROM mst_model"));
            // The new model takes the next free id, and its name is Exchange followed by that id,
            // which the check below compares against.
            Api.Db("INSERT INTO mst_model (mst_model_id, adm_company_id, mst_product_id, code, name, short_name, description, mst_manufacturer_id) " +
                "VALUES (@p0, 1, 1, CONCAT('X', @p0), CONCAT('Exchange ', @p0), CONCAT('X', @p0), 'Tractor taken in exchange', 3)", model);
            // The machinery order for the new lead trades in the new model. Its SyncId adds the
            // lead id to a fixed base, so each run sends a different one.
            var so = Post("SaveSalesOrderFM", new { UserId = 5, CompanyId = 1, DealerId = 1, BranchId = 1, SalesOrders = new[] { new {
                SaleOrderId = 0, EnquiryId = lead, ModelId = 1, Amount = 120000m, PaymentModeId = 4, SyncId = 840000L + lead,
                DelveryDate = DateTime.Today.AddDays(7), ExpectedPaymentDate = DateTime.Today.AddDays(5),
                ExchangeModelId = model, ExchangeAmount = 30000m, ExchangeModelYear = 2018, SalesOrderAccessories = new object[0] } } });
            int order = (int)JArray.Parse((string)so["Text"])[0]["SaleOrderId"];

            // The sync's delivery row for the order gives the exchange brand and model as separate
            // id and name fields: manufacturer 3 with its stored name, and the new model.
            var term = Post("GetSaleTermData", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, LastSyncTime = "" });
            var delivery = JObject.Parse((string)term["Text"])["Deliveries"].Single(x => (int)x["SalesOrderId"] == order);
            Assert.Equal(Api.Db("SELECT name FROM mst_manufacturer WHERE manufacturer_id = 3"), (string)delivery["MachineryExchangeBrandName"]);
            Assert.Equal("Exchange " + model, (string)delivery["MachineryExchangeModelName"]);
            Assert.Equal(3, (int)delivery["MachineryExchangeBrandId"]);
            Assert.Equal(model, (int)delivery["MachineryExchangeModelId"]);
        }
    }
}

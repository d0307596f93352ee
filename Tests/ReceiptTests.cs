/*
 * Tests receipts, credit-bill receipts, machine receipts and sales returns against seed rows
 * through the CDMS HTTP API. Builders shape the request bodies: receipts use dd-MM-yyyy dates and
 * one cash payment, and returns use yyyy-MM-dd dates. Post wraps every reply in a Response whose
 * Type is "$200" on success or "$400|"/"$500|" plus a message, with Text holding the JSON payload
 * or a new id. Some tests check the tables directly through Api.Db to see what a call wrote or
 * left alone. The approval endpoints answer in a different shape, an ApiResponse with Status,
 * Message and Data, so those tests read it directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Xunit;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Receipt;
using Zalbevan.CDMS.BusinessModel.SalesReturn;

namespace Zalbevan.CDMS.Tests
{
    /// <summary>
    /// Receipts and credit-bill receipts, sales returns. Seed rows of Database/seed/005_receipts.sql:
    /// dealer 1's sold tractors ZTR50000nn on invoices 50nn (5008 a credit bill), machines ZFM50000nn on 50nn
    /// (5013 a credit bill; ZTR5000007 also allotted and delivered), open sale orders 5031 (tractor), 5032 (machine)
    /// and 5033 (tractor), job card invoice 5001 of job card 5001, and the dealers' vehicle returns to the OEM
    /// 5001-5004. Each test uses its own rows.
    /// </summary>
    public class ReceiptTests
    {
        /// <summary>
        /// Receipt dates are sent and returned in this invariant dd-MM-yyyy form, which lets tests
        /// compare the saved date and the error texts against it.
        /// </summary>
        static readonly string Today = DateTime.Today.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);

        static Response Post(string path, object body)
        {
            // Every path is relative to API/CDMS/, so callers pass only the controller and action.
            return Api.Read<Response>(Api.Post("API/CDMS/" + path, body));
        }

        /// <summary>
        /// Pays the whole amount in one cash payment, type 4 as the cash line below shows, so the
        /// payments always add up to ReceiptAmount; the date defaults to today and the user to 2.
        /// </summary>
        static object Receipt(string module, int refType, int refId, int receiptType, decimal amount, string date = null, int jobcard = 0, int user = 2)
        {
            return new
            {
                UserId = user, BranchId = 1, DealerId = 1, CompanyId = 1, Module = module, ReceiptDate = date ?? Today,
                ReferenceId = refId, ReferenceTypeId = refType, ReceiptTypeId = receiptType, ReceiptAmount = amount,
                Remarks = "test", JobcardId = jobcard,
                Payments = new[] { new { PaymentTypeId = 4, PaymentNo = "", PaymentDate = "", BankName = "", BankLocation = "", Amount = amount, Remarks = "cash" } }
            };
        }

        static List<M_Receipt_Response> List(string path, string module, int refType, int refId)
        {
            var r = Post(path, new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, Module = module, ReferenceTypeId = refType, ReferenceId = refId });
            // A non-success reply gives an empty list, so Assert.Empty covers the "No data found"
            // answer; on success Text holds the JSON array of receipts.
            return r.Type == "$200" ? JsonConvert.DeserializeObject<List<M_Receipt_Response>>(r.Text) : new List<M_Receipt_Response>();
        }

        static object Return(string chassis, int customer, string date = null)
        {
            // Return dates use yyyy-MM-dd, unlike the receipt dates, and default to today.
            return new
            {
                UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, Chassis_no = chassis, customer_id = customer,
                srvMgr_remarks = "test return", sales_return_date = date ?? DateTime.Today.ToString("yyyy-MM-dd"), return_type = "SR"
            };
        }

        [Fact]
        public void SaveReceipt_numbers_it_and_GetReceipts_returns_it_with_its_payments_and_balance()
        {
            // The two payments, 50000 cash and 100000 by cheque, add up to the 150000 receipt
            // amount.
            var body = new
            {
                UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, Module = "SAL", ReceiptDate = Today, ReferenceId = 5005,
                ReferenceTypeId = 2, ReceiptTypeId = 10, ReceiptAmount = 150000m, Remarks = "margin money",
                Payments = new[]
                {
                    new { PaymentTypeId = 4, PaymentNo = "", PaymentDate = "", BankName = "", BankLocation = "", Amount = 50000m, Remarks = "cash" },
                    new { PaymentTypeId = 5, PaymentNo = "CHQ5005", PaymentDate = Today, BankName = "PNB", BankLocation = "Ludhiana", Amount = 100000m, Remarks = "" }
                }
            };
            var saved = Post("Receipt/SaveReceipt", body);
            Assert.Equal("$200", saved.Type);
            // On success Text carries the new receipt id rather than a message.
            int id = int.Parse(saved.Text);

            var receipt = Assert.Single(List("Receipt/GetReceipts", "SAL", 2, 5005));
            Assert.Equal(id, receipt.ReceiptId);
            // The receipt number begins with the RCP series and the dealer's code.
            Assert.StartsWith("RCP/D1001/", receipt.ReceiptNo);
            Assert.Equal(Today, receipt.ReceiptDate);
            Assert.Equal(150000m, receipt.ReceiptAmount);
            var invoiceTotal = Convert.ToDecimal(Api.Db("SELECT grand_total FROM trn_sale_invoice WHERE trn_sale_invoice_id = @p0", "5005"));
            // Balance is the invoice grand total less this receipt; a grand total of 800000 would
            // leave 650000.
            Assert.Equal(invoiceTotal - 150000m, receipt.BalanceAmount);
            Assert.Equal(new[] { "", "CHQ5005" }, receipt.Payments.Select(p => p.PaymentNo));
            // Each payment line is stored as its own detail row under the receipt header, so two
            // payments give two rows.
            Assert.Equal(2L, Api.Db("SELECT COUNT(*) FROM rcp_receipt_dncn_dtl WHERE receipt_dncn_hdr_id = @p0", id.ToString()));
            // In-process the PDF can't be rendered (no ASP.NET host): the mail is refused as an error.
            Assert.Equal("$500|Error occurred, please try again", Post("Receipt/SendSaleReceiptEmail", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, ReceiptId = id }).Type);
        }

        [Fact]
        public void SaveCreditBillReceipt_takes_only_credit_bills_and_lists_apart_from_receipts()
        {
            // Invoice 5008 is a credit bill, so this endpoint accepts it with receipt type 11.
            var saved = Post("Receipt/SaveCreditBillReceipt", Receipt("SAL", 2, 5008, 11, 200000m));
            Assert.Equal("$200", saved.Type);
            var receipt = Assert.Single(List("Receipt/GetCreditBillReceipts", "SAL", 2, 5008));
            Assert.StartsWith("CBR/D1001/", receipt.ReceiptNo);
            // Credit-bill receipts carry the CBR series and don't appear among ordinary receipts
            // for the same invoice.
            Assert.Empty(List("Receipt/GetReceipts", "SAL", 2, 5008));

            // Invoice 5007 isn't a credit bill, so the credit-bill endpoint refuses it.
            Assert.Equal("$400|Invalid Sale Invoice", Post("Receipt/SaveCreditBillReceipt", Receipt("SAL", 2, 5007, 11, 1000m)).Type);
        }

        [Fact]
        public void SaveReceiptFM_takes_machine_references_only_and_GetReceiptsFM_lists_them()
        {
            // Reference type 1 with order 5032 is an open machine order, which the machine
            // endpoint accepts.
            Assert.Equal("$200", Post("Receipt/SaveReceiptFM", Receipt("SAL", 1, 5032, 9, 10000m)).Type);
            var receipt = Assert.Single(List("Receipt/GetReceiptsFM", "SAL", 1, 5032));
            Assert.StartsWith("RCPF/D1001/", receipt.ReceiptNo);
            Assert.Empty(List("Receipt/GetReceipts", "SAL", 1, 5032));

            // Order 5031 is a tractor order, so the machine endpoint refuses it as an invalid sale
            // term.
            Assert.Equal("$400|Invalid Sale Term", Post("Receipt/SaveReceiptFM", Receipt("SAL", 1, 5031, 9, 10000m)).Type);
        }

        [Fact]
        public void SaveReceipt_refuses_a_date_before_the_last_receipt_or_the_invoice_and_wrong_user_module_type_or_jobcard()
        {
            // A receipt dated today sets the floor for later receipts on order 5031.
            Assert.Equal("$200", Post("Receipt/SaveReceipt", Receipt("SAL", 1, 5031, 9, 5000m)).Type);
            string tomorrow = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd 00:00:00");
            // FromDate uses yyyy-MM-dd with a time; starting tomorrow leaves out today's receipt,
            // so the list comes back empty.
            Assert.Equal("$400|No data found", Post("Receipt/GetReceipts", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, Module = "SAL", ReferenceTypeId = 1, ReferenceId = 5031, FromDate = tomorrow }).Type);
            string yesterday = DateTime.Today.AddDays(-1).ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
            Assert.Equal("$400|Receipt Date Cannot be Less Than Previous Receipt Date " + Today,
                Post("Receipt/SaveReceipt", Receipt("SAL", 1, 5031, 9, 5000m, yesterday)).Type);
            string invoiceDate = DateTime.Today.AddDays(-20).ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
            Assert.Equal("$400|Receipt Date Cannot be Less Than Previous Receipt Date " + invoiceDate,
                Post("Receipt/SaveReceipt", Receipt("SAL", 2, 5004, 9, 5000m, DateTime.Today.AddDays(-25).ToString("dd-MM-yyyy", CultureInfo.InvariantCulture))).Type);

            Assert.Equal("$400|Invalid User", Post("Receipt/SaveReceipt", Receipt("SAL", 2, 5004, 9, 5000m, user: 3)).Type);
            Assert.Equal("$400|Invalid Receipt Module", Post("Receipt/SaveReceipt", Receipt("XYZ", 2, 5004, 9, 5000m)).Type);
            // Reference type 3 isn't accepted under the SAL module.
            Assert.Equal("$400|Invalid Reference Type", Post("Receipt/SaveReceipt", Receipt("SAL", 3, 5001, 9, 5000m)).Type);
            // Under SRV with job card 5001, receipt type 9 is refused, while type 5001 is accepted
            // two lines down.
            Assert.Equal("$400|Invalid Receipt Type", Post("Receipt/SaveReceipt", Receipt("SRV", 3, 5001, 9, 5000m, jobcard: 5001)).Type);
            // The job card must match the one on job card invoice 5001; 5002 doesn't.
            Assert.Equal("$400|Invalid Jobcard Invoice", Post("Receipt/SaveReceipt", Receipt("SRV", 3, 5001, 5001, 5000m, jobcard: 5002)).Type);
            Assert.Equal("$200", Post("Receipt/SaveReceipt", Receipt("SRV", 3, 5001, 5001, 5000m, jobcard: 5001)).Type);
            // None of the refused attempts on invoice 5004 left a receipt header behind.
            Assert.Equal(0L, Api.Db("SELECT COUNT(*) FROM rcp_receipt_dncn_hdr WHERE reference_type_id = 2 AND reference_id = @p0", "5004"));
        }

        [Fact]
        public void Receipt_lists_and_PDF_answer_no_data_or_invalid_for_what_is_not_there()
        {
            // Invoice 5003 is valid but has no receipts, which gives "No data found" rather than
            // an invalid reference.
            Assert.Equal("$400|No data found", Post("Receipt/GetReceipts", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, Module = "SAL", ReferenceTypeId = 2, ReferenceId = 5003 }).Type);
            Assert.Equal("$400|Invalid Sale Invoice", Post("Receipt/GetReceipts", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, Module = "SAL", ReferenceTypeId = 2, ReferenceId = 5021 }).Type);
            // A body without Module and with a FromDate in dd-MM-yyyy form is refused as invalid
            // input.
            Assert.Equal("$400|Invalid input", Post("Receipt/GetReceipts", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, ReferenceTypeId = 2, ReferenceId = 5003, FromDate = "13-12-2026" }).Type);
            Assert.Equal("$400|Invalid Receipt", Post("Receipt/GetSaleReceiptPDF", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, ReceiptId = 99999 }).Type);
        }

        [Fact]
        public void SaveReceipt_refuses_a_receipt_for_a_tractor_in_a_sales_return()
        {
            // A return request for the tractor on invoice 5006 blocks any further receipt against
            // that invoice.
            Assert.Equal("$200", Post("SalesReturn/SaveChasisForReturn", Return("ZTR5000006", 3)).Type);
            Assert.Equal("$400|Receipt Cannot be Generated as Tractor is in Sale Return", Post("Receipt/SaveReceipt", Receipt("SAL", 2, 5006, 11, 5000m)).Type);
        }

        [Fact]
        public void SaveChasisForReturn_asks_for_a_return_that_the_list_shows_pending()
        {
            // Type 1 searches sold chassis that can be returned; ZTR5000001 belongs to customer 1.
            var before = Post("SalesReturn/GetChasisForReturn", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, Search_string = "ZTR5000001", Type = 1 });
            var sold = JsonConvert.DeserializeObject<List<SalesReturnResponse>>(before.Text);
            Assert.Equal(1, Assert.Single(sold).customer_id);

            Assert.Equal("$200", Post("SalesReturn/SaveChasisForReturn", Return("ZTR5000001", 1)).Type);
            // A saved return request starts in the PENDING status.
            Assert.Equal("PENDING", Api.Db("SELECT status FROM trn_vehicle_return_customer WHERE chasis_no = @p0", "ZTR5000001"));

            var list = JsonConvert.DeserializeObject<List<SalesReturnResponse>>(Post("SalesReturn/ChasisForReturnList", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1 }).Text);
            var asked = Assert.Single(list, r => r.Chassis_no == "ZTR5000001");
            Assert.Equal("PENDING", asked.current_status);
            Assert.Equal("test return", asked.srv_remarks);
            // Once a return is asked for, the chassis is no longer offered for another return.
            Assert.Equal("$400|No data found", Post("SalesReturn/GetChasisForReturn", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, Search_string = "ZTR5000001", Type = 1 }).Type);
            // A StartDate of tomorrow leaves out today's request, so the list is empty.
            Assert.Equal("$400|No data found", Post("SalesReturn/ChasisForReturnList", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1, StartDate = DateTime.Today.AddDays(1) }).Type);
        }

        [Fact]
        public void ApproveOrReject_by_the_area_manager_returns_the_tractor_to_stock_or_keeps_it_sold()
        {
            Assert.Equal("$200", Post("SalesReturn/SaveChasisForReturn", Return("ZTR5000007", 1)).Type);
            Assert.Equal("$200", Post("SalesReturn/SaveChasisForReturn", Return("ZTR5000009", 3)).Type);
            // Area manager 4 sees both new requests among the pending ones; their ids are needed
            // for the decisions.
            var pending = Api.Read<ApiResponse<List<SalesReturnRequestDto>>>(Api.Post("API/CDMS/SalesReturn/list", new { AreaManagerId = 4, Status = "PENDING" })).Data;
            int approveId = pending.Single(r => r.ChassisNo == "ZTR5000007").VehicleReturnCustomerId;
            int rejectId = pending.Single(r => r.ChassisNo == "ZTR5000009").VehicleReturnCustomerId;

            // The reply's Data holds the outcome text for each decision.
            Func<int, string, int, string> decide = (id, action, user) => Api.Read<ApiResponse<string>>(Api.Post("API/CDMS/SalesReturn/ApproveOrReject",
                new { VehicleReturnCustomerId = id, Action = action, UserId = user, Remark = "checked" })).Data;
            // User 2 isn't the area manager, so the decision is refused before the action is
            // checked.
            Assert.Equal("Not Authorized", decide(approveId, "Approve", 2));
            Assert.Equal("Invalid Action", decide(approveId, "Maybe", 4));
            Assert.Equal("Approved", decide(approveId, "Approve", 4));
            Assert.Equal("Rejected", decide(rejectId, "Reject", 4));
            // A rejected request can't be approved afterwards.
            Assert.Equal("Sales Return already rejected", decide(rejectId, "Approve", 4));

            // Approval puts the chassis back in stock and marks its old invoice returned; the
            // rejected one stays sold.
            Assert.Equal("IN_STOCK", Api.Db("SELECT status FROM trn_chassis WHERE chasis_no = @p0", "ZTR5000007"));
            Assert.Equal("RETURNED", Api.Db("SELECT status FROM trn_sale_invoice WHERE chasis_no = @p0", "ZTR5000007"));
            Assert.Equal("SOLD", Api.Db("SELECT status FROM trn_chassis WHERE chasis_no = @p0", "ZTR5000009"));
            // the returned tractor is sold again: order 5033 takes it, its old order, allotment and challan are cancelled
            Assert.Equal("$200", Post("Sales/SaveAllotmentWithOENew", new { UserId = 2, CompanyId = 1, DealerId = 1, BranchId = 1, SalesOrderId = 5033,
                ChasisNo = "ZTR5000007", EngineNo = "ZTE5000007", Material = "ZT45-2WD-BLU", Colour = "Blue" }).Type);
            // Order 5007 is the old sale of ZTR5000007; it, its allotment and its delivery challan
            // must all be cancelled, joined into one string in that order.
            Assert.Equal("CANCELLED|CANCELLED|CANCELLED", Api.Db("SELECT CONCAT(s.status, '|', a.status, '|', dc.status) FROM sal_sales_order s " +
                "JOIN sal_allotment a ON a.sal_sales_order_id = s.sal_sales_order_id JOIN sal_delivery_challan dc ON dc.sal_allotment_id = a.sal_allotment_id " +
                "WHERE s.sal_sales_order_id = 5007"));
            var approved = Api.Read<ApiResponse<List<SalesReturnRequestDto>>>(Api.Post("API/CDMS/SalesReturn/list", new { AreaManagerId = 4, Status = "APPROVED" })).Data;
            // The approver's remark is kept on the request and shown in the approved list.
            Assert.Equal("checked", approved.Single(r => r.VehicleReturnCustomerId == approveId).Remarks);
        }

        [Fact]
        public void SaveChasisForReturn_refuses_an_unknown_chassis_another_customer_a_future_date_or_one_before_delivery()
        {
            Assert.Equal("$400|Invalid chassis number", Post("SalesReturn/SaveChasisForReturn", Return("NOSUCH", 2)).Type);
            // A tractor chassis sent to the machine return endpoint counts as an unknown chassis.
            Assert.Equal("$400|Invalid chassis number", Post("SalesReturn/SaveFMForReturn", Return("ZTR5000004", 2)).Type);
            // ZTR5000004 belongs to customer 2, so customer 1 is refused.
            Assert.Equal("$400|Invalid customer", Post("SalesReturn/SaveChasisForReturn", Return("ZTR5000004", 1)).Type);
            Assert.Equal("$400|Return Date cannot be greater than Current Date",
                Post("SalesReturn/SaveChasisForReturn", Return("ZTR5000004", 2, DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"))).Type);
            // A date 19 days back falls before the delivery; only the start of the message is
            // fixed, since the rest carries a date.
            Assert.StartsWith("$400|Return Date cannot be less than",
                Post("SalesReturn/SaveChasisForReturn", Return("ZTR5000004", 2, DateTime.Today.AddDays(-19).ToString("yyyy-MM-dd"))).Type);
            // None of the refused requests wrote a return row for ZTR5000004.
            Assert.Equal(0L, Api.Db("SELECT COUNT(*) FROM trn_vehicle_return_customer WHERE chasis_no = @p0", "ZTR5000004"));
        }

        [Fact]
        public void SaveFMForReturn_asks_for_a_machine_return_listed_by_FMForReturnList()
        {
            // Machine ZFM5000013 is on credit-bill invoice 5013 for customer 3.
            Assert.Equal("$200", Post("SalesReturn/SaveFMForReturn", Return("ZFM5000013", 3)).Type);
            var list = JsonConvert.DeserializeObject<List<SalesReturnResponse>>(Post("SalesReturn/FMForReturnList", new { UserId = 2, BranchId = 1, DealerId = 1, CompanyId = 1 }).Text);
            Assert.Equal("Rotavator 6 ft", Assert.Single(list, r => r.Chassis_no == "ZFM5000013").model_name);
        }

        [Fact]
        public void VehicleReturnFromDealer_lists_the_dealers_returns_and_head_office_approves_them()
        {
            // User 4 sees return 5002 among the pending dealer returns with its material and
            // condition, while return 5004 isn't pending.
            var pending = Api.Read<ApiResponse<List<VehicleReturnDTO>>>(Api.Post("API/CDMS/SalesReturn/List/VehicleReturnFromDealer", new { UserId = 4, CompanyId = 1, Status = "PENDING" })).Data;
            Assert.Contains(pending, r => r.VehicleReturnId == 5002 && r.MaterialName == "ZT 55 4WD Blue" && r.Condition == "Defective");
            Assert.DoesNotContain(pending, r => r.VehicleReturnId == 5004);

            Func<int, string, int, ApiResponse<string>> decide = (id, action, user) => Api.Read<ApiResponse<string>>(Api.Post("API/CDMS/SalesReturn/FromDealer/ApproveReject",
                new { VehicleReturnCustomerId = id, Action = action, UserId = user, Remark = "Send to plant" }));
            // User 2 may not decide dealer returns, while user 1 may.
            Assert.Equal("User not authorised", decide(5002, "Approve", 2).Message);
            var done = decide(5002, "Approve", 1);
            Assert.True(done.Status);
            Assert.Equal("Vehicle return approved", done.Message);
            // Once approved, a return can't be rejected.
            Assert.Equal("Vehicle return already approved", decide(5002, "Reject", 1).Message);
            // Approving the dealer's return marks chassis ZTS5000042 as returned.
            Assert.Equal("RETURNED", Api.Db("SELECT status FROM trn_chassis WHERE chasis_no = @p0", "ZTS5000042"));

            var approved = Api.Read<ApiResponse<List<VehicleReturnDTO>>>(Api.Post("API/CDMS/SalesReturn/List/VehicleReturnFromDealer", new { UserId = 2, CompanyId = 1, Status = "APPROVED" })).Data;
            // The approver's remark comes back as the head office remark in the approved list.
            Assert.Equal("Send to plant", Assert.Single(approved, r => r.VehicleReturnId == 5002).RemarkByHO);
        }
    }
}

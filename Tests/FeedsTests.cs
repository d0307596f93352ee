/*
 * Integration tests that call the data-feed and billing endpoints over HTTP and check only the
 * rows of the seeded dealers. Rows and PostXml parse the XML replies, Ours keeps rows whose code
 * starts with "FD14", and Row picks one row by a field value. The expected values depend on
 * today's date through LastMonth, Yesterday and FirstOfMonth, which are computed once when the
 * class is first used. The feedback test also posts records to a separate customer-feedback
 * service named in app settings, runs the bulk upload that stores them, and reads the stored rows
 * back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using MySqlConnector;
using Newtonsoft.Json;
using Xunit;
using Zalbevan.CDMS.BusinessModel.BillingData;

namespace Zalbevan.CDMS.Tests
{
    /// <summary>
    /// Data feeds (customer, delivery, job card, feedback) and billing data. Seed rows of
    /// Database/seed/014_feeds.sql: dealers FD14001 and FD14002 with tractors FDCH140nn billed and delivered
    /// yesterday (14001, 14003), last month (14002, 14007), the month before (14008); 14004 billed yesterday
    /// and returned (approved yesterday); invoice FDINV14009 cancelled; job cards 14001, 14002 closed and
    /// invoiced last month, 14003 only proforma. Assertions look at these dealers' rows only.
    /// </summary>
    public class FeedsTests
    {
        /// <summary>
        /// First day of the previous month. AddMonths(-1) rolls the year back in January, so
        /// January gives the first of December of the year before.
        /// </summary>
        static readonly DateTime LastMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
        /// <summary>
        /// Formatted with the invariant culture so it compares as text with the BillingDate strings
        /// the endpoints return. For example, a today of the 5th gives "04/MM/yyyy".
        /// </summary>
        static readonly string Yesterday = DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        static readonly bool FirstOfMonth = DateTime.Today.Day == 1;   // then yesterday's rows (14001, 14003, 14004) fall in last month

        /// <summary>
        /// Sends a GET to API/CDMS/ plus the path and asserts a 200 status. It then parses the body
        /// as XML and returns every element with the given name at any depth, not only the root's
        /// children.
        /// </summary>
        static List<XElement> Rows(string path, string element = "Row")
        {
            var response = Api.Get("API/CDMS/" + path);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return XDocument.Parse(response.Content.ReadAsStringAsync().Result).Descendants(element).ToList();
        }

        /// <summary>
        /// Does not check the status code. A reply that is not XML makes Parse throw, so the test
        /// fails there.
        /// </summary>
        static XDocument PostXml(string path, object body)
        {
            return XDocument.Parse(Api.Post("API/CDMS/" + path, body).Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// A row without the field reads as an empty string, so it is dropped rather than throwing.
        /// </summary>
        static List<XElement> Ours(IEnumerable<XElement> rows, string field = "DealerCode")
        {
            return rows.Where(r => ((string)r.Element(field) ?? "").StartsWith("FD14")).ToList();
        }

        /// <summary>
        /// Single throws when no row or more than one row matches, so every lookup also asserts
        /// that the value is unique.
        /// </summary>
        static XElement Row(IEnumerable<XElement> rows, string field, string value)
        {
            return rows.Single(r => (string)r.Element(field) == value);
        }

        [Fact]
        public void CustomerAndDeliveryData_ListLastMonthsDeliveredTractors()
        {
            // Customer data lists last month's delivered tractors. Returned 14004 and 14008 from
            // the month before are expected to be absent.
            var customers = Ours(Rows("BigQueryData/CustomerData"));
            // Sorted before comparing so the endpoint's row order does not matter. On the 1st,
            // yesterday's 14001 and 14003 count as last month and join the list.
            Assert.Equal(FirstOfMonth ? new[] { "FDCH14001", "FDCH14002", "FDCH14003", "FDCH14007" } : new[] { "FDCH14002", "FDCH14007" }, customers.Select(r => (string)r.Element("TractorSerialNumber")).OrderBy(c => c));
            var paddy = Row(customers, "TractorSerialNumber", "FDCH14002");
            Assert.Equal("14002", (string)paddy.Element("CustomerId"));
            Assert.Equal("Paddy", (string)paddy.Element("CropName"));
            Assert.Equal("Salwan", (string)paddy.Element("Village"));
            // Compared with the database value rather than a literal. Parsing with the invariant
            // culture reads the decimal point as '.'.
            Assert.Equal(Api.Scalar("SELECT land_size FROM mst_customer WHERE mst_customer_id = 14002"), decimal.Parse((string)paddy.Element("LandSize"), CultureInfo.InvariantCulture));

            // The "LM" feed and the explicit month/year query for last month must agree.
            var deliveries = Ours(Rows("BigQueryData/DeliveryDataLM"));
            var byMonth = Ours(Rows($"BigQueryData/DeliveryData?Month={LastMonth.Month}&Year={LastMonth.Year}"));
            // Rows are compared as serialised XML text, so both order and content must match.
            Assert.Equal(deliveries.Select(r => r.ToString()), byMonth.Select(r => r.ToString()));
            var finance = Row(deliveries, "TractorSerialNumber", "FDCH14002");
            Assert.Equal("Finance", (string)finance.Element("PaymentMode"));
            Assert.Equal("Commercial", (string)finance.Element("CustomerType"));
            Assert.Equal("41-50 HP", (string)finance.Element("HPCategory"));
            Assert.Equal("Sirsa", (string)finance.Element("DealerLocation"));
            Assert.Equal("Cash", (string)Row(deliveries, "TractorSerialNumber", "FDCH14007").Element("PaymentMode"));
            // The "SLM" feed covers the month before last, where only 14008 was delivered.
            Assert.Equal(new[] { "FDCH14008" }, Ours(Rows("BigQueryData/DeliveryDataSLM")).Select(r => (string)r.Element("TractorSerialNumber")));
        }

        [Fact]
        public void MonthOutOfRange_MeansJanuary1900_AndGivesThePlaceholderRow()
        {
            // Month 13 is out of range, so no month matches. The unfiltered reply then holds just
            // one placeholder row.
            var rows = Rows("BigQueryData/CustomerData?Month=13&Year=2026");
            Assert.Single(rows);
            Assert.Equal("0", (string)rows[0].Element("CustomerId"));
            // The placeholder carries CustomerId "0" and the literal text "null" as dealer code.
            Assert.Equal("null", (string)rows[0].Element("DealerCode"));
            // Month 0 with year 1800 gives the same placeholder.
            Assert.Equal("null", (string)Rows("BigQueryData/DeliveryData?Month=0&Year=1800").Single().Element("DealerCode"));
        }

        [Fact]
        public void JobcardData_InvoicedJobCardsClosedLastMonth_PagedWithTotal()
        {
            var all = Rows("BigQueryData/JobcardData");
            // Filtered by chassis prefix instead of Ours because these rows are matched on
            // ChasisNumber. The assertion below also checks the order 14001 then 14002.
            var ours = all.Where(r => ((string)r.Element("ChasisNumber")).StartsWith("FDCH")).Select(r => (string)r.Element("JobcardId")).ToList();
            Assert.Equal(new[] { "14001", "14002" }, ours);   // 14003 has only a proforma, 14004 closed the month before

            // The POST form with a limit of 20000 is expected to return the same set as the GET.
            // TotalRecords, read from the root, must equal the GET's count.
            var page = PostXml("BigQueryData/JobcardData", new { Offset = 0, Limit = 20000, PreviousMonth = 1 });
            int total = (int)page.Root.Element("TotalRecords");
            Assert.Equal(all.Count, total);
            Assert.Equal(all.Count, page.Descendants("JobcardReport").Count());
            // Offset 1 with limit 1 must return the GET list's second row, so both forms sort the
            // same way. The total does not change with paging.
            var second = PostXml("BigQueryData/JobcardData", new { Offset = 1, Limit = 1, PreviousMonth = 1 });
            Assert.Equal((string)all[1].Element("JobcardId"), (string)second.Descendants("JobcardId").Single());
            Assert.Equal(total, (int)second.Root.Element("TotalRecords"));

            // An offset past the end: the placeholder row, and no total (table 1 is read only with rows)
            var past = PostXml("BigQueryData/JobcardData", new { Offset = total, Limit = 10, PreviousMonth = 1 });
            // The offset equals the total, so it is the first index past the last row.
            Assert.Equal("0", (string)past.Descendants("JobcardId").Single());
            Assert.Equal(0, (int)past.Root.Element("TotalRecords"));

            // PreviousMonth 2 reaches the month before last, where job card 14004 was closed.
            var older = PostXml("BigQueryData/JobcardData", new { Offset = 0, Limit = 20000, PreviousMonth = 2 });
            Assert.Contains("14004", older.Descendants("JobcardId").Select(e => (string)e));
        }

        [Fact]
        public void JobcardDataMonthly_CarriesTheInvoice()
        {
            // The monthly form takes an explicit month and year. Here they are last month's, so
            // 14001 and 14002 fall inside.
            var doc = PostXml("BigQueryData/JobcardDataMonthly", new { Offset = 0, Limit = 20000, Month = LastMonth.Month, Year = LastMonth.Year });
            var card = Row(doc.Descendants("JobcardReport"), "JobcardId", "14001");
            // Expected invoice time is the 10th of last month at 17:00, that is LastMonth plus 9
            // days and 17 hours.
            Assert.Equal(LastMonth.AddDays(9).AddHours(17), (DateTime)card.Element("InvoicedDate"));
            Assert.Equal(3000m, (decimal)card.Element("SparesAmount"));
            Assert.Equal(5664m, (decimal)card.Element("TotalInvoicedToCustomer"));
            Assert.Equal(250, (int)card.Element("ServiceHours"));
            // With a limit larger than the data, the total equals the number of rows returned.
            Assert.Equal(doc.Descendants("JobcardReport").Count(), (int)doc.Root.Element("TotalRecords"));
        }

        [Fact]
        public void CustomerProfileFeedback_BulkUploadStoresTheServicesRows()
        {
            // Purchase date is the 20th of last month. 'T' is not a format specifier, so it is
            // copied literally. Later queries find these rows by DAY(latest_buy_date) = 20.
            string buy = LastMonth.AddDays(19).ToString("yyyy-MM-ddT00:00:00");
            // Builds the two uploaded customer records, with the first one's status taken from the
            // argument. The second record has "nan" for phone and e-mail and no probability, and
            // its stored phone is checked below.
            Func<string, object[]> feed = status => new object[]
            {
                new { exe_tenure = "0-1 year", mst_customer_id = 14001, customer_name = "Baldev Feeds", Phone_number = "9814014001", district = "Karnal",
                      tehsil = "Karnal", village = "Gharaunda", state_name = "Haryana", Dealer_AO = "Sirsa Area Office", TM_Name = "Vikram Chauhan",
                      TM_Empno = 2, TM_Email = "tm1@zalbevan.test", dealer_code = "FD14001", dealer_location = "Sirsa", latest_buy_date = buy,
                      feedback_status = status, Zone_name = "North", customer_probability = 0.7 },
                new { exe_tenure = "1-2 years", mst_customer_id = 14003, customer_name = "Ramesh Feeds", Phone_number = "nan", district = "Meerut",
                      tehsil = "Mawana", village = "Kithore", state_name = "Uttar Pradesh", Dealer_AO = "Meerut Area Office", TM_Name = "Vikram Chauhan",
                      TM_Empno = 2, TM_Email = "nan", dealer_code = "FD14002", dealer_location = "Meerut", latest_buy_date = buy,
                      feedback_status = "Satisfied", Zone_name = "Central" }
            };
            // Base address of the feedback service. The bulk upload endpoint later reads the
            // records that are posted to /customers here.
            string service = System.Configuration.ConfigurationManager.AppSettings["CustomerFeedbackAPI"];
            using (var web = new WebClient())
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                // UploadString sends a POST with the JSON array.
                web.UploadString(service + "/customers", JsonConvert.SerializeObject(feed("Call back")));
            }
            // A wrong password makes the upload return "0".
            Assert.Equal("0", Api.Post("API/CDMS/BigQueryData/CustomerProfileFeedbackbulkUpload?UserName=admin&Password=wrong", null).Content.ReadAsStringAsync().Result);
            // The right password in another letter case is also refused, so the password check is
            // case-sensitive.
            Assert.Equal("0", Api.Post("API/CDMS/BigQueryData/CustomerProfileFeedbackbulkUpload?UserName=admin&Password=PASSWORD_PLACEHOLDER", null).Content.ReadAsStringAsync().Result);
            // The user name in another case is accepted. The reply is the number of records taken.
            string taken = Api.Post("API/CDMS/BigQueryData/CustomerProfileFeedbackbulkUpload?UserName=Admin&Password=password_placeholder", null).Content.ReadAsStringAsync().Result;
            // At least the two records just posted. The service may still hold records from
            // earlier runs.
            Assert.True(int.Parse(taken) >= 2);

            var rows = Rows("BigQueryData/CustomerProfileFeedback");
            // Picks the row of customer 14001 for this purchase date. Other purchase dates of the
            // same customer may exist.
            var baldev = rows.Single(r => (string)r.Element("mst_customer_id") == "14001" && ((DateTime)r.Element("latest_buy_date")).Day == 20);
            Assert.Equal("Call back", (string)baldev.Element("feedback_status"));
            // The employee number comes back as text.
            Assert.Equal("2", (string)baldev.Element("TM_Empno"));
            // The "nan" phone number is stored as a NULL, which reads back as DBNull.
            Assert.Equal(DBNull.Value, Api.Scalar("SELECT Phone_number FROM customer_profile_summary WHERE mst_customer_id = 14003 AND DAY(latest_buy_date) = 20"));

            // The same customer and purchase again: updated, not added
            using (var web = new WebClient())
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                // The same two customers and purchase date, now with the status "Satisfied".
                web.UploadString(service + "/customers", JsonConvert.SerializeObject(feed("Satisfied")));
            }
            // The reply is not checked here. Only the stored rows below are.
            Api.Post("API/CDMS/BigQueryData/CustomerProfileFeedbackbulkUpload?UserName=admin&Password=password_placeholder", null);
            // COUNT(*) comes back as a 64-bit value. One row means the upload updates the row for
            // the same customer and purchase date instead of inserting a second one.
            Assert.Equal(1L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM customer_profile_summary WHERE mst_customer_id = 14001 AND DAY(latest_buy_date) = 20")));
            Assert.Equal("Satisfied", Api.Scalar("SELECT feedback_status FROM customer_profile_summary WHERE mst_customer_id = 14001 AND DAY(latest_buy_date) = 20"));
        }

        [Fact]
        public void SVDWise_CountsYesterdaysTractorInvoicesByStateDealerAndVariant()
        {
            // Yesterday's tractor invoices grouped by state, dealer and variant. There is one
            // group for each seeded dealer.
            var rows = Ours(Rows("BillingData/SVDWise"));
            Assert.Equal(2, rows.Count);
            var sirsa = Row(rows, "DealerCode", "FD14001");
            Assert.Equal("ZT45-2WD-RED", (string)sirsa.Element("Variant"));
            Assert.Equal("2", (string)sirsa.Element("BillingCount"));      // the returned invoice was billed; the cancelled one was not
            // The billing date is the dd/MM/yyyy text built in Yesterday.
            Assert.Equal(Yesterday, (string)sirsa.Element("BillingDate"));
            Assert.Equal("Uttar Pradesh", (string)Row(rows, "DealerCode", "FD14002").Element("StateName"));

            // The V2 endpoint returns JSON, which is read into BillingDataModel objects and
            // filtered by dealer code.
            var v2 = Api.Read<List<BillingData.BillingDataModel>>(Api.Get("API/CDMS/BillingData/SVDWise_V2")).Where(b => b.DealerCode.StartsWith("FD14")).ToList();
            // The counts must match item by item, so V2 keeps the XML feed's order.
            Assert.Equal(rows.Select(r => (string)r.Element("BillingCount")), v2.Select(b => b.BillingCount));

            var returns = Ours(Rows("BillingData/SVDWiseSaleReturn"));
            // Drops the row's first child element and joins the rest, checking dealer, variant, a
            // count of 1 and the date in that order.
            Assert.Equal("FD14001|ZT45-2WD-RED|1|" + Yesterday, string.Join("|", returns.Single().Elements().Skip(1).Select(e => (string)e)));
            // Exactly one seeded return appears in the V2 list.
            Assert.Single(Api.Read<List<BillingData.SaleReturnDataModel>>(Api.Get("API/CDMS/BillingData/SVDWiseSaleReturn_V2")), b => b.DealerCode.StartsWith("FD14"));
        }

        [Fact]
        public void DealerBillingData_InvoiceLinesAndReturnsOfYesterday()
        {
            // Yesterday's invoice lines. Returned FDINV14004 is still listed, while the cancelled
            // FDINV14009 is not.
            var lines = Ours(Rows("BillingData/DealerBillingData"));
            Assert.Equal(new[] { "FDINV14001", "FDINV14003", "FDINV14004" }, lines.Select(r => (string)r.Element("InvoiceNumber")).OrderBy(n => n));
            var line = Row(lines, "InvoiceNumber", "FDINV14003");
            Assert.Equal("FDCH14003", (string)line.Element("ChasisNumber"));
            Assert.Equal("ZT 55 4WD Blue", (string)line.Element("Material"));
            Assert.Equal("TR", (string)line.Element("BillingType"));
            // V2 lists the same three seeded invoice lines.
            Assert.Equal(3, Api.Read<List<DealerBillingModel>>(Api.Get("API/CDMS/BillingData/DealerBillingData_V2")).Count(b => b.DealerCode.StartsWith("FD14")));

            // The single seeded return row, document FDSRR14001, is against chassis FDCH14004.
            var ret = Ours(Rows("BillingData/DealerBillingReturnData")).Single();
            Assert.Equal("FDSRR14001", (string)ret.Element("InvoiceNumber"));
            Assert.Equal("FDCH14004", (string)ret.Element("ChasisNumber"));
            Assert.Equal("SR", (string)ret.Element("ReturnType"));
            Assert.Equal("SR", Api.Read<List<DealerBillingModel>>(Api.Get("API/CDMS/BillingData/DealerBillingReturnData_V2")).Single(b => b.DealerCode.StartsWith("FD14")).ReturnType);
        }

        [Fact]
        public void DealerTractorCount_DailyAndMonthly()
        {
            var daily = Ours(Rows("BillingData/DealerTractorCount"));
            // Billing, delivery and inventory counts joined in that order. FD14001 billed two
            // (14001 and the later returned 14004) and delivered one.
            Assert.Equal("2|1|2", string.Join("|", new[] { "BillingCount", "DeliveryCount", "TractorInventory" }.Select(f => (string)Row(daily, "DealerCode", "FD14001").Element(f))));
            Assert.Equal("1|1|1", string.Join("|", new[] { "BillingCount", "DeliveryCount", "TractorInventory" }.Select(f => (string)Row(daily, "DealerCode", "FD14002").Element(f))));
            Assert.Equal("Vikram Chauhan", (string)Row(daily, "DealerCode", "FD14001").Element("TMName"));
            // V2 is checked for FD14002 only. Single asserts that dealer appears once.
            var v2 = Api.Read<List<DealerTractorCountModel>>(Api.Get("API/CDMS/BillingData/DealerTractorCount_V2")).Single(d => d.DealerCode == "FD14002");
            Assert.Equal(1, v2.TractorInventory);

            // Last month: sold then, and held at its close (tractors sold this month were still in stock)
            var monthly = Ours(Rows("BillingData/DealerTractorCountMonthly"));
            var sirsa = Row(monthly, "DealerCode", "FD14001");
            // Sorted as Billing|Delivery|Inventory. On the 1st, yesterday's billings and
            // deliveries fall into last month, which changes all three numbers.
            Assert.Equal(FirstOfMonth ? "3|2|2" : "1|1|3", string.Join("|", new[] { "BillingCount", "DeliveryCount", "TractorInventory" }.Select(f => (string)sirsa.Element(f))));
            // The closing date is the last day of last month, found by adding one month to
            // LastMonth and taking away one day. Only the date part is compared.
            Assert.Equal(LastMonth.AddMonths(1).AddDays(-1), ((DateTime)sirsa.Element("ClosuerDate")).Date);
            // FD14002's closing stock depends on whether yesterday's sale fell inside last month.
            Assert.Equal(FirstOfMonth ? "1" : "2", (string)Row(monthly, "DealerCode", "FD14002").Element("TractorInventory"));
        }
    }
}

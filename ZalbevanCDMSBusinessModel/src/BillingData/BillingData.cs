/*
 * Plain data holders for dealer billing and sale-return figures, nested inside BillingData. Every
 * field is a string, including counts and dates, so parsing and range checks are left to the code
 * that fills or reads them.
 */
namespace Zalbevan.CDMS.BusinessModel.BillingData
{
    public class BillingData
    {
        public class BillingDataModel
        {
            public string StateName { get; set; }
            public string DealerCode { get; set; }
            public string Variant { get; set; }
            public string BillingCount { get; set; }
            public string BillingDate { get; set; }
        }

        public class SaleReturnDataModel {
            public string StateName { get; set; }
            public string DealerCode { get; set; }
            public string Variant { get; set; }
            public string SaleReturnCount { get; set; }
            public string SaleReturnDate { get; set; }
        }
    }
}

/*
 * Gathers customer-consent counts for a date range from one stored procedure that returns four
 * result tables. Table 0 gives consents sent and approved, and table 1 gives delivery and
 * private-bank totals. Table 2 repeats the delivery figures per state, and table 3 gives totals
 * for the financial year.
 */
using System;
using System.Data;
using Zalbevan.CDMS.BusinessModel.CustomerConsent;
using Zalbevan.CDMS.Repository.Contracts.CustomerConsent;

namespace Zalbevan.CDMS.Repository.Implementations.CustomerConsent
{
    public class CustomerConsentRepository: ICustomerConsentRepository
    {
        public CountModel GetCount(GetCountRequest getCountRequest)
        {
            CountModel result = new CountModel();
            try
            {
                DbParam[] parameters = { new DbParam("@from_date", getCountRequest.FromDate, SqlDbType.DateTime),
                                     new DbParam("@to_date", getCountRequest.ToDate, SqlDbType.DateTime)
                                };
                var dataSet = Db.GetDataSet("usp_get_customer_consent_count", parameters);
                // When table 0 has no row, a CountModel with default counts is returned and the
                // other tables are ignored.
                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    DataRow row = dataSet.Tables[0].Rows[0];
                    result.TotalConsentSent = Db.ToInteger(row["total_consent_sent"]);
                    result.ConsentApproved = Db.ToInteger(row["consented"]);

                    // Tables 1 to 3 are indexed without checks. The procedure must therefore
                    // return all four tables, with a row in tables 1 and 3, or an
                    // IndexOutOfRangeException follows.
                    row = dataSet.Tables[1].Rows[0];
                    result.TotalDelivery = Db.ToInteger(row["total_delivery"]);
                    result.DeliveryConsentApproved = Db.ToInteger(row["consent_yes"]);
                    result.PrivateBank = Db.ToInteger(row["private_bank"]);
                    result.PrivateBankConsentApproved = Db.ToInteger(row["consent_yes_with_private_bank"]);

                    // Each state row becomes one DeliveryCount, added in the order the procedure
                    // returns them.
                    foreach (DataRow dataRow in dataSet.Tables[2].Rows)
                    {
                        DeliveryCount deliveryCount = new DeliveryCount();
                        deliveryCount.SerialNumber = Db.ToInteger(dataRow["serial_number"]);
                        deliveryCount.State = Db.ToString(dataRow["state_name"]);
                        deliveryCount.TotalDelivery = Db.ToInteger(dataRow["total_delivery"]);
                        deliveryCount.DeliveryConsentApproved = Db.ToInteger(dataRow["consent_yes"]);
                        deliveryCount.PrivateBank = Db.ToInteger(dataRow["private_bank"]);
                        deliveryCount.PrivateBankConsentApproved = Db.ToInteger(dataRow["consent_yes_with_private_bank"]);
                        result.DeliveryCounts.Add(deliveryCount);
                    }

                    row = dataSet.Tables[3].Rows[0];
                    result.TotalDeliveryFinancialYear = Db.ToInteger(row["total_delivery_financial_year"]);
                    result.PrivateBankConsentApprovedFinancialYear = Db.ToInteger(row["consent_yes_with_private_bank_financial_year"]);
                }
            }
            catch (Exception)
            {
                // The bare throw rethrows with the original stack trace, so errors reach the
                // caller unchanged.
                throw;
            }
            return result;
        }
    }
}

/*
 * Reads billing, dealer billing, billing return, dealer tractor count and sale return rows from
 * stored procedures and maps the first result table of each into a model list. Each method passes
 * an empty DbParam array to Db.GetDataSet and walks Tables[0]. It returns an empty list rather
 * than null when the data set is null, has no tables or has no rows. The class keeps no state, so
 * the methods are independent of each other and of call order.
 */
using Zalbevan.CDMS.BusinessModel.BillingData;
using static Zalbevan.CDMS.BusinessModel.BillingData.BillingData;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.BillingData;
using System;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Repository.Implementations.BillingData
{
    /// <summary>
    /// Each method maps columns by name, so a renamed or missing column in a procedure's result
    /// makes DataRow throw. That exception reaches the caller uncaught.
    /// </summary>
    public class BillingDataRepository : IBillingDataRepository
    {
        /// <summary>
        /// Counts and dates are kept as strings, so NULL becomes "" instead of throwing. If
        /// billing_date arrives as a date value, Convert.ToString formats it with the current
        /// thread culture, so the text can differ between machines.
        /// </summary>
        public List<BillingDataModel> Billingdata()
        {
            List<BillingDataModel> returnStates = new List<BillingDataModel>();
            DbParam[] dbParams = new DbParam[] {
            };
            DataSet dataSet = Db.GetDataSet("usp_get_billing_data_sw_dw_vw", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    returnStates.Add(new BillingDataModel()
                    {
                        StateName = Convert.ToString(row["name"]),
                        DealerCode = Convert.ToString(row["dealer_code"]),
                        Variant = Convert.ToString(row["veh_part_no"]),
                        BillingCount = Convert.ToString(row["billing_count"]),
                        BillingDate = Convert.ToString(row["billing_date"])
                    });
                }
            }

            return returnStates;
        }

        /// <summary>
        /// Quanity and InvoiceDate are stored as text through Convert.ToString, which turns NULLs
        /// into "". ReturnType is not set here, so it keeps the model's default. Only the
        /// return-data method below fills it.
        /// </summary>
        public IList<DealerBillingModel> DealerBillingData()
        {
            List<DealerBillingModel> returnStates = new List<DealerBillingModel>();
            DbParam[] dbParams = new DbParam[]
            {
            };
            DataSet dataSet = Db.GetDataSet("usp_get_dealer_billing_data", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    returnStates.Add(new DealerBillingModel()
                    {
                        DealerCode = Convert.ToString(row["dealer_code"]),
                        Material = Convert.ToString(row["material_name"]),
                        ChasisNumber = Convert.ToString(row["chasis_no"]),
                        InvoiceNumber = Convert.ToString(row["invoice_no"]),
                        InvoiceDate = Convert.ToString(row["invoice_date"]),
                        Quanity = Convert.ToString(row["quantity"]),
                        BillingType = Convert.ToString(row["bill_type"])
                    });
                }
            }

            return returnStates;
        }

        /// <summary>
        /// This uses the same mapping as DealerBillingData plus return_type. A change to the shared
        /// columns should be made in both methods.
        /// </summary>
        public IList<DealerBillingModel> DealerBillingReturnData()
        {
            List<DealerBillingModel> returnStates = new List<DealerBillingModel>();
            DbParam[] dbParams = new DbParam[]
            {
            };
            DataSet dataSet = Db.GetDataSet("usp_get_dealer_billing_return_data", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    returnStates.Add(new DealerBillingModel()
                    {
                        DealerCode = Convert.ToString(row["dealer_code"]),
                        Material = Convert.ToString(row["material_name"]),
                        ChasisNumber = Convert.ToString(row["chasis_no"]),
                        InvoiceNumber = Convert.ToString(row["invoice_no"]),
                        InvoiceDate = Convert.ToString(row["invoice_date"]),
                        Quanity = Convert.ToString(row["quantity"]),
                        BillingType = Convert.ToString(row["bill_type"]),
                        ReturnType = Convert.ToString(row["return_type"])
                    });
                }
            }

            return returnStates;
        }

        /// <summary>
        /// The three counts go through Convert.ToInt32, so a NULL count throws and the whole list
        /// is lost. If a count arrives as a decimal, it is rounded to the nearest even integer; for
        /// example, 2.5 becomes 2.
        /// </summary>
        public IList<DealerTractorCountModel> DealerTractorCountRepository()
        {
            IList<DealerTractorCountModel> returnStates = new List<DealerTractorCountModel>();
            DbParam[] dbParams = new DbParam[]
            {
            };
            DataSet dataSet = Db.GetDataSet("usp_get_dealer_tractor_report", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    returnStates.Add(new DealerTractorCountModel()
                    {
                        DealerCode = Convert.ToString(row["dealer_code"]),
                        StateName = Convert.ToString(row["state"]),
                        TMName = Convert.ToString(row["tm_name"]),
                        BillingCount = Convert.ToInt32(row["billing_count"]),
                        DeliveryCount = Convert.ToInt32(row["delivery_count"]),
                        TractorInventory = Convert.ToInt32(row["tractor_inventory"]),
                    });
                }
            }

            return returnStates;
        }

        /// <summary>
        /// This adds ClosuerDate from closure_date to the counts above. A NULL closure_date makes
        /// Convert.ToDateTime throw.
        /// </summary>
        public IList<DealerTractorCountMonthlyModel> DealerTractorCountMonthly()
        {
            IList<DealerTractorCountMonthlyModel> returnStates = new List<DealerTractorCountMonthlyModel>();
            DbParam[] dbParams = new DbParam[]
            {
            };
            DataSet dataSet = Db.GetDataSet("usp_get_dealer_tractor_report_monthly", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    returnStates.Add(new DealerTractorCountMonthlyModel()
                    {
                        DealerCode = Convert.ToString(row["dealer_code"]),
                        StateName = Convert.ToString(row["state"]),
                        TMName = Convert.ToString(row["tm_name"]),
                        BillingCount = Convert.ToInt32(row["billing_count"]),
                        DeliveryCount = Convert.ToInt32(row["delivery_count"]),
                        TractorInventory = Convert.ToInt32(row["tractor_inventory"]),
                        ClosuerDate = Convert.ToDateTime(row["closure_date"])
                    });
                }
            }

            return returnStates;
        }

        /// <summary>
        /// As in Billingdata, the count and the date are kept as strings. Here model_code, not
        /// veh_part_no, fills Variant.
        /// </summary>
        public List<SaleReturnDataModel> SaleReturnData()
        {
            List<SaleReturnDataModel> returnStates = new List<SaleReturnDataModel>();
            DbParam[] dbParams = new DbParam[] {
            };
            DataSet dataSet = Db.GetDataSet("usp_get_sale_return_data", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    returnStates.Add(new SaleReturnDataModel()
                    {
                        StateName = Convert.ToString(row["name"]),
                        DealerCode = Convert.ToString(row["dealer_code"]),
                        Variant = Convert.ToString(row["model_code"]),
                        SaleReturnCount = Convert.ToString(row["sale_return_count"]),
                        SaleReturnDate = Convert.ToString(row["sale_return_date"])
                    });
                }
            }

            return returnStates;
        }
    }
}

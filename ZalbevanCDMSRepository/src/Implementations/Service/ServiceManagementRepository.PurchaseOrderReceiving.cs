/*
 * Reads purchase-order receiving data and related service data through stored procedures and maps
 * the returned DataSet rows onto business models. GetPODetailsByDocNo builds a three-level tree:
 * PO headers first, then dispatches attached by POId, then chassis attached by DispatchId, so it
 * relies on the procedure returning its tables in that order. The other methods list in-transit
 * document numbers for a dealer, find chassis eligible for a job card, and trigger a dispatch
 * receiving-status update. Error handling differs: the first two methods catch exceptions and
 * return null, while the last two let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using Newtonsoft.Json;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Repository.Contracts.Service;
using log4net;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository:IServiceManagementRepository
    {
        /// <summary>
        /// A single static logger for the whole partial class; within these members only
        /// GetPODetailsByDocNo writes to it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region PO Receiving For Dispatch

        /// <summary>
        /// Returns null when the procedure yields fewer than three tables, when the header table is
        /// empty, or when any step throws. Otherwise it returns one entry per header row, with
        /// dispatches and chassis nested beneath it.
        /// </summary>
        public List<M_PurchaseOrderRecieving> GetPODetailsByDocNo(string docNo)
        {
            List<M_PurchaseOrderRecieving> result = null;

            try
            {
                var parms = new DbParam[]
                {
                    new DbParam("@DocNo", docNo, SqlDbType.NVarChar),
                };

                var ds = Db.GetDataSet("usp_GetPODetailsByDocNoEXPERIMENT", parms);

                // With only two tables nothing is built, even if headers exist, because all three
                // tables are indexed below.
                if (ds != null && ds.Tables.Count >= 3)
                {
                    // Table 0 - PO Headers
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        result = new List<M_PurchaseOrderRecieving>();
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            var po = new M_PurchaseOrderRecieving
                            {
                                POId = Db.ToInteger(dr["POId"]),
                                PONumber = Db.ToString(dr["PONumber"]),
                                OrderStatus = Db.ToString(dr["OrderStatus"]),
                                Amount = Db.ToDecimal(dr["Amount"]),
                                TaxAmount = Db.ToDecimal(dr["TaxAmount"]),
                                TaxPercentage = Db.ToDecimal(dr["TaxPercentage"]),
                                Dispatches = new List<Dispatch>(),
                            };
                            result.Add(po);
                        }
                    }

                    // Table 1 - Dispatches
                    if (ds.Tables[1].Rows.Count > 0 && result != null)
                    {
                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {
                            var dispatch = new Dispatch
                            {
                                POId = Db.ToInteger(dr["POId"]),
                                DispatchId = Db.ToInteger(dr["DispatchId"]),
                                DispatchDate = Db.ToString(dr["DispatchDate"]),
                                DispatchStatus = Db.ToString(dr["DispatchStatus"]),
                                Transporter = Db.ToString(dr["Transporter"]),
                                ReceivingStatus = Db.ToString(dr["ReceivingStatus"]),
                                ChassisList = new List<Chassis>(),
                            };

                            // This is a linear search for each dispatch row. A dispatch whose POId
                            // matches no header is dropped silently, and if two headers share a
                            // POId only the first one receives the dispatch.
                            var po = result.FirstOrDefault(p => p.POId == dispatch.POId);
                            po?.Dispatches.Add(dispatch);
                        }
                    }

                    // Table 2 - Chassis List (including Variant)
                    if (ds.Tables[2].Rows.Count > 0 && result != null)
                    {
                        foreach (DataRow dr in ds.Tables[2].Rows)
                        {
                            // Variant is filled from the MaterialType column, not from a column of
                            // the same name.
                            var chassis = new Chassis
                            {
                                DispatchId = Db.ToInteger(dr["DispatchId"]),
                                ChassisNumber = Db.ToString(dr["ChassisNumber"]),
                                EngineNumber = Db.ToString(dr["EngineNumber"]),
                                Colour = Db.ToString(dr["Colour"]),
                                Variant = Db.ToString(dr["MaterialType"]),
                            };

                            // Flattens every dispatch under every PO for each chassis row. A
                            // chassis with no matching DispatchId is dropped, and if a DispatchId
                            // occurs under two POs the first match wins.
                            var dispatch = result.SelectMany(p => p.Dispatches).FirstOrDefault(d => d.DispatchId == chassis.DispatchId);
                            dispatch?.ChassisList.Add(chassis);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("GetPODetailsByDocNo failed for DocNo " + docNo, ex);
                // Anything already built is discarded, so a failure part-way through returns null
                // rather than a partial tree.
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Returns null both when the dealer has no rows and when the call throws, because the
        /// exception is caught and discarded without logging. Callers cannot tell these two cases
        /// apart.
        /// </summary>
        public List<string> GetPurchaseOrderInTransit(int dealerId)
        {
            List<string> result = null;

            try
            {
                var parms = new DbParam[]
                {
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                };

                var ds = Db.GetDataSet("usp_get_purchase_order_intransit", parms);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    result = new List<string>();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        result.Add(Db.ToString(dr["doc_no"]));
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }
        /// <summary>
        /// There is no try block, so database errors propagate. A null request throws while the
        /// parameters are being built.
        /// </summary>
        public List<M_EligibleChassisResponse> GetEligibleChassisForJobcard(M_EligibleChassisRequest request)
        {
            List<M_EligibleChassisResponse> response = null;

            // ActiveJob falls back to "Y" when null. A null or empty customer name or chassis
            // number is sent as DBNull rather than as an empty string.
            var parms = new DbParam[]
            {
                new DbParam("@user_id",      request.UserId,      SqlDbType.Int),
                new DbParam("@branch_id",    request.BranchId,    SqlDbType.Int),
                new DbParam("@dealer_id",    request.DealerId,    SqlDbType.Int),
                new DbParam("@company_id",   request.CompanyId,   SqlDbType.Int),
                new DbParam("@active_job",   request.ActiveJob ?? "Y", SqlDbType.VarChar),
                new DbParam("@customer_name", (object)(!string.IsNullOrEmpty(request.CustomerName) ? request.CustomerName : (object)DBNull.Value), SqlDbType.VarChar),
                new DbParam("@chasis_no",    (object)(!string.IsNullOrEmpty(request.ChasisNo) ? request.ChasisNo : (object)DBNull.Value), SqlDbType.VarChar),
            };

            var ds = Db.GetDataSet("usp_api_service_get_eligible_chassis_for_jobcard", parms);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                response = new List<M_EligibleChassisResponse>();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    var item = new M_EligibleChassisResponse
                    {
                        ChasisNo = Db.ToString(dr["chasis_no"]),
                        MaterialCode = Db.ToString(dr["material_code"]),
                        DealerCode = Db.ToString(dr["dealer_code"]),
                        BillingDate = Db.ToString(dr["billing_date"]),
                        CustomerName = Db.ToString(dr["customer_name"]),
                        Result = Db.ToInteger(dr["result"]),
                    };
                    response.Add(item);
                }
            }

            // Unlike the methods above, this never returns null: no rows gives an empty list.
            return response ?? new List<M_EligibleChassisResponse>();
        }

        /// <summary>
        /// Runs the update procedure for its side effect only and ignores the returned DataSet.
        /// Exceptions are not caught here.
        /// </summary>
        public void UpdateDispatchStatus(int trn_dispatch_id)
        {
            var parms = new DbParam[]
                {
                    new DbParam("@trn_dispatch_id", trn_dispatch_id, SqlDbType.Int)
                };
            Db.GetDataSet("usp_Update_Dispatch_Receiving_Status", parms);
        }



        #endregion
    }
}

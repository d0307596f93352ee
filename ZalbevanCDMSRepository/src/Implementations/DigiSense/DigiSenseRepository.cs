/*
 * Sends a token to the database and reads back the stored token and the database clock, each
 * through one stored procedure call. Every method looks only at the first row of the first table
 * in the returned DataSet. When that table is missing or empty, AddToken gives 0, GetToken gives
 * an empty model and GetUTCTime keeps the local UTC clock.
 */
using Zalbevan.CDMS.BusinessModel.DigiSense;
using Zalbevan.CDMS.Repository.Contracts.DigiSense;
using System;
using System.Data;

namespace Zalbevan.CDMS.Repository.Implementations.DigiSense
{
    public class DigiSenseRepository : IDigiSenseRepository
    {
        public int AddToken(AddToken obj)
        {
            int result = 0;
            DbParam[] param = {
                               new DbParam("@Token",obj.Token,SqlDbType.NVarChar)
                            };

            DataSet ds = Db.GetDataSet("usp_digisense_add_token", param);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {


                // The result comes from the first column of the first row, whatever that column is
                // named; any further rows or tables are ignored.
                result = Db.ToInteger(ds.Tables[0].Rows[0][0]);
            }

            return result;
        }

        public AddToken GetToken()
        {
            // The model is created before the query, so callers get a non-null object even when no
            // token row comes back.
            AddToken model = new AddToken();
           
            DbParam[] param = {
                            };

            DataSet ds = Db.GetDataSet("usp_digisense_get_token", param);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {

                model.Token = Convert.ToString(ds.Tables[0].Rows[0]["Token"]);
                model.c_time = Db.ToDateTime(ds.Tables[0].Rows[0]["c_time"]);
                model.e_time = Db.ToDateTime(ds.Tables[0].Rows[0]["e_time"]);
            }

            return model;
        }

        public DateTime? GetUTCTime()
        {
            // DateTime.UtcNow is read first, so the machine's clock is the fallback when the
            // procedure returns no row.
            DateTime? dt = DateTime.UtcNow;

            DbParam[] param = {
                            };

            DataSet ds = Db.GetDataSet("usp_digisense_get_utc_time", param);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {

                dt = Convert.ToDateTime(ds.Tables[0].Rows[0]["curr_time"]);
            }

            return dt;
        }
    }
}

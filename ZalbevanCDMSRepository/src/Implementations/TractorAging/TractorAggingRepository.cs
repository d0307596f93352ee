/*
 * Turns a batch of tractor movement rows into a typed DataTable, can log part of it as XML, and
 * sends it in bulk to a stored procedure that inserts or updates aging records. The other methods
 * are thin stored procedure calls: one reads pending aging responses, one marks a record by id and
 * one reads the last movement date. All database access goes through the shared Db helper. The
 * insert and status calls catch failures from their procedure calls, log them and return null or
 * -99.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.TractorAging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Zalbevan.CDMS.Repository.Implementations.TractorAging
{
    public class TractorAggingRepository : ITractroAgingRepository
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public DataSet InsertTractorAging(MT_PRIVINOR_Tractor_Aging_Rcv1 mT_PRIVINOR_Tractor_Aging_Rcv)
        {
            // Column order and types must match the positional values added in the loop below.
            // DATE and TIME are both DateTime columns.
            var dataTable = new DataTable();
            dataTable.Columns.AddRange(new DataColumn[] {
                        new DataColumn("Serial_Number", typeof(string)),
                        new DataColumn("Material", typeof(string)),
                        new DataColumn("DATE", typeof(DateTime)),
                        new DataColumn("TIME", typeof(DateTime)),
                        new DataColumn("MatDoc", typeof(long)),
                        new DataColumn("MvT_Typ", typeof(long)),
                        new DataColumn("REMARK", typeof(string)),
                        new DataColumn("PLANT", typeof(string)),
                        new DataColumn("SLOC", typeof(string)),
                        new DataColumn("Dealer_Code", typeof(string))
                        
                });



            // Parsing happens outside the try block, so a DATE not in yyyy-MM-dd, a TIME not in
            // HH:mm:ss or a null Dealer_Code throws to the caller before anything is sent. TIME
            // has no date part, so ParseExact fills in the current date: 14:30:00 becomes today at
            // 14:30.
            foreach (var line in mT_PRIVINOR_Tractor_Aging_Rcv.data.rows)
            {
                dataTable.Rows.Add(line.Serial_Number,
                    line.Material,
                    DateTime.ParseExact(line.DATE, "yyyy-MM-dd", null),
                    DateTime.ParseExact(line.TIME, "HH:mm:ss", null),
                    line.MatDoc,
                    line.MvT_Typ,
                    line.REMARK,
                    line.PLANT,
                    line.SLOC,
                   line.Dealer_Code.Trim());

            }
            // This runs only when the configured flag is exactly "1". The logged XML holds only
            // serial, material, date, movement document, movement type and plant, with each value
            // written as its default text.
            if (Common.Common.IsAgingLog == "1")
            {
                StringBuilder xmlBuilder = new StringBuilder();
                xmlBuilder.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                xmlBuilder.AppendLine("<AgingInsert>");
                foreach (DataRow row in dataTable.Rows)
                {
                    xmlBuilder.Append("<Row>");
                    xmlBuilder.Append($"<Serial_Number>{row["Serial_Number"]}</Serial_Number>");
                    xmlBuilder.Append($"<Material>{row["Material"]}</Material>");
                    xmlBuilder.Append($"<DATE>{row["DATE"]}</DATE>");
                    xmlBuilder.Append($"<MatDoc>{row["MatDoc"]}</MatDoc>");
                    xmlBuilder.Append($"<MvT_Typ>{row["MvT_Typ"]}</MvT_Typ>");
                    xmlBuilder.Append($"<PLANT>{row["PLANT"]}</PLANT>");
                    xmlBuilder.Append("</Row>");
                }
                xmlBuilder.AppendLine("</AgingInsert>");
                string xmlString = xmlBuilder.ToString();
                log.Info("Aging Insert Log ==>" + xmlString);

            }


            try
            {
                log.Info("usp_insert_update_tractor_aging==>start");
                // Reading the revert value is inside the try, so a result with no first table or
                // row also lands in the catch, and the method returns null even if the procedure
                // ran.
                var ds = Db.GetDataSetBulk("usp_insert_update_tractor_aging", dataTable, "udtt_tractro_location_track", Common.Common.CmdTimeout);
                log.Info("usp_insert_update_tractor_aging ==>" + ds.Tables[0].Rows[0]["revert"].ToString());
                return ds;
            }
            catch (Exception ex)
            {
                log.Error("usp_insert_update_tractor_aging error=>", ex);
                return null;
            }

        }

        public DataSet GetTractroAgingResponse()
        {
            return Db.GetDataSet("usp_get_tractro_aging_responce", null);
        }

        public int UpdateStatusFlag(int id, string status)
        {
            // Only the id is sent. The returned revert column is parsed as an int, and any failure
            // in the call or the parse is logged and becomes -99.
            DbParam[] pars =
            {
                new DbParam("@id", id, SqlDbType.Int)
            };
            try
            {
                return int.Parse(Db.GetDataSet("usp_get_tractro_aging_sent_to_sp", pars).Tables[0].Rows[0]["revert"].ToString());
            }
            catch (Exception ex) { log.Error("usp_get_tractro_aging_sent_to_sp ==>", ex); return -99; }

        }

        public DataSet GetTractroLastMvtDate()
        {
            return Db.GetDataSet("usp_Get_Last_Movment_Date_Tractor_Aging", null);
        }
    }
}

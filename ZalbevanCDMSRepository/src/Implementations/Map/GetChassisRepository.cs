/*
 * Looks up chassis numbers by model, chassis, mobile and an optional date through one stored
 * procedure, for a given user id.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Map;
using Zalbevan.CDMS.Repository.Contracts.Map;

namespace Zalbevan.CDMS.Repository.Implementations.Map
{
    public class GetChassisRepository : IGetChassisRepository
    {
        /// <summary>
        /// The date defaults to null and the user id defaults to 19 when the caller leaves them
        /// out; both are sent to the procedure as given.
        /// </summary>
        public List<GetChassisnoModel> GetChassisno(string Model,string Chassis,string Mobile,string date = null, int userid = 19)
        {


            DbParam[] param = {

                                new DbParam("@user_id",userid,System.Data.SqlDbType.BigInt),
                                new DbParam("@Model",Model,System.Data.SqlDbType.VarChar),
                                new DbParam("@Chassis",Chassis,System.Data.SqlDbType.VarChar),
                                new DbParam("@Mobile",Mobile,System.Data.SqlDbType.VarChar),
                                new DbParam("@Date",date,System.Data.SqlDbType.VarChar)

                                
                             
                            };
            System.Data.DataTable dt = Db.GetDataTable("usb_map_GetChassisNo", param);
            // The list stays null unless rows come back, so callers must handle null as well as a
            // populated list; an empty list is never returned.
            List<GetChassisnoModel> tractors = null;
            if (dt != null && dt.Rows.Count > 0)
            {





                tractors = new List<GetChassisnoModel>();
                foreach (System.Data.DataRow row in dt.Rows)
                {

                    GetChassisnoModel tractor = new GetChassisnoModel();
                    // Only the Chassisno column is read from each row; any other columns are
                    // ignored.
                    tractor.Chassisno = Db.ToString(row["Chassisno"]);

                    tractors.Add(tractor);
                }


            }







            return tractors;


        }

    }
}

/*
 * Passes uploaded spreadsheet content, already held as XML, to stored procedures that load
 * billing, retail and tractor target data. A numeric ID picks which procedure runs. The DataSets
 * returned are never read, so callers get no result and learn of failures only through exceptions
 * from Db.GetDataSet.
 */
using System;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Master;

namespace Zalbevan.CDMS.Repository.Implementations.Master
{
    public class TargetRepository : ITargetRepository
    {
        #region Save File Services 
        /// <summary>
        /// An ID of 1 runs the billing upload, and every other value, including 0 and negatives,
        /// runs the retail upload.
        /// </summary>
        public void SaveExcelData_Service(string FileContent, int ID)
        {
            DbParam[] param = {
                                new DbParam("@xmolObj",FileContent,System.Data.SqlDbType.Xml)
                             
                            };
            if (ID == 1)
            {
                System.Data.DataSet ds = Db.GetDataSet("usp_Billing_xl_upload", param, Common.Common.CmdTimeout);
            }
            else
            {
                System.Data.DataSet ds = Db.GetDataSet("usp_Retail_xl_upload", param, Common.Common.CmdTimeout);
            }
        }

        #region Save File Sales 
        /// <summary>
        /// Same routing as SaveExcelData_Service, sending the XML to the Sales variants of the
        /// billing and retail procedures.
        /// </summary>
        public void SaveExcelData_Sales(string FileContent, int ID)
        {
            DbParam[] param = {
                                new DbParam("@xmolObj",FileContent,System.Data.SqlDbType.Xml)
                             
                            };
            if (ID == 1)
            {
                System.Data.DataSet ds = Db.GetDataSet("usp_Billing_xl_upload_Sales", param, Common.Common.CmdTimeout);
            }
            else
            {
                System.Data.DataSet ds = Db.GetDataSet("usp_Retail_xl_upload_Sales", param, Common.Common.CmdTimeout);
            }
        }

        /// <summary>
        /// The obj text is split on '-': the part before the first hyphen is the month and the part
        /// after it is the year. For example "A-B" gives month "A" and year "B". Text with no
        /// hyphen throws when index 1 is read. Null or empty text leaves both values empty.
        /// </summary>
        public void SaveExcelData_BIC(string FileContent, int ID, string obj)
        {
            // The current user id is read from the session and sent as a VarChar parameter.
            int userId = Zalbevan.CDMS.Common.Common.Session_UserId();
            string month = "";
            string year = "";
            if (obj != null && obj != "")
            {
                month = obj.Split('-')[0];
                year = obj.Split('-')[1];
            }
            DbParam[] param = {
                                new DbParam("@xmolObj",FileContent,System.Data.SqlDbType.Xml),
                                    new DbParam("@month",month,System.Data.SqlDbType.VarChar),
                                        new DbParam("@year",year,System.Data.SqlDbType.VarChar),
                                            new DbParam("@currentuser",userId,System.Data.SqlDbType.VarChar)
                            };
            // Only an ID of 3 runs the tractor target upload; any other ID does nothing, and no
            // error is raised.
            if (ID == 3)
            {
                System.Data.DataSet ds = Db.GetDataSet("usp_Tractor_target_upload_xl", param, Common.Common.CmdTimeout);
            }
        }
        #endregion



        #endregion
    }
}

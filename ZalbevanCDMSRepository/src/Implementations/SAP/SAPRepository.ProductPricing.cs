/*
 * Batch jobs that each call one stored procedure through Db.GetDataSet and map the returned
 * DataTable rows by column name. The SMS job reads three result tables from a single procedure
 * call: two lists of customers with a service due and one list with a missed service. For each
 * customer it fills an SMS template and passes it to SMSUtility.SendSMS_DLT. The claims job
 * e-mails the rows its procedure returns. The product-pricing pair reads material and region rows
 * for sending, and writes an array of material, region and value rows back in one table-valued
 * parameter.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.SAP;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Zalbevan.CDMS.Repository.Implementations.SAP
{
    /// <summary>
    /// SAP Repository
    /// </summary>
    public partial class SAPRepository : ISAPRepository
    {
        /// <summary>
        /// The logger is named after the declaring type. Because the field is static, every part of
        /// this partial class shares it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Send SMS to Due Service Customer 
        /// </summary>
        /// <returns></returns>
        public string SendSMStoDueServiceCustomer()
        {
            try
            {
                List<SAP_DueService> model_due_service = null;
                // One call returns all three customer lists. Table 0 and table 1 hold due-service
                // rows and table 2 holds missed-service rows, and each table is handled in its own
                // block below.
                var result = Db.GetDataSet("usp_Services_Due_report_New2", null, Common.Common.WebServiceTimeout);
                // When table 0 has no rows, this block is skipped and processing moves on to table
                // 1.
                if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
                {
                    model_due_service = new List<SAP_DueService>();
                    foreach (DataRow row in result.Tables[0].Rows) //from datarow object list to collection
                    {
                        SAP_DueService model = new SAP_DueService();
                        model.adm_dealer_id = Db.ToInteger(row["adm_dealer_id"]);
                        model.cust_id = Db.ToInteger(row["cust_id"]);
                        model.customer_name = Db.ToString(row["firstname"]);
                        model.mob_number = Db.ToString(row["mob_number"]);
                        model.srv_jobcard_id = Db.ToInteger(row["srv_jobcard_id"]);
                        // Convert.ToDateTime parses the stored value with the current culture, and
                        // the value is then re-rendered as a two-digit day, two-digit month and
                        // four-digit year. A value that cannot be parsed throws, which ends the
                        // whole run in the catch below.
                        model.service_due_date = Convert.ToDateTime(Db.ToString(row["service_due_date"])).ToString("dd/MM/yyyy");
                        model.model_code = Db.ToString(row["model_code"]);
                        model.chasis_no = Db.ToString(row["chasis_no"]);
                        model.state_id = Db.ToInteger(row["state_id"]);
                        model.state_name = Db.ToString(row["name"]);
                        model.language = Db.ToString(row["language"]);
                        model.modelname = Db.ToString(row["modelname"]);
                        model_due_service.Add(model);

                    }

                    // Called once per block, before any SMS in that block is sent.
                    GetSMSConfiguration();
                    if (model_due_service != null)
                    {
                        foreach (var item in model_due_service)
                        {
                            // The template list is read again for every customer. Each customer
                            // therefore gets fresh template objects, so the in-place Replace
                            // further down never carries another customer's model, chassis or date
                            // into this message.
                            var resultSMS = Db.GetDataSet("usp_fetch_sms_text", null, Common.Common.WebServiceTimeout);
                            if (resultSMS != null && resultSMS.Tables.Count > 0 && resultSMS.Tables[0].Rows.Count > 0)
                            {
                                List<SMS_Text_Entity> lstText = new List<SMS_Text_Entity>();
                                foreach (DataRow row in resultSMS.Tables[0].Rows) //from datarow object list to collection
                                {
                                    SMS_Text_Entity obj = new SMS_Text_Entity();
                                    obj.SMS_Template_Id = Db.ToString(row["template_id"]);
                                    obj.SMS_Template_Name = Db.ToString(row["template_name"]);
                                    obj.SMS_Text = Db.ToString(row["sms_text"]);
                                    lstText.Add(obj);
                                }
                                // ToList copies the list, but the template objects inside it are
                                // the same ones that were just built.
                                var SMSText = lstText.ToList();
                                //Due Service Followup SMS in the customer's language
                                var smsTemplate = SMSText.Where(x => x.SMS_Template_Name.Contains("Due Service Followup SMS " + item.language)).FirstOrDefault();
                                // smsTemplate is the first template, in row order, whose name
                                // contains the phrase followed by the customer's language. For
                                // example, language "Marathi" matches a name containing "Due
                                // Service Followup SMS Marathi".
                                if (smsTemplate != null)
                                {
                                    if (smsTemplate.SMS_Text != null)
                                    {
                                        // Replace is a literal substitution of every occurrence.
                                        // {0} becomes the model name, {1} the chassis number and
                                        // {2} the due date formatted above. The template id is
                                        // sent with the text.
                                        smsTemplate.SMS_Text = smsTemplate.SMS_Text.Replace("{0}", item.modelname).Replace("{1}", item.chasis_no).Replace("{2}", item.service_due_date);
                                        SMSUtility.SendSMS_DLT(item.mob_number, smsTemplate.SMS_Text, smsTemplate.SMS_Template_Id);
                                    }
                                }
                                else
                                {
                                    // This branch is reached only when no template matches the
                                    // customer's language. If the English template is also absent
                                    // or has no text, this customer gets no SMS and the loop goes
                                    // on.
                                    var englishSmsTemplate = SMSText.Where(x => x.SMS_Template_Name.Contains("Due Service Followup SMS English")).FirstOrDefault();
                                    if (englishSmsTemplate != null && englishSmsTemplate.SMS_Text != null)
                                    {
                                        englishSmsTemplate.SMS_Text = englishSmsTemplate.SMS_Text.Replace("{0}", item.modelname).Replace("{1}", item.chasis_no).Replace("{2}", item.service_due_date);
                                        SMSUtility.SendSMS_DLT(item.mob_number, englishSmsTemplate.SMS_Text, englishSmsTemplate.SMS_Template_Id);
                                    }
                                }
                            }
                        }
                    }
                }
                //Same SMS Integration for other Service Due records
                if (result != null && result.Tables.Count > 0 && result.Tables[1].Rows.Count > 0)
                {
                    // Table 1 is mapped and sent exactly like table 0, with the same date
                    // formatting, the same "Due Service Followup SMS" templates and the same
                    // English fallback.
                    model_due_service = new List<SAP_DueService>();
                    foreach (DataRow row in result.Tables[1].Rows) //from datarow object list to collection
                    {
                        SAP_DueService model = new SAP_DueService();
                        model.adm_dealer_id = Db.ToInteger(row["adm_dealer_id"]);
                        model.cust_id = Db.ToInteger(row["cust_id"]);
                        model.customer_name = Db.ToString(row["firstname"]);
                        model.mob_number = Db.ToString(row["mob_number"]);
                        model.srv_jobcard_id = Db.ToInteger(row["srv_jobcard_id"]);
                        model.service_due_date = Convert.ToDateTime(Db.ToString(row["service_due_date"])).ToString("dd/MM/yyyy");
                        model.model_code = Db.ToString(row["model_code"]);
                        model.chasis_no = Db.ToString(row["chasis_no"]);
                        model.state_id = Db.ToInteger(row["state_id"]);
                        model.state_name = Db.ToString(row["name"]);
                        model.language = Db.ToString(row["language"]);
                        model.modelname = Db.ToString(row["modelname"]);
                        model_due_service.Add(model);

                    }

                    // Called again for this block, before its first send.
                    GetSMSConfiguration();
                    if (model_due_service != null)
                    {
                        foreach (var item in model_due_service)
                        {
                            var resultSMS = Db.GetDataSet("usp_fetch_sms_text", null, Common.Common.WebServiceTimeout);
                            if (resultSMS != null && resultSMS.Tables.Count > 0 && resultSMS.Tables[0].Rows.Count > 0)
                            {
                                List<SMS_Text_Entity> lstText = new List<SMS_Text_Entity>();
                                foreach (DataRow row in resultSMS.Tables[0].Rows) //from datarow object list to collection
                                {
                                    SMS_Text_Entity obj = new SMS_Text_Entity();
                                    obj.SMS_Template_Id = Db.ToString(row["template_id"]);
                                    obj.SMS_Template_Name = Db.ToString(row["template_name"]);
                                    obj.SMS_Text = Db.ToString(row["sms_text"]);
                                    lstText.Add(obj);
                                }
                                var SMSText = lstText.ToList();
                                //Due Service Followup SMS in the customer's language
                                var smsTemplate = SMSText.Where(x => x.SMS_Template_Name.Contains("Due Service Followup SMS " + item.language)).FirstOrDefault();
                                if (smsTemplate != null)
                                {
                                    if (smsTemplate.SMS_Text != null)
                                    {
                                        smsTemplate.SMS_Text = smsTemplate.SMS_Text.Replace("{0}", item.modelname).Replace("{1}", item.chasis_no).Replace("{2}", item.service_due_date);
                                        SMSUtility.SendSMS_DLT(item.mob_number, smsTemplate.SMS_Text,smsTemplate.SMS_Template_Id);
                                    }
                                }
                                else
                                {
                                    var englishSmsTemplate = SMSText.Where(x => x.SMS_Template_Name.Contains("Due Service Followup SMS English")).FirstOrDefault();
                                    if (englishSmsTemplate != null && englishSmsTemplate.SMS_Text != null)
                                    {
                                        englishSmsTemplate.SMS_Text = englishSmsTemplate.SMS_Text.Replace("{0}", item.modelname).Replace("{1}", item.chasis_no).Replace("{2}", item.service_due_date);
                                        SMSUtility.SendSMS_DLT(item.mob_number, englishSmsTemplate.SMS_Text, englishSmsTemplate.SMS_Template_Id);
                                    }
                                }
                            }
                        }
                    }
                }
                //SMS programme missed Service
                if (result != null && result.Tables.Count > 0 && result.Tables[2].Rows.Count > 0)
                {
                    // Table 2 holds missed-service rows. Unlike the two blocks above,
                    // service_due_date is kept as the stored string and is not reformatted.
                    model_due_service = new List<SAP_DueService>();
                    foreach (DataRow row in result.Tables[2].Rows) //from datarow object list to collection
                    {
                        SAP_DueService model = new SAP_DueService();
                        model.adm_dealer_id = Db.ToInteger(row["adm_dealer_id"]);
                        model.cust_id = Db.ToInteger(row["cust_id"]);
                        model.customer_name = Db.ToString(row["firstname"]);
                        model.mob_number = Db.ToString(row["mob_number"]);
                        model.srv_jobcard_id = Db.ToInteger(row["srv_jobcard_id"]);
                        model.service_due_date = Db.ToString(row["service_due_date"]);
                        model.model_code = Db.ToString(row["model_code"]);
                        model.chasis_no = Db.ToString(row["chasis_no"]);
                        model.state_id = Db.ToInteger(row["state_id"]);
                        model.state_name = Db.ToString(row["name"]);
                        model.language = Db.ToString(row["language"]);
                        model.modelname = Db.ToString(row["modelname"]);
                        model_due_service.Add(model);

                    }

                    // Called once more, before the missed-service sends.
                    GetSMSConfiguration();
                    if (model_due_service != null)
                    {
                        foreach (var item in model_due_service)
                        {
                            var resultSMS = Db.GetDataSet("usp_fetch_sms_text", null, Common.Common.WebServiceTimeout);
                            if (resultSMS != null && resultSMS.Tables.Count > 0 && resultSMS.Tables[0].Rows.Count > 0)
                            {
                                List<SMS_Text_Entity> lstText = new List<SMS_Text_Entity>();
                                foreach (DataRow row in resultSMS.Tables[0].Rows) //from datarow object list to collection
                                {
                                    SMS_Text_Entity obj = new SMS_Text_Entity();
                                    obj.SMS_Template_Id = Db.ToString(row["template_id"]);
                                    obj.SMS_Template_Name = Db.ToString(row["template_name"]);
                                    obj.SMS_Text = Db.ToString(row["sms_text"]);
                                    lstText.Add(obj);
                                }
                                var SMSText = lstText.ToList();
                                //Missed Service Followup SMS in the customer's language
                                var smsTemplate = SMSText.Where(x => x.SMS_Template_Name.Contains("Missed Service Followup SMS " + item.language)).FirstOrDefault();
                                // The match here uses the "Missed Service Followup SMS" name plus
                                // the customer's language.
                                if (smsTemplate != null)
                                {
                                    if (smsTemplate.SMS_Text != null)
                                    {
                                        // Only {0} (model name) and {1} (chassis number) are
                                        // filled in the language-specific template.
                                        smsTemplate.SMS_Text = smsTemplate.SMS_Text.Replace("{0}", item.modelname).Replace("{1}", item.chasis_no);
                                        SMSUtility.SendSMS_DLT(item.mob_number, smsTemplate.SMS_Text,smsTemplate.SMS_Template_Id);
                                    }
                                }
                                else
                                {
                                    // If no language template matches, the English missed-service
                                    // template is used. Otherwise this customer is skipped.
                                    var englishSmsTemplate = SMSText.Where(x => x.SMS_Template_Name.Contains("Missed Service Followup SMS English")).FirstOrDefault();
                                    if (englishSmsTemplate != null && englishSmsTemplate.SMS_Text != null)
                                    {
                                        // The English fallback also fills {2}, using the
                                        // unformatted date string kept from table 2.
                                        englishSmsTemplate.SMS_Text = englishSmsTemplate.SMS_Text.Replace("{0}", item.modelname).Replace("{1}", item.chasis_no).Replace("{2}", item.service_due_date);
                                        SMSUtility.SendSMS_DLT(item.mob_number, englishSmsTemplate.SMS_Text, englishSmsTemplate.SMS_Template_Id);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere stops the remaining customers and blocks. Messages already
                // sent stay sent, and the method still reaches return null.
                log.Error("Error in SAP.SendSMStoDueServiceCustomer", ex);
                
            }

            return null;
        }
        /// <summary>
        /// Returns 1 when the procedure returns at least one row and 0 otherwise. One e-mail is
        /// sent per row. There is no try/catch here, so database or e-mail errors reach the caller.
        /// </summary>
        public int GetUnapproveclaimsPriceList()
        {
            int res = 0;
            // The procedure is called with an empty parameter array and the default timeout,
            // unlike the calls above that pass WebServiceTimeout.
            DbParam[] dbParams = new DbParam[]
            {
            };
            var result = Db.GetDataSet("usp_get_unapprove_claims_price_from_sap", dbParams); // Call an SP
            if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
            {
                // res is set before any e-mail goes out. If a send throws partway through the
                // rows, the exception escapes and nothing is returned.
                res = 1;
                foreach (DataRow row in result.Tables[0].Rows)
                {   
                    // Each row carries its own recipients (ccm, sccm and zsm addresses), subject
                    // and body. The three empty strings fill the remaining address arguments of
                    // SendSpdEmail.
                    EmailUtility.SendSpdEmail(Convert.ToString(row["ccmEMail"]), Convert.ToString(row["sccmEMail"]), Convert.ToString(row["zsmEMail"]), "", "", "", Convert.ToString(row["Subjects"]), Convert.ToString(row["mailBody"]));
                }
            }
            return res;
        }

        /// <summary>
        /// Returns null, not an empty list, both when the procedure returns no rows and when an
        /// exception is caught and logged. Callers must check for null.
        /// </summary>
        public List<MT_PRODUCTPRICING> GetProductPricingSAPPush()
        {
            List<MT_PRODUCTPRICING> productPricingList = null;
            try
            {
                var result = Db.GetDataSet("usp_srv_get_model_location_for_sap_push", null, Common.Common.WebServiceTimeout);

                if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
                {
                    productPricingList = new List<MT_PRODUCTPRICING>();
                    foreach (DataRow row in result.Tables[0].Rows)
                    {
                        MT_PRODUCTPRICING dataObj = new MT_PRODUCTPRICING();
                        dataObj.Material = Db.ToString(row["material"]);
                        // A one-character region is padded with a leading zero, so "7" becomes
                        // "07". Regions of two or more characters, such as "12", pass through
                        // unchanged.
                        dataObj.Customer_region = (Db.ToString(row["customer_Region"]).Length == 1) ? "0" + Db.ToString(row["customer_Region"]) : Db.ToString(row["customer_Region"]);
                        productPricingList.Add(dataObj);
                    }
                }


            }
            catch (Exception ex)
            {
                log.Error("Error in SAP.GetProductPricingSAPPush ", ex);
            }
            return productPricingList;
        }

        /// <summary>
        /// Writes every element of list as one row of a table-valued parameter and returns the
        /// "result" value from the first row the procedure returns, or 0 if it returns nothing. A
        /// null array throws at the foreach. An empty array still calls the procedure, with an
        /// empty table.
        /// </summary>
        public int SaveProductPricingResponse( MT_PRODUCTPRICING_Rcv[] list)
        {
            int result = 0;
            int clients = 0;
            DataTable productPricingTable = new DataTable();
            // The table-valued parameter is matched to the database table type by column position,
            // so this column order must stay material, region, value. The column names here are
            // not what the matching relies on.
            productPricingTable.Columns.AddRange(new DataColumn[] {
                new DataColumn("meterial",typeof(string)),
                new DataColumn("customer_Region",typeof(string)),
                new DataColumn("new_Value",typeof(double))
            });
            foreach (var mt_PRODUCTPRICING_Rcv in list)
            {
                // Rows are added in array order, and each value is converted to the column types
                // declared above.
                productPricingTable.Rows.Add(
                    mt_PRODUCTPRICING_Rcv.Material,
                    mt_PRODUCTPRICING_Rcv.Customer_region,
                    mt_PRODUCTPRICING_Rcv.Net_Value
                );
            }
            DbParam[] dbParams = new DbParam[]
            {
              new DbParam("@ttp_update_product_pricing",productPricingTable,SqlDbType.Structured)
            };

            var rslt = Db.GetDataSet("usp_ins_upd_meterial_region_price", dbParams);
            if (rslt != null && rslt.Tables.Count > 0 && rslt.Tables[0].Rows.Count > 0)
            {
                // Only the first row's "result" column is read. Any other rows or tables the
                // procedure returns are ignored.
                result = Db.ToInteger(rslt.Tables[0].Rows[0]["result"]);
            }

            if (clients > 0)
            {
                return clients;
            }
            // Returns the procedure's result, which stays 0 when no row comes back.
            return result;
        }
    }
}

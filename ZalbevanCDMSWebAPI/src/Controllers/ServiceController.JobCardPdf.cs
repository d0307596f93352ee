/*
 * Builds a job card PDF from HTML templates, emails it, and returns service invoice receipts, all
 * as Web API actions on the service controller. GetJobcardPDFUrl loads the job card details, fills
 * a main HTML template and several per-row fragment templates, then saves the HTML as a PDF and
 * records its file name against the job card. SendJobcardEmail calls it and, on success, mails the
 * saved file to the address the details call returns. GetServiceInvoiceReceipts checks and
 * defaults a date range, then returns the matching receipts as JSON. Each action reports its
 * status as a formatted string in Response.Type rather than through HTTP status codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using log4net;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Service;
using System.IO;
using System.Threading;
using System.Configuration;
using System.Web.Script.Serialization;
using System.Text;
using System.Web.UI.WebControls;


namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        /// <summary>
        /// Static logger shared by every instance of the controller.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ServiceController));

        /// <summary>
        /// Returns the virtual path of the job card PDF, or an empty string on any failure. Status
        /// is reported through msg, which stays empty on success. email and pdf_name are filled by
        /// the details call, and pdf_name is overwritten when a new PDF is generated. Callers must
        /// check msg, not only the returned path: a failed UpdateJobcardPDF still returns a
        /// non-empty path.
        /// </summary>
        private string GetJobcardPDFUrl(M_GetJobcardPDF req, ref string msg, ref string email, ref string pdf_name)
        {
            // Stays empty on every path except a generated PDF or the ret_val == 0 branch.
            string jobcardPDFPath = string.Empty;

            try
            {
                // All five ids must be positive. A null request or any id of zero or less goes
                // straight to the InvalidInput message.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.JobcardId > 0)
                {
                    // Starts at -2 so the "Invalid Jobcard" branch applies if the service leaves
                    // it unchanged.
                    int ret_val = -2;
                    // The service fills ret_val, pdf_name and email by reference. ret_val decides
                    // which of the three branches below runs.
                    M_Jobcard_Details res = _ServiceManagementService.GetJobcardDetails(req, ref ret_val, ref pdf_name, ref email);

                    // A positive ret_val with a null res does not enter here. It skips the 0
                    // branch and ends in the final else with "Some issue occured".
                    if (ret_val > 0 && res != null)
                    {
                        // Fragment strings default to empty so their placeholders are still
                        // cleared when a list is null or empty.
                        string custCompNamesList = string.Empty;
                        string custCompRepeatList = string.Empty;
                        string labourList = string.Empty;
                        string chkListItems = string.Empty;
                        string prevCompList = string.Empty;

                        log.Info("JobcardHtmlPath: " + HttpContext.Current.Server.MapPath(Common.Common.JobcardHtmlPath));
                        // The main template is read from disk on each call. MapPath relies on
                        // HttpContext.Current, so this must run on the request thread.
                        string contents = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardHtmlPath));

                                // The dealer logo is looked up separately from the job card
                                // details, keyed only by DealerId.
                                string logo = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                                string dealerLogoSrc = string.Empty;
                                if (!string.IsNullOrEmpty(logo))
                                {
                                    // Only set when the dealer has a logo file name. Otherwise the
                                    // [Dealerlogo] placeholder is left empty.
                                    dealerLogoSrc = ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + logo;
                                }

                                // Placed before the AppConfiguration reads on the next lines.
                                ConfigurationLoader.LoadAppConfiguration();
                                // The OEM logo, dealer logo URL and brand name go in without
                                // HtmlEncode, unlike the dealer and job card fields below.
                                contents = contents.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                                contents = contents.Replace("[Dealerlogo]", dealerLogoSrc);
                                contents = contents.Replace("[brand_name]", AppConfiguration.CompanyName);
                        // Text fields are HtmlEncoded so they appear as text in the markup. For
                        // example, "A & B Motors" becomes "A &amp; B Motors". string.Replace swaps
                        // every occurrence of a placeholder, so one marker may appear several
                        // times in the template.
                        contents = contents.Replace("[dlr_name]", HttpUtility.HtmlEncode(res.DealerName));
                        contents = contents.Replace("[dlr_loc]", HttpUtility.HtmlEncode(res.DealerLocation));
                        // The GST number is upper-cased before encoding.
                        contents = contents.Replace("[dlr_gst]", HttpUtility.HtmlEncode(res.DealerGST.ToUpper()));
                        contents = contents.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(res.DealerAddress));
                        contents = contents.Replace("[dlr_pin]", HttpUtility.HtmlEncode(res.DealerPincode));
                        contents = contents.Replace("[dlr_phno]", HttpUtility.HtmlEncode(res.DealerPhoneNo));
                        contents = contents.Replace("[dlr_code]", HttpUtility.HtmlEncode(res.DealerCode));
                        contents = contents.Replace("[jc_no]", HttpUtility.HtmlEncode(res.JobcardNo));
                        contents = contents.Replace("[jc_date]", HttpUtility.HtmlEncode(res.JobcardDate));
                        contents = contents.Replace("[stand_by]", HttpUtility.HtmlEncode(res.StandBy));
                        contents = contents.Replace("[jc_time]", HttpUtility.HtmlEncode(res.JobcardTime));
                        contents = contents.Replace("[srv_loc]", HttpUtility.HtmlEncode(res.JobcardLocation));
                        contents = contents.Replace("[chasis_no]", HttpUtility.HtmlEncode(res.ChasisNo));
                        contents = contents.Replace("[engine_no]", HttpUtility.HtmlEncode(res.EngineNo));
                        contents = contents.Replace("[mtrl_desc]", HttpUtility.HtmlEncode(res.Material));
                        contents = contents.Replace("[reg_no]", HttpUtility.HtmlEncode(res.VehRegNo));
                        contents = contents.Replace("[cust_name]", HttpUtility.HtmlEncode(res.CustomerName));
                        contents = contents.Replace("[father_name]", HttpUtility.HtmlEncode(res.FatherName));
                        contents = contents.Replace("[cust_village]", HttpUtility.HtmlEncode(res.Village));
                        contents = contents.Replace("[cust_phone]", HttpUtility.HtmlEncode(res.CustomerPhone));
                        contents = contents.Replace("[awdd_date]", HttpUtility.HtmlEncode(res.AWDDDate));
                        contents = contents.Replace("[hmr]", HttpUtility.HtmlEncode(res.MeterReading));
                        // Eight fixed service slots, each with its own date and hours placeholder,
                        // filled one by one from the matching numbered property.
                        contents = contents.Replace("[srv_date_1]", HttpUtility.HtmlEncode(res.Srv_Date_1));
                        contents = contents.Replace("[srv_date_2]", HttpUtility.HtmlEncode(res.Srv_Date_2));
                        contents = contents.Replace("[srv_date_3]", HttpUtility.HtmlEncode(res.Srv_Date_3));
                        contents = contents.Replace("[srv_date_4]", HttpUtility.HtmlEncode(res.Srv_Date_4));
                        contents = contents.Replace("[srv_date_5]", HttpUtility.HtmlEncode(res.Srv_Date_5));
                        contents = contents.Replace("[srv_date_6]", HttpUtility.HtmlEncode(res.Srv_Date_6));
                        contents = contents.Replace("[srv_date_7]", HttpUtility.HtmlEncode(res.Srv_Date_7));
                        contents = contents.Replace("[srv_date_8]", HttpUtility.HtmlEncode(res.Srv_Date_8));
                        contents = contents.Replace("[srv_hrs_1]", HttpUtility.HtmlEncode(res.Srv_Hours_1));
                        contents = contents.Replace("[srv_hrs_2]", HttpUtility.HtmlEncode(res.Srv_Hours_2));
                        contents = contents.Replace("[srv_hrs_3]", HttpUtility.HtmlEncode(res.Srv_Hours_3));
                        contents = contents.Replace("[srv_hrs_4]", HttpUtility.HtmlEncode(res.Srv_Hours_4));
                        contents = contents.Replace("[srv_hrs_5]", HttpUtility.HtmlEncode(res.Srv_Hours_5));
                        contents = contents.Replace("[srv_hrs_6]", HttpUtility.HtmlEncode(res.Srv_Hours_6));
                        contents = contents.Replace("[srv_hrs_7]", HttpUtility.HtmlEncode(res.Srv_Hours_7));
                        contents = contents.Replace("[srv_hrs_8]", HttpUtility.HtmlEncode(res.Srv_Hours_8));
                        // These four flag values, like the fuel flags further down, are placed
                        // into the markup as returned, with no HtmlEncode.
                        contents = contents.Replace("[is_free]", res.IsFree);
                        contents = contents.Replace("[is_paid]", res.IsPaid);
                        contents = contents.Replace("[is_accident]", res.IsAccident);
                        contents = contents.Replace("[is_doorstep]", res.IsDoorStep);
                        contents = contents.Replace("[failure_date]", HttpUtility.HtmlEncode(res.FailureDate));
                        contents = contents.Replace("[failure_hrs]", HttpUtility.HtmlEncode(res.FailureHours));
                        // Builds two parallel fragment lists in one loop, one for complaint names
                        // and one for repeat flags. Entry n of each list refers to the same
                        // complaint.
                        if (res.CustComplList != null && res.CustComplList.Any())
                        {
                            StringBuilder sbCustComplName = new StringBuilder();
                            StringBuilder sbCustComplRepeat = new StringBuilder();
                            // Each fragment template is read once per request and then copied for
                            // every item. Replace returns a new string, so the original fragment
                            // stays intact for the next item.
                            string jobcardCustComplNameHtmlContents = File.ReadAllText(HttpContext.Current.Server.MapPath(
                                Common.Common.JobcardCustComplNameHtmlPath));
                            string jobcardCustComplRepeatHtmlContents = File.ReadAllText(HttpContext.Current.Server.MapPath(
                                Common.Common.JobcardCustComplRepeatHtmlPath));
                            foreach (M_Jobcard_Cust_Complaint item in res.CustComplList)
                            {
                                // [srl_no] and [compl_name] also appear in other fragment
                                // templates. There is no clash because each chain runs on its own
                                // fragment copy, not on contents.
                                sbCustComplName.Append(jobcardCustComplNameHtmlContents.Replace("[srl_no]", item.SrNo.ToString()).Replace("[compl_name]", HttpUtility.HtmlEncode(item.Name)));
                                sbCustComplRepeat.Append(jobcardCustComplRepeatHtmlContents.Replace("[is_rept]", item.IsRepeat.ToString()));
                            }
                            custCompNamesList = sbCustComplName.ToString();
                            custCompRepeatList = sbCustComplRepeat.ToString();
                        }
                        // Replaced even when the list was empty, so no raw placeholder is left in
                        // the output.
                        contents = contents.Replace("[cust_compl_names_list]", custCompNamesList);
                        contents = contents.Replace("[cust_compl_repeat_list]", custCompRepeatList);
                        contents = contents.Replace("[advisor]", HttpUtility.HtmlEncode(res.Advisor));
                        contents = contents.Replace("[fr_rh]", HttpUtility.HtmlEncode(res.FrRh));
                        contents = contents.Replace("[fr_lh]", HttpUtility.HtmlEncode(res.FrLh));
                        contents = contents.Replace("[rr_rh]", HttpUtility.HtmlEncode(res.RrRh));
                        contents = contents.Replace("[rr_lh]", HttpUtility.HtmlEncode(res.RrLh));
                        // The estimated cost uses the no-decimal comma formatter. Labour row
                        // charges use FormatAmountWithComma, and labour time uses the comma-free
                        // formatter.
                        contents = contents.Replace("[est_cost]", Common.Common.FormatAmountWithCommaNoDecimal(res.EstCost));
                        contents = contents.Replace("[est_date]", HttpUtility.HtmlEncode(res.EstDate));
                        contents = contents.Replace("[est_time]", HttpUtility.HtmlEncode(res.EstTime));
                        contents = contents.Replace("[btry_vltg]", HttpUtility.HtmlEncode(res.BatryVoltg));
                        contents = contents.Replace("[is_fuel_empty]", res.Fuel_Empty);
                        contents = contents.Replace("[is_fuel_1_4th]", res.Fuel_Qrtr);
                        contents = contents.Replace("[is_fuel_half]", res.Fuel_Half);
                        contents = contents.Replace("[is_fuel_3_4th]", res.Fuel_34th);
                        contents = contents.Replace("[is_fuel_full]", res.Fuel_Full);
                        contents = contents.Replace("[grvty_1]", HttpUtility.HtmlEncode(res.Gravity1));
                        contents = contents.Replace("[grvty_2]", HttpUtility.HtmlEncode(res.Gravity2));
                        contents = contents.Replace("[grvty_3]", HttpUtility.HtmlEncode(res.Gravity3));
                        contents = contents.Replace("[grvty_4]", HttpUtility.HtmlEncode(res.Gravity4));
                        contents = contents.Replace("[grvty_5]", HttpUtility.HtmlEncode(res.Gravity5));
                        contents = contents.Replace("[grvty_6]", HttpUtility.HtmlEncode(res.Gravity6));
                        // Produces one labour row fragment per item, and the joined rows replace
                        // [lbr_list].
                        if (res.LabourList != null && res.LabourList.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            string labourContent = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardLabourHtmlPath));
                            foreach (M_Jobcard_Labour item in res.LabourList)
                            {
                                // Item.Name fills [lbr_desc] and item.Remarks fills [lbr_remarks],
                                // each encoded. Time and charge go through the amount formatters
                                // instead.
                                sb.Append(labourContent.Replace("[lbr_code]", HttpUtility.HtmlEncode(item.Code)).Replace("[lbr_time]", Common.Common.FormatAmountWithoutComma(item.Time)).Replace("[lbr_desc]", HttpUtility.HtmlEncode(item.Name)).Replace("[lbr_chrg]", Common.Common.FormatAmountWithComma(item.Charge)).Replace("[lbr_remarks]", HttpUtility.HtmlEncode(item.Remarks)));
                            }
                            labourList = sb.ToString();
                        }
                        contents = contents.Replace("[lbr_list]", labourList);
                        // The labour total comes from res.TotalLabour and is not summed from the
                        // rows above.
                        contents = contents.Replace("[lbr_total]", Common.Common.FormatAmountWithCommaNoDecimal(res.TotalLabour));
                        contents = contents.Replace("[bay_no]", HttpUtility.HtmlEncode(res.BayNo));
                        contents = contents.Replace("[mechanic]", HttpUtility.HtmlEncode(res.Mechanic));
                        contents = contents.Replace("[in_time]", HttpUtility.HtmlEncode(res.TimeIn));
                        contents = contents.Replace("[jc_start_date]", HttpUtility.HtmlEncode(res.StartDate));
                        contents = contents.Replace("[jc_start_time]", HttpUtility.HtmlEncode(res.StartTime));
                        contents = contents.Replace("[jc_finish_date]", HttpUtility.HtmlEncode(res.FinishDate));
                        contents = contents.Replace("[jc_finish_time]", HttpUtility.HtmlEncode(res.FinishTime));
                        contents = contents.Replace("[next_srv_hrs]", HttpUtility.HtmlEncode(res.NextSrvHours));
                        contents = contents.Replace("[next_srv_date]", HttpUtility.HtmlEncode(res.NextSrvDate));
                        // Each checklist row shows item.Name, and item.Remarks fills the yes/no
                        // cell.
                        if (res.GenChkList != null && res.GenChkList.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            string chkListContent = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardGenChklstHtmlPath));
                            foreach (M_Jobcard_Gen_Chklst item in res.GenChkList)
                            {
                                sb.Append(chkListContent.Replace("[chklst_name]", HttpUtility.HtmlEncode(item.Name)).Replace("[chklst_yes_no]", HttpUtility.HtmlEncode(item.Remarks)));
                            }
                            chkListItems = sb.ToString();
                        }
                        contents = contents.Replace("[gen_chklst]", chkListItems);
                        /*--------------PREVIOUS SERVICE DETAILS-------------*/
                        if (!string.IsNullOrEmpty(res.PrevJobcardNo))
                        {
                            // Sets a CSS display value: the previous-service block is shown only
                            // when a previous job card number exists. The previous-service
                            // placeholders below are still replaced in both cases.
                            contents = contents.Replace("[prev_srv_show]", "block");
                        }
                        else
                        {
                            contents = contents.Replace("[prev_srv_show]", "none");
                        }
                        contents = contents.Replace("[prev_jc_no]", HttpUtility.HtmlEncode(res.PrevJobcardNo));
                        contents = contents.Replace("[prev_jc_date]", HttpUtility.HtmlEncode(res.PrevJobcardDate));
                        contents = contents.Replace("[prev_jc_hrs]", HttpUtility.HtmlEncode(res.PrevJobcardHours));
                        contents = contents.Replace("[prev_srv_type]", HttpUtility.HtmlEncode(res.PrevSrvType));
                        contents = contents.Replace("[prev_srv_subtype]", HttpUtility.HtmlEncode(res.PrevSrvSubType));
                        contents = contents.Replace("[prev_srv_mechanic]", HttpUtility.HtmlEncode(res.PrevMechanic));
                        contents = contents.Replace("[prev_srv_advisor]", HttpUtility.HtmlEncode(res.PrevAdvisor));
                        // The previous labour, parts and total amounts go through the comma
                        // formatter, not HtmlEncode.
                        contents = contents.Replace("[prev_srv_lbr_amt]", Common.Common.FormatAmountWithComma(res.PrevLabourAmt));
                        contents = contents.Replace("[prev_srv_parts_amt]", Common.Common.FormatAmountWithComma(res.PrevPartsAmt));
                        contents = contents.Replace("[prev_srv_tot_amt]", Common.Common.FormatAmountWithComma(res.PrevTotalAmt));
                        // Only the encoded name is filled for each previous complaint row.
                        if (res.PrevComplList != null && res.PrevComplList.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            string prevComplistContent = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardPrevComplHtmlPath));
                            foreach (var item in res.PrevComplList)
                            {
                                sb.Append(prevComplistContent.Replace("[compl_name]", HttpUtility.HtmlEncode(item.Name)));
                            }
                            prevCompList = sb.ToString();
                        }
                        contents = contents.Replace("[prev_compl_list]", prevCompList);
                        
                        /*---------------PARTS DETAILS---------------*/
                        string partsContent = string.Empty;
                        // Each part becomes one row fragment. Quantity and serial number use
                        // ToString, and every rate and amount uses the comma-free formatter.
                        if (res.lstJobPart != null && res.lstJobPart.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            string partHtmlContent = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardPartHtmlPath));
                            foreach (M_Jobcard_Part item in res.lstJobPart)
                            {
                                sb.Append(partHtmlContent.Replace("[srl_no]", item.SrNo.ToString()).Replace("[part_no]", HttpUtility.HtmlEncode(item.PartNo))
                                    .Replace("[hsn_code]", HttpUtility.HtmlEncode(item.HSNCode)).Replace("[part_desc]", HttpUtility.HtmlEncode(item.PartDesc)).Replace("[qty]", item.Qty.ToString()).Replace("[sell_price]",
                                    Common.Common.FormatAmountWithoutComma(item.SellPrice)).Replace("[discount]", Common.Common.FormatAmountWithoutComma(item.Discount))
                                    .Replace("[taxable]", Common.Common.FormatAmountWithoutComma(item.Taxable)).Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(item.CGSTRate)).Replace("[cgst_amt]",Common.Common.FormatAmountWithoutComma(item.CGSTAmount)).Replace(
                                    "[sgst_rate]", Common.Common.FormatAmountWithoutComma(item.SGSTRate)).Replace("[sgst_amt]", 
                                    Common.Common.FormatAmountWithoutComma(item.SGSTAmount)).Replace("[igst_rate]", 
                                    Common.Common.FormatAmountWithoutComma(item.IGSTRate)).Replace("[igst_amt]",
                                    Common.Common.FormatAmountWithoutComma(item.IGSTAmount)).Replace("[total]", Common.Common.FormatAmountWithoutComma(item.Total)));
                            }
                            partsContent = sb.ToString();
                        }
                        contents = contents.Replace("[parts]", partsContent);
                        // The parts section is hidden ("none") when no row markup was produced,
                        // which also covers a null or empty part list.
                        contents = contents.Replace("[part_display]", string.IsNullOrWhiteSpace(partsContent) ? "none" : "block");
                        // Totals come from the Tot_Part_* fields of res and are replaced even when
                        // the section is hidden.
                        contents = contents.Replace("[tot_part_qty]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_Qty));
                        contents = contents.Replace("[tot_part_sell_price]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_SellPrice));
                        contents = contents.Replace("[tot_part_discount]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_Discount));
                        contents = contents.Replace("[tot_part_taxable]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_Taxable));
                        contents = contents.Replace("[tot_part_cgst]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_CGST));
                        contents = contents.Replace("[tot_part_sgst]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_SGST));
                        contents = contents.Replace("[tot_part_igst]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_IGST));
                        contents = contents.Replace("[tot_part_total]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_Total));

                        // The same company and dealer ids, in the same order, fill both the
                        // save-folder and public-path templates. This keeps the physical file and
                        // its URL in matching folders.
                        string physicalFolder = string.Format(Common.Common.JobcardSavePath, req.CompanyId, req.DealerId);
                        string virtualFolder = string.Format(Common.Common.JobcardGetPath, req.CompanyId, req.DealerId);

                        // The customer name and job card number each pass through
                        // AlphaNumericOnly, and the current tick count is appended. For example,
                        // pieces "X" and "Y" at ticks 638000000000000000 give
                        // "X_Y_638000000000000000.pdf". Repeat generations for the same job card
                        // therefore get distinct file names.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(res.CustomerName), Common.Common.AlphaNumericOnly(res.JobcardNo), DateTime.Now.Ticks.ToString());
                        // An empty return is taken as a failed conversion and handled in the else
                        // branch below.
                        jobcardPDFPath = FileUploadHelper.SaveHTMLtoPDF(contents, physicalFolder, pdf_name, virtualFolder);

                        if (!string.IsNullOrEmpty(jobcardPDFPath))
                        {
                            // Stores the new file name against the job card. A negative result
                            // sets an error msg, but the generated path is still returned.
                            ret_val = _ServiceManagementService.UpdateJobcardPDF(req, pdf_name);
                            if (ret_val < 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating Jobcard PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating Jobcard PDF");
                        }
                    }
                    else if (ret_val == 0)
                    {
                        // ret_val 0 skips generation entirely. The path is built from
                        // JobcardGetPath and the pdf_name returned by GetJobcardDetails, and msg
                        // stays empty.
                        jobcardPDFPath = string.Format(Common.Common.JobcardGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else
                    {
                        // Maps the service codes: -99 is an error, -1 an invalid user, and -2 an
                        // invalid job card. Any other value, including a positive one with null
                        // details, gets the generic message.
                        if (ret_val == -99)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (ret_val == -1)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (ret_val == -2)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard");
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    // An invalid request leaves pdf_name and email untouched, so callers see them
                    // as they passed them in.
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and msg is set to an error response.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetJobcardPDFUrl", ex);
            }
            // The path can be non-empty even when msg carries an error (the update-failure case).
            return jobcardPDFPath;
        }

        /// <summary>
        /// POST action that generates or locates the job card PDF and emails it as an attachment to
        /// the address returned with the job card details.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SendJobcardEmail")]
        public Response SendJobcardEmail(M_GetJobcardPDF req)
        {
            // Text stays empty on every path. Only Type carries the outcome.
            Response objres = new Response { Text = "" };
            try
            {
                // Repeats the same id checks as GetJobcardPDFUrl, so invalid input is answered
                // here without calling it.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.JobcardId > 0)
                {
                    string objresponse = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // The returned path is ignored. Success is judged only from objresponse,
                    // pdf_name and email.
                    GetJobcardPDFUrl(req, ref objresponse, ref email, ref pdf_name);
                    // All three conditions are needed: no error message, a file name, and a
                    // recipient address.
                    if (string.IsNullOrEmpty(objresponse) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(email))
                    {

                        string subject = Common.Common.JobcardSubject;
                        string body = Common.Common.JobcardBody;
                        ArrayList arrMailTo = new ArrayList();
                        string[] MailTo = null;
                        // The list holds exactly one recipient, the email from the details call,
                        // and is converted to the string[] that SendHtmlMail takes.
                        arrMailTo.Add(email);
                        MailTo = (string[])arrMailTo.ToArray(typeof(string));

                        // Resolves the physical file from the save-folder template plus pdf_name.
                        // MapPath is called here because HttpContext.Current is not available
                        // inside the new thread below.
                        string pdfpath = HttpContext.Current.Server.MapPath(string.Format(Common.Common.JobcardSavePath, req.CompanyId, req.DealerId) + pdf_name);

                        ArrayList arrAttach = new ArrayList();
                        string[] Attach = null;
                        arrAttach.Add(pdfpath);
                        Attach = (string[])arrAttach.ToArray(typeof(string));

                        // Mail is sent on a separate thread so the response does not wait for
                        // delivery. All values it uses are computed beforehand on the request
                        // thread.
                        Thread Thr1 = new Thread(() =>
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, MailTo, null, subject, body, Attach, 0);
                        });
                        Thr1.Start();


                        // Success is reported as soon as the thread starts. The outcome of the
                        // send is not reflected in the response.
                        objres.Type = Common.Common.SuccessResponse;
                    }
                    else
                    {
                        // An error from GetJobcardPDFUrl is passed through unchanged. Otherwise a
                        // missing file name is reported before a missing email.
                        if (!string.IsNullOrEmpty(objresponse))
                        {
                            objres.Type = objresponse;
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(pdf_name))
                            {
                                objres.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Tractor Jobcard PDF not found");
                            }
                            else
                            {
                                objres.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                            }
                        }
                    }
                }
                else
                {
                    objres.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objres.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendJobcardEmail", ex);
            }
            return objres;
        }
        
        /// <summary>
        /// POST action that returns service invoice receipts for a dealer, optionally limited by a
        /// date range, as a JSON string in Response.Text.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetServiceInvoiceReceipts")]
        public Response GetServiceInvoiceReceipts(M_GetServiceInvoices req)
        {
            // Text stays empty unless receipts are found.
            Response objres = new Response { Text = "" };

            try
            {
                // Tracks whether each optional date passed validation.
                bool check = false;
                // Requires positive UserId, CompanyId and DealerId. Any other request gets
                // InvalidInput.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.CompanyId > 0)
                {
                    // An empty FromDate is allowed. A non-empty one must parse in the YYYY_MM_DD
                    // format, or the request fails as InvalidInput.
                    if (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.YYYY_MM_DD))
                        check = true;
                    else
                        check = false;

                    if (check)
                    {
                        // ToDate follows the same rule and is checked only after FromDate passes.
                        if (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.YYYY_MM_DD))
                            check = true;
                        else
                            check = false;

                        if (check)
                        {
                            // A missing FromDate becomes MinDateDB so the range has no lower bound
                            // in effect. A given FromDate is converted from YYYY_MM_DD to the
                            // FullDateDB format.
                            if (string.IsNullOrEmpty(req.FromDate))
                                req.FromDate = Common.Common.MinDateDB;
                            else
                                req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.YYYY_MM_DD, Common.Common.FullDateDB);


                            // A missing ToDate becomes the current time, formatted with the
                            // invariant culture so the string does not depend on the server's
                            // regional settings.
                            if (string.IsNullOrEmpty(req.ToDate))
                                req.ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, System.Globalization.CultureInfo.InvariantCulture);
                            else
                                req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.YYYY_MM_DD, Common.Common.FullDateDB);

                            int ret_val = 0;
                            // ret_val is filled by the service and decides between the success and
                            // error branches.
                            List<M_ServiceInvoiceReceipt> res = _ServiceManagementService.GetServiceInvoiceReceipts(req, ref ret_val);
                            // Success needs a positive ret_val and at least one receipt.
                            if (ret_val > 0 && res != null && res.Any())
                            {
                                objres.Type = Common.Common.SuccessResponse;

                                JavaScriptSerializer serializer = new JavaScriptSerializer();
                                // Raised to Int32.MaxValue because JavaScriptSerializer throws
                                // when output exceeds its default MaxJsonLength, which a large
                                // receipt list could do.
                                serializer.MaxJsonLength = Int32.MaxValue;
                                objres.Text = serializer.Serialize(res);
                            }
                            else
                            {
                                // -99 maps to an error and -1 to an invalid user. Every other
                                // value, including 0 or a positive code with an empty list, is
                                // reported as NoData.
                                if (ret_val == -99)
                                {
                                    objres.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                                }
                                else if (ret_val == -1)
                                {
                                    objres.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                                }
                                else
                                {
                                    objres.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                                }
                            }
                        }
                        else
                        {
                            objres.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                        }

                    }
                    else
                    {
                        objres.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    objres.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from date formatting or serialization, returns the
                // generic error and is logged.
                objres.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetServiceInvoiceReceipts", ex);
            }
            return objres;
        }
    }
}

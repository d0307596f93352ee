/*
 * Builds a filled-in HTML job card, converts it to a PDF on disk and returns the location it can
 * be fetched from, and exposes a POST endpoint that returns a warranty-claim PDF location in a
 * Response. FM_GetJobcardPDFUrl asks _ServiceManagementService for the job card record and a
 * status code. It fills placeholders in a main HTML template from that record and from per-row
 * sub-templates, hands the HTML to FileUploadHelper.SaveHTMLtoPDF, then records the new file name
 * through UpdateJobcardPDF. Results come back through the returned path and the ref parameters
 * msg, email and pdf_name, so a caller reads the path first and falls back to msg.
 * FM_GetWarrantyClaimPDF uses the same contract with FM_GetClaimPDFUrl and turns the outcome into
 * Response.Type and Response.Text.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using log4net;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        #region Private Methods

        /// <summary>
        /// Returns the location of the job card PDF, or an empty string when there is none, and
        /// puts failure text into msg already formatted with FailResponseFormat. pdf_name and email
        /// are filled by the details lookup, and pdf_name is overwritten with a freshly built name
        /// when a new PDF is made. Any exception is logged and swallowed, so the caller gets an
        /// empty path and whatever msg held before the throw.
        /// </summary>
        private string FM_GetJobcardPDFUrl(M_GetJobcardPDF req, ref string msg, ref string email, ref string pdf_name)
        {
            // Only the generate branch and the res == 0 branch assign this, so it stays empty on
            // every failure branch.
            string filepath = string.Empty;

            try
            {
                // All five ids must be positive. A null request, or zero or a negative value in
                // any id, skips every lookup and returns the invalid-input message.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.JobcardId > 0)
                {
                    // Starts at -2, so if the lookup leaves it unchanged the result is read as an
                    // invalid job card below.
                    int res = -2;
                    // The status code picks the branch: above zero with a record builds a new PDF,
                    // zero reuses the stored file named through pdf_name, and -99, -1 and -2 map
                    // to specific messages.
                    M_Jobcard_Details rec = _ServiceManagementService.FM_GetJobcardDetails(req, ref res, ref pdf_name, ref email);
                    // A positive code with a null record matches none of the later branches and
                    // ends in the final else, which gives the generic "Some issue occured"
                    // message.
                    if ((res > 0) && (rec != null))
                    {
                        log.Info("JobcardHtmlPath: " + HttpContext.Current.Server.MapPath(Common.Common.JobcardHtmlPath));

                        // The main template is read from disk on each call, and MapPath needs a
                        // live HttpContext. Every placeholder is swapped with string.Replace,
                        // which replaces all occurrences, so a token used twice in the template is
                        // filled in both places.
                        string htmlContent = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardHtmlPath));
                        // Each list fragment defaults to empty, so its placeholder is still
                        // cleared from the template when the record has no rows for it.
                        string html_CustComplList = string.Empty;
                        string html_CustComplIsRepeat = string.Empty;
                        string html_LabourList = string.Empty;
                        string html_GenChkList = string.Empty;
                        string html_PrevComplList = string.Empty;

                        int DealerId = req.DealerId;
                        // The logo URL joins the BaseUrl app setting, /Content/DealerLogo/ and the
                        // dealer's stored file name; for example, a file name of logo.png gives
                        // BaseUrl followed by /Content/DealerLogo/logo.png.
                        string DealerLogo_filename = _configurationService.GetDealerLogoFileNameById(DealerId);
                        string dealerLogoSrc = string.Empty;
                        if (!string.IsNullOrEmpty(DealerLogo_filename))
                        {
                            // The PDF uses this per-request value, which stays empty when a dealer
                            // has no logo file.
                            dealerLogoSrc = System.Configuration.ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + DealerLogo_filename;
                        }
                        // Runs before AppConfiguration.LogoSrc and AppConfiguration.CompanyName
                        // are read on the next lines.
                        ConfigurationLoader.LoadAppConfiguration();
                        htmlContent = htmlContent.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        htmlContent = htmlContent.Replace("[Dealerlogo]", dealerLogoSrc);
                        htmlContent = htmlContent.Replace("[brand_name]", AppConfiguration.CompanyName);

                        //Dealer details
                        htmlContent = htmlContent.Replace("[dlr_name]", HttpUtility.HtmlEncode(rec.DealerName));
                        htmlContent = htmlContent.Replace("[dlr_loc]", HttpUtility.HtmlEncode(rec.DealerLocation));
                        // ToUpper is called on DealerGST directly, so a null GST value throws
                        // here; the catch at the end logs it, and the method returns an empty path
                        // with msg unchanged.
                        htmlContent = htmlContent.Replace("[dlr_gst]", HttpUtility.HtmlEncode(rec.DealerGST.ToUpper()));
                        htmlContent = htmlContent.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(rec.DealerAddress));
                        htmlContent = htmlContent.Replace("[dlr_pin]", HttpUtility.HtmlEncode(rec.DealerPincode));
                        htmlContent = htmlContent.Replace("[dlr_phno]", HttpUtility.HtmlEncode(rec.DealerPhoneNo));
                        htmlContent = htmlContent.Replace("[dlr_code]", HttpUtility.HtmlEncode(rec.DealerCode));

                        //Job Details
                        htmlContent = htmlContent.Replace("[jc_no]", HttpUtility.HtmlEncode(rec.JobcardNo));
                        // Date and time fields like this one are inserted as the record gives
                        // them, without HtmlEncode, unlike the text fields around them.
                        htmlContent = htmlContent.Replace("[jc_date]", rec.JobcardDate);
                        htmlContent = htmlContent.Replace("[stand_by]", HttpUtility.HtmlEncode(rec.StandBy));
                        htmlContent = htmlContent.Replace("[jc_time]", rec.JobcardTime);
                        htmlContent = htmlContent.Replace("[srv_loc]", HttpUtility.HtmlEncode(rec.JobcardLocation));
                        htmlContent = htmlContent.Replace("[chasis_no]", HttpUtility.HtmlEncode(rec.ChasisNo));
                        htmlContent = htmlContent.Replace("[engine_no]", HttpUtility.HtmlEncode(rec.EngineNo));
                        htmlContent = htmlContent.Replace("[mtrl_desc]", HttpUtility.HtmlEncode(rec.Material));
                        htmlContent = htmlContent.Replace("[reg_no]", HttpUtility.HtmlEncode(rec.VehRegNo));

                        //Customer Details
                        htmlContent = htmlContent.Replace("[cust_name]", HttpUtility.HtmlEncode(rec.CustomerName));
                        htmlContent = htmlContent.Replace("[father_name]", HttpUtility.HtmlEncode(rec.FatherName));
                        htmlContent = htmlContent.Replace("[cust_village]", HttpUtility.HtmlEncode(rec.Village));
                        htmlContent = htmlContent.Replace("[cust_phone]", HttpUtility.HtmlEncode(rec.CustomerPhone));
                        htmlContent = htmlContent.Replace("[awdd_date]", rec.AWDDDate);
                        htmlContent = htmlContent.Replace("[hmr]", HttpUtility.HtmlEncode(rec.MeterReading));

                        //Service History HMR & Date
                        htmlContent = htmlContent.Replace("[srv_date_1]", rec.Srv_Date_1);
                        // Service history comes from eight fixed properties, each with its own
                        // token, and not from a list, so a ninth entry would need both a new
                        // property and a new token.
                        htmlContent = htmlContent.Replace("[srv_date_2]", rec.Srv_Date_2);
                        htmlContent = htmlContent.Replace("[srv_date_3]", rec.Srv_Date_3);
                        htmlContent = htmlContent.Replace("[srv_date_4]", rec.Srv_Date_4);
                        htmlContent = htmlContent.Replace("[srv_date_5]", rec.Srv_Date_5);
                        htmlContent = htmlContent.Replace("[srv_date_6]", rec.Srv_Date_6);
                        htmlContent = htmlContent.Replace("[srv_date_7]", rec.Srv_Date_7);
                        htmlContent = htmlContent.Replace("[srv_date_8]", rec.Srv_Date_8);

                        // The hour slots use the same numbering, 1 to 8, as the date slots above.
                        htmlContent = htmlContent.Replace("[srv_hrs_1]", rec.Srv_Hours_1);
                        htmlContent = htmlContent.Replace("[srv_hrs_2]", rec.Srv_Hours_2);
                        htmlContent = htmlContent.Replace("[srv_hrs_3]", rec.Srv_Hours_3);
                        htmlContent = htmlContent.Replace("[srv_hrs_4]", rec.Srv_Hours_4);
                        htmlContent = htmlContent.Replace("[srv_hrs_5]", rec.Srv_Hours_5);
                        htmlContent = htmlContent.Replace("[srv_hrs_6]", rec.Srv_Hours_6);
                        htmlContent = htmlContent.Replace("[srv_hrs_7]", rec.Srv_Hours_7);
                        htmlContent = htmlContent.Replace("[srv_hrs_8]", rec.Srv_Hours_8);

                        //Jobcard Characteristics
                        htmlContent = htmlContent.Replace("[is_free]", rec.IsFree);
                        // The free, paid, accident and doorstep markers are plain strings from the
                        // record, so the PDF shows exactly the text the lookup returns for each.
                        htmlContent = htmlContent.Replace("[is_paid]", rec.IsPaid);
                        htmlContent = htmlContent.Replace("[is_accident]", rec.IsAccident);
                        htmlContent = htmlContent.Replace("[is_doorstep]", rec.IsDoorStep);
                        htmlContent = htmlContent.Replace("[failure_date]", rec.FailureDate);
                        htmlContent = htmlContent.Replace("[failure_hrs]", rec.FailureHours);

                        //Customer Complaint
                        if (rec.CustComplList != null && rec.CustComplList.Any())
                        {
                            // Complaint names and their repeat markers are built as two separate
                            // fragments from two sub-templates, one entry per complaint in list
                            // order, so both columns keep the same row order.
                            var tcompnames = new StringBuilder();
                            var trepeat = new StringBuilder();

                            // Both row templates are read once, before the loop, and reused for
                            // every complaint.
                            string tempHtmlContent_1 = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardCustComplNameHtmlPath));
                            string tempHtmlContent_2 = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardCustComplRepeatHtmlPath));
                            foreach (var r in rec.CustComplList)
                            {
                                // SrNo comes from the record, not from a counter, so numbering
                                // follows whatever the lookup returned. IsRepeat is written with
                                // ToString.
                                tcompnames.Append(tempHtmlContent_1.Replace("[srl_no]", r.SrNo.ToString()).Replace("[compl_name]", HttpUtility.HtmlEncode(r.Name)));
                                trepeat.Append(tempHtmlContent_2.Replace("[is_rept]", r.IsRepeat.ToString()));
                            }
                            html_CustComplList = tcompnames.ToString();
                            html_CustComplIsRepeat = trepeat.ToString();
                        }
                        // These replacements run whether or not the list had rows; with no rows
                        // the tokens become empty strings.
                        htmlContent = htmlContent.Replace("[cust_compl_names_list]", html_CustComplList);
                        htmlContent = htmlContent.Replace("[cust_compl_repeat_list]", html_CustComplIsRepeat);

                        //Advisor
                        htmlContent = htmlContent.Replace("[advisor]", HttpUtility.HtmlEncode(rec.Advisor));

                        //TyreDetails
                        htmlContent = htmlContent.Replace("[fr_rh]", HttpUtility.HtmlEncode(rec.FrRh));
                        htmlContent = htmlContent.Replace("[fr_lh]", HttpUtility.HtmlEncode(rec.FrLh));
                        htmlContent = htmlContent.Replace("[rr_rh]", HttpUtility.HtmlEncode(rec.RrRh));
                        htmlContent = htmlContent.Replace("[rr_lh]", HttpUtility.HtmlEncode(rec.RrLh));

                        //Est Details
                        htmlContent = htmlContent.Replace("[est_cost]", Common.Common.FormatAmountWithCommaNoDecimal(rec.EstCost));
                        htmlContent = htmlContent.Replace("[est_date]", rec.EstDate);
                        htmlContent = htmlContent.Replace("[est_time]", rec.EstTime);
                        htmlContent = htmlContent.Replace("[btry_vltg]", HttpUtility.HtmlEncode(rec.BatryVoltg));
                        // Each of the five fuel levels has its own token and record string, so the
                        // record alone decides how each level is marked.
                        htmlContent = htmlContent.Replace("[is_fuel_empty]", rec.Fuel_Empty);
                        htmlContent = htmlContent.Replace("[is_fuel_1_4th]", rec.Fuel_Qrtr);
                        htmlContent = htmlContent.Replace("[is_fuel_half]", rec.Fuel_Half);
                        htmlContent = htmlContent.Replace("[is_fuel_3_4th]", rec.Fuel_34th);
                        htmlContent = htmlContent.Replace("[is_fuel_full]", rec.Fuel_Full);
                        htmlContent = htmlContent.Replace("[grvty_1]", rec.Gravity1);
                        htmlContent = htmlContent.Replace("[grvty_2]", rec.Gravity2);
                        htmlContent = htmlContent.Replace("[grvty_3]", rec.Gravity3);
                        htmlContent = htmlContent.Replace("[grvty_4]", rec.Gravity4);
                        htmlContent = htmlContent.Replace("[grvty_5]", rec.Gravity5);
                        htmlContent = htmlContent.Replace("[grvty_6]", rec.Gravity6);

                        //Labour Details
                        if (rec.LabourList != null && rec.LabourList.Any())
                        {
                            // Labour rows are built like the complaint rows: one sub-template is
                            // read once, filled for each entry and appended in list order.
                            var temp = new StringBuilder();
                            string tempHtmlContent = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardLabourHtmlPath));
                            foreach (var r in rec.LabourList)
                            {
                                // Code, name and remarks are HTML-encoded, while Time and Charge
                                // go through the Common.Common amount helpers instead.
                                temp.Append(tempHtmlContent.Replace("[lbr_code]", HttpUtility.HtmlEncode(r.Code))
                                    .Replace("[lbr_time]", Common.Common.FormatAmountWithoutComma(r.Time))
                                    .Replace("[lbr_desc]", HttpUtility.HtmlEncode(r.Name))
                                    .Replace("[lbr_chrg]", Common.Common.FormatAmountWithComma(r.Charge))
                                    .Replace("[lbr_remarks]", HttpUtility.HtmlEncode(r.Remarks)));
                            }
                            html_LabourList = temp.ToString();
                        }
                        // The rows are fully filled before insertion, so no [lbr_*] tokens from
                        // the sub-template remain in the main HTML.
                        htmlContent = htmlContent.Replace("[lbr_list]", html_LabourList);
                        // The labour total comes from rec.TotalLabour and not from the rows above,
                        // so it matches them only if the lookup returns consistent values. Like
                        // EstCost, it uses FormatAmountWithCommaNoDecimal, while the row values
                        // use other helpers.
                        htmlContent = htmlContent.Replace("[lbr_total]", Common.Common.FormatAmountWithCommaNoDecimal(rec.TotalLabour));

                        //Work Shop Records
                        htmlContent = htmlContent.Replace("[bay_no]", HttpUtility.HtmlEncode(rec.BayNo));
                        htmlContent = htmlContent.Replace("[mechanic]", HttpUtility.HtmlEncode(rec.Mechanic));
                        htmlContent = htmlContent.Replace("[in_time]", rec.TimeIn);
                        htmlContent = htmlContent.Replace("[jc_start_date]", rec.StartDate);
                        htmlContent = htmlContent.Replace("[jc_start_time]", rec.StartTime);
                        htmlContent = htmlContent.Replace("[jc_finish_date]", rec.FinishDate);
                        htmlContent = htmlContent.Replace("[jc_finish_time]", rec.FinishTime);
                        htmlContent = htmlContent.Replace("[next_srv_hrs]", HttpUtility.HtmlEncode(rec.NextSrvHours));
                        htmlContent = htmlContent.Replace("[next_srv_date]", rec.NextSrvDate);

                        //General Checklist
                        if (rec.GenChkList != null && rec.GenChkList.Any())
                        {
                            // Each checklist row puts the encoded item name beside the record's
                            // Remarks, which is inserted without encoding as the yes/no cell.
                            var temp = new StringBuilder();
                            string tempHtmlContent = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardGenChklstHtmlPath));
                            foreach (var r in rec.GenChkList)
                            {
                                temp.Append(tempHtmlContent.Replace("[chklst_name]", HttpUtility.HtmlEncode(r.Name))
                                    .Replace("[chklst_yes_no]", r.Remarks));
                            }
                            html_GenChkList = temp.ToString();
                        }
                        htmlContent = htmlContent.Replace("[gen_chklst]", html_GenChkList);
                        // [prev_srv_show] is filled with a display value: block when a previous
                        // job card number exists, none otherwise. The previous-service tokens
                        // below are still replaced in both cases, using whatever the record holds.
                        if (!string.IsNullOrEmpty(rec.PrevJobcardNo)) //Prev Service History if PrevJobCardNo is not null
                        {
                            htmlContent = htmlContent.Replace("[prev_srv_show]", "block");
                        }
                        else
                        {
                            htmlContent = htmlContent.Replace("[prev_srv_show]", "none");
                        }
                        htmlContent = htmlContent.Replace("[prev_jc_no]", HttpUtility.HtmlEncode(rec.PrevJobcardNo));
                        htmlContent = htmlContent.Replace("[prev_jc_date]", rec.PrevJobcardDate);
                        htmlContent = htmlContent.Replace("[prev_jc_hrs]", HttpUtility.HtmlEncode(rec.PrevJobcardHours));
                        htmlContent = htmlContent.Replace("[prev_srv_type]", HttpUtility.HtmlEncode(rec.PrevSrvType));
                        htmlContent = htmlContent.Replace("[prev_srv_subtype]", HttpUtility.HtmlEncode(rec.PrevSrvSubType));
                        htmlContent = htmlContent.Replace("[prev_srv_mechanic]", HttpUtility.HtmlEncode(rec.PrevMechanic));
                        htmlContent = htmlContent.Replace("[prev_srv_advisor]", HttpUtility.HtmlEncode(rec.PrevAdvisor));
                        // The previous labour, parts and total amounts are read straight from the
                        // record; none of them is computed here.
                        htmlContent = htmlContent.Replace("[prev_srv_lbr_amt]", Common.Common.FormatAmountWithComma(rec.PrevLabourAmt));
                        htmlContent = htmlContent.Replace("[prev_srv_parts_amt]", Common.Common.FormatAmountWithComma(rec.PrevPartsAmt));
                        htmlContent = htmlContent.Replace("[prev_srv_tot_amt]", Common.Common.FormatAmountWithComma(rec.PrevTotalAmt));

                        //Previous Service Complaint list
                        if (rec.PrevComplList != null && rec.PrevComplList.Any())
                        {
                            // Previous complaints use their own sub-template. Its [compl_name]
                            // token is replaced only inside that template, so it does not touch
                            // the current complaint rows already inserted.
                            var temp = new StringBuilder();
                            string tempHtmlContent = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardPrevComplHtmlPath));
                            foreach (var r in rec.PrevComplList)
                            {
                                temp.Append(tempHtmlContent.Replace("[compl_name]", HttpUtility.HtmlEncode(r.Name)));
                            }
                            html_PrevComplList = temp.ToString();
                        }
                        htmlContent = htmlContent.Replace("[prev_compl_list]", html_PrevComplList);

                        //Part Details
                        string partTable = string.Empty;
                        // partTable stays empty when there are no parts, and that empty value
                        // later sets [part_display] to none.
                        if (rec.lstJobPart != null && rec.lstJobPart.Any())
                        {
                            var partTableRecord = new StringBuilder();
                            string tempHtmlContent = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardPartHtmlPath));
                            foreach (var r in rec.lstJobPart)
                            {
                                // Each part row fills fifteen tokens: SrNo and Qty through
                                // ToString, part number, HSN code and description HTML-encoded,
                                // and the ten price, discount, taxable, tax rate, tax amount and
                                // total values through FormatAmountWithoutComma.
                                partTableRecord.Append(tempHtmlContent.Replace("[srl_no]", r.SrNo.ToString())
                                        .Replace("[part_no]", HttpUtility.HtmlEncode(r.PartNo))
                                        .Replace("[hsn_code]", HttpUtility.HtmlEncode(r.HSNCode))
                                        .Replace("[part_desc]", HttpUtility.HtmlEncode(r.PartDesc))
                                        .Replace("[qty]", r.Qty.ToString())
                                        .Replace("[sell_price]", Common.Common.FormatAmountWithoutComma(r.SellPrice))
                                        .Replace("[discount]", Common.Common.FormatAmountWithoutComma(r.Discount))
                                        .Replace("[taxable]", Common.Common.FormatAmountWithoutComma(r.Taxable))
                                        .Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(r.CGSTRate))
                                        .Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(r.CGSTAmount))
                                        .Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(r.SGSTRate))
                                        .Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(r.SGSTAmount))
                                        .Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(r.IGSTRate))
                                        .Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(r.IGSTAmount))
                                        .Replace("[total]", Common.Common.FormatAmountWithoutComma(r.Total)));
                            }

                            partTable = partTableRecord.ToString();
                        }
                        htmlContent = htmlContent.Replace("[parts]", partTable);
                        // Visibility is decided from the rendered rows, not from the list itself:
                        // no parts gives none, and any non-blank rows give block.
                        htmlContent = htmlContent.Replace("[part_display]", string.IsNullOrWhiteSpace(partTable) ? "none" : "block");

                        //Parts Total
                        htmlContent = htmlContent.Replace("[tot_part_qty]", Common.Common.FormatAmountWithoutComma(rec.Tot_Part_Qty));
                        // Part totals are the record's own Tot_Part_* values, not sums of the rows
                        // above.
                        htmlContent = htmlContent.Replace("[tot_part_sell_price]", Common.Common.FormatAmountWithoutComma(rec.Tot_Part_SellPrice));
                        htmlContent = htmlContent.Replace("[tot_part_discount]", Common.Common.FormatAmountWithoutComma(rec.Tot_Part_Discount));
                        htmlContent = htmlContent.Replace("[tot_part_taxable]", Common.Common.FormatAmountWithoutComma(rec.Tot_Part_Taxable));
                        htmlContent = htmlContent.Replace("[tot_part_cgst]", Common.Common.FormatAmountWithoutComma(rec.Tot_Part_CGST));
                        htmlContent = htmlContent.Replace("[tot_part_sgst]", Common.Common.FormatAmountWithoutComma(rec.Tot_Part_SGST));
                        htmlContent = htmlContent.Replace("[tot_part_igst]", Common.Common.FormatAmountWithoutComma(rec.Tot_Part_IGST));
                        htmlContent = htmlContent.Replace("[tot_part_total]", Common.Common.FormatAmountWithoutComma(rec.Tot_Part_Total));

                        // Both path formats take CompanyId as {0} and DealerId as {1}. savePath is
                        // where the file is written, and getPath is the prefix of the returned
                        // location, as the res == 0 branch also shows.
                        string savePath = string.Format(Common.Common.JobcardSavePath, req.CompanyId, req.DealerId);
                        string getPath = string.Format(Common.Common.JobcardGetPath, req.CompanyId, req.DealerId);
                        // The name joins the alphanumeric-only customer name, the job card number
                        // and DateTime.Now.Ticks with underscores; for example, parts X and Y at
                        // tick 1000 give X_Y_1000.pdf. The tick value keeps names from repeated
                        // generations apart unless two calls fall on the same tick.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(rec.CustomerName), Common.Common.AlphaNumericOnly(rec.JobcardNo), DateTime.Now.Ticks.ToString());
                        // An empty return is treated as a failed conversion below; a non-empty one
                        // is the path handed back to the caller.
                        filepath = FileUploadHelper.SaveHTMLtoPDF(htmlContent, savePath, pdf_name, getPath);

                        if (!string.IsNullOrEmpty(filepath))
                        {
                            // Stores pdf_name against the job card. A negative result sets msg but
                            // keeps filepath, so the caller still receives the new path together
                            // with the message.
                            res = _ServiceManagementService.UpdateJobcardPDF(req, pdf_name);
                            if (res < 0)
                            {
                                // Only a negative result counts as a failed update; zero and
                                // positive values are accepted.
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating Jobcard PDF");
                            }
                        }
                        else
                        {
                            // A failed conversion leaves filepath empty, so the caller falls back
                            // to this message.
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating Jobcard PDF");
                        }
                    }
                    else if (res == 0)
                    {
                        // No new PDF is made here: the stored name returned through pdf_name is
                        // appended to the get path, so an empty stored name yields the folder
                        // prefix alone.
                        filepath = string.Format(Common.Common.JobcardGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (res == -99)
                    {
                        // -99 is reported with the Error code; the other known codes below use
                        // Fail.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (res == -1)
                    {
                        // -1 is reported as an invalid user.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (res == -2)
                    {
                        // -2, which is also the starting value of res, is reported as an invalid
                        // job card.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard");
                    }
                    else
                    {
                        // Any other code, including a positive code with a null record, ends here.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // Reached before any service call, so pdf_name and email are left as the
                    // caller passed them.
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Only logs; msg is not set here, so after an empty path the caller finds whatever
                // msg held before the exception.
                log.Error(string.Concat("Error in GetJobcardPDFUrl"), ex);
            }

            // A non-empty value here can still come with a message in msg, as in the failed-update
            // case.
            return filepath;
        }

        #endregion Private Methods

        #region public methods
        /// <summary>
        /// POST endpoint at route FM_GetWarrantyClaimPDF. On success Response.Type holds the
        /// success marker and Response.Text the PDF path; otherwise Type carries a formatted
        /// failure and Text stays empty.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_GetWarrantyClaimPDF")]
        public Response FM_GetWarrantyClaimPDF(M_Get_Warranty_Claim_PDF req)
        {
            Response response = new Response();
            // Text starts empty, so every failure response carries an empty string rather than
            // null.
            response.Text = "";
            try
            {
                // The same positivity checks as the job card helper, with ClaimId in place of
                // JobcardId, so a bad request never reaches FM_GetClaimPDFUrl.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ClaimId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // msg, email and pdf_name start empty and are passed by ref; only filepath and
                    // msg are read afterwards.
                    string filepath = FM_GetClaimPDFUrl(req, ref msg, ref email, ref pdf_name);
                    // A non-empty path takes priority over any message, so a msg set alongside a
                    // path is not reported.
                    if (!string.IsNullOrEmpty(filepath))
                    {
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = filepath;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // msg is used as the response type as-is, since the helper already formats
                        // it with FailResponseFormat.
                        response.Type = msg;
                    }
                    else
                    {
                        // Reached when the helper returns neither a path nor a message.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // Invalid input is answered without calling the helper at all.
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions that escape the helper become an error response instead of
                // propagating, so the endpoint returns a Response in every case.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error(string.Concat("Error in GetWarrantyClaimPDF"), ex);
            }
            // On every failure branch Text is the empty string set at the start.
            return response;
        }
        #endregion
    }
}

/*
 * Builds a machinery job card PDF from HTML templates and exposes two POST endpoints: one saves
 * machinery warranty claims and one saves spare receiving records. The private PDF method loads
 * job card data through _ServiceManagementService and fills bracketed placeholders in a template
 * file. It expands each list section from its own row template, renders the page through
 * FileUploadHelper, and then records the PDF name back through the service. All three methods turn
 * the service's integer result codes into failure strings built with FailResponseFormat, and all
 * three log exceptions through the shared log.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.User;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using Zalbevan.CDMS.BusinessModel.Base;
using System.IO;
using SelectPdf;
using System.Text;
using QRCoder;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Zalbevan.CDMS.Repository.Contracts.Master;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        #region ============= Private Methods =============

        /// <summary>
        /// Returns the URL or file name of the job card PDF, or an empty string when none is
        /// produced; the failure text goes out through msg. The service fills email and pdf_name by
        /// ref. This method only passes email through, and it overwrites pdf_name when it renders a
        /// new PDF. When the service reports code 0, no rendering happens; the result is built from
        /// the get path and the pdf_name the service supplied.
        /// </summary>
        private string GetJobcardPDFUrlMachinery(M_GetJobcardPDF req, ref string msg, ref string email, ref string pdf_name)
        {
            // Stays empty on every failure path, so callers can test for an empty result before
            // reading msg.
            string resFileName = string.Empty;
            try
            {
                // Each id must be positive; a null request or any id of zero or less goes straight
                // to the InvalidInput message without a service call.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.JobcardId > 0)
                {
                    // The service overwrites this code through ref. If it were left at -2, the
                    // branch below would report "Invalid Jobcard".
                    int res = -2;
                    M_Jobcard_Details JobcardData = _ServiceManagementService.GetJobcardDetailsMachinery(req, ref res, ref pdf_name, ref email);

                    // A positive code with data renders a new PDF. The other codes are handled by
                    // the else-if chain below: 0, -99, -1, -2 and anything else.
                    if (res > 0 && JobcardData != null)
                    {
                        log.Info("JobcardHtmlPath: " + HttpContext.Current.Server.MapPath(Common.Common.JobcardHtmlPath));

                        // The whole template is read from disk on every call and then rewritten
                        // step by step. Each string.Replace swaps every occurrence of a
                        // placeholder, so a tag used twice in the template is filled in both
                        // places.
                        string html = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardHtmlPath));

                        // These fragments start empty. If a list is null or has no items, its
                        // placeholder is replaced with an empty string and the section renders
                        // blank instead of showing the raw tag.
                        string CustComplHtml = string.Empty;
                        string CustComplRepeatHtml = string.Empty;
                        string LabourHtml = string.Empty;
                        string GenChkHtml = string.Empty;
                        string PrevSrvHtml = string.Empty;

                        int DealerId = req.DealerId;

                        // The dealer logo source is filled only when a logo file name is found.
                        // Otherwise it stays empty for this request.
                        string dealerLogoFileName = _configurationService.GetDealerLogoFileNameById(DealerId);
                        string dealerLogoSrc = string.Empty;
                        if (!string.IsNullOrEmpty(dealerLogoFileName))
                        {
                            dealerLogoSrc = ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + dealerLogoFileName;
                        }

                        // Must run before AppConfiguration is read, so that LogoSrc and
                        // CompanyName hold loaded values for the replacements that follow.
                        ConfigurationLoader.LoadAppConfiguration();
                        // The logo sources and brand name go in without HTML encoding, unlike the
                        // dealer and customer fields below, which all pass through HtmlEncode.
                        html = html.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        html = html.Replace("[Dealerlogo]", dealerLogoSrc);
                        html = html.Replace("[brand_name]", AppConfiguration.CompanyName);

                        html = html.Replace("[dlr_name]", HttpUtility.HtmlEncode(JobcardData.DealerName));
                        html = html.Replace("[dlr_loc]", HttpUtility.HtmlEncode(JobcardData.DealerLocation));
                        html = html.Replace("[dlr_gst]", HttpUtility.HtmlEncode(JobcardData.DealerGST.ToUpper()));
                        html = html.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(JobcardData.DealerAddress));
                        html = html.Replace("[dlr_pin]", HttpUtility.HtmlEncode(JobcardData.DealerPincode));
                        html = html.Replace("[dlr_phno]", HttpUtility.HtmlEncode(JobcardData.DealerPhoneNo));
                        html = html.Replace("[dlr_code]", HttpUtility.HtmlEncode(JobcardData.DealerCode));
                        html = html.Replace("[jc_no]", HttpUtility.HtmlEncode(JobcardData.JobcardNo));
                        html = html.Replace("[jc_date]", HttpUtility.HtmlEncode(JobcardData.JobcardDate));
                        html = html.Replace("[stand_by]", HttpUtility.HtmlEncode(JobcardData.StandBy));
                        html = html.Replace("[jc_time]", HttpUtility.HtmlEncode(JobcardData.JobcardTime));
                        html = html.Replace("[srv_loc]", HttpUtility.HtmlEncode(JobcardData.JobcardLocation));

                        html = html.Replace("[chasis_no]", HttpUtility.HtmlEncode(JobcardData.ChasisNo));
                        html = html.Replace("[engine_no]", HttpUtility.HtmlEncode(JobcardData.EngineNo));
                        html = html.Replace("[mtrl_desc]", HttpUtility.HtmlEncode(JobcardData.Material));
                        html = html.Replace("[reg_no]", HttpUtility.HtmlEncode(JobcardData.VehRegNo));
                        html = html.Replace("[cust_name]", HttpUtility.HtmlEncode(JobcardData.CustomerName));
                        html = html.Replace("[father_name]", HttpUtility.HtmlEncode(JobcardData.FatherName));
                        html = html.Replace("[cust_village]", HttpUtility.HtmlEncode(JobcardData.Village));
                        html = html.Replace("[cust_phone]", HttpUtility.HtmlEncode(JobcardData.CustomerPhone));
                        html = html.Replace("[awdd_date]", HttpUtility.HtmlEncode(JobcardData.AWDDDate));
                        html = html.Replace("[hmr]", HttpUtility.HtmlEncode(JobcardData.MeterReading));
                        html = html.Replace("[srv_date_1]", HttpUtility.HtmlEncode(JobcardData.Srv_Date_1));
                        html = html.Replace("[srv_date_2]", HttpUtility.HtmlEncode(JobcardData.Srv_Date_2));
                        html = html.Replace("[srv_date_3]", HttpUtility.HtmlEncode(JobcardData.Srv_Date_3));
                        html = html.Replace("[srv_date_4]", HttpUtility.HtmlEncode(JobcardData.Srv_Date_4));
                        html = html.Replace("[srv_date_5]", HttpUtility.HtmlEncode(JobcardData.Srv_Date_5));
                        html = html.Replace("[srv_date_6]", HttpUtility.HtmlEncode(JobcardData.Srv_Date_6));
                        html = html.Replace("[srv_date_7]", HttpUtility.HtmlEncode(JobcardData.Srv_Date_7));
                        html = html.Replace("[srv_date_8]", HttpUtility.HtmlEncode(JobcardData.Srv_Date_8));
                        html = html.Replace("[srv_hrs_1]", HttpUtility.HtmlEncode(JobcardData.Srv_Hours_1));
                        html = html.Replace("[srv_hrs_2]", HttpUtility.HtmlEncode(JobcardData.Srv_Hours_2));
                        html = html.Replace("[srv_hrs_3]", HttpUtility.HtmlEncode(JobcardData.Srv_Hours_3));
                        html = html.Replace("[srv_hrs_4]", HttpUtility.HtmlEncode(JobcardData.Srv_Hours_4));
                        html = html.Replace("[srv_hrs_5]", HttpUtility.HtmlEncode(JobcardData.Srv_Hours_5));
                        html = html.Replace("[srv_hrs_6]", HttpUtility.HtmlEncode(JobcardData.Srv_Hours_6));
                        html = html.Replace("[srv_hrs_7]", HttpUtility.HtmlEncode(JobcardData.Srv_Hours_7));
                        html = html.Replace("[srv_hrs_8]", HttpUtility.HtmlEncode(JobcardData.Srv_Hours_8));
                        // These four flags and the fuel flags further down are inserted as given,
                        // without encoding, so whatever the service returns lands in the markup
                        // unchanged.
                        html = html.Replace("[is_free]", JobcardData.IsFree);
                        html = html.Replace("[is_paid]", JobcardData.IsPaid);
                        html = html.Replace("[is_accident]", JobcardData.IsAccident);
                        html = html.Replace("[is_doorstep]", JobcardData.IsDoorStep);

                        html = html.Replace("[failure_date]", HttpUtility.HtmlEncode(JobcardData.FailureDate));
                        html = html.Replace("[failure_hrs]", HttpUtility.HtmlEncode(JobcardData.FailureHours));

                        //Customer Complaint
                        if (JobcardData.CustComplList != null && JobcardData.CustComplList.Any())
                        {
                            // Two builders are filled in the same loop: one for complaint names
                            // and one for repeat flags. Row n of each therefore belongs to the
                            // same complaint, in list order.
                            StringBuilder sb_cust_compl = new StringBuilder();
                            StringBuilder sb_cust_compl_repeat = new StringBuilder();

                            // The row templates are read only when there is at least one
                            // complaint, and each is then copied once per item.
                            CustComplHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardCustComplNameHtmlPath));
                            CustComplRepeatHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardCustComplRepeatHtmlPath));

                            foreach (M_Jobcard_Cust_Complaint item in JobcardData.CustComplList)
                            {
                                // Each complaint copies the name row template with its serial
                                // number and encoded name. Two complaints give two concatenated
                                // rows, which together replace [cust_compl_names_list].
                                sb_cust_compl.Append(CustComplHtml.Replace("[srl_no]", item.SrNo.ToString()).Replace("[compl_name]", HttpUtility.HtmlEncode(item.Name)));
                                sb_cust_compl_repeat.Append(CustComplRepeatHtml.Replace("[is_rept]", item.IsRepeat.ToString()));
                            }
                            // The fragment variables are reused to hold the finished rows, so the
                            // outer Replace gets either the built rows or the empty default.
                            CustComplHtml = sb_cust_compl.ToString();
                            CustComplRepeatHtml = sb_cust_compl_repeat.ToString();
                        }
                        html = html.Replace("[cust_compl_names_list]", CustComplHtml);
                        html = html.Replace("[cust_compl_repeat_list]", CustComplRepeatHtml);


                        html = html.Replace("[advisor]", HttpUtility.HtmlEncode(JobcardData.Advisor));
                        html = html.Replace("[fr_rh]", HttpUtility.HtmlEncode(JobcardData.FrRh));
                        html = html.Replace("[fr_lh]", HttpUtility.HtmlEncode(JobcardData.FrLh));
                        html = html.Replace("[rr_rh]", HttpUtility.HtmlEncode(JobcardData.RrRh));
                        html = html.Replace("[rr_lh]", HttpUtility.HtmlEncode(JobcardData.RrLh));
                        // The estimate uses the no-decimal comma format, while labour row charges
                        // use FormatAmountWithComma and part rows use the plain format without
                        // commas.
                        html = html.Replace("[est_cost]", Common.Common.FormatAmountWithCommaNoDecimal(JobcardData.EstCost));
                        html = html.Replace("[est_date]", HttpUtility.HtmlEncode(JobcardData.EstDate));
                        html = html.Replace("[est_time]", HttpUtility.HtmlEncode(JobcardData.EstTime));
                        html = html.Replace("[btry_vltg]", HttpUtility.HtmlEncode(JobcardData.BatryVoltg));
                        html = html.Replace("[is_fuel_empty]", JobcardData.Fuel_Empty);
                        html = html.Replace("[is_fuel_1_4th]", JobcardData.Fuel_Qrtr);
                        html = html.Replace("[is_fuel_half]", JobcardData.Fuel_Half);
                        html = html.Replace("[is_fuel_3_4th]", JobcardData.Fuel_34th);
                        html = html.Replace("[is_fuel_full]", JobcardData.Fuel_Full);

                        html = html.Replace("[grvty_1]", HttpUtility.HtmlEncode(JobcardData.Gravity1));
                        html = html.Replace("[grvty_2]", HttpUtility.HtmlEncode(JobcardData.Gravity2));
                        html = html.Replace("[grvty_3]", HttpUtility.HtmlEncode(JobcardData.Gravity3));
                        html = html.Replace("[grvty_4]", HttpUtility.HtmlEncode(JobcardData.Gravity4));
                        html = html.Replace("[grvty_5]", HttpUtility.HtmlEncode(JobcardData.Gravity5));
                        html = html.Replace("[grvty_6]", HttpUtility.HtmlEncode(JobcardData.Gravity6));

                        //LABOUR CODE
                        if (JobcardData.LabourList != null && JobcardData.LabourList.Any())
                        {
                            StringBuilder sb_lbr = new StringBuilder();

                            // The labour row template holds five placeholders, and each item fills
                            // its own copy with code, time, description, charge and remarks.
                            LabourHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardLabourHtmlPath));

                            foreach (M_Jobcard_Labour item in JobcardData.LabourList)
                            {
                                sb_lbr.Append(LabourHtml.Replace(
                                    "[lbr_code]", HttpUtility.HtmlEncode(item.Code)).Replace(
                                    "[lbr_time]", Common.Common.FormatAmountWithoutComma(item.Time)).Replace(
                                    "[lbr_desc]", HttpUtility.HtmlEncode(item.Name)).Replace(
                                    "[lbr_chrg]", Common.Common.FormatAmountWithComma(item.Charge)).Replace(
                                    "[lbr_remarks]", HttpUtility.HtmlEncode(item.Remarks))
                                    );
                            }
                            LabourHtml = sb_lbr.ToString();
                        }
                        html = html.Replace("[lbr_list]", LabourHtml);
                        // The labour total comes from JobcardData.TotalLabour as the service
                        // supplied it; it is not summed from the rows built above.
                        html = html.Replace("[lbr_total]", Common.Common.FormatAmountWithCommaNoDecimal(JobcardData.TotalLabour));

                        html = html.Replace("[bay_no]", HttpUtility.HtmlEncode(JobcardData.BayNo));
                        html = html.Replace("[mechanic]", HttpUtility.HtmlEncode(JobcardData.Mechanic));
                        html = html.Replace("[in_time]", HttpUtility.HtmlEncode(JobcardData.TimeIn));

                        html = html.Replace("[jc_start_date]", HttpUtility.HtmlEncode(JobcardData.StartDate));
                        html = html.Replace("[jc_start_time]", HttpUtility.HtmlEncode(JobcardData.StartTime));
                        html = html.Replace("[jc_finish_date]", HttpUtility.HtmlEncode(JobcardData.FinishDate));
                        html = html.Replace("[jc_finish_time]", HttpUtility.HtmlEncode(JobcardData.FinishTime));
                        html = html.Replace("[next_srv_hrs]", HttpUtility.HtmlEncode(JobcardData.NextSrvHours));
                        html = html.Replace("[next_srv_date]", HttpUtility.HtmlEncode(JobcardData.NextSrvDate));

                        //General Check List
                        if (JobcardData.GenChkList != null && JobcardData.GenChkList.Any())
                        {
                            StringBuilder sb_genchk = new StringBuilder();

                            // Each general checklist row shows the item name and the encoded
                            // Remarks value in the yes/no column.
                            GenChkHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardGenChklstHtmlPath));

                            foreach (M_Jobcard_Gen_Chklst item in JobcardData.GenChkList)
                            {
                                sb_genchk.Append(
                                    GenChkHtml
                                    .Replace("[chklst_name]", HttpUtility.HtmlEncode(item.Name))
                                    .Replace("[chklst_yes_no]", HttpUtility.HtmlEncode(item.Remarks))
                                    );
                            }
                            GenChkHtml = sb_genchk.ToString();
                        }
                        html = html.Replace("[gen_chklst]", GenChkHtml);

                        //Previous Service
                        if (!string.IsNullOrEmpty(JobcardData.PrevJobcardNo))
                            html = html.Replace("[prev_srv_show]", "block");
                        else
                            html = html.Replace("[prev_srv_show]", "none");

                        html = html.Replace("[prev_jc_no]", HttpUtility.HtmlEncode(JobcardData.PrevJobcardNo));
                        html = html.Replace("[prev_jc_date]", HttpUtility.HtmlEncode(JobcardData.PrevJobcardDate));
                        html = html.Replace("[prev_jc_hrs]", HttpUtility.HtmlEncode(JobcardData.PrevJobcardHours));
                        html = html.Replace("[prev_srv_type]", HttpUtility.HtmlEncode(JobcardData.PrevSrvType));
                        html = html.Replace("[prev_srv_subtype]", HttpUtility.HtmlEncode(JobcardData.PrevSrvSubType));
                        html = html.Replace("[prev_srv_mechanic]", HttpUtility.HtmlEncode(JobcardData.PrevMechanic));
                        html = html.Replace("[prev_srv_advisor]", HttpUtility.HtmlEncode(JobcardData.PrevAdvisor));
                        // Previous-service amounts use FormatAmountWithComma, matching the labour
                        // row charges rather than the part columns.
                        html = html.Replace("[prev_srv_lbr_amt]", Common.Common.FormatAmountWithComma(JobcardData.PrevLabourAmt));
                        html = html.Replace("[prev_srv_parts_amt]", Common.Common.FormatAmountWithComma(JobcardData.PrevPartsAmt));
                        html = html.Replace("[prev_srv_tot_amt]", Common.Common.FormatAmountWithComma(JobcardData.PrevTotalAmt));


                        // The snippet is loaded only when PrevComplList has items, and the rows
                        // are built from PrevComplList. Each row takes its complaint name from a
                        // PrevComplList item.
                        if (JobcardData.PrevComplList != null && JobcardData.PrevComplList.Any())
                        {
                            StringBuilder sb_prevcompl = new StringBuilder();

                            PrevSrvHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardPrevComplHtmlPath));

                            foreach (var item in JobcardData.PrevComplList)
                            {
                                sb_prevcompl.Append(
                                    PrevSrvHtml.Replace("[compl_name]", HttpUtility.HtmlEncode(item.Name))
                                    );
                            }
                            PrevSrvHtml = sb_prevcompl.ToString();
                        }
                        html = html.Replace("[prev_compl_list]", PrevSrvHtml);

                        //Part Code
                        string Parts = string.Empty;
                        if (JobcardData.lstJobPart != null && JobcardData.lstJobPart.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            // Unlike the other lists, the part row template is read into a local,
                            // because only this block uses it.
                            string partHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardPartHtmlPath));

                            foreach (M_Jobcard_Part item in JobcardData.lstJobPart)
                            {
                                // Fills one part row: serial number and quantity via ToString,
                                // text fields HTML-encoded, and all money and tax rates through
                                // FormatAmountWithoutComma. The CGST, SGST and IGST rate and
                                // amount pairs each come from the item, with nothing computed
                                // here.
                                sb.Append(partHtml.Replace("[srl_no]", item.SrNo.ToString()).Replace("[part_no]", HttpUtility.HtmlEncode(item.PartNo)).Replace("[hsn_code]", HttpUtility.HtmlEncode(item.HSNCode)).Replace("[part_desc]", HttpUtility.HtmlEncode(item.PartDesc)).Replace("[qty]", item.Qty.ToString()).Replace("[sell_price]", Common.Common.FormatAmountWithoutComma(item.SellPrice)).Replace("[discount]", Common.Common.FormatAmountWithoutComma(item.Discount)).Replace("[taxable]", Common.Common.FormatAmountWithoutComma(item.Taxable)).Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(item.CGSTRate)).Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(item.CGSTAmount)).Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(item.SGSTRate)).Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(item.SGSTAmount)).Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(item.IGSTRate)).Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(item.IGSTAmount)).Replace("[total]", Common.Common.FormatAmountWithoutComma(item.Total)));
                            }
                            Parts = sb.ToString();
                        }

                        html = html.Replace("[parts]", Parts);
                        // The parts table is hidden when no rows were built. Because an empty list
                        // leaves Parts as string.Empty, IsNullOrWhiteSpace is true and the display
                        // value becomes "none".
                        html = html.Replace("[part_display]", string.IsNullOrWhiteSpace(Parts) ? "none" : "block");
                        //Part sum
                        html = html.Replace("[tot_part_qty]", Common.Common.FormatAmountWithoutComma(JobcardData.Tot_Part_Qty));
                        // The part totals are the service's precomputed sums. They are filled even
                        // when the parts table is hidden.
                        html = html.Replace("[tot_part_sell_price]", Common.Common.FormatAmountWithoutComma(JobcardData.Tot_Part_SellPrice));
                        html = html.Replace("[tot_part_discount]", Common.Common.FormatAmountWithoutComma(JobcardData.Tot_Part_Discount));
                        html = html.Replace("[tot_part_taxable]", Common.Common.FormatAmountWithoutComma(JobcardData.Tot_Part_Taxable));
                        html = html.Replace("[tot_part_cgst]", Common.Common.FormatAmountWithoutComma(JobcardData.Tot_Part_CGST));
                        html = html.Replace("[tot_part_sgst]", Common.Common.FormatAmountWithoutComma(JobcardData.Tot_Part_SGST));
                        html = html.Replace("[tot_part_igst]", Common.Common.FormatAmountWithoutComma(JobcardData.Tot_Part_IGST));
                        html = html.Replace("[tot_part_total]", Common.Common.FormatAmountWithoutComma(JobcardData.Tot_Part_Total));

                        // The save path and the get path come from the same format strings, filled
                        // with CompanyId then DealerId. Files are therefore kept apart per company
                        // and dealer, and the returned URL points at the matching folder.
                        string savePath = string.Format(Common.Common.JobcardSavePath, req.CompanyId, req.DealerId);
                        string getPath = string.Format(Common.Common.JobcardGetPath, req.CompanyId, req.DealerId);
                        // Joins the customer name, job card number and current tick count with
                        // underscores. For example, the parts "Ram", "JC12" and 638000000000000000
                        // give "Ram_JC12_638000000000000000.pdf". The tick count keeps names from
                        // repeated renders of the same job card apart.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(JobcardData.CustomerName), Common.Common.AlphaNumericOnly(JobcardData.JobcardNo), DateTime.Now.Ticks.ToString());

                        // An empty result from the renderer is treated as a failed render in the
                        // branch below.
                        resFileName = FileUploadHelper.SaveHTMLtoPDF(html, savePath, pdf_name, getPath);

                        // The new file name is written back only after a successful render, so the
                        // job card never records a PDF that was not produced.
                        if (!string.IsNullOrEmpty(resFileName))
                        {
                            //Update the Jobcard Table update the Job_Card_PDF_name with the file name
                            res = _ServiceManagementService.UpdateJobcardPDF(req, pdf_name);

                            // res is reused for the update's result. Only a negative code counts
                            // as failure; the rendered URL is still returned, with the error text
                            // in msg.
                            if (res < 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating Jobcard PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating Jobcard PDF");
                        }
                    }
                    else if (res == 0)
                    {
                        // No rendering happens here: the URL combines the dealer's get path with
                        // the pdf_name that the service returned through ref.
                        resFileName = string.Format(Common.Common.JobcardGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (res == -99)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (res == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (res == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard");
                    }
                    else
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed and msg is left unchanged. resFileName is returned as
                // it stood: empty unless the render had already succeeded before the throw.
                log.Error("Error in GetJobcardPDFUrl", ex);
            }
            return resFileName;
        }

        #endregion

        #region ==================== START :: Machinery =====================

        /// <summary>
        /// Saves a batch of machinery warranty claims. On success, Text holds the service's whole
        /// response list serialized as JSON; on failure, Type holds the failure string.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        [Route("SaveWarrantyClaimMachinery")]
        public Response SaveWarrantyClaimMachinery(M_Save_Warranty_Claim_Request req)
        {
            Response objResponse = new Response();
            objResponse.Text = "";
            try
            {
                // Every claim needs nonzero JobcardId and WarrantyTypeId, plus claim, complaint
                // and repair dates valid in DD_MM_YYYY, and at least one of LabourList or PartList
                // must not be null. Labour rows need nonzero job, labour, defect and
                // identification ids. Part rows need nonzero ids and quantity and a non-blank
                // IsFOC. A list that is present but empty skips the row checks, so a claim with an
                // empty LabourList and a null PartList passes.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && req.ClaimList != null && req.ClaimList.Any()
                    && !req.ClaimList.Any(wc => wc.JobcardId == 0 || wc.WarrantyTypeId == 0
                    || !Common.Common.IsValidDate(wc.ClaimDate, Common.Common.DD_MM_YYYY) || !Common.Common.IsValidDate(wc.ComplaintDate, Common.Common.DD_MM_YYYY) || !Common.Common.IsValidDate(wc.RepairtDate, Common.Common.DD_MM_YYYY)
                    || (wc.LabourList == null && wc.PartList == null)
                    || (wc.LabourList != null && wc.LabourList.Any() && wc.LabourList.Any(wcl => wcl.JobcardJobId == 0 || wcl.LabourId == 0 || wcl.DefectId == 0 || wcl.IdentificationId == 0))
                    || (wc.PartList != null && wc.PartList.Any() && wc.PartList.Any(wcp => wcp.JobcardPartId == 0 || wcp.PartId == 0 || wcp.Qty == 0 || wcp.DefectId == 0 || wcp.IdentificationId == 0 || string.IsNullOrWhiteSpace(wcp.IsFOC))))
                    )
                {
                    // Read only when the service returns no list. A non-empty list carries its own
                    // status, so this code is then ignored.
                    int res = 0;
                    List<M_Save_Warranty_Claim_Response> Response = _ServiceManagementService.SaveWarrantyClaimMachinery(req, ref res);

                    if (Response != null && Response.Any())
                    {
                        // The first entry's Status decides the outcome for the whole batch. On
                        // success, every entry is serialized, not just the first.
                        var response = Response.FirstOrDefault();

                        if (response.Status > 0)
                        {
                            objResponse.Type = Common.Common.SuccessResponse;

                            JavaScriptSerializer ser = new JavaScriptSerializer();
                            // Raises JavaScriptSerializer's default length limit, so that a large
                            // response list does not throw during Serialize.
                            ser.MaxJsonLength = Int32.MaxValue;

                            objResponse.Text = ser.Serialize(Response);
                        }
                        else
                        {
                            // On a non-positive status, the message shown is the one the service
                            // put on the first entry.
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, response.Message);
                        }
                    }
                    else
                    {
                        // Only -99 is reported with ResponseCode.Error; -1 and every other code
                        // are reported as Fail.
                        if (res == -99)
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (res == -1)
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from validation or serialization, becomes the
                // generic error response instead of propagating to the client.
                objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveWarrantyClaim", ex);
            }
            return objResponse;
        }

        /// <summary>
        /// Saves a spare receiving record and returns the positive id from the service in Text.
        /// Each negative code from -1 to -4 has its own failure message, and -99 is reported as a
        /// generic error.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        [Route("SaveSpareReceiving")]
        public Response SaveSpareReceiving(M_SaveTractorReceiving req)
        {
            Response objResponse = new Response();
            objResponse.Text = "";
            try
            {
                // Only the user, branch, company and dealer ids are checked here. Any other fields
                // of the request are passed to the service unchecked.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    // The GRN date is always set to the server's current time, overwriting any
                    // value the client sent.
                    req.GRNDate = DateTime.Now;

                    int res = _ServiceManagementService.SaveSpareReceiving(req);

                    if (res > 0)
                    {
                        objResponse.Type = Common.Common.SuccessResponse;
                        // The positive result is returned as text, so the client reads it from
                        // Text, not from a typed field.
                        objResponse.Text = res.ToString();
                    }
                    else if (res == -99)
                    {
                        // Here -99 is reported with ResponseCode.Fail. Only the catch block below
                        // uses ResponseCode.Error in this method.
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (res == -1)
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (res == -2)
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid To Branch");
                    }
                    else if (res == -3)
                    {
                        // A -3 from the service is reported as a record that has already been
                        // received or is in stock. The user, branch and receiving errors use -1,
                        // -2 and -4.
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This record is already received/in stock.");
                    }
                    else if (res == -4)
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid spare Receiving.");
                    }
                    else
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // An exception turns into the generic error response with ResponseCode.Error and
                // is logged, so the caller always gets a Response back.
                objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveSpareReceiving", ex);
            }
            return objResponse;
        }

        #endregion
    }
}

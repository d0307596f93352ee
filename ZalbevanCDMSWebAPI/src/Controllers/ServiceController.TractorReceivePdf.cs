/*
 * Web API endpoints for warranty-claim history, tractor quick stock, and goods-receipt (GRN) PDFs
 * that are returned as a URL or emailed. Each public action checks that the request's ids are
 * positive, calls _ServiceManagementService, and maps the integer status it returns by ref (rows
 * found, 0, -1, -2, -3, -99) to an Account.Response. In that response, Type holds the success
 * marker or a formatted failure, and Text holds JSON or a URL. GetTractorReceivePDF and
 * SendTractorReceiveEmail share GetTractorReceivePDFUrl, which fills an HTML template chosen by
 * receive category, renders it to PDF and stores the file name. The email action then attaches
 * that file and sends the mail on a separate thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Service;
using Zalbevan.CDMS.Service.Contracts.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using Account = Zalbevan.CDMS.BusinessModel.Account;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        #region WarrantyClaimHistory
        /// <summary>
        /// Searches warranty claims for one user, branch, dealer and company. On success Type is
        /// SuccessResponse and Text is the claim list as JSON. Every failure leaves Text empty and
        /// puts a formatted fail or error string in Type.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("WarrantyClaimHistory")]
        public Account.Response WarrantyClaimHistory(M_Get_Warranty_Claim_History_Request req)
        {
            // Text starts as an empty string, so every failure response carries "" in Text rather
            // than null.
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                // All four ids must be strictly positive. A null request or any id of 0 or less
                // falls to the invalid-input branch without calling the service.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0)
                {
                    // In effect, the request passes when SearchBy and Search are both empty or
                    // both non-empty. Giving a search field without a value, or a value without a
                    // field, is rejected as invalid input.
                    if ((string.IsNullOrEmpty(req.SearchBy) && string.IsNullOrEmpty(req.Search)) || (!string.IsNullOrEmpty(req.SearchBy) && !string.IsNullOrEmpty(req.Search) && (req.SearchBy.ToLower() != "jd" && req.SearchBy.ToLower() != "wcd" || ((req.SearchBy.ToLower() == "jd" || req.SearchBy.ToLower() == "wcd") && !string.IsNullOrEmpty(req.Search)))))
                    {
                        if (!string.IsNullOrEmpty(req.SearchBy))
                        {
                            // SearchBy is compared after ToLower, so "JD", "Jd" and "jd" all
                            // select the date conversion. Search is rewritten in place, so the
                            // service receives the converted string.
                            if (req.SearchBy.ToLower() == "jd" || req.SearchBy.ToLower() == "wcd")
                            {
                                // Convert date into DB format
                                req.Search = Common.Common.FormatDate(req.Search, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                            }
                        }

                        // The service writes the outcome into this variable by ref. Its value, not
                        // just the list, decides which response branch runs.
                        int TotalRowCount = 0;
                        if (!string.IsNullOrEmpty(req.SearchBy) && req.SearchBy.ToLower() == "jn")
                        {
                            // A "jn" search value is URL-decoded before the query, so an encoded
                            // value such as "A%2F1" reaches the service as "A/1".
                            req.Search = System.Web.HttpContext.Current.Server.UrlDecode(req.Search);
                        }

                        // The same req object, with Search possibly converted or decoded above, is
                        // passed to the service.
                        List<M_Warranty_Claim_History> data = _ServiceManagementService.WarrantyClaimHistory(req, ref TotalRowCount);

                        // Success needs both a positive count and a non-empty list. A positive
                        // count with a null or empty list matches none of the status cases below
                        // and ends in the generic "Some issue occured" branch.
                        if (TotalRowCount > 0 && data != null && data.Any())
                        {
                            response.Type = Common.Common.SuccessResponse;
                            var javaScriptSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                            // Lifting MaxJsonLength avoids the serializer's default length limit,
                            // which would otherwise throw on a large result and turn it into an
                            // error response.
                            javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                            response.Text = javaScriptSerializer.Serialize(data);
                        }
                        else if (TotalRowCount == 0)
                        {
                            // Zero rows is reported as a Fail, not as an Error.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Claims found.");
                        }
                        else if (TotalRowCount == -99)
                        {
                            // -99 is the only status reported with ResponseCode.Error. The other
                            // negative codes below are reported as Fail with a specific message.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (TotalRowCount == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (TotalRowCount == -2)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Warranty Type");
                        }
                        else if (TotalRowCount == -3)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Search Criteria");
                        }
                        else
                        {
                            // Any status not listed above, including a positive count with no
                            // data, lands here.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        // Reached when only one of SearchBy and Search is supplied.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the date conversion or URL decoding, is logged
                // and returned as a generic error rather than rethrown.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in WarrantyClaimHistory", ex);
            }
            return response;
        }
        #endregion  WarrantyClaimHistory

        #region GetTractorReceivePDF
        /// <summary>
        /// Returns the URL of the goods-receipt PDF for req.GRNId in Text. The receipt is rendered
        /// anew or an already recorded file is reused, depending on the service status.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("GetTractorReceivePDF")]
        public Account.Response GetTractorReceivePDF(M_Get_Tractor_Receive_PDF req)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                // The same five-id check is repeated inside GetTractorReceivePDFUrl. A request
                // that fails here never reaches it.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.GRNId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdfName = string.Empty;
                    string rcvCtg = string.Empty;

                    // Only the returned URL and msg are used here. The email, PDF name and
                    // category come back through the ref arguments but are ignored by this action.
                    string pdfUrl = GetTractorReceivePDFUrl(req, ref msg, ref email, ref pdfName, ref rcvCtg);

                    // The URL is checked before msg. If the PDF was saved but recording its name
                    // failed, msg is set and still not returned, and the caller receives success
                    // with the URL.
                    if (!string.IsNullOrEmpty(pdfUrl))
                    {
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = pdfUrl;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // msg is already a formatted fail or error string, so it is used as Type
                        // without further formatting.
                        response.Type = msg;
                    }
                    else
                    {
                        // Reached only when the helper produced neither a URL nor a message.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetTractorReceivePDF", ex);
            }
            return response;
        }
        #endregion  GetTractorReceivePDF

        #region GetTractorReceivePDFUrl
        /// <summary>
        /// Builds the goods-receipt PDF for req.GRNId and returns its URL, or an empty string when
        /// nothing was produced. On failure msg carries a formatted fail response, and any
        /// exception is logged and yields an empty string with msg set to an error. email, pdf_name
        /// and rcv_ctg are filled from the service call so that SendTractorReceiveEmail can reuse
        /// them without a second lookup.
        /// </summary>
        private string GetTractorReceivePDFUrl(M_Get_Tractor_Receive_PDF req, ref string msg, ref string email, ref string pdf_name, ref string rcv_ctg)
        {
            // Stays empty on every path except a successful render or the status-0 branch, and an
            // empty result is what callers test for failure.
            string pdfUrl = string.Empty;
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.GRNId > 0)
                {
                    // Starts at -2, so if the service leaves it unchanged the result maps to the
                    // "Invalid GRN" branch below.
                    int TotalRowCount = -2;

                    // Besides the details, the service fills pdf_name, email and rcv_ctg by ref.
                    // In the status-0 branch these are the only source for the URL.
                    M_Tractor_Receive_Details data = _ServiceManagementService.GetTractorReceiveDetails(req, ref TotalRowCount, ref pdf_name, ref email, ref rcv_ctg);

                    // A positive status with data renders a new PDF. Status 0 instead builds a URL
                    // from the stored name without reading data.
                    if (TotalRowCount > 0 && data != null)
                    {
                        // Overwrites the category from the service call with the one on the
                        // details record. That makes the template choice, the paths and the value
                        // handed back to SendTractorReceiveEmail all agree.
                        rcv_ctg = data.ReceiveCategory;
                        string htmlFilePath = string.Empty;
                        // "B" selects the supplier layout, "OD" the dealer layout, and any other
                        // value, including empty or null, the customer layout. The same three-way
                        // choice is repeated for the line template, the save and get paths, and
                        // the email subject and body, so all of them must change together.
                        if (rcv_ctg == "B")
                        {
                            // Despite its name, htmlFilePath holds the template's full markup read
                            // from disk, and each Replace below rewrites that text.
                            htmlFilePath = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.TractorReceiveSupplierHtmlPath));
                        }
                        else if (rcv_ctg == "OD")
                        {
                            htmlFilePath = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.TractorReceiveDealerHtmlPath));
                        }
                        else
                        {
                            htmlFilePath = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.TractorReceiveCustomerHtmlPath));
                        }
                        
                        // Holds the rendered item rows. It stays empty when there are no items, so
                        // [items] is then removed from the page.
                        string line = string.Empty;

                        int DealerId = req.DealerId;
                        // The dealer id is the one sent by the client in the request, not a value
                        // taken from the receipt details.
                        string DealerLogoFileName = _configurationService.GetDealerLogoFileNameById(DealerId);
                        string dealerLogoSrc = string.Empty;

                        if (!string.IsNullOrEmpty(DealerLogoFileName))
                        {
                            // [Dealerlogo] takes this request's own value. When the dealer has no
                            // logo file, it receives an empty value.
                            dealerLogoSrc = System.Configuration.ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + DealerLogoFileName;
                        }
                        // Runs before AppConfiguration.LogoSrc and CompanyName are read on the
                        // next lines, once per PDF request.
                        ConfigurationLoader.LoadAppConfiguration();
                        // string.Replace substitutes every occurrence, and a null replacement
                        // value removes the placeholder. A null field on data therefore leaves an
                        // empty spot rather than failing, except where a method such as ToUpper is
                        // called on it first.
                        htmlFilePath = htmlFilePath.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        htmlFilePath = htmlFilePath.Replace("[Dealerlogo]", dealerLogoSrc);
                        htmlFilePath = htmlFilePath.Replace("[brand_name]", AppConfiguration.CompanyName);
                        // Dealer name, location, address and other header values are inserted as
                        // they come from the details record, with no encoding applied.
                        htmlFilePath = htmlFilePath.Replace("[dlr_name]", data.DealerName);
                        htmlFilePath = htmlFilePath.Replace("[dlr_loc]", data.DealerLocation);
                        // ToUpper throws if DealerGST is null. The catch then logs it and the
                        // method returns an empty URL with an error msg.
                        htmlFilePath = htmlFilePath.Replace("[dlr_gst]", data.DealerGST.ToUpper());
                        htmlFilePath = htmlFilePath.Replace("[dlr_adrs]", data.DealerAddress);
                        htmlFilePath = htmlFilePath.Replace("[dlr_pin]", data.DealerPincode);
                        htmlFilePath = htmlFilePath.Replace("[dlr_phno]", data.DealerPhoneNo);
                        htmlFilePath = htmlFilePath.Replace("[grn_no]", data.GRNNo);
                        htmlFilePath = htmlFilePath.Replace("[grn_type]", data.GRNType);
                        htmlFilePath = htmlFilePath.Replace("[grn_sub_type]", data.GRNSubType);
                        htmlFilePath = htmlFilePath.Replace("[po_no]", data.PONo);
                        htmlFilePath = htmlFilePath.Replace("[from_loc]", data.FromLoction);
                        htmlFilePath = htmlFilePath.Replace("[gstin_no]", data.GSTINNo);
                        htmlFilePath = htmlFilePath.Replace("[rcv_date]", data.GRNDate);
                        htmlFilePath = htmlFilePath.Replace("[rcv_adrs]", data.ReceiveAddress);
                        htmlFilePath = htmlFilePath.Replace("[rcv_loc]", data.ReceiveLocation);
                        // Money fields go through FormatAmountWithComma. The quantity at [tot_qty]
                        // uses the plain ToString of Tot_Qty.
                        htmlFilePath = htmlFilePath.Replace("[pur_cost]", Common.Common.FormatAmountWithComma(data.PurchaseCost));
                        htmlFilePath = htmlFilePath.Replace("[tot_qty]", data.Tot_Qty.ToString());
                        htmlFilePath = htmlFilePath.Replace("[tot_sell_price]", Common.Common.FormatAmountWithComma(data.Tot_SellPrice));
                        htmlFilePath = htmlFilePath.Replace("[tot_taxable]", Common.Common.FormatAmountWithComma(data.Tot_Taxable));
                        htmlFilePath = htmlFilePath.Replace("[tot_cgst]", Common.Common.FormatAmountWithComma(data.Tot_CGST));
                        htmlFilePath = htmlFilePath.Replace("[tot_sgst]", Common.Common.FormatAmountWithComma(data.Tot_SGST));
                        htmlFilePath = htmlFilePath.Replace("[tot_igst]", Common.Common.FormatAmountWithComma(data.Tot_IGST));
                        htmlFilePath = htmlFilePath.Replace("[tot_total]", Common.Common.FormatAmountWithComma(data.Tot_Total));
                        htmlFilePath = htmlFilePath.Replace("[grand_total]", Common.Common.FormatAmountWithComma(data.GrandTotal));
                        htmlFilePath = htmlFilePath.Replace("[round_off]", Common.Common.FormatAmountWithComma(data.RoundOff));
                        // The amount in words is derived from GrandTotal, the same value shown at
                        // [grand_total].
                        htmlFilePath = htmlFilePath.Replace("[amt_in_words]", NumberToWord.ConvertNumberToWord(data.GrandTotal));
                        htmlFilePath = htmlFilePath.Replace("[date]", data.Date);
                        htmlFilePath = htmlFilePath.Replace("[time]", data.Time);
                        htmlFilePath = htmlFilePath.Replace("[user]", data.CreatedBy);
                        // Line breaks in the terms become HTML breaks. A CRLF pair, a lone CR and
                        // a lone LF each turn into one "<br />", so "A\r\nB\nC" becomes "A<br
                        // />B<br />C". A null TNC makes Regex.Replace throw, which the catch turns
                        // into an error msg.
                        htmlFilePath = htmlFilePath.Replace("[tnc]", System.Text.RegularExpressions.Regex.Replace(data.TNC, "\r\n?|\n", "<br />"));

                        // With no items, the line template is never read and [items] is replaced
                        // with an empty string.
                        if (data.Items != null && data.Items.Any())
                        {
                            System.Text.StringBuilder itemList = new System.Text.StringBuilder();
                            string itemLine = string.Empty;

                            // The row template follows the same category rule as the page
                            // template, so supplier pages get supplier rows.
                            if (rcv_ctg == "B")
                            {
                                itemLine = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.TractorReceiveSupplierLineHtmlPath));
                            }
                            else if (rcv_ctg == "OD")
                            {
                                itemLine = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.TractorReceiveDealerLineHtmlPath));
                            }
                            else
                            {
                                itemLine = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.TractorReceiveCustomerLineHtmlPath));
                            }

                            // Each item gets its own copy of the row template. itemLine is never
                            // modified because string.Replace returns a new string.
                            foreach (var model in data.Items)
                            {
                                // Rates and the row's NetAmount use FormatAmountWithoutComma,
                                // while the other amounts use FormatAmountWithComma. Changing a
                                // placeholder name here requires the same change in all three row
                                // templates.
                                itemList.Append(
                                    itemLine.Replace("[srl_no]", model.SrNo.ToString())
                                     .Replace("[mdl]", model.Model)
                                     .Replace("[mtrl]", model.Material)
                                     .Replace("[hsn]", model.HSN)
                                     .Replace("[serial_no]", model.SerialNo)
                                     .Replace("[chasis_no]", model.ChasisNo)
                                     .Replace("[eng_no]", model.EngineNo)
                                     .Replace("[qty]", model.Qty.ToString())
                                     .Replace("[sell_price]", Common.Common.FormatAmountWithComma(model.SellPrice))
                                     .Replace("[discount]", Common.Common.FormatAmountWithComma(model.Discount))
                                     .Replace("[taxable]", Common.Common.FormatAmountWithComma(model.Taxable))
                                     .Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(model.CGSTRate))
                                     .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(model.CGSTAmount))
                                     .Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(model.SGSTRate))
                                     .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(model.SGSTAmount))
                                     .Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(model.IGSTRate))
                                     .Replace("[igst_amt]", Common.Common.FormatAmountWithComma(model.IGSTAmount))
                                     .Replace("[total]", Common.Common.FormatAmountWithoutComma(model.NetAmount))
                                    );
                            }
                            line = itemList.ToString();
                        }

                        // Filled after all header placeholders, so item rows are inserted into an
                        // already completed page.
                        htmlFilePath = htmlFilePath.Replace("[items]", line);

                        string savepath = string.Empty;
                        string getpath = string.Empty;
                        // Both path formats take CompanyId as {0} and DealerId as {1}. The save
                        // path is where the file is written, and the get path is the URL prefix
                        // returned to the caller.
                        if (rcv_ctg == "B")
                        {
                            savepath = string.Format(Common.Common.TractorReceiveSupplierSavePath, req.CompanyId, req.DealerId);
                            getpath = string.Format(Common.Common.TractorReceiveSupplierGetPath, req.CompanyId, req.DealerId);
                        }
                        else if (rcv_ctg == "OD")
                        {
                            savepath = string.Format(Common.Common.TractorReceiveDealerSavePath, req.CompanyId, req.DealerId);
                            getpath = string.Format(Common.Common.TractorReceiveDealerGetPath, req.CompanyId, req.DealerId);
                        }
                        else
                        {
                            savepath = string.Format(Common.Common.TractorReceiveCustomerSavePath, req.CompanyId, req.DealerId);
                            getpath = string.Format(Common.Common.TractorReceiveCustomerGetPath, req.CompanyId, req.DealerId);
                        }

                        // The name is GRN type, GRN number and the current tick count joined by
                        // underscores. Because the ticks differ on each call, rendering the same
                        // GRN twice gives two files rather than overwriting one. pdf_name is a ref
                        // argument, so the caller sees this name.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(data.GRNType), Common.Common.AlphaNumericOnly(data.GRNNo), DateTime.Now.Ticks.ToString());
                        // The returned URL is empty when rendering or saving fails, and that
                        // emptiness drives the branch below.
                        pdfUrl = FileUploadHelper.SaveHTMLtoPDF(htmlFilePath, savepath, pdf_name, getpath);
                        if (!string.IsNullOrEmpty(pdfUrl))
                        {
                            // Records the new file name against the GRN. A negative result sets an
                            // error msg but keeps pdfUrl, so the file still exists and its URL is
                            // still returned.
                            TotalRowCount = _ServiceManagementService.UpdateTractorReceivePDF(req, pdf_name);
                            if (TotalRowCount < 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            // pdfUrl stays empty here, so GetTractorReceivePDF returns this msg as
                            // the response Type.
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (TotalRowCount == 0)
                    {
                        // Status 0 reuses pdf_name and rcv_ctg exactly as the service returned
                        // them. An empty pdf_name yields a URL that is just the folder prefix.
                        if (rcv_ctg == "B")
                        {
                            pdfUrl = string.Format(Common.Common.TractorReceiveSupplierGetPath, req.CompanyId, req.DealerId) + pdf_name;
                        }
                        else if (rcv_ctg == "OD")
                        {
                            pdfUrl = string.Format(Common.Common.TractorReceiveDealerGetPath, req.CompanyId, req.DealerId) + pdf_name;
                        }
                        else
                        {
                            pdfUrl = string.Format(Common.Common.TractorReceiveCustomerGetPath, req.CompanyId, req.DealerId) + pdf_name;
                        }
                    }
                    else if (TotalRowCount == -99)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (TotalRowCount == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (TotalRowCount == -2)
                    {
                        // -2 is both the service's invalid-GRN code and this method's starting
                        // value.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid GRN");
                    }
                    else
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // Reachable only when the method is called directly with invalid ids, because
                    // both public callers check the same ids first.
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a missing template file or a null DealerGST or TNC,
                // ends here. The URL is then empty unless it was set before the failure.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetTractorReceivePDFUrl", ex);
            }

            // Both public actions run their own id checks first, then call this method and read
            // msg, pdf_name, email and rcv_ctg from it afterwards.
            return pdfUrl;
        }
        #endregion GetTractorReceivePDFUrl

        #region SendTractorReceiveEmail
        /// <summary>
        /// Produces or reuses the GRN PDF through GetTractorReceivePDFUrl, then mails it as an
        /// attachment to the email address the service returned. Success means the send was
        /// started, not that it was delivered.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("SendTractorReceiveEmail")]
        public Account.Response SendTractorReceiveEmail(M_Get_Tractor_Receive_PDF req)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.GRNId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdfName = string.Empty;
                    string rcvCtg = string.Empty;
                    // The returned URL is discarded. This action relies only on the ref outputs,
                    // and calling it may render and store a new PDF as a side effect.
                    GetTractorReceivePDFUrl(req, ref msg, ref email, ref pdfName, ref rcvCtg);

                    // Mail is sent only when there is no message and the PDF name, recipient email
                    // and category are all non-empty. A status-0 reuse qualifies when the service
                    // supplied all three.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdfName) && !string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(rcvCtg))
                    {
                        string subject = string.Empty;
                        string body = string.Empty;
                        string savepath = string.Empty;

                        // The mail subject and body follow the same "B", "OD" or other category
                        // split as the PDF templates, so the wording matches the document
                        // attached.
                        if (rcvCtg == "B")
                        {
                            subject = Common.Common.TractorReceiveSupplierSubject;
                            body = Common.Common.TractorReceiveSupplierBody;
                            savepath = Common.Common.TractorReceiveSupplierSavePath;
                        }
                        else if (rcvCtg == "OD")
                        {
                            subject = Common.Common.TractorReceiveDealerSubject;
                            body = Common.Common.TractorReceiveDealerBody;
                            savepath = Common.Common.TractorReceiveDealerSavePath;
                        }
                        else
                        {
                            subject = Common.Common.TractorReceiveCustomerSubject;
                            body = Common.Common.TractorReceiveCustomerBody;
                            savepath = Common.Common.TractorReceiveCustomerSavePath;
                        }

                        // Builds a one-element recipient array holding the single email returned
                        // by the service.
                        var mailToArrayList = new System.Collections.ArrayList();
                        string[] mailTo = null;
                        mailToArrayList.Add(email);
                        mailTo = (string[])mailToArrayList.ToArray(typeof(string));

                        // Turns the file name into a physical path using the save-path format with
                        // CompanyId and DealerId. This has to happen on the request thread because
                        // HttpContext.Current is not available inside the mail thread below.
                        pdfName = System.Web.HttpContext.Current.Server.MapPath(string.Format(savepath, req.CompanyId, req.DealerId) + pdfName);

                        var attachArrayList = new System.Collections.ArrayList();
                        string[] attach = null;
                        attachArrayList.Add(pdfName);
                        attach = (string[])attachArrayList.ToArray(typeof(string));

                        // The mail is sent on a new thread, so the response does not wait for it.
                        // The catch below does not cover anything thrown while sending. subject,
                        // body, mailTo and attach are captured and not changed after Start.
                        System.Threading.Thread emailThread = new System.Threading.Thread(delegate ()
                        {
                            // The copy list is passed as null, so the single recipient is the only
                            // addressee.
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, subject, body, attach, 0);
                        });
                        emailThread.Start();
                        // Set right after starting the thread, before the mail has been sent.
                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // Passes the helper's formatted fail or error message through unchanged.
                        response.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(pdfName))
                    {
                        // No message but no file name, for example when status 0 came back without
                        // a stored PDF name.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Tractor Receive PDF not found");
                    }
                    else
                    {
                        // Covers every remaining case: an empty email, or an empty category with
                        // an email present, both give this message.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendTractorReceiveEmail", ex);
            }
            return response;
        }
        #endregion  SendTractorReceiveEmail

        #region TractorQuickStock

        /// <summary>
        /// Lists tractor stock for one user, branch, dealer and company. It uses the same
        /// positive-count, status-code and JSON pattern as WarrantyClaimHistory, except that no
        /// search fields are checked or rewritten.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("TractorQuickStock")]
        public Account.Response TractorQuickStock(M_Get_Tractor_Quick_Stock_Request req)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                // Only the four ids are checked here. Any filter fields on the request are left
                // for the service to judge, which reports them through status -2 or -3.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0)
                {
                    int TotalRowCount = 0;
                    // The service sets TotalRowCount by ref, and its value selects the response
                    // branch below.
                    List<M_Tractor_Quick_Stock> data = _ServiceManagementService.TractorQuickStock(req, ref TotalRowCount);

                    // A positive count with an empty or null list falls through to the generic
                    // "Some issue occured" branch.
                    if (TotalRowCount > 0 && data != null && data.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        var javaScriptSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                        javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                        response.Text = javaScriptSerializer.Serialize(data);
                    }
                    else if (TotalRowCount == 0)
                    {
                        // Zero rows is reported as a Fail with a "No Tractor found." message, not
                        // as an error.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Tractor found.");
                    }
                    else if (TotalRowCount == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (TotalRowCount == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (TotalRowCount == -2)
                    {
                        // In this action -2 means an invalid model and -3 an invalid filter type.
                        // The same numbers carry different meanings in the other actions.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Model");
                    }
                    else if (TotalRowCount == -3)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Filter Type");
                    }
                    else
                    {
                        // Any status code not handled above ends here.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in TractorQuickStock", ex);
            }
            return response;
        }
        #endregion  TractorQuickStock
    }
}

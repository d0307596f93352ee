/*
 * Forwards sales and credit-bill receipt operations to the repository given in the constructor and
 * returns its DBResponse, lists or details unchanged. The ref parameters let the repository write
 * a status and extra values, such as a PDF name and an email, back into the caller's variables.
 * The FM region repeats the get and save calls against separate FM repository methods, using the
 * same request and response types.
 */
using Zalbevan.CDMS.BusinessModel.Receipt;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Repository.Contracts.Receipt;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Receipt
{
    public class ReceiptService : IReceiptService
    {
        /// <summary>
        /// Shared by all methods and assigned only in the constructor.
        /// </summary>
        private IReceiptRepository _ReceiptRepository;
        public ReceiptService(IReceiptRepository ReceiptRepository)
        {
            _ReceiptRepository = ReceiptRepository;
        }
        /// <summary>
        /// Save Receipt
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public DBResponse SaveReceipt(M_Save_Receipt_Request request)
        {
            return _ReceiptRepository.SaveReceipt(request);
        }
        /// <summary>
        /// Get Receipts
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<M_Receipt_Response> GetReceipts(M_Get_Receipt_Request request, ref int output)
        {
            // output is not reset here, so the caller's value stays unless the repository
            // overwrites it.
            return _ReceiptRepository.GetReceipts(request,ref output);
        }
        /// <summary>
        /// GetSaleReceiptDetails
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public M_SaleReceipt_Details GetSaleReceiptDetails(M_Get_SaleReceipt_PDF request, ref int output, ref string pdf_name, ref string email)
        {
            // Three values come back by ref alongside the details object: output, pdf_name and
            // email. The repository either writes each of them or leaves it as the caller passed
            // it.
            return _ReceiptRepository.GetSaleReceiptDetails(request, ref output, ref pdf_name, ref email);
        }

        /// <summary>
        /// UpdateSaleReceiptPDF
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public int UpdateSaleReceiptPDF(M_Get_SaleReceipt_PDF request, string pdf_name)
        {
            // Takes a PDF name as a plain argument, the same kind of value that
            // GetSaleReceiptDetails hands back through pdf_name. Nothing in this class links the
            // two calls, so the caller must supply the name.
            return _ReceiptRepository.UpdateSaleReceiptPDF(request, pdf_name);
        }

        /// <summary>
        /// Save CreditBill Receipt
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public DBResponse SaveCreditBillReceipt(M_Save_Receipt_Request request)
        {
            // Uses the same request type as SaveReceipt but goes to the repository's credit-bill
            // save.
            return _ReceiptRepository.SaveCreditBillReceipt(request);
        }

        /// <summary>
        /// Get CreditBill Receipts
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<M_Receipt_Response> GetCreditBillReceipts(M_Get_Receipt_Request request, ref int output)
        {
            return _ReceiptRepository.GetCreditBillReceipts(request, ref output);
        }


        #region FM
        /// <summary>
        /// Get Receipts
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<M_Receipt_Response> GetReceiptsFM(M_Get_Receipt_Request request, ref int output)
        {
            return _ReceiptRepository.GetReceiptsFM(request, ref output);
        }

        /// <summary>
        /// Save Receipt
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public DBResponse SaveReceiptFM(M_Save_Receipt_Request request)
        {
            return _ReceiptRepository.SaveReceiptFM(request);
        }

        /// <summary>
        /// Get CreditBill Receipts
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<M_Receipt_Response> GetCreditBillReceiptsFM(M_Get_Receipt_Request request, ref int output)
        {
            return _ReceiptRepository.GetCreditBillReceiptsFM(request, ref output);
        }

        /// <summary>
        /// GetSaleReceiptDetails
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public M_SaleReceipt_Details FM_GetSaleReceiptDetails(M_Get_SaleReceipt_PDF request, ref int output, ref string pdf_name, ref string email)
        {
            // FM version of GetSaleReceiptDetails with the same ref values; this class has no FM
            // counterpart of UpdateSaleReceiptPDF.
            return _ReceiptRepository.FM_GetSaleReceiptDetails(request, ref output, ref pdf_name, ref email);
        }
        #endregion
    }
}

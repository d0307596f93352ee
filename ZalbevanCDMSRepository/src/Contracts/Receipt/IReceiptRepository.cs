/*
 * Declares the receipt contract for sale and credit-bill receipts, each with an FM counterpart.
 * Saves return a DBResponse, and lists pair with a ref int output.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Receipt;
using Zalbevan.CDMS.BusinessModel.Sales;

namespace Zalbevan.CDMS.Repository.Contracts.Receipt
{
    public interface IReceiptRepository
    {
        DBResponse SaveReceipt(M_Save_Receipt_Request request);
        List<M_Receipt_Response> GetReceipts(M_Get_Receipt_Request request, ref int output);
        /// <summary>
        /// Three ref parameters let one call return the details plus an output code, a PDF name and
        /// an email. Callers initialize all three first. The pdf_name obtained here matches the
        /// string that UpdateSaleReceiptPDF accepts.
        /// </summary>
        M_SaleReceipt_Details GetSaleReceiptDetails(M_Get_SaleReceipt_PDF request, ref int output, ref string pdf_name, ref string email);
        int UpdateSaleReceiptPDF(M_Get_SaleReceipt_PDF request, string pdf_name);
        DBResponse SaveCreditBillReceipt(M_Save_Receipt_Request request);
        List<M_Receipt_Response> GetCreditBillReceipts(M_Get_Receipt_Request request, ref int output);
        List<M_Receipt_Response> GetReceiptsFM(M_Get_Receipt_Request request, ref int output);

        DBResponse SaveReceiptFM(M_Save_Receipt_Request request);

        List<M_Receipt_Response> GetCreditBillReceiptsFM(M_Get_Receipt_Request request, ref int output);
        M_SaleReceipt_Details FM_GetSaleReceiptDetails(M_Get_SaleReceipt_PDF request, ref int output, ref string pdf_name, ref string email);
    }
}

/*
 * Declares receipt operations: saving and listing receipts and credit bill receipts, fetching sale
 * receipt details for a PDF and recording its PDF name. Four of these calls have FM counterparts.
 */
using Zalbevan.CDMS.BusinessModel.Receipt;
using Zalbevan.CDMS.BusinessModel.Sales;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Receipt
{
    public interface IReceiptService
    {
        DBResponse SaveReceipt(M_Save_Receipt_Request request);
        List<M_Receipt_Response> GetReceipts(M_Get_Receipt_Request request, ref int output);
        /// <summary>
        /// output, pdf_name and email are ref parameters, so callers must assign them before the
        /// call and can read back any values the implementation writes; the same request type and a
        /// pdf_name are what UpdateSaleReceiptPDF takes.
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

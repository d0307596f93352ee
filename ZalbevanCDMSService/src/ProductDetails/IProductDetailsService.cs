/*
 * Declares lookups of variant details, variant lists, paged product details, sales product details
 * and models, plus a DataTable upload and an error log write.
 */
using Zalbevan.CDMS.BusinessModel.ProductDetails;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.ProductDetails
{
    public interface IProductDetailsService
    {
        VariantDetails GetDetails(string variantcode, int dealerid, ref int output);
        VariantList GetVariant(SearchProduct searchProduct, ref int output);
        int UploadProductDetail(System.Data.DataTable tbl);
        /// <summary>
        /// stateid is an int?, so null is a legal argument.
        /// </summary>
        List<GetDetails> GetProductDetails(int pagenumber, int pagesize, out int rowcount, string model, int? stateid);
        List<GetSlaesProductDetails> GetSalesProductDetails(string fromdate,string todate,int pagenumber,int pagesize,out int rowcount);
        List<GetDetails> GetReport();
        List<ModelList> GetModel();
        void SaveLog(string error, string functionname);
    }
}

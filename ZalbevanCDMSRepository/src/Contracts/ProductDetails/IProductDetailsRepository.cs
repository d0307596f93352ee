/*
 * Declares the product-detail contract: variant lookup and search, bulk upload of a DataTable,
 * paged listings, a report, a model list and an error log writer.
 */
using Zalbevan.CDMS.BusinessModel.ProductDetails;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Repository.Contracts.ProductDetails
{
    public interface IProductDetailsRepository
    {
        VariantDetails GetDetails(string variantcode, int dealerid, ref int output);
        IList<Variant> GetVariant(SearchProduct searchProduct,ref int output);
         
        int  UploadProductDetail(DataTable tbl);
        /// <summary>
        /// stateid is nullable, so null is a valid argument. rowcount is an out parameter that
        /// every implementation must assign.
        /// </summary>
        List<GetDetails> GetProductDetails(int pagenumber, int pagesize, out int rowcount,string model,int? stateid);
         List<Zalbevan.CDMS.BusinessModel.ProductDetails.GetSlaesProductDetails> GetSalesProductDetails(int pagenumber, int pagesize, out int rowcount, string fromdate, string enddate);
        List<GetDetails> GetReport();
        List<ModelList> GetModel();
         void  SaveLog(string error,string functionname);
    }
}

/*
 * Passes product, variant and model queries, a bulk upload table and error-log entries to the
 * repository supplied through the constructor, with two small adaptations: GetVariant wraps the
 * repository list in a VariantList, and the paged methods hand back the repository's row count
 * through their out parameter.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.ProductDetails;
using Zalbevan.CDMS.Repository.Contracts.ProductDetails;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Service.ProductDetails
{
    public class ProductDetailsService : IProductDetailsService
    {
        /// <summary>
        /// Assigned only in the constructor and used by every method; nothing here checks it for
        /// null, so a missing repository fails on the first call.
        /// </summary>
        private IProductDetailsRepository _productDetailsRepository;
        public ProductDetailsService(IProductDetailsRepository productDetailsRepository)
        {
            this._productDetailsRepository = productDetailsRepository;
        }

        public VariantDetails GetDetails(string variantcode, int dealerid,ref int output)
        {
            return _productDetailsRepository.GetDetails(variantcode, dealerid,ref output);
        }
             

        public VariantList GetVariant(SearchProduct searchProduct, ref int output)
        {
            // Builds a new VariantList whose Variants holds whatever the repository returns;
            // output is written by the repository and reaches the caller through ref.
            return new VariantList { Variants = _productDetailsRepository.GetVariant(searchProduct,ref output) };
        }

        public int UploadProductDetail(DataTable tbl)
        {
            return _productDetailsRepository.UploadProductDetail(tbl);
        }

        public List<GetDetails> GetProductDetails(int pagenumber, int pagesize, out int rowcount, string model,int? stateid)
        {
            rowcount = 0;
            return _productDetailsRepository.GetProductDetails(pagenumber, pagesize, out rowcount, model,stateid);
        }
        public List<GetSlaesProductDetails> GetSalesProductDetails(string fromdate, string todate, int pagenumber, int pagesize, out int rowcount)
        {
            rowcount = 0;
            // The repository takes the paging values first and the dates last, so the arguments
            // are reordered from this method's own signature.
            return _productDetailsRepository.GetSalesProductDetails(pagenumber, pagesize, out rowcount, fromdate, todate);
        }
        public List<GetDetails> GetReport()
        {
            return _productDetailsRepository.GetReport();
        }
        public void SaveLog(string error,string functionname)
        {
            _productDetailsRepository.SaveLog(error, functionname);
        }
        public List<ModelList> GetModel()
        {
            return _productDetailsRepository.GetModel();
        }
    }
}

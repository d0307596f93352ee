/*
 * Customer-connect contract. It saves a request, then reads either one record by mobile number or
 * a paged, date- and search-filtered list for a dealer. It also exports an unpaged list and
 * validates uploaded file content.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.CustomerConnect
{
    public interface ICustomerConnectRepository
    {
        CCResponseResult SaveCustomerConnect(CustomerConnectRequest _objects);
        GetCustomerConnect GetCustomerConnect(string MobileNumber);
        /// <summary>
        /// Two separate out values, totalRecords and totalCount, are set by the implementation. The
        /// dates and search text are passed as strings.
        /// </summary>
        List<M_CustomerConnect> GetCustomerConnect(int pageIndex, int pageSize, string fromdate, string todate, string search,int dealerid,out int totalRecords, out int totalCount);
        List<M_CustomerConnect> GetCustomerConnectExcel(string fromdate, string todate, string search, int dealerid);
        /// <summary>
        /// The file content is passed as one string together with dealer, company, user and branch
        /// ids.
        /// </summary>
        CCExcelUploadResponse ValidateCustomerConnect(string FileContent, int dealerid, int CompanyId, int UserId, int BranchId);
    }
}

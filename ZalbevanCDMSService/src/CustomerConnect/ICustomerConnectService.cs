/*
 * Saving, lookup, paged listing, Excel export and uploaded-file validation for customer connect
 * records, filtered by date strings, search text and dealer id.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.CustomerConnect
{
    public interface ICustomerConnectService
    {
        CCResponseResult SaveCustomerConnect(CustomerConnectRequest _objects);
        GetCustomerConnect GetCustomerConnect(string CustomerMobileNumber);
        /// <summary>
        /// Overload chosen by its paging arguments; C# makes the implementation assign both out
        /// counts, totalRecords and totalCount, so callers need not initialise them.
        /// </summary>
        List<M_CustomerConnect> GetCustomerConnect(int page, int pageSize, string fromdate, string todate, string search, int dealerid, out int totalRecords, out int totalCount);
        /// <summary>
        /// Takes the same filters as the paged overload, without paging or counts.
        /// </summary>
        List<M_CustomerConnect> GetCustomerConnectExcel(string fromdate, string todate, string search, int dealerid);

        CCExcelUploadResponse ValidateCustomerConnect(string FileContent,int dealerId,int CompanyId,int UserId,int BranchId);


    }
}

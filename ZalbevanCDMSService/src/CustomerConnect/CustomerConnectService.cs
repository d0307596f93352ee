/*
 * Saves, fetches, pages, exports and validates customer connect records by passing every argument
 * to the injected repository without change. The paged overload returns its totals through out
 * parameters set by the repository. The export variant takes the same filters without paging, and
 * file validation receives the upload as a string plus the dealer, company, user and branch ids.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Zalbevan.CDMS.Repository.Contracts.CustomerConnect;
namespace Zalbevan.CDMS.Service.CustomerConnect
{
    public class CustomerConnectService : ICustomerConnectService
    {
        private ICustomerConnectRepository _CustomerConnectRepository;
        public CustomerConnectService(ICustomerConnectRepository CustomerConnectRepository)
        {
            _CustomerConnectRepository = CustomerConnectRepository;
        }
        public CCResponseResult SaveCustomerConnect(CustomerConnectRequest _objects)
        {
            return _CustomerConnectRepository.SaveCustomerConnect(_objects);
        }
        public GetCustomerConnect GetCustomerConnect(string MobileNumber)
        {
            return _CustomerConnectRepository.GetCustomerConnect(MobileNumber);
        }
        /// <summary>
        /// The repository assigns totalRecords and totalCount before returning, and this method
        /// passes them straight back to the caller.
        /// </summary>
        public List<M_CustomerConnect> GetCustomerConnect(int pageIndex, int pageSize, string fromdate, string todate, string search, int dealerid, out int totalRecords, out int totalCount)
        {
            return _CustomerConnectRepository.GetCustomerConnect(pageIndex, pageSize, fromdate, todate, search, dealerid, out totalRecords, out totalCount);
        }
        /// <summary>
        /// Same date, search and dealer filters as the paged overload, without page arguments, for
        /// building an Excel export.
        /// </summary>
        public List<M_CustomerConnect> GetCustomerConnectExcel(string fromdate, string todate, string search, int dealerid)
        {
            return _CustomerConnectRepository.GetCustomerConnectExcel(fromdate, todate, search, dealerid);
        }
        /// <summary>
        /// The uploaded file arrives as a string in FileContent and goes to the repository with the
        /// caller's ids.
        /// </summary>
        public CCExcelUploadResponse ValidateCustomerConnect(string FileContent, int dealerid, int CompanyId, int UserId, int BranchId)
        {
            return _CustomerConnectRepository.ValidateCustomerConnect(FileContent, dealerid, CompanyId, UserId, BranchId);
        }
    }
}

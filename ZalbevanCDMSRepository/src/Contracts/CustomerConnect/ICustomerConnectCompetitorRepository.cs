/*
 * Reads a competitor record by mobile number, saves one from a request model, and lists records
 * for a user role id.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.CustomerConnect
{
    public interface ICustomerConnectCompetitorRepository
    {
        CustomerConnectCompetitor GetCustomerConnectCompetitor(string MobileNumber);
        CCResponseResult SaveCustomerConnectCompetitor(CustomerConnectCompetitorRequest model);
        List<CustomerConnectCompetitorList> GetCustomerConnectCompetitorList(int userRoleId);
    }
}

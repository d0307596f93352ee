/*
 * Competitor records for customer connect: read by a customer mobile number string, saved from a
 * request that returns CCResponseResult, and listed per user role id.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.CustomerConnect
{
    public interface ICustomerConnectCompetitorService
    {
        CustomerConnectCompetitor GetCustomerConnectCompetitor(string CustomerMobileNumber);
        CCResponseResult SaveCustomerConnectCompetitor(CustomerConnectCompetitorRequest model);

        List<CustomerConnectCompetitorList> GetCustomerConnectCompetitorList(int userRoleId);
    }
}

/*
 * Reads and saves competitor details gathered during customer connect by handing each call to the
 * injected competitor repository unchanged. Lookups go by customer mobile number or by user role
 * id, and saves return the repository's CCResponseResult.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Zalbevan.CDMS.Repository.Contracts.CustomerConnect;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.CustomerConnect
{
    public class CustomerConnectCompetitorService : ICustomerConnectCompetitorService
    {
        private readonly ICustomerConnectCompetitorRepository _customerConnectCompetitorRepository;

        public CustomerConnectCompetitorService(ICustomerConnectCompetitorRepository customerConnectCompetitorRepository)
        {
            _customerConnectCompetitorRepository = customerConnectCompetitorRepository;
        }

        /// <summary>
        /// Looks up the competitor record for one customer by mobile number, exactly as the
        /// repository returns it.
        /// </summary>
        public CustomerConnectCompetitor GetCustomerConnectCompetitor(string customerMobileNumber)
        {
            return _customerConnectCompetitorRepository.GetCustomerConnectCompetitor(customerMobileNumber);
        }

        /// <summary>
        /// Lists competitor entries visible to the given user role id.
        /// </summary>
        public List<CustomerConnectCompetitorList> GetCustomerConnectCompetitorList(int userRoleId)
        {
            return _customerConnectCompetitorRepository.GetCustomerConnectCompetitorList(userRoleId);
        }

        public CCResponseResult SaveCustomerConnectCompetitor(CustomerConnectCompetitorRequest model)
        {
            return _customerConnectCompetitorRepository.SaveCustomerConnectCompetitor(model);
        }
    }
}

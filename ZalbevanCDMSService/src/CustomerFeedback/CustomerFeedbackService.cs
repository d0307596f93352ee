/*
 * Updates and reads customer profile feedback through the injected feedback repository. It offers
 * a grid listing built from a request object, a single record fetched by id, and an update that
 * returns a CCResponseResult; each call is passed through unchanged.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Zalbevan.CDMS.BusinessModel.CustomerFeedback;
using Zalbevan.CDMS.Repository.Contracts.CustomerFeedback;

namespace Zalbevan.CDMS.Service.CustomerFeedback
{
    public class CustomerFeedbackService : ICustomerFeedbackService
    {
        private readonly ICustomerFeedbackRepository _customerFeedbackRepository;

        public CustomerFeedbackService(ICustomerFeedbackRepository customerFeedbackRepository)
        {
            _customerFeedbackRepository = customerFeedbackRepository;
        }
        
        public CCResponseResult UpdateFeedback(CustomerProfileFeedback customerProfileFeedback)
        {
            return _customerFeedbackRepository.UpdateFeedback(customerProfileFeedback);
        }
        
        /// <summary>
        /// All filtering and paging for the grid comes from getAllRequest and is handled by the
        /// repository.
        /// </summary>
        public CustomerFeedbackGridModel GetAll(GetAllRequest getAllRequest)
        {
            return _customerFeedbackRepository.GetAll(getAllRequest);
        }
        
        public CustomerProfileFeedback GetCustomerProfileFeedback(int id)
        {
            return _customerFeedbackRepository.GetCustomerProfileFeedback(id);
        }
    }
}

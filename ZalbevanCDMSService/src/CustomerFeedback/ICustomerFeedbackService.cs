/*
 * Customer profile feedback: a grid listing built from a request object, a fetch by int id, and an
 * update that returns CCResponseResult.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Zalbevan.CDMS.BusinessModel.CustomerFeedback;

namespace Zalbevan.CDMS.Service.CustomerFeedback
{
    public interface ICustomerFeedbackService
    {
        CustomerFeedbackGridModel GetAll(GetAllRequest getAllRequest);
        CustomerProfileFeedback GetCustomerProfileFeedback(int id);
        CCResponseResult UpdateFeedback(CustomerProfileFeedback customerProfileFeedback);
    }
}

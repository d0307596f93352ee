/*
 * Covers grid listing, fetching one record by id, and updating CustomerProfileFeedback. The update
 * returns the CCResponseResult type from the CustomerConnect models.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Zalbevan.CDMS.BusinessModel.CustomerFeedback;

namespace Zalbevan.CDMS.Repository.Contracts.CustomerFeedback
{
    public interface ICustomerFeedbackRepository
    {
        CustomerFeedbackGridModel GetAll(GetAllRequest getAllRequest);
        CustomerProfileFeedback GetCustomerProfileFeedback(int id);
        CCResponseResult UpdateFeedback(CustomerProfileFeedback customerProfileFeedback);
    }
}

/*
 * Passes FileContent strings with an ID to the target repository's service, sales and BIC save
 * methods. Nothing is returned, so callers cannot see a result and failures can surface only as
 * exceptions.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Master;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;

namespace Zalbevan.CDMS.Service.Master
{
    public class TargetService:ITargetService
    {
        ITargetRepository _TargetRepository;
        public TargetService(ITargetRepository targetRepository)
        {
            _TargetRepository = targetRepository;
        }

        public void SaveExcelData_Service(string FileContent, int ID)
        {
            _TargetRepository.SaveExcelData_Service(FileContent, ID);
        }

        /// <summary>
        /// Named SaveExcelRecord_Sales here, but it forwards to the repository's
        /// SaveExcelData_Sales.
        /// </summary>
        public void SaveExcelRecord_Sales(string FileContent, int ID)
        {
            _TargetRepository.SaveExcelData_Sales(FileContent, ID);
        }
     
        /// <summary>
        /// The extra obj string goes to SaveExcelData_BIC unchanged.
        /// </summary>
        public void SaveExcelRecord_BIC(string FileContent, int ID, string obj)
        {
            _TargetRepository.SaveExcelData_BIC(FileContent, ID, obj);
        }


    }

    
}

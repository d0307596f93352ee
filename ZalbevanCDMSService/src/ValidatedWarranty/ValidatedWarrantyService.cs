/*
 * Forwards password changes, paged validated-warranty lookups and uploaded-file validation to the
 * repository injected through the constructor, returning its results unchanged. The repository
 * field is the only state.
 */
using Zalbevan.CDMS.BusinessModel.ValidatedWarranty;
using Zalbevan.CDMS.Repository.Implementations.ValidatedWarranty;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.ValidatedWarranty
{
    public class ValidatedWarrantyService : IValidatedWarrantyService
    {

        private IValidatedWarrantyRepository _validatedWarrantyRepository;

        public ValidatedWarrantyService(IValidatedWarrantyRepository validatedWarrantyRepository)
        {
            _validatedWarrantyRepository = validatedWarrantyRepository;
        }
        public int ChangePassword(string CurrentPwd, string NewPwd, int DealerId, int CompanyId, int UserId)
        {
            return _validatedWarrantyRepository.ChangePassword(CurrentPwd, NewPwd, DealerId, CompanyId, UserId);
        }

        /// <summary>
        /// totalRecords is an out parameter filled by the repository, giving the caller a count
        /// beside the returned list. pageIndex and pageSize come before the date strings in both
        /// signatures.
        /// </summary>
        public List<M_ValidatedWarranty> GetValidatedWarranty(int pageIndex, int pageSize, string fromdate, string todate, string search, int DSE_emp_id, out int totalRecords)
        {
            return _validatedWarrantyRepository.GetValidatedWarranty(pageIndex,pageSize,fromdate,todate,search, DSE_emp_id,out totalRecords);
        }

        /// <summary>
        /// FileContent is handed over as one string and is not read here. DSE_emp_id and BranchId
        /// follow the company identifier in the same order as the repository expects.
        /// </summary>
        public VWExcelUploadResponse ValidateValidatedWarranty(string FileContent, int dealerId, int CompanyId, int DSE_emp_id, int BranchId)
        {
            return _validatedWarrantyRepository.ValidateValidatedWarranty(FileContent, dealerId, CompanyId, DSE_emp_id, BranchId);
        }
    }
}

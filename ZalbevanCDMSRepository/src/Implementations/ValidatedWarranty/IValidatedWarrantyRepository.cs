/*
 * Declares validated warranty operations: changing a password, paged date-ranged listing for an
 * employee id, and validating uploaded file content.
 */
using Zalbevan.CDMS.BusinessModel.ValidatedWarranty;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Implementations.ValidatedWarranty
{
    public interface IValidatedWarrantyRepository
    {
        int ChangePassword(string CurrentPwd, string NewPwd, int DealerId, int CompanyId, int UserId);

        List<M_ValidatedWarranty> GetValidatedWarranty(int pageIndex, int pageSize, string fromdate, string todate, string search, int DSE_emp_id, out int totalRecords);

        /// <summary>
        /// File content arrives as a string, and the outcome is returned in a
        /// VWExcelUploadResponse.
        /// </summary>
        VWExcelUploadResponse ValidateValidatedWarranty(string FileContent, int dealerId, int CompanyId, int DSE_emp_id, int BranchId);

    }
}

/*
 * Declares paged listing of validated warranty records for an employee, with the count returned
 * through totalRecords, and validation of an uploaded file content string; a password change
 * method also sits here.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.BusinessModel.ValidatedWarranty;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.ValidatedWarranty
{
    public interface IValidatedWarrantyService
    {
        List<M_ValidatedWarranty> GetValidatedWarranty(int page, int pageSize, string fromdate, string todate, string search, int DSE_emp_id, out int totalRecords);
        VWExcelUploadResponse ValidateValidatedWarranty(string FileContent, int dealerId, int CompanyId, int DSE_emp_id, int BranchId);

        int ChangePassword(string CurrentPwd, string NewPwd, int DealerId, int CompanyId, int UserId);
    }
}

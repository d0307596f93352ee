/*
 * Returns the material types for one dealer within one company.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.Grid
{
    public interface IGridRepository
    {
        List<MaterialType> GetMaterialTypes(int dealerId, int companyId);
    }
}

/*
 * A material type list per dealer and company, with the return type written fully qualified.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.Service.Grid
{
    public interface IGridService
    {
        List<CDMS.BusinessModel.Master.MaterialType> GetMaterialTypes(int dealerId, int companyId);
    }
}

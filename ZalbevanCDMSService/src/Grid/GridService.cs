/*
 * Passes material-type lookups for a dealer and company straight to an injected grid repository.
 * Its only state is that repository reference, set once in the constructor.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Grid;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Grid
{
    public class GridService : IGridService
    {
        IGridRepository _gridRepository;

        public GridService(IGridRepository gridRepository)
        {
            _gridRepository = gridRepository;
        }

        public List<MaterialType> GetMaterialTypes(int dealerId, int companyId)
        {
            return _gridRepository.GetMaterialTypes(dealerId, companyId);
        }
    }
}

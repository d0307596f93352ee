/*
 * Saves a list of oil data records by passing it unchanged to the repository injected through the
 * constructor and returning the repository's integer result.
 */
using Zalbevan.CDMS.BusinessModel.XmlOilData;
using Zalbevan.CDMS.Repository.Contracts.XmlOilData;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.XmlOilData
{
    public class XmlOilData : IXmlOilData
    {
        private IXmlOilDataRepository _XmlOilDataRepository;
        public XmlOilData(IXmlOilDataRepository SyncRepository)
        {
            _XmlOilDataRepository = SyncRepository;
        }

        public int SaveXmlOilData(List<XmlOilDataModel> xmlOilDatas)
        {
            return _XmlOilDataRepository.SaveXmlOilData(xmlOilDatas);
        }
        
    }
}

/*
 * Declares saving a batch of XML oil data records in one call, returning an int.
 */
using Zalbevan.CDMS.BusinessModel.XmlOilData;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.XmlOilData
{
    public interface IXmlOilData
    {
        int SaveXmlOilData(List<XmlOilDataModel> xmlOilDatas);
    }
}

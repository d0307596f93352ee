/*
 * Declares bulk saves of oil data, taking either XML model records or Datum records and returning
 * an int.
 */
using Zalbevan.CDMS.BusinessModel.XmlOilData;
using System.Collections.Generic;
using Datum = Zalbevan.CDMS.BusinessModel.XmlOilData.Datum;

namespace Zalbevan.CDMS.Repository.Contracts.XmlOilData
{
    public interface IXmlOilDataRepository
    {
        int SaveXmlOilData(List<XmlOilDataModel> xmlOilDatas);
        int SaveGulfXmlOilData(List<Datum> data);
    }
}

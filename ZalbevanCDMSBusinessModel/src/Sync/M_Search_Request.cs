/*
 * Request that extends M_BaseData with one free-text search string.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Search_Request : M_BaseData
    {
        public string Search { get; set; }
    }
}

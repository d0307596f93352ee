/*
 * JSON-shaped classes with no attributes, so member names serve as the JSON keys. Rcv1 and Res1
 * wrap a payload under data. TotalCount is stored apart from rows and need not equal rows.Count.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class MT_PRIVINOR_Tractor_Aging_Rcv
    {
        public IList<TractorAging> rows { get; set; }
        public int TotalCount { get; set; }
    }

    public class MT_PRIVINOR_Tractor_Aging_Res
    {
        public string statusCode { get; set; }
        public string message { get; set; }
    }
    public class MT_PRIVINOR_Tractor_Aging_Rcv1
    {
        public MT_PRIVINOR_Tractor_Aging_Rcv data { get; set; }

    }
    public class MT_PRIVINOR_Tractor_Aging_Res1
    {
        public MT_PRIVINOR_Tractor_Aging_Res data { get; set; }

    }
}

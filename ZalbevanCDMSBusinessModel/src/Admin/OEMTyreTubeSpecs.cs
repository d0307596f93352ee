/*
 * Holds an int id with a Type string and a Specification string.
 */
using System;
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class OEMTyreTubeSpecs
    {
        public int Id { get; set; } = default!;

        public string Type { get; set; } = default!;
        public string Specification { get; set; } = default!;
    }
}

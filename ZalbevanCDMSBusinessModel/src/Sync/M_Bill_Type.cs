/*
 * Plain data record for a bill-to entry, holding its numeric id, its name, type name and code, and
 * an active flag kept as a string.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Bill_Type
    {
        public int BillToId { get; set; }
        public string BillToName { get; set; }
        public string BillTypeName { get; set; }
        public string BillToCode { get; set; }
        public string IsActive { get; set; }

    }
}

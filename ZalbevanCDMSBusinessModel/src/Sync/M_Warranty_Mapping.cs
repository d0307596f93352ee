/*
 * Plain data record mapping a failure type to a goodwill type, a decimal goodwill percent and a
 * claim code, plus a text active flag.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Warranty_Mapping
    {
        public int Id { get; set; }
        public int FailureTypeId { get; set; }
        public string GoodwillType { get; set; }
        public decimal GoodwillPercent { get; set; }
        public string ClaimCode { get; set; }
        public string IsActive { get; set; }

    }
}

/*
 * Describes a model for sync, with ids, code, names, image, flags kept as strings, and a product
 * link plus variant price.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Model
    {
        public int Id { get; set; }
        public int MaterialId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// ManfacturerId is a string here, unlike the integer ids around it, so compare it as text.
        /// </summary>
        public string ManfacturerId { get; set; }

        public string IsCompetitor { get; set; }
        public string IsActive { get; set; }
        public string ShortName { get; set; }
        public string IsService { get; set; }
        public string IsMachinery { get; set; }
        public int cust_complaint_group_id { get; set; }


        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public Decimal VAriantPrice { get; set; }
    }
}

/*
 * Models saving a tractor allotment against a sales order, with chassis, engine, colour, material,
 * a machinery chassis number, OE item entries and uploaded files. It also models the reply, which
 * carries a type, a device key, a notification id, the allotment id and a message.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System;
using System.Collections.Generic;
using System.Web;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_SaveAllotment : M_BaseData
    {
        public int AllotmentId { get; set; }
        public string AllotmentDate { get; set; }
        public int SalesOrderId { get; set; }
        public string ChasisNo { get; set; }
        public string Material { get; set; }
        public string EngineNo { get; set; }
        public string Colour { get; set; }
        public string MachineryChasisNo { get; set; }
        /// <summary>
        /// OEItems starts as an empty list. files has no initializer and is null until set.
        /// </summary>
        public List<M_OE_Item> OEItems { get; set; } = new List<M_OE_Item>();
        /// <summary>
        /// Uses System.Web's HttpPostedFileBase, which ties this model to that framework's
        /// posted-file type.
        /// </summary>
        public IEnumerable<HttpPostedFileBase> files { get; set; }
        public string is_web { get; set; }
    }

    public class M_OE_Item
    {
        public int GroupId { get; set; }
        public int MakeId { get; set; }
        public int TyreTypeId { get; set; }
        public string Specification { get; set; }
        public string SerialNo { get; set; }
    }

    public class M_SaveAllotment_Response
    {
        /// <summary>
        /// Type and DeviceKey are public fields, not properties like the other members.
        /// </summary>
        public int Type;
        public string DeviceKey;
        public int NotificationId { get; set; }
        public int AllotmentId { get; set; }
        public string Message { get; set; }
    }
}

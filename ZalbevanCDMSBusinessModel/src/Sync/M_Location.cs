/*
 * Defines an id and name pair for a location, and a request that asks for locations by type under
 * a parent id.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Location
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class M_Get_Location_Request : M_BaseData
    {

        public string Type { get; set; }

        /// <summary>
        /// An omitted ParentId reads as 0.
        /// </summary>
        public int ParentId { get; set; }
    }



}

/*
 * Request and response shapes for fabrication data: the request adds a FabType string to
 * M_BaseData, and the response lists models, each with id, name, image text and its own fab list,
 * all lists starting empty rather than null.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Base;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_ProductFab_Request : M_BaseData
    {
        public string FabType { get; set; }
    }


    public class M_ProductFab_Response
    {
        public List<M_PF_Model> Models { get; set; } = new List<M_PF_Model>();
    }

    public class M_PF_Model
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public List<M_PF_Model_Fab> FabList { get; set; } = new List<M_PF_Model_Fab>();
    }
}

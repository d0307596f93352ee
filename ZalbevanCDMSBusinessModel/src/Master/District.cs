/*
 * District tied to a state by StateId, carrying StateName and an int IsSelected flag.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class District : BaseData
    {
        public int StateId { get; set; }
        public string StateName { get; set; }
        public int IsSelected { get; set; }

    }

  
}

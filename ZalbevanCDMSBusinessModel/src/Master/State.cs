/*
 * State record with its own StateId beside the inherited Id, and StateList wrapping a list of
 * states that stays null until assigned.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class State : BaseData
    {
        public int StateId { get; set; }
    }
    public class StateList
    {
        public IList<State> states { get; set; }
    }
}

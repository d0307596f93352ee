/*
 * Wraps job card summary rows in detailslist, which stays null until assigned.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_GetServiceJobCardsListResponseList
    {
     
            public  List<M_GetServiceJobCardsListResponse> detailslist { get; set; }
       
    }
}

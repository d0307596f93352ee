using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Base;
using System.Security.Policy;

namespace Zalbevan.CDMS.BusinessModel.Service
{
}

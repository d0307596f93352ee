/*
 * Declares three Excel-data saves for service, sales and BIC targets, each taking file content as
 * a string and an int ID.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Contracts.Master
{
    public interface ITargetRepository
    {
        void SaveExcelData_Service(string FileContent, int ID);

        void SaveExcelData_Sales(string FileContent, int ID);

        void SaveExcelData_BIC(string FileContent, int ID,string obj);
    }
}

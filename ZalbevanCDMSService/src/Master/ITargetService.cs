/*
 * Declares three void save operations, each taking file content as a string and an integer ID.
 */
namespace Zalbevan.CDMS.Service.Master
{
    public interface ITargetService
    {
        void SaveExcelData_Service(string FileContent, int ID);
        void SaveExcelRecord_Sales(string FileContent, int ID);


        void SaveExcelRecord_BIC(string FileContent, int ID,string obj);

    }
}

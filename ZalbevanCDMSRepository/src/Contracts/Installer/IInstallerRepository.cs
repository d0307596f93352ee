/*
 * Installation contract. It fetches checklist items for a material, lists installs, saves
 * installation results and files, and updates install dates. These calls come in parallel sets
 * (base, New, withConsent, FM_) that share the same request and response types. Moving between
 * sets therefore changes which methods are called, not which models are built.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Installer;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.Installer
{
    public interface IInstallerRepository
    {
        /// <summary>
        /// Most methods report an extra int through a ref parameter. C# requires the caller to
        /// assign that variable before the call.
        /// </summary>
        List<M_Install_Check> GetCheckListByMaterial(M_Install_Check_Request request,  ref int output);
        M_Install_Response GetInstallList(M_BaseData request,  ref int output);
        List<M_Install_Process_Response> SaveInstallation(M_Install_Process_List_Request request,  ref int output);
        /// <summary>
        /// File saves and date updates return their int directly and take no ref output.
        /// </summary>
        int SaveInstallationFile(M_Install_Process_File_Request request);
        int UpdateInstallDate(M_Update_Install_Date_Request request);

        M_Install_Response GetMachineryInstallList(M_BaseData request, ref int output);
        M_Install_Response GetInstallListNew(M_BaseData request, ref int output);
        List<M_Install_Process_Response> SaveInstallationNew(M_Install_Process_List_Request request, ref int output);
        int SaveInstallationFileNew(M_Install_Process_File_Request request);

        /// <summary>
        /// Has the same signature as SaveInstallationNew, so the choice of path is made by which
        /// method is called.
        /// </summary>
        List<M_Install_Process_Response> SaveInstallationwithConsent(M_Install_Process_List_Request request, ref int output);
        int UpdateInstallDateNew(M_Update_Install_Date_Request request);

        /// <summary>
        /// The FM_ methods mirror the New set one for one: list, save, file save and date update.
        /// </summary>
        M_Install_Response FM_GetInstallListNew(M_BaseData request, ref int output);
        List<M_Install_Process_Response> FM_SaveInstallationNew(M_Install_Process_List_Request request, ref int output);
        int FM_SaveInstallationFileNew(M_Install_Process_File_Request request);
        int FM_UpdateInstallDateNew(M_Update_Install_Date_Request request);
    }
}

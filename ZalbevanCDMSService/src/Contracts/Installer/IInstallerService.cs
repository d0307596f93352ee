using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Installer;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.Contracts.Installer
{
    public interface IInstallerService
    {
        /// <summary>
        /// Members in this contract report a status through the ref output parameter next to their
        /// return value. The caller must initialise output before the call, because it is passed by
        /// ref.
        /// </summary>
        List<M_Install_Check> GetCheckListByMaterial(M_Install_Check_Request request, ref int output);
        M_Install_Response GetInstallList(M_BaseData request, ref int output);
        /// <summary>
        /// The Save, New, withConsent and FM_ variants share request and response types, so a
        /// caller can switch between them without changing its data.
        /// </summary>
        List<M_Install_Process_Response> SaveInstallation(M_Install_Process_List_Request request, ref int output);
        /// <summary>
        /// File saving and date updates take no ref output and return only an int.
        /// </summary>
        int SaveInstallationFile(M_Install_Process_File_Request request);
        int UpdateInstallDate(M_Update_Install_Date_Request request);
        /// <summary>
        /// Machinery installs have their own list, separate from the tractor install lists, but use
        /// the same request and response shapes.
        /// </summary>
        M_Install_Response GetMachineryInstallList(M_BaseData request, ref int output);

        /// <summary>
        /// New Api for tractor Installation Equipment.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="output">The output.</param>
        /// <returns>Returns the installation data.</returns>
        M_Install_Response GetInstallListNew(M_BaseData request, ref int output);

        /// <summary>
        /// New Api for tractor Installation Equipment.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="output">The output.</param>
        /// <returns>Returns the list.</returns>
        List<M_Install_Process_Response> SaveInstallationNew(M_Install_Process_List_Request request, ref int output);

        /// <summary>
        /// Saves the tractor installation together with the customer consent.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="output">The output.</param>
        /// <returns>Returns the list.</returns>
        List<M_Install_Process_Response> SaveInstallationwithConsent(M_Install_Process_List_Request request, ref int output);

        /// <summary>
        /// New Api for tractor Installation Equipment.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Returns image saves.</returns>
        int SaveInstallationFileNew(M_Install_Process_File_Request request);

        /// <summary>
        /// New Api for tractor Installation Equipment.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Returns date update.</returns>
        int UpdateInstallDateNew(M_Update_Install_Date_Request request);

        /// <summary>
        /// New Api for tractor Installation Equipment.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="output">The output.</param>
        /// <returns>Returns the installation data.</returns>
        M_Install_Response FM_GetInstallListNew(M_BaseData request, ref int output);

        /// <summary>
        /// New Api for tractor Installation Equipment.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="output">The output.</param>
        /// <returns>Returns the list.</returns>
        List<M_Install_Process_Response> FM_SaveInstallationNew(M_Install_Process_List_Request request, ref int output);

        /// <summary>
        /// New Api for tractor Installation Equipment.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Returns image saves.</returns>
        int FM_SaveInstallationFileNew(M_Install_Process_File_Request request);

        /// <summary>
        /// New Api for tractor Installation Equipment.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Returns date update.</returns>
        int FM_UpdateInstallDateNew(M_Update_Install_Date_Request request);
    }
}

/*
 * Reads install lists and checklists and saves installations, install files and install dates
 * through the injected installer repository. There are three parallel sets of methods: one
 * unsuffixed, one with a New suffix, and one with an FM_ prefix and New suffix. Each forwards to
 * the repository method of the same name, and no set shares code with another. Methods taking ref
 * int output let the repository's assignment reach the caller's variable.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Installer;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.Repository.Contracts.Installer;
using Zalbevan.CDMS.Service.Contracts.Installer;
namespace Zalbevan.CDMS.Service.Installer
{
    public class InstallerService : IInstallerService
    {
        private IInstallerRepository _InstallerRepository;
        public InstallerService(IInstallerRepository InstallerRepository)
        {
            _InstallerRepository = InstallerRepository;
        }
        /// <summary>
        /// output is passed by ref, so any value the repository assigns is visible to the caller
        /// after return, and the returned list is passed back as is.
        /// </summary>
        public List<M_Install_Check> GetCheckListByMaterial(M_Install_Check_Request request, ref int output)
        {
            return _InstallerRepository.GetCheckListByMaterial(request, ref output);
        }
        public M_Install_Response GetInstallList(M_BaseData request, ref int output)
        {
            return _InstallerRepository.GetInstallList(request, ref output);
        }
        /// <summary>
        /// Saves every process request in the list through the repository and returns its per-item
        /// responses. output is shared by ref with the caller.
        /// </summary>
        public List<M_Install_Process_Response> SaveInstallation(M_Install_Process_List_Request request, ref int output)
        {
            return _InstallerRepository.SaveInstallation(request, ref output);
        }
        /// <summary>
        /// File saves and date updates take no ref value and return the repository's int directly.
        /// </summary>
        public int SaveInstallationFile(M_Install_Process_File_Request request)
        {
            return _InstallerRepository.SaveInstallationFile(request);
        }
        public int UpdateInstallDate(M_Update_Install_Date_Request request)
        {
            return _InstallerRepository.UpdateInstallDate(request);
        }
        /// <summary>
        /// Goes to the repository's consent save rather than SaveInstallation, with the same
        /// request type and ref output.
        /// </summary>
        public List<M_Install_Process_Response> SaveInstallationwithConsent(M_Install_Process_List_Request request, ref int output)
        {
            return _InstallerRepository.SaveInstallationwithConsent(request, ref output);
        }
        /// <summary>
        /// Machinery installs are listed through their own repository method, with the same
        /// M_BaseData request and ref output as GetInstallList.
        /// </summary>
        public M_Install_Response GetMachineryInstallList(M_BaseData request, ref int output)
        {
            return _InstallerRepository.GetMachineryInstallList(request, ref output);
        }
        /// <summary>
        /// Start of the New set, which takes the same request types as the unsuffixed methods but
        /// calls different repository methods.
        /// </summary>
        public M_Install_Response GetInstallListNew(M_BaseData request, ref int output)
        {
            return _InstallerRepository.GetInstallListNew(request, ref output);
        }
        public List<M_Install_Process_Response> SaveInstallationNew(M_Install_Process_List_Request request, ref int output)
        {
            return _InstallerRepository.SaveInstallationNew(request, ref output);
        }
        public int SaveInstallationFileNew(M_Install_Process_File_Request request)
        {
            return _InstallerRepository.SaveInstallationFileNew(request);
        }
        public int UpdateInstallDateNew(M_Update_Install_Date_Request request)
        {
            return _InstallerRepository.UpdateInstallDateNew(request);
        }
        /// <summary>
        /// Start of the FM_ set, which mirrors the New set method for method, using FM_-prefixed
        /// repository calls.
        /// </summary>
        public M_Install_Response FM_GetInstallListNew(M_BaseData request, ref int output)
        {
            return _InstallerRepository.FM_GetInstallListNew(request, ref output);
        }
        public List<M_Install_Process_Response> FM_SaveInstallationNew(M_Install_Process_List_Request request, ref int output)
        {
            return _InstallerRepository.FM_SaveInstallationNew(request, ref output);
        }
        public int FM_SaveInstallationFileNew(M_Install_Process_File_Request request)
        {
            return _InstallerRepository.FM_SaveInstallationFileNew(request);
        }
        public int FM_UpdateInstallDateNew(M_Update_Install_Date_Request request)
        {
            return _InstallerRepository.FM_UpdateInstallDateNew(request);
        }
    }
}

/*
 * Defines the request and response shapes for recording installations. M_Install_Response returns
 * M_Install_Process rows together with the M_Install_Check items. A client sends an
 * M_Install_Process_List_Request holding one M_Install_Process_Request per install, with a
 * CheckList of integer ids. It gets back M_Install_Process_Response entries, each with an
 * InstallId, Status and Message. The other requests build on M_BaseData. They carry a MaterialId,
 * a file name for an install, or new install and service-due dates.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Installer
{
    public class M_Install_Process
    {
        public int InstallId { get; set; }
        /// <summary>
        /// Dates are strings, so their format is set by whoever fills them, not by this type.
        /// </summary>
        public string DeliveryDate { get; set; }
        public string InstallDate { get; set; }
        public string Customer { get; set; }
        public string Phone { get; set; }
        public int MaterialId { get; set; }
        public string ModelName { get; set; }
        public string ModelImage { get; set; }
        public string Village { get; set; }
        public string District { get; set; }
        public int NPCCId { get; set; }
        public string NPCCCode { get; set; }
        public string NPCCStatus { get; set; }
        public string ChasisNo { get; set; }
        public string Info { get; set; }
        public int NotificationId { get; set; }
        public int PDIHours { get; set; }
        public string MachineryInstallDate { get; set; }
        public string MachineryChasisNo { get; set; }
        public int MachineryMaterialId { get; set; }
        public string MachineryModelName { get; set; }
        public string MachineryModelImage { get; set; }
        /// <summary>
        /// IsMachinery is a string, not a bool; the Machinery fields around it repeat the date,
        /// chassis, material and model set.
        /// </summary>
        public string IsMachinery { get; set; }
        public int adm_dealer_id { get; set; }
        public int adm_model_id { get; set; }
    }

    public class M_Install_Check_Request : M_BaseData
    {
        public int MaterialId { get; set; }
    }

    public class M_Install_Check
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Sequence { get; set; }
    }

    public class M_Install_Process_File_Request : M_BaseData
    {
        public int InstallId { get; set; }
        public string FileName { get; set; }
    }

    public class M_Install_Process_Request
    {
        public int InstallId { get; set; }
        public string InstallDate { get; set; }
        public string NextServiceDate { get; set; }
        public string HoursReading { get; set; }
        /// <summary>
        /// EInstall and FarmerKit are single chars; an unset one holds '\0', not a letter.
        /// </summary>
        public char EInstall { get; set; }
        public char FarmerKit { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public List<int> CheckList { get; set; }
    }

    public class M_Install_Process_List_Request : M_BaseData
    {
        /// <summary>
        /// Starts as an empty list, so a new request has a non-null InstallList that can be looped
        /// over at once.
        /// </summary>
        public List<M_Install_Process_Request> InstallList { get; set; } = new List<M_Install_Process_Request>();
    }

    public class M_Install_Process_Response
    {
        public int InstallId { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }
    }

    public class M_Install_Response
    {
        /// <summary>
        /// Both lists start empty rather than null, so a reply with no installs or checks still
        /// serializes as empty lists.
        /// </summary>
        public List<M_Install_Process> InstallList { get; set; } = new List<M_Install_Process>();
        public List<M_Install_Check> CheckList { get; set; } = new List<M_Install_Check>();
    }
    public class M_Update_Install_Date_Request : M_BaseData
    {
        public int InstallId { get; set; }
        public string InstallDate { get; set; }
        public string ServiceDueDate { get; set; }
    }
}

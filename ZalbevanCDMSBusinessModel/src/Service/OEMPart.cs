/*
 * Data shapes for OEM part complaints. The input shape refers to the part, supplier, dealer
 * observation and customer complaint by integer ids, while the read shape carries their names as
 * text, holds defect photos as an array instead of one string, and adds location, tractor model
 * and dealer contact data. A filter shape holds ids, a chassis number, a string date range and
 * integer output flags; a report shape bundles read rows with an Excel path, and a detail shape
 * flattens one complaint for output.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class OEMRequest
    {
        #region Entity Properties

        public int Id { get; set; }

        public string ChassisNumber { get; set; }

        /// <summary>
        /// HourMeterReading is a decimal here and in OEMGet but an int in M_OEM_Complaint_Details,
        /// so copying it into the latter needs an explicit cast that drops the fraction, for
        /// example 1234.7 becomes 1234.
        /// </summary>
        public decimal HourMeterReading { get; set; }

        public int OEMPartId { get; set; }

        public int OEMSupplierId { get; set; }

        public string OEMPartSerialNumber { get; set; }

        public string OEMServiceCenterDetails { get; set; }

        public int DealerObservationId { get; set; }

        /// <summary>
        /// UploadDefectPhoto is a single string on input but a string array on OEMGet.
        /// </summary>
        public string UploadDefectPhoto { get; set; }

        public int CustomerComplaintId { get; set; }

        /// <summary>
        /// DealerId, CompanyId, UserId and BranchID are declared directly on this class rather than
        /// inherited from a base type.
        /// </summary>
        public int DealerId { get; set; }

        public int CompanyId { get; set; }

        public int UserId { get; set; }

        public int BranchID { get; set; }

        public string CustomerName { get; set; }

        public string Mobile { get; set; }

        public string DateOfSale { get; set; }

        public string AnyOtherReason { get; set; }
        /// <summary>
        /// Tyre_Specs is free text here; OEMGet keeps the same text and adds an integer
        /// Tyre_Specs_Id beside it.
        /// </summary>
        public string Tyre_Specs { get; set; }

        #endregion Entity Properties
    }

    public class OEMGet
    {
        #region Entity Properties

        public int Id { get; set; }

        public string ChassisNumber { get; set; }

        public decimal HourMeterReading { get; set; }

        public string OEMPartName { get; set; }

        public string OEMSupplierName { get; set; }

        public string OEMPartSerialNumber { get; set; }

        public string OEMServiceCenterDetails { get; set; }

        public string DealerObservation { get; set; }

        public string[] UploadDefectPhoto { get; set; }

        public string ComplaintNo { get; set; }

        public int DealerId { get; set; }

        public int CompanyId { get; set; }

        public int UserId { get; set; }

        public int BranchID { get; set; }

        public string CustomerName { get; set; }

        public string Mobile { get; set; }
        public string DateOfSale { get; set; }
        public string AnyOtherReason { get; set; }
        public string ComplaintDate { get; set; }

        public string VillageName { get; set; }
        public string TehsilName { get; set; }
        public string DistrictName { get; set; }
        public string StateName { get; set; }
        public string TractorModel { get; set; }
        /// <summary>
        /// OEMPartId and OEMMakeId keep the ids next to the display names above, so a reader of
        /// this row has both the name and the id.
        /// </summary>
        public int OEMPartId { get; set; }
        public int OEMMakeId { get; set; }

        #endregion Entity Properties
        /// <summary>
        /// These members sit outside the region markers but belong to the same class; regions have
        /// no effect on compilation.
        /// </summary>
        public int CustomerComplaintId { get; set; }
        public string CustomerComplaint { get; set; }
        public int DealerObservationId { get; set; }
        public string DealerEmail { get; set; }
        public string SAMobile { get; set; }
        public string Tyre_Specs { get; set; }

        public int Tyre_Specs_Id { get; set; }
    }

    public class OEMResponce
    {
        public int DealerId { get; set; }

        public int CompanyId { get; set; }

        public int UserId { get; set; }

        public int BranchID { get; set; }

        public string ChassisNumber { get; set; }
        /// <summary>
        /// PDF, IsExportExcel and IsEmailSend are integers rather than bools, so callers choose the
        /// output through numeric values; this type defines no particular values for them.
        /// </summary>
        public int PDF { get; set; }

        public int IsExportExcel { get; set; }
        public int IsEmailSend { get; set; }
        public int ComplaintId { get; set; }
        /// <summary>
        /// FromDate and ToDate are strings, so their format is whatever the code that fills them
        /// and the code that reads them agree on.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }
    }

    public class SavedOEMId
    {
        #region Entity Properties


        #endregion Entity Properties
        /// <summary>
        /// ComplaintId is the only member; the empty region around it has no effect.
        /// </summary>
        public int ComplaintId { get; set; }
    }

    public class M_OEMComplaintReport_Entity
    {
        /// <summary>
        /// objLstResponse has no initializer and stays null until assigned, while ExcelPath is a
        /// separate string.
        /// </summary>
        public List<OEMGet> objLstResponse { get; set; }
        public string ExcelPath { get; set; }
    }

    public class M_OEM_Complaint_Details
    {
        public string ServiceCentreDetails { get; set; }
        public string ChassisNumber { get; set; }
        /// <summary>
        /// An int here, unlike the decimal reading in OEMRequest and OEMGet.
        /// </summary>
        public int HourMeterReading { get; set; }
        public string OEMPart { get; set; }
        public string Supplier { get; set; }
        public string DateOfSale { get; set; }
        public string CustomerName { get; set; }
        public string CustomerContactNo { get; set; }
        public string CustomerAddress { get; set; }
        public string Specification { get; set; }
        public string Model { get; set; }
        public string CustomerComplaint { get; set; }
        public string DealerObservation { get; set; }
        /// <summary>
        /// DefectPhoto is a string array like OEMGet.UploadDefectPhoto, so photos can be copied
        /// across without conversion.
        /// </summary>
        public string[] DefectPhoto { get; set; }
        public string ComplaintNo { get; set; }
        public string DealerName { get; set; }
        public string DealerAddress { get; set; }
        public string DealerEmail { get; set; }
        public string TractorModel { get; set; }
        public string SerialNumber { get; set; }
        public string AnyOtherReason { get; set; }
        public string Location { get; set; }
        public string State { get; set; }
        public int DealerId { get; set; }
        public string DealerCode { get; set; }
        public string EnginNo { get; set; }
        public string SAMobile { get; set; }
        public string Tyre_Specs { get; set; }

    }
}

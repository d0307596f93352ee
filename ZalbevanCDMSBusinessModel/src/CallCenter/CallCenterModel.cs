/*
 * Plain data classes for call-centre work. They cover a customer reference request keyed by
 * location ids, a result status and message pair, id-and-name master lists, complaint filter
 * criteria, and complaint rows bundled with colour-coded counters. CustomerComplaintReq joins a
 * list of CustomerComplaintRequest rows with one Leads object, while ReferenceListWithState and
 * ComplaintMastersList each hold CCMaster lists. No class validates input or initialises its
 * collections, so every list property starts null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.CallCenter
{
    /// <summary>
    /// Location arrives as four numeric ids, from state down to village, unlike
    /// CustomerComplaintRequest, which carries the same levels as names. CBy is Int64, while
    /// DealerId is int.
    /// </summary>
    public class CustomerReferenceRequest
    {
        public string CustomerName { get; set; }
        public string MobileNumber { get; set; }
        public string LeadSource { get; set; }      
        public int StateId { get; set; }
        public int DistrictId { get; set; }
        public int TehsilId { get; set; }
        public int VillageId { get; set; }
        public string ModelName { get; set; }
        public string Remarks { get; set; }
        public Int64 CBy { get; set; }
        public int DealerId { get; set; }
        public int referenceTypeId { get; set; }
    }

    /// <summary>
    /// The result status and message are both untyped strings.
    /// </summary>
    public class SPResponseResult
    {
        public string ResultStatus { get; set; }
        public string ResultMessage { get; set; }
    }

    public class ReferenceListWithState
    {
        public List<CCMaster> state { get; set; }
        public List<CCMaster> service { get; set; }
    }

    public class CCMaster
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Filter criteria for complaint lists. Dates are strings and IsSale is an int flag.
    /// dealershipType is nullable, so an absent value stays distinct from 0.
    /// </summary>
    public class CustComplaint{
        public int UserId { get; set; }
        public int BranchId { get; set; }
        public int DealerId { get; set; }
        public string startDate { get; set; }
        public string endDate { get; set; }
        public int IsSale { get; set; }
        public int? dealershipType { get; set; }
        public string Role { get; set; }
    }

    public class CustomerComplaintReq
    {
        public List<CustomerComplaintRequest> CustComplaint { get; set; }
        public Leads Leads { get; set; }
    }

    public class CustomerComplaintRequest
    {
        public Int64 ID { get; set; }
        public string CustomerName { get; set; }
        public string MobileNumber { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string Tehsil { get; set; }
        public string Village { get; set; }
        public string DealerCity { get; set; }
        public int DealerId { get; set; }
        public string ComplaintDate { get; set; }
        public string PurchaseDate { get; set; }
        public string ComplaintNo { get; set; }
        public string complaint { get; set; }
        public int Isnew { get; set; }
        public int hoursRun { get; set; }
        public string ComplaintReceived { get; set; }
        public string Model { get; set; }
        public string complaint_type { get; set; }
        public int complaint_type_id { get; set; }
        public string complaint_Dept { get; set; }
        public int Complainthours { get; set; }
        public string ComplaintStatus { get; set; }
        public string Color { get; set; }
        public string ImageName { get; set; }
        public string ComplaintResponse { get; set; }
        public string Resolution { get; set; }
        public string Remarks { get; set; }
        public string TmCcmRemarks { get; set; }
        public string responseDateTime { get; set; }
        public string resolutionDateTime { get; set; }
    }

    /// <summary>
    /// Nine counters, one for each pairing of stage (open, WIP, close) with colour (red, yellow,
    /// green); all default to 0.
    /// </summary>
    public class Leads
    {
        public int openRed { get; set; }
        public int openYellow { get; set; }
        public int openGreen { get; set; }
        public int WIPRed { get; set; }
        public int WIPYellow { get; set; }
        public int WIPGreen { get; set; }
        public int CLoseRed { get; set; }
        public int CLoseYellow { get; set; }
        public int CLoseGreen { get; set; }
    }

    public class ComplaintMastersList
    {
        public IList<CCMaster> ComplaintTypes { get; set; }
        public IList<CCMaster> ComplaintRemarks { get; set; }
    }
}

/*
 * Carries product option lists and a flat product record. M_ProductDetails groups twelve lists,
 * one per option kind, and every item class in those lists has the same shape: an int Id, the
 * option value as a string, and a text Is_Active flag. Each list starts empty, so a new object, or
 * one filled from a payload that leaves a list out, holds an empty list rather than null.
 * PM_ProductDetails stands apart from the lists and describes one product configuration with each
 * option as a plain string and a price.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_ProductDetails
    {
        /// <summary>
        /// All twelve lists are initialized here, so code can loop over them or add items without a
        /// null check unless something later assigns null.
        /// </summary>
        public List<M_Models> Model { get; set; } = new List<M_Models>();
        public List<M_VarientCode> VarientCode { get; set; } = new List<M_VarientCode>();
        public List<M_Description> Description { get; set; } = new List<M_Description>();
        public List<M_RearTyre> RearTyre { get; set; } = new List<M_RearTyre>();
        public List<M_GearBox> GearBox { get; set; } = new List<M_GearBox>();
        public List<M_ShiftingPattern> ShiftingPattern { get; set; } = new List<M_ShiftingPattern>();
        public List<M_CastedFAB> CastedFAB { get; set; } = new List<M_CastedFAB>();
        public List<M_Clutch> Clutch { get; set; } = new List<M_Clutch>();
        public List<M_SpeedApplicability> SpeedApplicability { get; set; } = new List<M_SpeedApplicability>();
        public List<M_Steering> Steering { get; set; } = new List<M_Steering>();
        public List<M_Fronttyre> Fronttyre { get; set; } = new List<M_Fronttyre>();
        public List<M_WD> WD { get; set; } = new List<M_WD>();
    }


    /// <summary>
    /// Item for the Model list; the option item classes below repeat this Id, value and Is_Active
    /// pattern, differing only in the name of the value property.
    /// </summary>
    public class M_Models
    {
        public int Id { get; set; }
        public string Model { get; set; }
        /// <summary>
        /// Is_Active uses an underscore, unlike the IsActive name on the other master records, so
        /// property-name serialization gives these items a different key.
        /// </summary>
        public string Is_Active { get; set; }
    }

    public class M_VarientCode
    {
        public int Id { get; set; }
        public string VarientCode { get; set; }
        public string Is_Active { get; set; }
    }

    public class M_Description
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string Is_Active { get; set; }
    }

    public class M_RearTyre
    {
        public int Id { get; set; }
        public string RearTyre { get; set; }
        public string Is_Active { get; set; }
    }

    public class M_GearBox
    {
        public int Id { get; set; }
        public string GearBox { get; set; }
        public string Is_Active { get; set; }
    }

    public class M_ShiftingPattern
    {
        public int Id { get; set; }
        public string ShiftingPattern { get; set; }
        public string Is_Active { get; set; }
    }

    public class M_CastedFAB
    {
        public int Id { get; set; }
        public string CastedFAB { get; set; }
        public string Is_Active { get; set; }
    }
    public class M_Clutch
    {
        public int Id { get; set; }
        public string Clutch { get; set; }
        public string Is_Active { get; set; }
    }
    public class M_SpeedApplicability
    {
        public int Id { get; set; }
        public string SpeedApplicability { get; set; }
        public string Is_Active { get; set; }
    }

    public class M_Steering
    {
        public int Id { get; set; }
        public string Steering { get; set; }
        public string Is_Active { get; set; }
    }


    /// <summary>
    /// The class and its value property spell Fronttyre with a lower-case t, unlike RearTyre, so
    /// the serialized key keeps that spelling.
    /// </summary>
    public class M_Fronttyre
    {
        public int Id { get; set; }
        public string Fronttyre { get; set; }
        public string Is_Active { get; set; }
    }

    public class M_WD
    {
        public int Id { get; set; }
        public string WD { get; set; }
        public string Is_Active { get; set; }
    }

    /// <summary>
    /// One flat product configuration whose options are free strings rather than ids from the lists
    /// above; its lower-case property names become lower-case keys when serialized by name.
    /// </summary>
    public class PM_ProductDetails
    {
        public int Id { get; set; }
        public string model { get; set; }
        public string rearTyre { get; set; }
        public string varientCode { get; set; }
        public string brake { get; set; }
        public string dic { get; set; }
        public string speedApplicability { get; set; }
        public string shiftingPattern { get; set; }
        public string clutch { get; set; }
        public string msrPto { get; set; }
        public string allIndiaSouthSpeed { get; set; }
        public string steering { get; set; }
        public string dcv { get; set; }
        public string frontaxle { get; set; }
        public string frontTyre { get; set; }
        public string wd { get; set; }
        public string dfFrontAxlebracket { get; set; }
        /// <summary>
        /// Price is a double, while M_Job_Description and M_Tax hold their amounts as decimal.
        /// </summary>
        public double price { get; set; }
    }

}

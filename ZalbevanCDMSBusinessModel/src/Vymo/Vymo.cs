/*
 * Defines payloads for sending a lead to an outside service and reading the reply. There is a
 * request shape with fixed fields, a generic request shape of code and value pairs, a header
 * carrying a token and client, and the returned lead record and ids.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Vymo
{
    class Vymo
    {
    }

    public class VymoLead
    {
        public string vymo_lead_id { get; set; }
        public string status { get; set; }
        public string status_date { get; set; }
        public string executive_name { get; set; }
        public string executive_sap_code { get; set; }
        public string field1 { get; set; }
        public string field2 { get; set; }
        public string field3 { get; set; }
        public int enquiry_id { get; set; }
        public int adm_dealer_id { get; set; }
        public int model_id { get; set; }
    }
    public class Fields
    {
        public string name { get; set; }
        /// <summary>
        /// phone is a long, so a number written with leading zeros loses them: 0123 is held as 123.
        /// </summary>
        public long phone { get; set; }
        public string dealer_code_api { get; set; }
        public string enquiry_id { get; set; }
        public int asset_code_api { get; set; }
        public string channel_upicezm0wi { get; set; }
    }
    public class Root
    {
        public string user_vymo_id { get; set; }
        public string module { get; set; }
        public Fields fields { get; set; }
    }

  
    public class VymoHeader
    {
        public string Token { get; set; }
        public string Client { get; set; }
        public string IsTokenExpired { get; set; }
    }

  

    public class Field
    {
        public string code { get; set; }
        /// <summary>
        /// value is typed as object, so one list can mix strings, numbers and other values, each
        /// under its own code.
        /// </summary>
        public object value { get; set; }
    }

    public class LeadRequest
    {
        public string user_vymo_id { get; set; }
        public string module { get; set; }
        /// <summary>
        /// The list starts empty, so fields can be added right away. This is the open-ended
        /// counterpart to Root, whose Fields type fixes the keys.
        /// </summary>
        public List<Field> fields { get; set; } = new List<Field>();
    }
    public class LeadResponse
    {
        public string success { get; set; }
        public string track_record_id { get; set; }
        public string vymo_lead_id { get; set; }
    }
}

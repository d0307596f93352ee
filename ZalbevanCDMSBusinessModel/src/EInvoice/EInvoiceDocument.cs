/*
 * Data shapes for e-invoice calls. EInvoiceMaster and AuthRequest carry login and token settings,
 * and RootEInvoiceRespons holds a reply body as a raw string. MainError nests Error, Args and
 * IrpErr down to lists of Details and Info, so an error reply can be read in a single
 * deserialization step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.EInvoice
{   
        public class EInvoiceMaster
        {
            public String Handle { get; set; }
            public String HandelType { get; set; }
            public String Password { get; set; }
            public string MasterKey { get; set; }
            /// <summary>
            /// The token duration and the expiry flag are strings, so callers must parse them
            /// before comparing times or testing the flag.
            /// </summary>
            public string TokenDurationInmins { get; set; }
            public string Token { get; set; }
            public string IsTokenExpired { get; set; }
            public string GSPCode { get; set; }
            public string DealerUser { get; set; }
            public string DealerPassword { get; set; }
            public string DealerGSTIN { get; set; }
            
        }
        public class AuthRequest
        {
        /// <summary>
        /// With default Newtonsoft settings, these lowercase names become the JSON keys when
        /// serialized.
        /// </summary>
        public string handle { get; set; }
        public string password { get; set; }
        public string handleType { get; set; }
        public string tokenDurationInMins { get; set; }
        }
        public class RootEInvoiceRespons
        {
            public string data { get; set; }
        }

        public class Details
        {
            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }
        }

        public class InfoDesc
        {
            public string AckNo { get; set; }
            /// <summary>
            /// Not nullable, so a reply without this date deserializes to DateTime.MinValue.
            /// </summary>
            public DateTime AckDt { get; set; }
            public string Irn { get; set; }
        }

        public class Info
        {
            public string InfCd { get; set; }
            public Desc Desc { get; set; }
            public InfoDesc InfoDesc { get; set; }
        }

        public class IrpErr
        {
            public IList<Details> details { get; set; }
            public IList<object> data { get; set; }
            public IList<Info> info { get; set; }
            public AdditionalDetails additionalDetails { get; set; }
        }

        public class Args
        {
            /// <summary>
            /// The key irp-err contains a hyphen and cannot be a C# identifier, so this attribute
            /// maps it to irperr.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("irp-err")]
            public IrpErr irperr { get; set; }
        }

        public class Error
        {
            public string message { get; set; }
            public string type { get; set; }
            public Args args { get; set; }
        }

        public class MainError
        {
            public Error error { get; set; }
        }
    }

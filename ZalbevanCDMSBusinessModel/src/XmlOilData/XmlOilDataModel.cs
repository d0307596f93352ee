/*
 * Models oil invoice lines in two parallel shapes. XmlOilDataModel lines are gathered under a
 * Table list. Datum lines come back in XmlOilResponse.Data for a request that carries its start
 * and end dates as strings. Each line repeats invoice-level totals next to line-level material,
 * quantity, price and tax values, along with dealer, company, branch, user and document ids that
 * default to 0. The two shapes hold the same fields under different numeric types and a
 * differently named dealer code, so moving data between them needs explicit conversion.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.XmlOilData
{
    public class XmlOilDataModel
    {
        /// <summary>
        /// Counts and totals here are long, while the same fields in Datum are float, so any
        /// fraction has to be rounded or cut on assignment. An explicit cast of 2.5 to long gives
        /// 2.
        /// </summary>
        public long total_lines { get; set; }
        public long grand_total { get; set; }
        public long order_invoice_reference { get; set; }
        public string order_invoice_date { get; set; }
        public double invoice_amount { get; set; }
        public double tax_amount { get; set; }
        public long misc_amount { get; set; } = 0;
        public long total_qty { get; set; }
        public long supply_line_id { get; set; }
        public string material_id { get; set; } = "";
        public int mst_materialtype_id { get; set; } 
        
        public long qty_invoiced { get; set; }
        public double purchase_price { get; set; }
        public long qty_accepted { get; set; }
        public string tax_id { get; set; } = "";
        public double discount_percent { get; set; }
        
        public double line_net_amount { get; set; }
        public int tax_percent { get; set; }
        public double capacity { get; set; }
        public string dealer_code { get; set; }

        public int adm_dealer_id { get; set; } = 0;
        public int adm_company_id { get; set; } = 0;
        public int branch_id { get; set; } = 0;
        public int adm_user_id { get; set; } = 0;
        public int doc_Id { get; set; } = 0;
        public string doc_code { get; set; }
        public float line_amount { get; set; }
        public float line_tax_amount { get; set; }
        public string material_name { get; set; }
       
        public bool is_return { get; set; }
        public string GulfDealerCode { get; set; }
        public string CustomerName { get; set; }
    }
    public class XmlOilDatarequest
    {
        /// <summary>
        /// Table is not initialized, so it stays null until a list is assigned.
        /// </summary>
        public List<XmlOilDataModel> Table { get; set; }
    }

    public class GulfXmlOilData
    {
        public Request Request { get; set; }
        public XmlOilResponse Response { get; set; }
    }

    public class Request
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }


    public class XmlOilResponse
    {
        public List<Datum> Data { get; set; }
        public bool Status { get; set; }
        public string Message { get; set; }
        public string Response { get; set; }
    }

    public class Datum
    {
        public long total_lines { get; set; }
        public float grand_total { get; set; }
        public long order_invoice_reference { get; set; }
        public string order_invoice_date { get; set; }
        public float invoice_amount { get; set; }
        public float tax_amount { get; set; }
        /// <summary>
        /// misc_amount is nullable here but starts at 0, so it reads as null only when null is set
        /// explicitly.
        /// </summary>
        public long? misc_amount { get; set; } = 0;
        public float total_qty { get; set; }
        public long supply_line_id { get; set; }
        public string material_id { get; set; } = "";
        public int mst_materialtype_id { get; set; }
        public float qty_invoiced { get; set; }
        public double purchase_price { get; set; }
        public float qty_accepted { get; set; }
        public string tax_id { get; set; } = "";
        /// <summary>
        /// discount_percent is text with a default of "0.00", unlike the double in XmlOilDataModel,
        /// so it has to be parsed before use. tax_percent is decimal here but int there, so a value
        /// of 18.5 becomes 18 when cast.
        /// </summary>
        public string discount_percent { get; set; } = "0.00";
        public float line_net_amount { get; set; }
        public decimal tax_percent { get; set; }
        public double capacity { get; set; }
        /// <summary>
        /// The dealer code is named DealerCode here but dealer_code in XmlOilDataModel, so copying
        /// by name does not carry it over.
        /// </summary>
        public string DealerCode { get; set; } = "";
        public int adm_dealer_id { get; set; } = 0;
        public int adm_company_id { get; set; } = 0;
        public int branch_id { get; set; } = 0;
        public int adm_user_id { get; set; } = 0;
        public int doc_Id { get; set; } = 0;
        public string doc_code { get; set; }
        public float line_amount { get; set; }
        public float line_tax_amount { get; set; }
        public string material_name { get; set; }

        public bool is_return { get; set; }
        public string GulfDealerCode { get; set; }
        public string CustomerName { get; set; }
    }
}

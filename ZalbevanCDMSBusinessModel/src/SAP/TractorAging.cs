/*
 * Holds one movement row for a tractor serial, with every field from Serial_Number to rn stored as
 * a string.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public  class TractorAging
    {
        public string Serial_Number { get; set; }

        public string Material { get; set; }

        /// <summary>
        /// TIME and DATE are separate strings, so callers must combine them into one moment.
        /// </summary>
        public string TIME { get; set; }

        public string DATE { get; set; }

        public string MatDoc { get; set; }

        public string MvT_Typ { get; set; }

        public string REMARK { get; set; }

        public string PLANT { get; set; }

        public string SLOC { get; set; }

        public string Dealer_Code { get; set; }

        public string rn { get; set; }


    }
}

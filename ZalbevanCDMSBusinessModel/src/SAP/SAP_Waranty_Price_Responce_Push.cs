/*
 * Holds one warranty price push key: four strings and an integer SPART.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class SAP_Waranty_Price_Responce_Push
    {
        public string PARNR { get; set; }
        public string REFNO { get; set; }
        public string VKORG { get; set; }
        public string VTWEG { get; set; }
        /// <summary>
        /// As an int, SPART drops leading zeros, so a source value of 05 is held as 5, and an unset
        /// value is 0.
        /// </summary>
        public int SPART { get; set; }
    }
}

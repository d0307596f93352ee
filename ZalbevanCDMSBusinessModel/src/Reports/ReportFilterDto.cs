/*
 * Shapes for report filters: a flat record placing an employee by zone, state, area office, dealer
 * and vendor; a bundle of Id/Name option lists; and the Id/Name pair itself.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class EmployeeHierarchy
    {
        public int ZoneId { get; set; }
        public string ZoneName { get; set; }

        public int AreaOfficeId { get; set; }
        public int StateId { get; set; }
        public string StateName { get; set; }
        public string AreaOfficeName { get; set; }

        public int DealerId { get; set; }
        public string DealerName { get; set; }

        public int VendorId { get; set; }
        public string VendorName { get; set; }
    }

    public class FilterData
    {
        /// <summary>
        /// Only Zones starts as an empty list. The other lists stay null until assigned, so readers
        /// must check them before enumerating.
        /// </summary>
        public List<IdName> Zones { get; set; }= new List<IdName>();
        public List<IdName> States { get; set; }
        public List<IdName> AreaOffices { get; set; }
        public List<IdName> Dealers { get; set; }
        public List<IdName> Models { get; set; }
        public List<IdName> Materials { get; set; }
        public List<IdName> FinancialYears { get; set; }
    }

    public class IdName
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}

/*
 * Employee record that inherits Company's members and adds personal, login and status fields, a
 * language list, and a list of nested EmployeeAdmin rows used for listing together with
 * TotalRecords.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class EmployeeAdmin : Company
    {
        public int Id { get; set; }
        public string Code { get; set; } = default!;

        public string FirstName { get; set; } = default!;

        public string LastName { get; set; } = default!;

        public string FatherName { get; set; }

        public string DateofJoin { get; set; }
        public string DateofBirth { get; set; }
        public string MobileNo { get; set; } = default!;
        public string AdhaarNo { get; set; } = default!;

        public string PrimaryLng { get; set; } = default!;

        public string SecondaryLng { get; set; } = default!;
        public string UserName { get; set; } = default!;

        public string Password { get; set; } = default!;

        public string UserType { get; set; } = default!;

        public string Description { get; set; } = default!;

        /// <summary>
        /// IsActive is a string rather than a bool, so any check against it depends on the exact
        /// text the producer writes.
        /// </summary>
        public string IsActive { get; set; } = default!;

        public int CBy { get; set; } = default!;

        public DateTime CTime { get; set; } = default!;

        // Additional Properties--------------//
        public List<string> LangList { get; set; }

        public int TotalRecords { get; set; } = default!;


        /// <summary>
        /// Each instance starts with an empty EmployeeList. The rows in it are themselves
        /// EmployeeAdmin objects, each with its own empty list and LangList.
        /// </summary>
        public IList<EmployeeAdmin> EmployeeList { get; set; } = new List<EmployeeAdmin>();

        /// <summary>
        /// The constructor sets LangList to an empty list because that property has no initializer
        /// of its own.
        /// </summary>
        public EmployeeAdmin()
        {
            this.LangList = new List<string>();
        }



    }
}

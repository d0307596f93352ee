/*
 * Extends LoggedInUser with a token, an image, a dealer list that starts empty, employee state and
 * branch fields, and a flash-message flag.
 */
using System.Collections.Generic;
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class LoggedInAPIUser : LoggedInUser
    {
        public string Token { get; set; } = default!;
        public string Image { get; set; } = default!;
        public IList<UserDealer> Dealers { get; set; } = new List<UserDealer>();
        public int EmployeeStateId { get; set; } = default!;
        public string? EmployeeStateName { get; set; } = default!;
        public string? BranchName { get; set; } = default!;

        //For-Flash-Message------------
        public bool isFMEnable { get; set; } = default!;
    }
}

/*
 * Bundles TargetProgress rows with ActualTargets rows; both lists start empty so they can be
 * filled without null checks.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class TargetVM 
    {
        public List<TargetProgress> TargetProgress { get; set; } = new List<TargetProgress>();
        public List<ActualTargets> ActualTargets { get; set; } = new List<ActualTargets>();
    }
}

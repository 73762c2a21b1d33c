// Stand-in for the vendor's generated coordination app (v1) client: Acc2dIssuePosition, an issue's placement transform.
using System;
using System.Collections.Generic;

namespace Autodesk.Nucleus.CoordinationApp.Entities.V1
{
    public class Acc2dIssuePosition
    {
        public Guid IssueId { get; set; }

        public IEnumerable<double> PlacementTransform { get; set; }
    }
}

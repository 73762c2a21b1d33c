// Stand-in for the vendor's generated coordination app (v1) client: Acc2dIssueItem, an issue whose 2D position is asked for.
using System;
using System.Collections.Generic;

namespace Autodesk.Nucleus.CoordinationApp.Entities.V1
{
    public class Acc2dIssueItem
    {
        public Guid IssueId { get; set; }

        public string LineageUrn { get; set; }
    }
}

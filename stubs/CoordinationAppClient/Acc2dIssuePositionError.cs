// Stand-in for the vendor's generated coordination app (v1) client: Acc2dIssuePositionError, why an issue has no position.
using System;
using System.Collections.Generic;

namespace Autodesk.Nucleus.CoordinationApp.Entities.V1
{
    public class Acc2dIssuePositionError
    {
        public Guid IssueId { get; set; }

        public string Title { get; set; }

        public string Type { get; set; }

        public string Detail { get; set; }
    }
}

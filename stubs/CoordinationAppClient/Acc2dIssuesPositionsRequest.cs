// Stand-in for the vendor's generated coordination app (v1) client: Acc2dIssuesPositionsRequest, the issues whose 2D positions are asked for.
using System;
using System.Collections.Generic;

namespace Autodesk.Nucleus.CoordinationApp.Entities.V1
{
    public class Acc2dIssuesPositionsRequest
    {
        public IEnumerable<Acc2dIssueItem> Issues { get; set; }
    }
}

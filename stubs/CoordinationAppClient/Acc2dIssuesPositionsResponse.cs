// Stand-in for the vendor's generated coordination app (v1) client: Acc2dIssuesPositionsResponse, the positions found and the issues that had none.
using System;
using System.Collections.Generic;

namespace Autodesk.Nucleus.CoordinationApp.Entities.V1
{
    public class Acc2dIssuesPositionsResponse
    {
        public IEnumerable<Acc2dIssuePosition> Data { get; set; } = Array.Empty<Acc2dIssuePosition>();

        public IEnumerable<Acc2dIssuePositionError> Errors { get; set; } = Array.Empty<Acc2dIssuePositionError>();
    }
}

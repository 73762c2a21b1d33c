// Stand-in for the vendor's generated issues client (v1): UpdateIssueDefinition, the attributes an issue change sets.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public class UpdateIssueDefinition
    {
        public string SnapshotUrn { get; set; }
    }
}

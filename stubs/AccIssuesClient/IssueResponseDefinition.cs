// Stand-in for the vendor's generated issues client (v1): IssueResponseDefinition, the service's answer with the issue.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public class IssueResponseDefinition
    {
        public IssueDefinition Data { get; set; }
    }
}

// Stand-in for the vendor's generated issues client (v1): CreateIssueMinimalRequestDefinition, the issue resource of a creation.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public class CreateIssueMinimalRequestDefinition
    {
        public string Type { get; set; } = "issues";

        public CreateIssueMinimalAttributesDefinition Attributes { get; set; }
    }
}

// Stand-in for the vendor's generated issues client (v1): CreateIssueMinimalDefinition, the body of an issue creation.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public class CreateIssueMinimalDefinition
    {
        public CreateIssueMinimalRequestDefinition Data { get; set; }
    }
}

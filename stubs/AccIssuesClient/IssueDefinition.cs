// Stand-in for the vendor's generated issues client (v1): IssueDefinition, an issue as the service holds it.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public class IssueDefinition
    {
        public Guid Id { get; set; }

        public string Type { get; set; }

        public Newtonsoft.Json.Linq.JObject Attributes { get; set; }
    }
}

// Stand-in for the vendor's generated issues client (v1): CreateIssueMinimalAttributesDefinition, the attributes of a new issue.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public class CreateIssueMinimalAttributesDefinition
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string IssueSubtypeId { get; set; }

        public CreateIssueMinimalAttributesDefinitionStatus? Status { get; set; }

        public string RootCauseId { get; set; }

        public string LocationDetails { get; set; }

        public Guid OriginatingSystemId { get; set; }

        public CreateIssuePushpinAttributesDefinition PushpinAttributes { get; set; }

        public IssueAssigneeRequestDefinition[] Assignees { get; set; }

        public ICollection<CustomAttributeDefinition> CustomAttributes { get; set; }
    }
}

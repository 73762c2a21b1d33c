// Stand-in for the vendor's generated issues client (v1): IssueAssigneeRequestDefinition, who a new issue is assigned to.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public class IssueAssigneeRequestDefinition
    {
        public string Id { get; set; }

        public User Type { get; set; }

        public string NotificationType { get; set; }
    }
}

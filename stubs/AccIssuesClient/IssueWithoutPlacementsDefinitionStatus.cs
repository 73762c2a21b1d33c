// Stand-in for the vendor's generated issues client (v1): IssueWithoutPlacementsDefinitionStatus, the status of an issue.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public enum IssueWithoutPlacementsDefinitionStatus
    {
        [EnumMember(Value = "open")]
        Open,

        [EnumMember(Value = "pending")]
        Pending,

        [EnumMember(Value = "in_review")]
        In_review,

        [EnumMember(Value = "closed")]
        Closed,

        [EnumMember(Value = "draft")]
        Draft,

        [EnumMember(Value = "in_progress")]
        In_progress,

        [EnumMember(Value = "completed")]
        Completed,

        [EnumMember(Value = "not_approved")]
        Not_approved,

        [EnumMember(Value = "in_dispute")]
        In_dispute,
    }
}

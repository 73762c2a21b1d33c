// Stand-in for the vendor's generated issues client (v1): User, the kind of assignee.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public enum User
    {
        [EnumMember(Value = "user")]
        User,

        [EnumMember(Value = "company")]
        Company,

        [EnumMember(Value = "role")]
        Role,
    }
}

// Stand-in for the vendor's generated issues client (v1): ItemType, the kind of push pin.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public enum ItemType
    {
        [EnumMember(Value = "TwoDVectorPushpin")]
        TwoDVectorPushpin,

        [EnumMember(Value = "ThreeDVectorPushpin")]
        ThreeDVectorPushpin,
    }
}

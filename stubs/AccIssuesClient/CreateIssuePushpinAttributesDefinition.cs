// Stand-in for the vendor's generated issues client (v1): CreateIssuePushpinAttributesDefinition, the push pin of a new issue.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public class CreateIssuePushpinAttributesDefinition
    {
        public ItemType Type { get; set; }

        public string ObjectId { get; set; }

        public string ObjectName { get; set; }

        public ThreeDimensionalLocationDefinition Location { get; set; }
    }
}

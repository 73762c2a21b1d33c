// Stand-in for the vendor's generated issues client (v1): CustomAttributeDefinition, a custom attribute's value.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public class CustomAttributeDefinition
    {
        public Guid AttributeDefinitionId { get; set; }

        public object Value { get; set; }
    }
}

/*
 * Pairs a custom attribute definition id with its value, which is typed as object so any kind of
 * value can be carried.
 */
using System;

namespace Autodesk.Revit.Issues.Management.Forge.Entities
{
    [Serializable]
    public class AccNewIssueCustomAttributes
    {
        public AccNewIssueCustomAttributes(string attributeDefinitionId, object value)
        {
            this.AttributeDefinitionId = attributeDefinitionId;
            this.Value = value;
        }

        public string AttributeDefinitionId { get; }
        public object Value { get; }
    }
}

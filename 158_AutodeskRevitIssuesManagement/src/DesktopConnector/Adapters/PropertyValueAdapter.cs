/*
 * Forwards one connector property value as an untyped object together with its definition id, so
 * callers must cast Value to the type they expect.
 */
using Autodesk.DesktopConnector.API;
using System.Diagnostics.CodeAnalysis;


namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters
{
    [ExcludeFromCodeCoverage]
    internal class PropertyValueAdapter : IPropertyValueAdapter
    {
        private readonly PropertyValue _propertyValue;

        public PropertyValueAdapter(PropertyValue propertyValue) => _propertyValue = propertyValue;

        public object Value => _propertyValue.Value;

        public string PropertyDefinitionId => _propertyValue.PropertyDefinitionId;
    }
}

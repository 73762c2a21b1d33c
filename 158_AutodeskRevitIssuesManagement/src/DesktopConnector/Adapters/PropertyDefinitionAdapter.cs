/*
 * Exposes only the Id of a connector property definition, read on each access.
 * GetPropertyDefinitions in the service adapter returns one of these for each definition of a
 * drive.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.DesktopConnector.API;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters
{
    [ExcludeFromCodeCoverage]
    internal class PropertyDefinitionAdapter : IPropertyDefinitionAdapter
    {
        private readonly PropertyDefinition _propertyDefinition;

        public PropertyDefinitionAdapter(PropertyDefinition propertyDefinition) => _propertyDefinition = propertyDefinition;

        public string Id => _propertyDefinition.Id;
    }
}

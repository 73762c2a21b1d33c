using Autodesk.Revit.Issues.Management.DesktopConnector.Adapters;

namespace Autodesk.Revit.Issues.Management.DesktopConnector;

public partial class DesktopConnectorFacade
{
    private sealed partial class FileForgeProperties
    {
        /// <summary>
        /// Each required property must come back exactly once; otherwise the answer does not match
        /// the request.
        /// </summary>
        private static void AssertModelProperties(IPropertyValueAdapter[] propertyValueAdapters)
        {
            if (propertyValueAdapters == null
                || RequiredPropDefIds.Any(id => propertyValueAdapters.Count(pv => pv.PropertyDefinitionId == id) != 1))
            {
                throw new DesktopConnectorFacadeUnexpectedPropertiesException();
            }
        }
    }
}

/*
 * Wraps the result of the service adapter's GetProperties and exposes its values as adapters.
 */
using Autodesk.DesktopConnector.API;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters
{
    [ExcludeFromCodeCoverage]
    internal class PropertyValuesAdapter : IPropertyValuesAdapter
    {
        private readonly PropertyValues _propertyValues;

        public PropertyValuesAdapter(PropertyValues propertyValues) => _propertyValues = propertyValues;
        /// <summary>
        /// Lazy projection: every enumeration creates fresh PropertyValueAdapter objects over the
        /// wrapped values.
        /// </summary>
        public IEnumerable<IPropertyValueAdapter> Values => _propertyValues.Values.Select(pv => new PropertyValueAdapter(pv));
    }
}

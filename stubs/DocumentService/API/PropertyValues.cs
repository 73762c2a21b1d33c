// Stand-in for the document-management service's client API: the property values of an item.
using System.Collections.Generic;

namespace Autodesk.DesktopConnector.API
{
    public class PropertyValues
    {
        public IList<PropertyValue> Values { get; set; } = new List<PropertyValue>();
    }
}

// Stand-in for the document-management service's client API: a property value of an item.
namespace Autodesk.DesktopConnector.API
{
    public class PropertyValue
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public string PropertyDefinitionId { get; set; }
    }
}

// Stand-in for the document-management service's client API: the id of a property the service knows.
namespace Autodesk.DesktopConnector.API
{
    public class PropertyDefinition
    {
        public string Id { get; set; }
    }
}

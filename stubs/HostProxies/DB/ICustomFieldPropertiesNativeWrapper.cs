// Stand-in for the CAD host's managed proxy layer: ICustomFieldPropertiesNativeWrapper, custom field properties the host implements natively.
namespace Autodesk.Revit.Proxy.DB;

public class ICustomFieldPropertiesNativeWrapper : ICustomFieldPropertiesBase
{
}

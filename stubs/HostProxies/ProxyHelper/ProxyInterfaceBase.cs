// Stand-in for the CAD host's managed proxy layer: ProxyInterfaceBase, what every interface the host calls back through is.
namespace Autodesk.Revit.Proxy.ProxyHelper;

public interface ProxyInterfaceBase
{
}

// Stand-in for the CAD host's managed proxy layer: IExternalServerBase, the host-side face of an external-service server.
namespace Autodesk.Revit.Proxy.DB.ExternalService;

public interface IExternalServerBase : Autodesk.Revit.Proxy.ProxyHelper.ProxyInterfaceBase
{
}

// Stand-in for the CAD host's managed proxy layer: IConnectionTypeChangedServerBase, the interface the host calls an add-in's server through.
namespace Autodesk.Revit.Proxy.DB.Structure;

public interface IConnectionTypeChangedServerBase : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase
{
}

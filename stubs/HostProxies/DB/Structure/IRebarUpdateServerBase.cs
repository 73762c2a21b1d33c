// Stand-in for the CAD host's managed proxy layer: IRebarUpdateServerBase, the interface the host calls an add-in's server through.
namespace Autodesk.Revit.Proxy.DB.Structure;

public interface IRebarUpdateServerBase : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase
{
}

// Stand-in for the CAD host's managed proxy layer: IPipePressureDropServerBase, the interface the host calls an add-in's server through.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public interface IPipePressureDropServerBase : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase
{
}

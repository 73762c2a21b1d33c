// Stand-in for the CAD host's managed proxy layer: IDuctPressureDropServerBase, the interface the host calls an add-in's server through.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public interface IDuctPressureDropServerBase : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase
{
}

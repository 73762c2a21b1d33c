// Stand-in for the CAD host's managed proxy layer: IDuctFittingAndAccessoryPressureDropServerBase, the interface the host calls an add-in's server through.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public interface IDuctFittingAndAccessoryPressureDropServerBase : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase
{
}

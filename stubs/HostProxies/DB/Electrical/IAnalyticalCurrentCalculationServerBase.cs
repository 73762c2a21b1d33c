// Stand-in for the CAD host's managed proxy layer: IAnalyticalCurrentCalculationServerBase, the interface the host calls an add-in's server through.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public interface IAnalyticalCurrentCalculationServerBase : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase
{
}

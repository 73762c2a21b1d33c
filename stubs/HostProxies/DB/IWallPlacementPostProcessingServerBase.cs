// Stand-in for the CAD host's managed proxy layer: IWallPlacementPostProcessingServerBase, the interface the host calls an add-in's server through.
namespace Autodesk.Revit.Proxy.DB;

public interface IWallPlacementPostProcessingServerBase : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase
{
}

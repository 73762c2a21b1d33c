// Stand-in for the CAD host's managed proxy layer: IHoleDefinitionServerBase, the interface the host calls an add-in's server through.
namespace Autodesk.Revit.Proxy.DB.Structure;

public interface IHoleDefinitionServerBase : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase
{
}

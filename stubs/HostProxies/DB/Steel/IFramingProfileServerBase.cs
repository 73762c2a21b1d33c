// Stand-in for the CAD host's managed proxy layer: IFramingProfileServerBase, the interface the host calls an add-in's server through.
namespace Autodesk.Revit.Proxy.DB.Steel;

public interface IFramingProfileServerBase : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase
{
}

// Stand-in for the CAD host's managed proxy layer: IExternalDataTypeServerBase, the interface the host calls an add-in's server through.
namespace Autodesk.Revit.Proxy.DB.ExternalData;

public interface IExternalDataTypeServerBase : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase
{
}

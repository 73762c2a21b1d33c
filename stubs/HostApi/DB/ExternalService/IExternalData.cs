// Stand-in for the CAD host's data-model API: IExternalData.
namespace Autodesk.Revit.DB.ExternalService
{
    public interface IExternalData
    {
    }
}

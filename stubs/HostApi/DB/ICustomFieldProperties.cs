// Stand-in for the CAD host's data-model API: ICustomFieldProperties.
namespace Autodesk.Revit.DB
{
    public interface ICustomFieldProperties
    {
    }
}
